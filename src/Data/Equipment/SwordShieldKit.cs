namespace BeastBreaker.Data.Equipment
{
    /// <summary>
    /// A whole sword and shield kit: one piece filling every slot.
    /// </summary>
    public class SwordShieldKit : SwordWeapon
    {
    }
}
