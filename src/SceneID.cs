namespace BeastBreaker
{
    /// <summary>
    /// The game's scenes.
    /// </summary>
    public enum SceneID
    {
        HomeBase,
        Tracking,
        Overworld
    }
}
