/*
 * Draws the armor menu: a list of the armor inventory and a slot showing the equipped set, or a
 * placeholder when none is equipped. Clicking a list entry plays the equip sound and asks to equip
 * it; clicking the equipped slot plays the unequip sound and asks to unequip. Update handles
 * cancel and the inspect action. It only reads equipment data and leaves every change to the
 * handlers of its callbacks.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Galnefen;
using BeastBreaker.Data;
using BeastBreaker.Data.Equipment;
using BeastBreaker.Data.AvatarEquipment;
using BeastBreaker.Save;
using BeastBreaker.Shared;

namespace BeastBreaker.UI.WeaponSelection
{
    public class ArmorSelectMenuView : MonoBehaviour
    {
        public System.Action<ArmorSetData> onEquipArmor;
        public System.Action<ArmorSetData> onUnequipArmor;
        public System.Action<ArmorSetData> onInspect;
        public System.Action onNavigateBack;

        public EquipmentListView equipmentList;
        public ArmorView armorView;
        public GameObject slotPlaceholder;
        public string inspectAction = "UI/Inspect";

        public ToggleButton backButton;
        public ToggleButtonGroup buttonGroup;

        /// <summary>
        /// FMOD event paths played through SoundController before the matching callback fires.
        /// </summary>
        [FMODUnity.EventRef]
        public string equipSound;
        [FMODUnity.EventRef]
        public string unequipSound;

        void OnEnable()
        {
            backButton.onConfirm += OnNavigateBack;
            equipmentList.onClickEquipment += OnClickEquipment;
            armorView.onClick += OnClickEquippedArmor;
        }

        void OnDisable()
        {
            backButton.onConfirm -= OnNavigateBack;
            equipmentList.onClickEquipment -= OnClickEquipment;
            armorView.onClick -= OnClickEquippedArmor;
        }

        void Update()
        {
            // Cancel navigates back only when no toggle group has focus; the return skips the
            // inspect check in that frame.
            if (GalnefenInput.I.IsCancelButtonDown() && !ToggleButtonGroup.IsAnythingFocused())
            {
                OnNavigateBack();
                return;
            }
            if (buttonGroup.isFocused && GalnefenInput.I.IsActionTriggered(inspectAction))
            {
                // This local hides the armorView field and is the selected entry's component;
                // entries without an ArmorView are not inspected.
                var armorView = buttonGroup.selectedToggle.gameObject.GetComponent<ArmorView>();
                if (armorView != null) 
                {
                    OnInspect(armorView.armor.data);
                }
            }
        }

        /// <summary>
        /// Only registers pending focus at index 0 of the list; there is no tab group here.
        /// </summary>
        public void Focus()
        {
            ToggleButtonGroup.RegisterPendingFocus(buttonGroup, focusIndex: 0);
        }

        public void LoseFocus()
        {
            buttonGroup.LoseFocus(clear: true);
            ToggleButtonGroup.UnregisterPendingFocus(buttonGroup);
        }

        public void Show()
        {
            RefreshList();
            RefreshEquipped();
        }

        public void RefreshList()
        {
            // The inventory is read fresh on every refresh, so equip changes show up without extra
            // state.
            var armors = GlobalGameData.I.avatarData.equipment.GetArmorInventory().ToList();
            equipmentList.Show(armors, buttonGroup);
        }

        public void RefreshEquipped()
        {
            var equipmentData = GlobalGameData.I.avatarData.equipment;
            // With no equipped set, the slot's view is hidden and the placeholder shown in its
            // place.
            if (equipmentData.equippedArmorSet != null)
            {
                armorView.Show(ArmorSetDataInstance.GetCurrent(equipmentData), false);
                slotPlaceholder.SetActive(false);
            }
            else
            {
                armorView.Hide();
                slotPlaceholder.SetActive(true);
            }
        }

        void OnClickEquippedArmor(ArmorSetData armor)
        {
            SoundController.I.PlayOneShot(unequipSound);
            onUnequipArmor?.Invoke(armor);
        }

        void OnClickEquipment(Equipment equipment)
        {
            SoundController.I.PlayOneShot(equipSound);
            // The list reports Equipment, so it is cast to ArmorSetData for the callback.
            onEquipArmor?.Invoke(equipment as ArmorSetData);
        }

        void OnInspect(ArmorSetData armor)
        {
            onInspect?.Invoke(armor);
        }

        void OnNavigateBack()
        {
            onNavigateBack?.Invoke();
        }
    }
}
