using UnityEngine;

namespace BeastBreaker.Data
{
    /// <summary>
    /// A weapon ability asset; its asset name is the name shown.
    /// </summary>
    public class AbilityData : ScriptableObject
    {
    }
}
