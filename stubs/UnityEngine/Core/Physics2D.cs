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

    public enum RigidbodyType2D
    {
        Dynamic,
        Kinematic,
        Static,
    }

    /// <summary>Each fixed step after FixedUpdate: a pending MovePosition, otherwise velocity (plus accumulated force for dynamic bodies) moves the transform.</summary>
    public class Rigidbody2D : Component
    {
        [SerializeField]
        private float m_Mass = 1f;

        [SerializeField]
        private float m_GravityScale = 1f;

        [SerializeField]
        private RigidbodyType2D m_BodyType;

        private Vector2 force;
        private Vector2? moveTarget;

        public Vector2 velocity { get; set; }

        public Vector2 centerOfMass { get; set; }

        public float mass
        {
            get => m_Mass;
            set => m_Mass = value;
        }

        /// <summary>Stored only: there is no gravity.</summary>
        public float gravityScale
        {
            get => m_GravityScale;
            set => m_GravityScale = value;
        }

        public RigidbodyType2D bodyType
        {
            get => m_BodyType;
            set => m_BodyType = value;
        }

        private float InverseMass => m_Mass > 0f ? 1f / m_Mass : 1f;

        public void AddForce(Vector2 force, ForceMode2D mode = ForceMode2D.Force)
        {
            if (mode == ForceMode2D.Impulse)
                velocity += force * InverseMass;
            else
                this.force += force;
        }

        public void MovePosition(Vector2 position) => moveTarget = position;

        internal void Simulate(float dt)
        {
            var t = transform;
            if (m_BodyType != RigidbodyType2D.Static)
            {
                if (moveTarget.HasValue)
                {
                    t.position = new Vector3(moveTarget.Value.x, moveTarget.Value.y, t.position.z);
                }
                else
                {
                    if (m_BodyType == RigidbodyType2D.Dynamic)
                        velocity += force * InverseMass * dt;
                    t.position += (Vector3)(velocity * dt);
                }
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

        /// <summary>The first path.</summary>
        public Vector2[] points => GetPath(0);

        public Vector2[] GetPath(int index) => (Vector2[])m_Paths[index].Clone();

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
        [SerializeField]
        private Vector2[] m_Points = { new Vector2(-0.5f, 0f), new Vector2(0.5f, 0f) };

        public Vector2[] points => (Vector2[])m_Points.Clone();

        public bool SetPoints(List<Vector2> points)
        {
            if (points.Count < 2)
                return false;
            m_Points = points.ToArray();
            return true;
        }
    }

    /// <summary>What OnCollisionEnter2D receives: the other object.</summary>
    public class Collision2D
    {
        internal Collision2D(GameObject other) => gameObject = other;

        public GameObject gameObject { get; }

        public Transform transform => gameObject.transform;

        public Collider2D collider => gameObject.GetComponent<Collider2D>();

        public Rigidbody2D rigidbody => gameObject.GetComponent<Rigidbody2D>();
    }

    public static class Physics2D
    {
        internal static readonly HashSet<(int, int)> ignored = new HashSet<(int, int)>();

        /// <summary>Recorded only; there is no collision detection.</summary>
        public static void IgnoreLayerCollision(int layer1, int layer2, bool ignore = true)
        {
            var pair = (Math.Min(layer1, layer2), Math.Max(layer1, layer2));
            if (ignore)
                ignored.Add(pair);
            else
                ignored.Remove(pair);
        }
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
