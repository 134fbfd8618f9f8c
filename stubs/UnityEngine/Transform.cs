// Stand-in for Unity's UnityEngine.Transform and RectTransform (engine object model): the object tree and plain stored positions.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    /// <summary>
    /// A node of the object tree; `foreach (Transform child in transform)` lists the children.
    /// </summary>
    public class Transform : Component, IEnumerable
    {
        [NonSerialized] internal Transform m_Parent;
        [NonSerialized] internal readonly List<Transform> children = new List<Transform>();

        public Vector3 position { get; set; }

        public Vector3 localScale { get; set; } = Vector3.one;

        public Transform parent => m_Parent;

        public void SetParent(Transform parent, bool worldPositionStays = true)
        {
            SetParentRaw(parent);
            Engine.Sync(gameObject);
        }

        internal void SetParentRaw(Transform parent)
        {
            m_Parent?.children.RemoveAll(t => ReferenceEquals(t, this));
            m_Parent = parent;
            parent?.children.Add(this);
        }

        public void SetSiblingIndex(int index)
        {
            if (m_Parent == null)
            {
                return;
            }
            var list = m_Parent.children;
            list.RemoveAll(t => ReferenceEquals(t, this));
            list.Insert(Math.Clamp(index, 0, list.Count), this);
        }

        public void SetAsLastSibling() => SetSiblingIndex(int.MaxValue);

        public IEnumerator GetEnumerator() => children.ToArray().GetEnumerator();
    }

    /// <summary>
    /// The transform of a UI object (every GameObject here has one).
    /// </summary>
    public sealed class RectTransform : Transform
    {
        public Vector2 anchoredPosition { get; set; }

        public Vector2 sizeDelta { get; set; } = new Vector2(100, 100);

        public Vector2 anchorMin { get; set; } = new Vector2(0.5f, 0.5f);

        public Vector2 anchorMax { get; set; } = new Vector2(0.5f, 0.5f);

        public Rect rect => new Rect(-sizeDelta.x / 2, -sizeDelta.y / 2, sizeDelta.x, sizeDelta.y);
    }
}
