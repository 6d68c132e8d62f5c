// Stand-in for Unity's Instantiate (prefab cloning): written for this project from its callers; not Unity's code.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
    /// <summary>
    /// Deep-clones a GameObject hierarchy with its components' serialized fields (public or [SerializeField]);
    /// references to objects inside the clone point to their clones, also inside lists, arrays and [Serializable] classes.
    /// </summary>
    internal static class Cloner
    {
        private const int MaxDepth = 10;

        internal static T Instantiate<T>(T original, Transform parent, Vector3? position, Quaternion? rotation) where T : Object
        {
            if (original == null)
                throw new ArgumentException("The Object you want to instantiate is null.");
            var map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
            var source = original as GameObject ?? (original as Component)?.gameObject;
            if (source is null)
            {
                var copy = (Object)Create(original.GetType());
                map[original] = copy;
                CopyFields(original, copy, map, 0);
                copy.name = original.name + "(Clone)";
                return (T)copy;
            }
            GameObject root;
            EngineHost.suppress++;
            try
            {
                root = CloneTree(source, map);
                root.name = source.name + "(Clone)";
                foreach (var pair in new List<KeyValuePair<object, object>>(map))
                    if (pair.Key is Component c)
                        CopyFields(c, pair.Value, map, 0);
                var t = root.transform;
                if (position.HasValue)
                {
                    t.SetParent(parent, false);
                    t.SetPositionAndRotation(position.Value, rotation.Value);
                }
                else if (!(parent is null))
                {
                    t.SetParent(parent, false);
                }
                else
                {
                    t.SetPositionAndRotation(source.transform.position, source.transform.rotation);
                }
            }
            finally
            {
                EngineHost.suppress--;
            }
            EngineHost.Refresh(root);
            return (T)map[original];
        }

        private static GameObject CloneTree(GameObject source, Dictionary<object, object> map)
        {
            var clone = new GameObject(source.name, source.transform is RectTransform)
            {
                activeSelfField = source.activeSelf,
                layer = source.layer,
            };
            map[source] = clone;
            map[source.transform] = clone.transform;
            clone.transform.localPosition = source.transform.localPosition;
            clone.transform.localRotation = source.transform.localRotation;
            clone.transform.localScale = source.transform.localScale;
            foreach (var c in source.components)
            {
                if (c is Transform || c.destroyed)
                    continue;
                var copy = (Component)Create(c.GetType());
                if (c is Behaviour b)
                    ((Behaviour)copy).enabledFlag = b.enabledFlag;
                clone.Attach(copy);
                map[c] = copy;
            }
            foreach (var child in source.transform.children)
                CloneTree(child.gameObject, map).transform.Link(clone.transform);
            return clone;
        }

        private static object Create(Type type)
        {
            try
            {
                return Activator.CreateInstance(type, true);
            }
            catch (MissingMethodException)
            {
                return RuntimeHelpers.GetUninitializedObject(type);
            }
        }

        private static void CopyFields(object source, object target, Dictionary<object, object> map, int depth)
        {
            for (var type = source.GetType(); type != null && type != typeof(object); type = type.BaseType)
                foreach (var field in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    if (IsSerialized(field))
                        field.SetValue(target, Copy(field.GetValue(source), map, depth));
        }

        private static bool IsSerialized(FieldInfo field) =>
            !field.IsInitOnly && !field.IsDefined(typeof(NonSerializedAttribute), false) && (field.IsPublic || field.IsDefined(typeof(SerializeField), false))
            && IsSerializable(field.FieldType);

        private static bool IsSerializable(Type type)
        {
            // Every value type passes here, with or without [Serializable], while Unity leaves out
            // custom structs that lack it.
            if (type.IsValueType || type == typeof(string) || typeof(Object).IsAssignableFrom(type))
                return true;
            // A jagged array passes this check, and so does a list of lists, while Unity
            // serializes neither.
            if (type.IsArray)
                return type.GetArrayRank() == 1 && IsSerializable(type.GetElementType());
            if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>))
                return IsSerializable(type.GetGenericArguments()[0]);
            return !type.IsInterface && !type.IsAbstract && !typeof(Delegate).IsAssignableFrom(type)
                && type.IsDefined(typeof(SerializableAttribute), false) && type.Assembly != typeof(object).Assembly;
        }

        private static object Copy(object value, Dictionary<object, object> map, int depth)
        {
            switch (value)
            {
                // A null field of a [Serializable] class stays null in the clone, while Unity's
                // serializer gives such a field a new default instance.
                case null:
                    return null;
                case Object o:
                    return map.TryGetValue(o, out var mapped) ? mapped : o;
                case string _:
                // A struct is returned as it is, so Object references inside it still point to the
                // original, whereas Unity remaps them to the clone.
                case ValueType _:
                    return value;
                case Array array:
                    var newArray = Array.CreateInstance(array.GetType().GetElementType(), array.Length);
                    for (int i = 0; i < array.Length; i++)
                        newArray.SetValue(Copy(array.GetValue(i), map, depth), i);
                    return newArray;
                case IList list:
                    var newList = (IList)Activator.CreateInstance(list.GetType());
                    foreach (var item in list)
                        newList.Add(Copy(item, map, depth));
                    return newList;
                default:
                    if (depth >= MaxDepth)
                        return null;
                    var copy = Create(value.GetType());
                    CopyFields(value, copy, map, depth + 1);
                    return copy;
            }
        }
    }
}
