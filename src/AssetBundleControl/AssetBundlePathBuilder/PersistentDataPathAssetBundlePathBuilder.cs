/*
 * Builds a bundle path under persistent data, inside "AssetsJuego" and then the current build's
 * directory name.
 */
using System.IO;
using UnityEngine;

namespace AssetBundleControl.AssetBundlePathBuilder
{
    public class PersistentDataPathAssetBundlePathBuilder : IAssetBundlePathBuilder
    {
        public string GetPath(string assetBundlePath)
        {
            var persistentDataPath = Application.persistentDataPath;
            var mainBuildDirName = BuiltDirectoryFunctions.GetCurrentBuildDirName();
            return Path.Combine(persistentDataPath, "AssetsJuego", mainBuildDirName, assetBundlePath);
        }
    }
}
