namespace BeastBreaker
{
    /// <summary>
    /// The home base music layers, one per room; the older level names are aliases.
    /// </summary>
    public enum MusicParameter
    {
        None,
        Intensity,
        Marching,
        Calm,
        Sketch,
        PotionsLevel = Intensity,
        CraftingLevel = Marching,
        WeaponsLevel = Calm,
        CompanionsLevel = Sketch
    }
}
