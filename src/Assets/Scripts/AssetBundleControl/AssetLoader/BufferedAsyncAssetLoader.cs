/*
 * Loads a bundle's assets asynchronously in list order, staying a bounded distance ahead of what
 * callers have taken. Two counters drive this: each LoadAsset call advances the consumed index,
 * and the coroutine advances the loaded index, waiting at end of frame while it is more than
 * bufferSize ahead. Names already in LoadedItems are skipped. At the end, the coroutine clears
 * LoadCoroutine and sets HasFinished.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using AssetBundleControl.AssetLoader;

namespace Assets.Scripts.AssetBundleControl.AssetLoader
{
    public class BufferedAsyncAssetLoader<T> : AsyncAssetLoader<T> where T : UnityEngine.Object
    {
        private readonly int bufferSize;
        private readonly List<string> assetNamesList;
        private readonly WaitForEndOfFrame wait;

        private int CurrentDownloadedItemIndex { get; set; } = -1;
        private int CurrentItemIndex { get; set; } = -1;

        public BufferedAsyncAssetLoader(IEnumerable<string> assetNames, int bufferSize = 10) : base(assetNames)
        {
            this.bufferSize = bufferSize;
            wait = new WaitForEndOfFrame();
            assetNamesList = new List<string>(assetNames);
        }

        public override T LoadAsset(AssetBundle assetBundle, string assetName)
        {
            ++CurrentItemIndex;
            return base.LoadAsset(assetBundle, assetName);
        }
        protected override IEnumerator LoadAssetsCoroutine()
        {
            while (CurrentDownloadedItemIndex < assetNamesList.Count - 1)
            {
                // With bufferSize 10 and nothing consumed, indexes 0 through 10 load (eleven
                // assets) before the first wait.
                while (CurrentDownloadedItemIndex - CurrentItemIndex > bufferSize)
                {
                    yield return wait;
                }

                string assetName = assetNamesList[++CurrentDownloadedItemIndex];
                if (LoadedItems.ContainsKey(assetName))
                    continue;

                AssetBundleRequest request = AssetBundle.LoadAssetAsync<T>(assetName);
                yield return request;
                var asset = (T)request.asset;
                LoadedItems[assetName] = asset;
            }

            LoadCoroutine = null;
            HasFinished = true;
        }
    }
}
