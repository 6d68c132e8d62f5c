/*
 * Editor-creatable asset-bundle source whose items are Texture2D. All loading behaviour comes from
 * AssetBundleItemSource.
 */
using Environment.ImageSources.Sources;
using UnityEngine;

namespace Environment.ImageSources
{
    [CreateAssetMenu(fileName = "AssetBundle Image Source",
        menuName = "ScriptableObjects/ImageSources/AssetBundleImageSource")]
    public class AssetBundleImageSource : AssetBundleItemSource<Texture2D>
    {
    }
}
