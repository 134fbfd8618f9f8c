namespace BeastBreaker.AssetManagement
{
    /// <summary>
    /// The lifetime group a loaded asset belongs to; a group is unloaded all at once.
    /// </summary>
    public enum BBAssetGroup
    {
        Common,
        Scene,
        Transient,
        UI,
        Living,
        Dialogue,
        HomeBase,
        MenuAssets,
        Overworld,
        GlobalMenu
    }
}
