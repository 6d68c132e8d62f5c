using System.Collections.Generic;
using Assets.Scripts.AssetBundleControl.AssetBundleObjectInspector;

namespace AssetBundleControl.AssetBundleObjectInspector
{
    /**
     * Base asset inspector that uses an asset's manifest Uri to get all the containing objects.
     */
    public abstract class BaseAssetBundleObjectInspector : IAssetBundleObjectInspector
    {
        private const string ASSET_HEADER = "Assets:";
        private const string MANIFEST_EXT = "manifest";

        private readonly string assetBundlePath;

        public BaseAssetBundleObjectInspector(string assetBundlePath)
        {
            this.assetBundlePath = assetBundlePath;
        }

        /// <summary>
        /// Lazy: ReadLines runs only when enumeration starts, and again on every enumeration. After
        /// the first line containing "Assets:", each line containing "- " is yielded with its first
        /// "- " removed, up to the first line without one (the "Dependencies:" list that follows).
        /// Example: "- Assets/Models/Fish.prefab" gives "Assets/Models/Fish.prefab", keeping any
        /// leading spaces.
        /// </summary>
        public IEnumerable<string> GetAssetNames()
        {
            var manifestUri = assetBundlePath + "." + MANIFEST_EXT;

            var lines = ReadLines(manifestUri);

            bool startRead = false;

            foreach (var line in lines)
            {
                if (!startRead)
                {
                    if (line.Contains(ASSET_HEADER))
                    {
                        startRead = true;
                    }
                }
                else
                {
                    if (line.Contains("- "))
                    {
                        var newLine = line.Remove(line.IndexOf("- "), 2);
                        yield return newLine;
                    }
                    else
                    {
                        yield break;
                    }
                }
            }
        }

        protected abstract string[] ReadLines(string manifestPath);
        
    }
}
