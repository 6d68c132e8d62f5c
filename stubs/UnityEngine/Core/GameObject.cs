// Stand-in for Unity's GameObject: written for this project from its callers; not Unity's code.
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    /// <summary>A named node of the scene: a Transform plus components, active or not.</summary>
    public sealed class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal bool activeSelfField = true;
        internal bool assetRoot;
        internal bool persistent;

        public GameObject() : this("New Game Object") { }

        public GameObject(string name) : this(name, false) { }

        internal GameObject(string name, bool rect)
        {
            this.name = name;
            transform = rect ? new RectTransform() : new Transform();
            transform.owner = this;
            components.Add(transform);
            EngineHost.objects.Add(this);
            EngineHost.components.Add(transform);
        }

        public Transform transform { get; private set; }

        public int layer { get; set; }

        public bool activeSelf => activeSelfField;

        public bool activeInHierarchy => activeSelfField && (transform.parent is null || transform.parent.gameObject.activeInHierarchy);

        /// <summary>True for prefabs made with EngineHost.CreatePrefab and everything under them.</summary>
        internal bool IsAsset => transform.root.gameObject.assetRoot;

        /// <summary>Activating runs Awake/OnEnable on the newly active parts; deactivating runs OnDisable and stops their coroutines.</summary>
        public void SetActive(bool value)
        {
            if (activeSelfField == value)
                return;
            activeSelfField = value;
            EngineHost.Refresh(this);
        }

        public T GetComponent<T>()
        {
            foreach (var c in components)
                if (c is T t && !c.destroyed)
                    return t;
            return default;
        }

        public Component GetComponent(Type type)
        {
            foreach (var c in components)
                if (type.IsInstanceOfType(c) && !c.destroyed)
                    return c;
            return null;
        }

        public bool TryGetComponent<T>(out T component)
        {
            component = GetComponent<T>();
            return component != null;
        }

        public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));

        /// <summary>Adds the components named by [RequireComponent] first; on an active object Awake and OnEnable run at once.</summary>
        public Component AddComponent(Type type)
        {
            foreach (var require in type.GetCustomAttributes<RequireComponent>(true))
                if (require.m_Type0 != null && !require.m_Type0.IsAbstract && GetComponent(require.m_Type0) is null)
                    AddComponent(require.m_Type0);
            if (type == typeof(RectTransform))
                return ToRectTransform();
            if (typeof(Transform).IsAssignableFrom(type))
                return transform;
            var component = (Component)Activator.CreateInstance(type, true);
            Attach(component);
            EngineHost.Refresh(component);
            return component;
        }

        internal void Attach(Component component)
        {
            component.owner = this;
            components.Add(component);
            EngineHost.components.Add(component);
        }

        private RectTransform ToRectTransform()
        {
            if (transform is RectTransform existing)
                return existing;
            var rect = new RectTransform { owner = this };
            rect.TakePlaceOf(transform);
            EngineHost.components[EngineHost.components.IndexOf(transform)] = rect;
            components[0] = rect;
            transform = rect;
            return rect;
        }

        /// <summary>The first active object with this name, or null.</summary>
        public static GameObject Find(string name) => EngineHost.FindActive(name);
    }
}
