// Stand-in for Unity's UnityEngine.Object and ScriptableObject (engine object model): names, Unity's "null" for destroyed objects, Instantiate, Destroy, FindObjectOfType.
using System;
using System.Linq;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
    /// <summary>
    /// Base of every engine object; a destroyed object compares equal to null, as in Unity.
    /// </summary>
    public class Object
    {
        private string m_Name;
        [NonSerialized] internal bool destroyed;

        public string name
        {
            get => this is Component c && !ReferenceEquals(c.m_GameObject, null) ? c.gameObject.name : m_Name;
            set
            {
                if (this is Component c && !ReferenceEquals(c.m_GameObject, null))
                {
                    c.gameObject.name = value;
                }
                else
                {
                    m_Name = value;
                }
            }
        }

        public static bool operator ==(Object a, Object b) => IsNull(a) ? IsNull(b) : !IsNull(b) && ReferenceEquals(a, b);

        public static bool operator !=(Object a, Object b) => !(a == b);

        public static implicit operator bool(Object o) => !IsNull(o);

        public override bool Equals(object other) => other is Object o ? this == o : other == null && destroyed;

        public override int GetHashCode() => RuntimeHelpers.GetHashCode(this);

        private static bool IsNull(Object o) => ReferenceEquals(o, null) || o.destroyed;

        public static T Instantiate<T>(T original) where T : Object => Instantiate(original, null);

        /// <summary>
        /// Copies the object (a GameObject or component: its whole GameObject tree) under parent.
        /// </summary>
        public static T Instantiate<T>(T original, Transform parent, bool instantiateInWorldSpace = false) where T : Object
        {
            if (original == null)
            {
                throw new ArgumentException("Instantiate needs an object to copy, not null.");
            }
            return (T)Engine.Clone(original, parent);
        }

        /// <summary>
        /// Destroys the object at the end of the frame (OnDisable, then OnDestroy).
        /// </summary>
        public static void Destroy(Object obj) => Engine.Destroy(obj);

        public static T FindObjectOfType<T>() where T : Object => FindObjectsOfType<T>().FirstOrDefault();

        public static T[] FindObjectsOfType<T>() where T : Object => Engine.SceneComponents().OfType<T>().ToArray();
    }

    /// <summary>
    /// Base of data assets.
    /// </summary>
    public class ScriptableObject : Object
    {
        public static T CreateInstance<T>() where T : ScriptableObject => (T)CreateInstance(typeof(T));

        public static ScriptableObject CreateInstance(Type type)
        {
            var so = (ScriptableObject)Activator.CreateInstance(type, true);
            Engine.Send(so, "Awake");
            Engine.Send(so, "OnEnable");
            return so;
        }
    }

    /// <summary>
    /// A blank, named image placeholder.
    /// </summary>
    public class Sprite : Object
    {
        /// <summary>
        /// Stub-only: a blank sprite with that name.
        /// </summary>
        public Sprite(string name)
        {
            this.name = name;
        }
    }
}
