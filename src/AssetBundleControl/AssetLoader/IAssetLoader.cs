/*
 * Declares loading one asset of type T by name from an already loaded AssetBundle.
 */
using UnityEngine;

namespace AssetBundleControl.AssetLoader
{
    public interface IAssetLoader<T> where T : Object
    {
        T LoadAsset(AssetBundle assetBundle, string assetName);
    }
}
