/*
 * Builds a bundle path under the streaming assets folder, nested in the current build's directory
 * name.
 */
using System.IO;
using UnityEngine;

namespace AssetBundleControl.AssetBundlePathBuilder
{
    public class LocalAssetBundlePathBuilder : IAssetBundlePathBuilder
    {
        public string GetPath(string assetBundlePath)
        {
            var streamingAssetsFilepath = Application.streamingAssetsPath;
            var mainBuildDirName = BuiltDirectoryFunctions.GetCurrentBuildDirName();
            return Path.Combine(streamingAssetsFilepath, mainBuildDirName, assetBundlePath);
        }
    }
}
