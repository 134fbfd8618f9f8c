namespace BeastBreaker.Data
{
    /// <summary>
    /// Experience rules over a table that holds the experience from each level to the next.
    /// </summary>
    public static class LevelUpValues
    {
        /// <summary>
        /// The total experience needed to reach the level from level 1.
        /// </summary>
        public static int CalculateXPForLevel(int level, LinearTable table)
        {
            int xp = 0;
            for (int l = 1; l < level; l++)
            {
                xp += table.Evaluate(l);
            }

            return xp;
        }
    }
}
