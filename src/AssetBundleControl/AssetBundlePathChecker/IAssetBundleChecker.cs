/*
 * Declares a parameterless check that reports its outcome as a bool.
 */
namespace AssetBundleControl.AssetBundlePathChecker
{
    public interface IAssetBundleChecker
    {
        bool Check();
    }
}
