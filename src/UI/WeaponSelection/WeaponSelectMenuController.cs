/*
 * Menu controller for the weapon selection screen that turns WeaponSelectMenuView events into
 * changes to the global avatar equipment data. Equipping removes conflicting weapons of the same
 * type, picks a slot index, equips the weapon and then refreshes the view. Unequipping and tab
 * changes write straight to the same data. Show and Hide wrap the base menu transitions with view
 * focus, and inspecting hands focus to a temporary InspectEquipmentController until it resolves.
 */
using System.Threading.Tasks;
using BeastBreaker.UI.ArmorSelection;

namespace BeastBreaker.UI.WeaponSelection
{
    using System.Linq;
    using System;
    using Data;
    using Data.AvatarEquipment;
    using Data.Equipment;
    using Player.Ability;

    public class WeaponSelectMenuController : MenuView
    {
        public event Action onNavigateBack;
        public WeaponSelectMenuView view;
        public InspectEquipmentController inspectPrefab;

        void OnEnable()
        {
            view.onNavigateBack += OnNavigateBack;
            view.onEquipWeapon += OnEquipWeapon;
            view.onUnequipWeapon += OnUnequipWeapon;
            view.onShowTab += OnShowTab;
            view.onInspect += OnInspect;
        }

        void OnDisable()
        {
            view.onNavigateBack -= OnNavigateBack;
            view.onEquipWeapon -= OnEquipWeapon;
            view.onUnequipWeapon -= OnUnequipWeapon;
            view.onShowTab -= OnShowTab;
            view.onInspect -= OnInspect;
        }

        /// <summary>
        /// The base show finishes first; only then is the view filled with the last selected weapon
        /// type and focused.
        /// </summary>
        public override async Task Show()
        {
            await base.Show();
            view.Show(GlobalGameData.I.avatarData.equipment.selectedWeapon);
            view.Focus();
        }

        public override async Task Hide()
        {
            // Focus is released before the base hide is awaited, which is the reverse of the order
            // used in Show.
            view.LoseFocus();
            await base.Hide();
        }

        void OnNavigateBack()
        {
            onNavigateBack?.Invoke();
        }

        void OnEquipWeapon(Weapon weapon)
        {
            var equipmentData = GlobalGameData.I.avatarData.equipment;
            // Any equipped weapon of the same type that conflicts with the new one is removed
            // first.
            foreach (var otherEquippedWeapon in equipmentData.GetEquippedWeapons(weapon.weaponType))
            {
                if (weapon.ConflictsWith(otherEquippedWeapon))
                {
                    equipmentData.UnequipWeapon(otherEquippedWeapon);
                }
            }

            // Index 0 is used unless the weapon is a standard-size bow or dagger whose first slot
            // is 2, which needs one of the two positions in slot 2.
            var slotIndex = 0;

            var slots = equipmentData.GetEquippedSlots(weapon.weaponType);
            switch (weapon.weaponType)
            {
                case WeaponType.Bow:
                case WeaponType.Dagger:
                {
                    if (weapon.size == EquipmentSize.Standard && weapon.GetAllSlots().First() == 2)
                    {
                        // SingleOrDefault expects at most one occupant per position and throws if
                        // two match.
                        var leftOccupant = slots.SingleOrDefault(s => s.slot == 2 && s.index == 0);
                        var rightOccupant = slots.SingleOrDefault(s => s.slot == 2 && s.index == 1);

                        // The left position is used if free, then the right. If both are taken,
                        // both occupants are unequipped and the new weapon goes left. Example:
                        // left occupied and right empty gives slotIndex 1.
                        if (leftOccupant == null) slotIndex = 0;
                        else if (rightOccupant == null) slotIndex = 1;
                        else
                        {
                            equipmentData.UnequipWeapon(leftOccupant.weapon);
                            equipmentData.UnequipWeapon(rightOccupant.weapon);
                            slotIndex = 0;
                        }
                    }
                    break;
                }
            }

            equipmentData.EquipWeapon(weapon, slotIndex);

            view.RefreshEquipped();
            view.RefreshList();
        }

        void OnUnequipWeapon(Weapon weapon)
        {
            GlobalGameData.I.avatarData.equipment.UnequipWeapon(weapon);
            view.RefreshEquipped();
            view.RefreshList();
        }

        void OnShowTab(WeaponType weaponType)
        {
            GlobalGameData.I.avatarData.equipment.selectedWeapon = weaponType;
        }

        /// <summary>
        /// This is async void. The view loses focus while the spawned inspector resolves, the
        /// inspector is then destroyed, and focus returns to the view.
        /// </summary>
        async void OnInspect(Weapon weapon)
        {
            var isUpgraded = GlobalGameData.I.avatarData.equipment.IsEquipmentUpgraded(weapon);

            view.LoseFocus();
            var inspector = Instantiate(inspectPrefab);
            await inspector.Resolve(weapon, isUpgraded);
            Destroy(inspector.gameObject);
            view.Focus();
        }
    }
}
