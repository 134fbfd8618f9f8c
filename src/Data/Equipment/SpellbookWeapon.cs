namespace BeastBreaker.Data.Equipment
{
    /// <summary>
    /// A spellbook weapon piece; its kits, parts and components derive from it.
    /// </summary>
    public class SpellbookWeapon : Weapon
    {
        public override WeaponType weaponType => WeaponType.Spellbook;
    }
}
