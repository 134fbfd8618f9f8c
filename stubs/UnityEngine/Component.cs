// Stand-in for Unity's UnityEngine.Component, Behaviour, MonoBehaviour and Coroutine (engine object model).
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    /// <summary>A part of a GameObject.</summary>
    public class Component : Object
    {
        [NonSerialized] internal GameObject m_GameObject;
        [NonSerialized] internal bool awoken, enabledCalled, started;

        public GameObject gameObject => m_GameObject;

        public Transform transform => m_GameObject.transform;

        public T GetComponent<T>() => gameObject.GetComponent<T>();

        public Component GetComponent(Type type) => gameObject.GetComponent(type);

        public bool TryGetComponent<T>(out T component) => gameObject.TryGetComponent(out component);

        public T GetComponentInChildren<T>(bool includeInactive = false) => gameObject.GetComponentInChildren<T>(includeInactive);

        public T[] GetComponentsInChildren<T>(bool includeInactive = false) => gameObject.GetComponentsInChildren<T>(includeInactive);

        public T GetComponentInParent<T>() => gameObject.GetComponentInParent<T>();
    }

    /// <summary>A component that can be enabled and disabled.</summary>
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

    /// <summary>Base of scripts; Awake, OnEnable, Start, Update, LateUpdate, OnDisable, OnDestroy are found by reflection.</summary>
    public class MonoBehaviour : Behaviour
    {
        /// <summary>Runs the routine to its first yield now, then one step a frame (yield null = one frame).</summary>
        public Coroutine StartCoroutine(IEnumerator routine)
        {
            if (!gameObject.activeInHierarchy)
            {
                Debug.LogError($"Coroutine couldn't be started because the the game object '{name}' is inactive!");
                return null;
            }
            var co = new Coroutine(this, routine);
            if (co.Step())
            {
                PlayerLoop.coroutines.Add(co);
            }
            return co;
        }

        public void StopAllCoroutines()
        {
            foreach (var co in PlayerLoop.coroutines)
            {
                if (ReferenceEquals(co.owner, this))
                {
                    co.done = true;
                }
            }
        }
    }

    /// <summary>A running coroutine; nested IEnumerators run inline, a yielded Coroutine is waited for.</summary>
    public sealed class Coroutine
    {
        internal readonly MonoBehaviour owner;
        private readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
        internal Coroutine waitingOn;
        internal int tick;
        internal bool done;

        internal Coroutine(MonoBehaviour owner, IEnumerator routine)
        {
            this.owner = owner;
            stack.Push(routine);
        }

        /// <summary>Advances to the next frame wait; false once finished.</summary>
        internal bool Step()
        {
            while (!done && stack.Count > 0)
            {
                var top = stack.Peek();
                bool moved;
                try
                {
                    moved = top.MoveNext();
                }
                catch (Exception e)
                {
                    Debug.LogException(e);
                    break;
                }
                if (!moved)
                {
                    stack.Pop();
                }
                else if (top.Current is IEnumerator inner)
                {
                    stack.Push(inner);
                }
                else
                {
                    waitingOn = top.Current as Coroutine;
                    tick = PlayerLoop.tick;
                    return true;
                }
            }
            done = true;
            return false;
        }
    }
}
