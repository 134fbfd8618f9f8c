using System.Linq;
using BeastBreaker.Data;
using BeastBreaker.Data.AvatarEquipment;
using BeastBreaker.Data.Equipment;
using UnityEngine;

namespace BeastBreaker.UI.WeaponSelection
{
    /// <summary>
    /// An equipped-weapon slot of the selected weapon type: the weapon placed at slot `index`
    /// (side position `position`) and its ability for that slot.
    /// </summary>
    public class EquippedWeaponSlotView : EquippedSlotView
    {
        [SerializeField] int position;

        protected override WeaponType weaponType => GlobalGameData.I.avatarData.equipment.selectedWeapon;
        protected override bool isHighlightable => true;

        protected override (AbilityData, Weapon) GetData(AvatarEquipmentData equipmentData)
        {
            var entry = equipmentData.GetEquippedSlots(weaponType).FirstOrDefault(s => s.slot == slotIndex && s.index == position);
            if (entry == null)
                return (null, null);

            var slots = entry.weapon.GetAllSlots().ToList();
            var abilities = entry.weapon.GetAllAbilities().ToList();
            int i = slots.IndexOf(slotIndex);
            return (i >= 0 && i < abilities.Count ? abilities[i] : abilities.FirstOrDefault(), entry.weapon);
        }
    }
}
