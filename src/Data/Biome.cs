namespace BeastBreaker.Data
{
    /// <summary>
    /// The kind of a biome; expedition lists are grouped in this order.
    /// </summary>
    public enum Biome
    {
        Earth,
        Sea,
        Sky,
        DevilsLight,
        Castle,
    }
}
