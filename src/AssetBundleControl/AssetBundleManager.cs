using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Networking;
using System;

namespace AssetBundleControl
{
    public partial class AssetBundleManager
    {
        /// <summary>
        /// Plain class created on first access. Its bundle cache lives as long as the process.
        /// </summary>
        private static AssetBundleManager instance;
        public static AssetBundleManager Instance
        {
            get
            {
                if (instance == null)
                {
                    instance = new AssetBundleManager();
                }
                return instance;
            }
        }

        /// <summary>
        /// Real-time wait, so progress polling is not affected by Time.timeScale. The one object is
        /// reused for every poll.
        /// </summary>
        readonly WaitForSecondsRealtime wait = new WaitForSecondsRealtime(0.5f);
        private readonly Dictionary<string, AssetBundle> loadedAssetBundles;

        private AssetBundleManager()
        {
            loadedAssetBundles = new Dictionary<string, AssetBundle>();
        }

        public IEnumerator DownloadAssetBundle(string bundleName, IProgress<float> progress = null)
        {
            // An already loaded bundle costs one frame and sends no request.
            if (loadedAssetBundles.ContainsKey(bundleName))
            {
                yield return null;
                yield break;
            }

            using UnityWebRequest request = GetWebRequest(bundleName);

            // Without a progress sink, wait on the request directly. Otherwise poll every half
            // second, reporting downloadProgress.
            if (progress == null)
                yield return request.SendWebRequest();
            else
            {
                request.SendWebRequest();
                while (!request.isDone)
                {
                    progress.Report(request.downloadProgress);
                    yield return wait;
                }
            }

            AssetBundle newBundle = DownloadHandlerAssetBundle.GetContent(request);
            // Stored under the given name, so later calls return early and LoadAssetsFromBundle
            // can find it. A failed download (or a second load of a bundle already loaded) gives
            // null and stores nothing, so a later call tries again.
            if (newBundle != null)
                loadedAssetBundles[bundleName] = newBundle;
        }

        public bool IsAssetBundleDownloaded(string bundleName)
        {
            return loadedAssetBundles.ContainsKey(bundleName);
        }

        /// <summary>
        /// Loads the given assets from the specified bundle
        /// </summary>
        /// <param name="bundleName">Name of the bundle from where to load the assets</param>
        /// <param name="assetNames">Sequence of asset names to load</param>
        /// <typeparam name="T">Type argument of the loaded assets</typeparam>
        /// <returns>A list with the loaded assets if the specified asset bundle exists, null otherwise</returns>
        public List<T> LoadAssetsFromBundle<T>(string bundleName, IEnumerable<string> assetNames) where T : UnityEngine.Object
        {
            AssetBundle assetBundle;
            if (loadedAssetBundles.TryGetValue(bundleName, out assetBundle))
            {
                var assets = new List<T>();
                foreach (var assetName in assetNames)
                {
                    // A name missing from the bundle adds a null entry, which keeps the list
                    // aligned with assetNames.
                    T asset = assetBundle.LoadAsset<T>(assetName);
                    assets.Add(asset);
                }
                return assets;
            }
            return null;
        }

        public void Unload(string bundleName, bool allObjects)
        {
            if (loadedAssetBundles.ContainsKey(bundleName))
            {
                // Unloads before dropping the entry. With allObjects true, assets already loaded
                // from the bundle are destroyed too.
                loadedAssetBundles[bundleName].Unload(allObjects);
                loadedAssetBundles.Remove(bundleName);
            }
        }
    }
}
