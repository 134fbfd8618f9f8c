using BeastBreaker.Data;

namespace BeastBreaker
{
    /// <summary>
    /// A companion as the player has it: its data and whether it is upgraded.
    /// </summary>
    public class CompanionDataInstance
    {
        public CompanionData data;
        public bool isUpgraded;

        /// <summary>
        /// The tooltip text: name, tracking ability, and the upgrade.
        /// </summary>
        public string GetTooltipDetail(bool showName = true, bool showAbility = true)
        {
            string detail = showName ? data.displayName : "";
            if (showAbility)
            {
                detail = detail.Length > 0 ? $"{detail}\n{data.trackingAbilityDescription}" : data.trackingAbilityDescription;
            }

            return isUpgraded ? $"{detail}\n(Upgraded)" : detail;
        }
    }
}
