// Stand-in for Unity's textures, sprites, renderers, camera and animator: written for this project from its callers; not Unity's code.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Texture : Object
    {
        public Texture() { }
    }

    public class Texture2D : Texture
    {
        public Texture2D() { }
    }

    /// <summary>
    /// No image data is held. The physics shape is one outline of the sprite's rect, taken as a
    /// unit square around its centre pivot.
    /// </summary>
    public class Sprite : Object
    {
        private readonly Vector2[][] physicsShapes =
        {
            new[] { new Vector2(-0.5f, -0.5f), new Vector2(0.5f, -0.5f), new Vector2(0.5f, 0.5f), new Vector2(-0.5f, 0.5f) }
        };

        public Sprite() { }

        public int GetPhysicsShapeCount() => physicsShapes.Length;

        /// <summary>Replaces the list's contents with the shape's points; returns their count.</summary>
        public int GetPhysicsShape(int shapeIdx, List<Vector2> physicsShape)
        {
            if (shapeIdx < 0 || shapeIdx >= physicsShapes.Length)
                throw new ArgumentOutOfRangeException(nameof(shapeIdx));
            physicsShape.Clear();
            physicsShape.AddRange(physicsShapes[shapeIdx]);
            return physicsShapes[shapeIdx].Length;
        }
    }

    public class Renderer : Component { }

    public class SpriteRenderer : Renderer
    {
        [SerializeField]
        private Sprite m_Sprite;

        public Sprite sprite
        {
            get => m_Sprite;
            set => m_Sprite = value;
        }
    }

    /// <summary>Nothing is drawn; the view size is kept for the scripts that fit it.</summary>
    public class Camera : Behaviour
    {
        [SerializeField]
        private float m_OrthographicSize = 5f;

        [SerializeField]
        private float m_Aspect = 16f / 9f;

        public float orthographicSize
        {
            get => m_OrthographicSize;
            set => m_OrthographicSize = value;
        }

        /// <summary>Width over height of the view (16:9 unless set).</summary>
        public float aspect
        {
            get => m_Aspect;
            set => m_Aspect = value;
        }
    }

    /// <summary>No controller runs: playing a state does nothing.</summary>
    public class Animator : Behaviour
    {
        public void Play(string stateName) { }
    }
}
