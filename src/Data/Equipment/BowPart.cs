namespace BeastBreaker.Data.Equipment
{
    /// <summary>
    /// A bow part (the bow or the quiver).
    /// </summary>
    public class BowPart : BowWeapon
    {
        public BowPartType partType;
    }

    public enum BowPartType
    {
        Bow,
        Quiver,
    }
}
