/*
 * Lists the companions going on the selected expedition, one pooled view per companion, and shows
 * how many resets they give. A quest that forces companions replaces the avatar's own selection
 * and locks the button label to the forced text. The pool is emptied before respawning, so
 * repeated refreshes do not stack views.
 */
using BeastBreaker.Data;
using BeastBreaker.Shared;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using BeastBreaker.Data.Equipment;
using JetBrains.Annotations;
using System.Collections.Generic;

namespace BeastBreaker.UI.ExpeditionDetails
{
    public class CompanionsDetailsPanelView : DetailsPanelView
    {
        [SerializeField] private PrefabPool companionViewPool;
        [SerializeField] private GameObject noCompanionText;
        [SerializeField] private string multipleResetText = "{0} Resets";
        [SerializeField] private string singleResetText = "1 Reset";
        [SerializeField] private string zeroResetText = "No Resets!";

        [Header("Resets")]
        [SerializeField] private Galnefen.Localization.TextView resetText;
        [SerializeField] private Image resetBG;
        [SerializeField] private Color anyResetsColor;
        [SerializeField] private Color noResetsColor;

        public override void Refresh(bool isLocked)
        {
            base.Refresh(isLocked);

            companionViewPool.DespawnAll();

            DisplayText displayText = DisplayText.NothingEquipped;

            List<CompanionData> displayedCompanions = GlobalGameData.I.avatarData.selectedCompanions;

            ExpeditionData expeditionData = GlobalGameData.I.selectedExpedition;
            if (expeditionData.hasQuest && expeditionData.quest.forceCompanions.Length > 0)
            {
                // ToList copies the forced array into a new list, so this panel does not change
                // the quest's array.
                displayedCompanions = expeditionData.quest.forceCompanions.ToList();
                displayText = DisplayText.Forced;
            }

            foreach (CompanionData companion in displayedCompanions)
            {
                CompanionDataInstance companionDataInstance = new CompanionDataInstance()
                {
                    data = companion,
                    isUpgraded = GlobalGameData.I.avatarData.upgradedCompanions.Contains(companion)
                };

                companionViewPool.Spawn<CompanionDetailsView>().Refresh(companionDataInstance);
            }

            // Forced keeps priority. The label moves to SomethingEquipped only when nothing was
            // forced and at least one companion is shown.
            if (displayText == DisplayText.NothingEquipped && displayedCompanions.Count > 0)
                displayText = DisplayText.SomethingEquipped;

            noCompanionText.SetActive(displayedCompanions.Count == 0);
            UpdateButtonText(displayText);

            // The reset count equals the number of displayed companions. Zero gives the zero text
            // with the no-resets colour, one gives the single text, and three turns the default
            // multiple text into "3 Resets".
            if (displayedCompanions.Count == 0)
            {
                resetText.SetString(zeroResetText);
                resetBG.color = noResetsColor;
            }
            else if (displayedCompanions.Count == 1)
            {
                resetText.SetString(singleResetText);
                resetBG.color = anyResetsColor;
            }
            else
            {
                resetText.SetString(multipleResetText, displayedCompanions.Count);
                resetBG.color = anyResetsColor;
            }
        }
    }
}
