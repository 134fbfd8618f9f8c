namespace BeastBreaker.Data.AvatarEquipment
{
    using Data.Equipment;

    /// <summary>
    /// One slot that an equipped weapon fills, with its side position (index) in that slot.
    /// </summary>
    public class EquippedSlotEntry
    {
        public Weapon weapon;
        public int slot;
        public int index;
    }
}
