/*
 * Declares a factory that supplies a matching loader, path checker and asset-name inspector for
 * one asset bundle source.
 */
using AssetBundleControl.AssetBundleLoaders;
using AssetBundleControl.AssetBundlePathChecker;
using Assets.Scripts.AssetBundleControl.AssetBundleObjectInspector;

namespace AssetBundleControl.AssetBundleAbstractFactories
{
    public interface IAssetBundleLoaderAbstractFactory
    {
        IAssetBundleLoader GetLoader();
        IAssetBundleChecker GetAssetBundleChecker();
        IAssetBundleObjectInspector GetAssetBundleObjectInspector();
    }
}
