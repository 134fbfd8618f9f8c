namespace BeastBreaker.Data.Equipment
{
    /// <summary>
    /// The size a piece of equipment is drawn at in lists.
    /// </summary>
    public enum EquipmentSize
    {
        Small,
        Medium,
        Standard = Medium,
        Large,
    }
}
