/*
 * Shows the armor set the avatar has equipped on the expedition details screen, or a no-armor
 * message when none is equipped. Each refresh rebuilds the view from the global avatar equipment
 * data, then sets the shared swap button label through the base panel.
 */
using BeastBreaker.Data;
using BeastBreaker.Data.AvatarEquipment;
using BeastBreaker.Data.Equipment;
using BeastBreaker.Shared;
using BeastBreaker.UI.ArmorSelection;
using UnityEngine;

namespace BeastBreaker.UI.ExpeditionDetails
{
    public class ArmorDetailsPanelView : DetailsPanelView
    {
        [SerializeField] private EquippedArmorSetView armorSetView;
        [SerializeField] private PrefabPool snailCharmViewPool;
        [SerializeField] private GameObject noArmorText;

        public override void Refresh(bool isLocked)
        {
            base.Refresh(isLocked);

            AvatarEquipmentData equipment = GlobalGameData.I.avatarData.equipment;
            bool anythingEquipped = equipment.equippedArmorSet != null;

            if (anythingEquipped)
            {
                // The set view receives a data instance that pairs the set with its upgrade flag,
                // read from the same equipment record.
                ArmorSetDataInstance armorSetDataInstance = new ArmorSetDataInstance()
                {
                    data = equipment.equippedArmorSet,
                    isUpgraded = GlobalGameData.I.avatarData.equipment.IsEquipmentUpgraded(equipment.equippedArmorSet)
                };

                armorSetView.gameObject.SetActive(true);
                armorSetView.Show(armorSetDataInstance);
                noArmorText.SetActive(false);
            }
            else
            {
                armorSetView.gameObject.SetActive(false);
                noArmorText.SetActive(true);
            }

            snailCharmViewPool.DespawnAll();

            // The label reads the select text when no set is equipped and the swap text otherwise.
            // This panel never uses the forced label.
            UpdateButtonText(anythingEquipped ? DisplayText.SomethingEquipped : DisplayText.NothingEquipped);
        }
    }
}
