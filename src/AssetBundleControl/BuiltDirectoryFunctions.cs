/*
 * Maps the running platform to a build directory name, treating the Windows player, editor and
 * server alike. Any other platform throws InvalidOperationException.
 */
using System;
using UnityEngine;

namespace AssetBundleControl
{
    public static class BuiltDirectoryFunctions
    {
        public static string GetCurrentBuildDirName()
        {
            return Application.platform switch
            {
                RuntimePlatform.WindowsPlayer or RuntimePlatform.WindowsEditor or RuntimePlatform.WindowsServer => "StandaloneWindows64",
                RuntimePlatform.Android => "Android",
                RuntimePlatform.WebGLPlayer => "WebGL",
                _ => throw new InvalidOperationException($"No supported built in plaform: {Application.platform}"),
            };
        }
    }
}
