using UnityEngine;

namespace BeastBreaker.Data.Equipment
{
    /// <summary>
    /// Base of every weapon and armor set asset; referred to by its asset name.
    /// </summary>
    public abstract class Equipment : ScriptableObject
    {
        public string displayName;
        public EquipmentSize size = EquipmentSize.Medium;

        public string address => name;

        public string GetDisplayName(bool isUpgraded = false)
        {
            string shown = string.IsNullOrEmpty(displayName) ? name : displayName;
            return isUpgraded ? shown + " +" : shown;
        }
    }
}
