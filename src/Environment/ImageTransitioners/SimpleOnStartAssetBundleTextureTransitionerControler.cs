/*
 * Cycles a RawImage through the textures of one asset-bundle source, one texture per timed tick.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Environment.ImageTransitioners
{
    public class
        SimpleOnStartAssetBundleTextureTransitionerControler : SimpleOnStartAssetBundleItemSourceTransitionerController<
            Texture2D>
    {
        [Header("RawImage")]
        [SerializeField] private RawImage image;

        protected override void SetItem(Texture2D item)
        {
            image.texture = item;
        }
    }
}
