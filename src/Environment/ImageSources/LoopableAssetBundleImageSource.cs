/*
 * Texture2D form of the looping bundle item source, which can be created as an asset from the
 * ScriptableObjects menu.
 */
namespace Environment.ImageSources
{
    using UnityEngine;

    [CreateAssetMenu(fileName = "LoopableAssetBundle Image Source", menuName = "ScriptableObjects/ImageSources/LoopableAssetBundleImageSource")]
    public class LoopableAssetBundleImageSource : Sources.LoopableAssetBundleItemSource<UnityEngine.Texture2D> {}
}
