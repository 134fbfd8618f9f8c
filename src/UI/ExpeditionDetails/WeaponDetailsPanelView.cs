/*
 * Summarises the weapon loadout for the selected expedition: the weapon type's name, one pooled
 * view per ability, and a bonus badge counting how many of the shown weapons are new. Normally it
 * reads the avatar's selected weapon type and equipped weapons. A quest with forced weapons
 * replaces both and locks the button label to the forced text.
 */
using BeastBreaker.Data;
using BeastBreaker.Data.AvatarEquipment;
using BeastBreaker.Data.Equipment;
using BeastBreaker.UI.WeaponSelection;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Galnefen.Attributes;
using Galnefen.Localization;

namespace BeastBreaker.UI.ExpeditionDetails
{
    public class WeaponDetailsPanelView : DetailsPanelView
    {
        [SerializeField, Cached] private TextView weaponNameText;
        [SerializeField] private PrefabPool abilityViewPool;
        [SerializeField] private string bonusText = "NEW x{0}";
        [SerializeField] private string noBonusText = "No Bonus";
        [Header("New Indicator")]
        [SerializeField] private GameObject newIndicator;
        [SerializeField] private TextView newText;
        [SerializeField] private Image bonusImage;
        [SerializeField] private Color bonusColor;
        [SerializeField] private Color noBonusColor;
        [Header("Weapon Type Strings")]
        [SerializeField] private WeaponSlotLookup slotLookup;
        [SerializeField] private GameObject noWeaponText;

        public override void Refresh(bool isLocked)
        {
            base.Refresh(isLocked);

            abilityViewPool.DespawnAll();

            AvatarEquipmentData tracker = GlobalGameData.I.avatarData.equipment;
            DisplayText displayText = DisplayText.NothingEquipped;

            // weaponType and displayedAbilities start from the avatar's selection and are
            // overwritten below when the quest forces weapons.
            WeaponType weaponType = tracker.selectedWeapon;
            var displayedAbilities = tracker.GetEquippedAbilities(weaponType);
            int newWeaponCount = 0;

            ExpeditionData expeditionData = GlobalGameData.I.selectedExpedition;
            if (expeditionData.hasQuest && expeditionData.quest.forceWeapons.Length > 0)
            {
                // The type name comes from the first forced weapon only, while the abilities of
                // all forced weapons are concatenated.
                weaponType = expeditionData.quest.forceWeapons[0].weaponType;
                displayedAbilities.Clear();

                foreach (Weapon weapon in expeditionData.quest.forceWeapons)
                {
                    displayedAbilities.AddRange(weapon.GetAllAbilityInstances());

                    if (tracker.IsWeaponNew(weapon))
                    {
                        newWeaponCount++;
                    }
                }

                displayText = DisplayText.Forced;
            }
            else
            {
                var displayedWeapons = tracker.GetEquippedWeapons(weaponType);

                for (int i = 0; i < displayedWeapons.Count; i++)
                {
                    if (tracker.IsWeaponNew(displayedWeapons[i]))
                    {
                        newWeaponCount++;
                    }
                }
            }

            // The badge counts new weapons, not abilities. Two new weapons turn the default bonus
            // text into "NEW x2" in the bonus colour, and zero shows the no-bonus text.
            if (newWeaponCount > 0)
            {
                newText.SetString(bonusText, newWeaponCount);
                bonusImage.color = bonusColor;
            }
            else
            {
                newText.SetString(noBonusText);
                bonusImage.color = noBonusColor;
            }

            weaponNameText.SetString(slotLookup.GetWeaponName(weaponType));

            foreach (AbilityDataInstance ability in displayedAbilities)
            {
                abilityViewPool.Spawn<EquipmentAbilityView>().SetAbilityData(ability.data, ability.isUpgraded);
            }

            // A Forced label stays as it is. Otherwise, any ability moves the label from
            // NothingEquipped to SomethingEquipped.
            if (displayText == DisplayText.NothingEquipped && displayedAbilities.Count > 0)
                displayText = DisplayText.SomethingEquipped;

            // An empty ability list shows the no-weapon text and hides the bonus badge, even when
            // newWeaponCount is above zero.
            noWeaponText.SetActive(displayedAbilities.Count == 0);
            newIndicator.SetActive(displayedAbilities.Count > 0);

            UpdateButtonText(displayText);
        }
    }
}
