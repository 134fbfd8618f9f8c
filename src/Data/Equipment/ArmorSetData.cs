namespace BeastBreaker.Data.Equipment
{
    /// <summary>
    /// An armor set asset with its number of snail charm slots.
    /// </summary>
    public class ArmorSetData : Equipment
    {
        public string description;
        public int snailSlots;
    }
}
