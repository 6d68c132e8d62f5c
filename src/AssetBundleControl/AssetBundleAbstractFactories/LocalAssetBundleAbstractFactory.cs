/*
 * Builds the local-file set of asset bundle helpers. The constructor resolves the bundle path once
 * through the given path builder. Every inspector, loader and checker handed out afterwards works
 * on that same resolved path.
 */
using Assets.Scripts.AssetBundleControl.AssetBundleObjectInspector;
using AssetBundleControl.AssetBundleLoaders;
using AssetBundleControl.AssetBundlePathChecker;
using AssetBundleControl.AssetBundlePathBuilder;

namespace AssetBundleControl.AssetBundleAbstractFactories
{
    public class LocalAssetBundleAbstractFactory : IAssetBundleLoaderAbstractFactory
    {
        private readonly string assetBundlePath;
        
        public LocalAssetBundleAbstractFactory(string assetBundleSubPath, IAssetBundlePathBuilder pathBuilder)
        {
            this.assetBundlePath = pathBuilder.GetPath(assetBundleSubPath);
        }


        public IAssetBundleObjectInspector GetAssetBundleObjectInspector()
        {
            return new OrderedAssetBundleObjectInspector(new LocalAssetBundleObjectInspector(assetBundlePath));
        }

        public IAssetBundleLoader GetLoader()
        {
            // The loader is a component on an auxiliary game object. SetPath has to run before
            // StartLoad, or StartLoad logs an error and loads nothing. The loader destroys that
            // object once it finishes.
            var loaderObject = AssetBundleUtils.GetAuxLoaderObject(assetBundlePath);

            var loader = loaderObject.AddComponent<AsyncLocalAssetBundleLoader>();
            loader.SetPath(assetBundlePath);

            return loader;
        }
        
        public IAssetBundleChecker GetAssetBundleChecker()
        {
            return new LocalAssetBundlePathChecker(assetBundlePath);
        }
    }
}
