/*
 * Combines three asset-bundle layers (a background texture, an alpha texture and a physics sprite)
 * into one stream of Frame objects. StartLoading starts the three bundle loads, and StartUnloading
 * releases them again. GetItems walks the three layer enumerators in lockstep, so the frame
 * sequence is only as long as the shortest layer. The item count and the default image come from
 * the background layer alone.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Environment.ImageSources
{
    [CreateAssetMenu(fileName = "Frame Source", menuName = "ScriptableObjects/ImageSources/FrameSource")]
    public class AssetBundleFrameSource : Sources.ItemSource<Frame>
    {
        [SerializeField] private AssetBundleImageSource backgroundLayer;
        [SerializeField] private AssetBundleImageSource alphaLayer;
        [SerializeField] private AssetBundleSpriteSource physicsLayer;

        public void StartLoading()
        {
            // The loads are skipped only when every layer already reports IsLoaded. If just some
            // are loaded, all three are asked to start again.
            if (AllItemsLoaded()) return;

            backgroundLayer.StartLoadAssetBundle();
            alphaLayer.StartLoadAssetBundle();
            physicsLayer.StartLoadAssetBundle();
        }

        public void StartUnloading()
        {
            // Each layer unloads what it holds, also while one is still reloading after a load
            // break: that one drops the reload, or unloads once its load ends.
            backgroundLayer.StartUnloadAssetBundle();
            alphaLayer.StartUnloadAssetBundle();
            physicsLayer.StartUnloadAssetBundle();
        }


        public override IEnumerable<Frame> GetItems()
        {
            var backgroundEnumerator = backgroundLayer.GetItems().GetEnumerator();
            var alphaEnumerator = alphaLayer.GetItems().GetEnumerator();
            var physicsEnumerator = physicsLayer.GetItems().GetEnumerator();

            // The && chain short-circuits, so once the background runs out the other two
            // enumerators are not advanced. With 100 background, 100 alpha and 98 physics items,
            // 98 frames are yielded.
            while (backgroundEnumerator.MoveNext() && alphaEnumerator.MoveNext() && physicsEnumerator.MoveNext())
            {
                var frame = new Frame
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
            // Counts background items only, so it can exceed the frames GetItems yields when
            // another layer is shorter.
            return backgroundLayer.GetNumberOFItems();
        }

        public bool AllItemsLoaded()
        {
            return backgroundLayer.IsLoaded && alphaLayer.IsLoaded && physicsLayer.IsLoaded;
        }

        public Texture2D GetDefaultImage()
        {
            return backgroundLayer.DefaultItem;
        }
    }
}
