/*
 * Declares a single method that turns an asset bundle path into another path string.
 */
namespace AssetBundleControl.AssetBundlePathBuilder
{
    public interface IAssetBundlePathBuilder
    {
        string GetPath(string assetBundlePath);
    }
}
