using System;
using UnityEngine;
using BeastBreaker.Data.Equipment;

namespace BeastBreaker.UI.WeaponSelection
{
    /// <summary>
    /// The equipped weapons of the selected type, shown by an EquippedView's slots; clicking a
    /// filled slot raises onClickWeapon.
    /// </summary>
    public class EquipGridView : MonoBehaviour
    {
        public event Action<Weapon> onClickWeapon;

        [SerializeField] EquippedView equippedView;

        void OnEnable()
        {
            equippedView.onClicked += OnSlotClicked;
        }

        void OnDisable()
        {
            equippedView.onClicked -= OnSlotClicked;
        }

        public void ShowEquipped()
        {
            equippedView.Refresh(GlobalGameData.I.avatarData.equipment);
        }

        void OnSlotClicked(EquippedSlotView slot)
        {
            // An emptied slot keeps its last weapon, so only a weapon still equipped in this tab
            // counts.
            var equipment = GlobalGameData.I.avatarData.equipment;
            if (slot.weapon != null && equipment.GetEquippedWeapons(equipment.selectedWeapon).Contains(slot.weapon))
                onClickWeapon?.Invoke(slot.weapon);
        }
    }
}
