namespace BeastBreaker.Data.Equipment
{
    /// <summary>
    /// A whole hammer kit: one piece filling every slot.
    /// </summary>
    public class HammerKit : HammerWeapon
    {
    }
}
