using BeastBreaker.Data.AvatarEquipment;
using BeastBreaker.Data.Equipment;

namespace BeastBreaker.Shared
{
    /// <summary>
    /// An armor set as the player has it: its data and whether it is upgraded.
    /// </summary>
    public class ArmorSetDataInstance
    {
        public ArmorSetData data;
        public bool isUpgraded;

        /// <summary>
        /// The equipped armor set.
        /// </summary>
        public static ArmorSetDataInstance GetCurrent(AvatarEquipmentData equipmentData)
        {
            ArmorSetData armor = equipmentData.equippedArmorSet;
            return new ArmorSetDataInstance
            {
                data = armor,
                isUpgraded = armor != null && equipmentData.IsEquipmentUpgraded(armor),
            };
        }
    }
}
