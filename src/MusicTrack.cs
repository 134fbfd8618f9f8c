namespace BeastBreaker
{
    /// <summary>
    /// The music tracks the sound controller plays.
    /// </summary>
    public enum MusicTrack
    {
        Homebase
    }
}
