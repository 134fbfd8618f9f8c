/*
 * View for the weapon selection screen, holding the weapon-type tabs, the inventory list, the
 * equipped grid, the weapon name and icon, and a renown bonus line. It does not change equipment
 * itself but raises Action fields for the controller. A tab confirm calls Show, which reports the
 * tab through onShowTab and rebuilds the list and the grid. Clicks on the list and the grid play a
 * sound and raise onEquipWeapon or onUnequipWeapon. Tab interactivity and the starting tab are
 * applied on the first Update after enabling, and Update also handles cancel and the inspect
 * action.
 */
using BeastBreaker.UI.ArmorSelection;
using FMODUnity;

namespace BeastBreaker.UI.WeaponSelection
{
    using System;
    using System.Linq;
    using Data;
    using Data.Equipment;
    using UnityEngine;
    using UnityEngine.UI;
    using Galnefen;
    using Galnefen.Localization;
    using Object = UnityEngine.Object;

    public class WeaponSelectMenuView : MonoBehaviour
    {
        /// <summary>
        /// These are public Action fields, and WeaponSelectMenuController subscribes to them.
        /// </summary>
        public Action<Weapon> onEquipWeapon, onUnequipWeapon, onInspect;
        public Action<WeaponType> onShowTab;
        public Action onNavigateBack;

        /// <summary>
        /// Display strings passed to weaponName.SetString, one for each weapon tab.
        /// </summary>
        public string swordName = "Sword & Shield";
        public string bowName = "Bow & Arrow";
        public string hammerName = "Great Hammer";
        public string daggerName = "Throwing Knives";
        public string spellbookName = "Spellbook";

        /// <summary>
        /// Name of the input action checked each frame to inspect the selected weapon.
        /// </summary>
        public string inspectAction = "UI/Inspect";

        public TextView weaponName;
        public EquipmentListView equipmentList;
        public EquipGridView equipGrid;
        public WeaponSlotLookup slotLookup;
        public Image weaponIcon;
        public TextView renownBonusText;
        public TextView noBonusText;

        public ToggleButton backButton;
        public ToggleButton swordTab, bowTab, hammerTab, daggerTab, spellbookTab;
        public ToggleButtonGroup tabGroup, buttonGroup;

        [FMODUnity.EventRef]
        public string equipSound, unequipSound;

        public WeaponType weaponTab { get; private set; }
        
        /// <summary>
        /// Set in OnEnable and cleared after the first Update, so tab setup runs once for each
        /// enable.
        /// </summary>
        bool firstFrame;

        void OnEnable()
        {
            backButton.onConfirm += OnNavigateBack;
            equipmentList.onClickEquipment += OnClickEquipment;
            equipGrid.onClickWeapon += OnClickEquippedWeapon;
            swordTab.onConfirm += OnShowSword;
            bowTab.onConfirm += OnShowBow;
            hammerTab.onConfirm += OnShowHammer;
            daggerTab.onConfirm += OnShowDagger;
            spellbookTab.onConfirm += OnShowSpellbook;

            firstFrame = true;
        }

        void OnDisable()
        {
            backButton.onConfirm -= OnNavigateBack;
            equipmentList.onClickEquipment -= OnClickEquipment;
            equipGrid.onClickWeapon -= OnClickEquippedWeapon;
            swordTab.onConfirm -= OnShowSword;
            bowTab.onConfirm -= OnShowBow;
            hammerTab.onConfirm -= OnShowHammer;
            daggerTab.onConfirm -= OnShowDagger;
            spellbookTab.onConfirm -= OnShowSpellbook;
        }

        void Update()
        {
            if (firstFrame)
            {
                // Tabs are set up on the first Update rather than in OnEnable, with gotoCurrentTab
                // switching on the saved or quest-forced tab.
                UpdateTabs(true);
                firstFrame = false;
            }
            
            // Cancel navigates back only when no toggle group has focus, and the rest of the frame
            // is then skipped.
            if (GalnefenInput.I.IsCancelButtonDown() && !ToggleButtonGroup.IsAnythingFocused())
            {
                OnNavigateBack();
                return;
            }

            // Inspect applies only while the button group is focused and its selected toggle has a
            // WeaponView; other toggles are ignored.
            if (buttonGroup.isFocused)
            {
                if (GalnefenInput.I.IsActionTriggered(inspectAction))
                {
                    var weaponView = buttonGroup.selectedToggle.gameObject.GetComponent<WeaponView>();
                    if (weaponView != null)
                    {
                        OnInspect(weaponView.weapon);
                    }
                }
            }
        }

        /// <summary>
        /// The tab group is focused now, while the button group is registered as pending focus
        /// instead of being focused directly.
        /// </summary>
        public void Focus()
        {
            tabGroup.Focus();
            ToggleButtonGroup.RegisterPendingFocus(buttonGroup);
        }

        /// <summary>
        /// Undoes Focus on both groups, including removing the pending registration.
        /// </summary>
        public void LoseFocus()
        {
            tabGroup.LoseFocus();
            buttonGroup.LoseFocus();
            ToggleButtonGroup.UnregisterPendingFocus(buttonGroup);
        }

        /// <summary>
        /// This is async void, so callers do not wait for the icon to load. The property is set
        /// first because RefreshList and RefreshEquipped read it, and onShowTab runs before both. A
        /// type not listed in the switch leaves the name label unchanged.
        /// </summary>
        public async void Show(WeaponType weaponTab)
        {
            this.weaponTab = weaponTab;
            switch (weaponTab)
            {
                case WeaponType.Sword: weaponName.SetString(swordName); break;
                case WeaponType.Bow: weaponName.SetString(bowName); break;
                case WeaponType.Hammer: weaponName.SetString(hammerName); break;
                case WeaponType.Dagger: weaponName.SetString(daggerName); break;
                case WeaponType.Spellbook: weaponName.SetString(spellbookName); break;
            }

            onShowTab?.Invoke(weaponTab);
            
            RefreshList();
            RefreshEquipped();
            
            weaponIcon.sprite = await slotLookup.GetIcon(weaponTab);
        }
        
        public void RefreshList()
        {
            var weapons = GlobalGameData.I.avatarData.equipment.GetWeaponInventory(weaponTab).ToList();
            // Sorted by GetSlot, so kits (key 0) come first and parts and components follow by
            // their enum value. List.Sort is unstable, so entries with equal keys have no
            // guaranteed order.
            weapons.Sort((e1, e2) => GetSlot(e1).CompareTo(GetSlot(e2)));
            equipmentList.Show(weapons, buttonGroup);
        }

        /// <summary>
        /// Sort key for an equipment entry: 0 for any kit, the int value of partType or compType
        /// for parts and components, and 0 for anything else. Pattern cases are tried from top to
        /// bottom.
        /// </summary>
        static int GetSlot(Equipment equipment)
        {
            switch (equipment)
            {
                case BowKit kit: return 0;
                case SwordShieldKit kit: return 0;
                case HammerKit kit: return 0;
                case SpellbookKit kit: return 0;
                case DaggerKit kit: return 0;
                
                case BowPart bpart: return (int)bpart.partType;
                case BowComponent comp: return (int)comp.compType;
                
                case SwordShieldPart spart: return (int)spart.partType;
                case SwordShieldComponent scomp: return (int)scomp.compType;
                
                case HammerPart hpart: return (int)hpart.partType;
                case HammerComponent hcomp: return (int)hcomp.compType;
                
                case DaggerComponent dcomp: return (int)dcomp.compType;
            }
            return 0;
        }

        public void RefreshEquipped()
        {
            equipGrid.ShowEquipped();
            
            // Each equipped weapon of the current tab that is still new adds 50. Example: three
            // equipped with two new gives 100 and shows renownBonusText. With none new,
            // noBonusText shows instead, and with nothing equipped both are hidden.
            var renownBonus = 0;
            var anyWeapon = false;
            foreach (var weapon in GlobalGameData.I.avatarData.equipment.GetEquippedWeapons(weaponTab))
            {
                anyWeapon = true;
                if (GlobalGameData.I.avatarData.equipment.IsWeaponNew(weapon))
                {
                    renownBonus += 50;
                }
            }
            renownBonusText.SetArguments(renownBonus);
            renownBonusText.gameObject.SetActive(anyWeapon && renownBonus > 0);
            noBonusText.gameObject.SetActive(anyWeapon && renownBonus == 0);
        }

        /// <summary>
        /// Sets which tabs can be used and, when gotoCurrentTab is true, switches on the tab for
        /// the chosen type.
        /// </summary>
        void UpdateTabs(bool gotoCurrentTab = false)
        {
            var equipment = GlobalGameData.I.avatarData.equipment;
            var weaponType = equipment.selectedWeapon;

            var activeExpedition = GlobalGameData.I.selectedExpedition;
            
            // A quest that forces a weapon type overrides the saved selection and leaves only that
            // type's tab interactable. Otherwise each tab is interactable only if its weapon is
            // unlocked.
            if (activeExpedition.hasQuest && activeExpedition.quest.enableForceWeaponType)
            {
                weaponType = activeExpedition.quest.forceWeaponType;
                swordTab.interactable = activeExpedition.quest.forceWeaponType == WeaponType.Sword;
                bowTab.interactable = activeExpedition.quest.forceWeaponType == WeaponType.Bow;
                hammerTab.interactable = activeExpedition.quest.forceWeaponType == WeaponType.Hammer;
                daggerTab.interactable = activeExpedition.quest.forceWeaponType == WeaponType.Dagger;
                spellbookTab.interactable = activeExpedition.quest.forceWeaponType == WeaponType.Spellbook;
            }
            else
            {
                swordTab.interactable = equipment.IsWeaponUnlocked(WeaponType.Sword);
                bowTab.interactable = equipment.IsWeaponUnlocked(WeaponType.Bow);
                hammerTab.interactable = equipment.IsWeaponUnlocked(WeaponType.Hammer);
                daggerTab.interactable = equipment.IsWeaponUnlocked(WeaponType.Dagger);
                spellbookTab.interactable = equipment.IsWeaponUnlocked(WeaponType.Spellbook);
            }
  
            if (gotoCurrentTab)
            {
                switch (weaponType)
                {
                    case WeaponType.Sword:
                        swordTab.isOn = true;
                        break;
                    case WeaponType.Bow:
                        bowTab.isOn = true;
                        break;
                    case WeaponType.Hammer:
                        hammerTab.isOn = true;
                        break;
                    case WeaponType.Dagger:
                        daggerTab.isOn = true;
                        break;
                    case WeaponType.Spellbook:
                        spellbookTab.isOn = true;
                        break;
                }
            }
        }

        void OnShowSword()
        {
            Show(WeaponType.Sword);
        }

        void OnShowBow()
        {
            Show(WeaponType.Bow);
        }

        void OnShowHammer()
        {
            Show(WeaponType.Hammer);
        }

        void OnShowDagger()
        {
            Show(WeaponType.Dagger);
        }

        void OnShowSpellbook()
        {
            Show(WeaponType.Spellbook);
        }
        
        /// <summary>
        /// Clicking a weapon in the equipped grid unequips it, and the sound plays before the event
        /// is raised.
        /// </summary>
        void OnClickEquippedWeapon(Weapon weapon)
        {
            SoundController.I.PlayOneShot(unequipSound);
            onUnequipWeapon?.Invoke(weapon);
        }

        /// <summary>
        /// List entries arrive as Equipment and are passed on as Weapon through an as-cast.
        /// </summary>
        void OnClickEquipment(Equipment equipment)
        {
            SoundController.I.PlayOneShot(equipSound);
            onEquipWeapon?.Invoke(equipment as Weapon);
        }

        void OnInspect(Weapon weapon)
        {
            onInspect?.Invoke(weapon);
        }

        void OnNavigateBack()
        {
            onNavigateBack?.Invoke();
        }
    }
}
