namespace BeastBreaker.Data.Equipment
{
    /// <summary>
    /// A bow weapon piece; its kits, parts and components derive from it.
    /// </summary>
    public class BowWeapon : Weapon
    {
        public override WeaponType weaponType => WeaponType.Bow;
    }
}
