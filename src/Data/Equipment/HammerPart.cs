namespace BeastBreaker.Data.Equipment
{
    /// <summary>
    /// A hammer part (the head or the handle).
    /// </summary>
    public class HammerPart : HammerWeapon
    {
        public HammerPartType partType;
    }

    public enum HammerPartType
    {
        Head,
        Handle,
    }
}
