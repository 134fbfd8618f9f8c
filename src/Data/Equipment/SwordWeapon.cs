namespace BeastBreaker.Data.Equipment
{
    /// <summary>
    /// A sword weapon piece; its kits, parts and components derive from it.
    /// </summary>
    public class SwordWeapon : Weapon
    {
        public override WeaponType weaponType => WeaponType.Sword;
    }
}
