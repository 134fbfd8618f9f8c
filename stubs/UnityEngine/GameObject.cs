// Stand-in for Unity's UnityEngine.GameObject (engine object model): components, activation, component queries.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    /// <summary>
    /// A scene object holding components and a (Rect)Transform.
    /// </summary>
    public sealed class GameObject : Object
    {
        [NonSerialized] internal readonly List<Component> components = new List<Component>();
        [NonSerialized] internal bool m_Active = true, template, dying;

        public GameObject(string name = "New Game Object")
        {
            PlayerLoop.EnsureContext();
            this.name = name;
            // Every object gets a RectTransform here, whereas Unity gives a new GameObject a plain
            // Transform.
            transform = new RectTransform();
            Attach(transform);
            Engine.all.Add(this);
        }

        public Transform transform { get; }

        public bool activeSelf => m_Active;

        public bool activeInHierarchy => !dying && !destroyed && m_Active
            && (transform.parent == null ? !template : transform.parent.gameObject.activeInHierarchy);

        internal bool activeChain => m_Active && (transform.parent == null || transform.parent.gameObject.activeChain);

        public void SetActive(bool value)
        {
            if (m_Active == value)
            {
                return;
            }
            m_Active = value;
            Engine.Sync(this);
        }

        /// <summary>
        /// Stub-only: the scene's root objects, in creation order.
        /// </summary>
        public static GameObject[] GetRoots() => Engine.all.Where(g => g.transform.parent == null && !g.template).ToArray();

        public T GetComponent<T>() => (T)(object)GetComponent(typeof(T));

        public Component GetComponent(Type type) => components.FirstOrDefault(type.IsInstanceOfType);

        public bool TryGetComponent<T>(out T component)
        {
            component = GetComponent<T>();
            return component != null;
        }

        public T GetComponentInChildren<T>(bool includeInactive = false) => (T)(object)GetComponentInChildren(typeof(T), includeInactive);

        public Component GetComponentInChildren(Type type, bool includeInactive = false) => Walk(includeInactive).FirstOrDefault(type.IsInstanceOfType);

        public T[] GetComponentsInChildren<T>(bool includeInactive = false) => Walk(includeInactive).OfType<T>().ToArray();

        public Component[] GetComponentsInChildren(Type type, bool includeInactive = false) => Walk(includeInactive).Where(type.IsInstanceOfType).ToArray();

        public T GetComponentInParent<T>()
        {
            // Every parent is checked whether it is active or not, whereas Unity's
            // GetComponentInParent without includeInactive skips inactive GameObjects.
            for (var t = transform; t != null; t = t.parent)
            {
                if (t.gameObject.GetComponent(typeof(T)) is T c)
                {
                    return c;
                }
            }
            return default;
        }

        public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));

        /// <summary>
        /// Adds the component (and any [RequireComponent] it lacks); Awake/OnEnable run at once on
        /// an active object.
        /// </summary>
        public Component AddComponent(Type type)
        {
            if (typeof(Transform).IsAssignableFrom(type))
            {
                return transform;
            }
            foreach (RequireComponent r in type.GetCustomAttributes(typeof(RequireComponent), true))
            {
                if (GetComponent(r.m_Type0) == null)
                {
                    AddComponent(r.m_Type0);
                }
            }
            var c = (Component)Activator.CreateInstance(type, true);
            Attach(c);
            Engine.SyncComponent(c);
            return c;
        }

        internal void Attach(Component c)
        {
            c.m_GameObject = this;
            components.Add(c);
            if (c is MonoBehaviour mb)
            {
                Engine.behaviours.Add(mb);
            }
        }

        internal IEnumerable<GameObject> Tree()
        {
            yield return this;
            foreach (var child in transform.children.ToArray())
            {
                foreach (var g in child.gameObject.Tree())
                {
                    yield return g;
                }
            }
        }

        private IEnumerable<Component> Walk(bool includeInactive)
        {
            return includeInactive || activeChain ? WalkFrom(includeInactive) : Enumerable.Empty<Component>();
        }

        private IEnumerable<Component> WalkFrom(bool includeInactive)
        {
            foreach (var c in components.ToArray())
            {
                yield return c;
            }
            foreach (var child in transform.children.ToArray())
            {
                if (includeInactive || child.gameObject.m_Active)
                {
                    foreach (var c in child.gameObject.WalkFrom(includeInactive))
                    {
                        yield return c;
                    }
                }
            }
        }
    }
}
