/*
 * Declares a single method that returns a UnityWebRequest for a URI string.
 */
using UnityEngine.Networking;

namespace AssetBundleControl.AssetBundleLoaders.Proxys
{
    interface IWebRequestAssetBundleProxy
    {
        UnityWebRequest GetRequest(string uri);
    }
}
