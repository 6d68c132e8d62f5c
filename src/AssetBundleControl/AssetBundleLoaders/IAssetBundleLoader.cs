/*
 * Declares a loader that starts loading or unloading an AssetBundle and raises OnLoadCompleted
 * with a bundle.
 */
using System;
using UnityEngine;

namespace AssetBundleControl.AssetBundleLoaders
{
    public interface IAssetBundleLoader
    {
        void StartLoad();
        void StartUnload(AssetBundle assetBundle);

        event EventHandler<AssetBundle> OnLoadCompleted;
    }
}
