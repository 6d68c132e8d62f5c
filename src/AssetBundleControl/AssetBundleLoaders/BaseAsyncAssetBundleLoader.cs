/*
 * Base for one-shot loader components. The caller sets a path and then starts a load, which runs
 * the subclass coroutine. The subclass reports through EndLoadCoroutine. Both load and unload
 * raise OnLoadCompleted and then destroy the component's game object, so each instance serves one
 * operation.
 */
using System;
using System.Collections;
using AssetBundleControl.AssetBundlePathBuilder;
using UnityEngine;
using UnityEngine.Networking;

namespace AssetBundleControl.AssetBundleLoaders
{
    /**
     * These loaders (either local or cache/from server), will load uwith a path previously build.
     */
    internal abstract class BaseAsyncAssetBundleLoader : MonoBehaviour, IAssetBundleLoader
    {
        private string Filepath { get; set; }
        
        public event EventHandler<AssetBundle> OnLoadCompleted;

        public void SetPath(string filepath)
        {
            Filepath = filepath;
        }

        public void StartLoad()
        {
            // Guards against StartLoad being called before SetPath.
            if (Filepath == null)
            {
                Debug.LogError($"Filepath not defined: {gameObject.name}");
                return;
            }
            
            StartCoroutine(LoadCoroutine(Filepath));
        }

        public void StartUnload(AssetBundle assetBundle)
        {
            StartCoroutine(UnloadCoroutine(assetBundle));
        }

        protected abstract IEnumerator LoadCoroutine(string path);

        protected void EndLoadCoroutine(AssetBundle assetBundle)
        {
            OnLoadCompleted?.Invoke(this, assetBundle);
            // Destroy runs after the event, so handlers still see the live component.
            Destroy(gameObject);
        }

        private IEnumerator UnloadCoroutine(AssetBundle assetBundle)
        {
            // Passing true also unloads objects already loaded from the bundle. Completion of the
            // unload is reported as a null bundle.
            yield return assetBundle.UnloadAsync(true);
            OnLoadCompleted?.Invoke(this, null);
            Destroy(gameObject);
        }
    }
}
