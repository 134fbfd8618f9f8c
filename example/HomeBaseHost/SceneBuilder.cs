using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Galnefen.Attributes;
using UnityEngine;
using UnityEngine.AddressableAssets;

namespace HomeBaseHost
{
    /// <summary>
    /// Makes objects as a scene file would hold them: an object with a component and, for each
    /// serialized field of a component or GameObject type still empty, a child made the same way
    /// (a [Cached] component goes on the same object). Objects the scene holds once are handed to
    /// every field of their type; asset fields get the content asset of their type or the one named.
    /// </summary>
    public class SceneBuilder
    {
        public readonly Dictionary<Type, Component> shared = new Dictionary<Type, Component>();
        public readonly Dictionary<Type, Type> concrete = new Dictionary<Type, Type>();
        /// <summary>
        /// Field name (or "Owner.field") to the component type of the pool's prefab.
        /// </summary>
        public readonly Dictionary<string, Type> poolItems = new Dictionary<string, Type>();
        /// <summary>
        /// Field name to the content asset or prefab key it refers to.
        /// </summary>
        public readonly Dictionary<string, string> assets = new Dictionary<string, string>();
        /// <summary>
        /// The prefab template each component type's "...Prefab" fields get.
        /// </summary>
        public readonly Dictionary<Type, Component> prefabs = new Dictionary<Type, Component>();
        /// <summary>
        /// "Owner.field" of [Cached] fields the scene holds on a child object rather than the same
        /// one.
        /// </summary>
        public readonly HashSet<string> cachedOnChild = new HashSet<string>();
        /// <summary>
        /// "Owner.field" of a component array to the number of elements the scene holds (each a
        /// child made the same way).
        /// </summary>
        public readonly Dictionary<string, int> arrays = new Dictionary<string, int>();
        readonly List<Component> building = new List<Component>();

        /// <summary>
        /// Makes an object with the component under parent (an inactive root when null) and fills
        /// it.
        /// </summary>
        public Component Make(Type type, string name, Transform parent)
        {
            GameObject gameObject = new GameObject(name);
            if (parent == null)
            {
                gameObject.SetActive(false);
            }
            else
            {
                gameObject.transform.SetParent(parent, false);
            }
            Component component = gameObject.AddComponent(Concrete(type));
            Fill(component);
            return component;
        }

        public T Make<T>(string name, Transform parent) where T : Component => (T)Make(typeof(T), name, parent);

        /// <summary>
        /// Makes the objects held once, first, so that every field of their type gets them.
        /// </summary>
        public void MakeShared(Transform parent, params Type[] types)
        {
            List<Component> made = types.Select(type => shared[type] = new GameObject(type.Name).AddComponentUnder(parent, Concrete(type))).ToList();
            made.ForEach(Fill);
        }

        /// <summary>
        /// Makes a prefab template: built like a scene object, then handed to the asset system.
        /// </summary>
        public Component MakePrefab(Type type, string key, params Type[] alongside)
        {
            Component component = Make(type, key, null);
            foreach (Type other in alongside)
            {
                Fill(component.gameObject.AddComponent(other));
            }
            Addressables.RegisterPrefab(key, component.gameObject);
            component.gameObject.SetActive(true);
            return component;
        }

        public void Fill(Component component)
        {
            building.Add(component);
            foreach (FieldInfo field in SerializedFields(component.GetType()))
            {
                object value = field.GetValue(component);
                if (value is UnityEngine.Object obj ? obj != null : value != null)
                {
                    continue;
                }
                object made = MakeField(component, field);
                if (made != null)
                {
                    field.SetValue(component, made);
                }
            }
            building.Remove(component);
        }

        object MakeField(Component owner, FieldInfo field)
        {
            Type type = field.FieldType;
            if (type == typeof(GameObject))
            {
                GameObject child = new GameObject(field.Name);
                child.transform.SetParent(owner.transform, false);
                return child;
            }
            if (typeof(ScriptableObject).IsAssignableFrom(type))
            {
                return Asset(type, field.Name);
            }
            if (typeof(AssetReference).IsAssignableFrom(type))
            {
                return assets.TryGetValue(field.Name, out string key) ? Activator.CreateInstance(type, key) : null;
            }
            if (type.IsArray && arrays.TryGetValue(owner.GetType().Name + "." + field.Name, out int count))
            {
                Array array = Array.CreateInstance(type.GetElementType(), count);
                for (int i = 0; i < count; i++)
                {
                    array.SetValue(Make(type.GetElementType(), field.Name + i, owner.transform), i);
                }
                return array;
            }
            if (!typeof(Component).IsAssignableFrom(type))
            {
                return null;
            }
            Component known = shared.Where(s => type.IsAssignableFrom(s.Key)).Select(s => s.Value)
                .Concat(building.Where(type.IsInstanceOfType)).FirstOrDefault();
            if (known != null)
            {
                return known;
            }
            if (field.Name.EndsWith("Prefab"))
            {
                return prefabs.TryGetValue(type, out Component prefab) ? prefab : prefabs[type] = MakePrefab(type, type.Name);
            }
            Component existing = owner.GetComponent(type);
            if (field.IsDefined(typeof(CachedAttribute)) && !cachedOnChild.Contains(owner.GetType().Name + "." + field.Name))
            {
                // One already on the object is left for the engine to find, unless another field
                // holds it: then this one is a child.
                if (existing == null)
                {
                    Component same = owner.gameObject.AddComponent(Concrete(type));
                    Fill(same);
                    return same;
                }
                if (!SerializedFields(owner.GetType()).Any(other => ReferenceEquals(other.GetValue(owner), existing)))
                {
                    return null;
                }
            }
            if (type == typeof(Transform) || type == typeof(RectTransform))
            {
                GameObject child = new GameObject(field.Name);
                child.transform.SetParent(owner.transform, false);
                return child.transform;
            }
            Component made = Make(type, field.Name, owner.transform);
            if (made is BeastBreaker.UI.PrefabPool pool)
            {
                Type item = poolItems.TryGetValue(owner.GetType().Name + "." + field.Name, out Type exact) ? exact : poolItems[field.Name];
                pool.prefab = Make(item, field.Name + "Item", pool.transform).gameObject;
                pool.prefab.SetActive(false);
            }
            return made;
        }

        ScriptableObject Asset(Type type, string fieldName)
        {
            IList<ScriptableObject> all = Addressables.LoadAssetsAsync<ScriptableObject>(type.Name, null).Task.Result;
            if (assets.TryGetValue(fieldName, out string name))
            {
                return all.First(asset => asset.name == name);
            }
            return all.Count == 1 ? all[0] : null;
        }

        Type Concrete(Type type) => concrete.TryGetValue(type, out Type found) ? found : type;

        public static IEnumerable<FieldInfo> SerializedFields(Type type)
        {
            for (; type != null && type != typeof(MonoBehaviour); type = type.BaseType)
            {
                foreach (FieldInfo field in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if ((field.IsPublic || field.IsDefined(typeof(SerializeField))) && !field.IsDefined(typeof(NonSerializedAttribute)))
                    {
                        yield return field;
                    }
                }
            }
        }
    }

    static class GameObjectExtensions
    {
        public static Component AddComponentUnder(this GameObject gameObject, Transform parent, Type type)
        {
            gameObject.transform.SetParent(parent, false);
            return gameObject.AddComponent(type);
        }
    }
}
