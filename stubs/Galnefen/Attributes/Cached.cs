// Stand-in for the Galnefen framework's [Cached] attribute: the engine stand-in fills an empty marked field just before Awake.
using System;

namespace Galnefen.Attributes
{
    /// <summary>
    /// Where a [Cached] field is looked up: the same object (then its children) or its children.
    /// </summary>
    public enum CacheMode
    {
        OnAwake,
        Self,
        Manual,
        GetComponentInChildren
    }

    /// <summary>
    /// Fills the field at Awake (arrays: every match in the children; GameObject fields: the object
    /// itself).
    /// </summary>
    [AttributeUsage(AttributeTargets.Field)]
    public class CachedAttribute : Attribute
    {
        public readonly CacheMode mode;

        public CachedAttribute(CacheMode mode = CacheMode.OnAwake)
        {
            this.mode = mode;
        }
    }
}
