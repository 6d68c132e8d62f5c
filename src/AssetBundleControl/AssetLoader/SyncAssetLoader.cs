using UnityEngine;

namespace AssetBundleControl.AssetLoader
{
    /*
     * This class synchronously loads an asset from an asset bundle, the work that other loaders delegate to.
     *
     * This method will return null if the asset is not found inside the asset bundle,
     * so always provide assets that exist.
     */
    internal class SyncAssetLoader<T> : IAssetLoader<T>
        where T : Object
    {
        /// <summary>
        /// Does no caching; each call reads from the bundle again. Callers such as AsyncAssetLoader
        /// keep the results.
        /// </summary>
        public T LoadAsset(AssetBundle assetBundle, string assetName)
        {
            return assetBundle.LoadAsset<T>(assetName);
        }
    }
}
