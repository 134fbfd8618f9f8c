/*
 * Fills the panel for one piece of equipment, then waits for the close button. Armor shows its
 * description. A weapon instead spawns one ability row per ability, and each row's upgrade marker
 * is looked up in the avatar's equipment data.
 */
using System.Threading.Tasks;
using UnityEngine;
using BeastBreaker.Data.Equipment;
using BeastBreaker.UI.WeaponSelection;
using Galnefen;
using Galnefen.Localization;

namespace BeastBreaker.UI
{
    /// <summary>
    /// Shows one piece of equipment (name, armor description or weapon abilities) until closed.
    /// </summary>
    public class InspectEquipmentController : MonoBehaviour
    {
        [SerializeField] TextView nameLabel;
        [SerializeField] TextView descriptionLabel;
        [SerializeField] PrefabPool abilityPool;
        [SerializeField] ToggleButton closeButton;

        public async Task Resolve(Equipment equipment, bool isUpgraded)
        {
            nameLabel.localizedString = equipment.GetDisplayName(isUpgraded);
            // The description label is visible only for armor and is hidden for every other kind.
            descriptionLabel.gameObject.SetActive(equipment is ArmorSetData);
            // Rows from the previous inspection are despawned first, so a piece without abilities
            // shows none.
            abilityPool.DespawnAll();

            if (equipment is ArmorSetData armor)
            {
                descriptionLabel.localizedString = armor.description;
            }
            else if (equipment is Weapon weapon)
            {
                foreach (var ability in weapon.GetAllAbilities())
                {
                    // Each ability's upgrade state comes from the global avatar data per weapon
                    // and ability, not from isUpgraded, which only picks the name.
                    abilityPool.Spawn<EquipmentAbilityView>().SetAbilityData(ability, GlobalGameData.I.avatarData.equipment.IsAbilityUpgraded(weapon, ability));
                }
            }

            await ButtonChoice.Wait(closeButton);
        }
    }
}
