/*
 * Builds a server URI for one asset bundle once, in the constructor, from the server URL, subpath
 * and signature. That same URI goes to every checker, inspector and loader the factory creates,
 * and each getter returns a new object.
 */
using AssetBundleControl.AssetBundleLoaders;
using AssetBundleControl.AssetBundleObjectInspector;
using AssetBundleControl.AssetBundlePathBuilder;
using AssetBundleControl.AssetBundlePathChecker;
using Assets.Scripts.AssetBundleControl.AssetBundleObjectInspector;

namespace AssetBundleControl.AssetBundleAbstractFactories
{
    public class ServerAssetBundleAbstractFactory : IAssetBundleLoaderAbstractFactory
    {
        private readonly string assetBundleUri;

        public ServerAssetBundleAbstractFactory(string serverUrl, string assetBundleSubpath, string signature = "")
        {
            var pathBuilder = new ServerAssetBundlePathBuilder(serverUrl, signature);
            assetBundleUri = pathBuilder.GetPath(assetBundleSubpath);
        }

        public IAssetBundleChecker GetAssetBundleChecker()
        {
            return new ServerAssetBundlePathChecker(assetBundleUri);
        }

        public IAssetBundleObjectInspector GetAssetBundleObjectInspector()
        {
            var innerInspector = new ServerAssetBundleObjectInspector(assetBundleUri);
            // The server inspector is not returned directly but wrapped in an
            // OrderedAssetBundleObjectInspector.
            return new OrderedAssetBundleObjectInspector(innerInspector);
        }

        public IAssetBundleLoader GetLoader()
        {
            var auxGameObject = AssetBundleUtils.GetAuxLoaderObject(assetBundleUri);
            // Each call adds another loader component, and SetPath receives the URI before the
            // loader is returned.
            var loader = auxGameObject.AddComponent<AsyncServerAssetBundleLoader>();
            loader.SetPath(assetBundleUri);
            return loader;
        }
    }
}
