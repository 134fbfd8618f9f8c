namespace BeastBreaker.Data.Equipment
{
    /// <summary>
    /// A whole spellbook kit: one piece filling every slot.
    /// </summary>
    public class SpellbookKit : SpellbookWeapon
    {
    }
}
