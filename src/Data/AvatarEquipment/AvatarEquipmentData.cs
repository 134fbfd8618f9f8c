/*
 * Keeps the avatar's equipment state as plain serializable lists: owned items, marker lists for
 * new, upgraded and rewarded items, and the equipped weapons as weapon-and-side-position pairs.
 * Queries filter the equipped pairs by weapon type, then order them or expand them per slot or per
 * ability. The add, unlock, upgrade and equip methods avoid duplicates by checking or removing
 * before they add. The inventory getters return copies, so callers can change the lists while
 * iterating.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace BeastBreaker.Data.AvatarEquipment
{
    using Data.Equipment;

    /// <summary>
    /// The avatar's equipment: owned, new, upgraded and rewarded items, unlocked weapon types, the
    /// selected weapon type, the equipped weapons (each at a side position) and the worn armor.
    /// </summary>
    [Serializable]
    public class AvatarEquipmentData
    {
        /// <summary>
        /// Pairs a weapon with the side position it was equipped at; EquipWeapon keeps at most one
        /// entry per weapon.
        /// </summary>
        [Serializable]
        public class EquippedWeapon
        {
            public Weapon weapon;
            public int index;
        }

        public WeaponType selectedWeapon;
        public List<WeaponType> unlockedWeapons = new List<WeaponType>();
        public List<Weapon> weapons = new List<Weapon>();
        public List<ArmorSetData> armorSets = new List<ArmorSetData>();
        public List<SnailCharmData> snailCharms = new List<SnailCharmData>();
        /// <summary>
        /// A weapon counts as new while it is listed here; AddToInventory adds to this list only
        /// for weapons not yet owned.
        /// </summary>
        public List<Weapon> newWeapons = new List<Weapon>();
        /// <summary>
        /// Membership means upgraded; SetEquipmentUpgraded adds each item at most once.
        /// </summary>
        public List<Equipment> upgradedEquipment = new List<Equipment>();
        public List<Equipment> rewardedEquipment = new List<Equipment>();
        public List<EquippedWeapon> equippedWeapons = new List<EquippedWeapon>();
        public ArmorSetData equippedArmorSet;
        public List<SnailCharmData> equippedSnails = new List<SnailCharmData>();

        public bool IsWeaponUnlocked(WeaponType weaponType)
        {
            return unlockedWeapons.Contains(weaponType);
        }

        public void UnlockWeapon(WeaponType weaponType)
        {
            if (!IsWeaponUnlocked(weaponType))
                unlockedWeapons.Add(weaponType);
        }

        public IEnumerable<Weapon> GetWeaponInventory()
        {
            return weapons.ToList();
        }

        public IEnumerable<Weapon> GetWeaponInventory(WeaponType weaponType)
        {
            return weapons.Where(w => w.weaponType == weaponType).ToList();
        }

        public IEnumerable<ArmorSetData> GetArmorInventory()
        {
            return armorSets.ToList();
        }

        public IEnumerable<SnailCharmData> GetSnailInventory()
        {
            return snailCharms.ToList();
        }

        public IEnumerable<Equipment> GetAllRewardedEquipment()
        {
            return rewardedEquipment.ToList();
        }

        public bool OwnsEquipment(Equipment equipment)
        {
            // Only weapons and armor sets are checked; any other kind of equipment counts as not
            // owned, and AddToInventory then stores nothing for it.
            return equipment is Weapon weapon ? weapons.Contains(weapon)
                : equipment is ArmorSetData armor && armorSets.Contains(armor);
        }

        /// <summary>
        /// A weapon added as new stays new (worth a renown bonus) until taken out.
        /// </summary>
        public void AddToInventory(Equipment equipment, bool isNew = true)
        {
            // Owned items return early, so re-adding an owned weapon does not mark it new again.
            if (OwnsEquipment(equipment))
                return;

            if (equipment is Weapon weapon)
            {
                weapons.Add(weapon);
                if (isNew)
                    newWeapons.Add(weapon);
            }
            else if (equipment is ArmorSetData armor)
            {
                armorSets.Add(armor);
            }
        }

        public bool IsWeaponNew(Weapon weapon)
        {
            return newWeapons.Contains(weapon);
        }

        public bool IsEquipmentUpgraded(Equipment equipment)
        {
            return equipment != null && upgradedEquipment.Contains(equipment);
        }

        public void SetEquipmentUpgraded(Equipment equipment)
        {
            if (!IsEquipmentUpgraded(equipment))
                upgradedEquipment.Add(equipment);
        }

        public bool IsAbilityUpgraded(Weapon weapon, AbilityData ability)
        {
            // True only when the ability is the one the weapon's upgrade grants and the weapon
            // itself is upgraded; the other abilities of an upgraded weapon stay unupgraded.
            return ability != null && weapon != null && weapon.GetUpgradedAbility() == ability && IsEquipmentUpgraded(weapon);
        }

        /// <summary>
        /// A copy, ordered by first slot then side position, so callers may unequip while
        /// enumerating.
        /// </summary>
        public List<Weapon> GetEquippedWeapons(WeaponType weaponType)
        {
            // Orders by the weapon's first slot, which is 0 when it has no slots because of
            // DefaultIfEmpty, then by side position. Example: entries with (first slot, position)
            // of (2,0), (0,1) and (0,0) come out as (0,0), (0,1), (2,0).
            return equippedWeapons.Where(e => e.weapon.weaponType == weaponType)
                .OrderBy(e => e.weapon.slots.DefaultIfEmpty().First()).ThenBy(e => e.index)
                .Select(e => e.weapon).ToList();
        }

        public IEnumerable<EquippedSlotEntry> GetEquippedSlots(WeaponType weaponType)
        {
            // Yields one entry per slot a weapon fills, so a kit filling three slots gives three
            // entries that share its weapon and side position. Order follows equip order, not slot
            // number.
            return equippedWeapons.Where(e => e.weapon.weaponType == weaponType)
                .SelectMany(e => e.weapon.slots.Select(s => new EquippedSlotEntry { weapon = e.weapon, slot = s, index = e.index }))
                .ToList();
        }

        public List<AbilityDataInstance> GetEquippedAbilities(WeaponType weaponType)
        {
            // Follows the GetEquippedWeapons order and lists each weapon's abilities in turn, each
            // paired with its upgrade state.
            return GetEquippedWeapons(weaponType)
                .SelectMany(w => w.abilities.Select(a => new AbilityDataInstance { data = a, isUpgraded = IsAbilityUpgraded(w, a) }))
                .ToList();
        }

        public bool IsWeaponEquipped(Weapon weapon)
        {
            return equippedWeapons.Any(e => e.weapon == weapon);
        }

        public bool IsEquipped(Equipment equipment)
        {
            // Armor counts as equipped only when it is the worn set. The null check stops a null
            // argument from matching while no armor is worn.
            return equipment is Weapon weapon ? IsWeaponEquipped(weapon) : equipment != null && equipment == equippedArmorSet;
        }

        /// <summary>
        /// Valid when at least one weapon of the selected type is equipped.
        /// </summary>
        public bool IsCurrentWeaponValid()
        {
            return GetEquippedWeapons(selectedWeapon).Count > 0;
        }

        /// <summary>
        /// Equips at side position slotIndex; the caller has already removed what conflicts.
        /// </summary>
        public void EquipWeapon(Weapon weapon, int slotIndex)
        {
            // Removing first moves an already equipped weapon to the new position instead of
            // giving it a second entry.
            UnequipWeapon(weapon);
            equippedWeapons.Add(new EquippedWeapon { weapon = weapon, index = slotIndex });
        }

        public void UnequipWeapon(Weapon weapon)
        {
            equippedWeapons.RemoveAll(e => e.weapon == weapon);
        }

        public void EquipArmor(ArmorSetData armorSet)
        {
            // Replaces any worn set; passing null has the same effect as UnequipArmor.
            equippedArmorSet = armorSet;
        }

        public void UnequipArmor()
        {
            equippedArmorSet = null;
        }
    }
}
