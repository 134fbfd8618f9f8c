// Stand-in for Unity's inspector and script attributes: SerializeField, Header, RequireComponent, SelectionBase, ExecuteAlways.
using System;

namespace UnityEngine
{
    /// <summary>
    /// Serializes a non-public field (the content loader and scene helper set it).
    /// </summary>
    [AttributeUsage(AttributeTargets.Field)]
    public sealed class SerializeField : Attribute
    {
    }

    /// <summary>
    /// An inspector heading.
    /// </summary>
    [AttributeUsage(AttributeTargets.Field)]
    public class HeaderAttribute : Attribute
    {
        public HeaderAttribute(string header)
        {
        }
    }

    /// <summary>
    /// AddComponent adds the required component first when it is missing.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public sealed class RequireComponent : Attribute
    {
        public Type m_Type0;

        public RequireComponent(Type requiredComponent)
        {
            m_Type0 = requiredComponent;
        }
    }

    /// <summary>
    /// Editor selection hint.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class)]
    public class SelectionBaseAttribute : Attribute
    {
    }

    /// <summary>
    /// Runs the script in edit mode too (no edit mode here).
    /// </summary>
    [AttributeUsage(AttributeTargets.Class)]
    public sealed class ExecuteAlways : Attribute
    {
    }
}
