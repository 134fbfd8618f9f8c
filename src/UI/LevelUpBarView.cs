using UnityEngine;
using UnityEngine.UI;
using BeastBreaker.Data;
using Galnefen.Localization;

namespace BeastBreaker.UI
{
    /// <summary>
    /// A level bar over a level table: the level reached with the experience, and the fill toward
    /// the next level.
    /// </summary>
    public class LevelUpBarView : MonoBehaviour
    {
        const int MaxLevel = 100;

        public LinearTable linearTable;
        [SerializeField] string levelFormat = "Level {0} ({1} xp)";
        [SerializeField] TextView levelLabel;
        [SerializeField] Image fill;

        /// <summary>
        /// previousExp is where an animated bar would start; -1 (no animation) is all callers pass.
        /// </summary>
        public void SetValue(int exp, int previousExp)
        {
            int level = 0;
            while (level < MaxLevel && LevelUpValues.CalculateXPForLevel(level + 1, linearTable) <= exp)
                level++;

            int levelXP = LevelUpValues.CalculateXPForLevel(level, linearTable);
            int nextXP = LevelUpValues.CalculateXPForLevel(level + 1, linearTable);
            fill.fillAmount = nextXP > levelXP ? Mathf.Clamp01((exp - levelXP) / (float)(nextXP - levelXP)) : 1f;
            levelLabel.SetString(levelFormat, level, exp);
        }
    }
}
