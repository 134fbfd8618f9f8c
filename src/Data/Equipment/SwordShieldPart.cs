namespace BeastBreaker.Data.Equipment
{
    /// <summary>
    /// A sword and shield part (the sword or the shield).
    /// </summary>
    public class SwordShieldPart : SwordWeapon
    {
        public SwordShieldPartType partType;
    }

    public enum SwordShieldPartType
    {
        Sword,
        Shield,
    }
}
