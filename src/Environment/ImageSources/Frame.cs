/*
 * One frame's layers: background and alpha textures plus a physics sprite.
 */
using UnityEngine;

namespace Environment.ImageSources
{
    public class Frame
    {
        public Texture2D Background { get; set; }

        public Texture2D Alpha { get; set; }

        public Sprite Physics { get; set; }
    }
}
