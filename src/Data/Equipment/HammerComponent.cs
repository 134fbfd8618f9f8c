namespace BeastBreaker.Data.Equipment
{
    /// <summary>
    /// A hammer component: one small piece of the hammer.
    /// </summary>
    public class HammerComponent : HammerWeapon
    {
        public HammerComponentType compType;
    }

    public enum HammerComponentType
    {
        Grip,
        Face,
        Spike,
    }
}
