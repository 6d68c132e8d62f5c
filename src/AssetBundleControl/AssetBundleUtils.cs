/*
 * Creates an empty GameObject named after the last segment of a bundle path and parents it under
 * the AuxAssetLoader instance. For "a/b/tiles" the name is "--tiles loader--". When that instance
 * is absent, it returns null and creates nothing.
 */
using System.Linq;
using UnityEngine;

namespace AssetBundleControl
{
    internal static class AssetBundleUtils
    {
        public static GameObject GetAuxLoaderObject(string assetBundlePath)
        {
            string bundleName = assetBundlePath.Split('/').Last();
            if (AssetLoader.AuxAssetLoader.Instance == null)
                return null;
            GameObject loaderObject = new GameObject() { name = $"--{bundleName} loader--" };

            Transform auxLoaderTransform = AssetLoader.AuxAssetLoader.Instance.transform;
            loaderObject.transform.parent = auxLoaderTransform;
            return loaderObject;
        }
    }
}
