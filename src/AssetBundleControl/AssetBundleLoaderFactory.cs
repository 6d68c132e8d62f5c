/*
 * Picks an asset-bundle loader factory for a load type. Bundles can come from streaming assets,
 * from the persistent data path, or from a server URL set in the inspector. The first instance to
 * wake becomes the static Instance; any later copy disables itself in Awake and keeps nothing.
 */
using AssetBundleControl.AssetBundleAbstractFactories;
using AssetBundleControl.AssetBundlePathBuilder;
using System;
using UnityEngine;

namespace AssetBundleControl
{
    public class AssetBundleLoaderFactory : MonoBehaviour
    {
        [SerializeField] private string serverBaseUrl = "https://assets-server.example/AssetsJuego/";
        [SerializeField, TextArea(1, 10)] private string signature = string.Empty;

        public static AssetBundleLoaderFactory Instance { get; private set; }

        private void Awake()
        {
            if (Instance != null)
            {
                // Disabling rather than destroying leaves the duplicate and its GameObject in the
                // scene.
                enabled = false;
                return;
            }

            Instance = this;
        }

        public IAssetBundleLoaderAbstractFactory GetAssetBundleLoaderFactory(string assetBundleSubpath, AssetLoadType assetLoadType)
        { 
            // An empty signature reaches the server factory as null. Any load type not listed here
            // throws ArgumentException.
            return assetLoadType switch
            {
                AssetLoadType.StreamingAssets => new LocalAssetBundleAbstractFactory(assetBundleSubpath, new LocalAssetBundlePathBuilder()),
                AssetLoadType.PersistentPath => new LocalAssetBundleAbstractFactory(assetBundleSubpath, new PersistentDataPathAssetBundlePathBuilder()),
                AssetLoadType.Server => new ServerAssetBundleAbstractFactory(serverBaseUrl, assetBundleSubpath, !string.IsNullOrEmpty(signature) ? signature : null),
                _ => throw new ArgumentException($"No asset load factory for {assetLoadType} asset load type", nameof(assetLoadType)),
            };
        }
    }
}
