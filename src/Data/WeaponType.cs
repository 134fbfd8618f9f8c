namespace BeastBreaker.Data
{
    /// <summary>
    /// Weapon kinds; aliases name the same value (the tabs enable on one name and filter on the
    /// other).
    /// </summary>
    public enum WeaponType
    {
        Sword,
        Bow,
        Hammer,
        LightHammer = Hammer,
        Dagger,
        Knife = Dagger,
        Blades = Dagger,
        Spellbook,
        Spell = Spellbook,
        BattleAxe,
        Claymore,
        Rapier,
        Shortsword,
    }
}
