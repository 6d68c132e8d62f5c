/*
 * Loads an asset bundle from a file without blocking, optionally timing the load, and hands the
 * result to the base class's completion step.
 */
using System.Collections;
using System.Diagnostics;
using GameBehaviour.GeneralDebug;
using UnityEngine;
using Debug = UnityEngine.Debug;

namespace AssetBundleControl.AssetBundleLoaders
{
    internal class AsyncLocalAssetBundleLoader : BaseAsyncAssetBundleLoader
    {
        protected override IEnumerator LoadCoroutine(string path)
        {
            Stopwatch watch = null;
            var verbose = DebugSettings.Instance.AssetBundleLoadVerbose;
            if (verbose)
            {
                watch = new Stopwatch();
                Debug.Log($"Start loading from file {path}...");
                watch.Start();
            }

            var loadRequest = AssetBundle.LoadFromFileAsync(path);

            yield return loadRequest;

            if (verbose && watch != null)
            {
                watch.Stop();

                // Milliseconds are shown as seconds: 1530 ms prints 1.53s.
                Debug.Log($"File {path} loaded. Time ellapsed {watch.ElapsedMilliseconds / 1000f}s...");
            }

            // On a failed load the request's assetBundle is null, and that null reaches the
            // completion listeners.
            EndLoadCoroutine(loadRequest.assetBundle);
        }
    }
}
