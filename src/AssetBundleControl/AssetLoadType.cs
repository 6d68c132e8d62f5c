/*
 * Lists three sources an asset can be loaded from: streaming assets, a server or the persistent
 * path.
 */
namespace AssetBundleControl
{
    public enum AssetLoadType
    {
        StreamingAssets,
        Server,
        PersistentPath
    }
}
