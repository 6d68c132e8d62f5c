/*
 * Inspects a bundle stored on local disk, giving the base inspector the manifest's lines read
 * synchronously with File.ReadAllLines.
 */
using System.IO;
using UnityEngine;
using AssetBundleControl.AssetBundleObjectInspector;

namespace Assets.Scripts.AssetBundleControl.AssetBundleObjectInspector
{
    class LocalAssetBundleObjectInspector : BaseAssetBundleObjectInspector
    {
        public LocalAssetBundleObjectInspector(string assetBundlePath) : base(assetBundlePath)
        {
        }

        protected override string[] ReadLines(string manifestPath) => File.ReadAllLines(manifestPath);
    }
}
