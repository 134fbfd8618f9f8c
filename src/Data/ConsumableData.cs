using UnityEngine;

namespace BeastBreaker.Data
{
    /// <summary>
    /// A consumable item carried on an expedition.
    /// </summary>
    public class ConsumableData : ScriptableObject
    {
    }
}
