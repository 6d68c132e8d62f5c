// Stand-in for Unity's AssetBundle and its load requests, written for this project from
// the game's callers; not Unity's code. Stand-in bundle format: a text file naming its assets, one
// asset path a line. Assets are blank placeholders of the asked type named after the listed file.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace UnityEngine
{
    public class AssetBundle : Object
    {
        private readonly List<string> assetPaths;
        private readonly Dictionary<(string, Type), Object> loaded = new Dictionary<(string, Type), Object>();
        private bool unloaded;

        private AssetBundle(string bundleName, List<string> assetPaths)
        {
            name = bundleName;
            this.assetPaths = assetPaths;
        }

        /// <summary>Null when the text names no asset (not a bundle).</summary>
        internal static AssetBundle FromText(string text, string bundleName)
        {
            var paths = (text ?? "").Split('\n').Select(l => l.Trim()).Where(l => l.Length > 0).ToList();
            return paths.Count == 0 ? null : new AssetBundle(bundleName, paths);
        }

        /// <summary>Null (with an error logged) when the file is missing, unreadable or not a bundle.</summary>
        public static AssetBundle LoadFromFile(string path)
        {
            string text = null;
            try
            {
                text = File.ReadAllText(path);
            }
            catch (Exception e) when (e is IOException || e is UnauthorizedAccessException || e is ArgumentException || e is NotSupportedException)
            {
            }
            var bundle = FromText(text, Path.GetFileName(path ?? ""));
            if (bundle == null)
            {
                Debug.LogError($"Unable to open archive file: {path}");
            }
            return bundle;
        }

        /// <summary>Read at once; the request reports done on the next frame.</summary>
        public static AssetBundleCreateRequest LoadFromFileAsync(string path)
        {
            var request = new AssetBundleCreateRequest(LoadFromFile(path));
            EngineHost.Post(request.Complete);
            return request;
        }

        /// <summary>
        /// The placeholder for the listed asset whose path, or file name without extension, is name
        /// (case-insensitive); the same object on every call. Null when not listed or unloaded.
        /// </summary>
        public T LoadAsset<T>(string name) where T : Object
        {
            if (unloaded || name == null) return null;
            var key = name.Trim();
            var path = assetPaths.FirstOrDefault(p => string.Equals(p, key, StringComparison.OrdinalIgnoreCase))
                ?? assetPaths.FirstOrDefault(p => string.Equals(Path.GetFileNameWithoutExtension(p), key, StringComparison.OrdinalIgnoreCase));
            if (path == null) return null;

            if (!loaded.TryGetValue((path, typeof(T)), out var asset))
            {
                asset = (T)Activator.CreateInstance(typeof(T));
                asset.name = Path.GetFileNameWithoutExtension(path);
                loaded[(path, typeof(T))] = asset;
            }
            return (T)asset;
        }

        public AssetBundleRequest LoadAssetAsync<T>(string name) where T : Object
        {
            var request = new AssetBundleRequest(LoadAsset<T>(name));
            EngineHost.Post(request.Complete);
            return request;
        }

        /// <summary>
        /// The bundle is gone at once (it then compares equal to null); with unloadAllLoadedObjects,
        /// so are the placeholders already handed out.
        /// </summary>
        public void Unload(bool unloadAllLoadedObjects)
        {
            foreach (var gone in Release(unloadAllLoadedObjects))
            {
                gone.destroyed = true;
            }
        }

        /// <summary>As Unload, but the objects go at the end of the frame; the operation reports done on the next frame.</summary>
        public AsyncOperation UnloadAsync(bool unloadAllLoadedObjects)
        {
            foreach (var gone in Release(unloadAllLoadedObjects))
            {
                Destroy(gone);
            }
            var operation = new AsyncOperation();
            EngineHost.Post(operation.Complete);
            return operation;
        }

        private List<Object> Release(bool unloadAllLoadedObjects)
        {
            var gone = new List<Object>();
            if (unloaded) return gone;
            unloaded = true;
            if (unloadAllLoadedObjects) gone.AddRange(loaded.Values);
            loaded.Clear();
            gone.Add(this);
            return gone;
        }
    }

    public class AssetBundleCreateRequest : AsyncOperation
    {
        internal AssetBundleCreateRequest(AssetBundle bundle)
        {
            assetBundle = bundle;
        }

        public AssetBundle assetBundle { get; }
    }

    public class AssetBundleRequest : AsyncOperation
    {
        internal AssetBundleRequest(Object loadedAsset)
        {
            asset = loadedAsset;
        }

        public Object asset { get; }
    }
}
