namespace BeastBreaker.Data.Equipment
{
    /// <summary>
    /// A bow component: one small piece of the bow or its arrows.
    /// </summary>
    public class BowComponent : BowWeapon
    {
        public BowComponentType compType;
    }

    public enum BowComponentType
    {
        String,
        Arrowhead,
        Fletching,
    }
}
