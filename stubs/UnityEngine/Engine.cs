// Stand-in for Unity's native engine core (object lifecycle): message calls, activation, [Cached] filling, Instantiate copies, Destroy.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;
using Galnefen.Attributes;

namespace UnityEngine
{
    /// <summary>
    /// The engine's object registry and lifecycle rules.
    /// </summary>
    internal static class Engine
    {
        internal static readonly List<GameObject> all = new List<GameObject>();
        internal static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
        internal static readonly List<Object> destroyQueue = new List<Object>();

        private const BindingFlags Declared = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
        private static readonly Dictionary<(Type, string), MethodInfo> messages = new Dictionary<(Type, string), MethodInfo>();
        private static readonly Dictionary<Type, FieldInfo[]> fields = new Dictionary<Type, FieldInfo[]>();

        /// <summary>
        /// Calls the most-derived parameterless method of that name (any access), if any.
        /// </summary>
        internal static void Send(Object target, string message)
        {
            var type = target.GetType();
            if (!messages.TryGetValue((type, message), out var method))
            {
                for (var t = type; method == null && t != null; t = t.BaseType)
                {
                    method = t.GetMethod(message, Declared, null, Type.EmptyTypes, null);
                }
                messages[(type, message)] = method;
            }
            if (method == null)
            {
                return;
            }
            try
            {
                method.Invoke(target, BindingFlags.DoNotWrapExceptions, null, null, null);
            }
            catch (Exception e)
            {
                Debug.LogException(e);
            }
        }

        /// <summary>
        /// Brings every component of the tree in line with its active state.
        /// </summary>
        internal static void Sync(GameObject go)
        {
            if (go.destroyed)
            {
                return;
            }
            foreach (var c in go.components.ToArray())
            {
                SyncComponent(c);
            }
            foreach (var child in go.transform.children.ToArray())
            {
                Sync(child.gameObject);
            }
        }

        internal static void SyncComponent(Component c)
        {
            if (c.destroyed || c.gameObject == null)
            {
                return;
            }
            if (c.gameObject.activeInHierarchy && !c.awoken)
            {
                c.awoken = true;
                FillCached(c);
                Send(c, "Awake");
            }
            bool want = c.gameObject.activeInHierarchy && !c.destroyed && (!(c is Behaviour b) || b.enabled);
            if (want != c.enabledCalled)
            {
                c.enabledCalled = want;
                Send(c, want ? "OnEnable" : "OnDisable");
            }
        }

        /// <summary>
        /// Fills each empty [Cached] field from the same object (or its children).
        /// </summary>
        private static void FillCached(Component c)
        {
            for (var t = c.GetType(); t != typeof(MonoBehaviour) && t != null; t = t.BaseType)
            {
                foreach (var f in t.GetFields(Declared))
                {
                    var attribute = f.GetCustomAttribute<CachedAttribute>();
                    var current = attribute == null ? null : f.GetValue(c);
                    if (attribute == null || (current is Array a ? a.Length > 0 : current is Object o ? o : current != null))
                    {
                        continue;
                    }
                    var go = c.gameObject;
                    var ft = f.FieldType;
                    object value;
                    if (ft == typeof(GameObject))
                    {
                        value = go;
                    }
                    else if (ft.IsArray)
                    {
                        var found = go.GetComponentsInChildren(ft.GetElementType(), true);
                        var array = Array.CreateInstance(ft.GetElementType(), found.Length);
                        Array.Copy(found, array, found.Length);
                        value = array;
                    }
                    else
                    {
                        value = (attribute.mode == CacheMode.GetComponentInChildren ? null : go.GetComponent(ft)) ?? go.GetComponentInChildren(ft, true);
                    }
                    if (value != null)
                    {
                        f.SetValue(c, value);
                    }
                }
            }
        }

        /// <summary>
        /// Copies a GameObject tree (or a ScriptableObject); references into the tree point at the
        /// copies.
        /// </summary>
        internal static Object Clone(Object original, Transform parent)
        {
            var map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
            if (original is ScriptableObject so)
            {
                var copy = (ScriptableObject)Activator.CreateInstance(so.GetType(), true);
                map[so] = copy;
                CopyFields(so, copy, map);
                Send(copy, "Awake");
                Send(copy, "OnEnable");
                return copy;
            }
            var source = original as GameObject ?? ((Component)original).gameObject;
            // The copied root and every object under it keep their source's names here, whereas
            // Unity's Instantiate gives the copied root the original's name with " (Clone)"
            // appended.
            var root = CloneTree(source, map);
            root.m_Active = false;
            foreach (var pair in map.ToArray())
            {
                if (pair.Key is Component)
                {
                    CopyFields(pair.Key, pair.Value, map);
                }
            }
            root.transform.SetParentRaw(parent);
            root.m_Active = source.m_Active;
            Sync(root);
            return (Object)map[original];
        }

        private static GameObject CloneTree(GameObject source, Dictionary<object, object> map)
        {
            var go = new GameObject(source.name);
            go.m_Active = source.m_Active;
            map[source] = go;
            map[source.transform] = go.transform;
            foreach (var c in source.components)
            {
                if (!(c is Transform))
                {
                    var copy = (Component)Activator.CreateInstance(c.GetType(), true);
                    go.Attach(copy);
                    map[c] = copy;
                }
            }
            foreach (var child in source.transform.children)
            {
                CloneTree(child.gameObject, map).transform.SetParentRaw(go.transform);
            }
            return go;
        }

        /// <summary>
        /// Copies every instance field except [NonSerialized] ones (those keep the fresh object's
        /// value).
        /// </summary>
        private static void CopyFields(object source, object target, Dictionary<object, object> map)
        {
            var type = source.GetType();
            if (!fields.TryGetValue(type, out var list))
            {
                var found = new List<FieldInfo>();
                for (var t = type; t != null && t != typeof(object); t = t.BaseType)
                {
                    // Every instance field not marked [NonSerialized] is copied, including private
                    // fields without [SerializeField] and auto-property backing fields. Unity's
                    // Instantiate copies only fields its serializer keeps, such as public or
                    // [SerializeField] ones, so in Unity the other fields keep the fresh object's
                    // values.
                    found.AddRange(t.GetFields(Declared).Where(f => !f.IsDefined(typeof(NonSerializedAttribute), false)));
                }
                fields[type] = list = found.ToArray();
            }
            foreach (var f in list)
            {
                f.SetValue(target, CopyValue(f.GetValue(source), f.GetValue(target), map));
            }
        }

        /// <summary>Engine objects are redirected into the copy; arrays, lists and the game's [Serializable]
        /// classes are copied; delegates and other library objects keep the fresh object's value.</summary>
        private static object CopyValue(object value, object fresh, Dictionary<object, object> map)
        {
            if (value == null || value is string || value is ValueType)
            {
                return value;
            }
            if (map.TryGetValue(value, out var mapped))
            {
                return mapped;
            }
            if (value is Object || value is Delegate)
            {
                return value is Object ? value : fresh;
            }
            var type = value.GetType();
            if (value is Array array)
            {
                var copy = Array.CreateInstance(type.GetElementType(), array.Length);
                map[value] = copy;
                for (int i = 0; i < array.Length; i++)
                {
                    copy.SetValue(CopyValue(array.GetValue(i), null, map), i);
                }
                return copy;
            }
            if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>))
            {
                var copy = (IList)Activator.CreateInstance(type);
                map[value] = copy;
                foreach (var item in (IList)value)
                {
                    copy.Add(CopyValue(item, null, map));
                }
                return copy;
            }
            if (type.IsDefined(typeof(SerializableAttribute), false) && !(type.Namespace ?? "").StartsWith("System"))
            {
                var copy = type.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, Type.EmptyTypes) != null
                    ? Activator.CreateInstance(type, true)
                    : RuntimeHelpers.GetUninitializedObject(type);
                map[value] = copy;
                CopyFields(value, copy, map);
                return copy;
            }
            return fresh;
        }

        internal static void Destroy(Object obj)
        {
            if (!ReferenceEquals(obj, null) && !obj.destroyed && !destroyQueue.Exists(o => ReferenceEquals(o, obj)))
            {
                destroyQueue.Add(obj);
            }
        }

        internal static void FlushDestroyed()
        {
            while (destroyQueue.Count > 0)
            {
                var obj = destroyQueue[0];
                destroyQueue.RemoveAt(0);
                DestroyNow(obj);
            }
        }

        internal static void DestroyNow(Object obj)
        {
            if (obj.destroyed)
            {
                return;
            }
            switch (obj)
            {
                case GameObject go:
                    go.dying = true;
                    Sync(go);
                    var tree = go.Tree().ToList();
                    foreach (var g in tree)
                    {
                        foreach (var c in g.components.ToArray())
                        {
                            if (c.awoken)
                            {
                                Send(c, "OnDestroy");
                            }
                        }
                    }
                    go.transform.SetParentRaw(null);
                    foreach (var g in tree)
                    {
                        all.RemoveAll(x => ReferenceEquals(x, g));
                        behaviours.RemoveAll(b => ReferenceEquals(b.gameObject, g));
                        foreach (var c in g.components)
                        {
                            c.destroyed = true;
                        }
                        g.destroyed = true;
                    }
                    break;
                case Component c:
                    if (c.enabledCalled)
                    {
                        c.enabledCalled = false;
                        Send(c, "OnDisable");
                    }
                    if (c.awoken)
                    {
                        Send(c, "OnDestroy");
                    }
                    // A Transform is removed here like any other component. Unity refuses to
                    // destroy a Transform and logs an error instead.
                    c.gameObject.components.RemoveAll(x => ReferenceEquals(x, c));
                    behaviours.RemoveAll(x => ReferenceEquals(x, c));
                    c.destroyed = true;
                    break;
                default:
                    obj.destroyed = true;
                    break;
            }
        }

        /// <summary>
        /// Components of the active scene objects, in creation order.
        /// </summary>
        internal static IEnumerable<Component> SceneComponents()
        {
            return all.ToArray().Where(g => g.activeInHierarchy).SelectMany(g => g.components.ToArray());
        }
    }
}
