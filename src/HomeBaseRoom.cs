namespace BeastBreaker
{
    /// <summary>
    /// The home base rooms in sliding order (0 is no room); older names are aliases.
    /// </summary>
    public enum HomeBaseRoom
    {
        None = 0,
        Hearth = 1,
        Kitchen = 2,
        Workshop = 3,
        Cellar = 4,
        Library = Hearth,
        Potions = Hearth,
        Barracks = Kitchen,
        Crafting = Kitchen,
        Town = Workshop,
        Weapons = Workshop,
        Map = Cellar,
        Companions = Cellar
    }
}
