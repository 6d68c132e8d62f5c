using AssetBundleControl.AssetBundleLoaders.Proxys;
using UnityEngine.Networking;

namespace AssetBundleControl
{
    public partial class AssetBundleManager
    {
        /// <summary>
        /// bundleName is the bundle's address. The request is built as the server loaders build
        /// theirs, so a bundle with version data is asked for with its hash and CRC.
        /// </summary>
        private UnityWebRequest GetWebRequest(string bundleName)
        {
            return new VersionCheckerWebRequestAssetBundleProxy().GetRequest(bundleName);
        }
    }
}
