/*
 * Records completed quests and turns the rest into expeditions on the shared avatar data.
 * SetupNewQuests loads the quest assets labelled "QuestData" and passes each uncompleted one to
 * AddQuestExpedition, which skips quests already on the board, so repeated calls add no
 * duplicates. GlobalGameData.I must be set before either runs.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using UnityEngine;
using UnityEngine.AddressableAssets;

namespace BeastBreaker.Data
{
    /// <summary>
    /// The completed quests, and the quest expeditions offered to the player.
    /// </summary>
    [Serializable]
    public class QuestManager
    {
        public List<QuestData> allCompletedQuests = new List<QuestData>();

        public bool didWinGame => allCompletedQuests.Any(q => q.isFinalBoss);

        /// <summary>
        /// Offers each quest that is neither completed nor offered.
        /// </summary>
        public async Task SetupNewQuests()
        {
            var quests = await Addressables.LoadAssetsAsync<QuestData>("QuestData", null).Task;
            // Ordering by asset name fixes the order quests are added, whatever order the load
            // returns them in.
            foreach (QuestData quest in quests.OrderBy(q => q.name))
            {
                if (!allCompletedQuests.Contains(quest))
                {
                    AddQuestExpedition(quest);
                }
            }
        }

        public void AddQuestExpedition(QuestData quest)
        {
            AvatarData avatarData = GlobalGameData.I.avatarData;
            if (avatarData.availableExpeditions.Any(e => e.quest == quest))
            {
                return;
            }

            // Quest expeditions get pin -1 and a new beast at the quest's level; a quest with no
            // beast gets none.
            avatarData.availableExpeditions.Add(new ExpeditionData
            {
                quest = quest,
                biome = quest.biome,
                beast = quest.beast != null ? new BeastData(quest.beast, quest.beastLevel) : null,
                pinIndex = -1,
                locationName = quest.displayName,
                description = quest.description,
            });
            Debug.Log($"Added quest expedition: {quest.name}");
        }
    }
}
