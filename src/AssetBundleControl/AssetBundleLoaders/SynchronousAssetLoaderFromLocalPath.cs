/*
 * Loads and unloads a bundle synchronously from a file path. It raises OnLoadCompleted before
 * returning, so handlers must be attached before StartLoad. Unload clears the stored bundle and
 * reports completion with null.
 */
using System;
using UnityEngine;

namespace AssetBundleControl.AssetBundleLoaders
{
    public class SynchronousAssetLoaderFromLocalPath : IAssetBundleLoader
    {
        private readonly string filepath;
        
        public event EventHandler<AssetBundle> OnLoadCompleted;

        public AssetBundle AssetBundle { get; private set; }
        
        public SynchronousAssetLoaderFromLocalPath(string filepath)
        {
            this.filepath = filepath;
        }
        
        public void StartLoad()
        {
            // This blocks the calling thread until the file is read.
            AssetBundle = AssetBundle.LoadFromFile(this.filepath);
            OnLoadCompleted?.Invoke(this, AssetBundle);
        }

        public void StartUnload(AssetBundle assetBundle)
        {
            assetBundle.Unload(true);
            AssetBundle = null;
            OnLoadCompleted?.Invoke(this, null);
        }
    }
}
