/*
 * Downloads an asset bundle through the version-checking proxy and passes the bundle, or null on
 * failure, to the base class's completion step. Timing is logged when the debug setting asks for
 * it.
 */
using System.Collections;
using System.Diagnostics;
using AssetBundleControl.AssetBundleLoaders.Proxys;
using GameBehaviour.GeneralDebug;
using UnityEngine;
using UnityEngine.Networking;
using Debug = UnityEngine.Debug;

namespace AssetBundleControl.AssetBundleLoaders
{
    /**
     * This loader will load an assetBundle from the server and cache it.
     */
    internal class AsyncServerAssetBundleLoader : BaseAsyncAssetBundleLoader
    {
        /// <summary>
        /// Each access creates a new proxy, so every load builds its request from the current
        /// version data.
        /// </summary>
        private AssetBundleControl.AssetBundleLoaders.Proxys.IWebRequestAssetBundleProxy WebRequestProxy => new VersionCheckerWebRequestAssetBundleProxy();

        protected override IEnumerator LoadCoroutine(string uri)
        {
            // The using declaration disposes the request when the coroutine ends, after the
            // completion step has already run.
            using var webRequest = WebRequestProxy.GetRequest(uri);

            Stopwatch watch = null;
            var verbose = DebugSettings.Instance.AssetBundleLoadVerbose;
            if (verbose)
            {
                watch = new Stopwatch();
                Debug.Log($"Start downloading {uri}...");
                watch.Start();
            }

            yield return webRequest.SendWebRequest();
            
            if (verbose && watch != null)
            {
                watch.Stop();

                Debug.Log($"{uri} downloaded. Time ellapsed {watch.ElapsedMilliseconds / 1000f}s...");
            }

            // Any result other than Success turns into a null bundle, so listeners see failure as
            // null rather than as an exception.
            var assetBundle = webRequest.result == UnityWebRequest.Result.Success ? DownloadHandlerAssetBundle.GetContent(webRequest) : null;
            
            EndLoadCoroutine(assetBundle);
        }
    }
}
