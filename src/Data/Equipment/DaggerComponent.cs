namespace BeastBreaker.Data.Equipment
{
    /// <summary>
    /// A throwing knives component: one small piece of the knives.
    /// </summary>
    public class DaggerComponent : DaggerWeapon
    {
        public DaggerComponentType compType;
    }

    public enum DaggerComponentType
    {
        Blade,
        Grip,
        Sheath,
    }
}
