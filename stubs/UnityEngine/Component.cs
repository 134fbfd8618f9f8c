// Stand-in for Unity's UnityEngine.Component, Behaviour, MonoBehaviour and Coroutine (engine object model).
using System;
using System.Collections;

namespace UnityEngine
{
    /// <summary>
    /// A part of a GameObject.
    /// </summary>
    public class Component : Object
    {
        [NonSerialized] internal GameObject m_GameObject;
        [NonSerialized] internal bool awoken, enabledCalled, started;

        public GameObject gameObject => m_GameObject;

        public Transform transform => m_GameObject.transform;

        public T GetComponent<T>() => gameObject.GetComponent<T>();

        public Component GetComponent(Type type) => gameObject.GetComponent(type);

        public T[] GetComponentsInChildren<T>(bool includeInactive = false) => gameObject.GetComponentsInChildren<T>(includeInactive);

        public T GetComponentInParent<T>() => gameObject.GetComponentInParent<T>();
    }

    /// <summary>
    /// A component that can be enabled and disabled.
    /// </summary>
    public class Behaviour : Component
    {
        private bool m_Enabled = true;

        public bool enabled
        {
            get => m_Enabled;
            set
            {
                if (m_Enabled == value)
                {
                    return;
                }
                m_Enabled = value;
                Engine.SyncComponent(this);
            }
        }

        public bool isActiveAndEnabled => m_Enabled && !destroyed && gameObject != null && gameObject.activeInHierarchy;
    }

    /// <summary>
    /// Base of scripts; Awake, OnEnable, Start, Update, LateUpdate, OnDisable, OnDestroy are found
    /// by reflection.
    /// </summary>
    public class MonoBehaviour : Behaviour
    {
        /// <summary>
        /// Runs the routine to its first yield now, then one step a frame.
        /// </summary>
        public Coroutine StartCoroutine(IEnumerator routine)
        {
            if (!gameObject.activeInHierarchy)
            {
                Debug.LogError($"StartCoroutine: '{name}' is not active, so its routine does not run.");
                return null;
            }
            var co = new Coroutine(this, routine);
            if (co.Step())
            {
                PlayerLoop.coroutines.Add(co);
            }
            return co;
        }
    }

    /// <summary>
    /// A running coroutine: each yield waits one frame.
    /// </summary>
    public sealed class Coroutine
    {
        internal readonly MonoBehaviour owner;
        private readonly IEnumerator routine;
        internal int tick;
        internal bool done;

        internal Coroutine(MonoBehaviour owner, IEnumerator routine)
        {
            this.owner = owner;
            this.routine = routine;
        }

        /// <summary>
        /// Runs to the next yield; false once finished.
        /// </summary>
        internal bool Step()
        {
            try
            {
                done = !routine.MoveNext();
            }
            catch (Exception e)
            {
                Debug.LogException(e);
                done = true;
            }
            tick = PlayerLoop.tick;
            return !done;
        }
    }
}
