namespace BeastBreaker.Data.Equipment
{
    /// <summary>
    /// A hammer weapon piece; its kits, parts and components derive from it.
    /// </summary>
    public class HammerWeapon : Weapon
    {
        public override WeaponType weaponType => WeaponType.Hammer;
    }
}
