/*
 * Keeps one persistent instance that exposes a single layer of a frame source's frames: background
 * textures, alpha textures or physics sprites. The first instance to wake becomes the static
 * instance and is kept across scene loads. Any later instance logs a warning and destroys its
 * object. The type is marked obsolete as an error, so any code that references it fails to
 * compile.
 */
namespace Environment.Controllers
{
    using Environment.ImageSources;
    using Environment.ImageSources.Sources;
    using System.Collections.Generic;
    using System.Linq;
    using UnityEngine;

    [System.Obsolete("Esto ya no tiene sentido.", true)]
    public class FrameAssetManager : MonoBehaviour
    {
        public static FrameAssetManager Instance { get; private set; }
        [SerializeField]
        private FrameItemSource frameItemSource;

        private void Awake()
        {
            if (FrameAssetManager.Instance == null)
            {
                FrameAssetManager.Instance = this;
                DontDestroyOnLoad(this);
            }
            else
            {
                Debug.LogWarning("Ya hay una instancia de FrameAssetManager");
                Destroy(this.gameObject);
            }
        }

        public IEnumerable<UnityEngine.Texture2D> GetBackgroundLayer()
        {
            // The selection is lazy, so each enumeration walks the frame source again, building
            // all three layers even though only one is read.
            return this.frameItemSource.GetItems().Select(x => x.Background);
        }

        public IEnumerable<UnityEngine.Texture2D> GetAlphaLayer()
        {
            return this.frameItemSource.GetItems().Select(x => x.Alpha);
        }

        public IEnumerable<UnityEngine.Sprite> GetPhysicsLayer()
        {
            return this.frameItemSource.GetItems().Select(x => x.Physics);
        }
    }
}
