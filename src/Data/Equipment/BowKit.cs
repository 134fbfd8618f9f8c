namespace BeastBreaker.Data.Equipment
{
    /// <summary>
    /// A whole bow kit: one piece filling every slot.
    /// </summary>
    public class BowKit : BowWeapon
    {
    }
}
