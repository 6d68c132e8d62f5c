/*
 * Builds a plain asset bundle request for the URI, carrying no hash or CRC.
 */
using UnityEngine.Networking;

namespace AssetBundleControl.AssetBundleLoaders.Proxys
{
    internal class NoProxyWebRequestAssetBundleProxy : IWebRequestAssetBundleProxy
    {
        public UnityWebRequest GetRequest(string uri)
        {
            return UnityWebRequestAssetBundle.GetAssetBundle(uri);
        }
    }
}
