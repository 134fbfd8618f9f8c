// Stand-in for FMOD for Unity's FMODUnity.EventRefAttribute: marks a string field as an FMOD event path.
using System;

namespace FMODUnity
{
    /// <summary>
    /// Marks an FMOD event path field.
    /// </summary>
    [AttributeUsage(AttributeTargets.Field)]
    public class EventRefAttribute : Attribute
    {
    }
}
