using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace AssetBundleControl.AssetLoader
{
    /**
     * Wrapper for the assetbundle AssetLoad method that allows loading assets ubniversary, wihtout we knowing
     * their type at first.
     *
     * You can only load from one asset bundle, so any attemps to load from another asset bundle will throw
     * an exception.
     *
     * Once the asset has been loaded in the background using bundle.LoadAssetAsync, it will not load that asset again on the async
     * method, and instead will return it from memory.
     *
     */
    public class AsyncAssetLoader<T> : IAssetLoader<T> where T : UnityEngine.Object
    {
        private readonly SyncAssetLoader<T> syncLoader;
        
        protected IDictionary<string, T> LoadedItems { get; }
        
        protected IEnumerable<string> AssetNames { get; }

        protected AssetBundle AssetBundle { get; set; }

        protected Coroutine LoadCoroutine { get; set; }
        
        private bool IsDownloading => LoadCoroutine != null;

        protected bool HasFinished { get; set; }

        public AsyncAssetLoader(IEnumerable<string> assetNames)
        {
            LoadedItems = new Dictionary<string, T>();
            AssetNames = assetNames;
            syncLoader = new SyncAssetLoader<T>();
        }

        /// <summary>
        /// The first call fixes the bundle for this loader. It also starts the background pass over
        /// AssetNames. A requested asset not yet in memory is loaded synchronously, so the caller
        /// never waits for the coroutine.
        /// </summary>
        public virtual T LoadAsset(AssetBundle assetBundle, string assetName)
        {
            if (AssetBundle == null)
            {
                AssetBundle = assetBundle;
            }
            else if (AssetBundle != assetBundle)
            {
                throw new System.InvalidOperationException("Cannot change asset bundle once it is assigned");
            }

            // IsDownloading prevents a second concurrent pass, and HasFinished prevents a restart
            // after a full pass.
            if (!IsDownloading && !HasFinished)
            {
                StartLoad();
            }

            if (!LoadedItems.TryGetValue(assetName, out var item))
            {
                var asset = syncLoader.LoadAsset(AssetBundle, assetName);
                LoadedItems[assetName] = asset;
                return asset;
            }

            return item;
        }

        private void StartLoad()
        {
            // An AuxAssetLoader must exist in the scene. A null Instance here throws.
            var loader = AuxAssetLoader.Instance;
            LoadCoroutine = loader.StartCoroutine(LoadAssetsCoroutine());
        }
        
        protected virtual IEnumerator LoadAssetsCoroutine()
        {
            foreach (var assetName in AssetNames)
            {
                // Skips names already loaded synchronously, so each asset is loaded at most once.
                if(!LoadedItems.ContainsKey(assetName))
                {
                    var request = AssetBundle.LoadAssetAsync<T>(assetName);
                    yield return request;
                    var asset = (T)request.asset;
                    LoadedItems[assetName] = asset;
                }
            }
            
            LoadCoroutine = null;
            HasFinished = true;
        }
    }

}
