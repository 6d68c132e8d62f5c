// Stand-in for Unity's Object, Component, Behaviour and ScriptableObject: written for this project from its callers; not Unity's code.
using System;
using System.Collections.Generic;
using System.Threading;

namespace UnityEngine
{
    /// <summary>Base of everything the engine owns. A destroyed object compares equal to null.</summary>
    public class Object
    {
        private static int nextId;
        private string objectName;
        internal readonly int instanceId = Interlocked.Increment(ref nextId);
        internal bool destroyed;
        internal bool destroyPending;

        public string name
        {
            get => GetName();
            set => SetName(value);
        }

        private protected virtual string GetName() => objectName;

        private protected virtual void SetName(string value) => objectName = value;

        /// <summary>Destroys the object at the end of the current frame.</summary>
        public static void Destroy(Object obj) => EngineHost.QueueDestroy(obj);

        /// <summary>Keeps the object's root alive across scene loads.</summary>
        public static void DontDestroyOnLoad(Object target)
        {
            var go = target as GameObject ?? (target as Component)?.gameObject;
            if (!(go is null))
                go.transform.root.gameObject.persistent = true;
        }

        /// <summary>The clone keeps the original's local position, rotation and scale under the parent.</summary>
        public static T Instantiate<T>(T original, Transform parent) where T : Object =>
            Cloner.Instantiate(original, parent, null, null);

        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation, Transform parent) where T : Object =>
            Cloner.Instantiate(original, parent, position, rotation);

        /// <summary>The first live component of type T on an object active in the hierarchy.</summary>
        public static T FindObjectOfType<T>() where T : Object
        {
            var found = FindObjectsOfType<T>();
            return found.Length > 0 ? found[0] : null;
        }

        public static T[] FindObjectsOfType<T>() where T : Object
        {
            var result = new List<T>();
            foreach (var c in EngineHost.components)
                if (c is T t && !c.destroyed && c.gameObject.activeInHierarchy && !c.gameObject.IsAsset)
                    result.Add(t);
            return result.ToArray();
        }

        public static bool operator ==(Object a, Object b)
        {
            if (a is null)
                return b is null || b.destroyed;
            if (b is null)
                return a.destroyed;
            return ReferenceEquals(a, b);
        }

        public static bool operator !=(Object a, Object b) => !(a == b);

        public static implicit operator bool(Object o) => !(o is null) && !o.destroyed;

        public override bool Equals(object other) => other is Object o ? this == o : other is null && destroyed;

        public override int GetHashCode() => instanceId;

        public override string ToString() => $"{name} ({GetType().FullName})";
    }

    /// <summary>Data object; created with <see cref="CreateInstance{T}"/> or its public constructor.</summary>
    public class ScriptableObject : Object
    {
        public static T CreateInstance<T>() where T : ScriptableObject => (T)Activator.CreateInstance(typeof(T), true);
    }

    /// <summary>A part of a GameObject; created only with AddComponent.</summary>
    public class Component : Object
    {
        internal GameObject owner;
        internal bool awoken;
        internal bool enabledState;

        public GameObject gameObject => owner;

        public Transform transform => owner?.transform;

        internal virtual bool IsEnabled => true;

        private protected override string GetName() => owner?.name;

        private protected override void SetName(string value) => owner.name = value;

        public T GetComponent<T>() => owner.GetComponent<T>();

        public bool TryGetComponent<T>(out T component) => owner.TryGetComponent(out component);
    }

    /// <summary>A component that can be enabled and disabled.</summary>
    public class Behaviour : Component
    {
        internal bool enabledFlag = true;

        /// <summary>Turning it off calls OnDisable; coroutines keep running.</summary>
        public bool enabled
        {
            get => enabledFlag;
            set
            {
                if (enabledFlag == value)
                    return;
                enabledFlag = value;
                EngineHost.Refresh(this);
            }
        }

        public bool isActiveAndEnabled => enabledFlag && !(owner is null) && owner.activeInHierarchy;

        internal override bool IsEnabled => enabledFlag;
    }
}
