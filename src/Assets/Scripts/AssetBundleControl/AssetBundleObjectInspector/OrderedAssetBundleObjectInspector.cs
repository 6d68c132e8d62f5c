/*
 * Wraps another inspector and returns its asset names in ascending order by the default,
 * culture-sensitive string comparer. The sort is deferred and runs again on each enumeration.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace Assets.Scripts.AssetBundleControl.AssetBundleObjectInspector
{
    public class OrderedAssetBundleObjectInspector : IAssetBundleObjectInspector
    {
        private readonly IAssetBundleObjectInspector baseAssetBundleInspector;

        public OrderedAssetBundleObjectInspector(IAssetBundleObjectInspector baseAssetBundleInspector)
        {
            this.baseAssetBundleInspector = baseAssetBundleInspector;
        }

        public IEnumerable<string> GetAssetNames() => baseAssetBundleInspector.GetAssetNames().OrderBy(x => x);
    }
}
