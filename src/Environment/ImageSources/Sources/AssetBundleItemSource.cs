/*
 * Yields the assets named in a loaded bundle one by one. When the bundle is not loaded, it logs a
 * warning and yields a single default item, which may be null. After a configured number of assets
 * it reloads the bundle and keeps going. Subclasses change how assets are enumerated by overriding
 * LoadAssets.
 */
namespace Environment.ImageSources.Sources
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using UnityEngine;

    using AssetBundleControl.AssetLoader;

    /// <summary>
    /// Represents a source of items that are stored in an <see cref="AssetBundle"/>
    /// </summary>
    /// <typeparam name="T">The type of the asset the asset bundle stores</typeparam>
    public class AssetBundleItemSource<T> : BaseBundleItemSource<T> where T : UnityEngine.Object
    {
        [SerializeField, Header("Default item. Null if no default item")]
        private T defaultItem;

        [SerializeField, Header("Reload asset bundle after assets")]
        private List<LoadBreakFrameKey> FrameLoadBreaks = new();

        public T DefaultItem => defaultItem;

        private int LoadedBatch { get; set; }
        private T BreakAsset { get; set; }

        public override IEnumerable<T> GetItems()
        {
            SyncAssetLoader<T> syncAssetLoader = new();
            if (IsLoaded)
            {
                foreach (T item in LoadAssets(syncAssetLoader))
                {
                    yield return item;
                }
            }
            else
            {
                Debug.LogWarning("Asset Bundle not yet loaded!");
                if (defaultItem != null)
                    yield return defaultItem;
                else
                    yield return null;
            }
        }

        /// <summary>
        /// Enumerates the stored assets
        /// </summary>
        /// <param name="assetLoader">The loader used to load each asset</param>
        protected virtual IEnumerable<T> LoadAssets(IAssetLoader<T> assetLoader)
        {
            LoadedBatch = 0;
            foreach (string name in AssetNames)
            {
                // While a reload is running the bundle is null, so the backup asset of the break
                // that started it is used for each name until loading ends.
                if (AssetBundle == null)
                    yield return BreakAsset;
                else
                    yield return assetLoader.LoadAsset(AssetBundle, name);
                LoadedBatch++;
                // LoadedBatch counts assets since the last reload. For example, with a break at
                // frame 10, a reload starts after the 10th asset and the count restarts, so the
                // next reload comes after the 20th.
                if (FrameLoadBreaks.Any(x => x.Frame == LoadedBatch))
                {
                    BreakAsset = FrameLoadBreaks.Single(x => x.Frame == LoadedBatch).BackupAsset;
                    ReloadAssetBundle();
                    LoadedBatch = 0;
                }
            }
        }

        [Serializable]
        private class LoadBreakFrameKey
        {
            [SerializeField]
            private int frame;
            [SerializeField]
            private T backupAsset;

            public int Frame => frame;
            public T BackupAsset => backupAsset;
        }
    }
}
