using System;
using System.Linq;

namespace AssetBundleControl.AssetBundlePathBuilder
{
    /**
     *  It combines three important elemenets to construct the server path.
     *
     * 1 - The corresponding server url, which can be a raw server url or a S3-bucket url. Example:
     * "http://localhost:3001/"
     *
     * 2 - The build name of the project, that comes from the 'BuildSpecific.buildName' property of th app. This name will
     * hold the build type, which the corresponding hash. Example:
     * "StandaloneWindows64"
     * "WebGL_dedd30d2eff08ed59e6e13e3259a362e"
     *
     * 3 - The signature of the authorization. On debug, it is usually an empty string, but can contain an authorization string
     * for the S3 bucket. Example:
     * ""
     * "sv=2019-10-10&st=2021-01-...."
     *
     * 4- If a subdirectory is required in accessing the asset bundle, and is not considered to be part of the bucket url,
     * it will be added at the end
     *
     */
    public class ServerAssetBundlePathBuilder : IAssetBundlePathBuilder
    {
        private readonly string serverUrl;
        private readonly string signature;

        public ServerAssetBundlePathBuilder(string serverUrl, string signature = "")
        {
            this.serverUrl = serverUrl;
            this.signature = signature;
        }

        /// <summary>
        /// Uses relative URI resolution, so trailing slashes matter. Without the '/' on buildName
        /// the subpath would replace the build segment. serverUrl also needs a trailing '/', or its
        /// last segment is dropped.
        /// </summary>
        public string GetPath(string assetBundleSubpath)
        {
            var buildName = $"{BuiltDirectoryFunctions.GetCurrentBuildDirName()}/";

            var uri = new Uri(serverUrl, UriKind.Absolute);

            var buildUri = new Uri(uri, buildName);

            var fullPath = new Uri(buildUri, assetBundleSubpath).ToString();

            if (!string.IsNullOrEmpty(signature))
            {
                fullPath += $"?{signature}";
            }

            return fullPath;
        }
    }
}
