using UnityEngine;

namespace BeastBreaker.Data
{
    /// <summary>
    /// A snail charm asset, worn in the snail slots of an armor set.
    /// </summary>
    public class SnailCharmData : ScriptableObject
    {
        public string displayName;
        public string description;
    }
}
