/*
 * Editor-creatable asset-bundle source whose items are Sprite. All loading behaviour comes from
 * AssetBundleItemSource.
 */
using Environment.ImageSources.Sources;
using UnityEngine;

namespace Environment.ImageSources
{
    [CreateAssetMenu(fileName = "AssetBundle Sprite Source",
        menuName = "ScriptableObjects/ImageSources/AssetBundleSpriteSource")]
    public class AssetBundleSpriteSource : AssetBundleItemSource<Sprite>
    {
    }
}
