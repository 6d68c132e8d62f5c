/*
 * Reports whether a file exists at the resolved bundle path. A directory at that path, or a
 * missing file, gives false.
 */
using System.IO;

namespace AssetBundleControl.AssetBundlePathChecker
{
    public class LocalAssetBundlePathChecker : IAssetBundleChecker
    {
        private readonly string assetBundlePath;

        public LocalAssetBundlePathChecker(string assetBundlePath)
        {
            this.assetBundlePath = assetBundlePath;
        }

        public bool Check()
        {
            return File.Exists(assetBundlePath);
        }
    }
}
