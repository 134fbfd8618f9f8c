namespace BeastBreaker.Data.Equipment
{
    /// <summary>
    /// A sword and shield component: one small piece of either.
    /// </summary>
    public class SwordShieldComponent : SwordWeapon
    {
        public SwordShieldComponentType compType;
    }

    public enum SwordShieldComponentType
    {
        Hilt,
        Blade,
        Boss,
    }
}
