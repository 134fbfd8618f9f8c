namespace BeastBreaker.Data.Equipment
{
    /// <summary>
    /// A whole throwing knives kit: one piece filling every slot.
    /// </summary>
    public class DaggerKit : DaggerWeapon
    {
    }
}
