namespace Environment.ImageSources.Sources
{
    using AssetBundleControl.AssetLoader;
    using System.Collections.Generic;

    /// <summary>
    /// Represents a source of items that are stored in an <see cref="AssetBundle"/> and loops it loads
    /// </summary>
    /// <typeparam name="T">The type of the asset the asset bundle stores</typeparam>
    public class LoopableAssetBundleItemSource<T> : AssetBundleItemSource<T> where T : UnityEngine.Object
    {
        /// <summary>
        /// Enumerates the stored assets repeatedly until the asset bundle starts unloading
        /// </summary>
        /// <param name="assetLoader">The loader used to load each asset</param>
        protected override IEnumerable<T> LoadAssets(IAssetLoader<T> assetLoader)
        {
            // Restarts from the first asset after the last, so enumeration never ends on its own,
            // unless the bundle names no asset.
            bool anyAsset;
            do
            {
                anyAsset = false;
                foreach (string name in AssetNames)
                {
                    anyAsset = true;
                    // IsUnloading turns true only while an unload runs, which is the only point
                    // where this loop stops while the bundle names an asset.
                    if (this.IsUnloading)
                        break;
                    yield return assetLoader.LoadAsset(AssetBundle, name);
                }
            }
            while (anyAsset && !this.IsUnloading);
        }
    }
}
