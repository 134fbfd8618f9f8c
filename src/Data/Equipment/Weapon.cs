using System.Collections.Generic;
using System.Linq;

namespace BeastBreaker.Data.Equipment
{
    /// <summary>
    /// A weapon piece asset: the slots of its weapon type that it fills and one ability per slot
    /// (abilities[i] belongs to slots[i]); upgrading it upgrades upgradedAbility.
    /// </summary>
    public abstract class Weapon : Equipment
    {
        public List<int> slots = new List<int>();
        public List<AbilityData> abilities = new List<AbilityData>();
        public AbilityData upgradedAbility;

        public abstract WeaponType weaponType { get; }

        public IEnumerable<int> GetAllSlots()
        {
            return slots;
        }

        public IEnumerable<AbilityData> GetAllAbilities()
        {
            return abilities;
        }

        public IEnumerable<AbilityDataInstance> GetAllAbilityInstances()
        {
            return abilities.Select(a => new AbilityDataInstance { data = a }).ToList();
        }

        public AbilityData GetUpgradedAbility()
        {
            return upgradedAbility;
        }

        /// <summary>
        /// A standard-size bow or dagger piece whose first slot is 2: slot 2 of those weapons has
        /// two side-by-side positions, one for each such piece.
        /// </summary>
        bool IsSidePiece()
        {
            return (weaponType == WeaponType.Bow || weaponType == WeaponType.Dagger)
                && size == EquipmentSize.Standard && slots.Count > 0 && slots[0] == 2;
        }

        /// <summary>
        /// True for the same weapon, or one of the same type that needs a slot this one fills
        /// (two side pieces share slot 2).
        /// </summary>
        public bool ConflictsWith(Weapon other)
        {
            if (other == this)
                return true;
            if (other == null || other.weaponType != weaponType)
                return false;

            bool sides = IsSidePiece() && other.IsSidePiece();
            return slots.Any(s => (!sides || s != 2) && other.slots.Contains(s));
        }
    }
}
