/*
 * Fills the equipped-items panel from an AvatarEquipmentData. The equipped armor set goes to one
 * set view, tagged with its upgrade state read from the global avatar equipment. Each snail slot
 * of that set then gets its own pooled EquippedSnailCharmView.
 */
using BeastBreaker.Data.AvatarEquipment;
using BeastBreaker.Shared;
using UnityEngine;

namespace BeastBreaker.UI.ArmorSelection
{
    public class EquippedArmorItemsView : MonoBehaviour
    {
        [SerializeField]
        private EquippedArmorSetView armorSetView;
        
        [SerializeField]
        private PrefabPool snailCharmViewPool;

        public void Refresh(AvatarEquipmentData equipmentData)
        {
            ArmorSetDataInstance armorSetDataInstance = new ArmorSetDataInstance();
            armorSetDataInstance.data = equipmentData.equippedArmorSet;
            armorSetDataInstance.isUpgraded = GlobalGameData.I.avatarData.equipment.IsEquipmentUpgraded(equipmentData.equippedArmorSet);
            
            if (armorSetDataInstance.data != null)
                armorSetView.Show(armorSetDataInstance);

            // Despawning first keeps rows from an earlier Refresh from piling up. It runs even
            // when no set is equipped, so the charm list then ends empty.
            snailCharmViewPool.DespawnAll();
            if (equipmentData.equippedArmorSet != null)
            {
                // There is one view per slot, not per charm. With 3 slots and 1 equipped charm,
                // view 0 shows that charm and views 1 and 2 show the empty state. Charms past the
                // slot count are not shown.
                for (int i = 0; i < equipmentData.equippedArmorSet.snailSlots; i++)
                {
                    var sCharmView = snailCharmViewPool.Spawn<EquippedSnailCharmView>();
                
                    // If there are more snail slots than snail charms currently equipped them we do an empty state instead.
                    if (i < equipmentData.equippedSnails.Count)
                        sCharmView.Refresh(equipmentData.equippedSnails[i]);
                    else
                        sCharmView.Refresh(null);
                }   
            }
        }
    }
}
