using System.Threading.Tasks;
using BeastBreaker.Data;
using BeastBreaker.Dialogue;
using UnityEngine.AddressableAssets;

namespace BeastBreaker
{
    /// <summary>
    /// The running game's state: the avatar, quests, dialogue and the chosen expedition.
    /// </summary>
    public class GlobalGameData
    {
        public static GlobalGameData I { get; set; }

        /// <summary>
        /// False once torn down (or before a game is started).
        /// </summary>
        public static bool isValid => I != null;

        public AvatarData avatarData;
        public QuestManager questManager = new QuestManager();
        public DialogueManager dialogueManager;
        public ExpeditionData selectedExpedition;

        /// <summary>
        /// Starts a new game from the content asset "NewGame" (an AvatarData).
        /// </summary>
        public static async Task<GlobalGameData> StartNewGame()
        {
            AvatarData avatarData = await Addressables.LoadAssetAsync<AvatarData>("NewGame").Task;
            I = new GlobalGameData
            {
                avatarData = avatarData,
                dialogueManager = new DialogueManager(),
            };
            return I;
        }
    }
}
