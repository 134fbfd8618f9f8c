namespace BeastBreaker.Data.Equipment
{
    /// <summary>
    /// A dagger weapon piece; its kits, parts and components derive from it.
    /// </summary>
    public class DaggerWeapon : Weapon
    {
        public override WeaponType weaponType => WeaponType.Dagger;
    }
}
