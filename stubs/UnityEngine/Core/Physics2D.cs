// Stand-in for Unity's 2D physics types: written for this project from its callers; not Unity's code.
// No collision physics: bodies only integrate their velocity; contacts come from EngineHost.Collide/Trigger.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public enum ForceMode2D
    {
        Force,
        Impulse,
    }

    /// <summary>Each fixed step after FixedUpdate: a pending MovePosition, otherwise velocity (plus accumulated force) moves the transform.</summary>
    public class Rigidbody2D : Component
    {
        private Vector2 force;
        private Vector2? moveTarget;

        public Vector2 velocity { get; set; }

        public Vector2 centerOfMass { get; set; }

        public void AddForce(Vector2 force, ForceMode2D mode = ForceMode2D.Force)
        {
            if (mode == ForceMode2D.Impulse)
                velocity += force;
            else
                this.force += force;
        }

        public void MovePosition(Vector2 position) => moveTarget = position;

        internal void Simulate(float dt)
        {
            var t = transform;
            if (moveTarget.HasValue)
            {
                t.position = new Vector3(moveTarget.Value.x, moveTarget.Value.y, t.position.z);
            }
            else
            {
                velocity += force * dt;
                t.position += (Vector3)(velocity * dt);
            }
            force = Vector2.zero;
            moveTarget = null;
        }
    }

    public class Collider2D : Behaviour { }

    public class PolygonCollider2D : Collider2D
    {
        [SerializeField]
        private List<Vector2[]> m_Paths = new List<Vector2[]> { new Vector2[0] };

        public int pathCount
        {
            get => m_Paths.Count;
            set
            {
                if (value < 0)
                    throw new ArgumentOutOfRangeException(nameof(value));
                while (m_Paths.Count > value)
                    m_Paths.RemoveAt(m_Paths.Count - 1);
                while (m_Paths.Count < value)
                    m_Paths.Add(new Vector2[0]);
            }
        }

        /// <summary>Sets a path, adding paths when index is past the end.</summary>
        public void SetPath(int index, List<Vector2> points)
        {
            if (index >= pathCount)
                pathCount = index + 1;
            m_Paths[index] = points.ToArray();
        }
    }

    public class EdgeCollider2D : Collider2D
    {
        /// <summary>Nothing is kept: there is no collision detection.</summary>
        public bool SetPoints(List<Vector2> points) => points.Count >= 2;
    }

    /// <summary>What OnCollisionEnter2D receives: the other object.</summary>
    public class Collision2D
    {
        internal Collision2D(GameObject other) => gameObject = other;

        public GameObject gameObject { get; }
    }

    public static class Physics2D
    {
        /// <summary>Does nothing: there is no collision detection.</summary>
        public static void IgnoreLayerCollision(int layer1, int layer2, bool ignore = true) { }
    }

    [Serializable]
    public struct LayerMask
    {
        [SerializeField]
        private int m_Mask;

        public int value
        {
            get => m_Mask;
            set => m_Mask = value;
        }

        public static implicit operator int(LayerMask mask) => mask.m_Mask;

        public static implicit operator LayerMask(int mask) => new LayerMask { m_Mask = mask };

        /// <summary>The layer given that name with EngineHost.SetLayerName, or -1.</summary>
        public static int NameToLayer(string layerName)
        {
            foreach (var pair in EngineHost.layerNames)
                if (pair.Value == layerName)
                    return pair.Key;
            return -1;
        }

        /// <summary>Bits of the named layers; unknown names are skipped.</summary>
        public static int GetMask(params string[] layerNames)
        {
            int mask = 0;
            foreach (var layerName in layerNames ?? Array.Empty<string>())
            {
                int layer = NameToLayer(layerName);
                if (layer >= 0)
                    mask |= 1 << layer;
            }
            return mask;
        }
    }
}
