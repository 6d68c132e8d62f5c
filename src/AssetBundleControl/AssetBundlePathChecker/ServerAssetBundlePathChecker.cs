/*
 * Holds the bundle URI passed at construction for this partial checker class.
 */
using System.Runtime.CompilerServices;
using Assets.Scripts.AssetBundleControl.AssetBundleObjectInspector;

namespace AssetBundleControl.AssetBundlePathChecker
{
    public partial class ServerAssetBundlePathChecker : IAssetBundleChecker
    {
        private readonly string assetBundleUri;
            
        public ServerAssetBundlePathChecker(string assetBundleUri)
        {
            this.assetBundleUri = assetBundleUri;
        }
    }
}
