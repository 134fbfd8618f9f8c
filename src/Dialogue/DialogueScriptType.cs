namespace BeastBreaker.Dialogue
{
    /// <summary>
    /// Whether a script plays by itself or waits on its companion's talk point.
    /// </summary>
    public enum DialogueScriptType
    {
        Default,
        AccessPoint
    }
}
