using System;

namespace BeastBreaker.Data
{
    /// <summary>
    /// One tracking statistic handed to the overworld.
    /// </summary>
    [Serializable]
    public class StatData
    {
    }
}
