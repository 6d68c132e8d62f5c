/*
 * Picks the kind of asset bundle request from the version table. A bundle with an entry gets a
 * request carrying its hash and CRC. Otherwise the request comes from the plain fallback proxy.
 */
using UnityEngine.Networking;

namespace AssetBundleControl.AssetBundleLoaders.Proxys
{
    public class VersionCheckerWebRequestAssetBundleProxy : IWebRequestAssetBundleProxy
    {
        private readonly IWebRequestAssetBundleProxy fallbackProxy;
        
        public VersionCheckerWebRequestAssetBundleProxy()
        {
            this.fallbackProxy = new NoProxyWebRequestAssetBundleProxy();
        }
        
        public UnityWebRequest GetRequest(string uri)
        {
            var versionData = AssetBundleVersionController.Instance.GetVersionDataOrDefault(uri);

            // A null Name marks the default struct returned when no entry exists.
            if (versionData.Name == null)
            {
                return fallbackProxy.GetRequest(uri);
            }

            return UnityWebRequestAssetBundle.GetAssetBundle(uri, versionData.Hash, versionData.CRC);
        }
    }
}
