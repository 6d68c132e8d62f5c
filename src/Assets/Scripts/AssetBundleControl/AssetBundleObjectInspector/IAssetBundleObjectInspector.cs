/*
 * Declares a method that lists asset names as strings.
 */
using System.Collections.Generic;

namespace Assets.Scripts.AssetBundleControl.AssetBundleObjectInspector
{
    public interface IAssetBundleObjectInspector
    {
        IEnumerable<string> GetAssetNames();
    }
}
