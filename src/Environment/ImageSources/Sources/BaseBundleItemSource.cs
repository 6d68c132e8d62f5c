namespace Environment.ImageSources.Sources
{
    using System;
    using System.Collections;
    using System.Collections.Generic;
    using UnityEngine;
    using AssetBundleControl.AssetBundleLoaders;
    using AssetBundleControl.AssetBundleAbstractFactories;
    using System.Linq;

    /// <summary>
    /// Represents an item source based om AssetBundles
    /// </summary>
    /// <typeparam name="T">The type of the asset the asset bundle stores</typeparam>
    public abstract class BaseBundleItemSource<T> : ItemSource<T> where T : UnityEngine.Object
    {
        /// <summary>
        /// Subpath and load type are read once, when the loader factory is first created; changing
        /// them afterwards has no effect.
        /// </summary>
        [SerializeField]
        private string assetBundleSubpath;
        [SerializeField]
        private bool debug;
        [SerializeField]
        private AssetBundleControl.AssetLoadType assetLoadType;

        protected AssetBundle AssetBundle { get; set; }
        public bool IsLoaded => AssetBundle != null;

        protected IEnumerable<string> AssetNames { get; private set; }

        private AssetBundleControl.AssetBundleAbstractFactories.IAssetBundleLoaderAbstractFactory assetBundleLoaderAbstractFactory;

        private AssetBundleControl.AssetBundleAbstractFactories.IAssetBundleLoaderAbstractFactory AssetBundleLoaderAbstractFactory
        {
            get
            {
                // The factory is created lazily and cached, so every loader and inspector for this
                // source comes from one factory.
                return this.assetBundleLoaderAbstractFactory ??= AssetBundleControl.AssetBundleLoaderFactory
                    .Instance
                    .GetAssetBundleLoaderFactory(this.assetBundleSubpath, this.assetLoadType);
            }
        }

        /// <summary>
        /// If the asset bundle is loading
        /// </summary>
        private bool IsLoading { get; set; }

        /// <summary>
        /// If the asset bundle is unloading
        /// </summary>
        protected bool IsUnloading { get; private set; }

        /// <summary>
        /// Set this to load the asset bundle after unloading
        /// </summary>
        private bool SetToLoad { get; set; }

        /// <summary>
        /// Set this to unload the asset bundle after loading
        /// </summary>
        private bool SetToUnload { get; set; }

        /// <summary>
        /// Starts loading the asset bundle through its loader
        /// </summary>
        public void StartLoadAssetBundle()
        {
            // A load asked for mid-unload is deferred and restarted by OnAssetBundleUnloaded.
            if (IsUnloading)
            {
                SetToLoad = true;
                return;
            }
            // Repeated load requests are ignored while a load is running or a bundle is held.
            if (IsLoading || AssetBundle != null) return;

            SetToLoad = false;
            // Set item names
            LoadAssetNames();
            // Start loading
            if (this.debug)
            {
                Debug.Log("Start loading " + this.assetBundleSubpath + "...");
            }
            this.IsLoading = true;
            IAssetBundleLoader assetBundleLoader = this.AssetBundleLoaderAbstractFactory.GetLoader();
            assetBundleLoader.OnLoadCompleted += (object sender, AssetBundle assetBundle) =>
            {
                OnAssetBundleLoaded(assetBundle);
            };
            assetBundleLoader.StartLoad();
        }

        private void OnAssetBundleLoaded(AssetBundle assetBundle)
        {
            if (this.debug && assetBundle != null)
            {
                Debug.Log(this.assetBundleSubpath + " loaded...");
            }
            else if (this.debug && assetBundle == null)
            {
                Debug.LogError("Failed to load asset bundle " + this.assetBundleSubpath);
            }
            // A failed load stores null, so IsLoaded stays false and GetItems falls back to the
            // default item.
            this.AssetBundle = assetBundle;
            this.IsLoading = false;
            // Honours an unload asked for while loading was in progress.
            if(SetToUnload)
            {
                this.StartUnloadAssetBundle();
            }
        }

        /// <summary>
        /// Starts unloading the asset bundle through its loader
        /// </summary>
        public void StartUnloadAssetBundle()
        {
            // An unload asked for mid-load is deferred until OnAssetBundleLoaded.
            if (IsLoading)
            {
                SetToUnload = true;
                return;
            }
            // Mid-unload, a load queued behind it (a reload) is dropped.
            if (IsUnloading)
            {
                SetToLoad = false;
                return;
            }

            SetToUnload = false;
            // With no bundle held (its load failed) there is nothing to unload.
            if (AssetBundle == null) return;
            // Start unloading
            if (this.debug)
            {
                Debug.Log("Start unloading " + this.assetBundleSubpath + "...");
            }
            this.IsUnloading = true;
            IAssetBundleLoader assetBundleLoader = this.AssetBundleLoaderAbstractFactory.GetLoader();
            assetBundleLoader.OnLoadCompleted += (object sender, AssetBundle assetBundle) =>
            {
                OnAssetBundleUnloaded();
            };
            // The field is cleared right after the unload starts, so IsLoaded turns false at once
            // while IsUnloading stays true until the callback.
            assetBundleLoader.StartUnload(this.AssetBundle);
            this.AssetBundle = null;
        }

        public void ReloadAssetBundle()
        {
            // If loading is in progress, the unload is deferred and the load call returns early;
            // if unloading starts, the load is queued through SetToLoad.
            StartUnloadAssetBundle();
            StartLoadAssetBundle();
        }

        private void OnAssetBundleUnloaded()
        {
            if (this.debug)
            {
                Debug.Log(this.assetBundleSubpath + " unloaded...");
            }
            this.IsUnloading = false;
            if(SetToLoad)
            {
                StartLoadAssetBundle();
            }
        }

        private void LoadAssetNames()
        {
            this.AssetNames = this.AssetBundleLoaderAbstractFactory.GetAssetBundleObjectInspector().GetAssetNames();
        }

        /// <summary>
        /// Counts names without loading the bundle, so it works before StartLoadAssetBundle.
        /// </summary>
        public override int GetNumberOFItems()
        {
            if (this.AssetNames == null)
            {
                this.LoadAssetNames();
            }
            return this.AssetNames.Count();
        }
    }
}
