/*
 * Builds frames by pairing the background, alpha and physics layer sources item by item. It stops
 * as soon as any layer runs out, so the shortest layer decides how many frames are produced, while
 * the item count is taken from the background layer alone.
 */
namespace Environment.ImageSources.Sources
{
    using UnityEngine;

    using System.Collections.Generic;

    public class FrameItemSource : ItemSource<Frame>
    {
        [SerializeField]
        private AssetBundleImageSource backgroundLayer;
        [SerializeField]
        private AssetBundleImageSource alphaLayer;
        [SerializeField]
        private AssetBundleSpriteSource physicsLayer;

        public override IEnumerable<Frame> GetItems()
        {
            var backgroundEnumerator = this.backgroundLayer.GetItems().GetEnumerator();
            var alphaEnumerator = this.alphaLayer.GetItems().GetEnumerator();
            var physicsEnumerator = physicsLayer.GetItems().GetEnumerator();

            // Because of short-circuiting, later layers are not advanced once an earlier one has
            // ended.
            while (backgroundEnumerator.MoveNext() && alphaEnumerator.MoveNext() && physicsEnumerator.MoveNext())
            {
                Frame frame = new()
                {
                    Background = backgroundEnumerator.Current,
                    Alpha = alphaEnumerator.Current,
                    Physics = physicsEnumerator.Current
                };
                yield return frame;
            }
        }

        public override int GetNumberOFItems()
        {
            return backgroundLayer.GetNumberOFItems();
        }
    }
}
