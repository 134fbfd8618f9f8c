/*
 * Routes the home base between its menus. Awake collects every menu into allMenus.
 * NavigateToMenu<T> hides each menu that is not a T and shows each one that is, then waits for all
 * of them together. OnEnable connects events from the view and each menu to these navigation
 * methods. Together they form a flow from the rooms to the expedition list, then expedition
 * details, then companion, weapon or armor selection and back again. Departing hands the selected
 * expedition to a scene transition. Choices are stored on GlobalGameData.I, in selectedExpedition
 * and the avatar's selected companions. OpenPauseMenu hides every menu while the pause menu is
 * resolved.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using BeastBreaker.UI.Crafting;
using BeastBreaker.UI.ExpeditionDetails;
using BeastBreaker.UI.WeaponSelection;
using BeastBreaker.Data;
using BeastBreaker.Dialogue;
using BeastBreaker.UI.Recycling;
using BeastBreaker.Beasts;
using UnityEngine;

namespace BeastBreaker.UI
{
    public class HomeBaseMenuController : MonoBehaviour
    {
        [SerializeField] private HomeBaseMenuView view;
        public HomeBaseRoomsMenuController roomsMenu;
        [SerializeField] private ExpeditionMenuView expeditionMenu;
        [SerializeField] private CompanionSelectMenuController companionSelectMenu;
        [SerializeField] private WeaponSelectMenuController weaponSelectMenuController;
        [SerializeField] private ArmorSelectMenuController armorSelectMenuController;
        [SerializeField] private ExpeditionDetailsMenuController expeditionDetailsMenuController;
        [SerializeField] private CraftingMenuController craftingMenuController;
        [SerializeField] private RecyclingMenuController recyclingMenuController;
        [SerializeField] private UpgradeMenuController upgradeMenuController;

        /// <summary>
        /// Filled in Awake, which Unity runs before OnEnable, so any navigation raised after the
        /// events are connected finds the array set.
        /// </summary>
        private MenuView[] allMenus;
        /// <summary>
        /// True while OnExpeditionChosen awaits its dialogue, so a second choice made during that
        /// wait is ignored.
        /// </summary>
        private bool isChoosingExpedition;
        /// <summary>
        /// True from the start of OpenPauseMenu until the pause resolves, so repeated requests
        /// cannot open a second pause.
        /// </summary>
        private bool isPausing;

        private void Awake()
        {
            allMenus = new MenuView[]
            {
                roomsMenu,
                expeditionMenu,
                companionSelectMenu,
                weaponSelectMenuController,
                armorSelectMenuController,
                expeditionDetailsMenuController,
                craftingMenuController,
                recyclingMenuController,
                upgradeMenuController
            };
        }

        public async Task ShowHearth()
        {
            // Goes to the hearth and plays its entry dialogue before the room's buttons appear.
            await roomsMenu.rooms.NavigateToLocation(HomeBaseRoom.Hearth, true);
        }

        public void ShowTabs()
        {
            NavigateToHomeBaseMenu();
        }

        private void OnEnable()
        {
            view.onNavigateToExpeditions += NavigateToExpeditionMenu;
            view.onNavigateToCrafting += NavigateToCraftingMenu;
            view.onNavigateToRecycling += NavigateToRecyclingMenu;
            view.onNavigateToUpgrading += NavigateToUpgradingMenu;

            craftingMenuController.onNavigateBack += NavigateToHomeBaseMenu;
            recyclingMenuController.onNavigateBack += NavigateToHomeBaseMenu;
            upgradeMenuController.onNavigateBack += NavigateToHomeBaseMenu;

            expeditionMenu.onNavigateBack += NavigateToHomeBaseMenu;
            expeditionMenu.onChooseExpedition += OnExpeditionChosen;

            companionSelectMenu.onConfirmCompanions += OnCompanionsConfirmed;

            weaponSelectMenuController.onNavigateBack += NavigateToExpeditionDetailsMenu;
            armorSelectMenuController.onNavigateBack += NavigateToExpeditionDetailsMenu;

            expeditionDetailsMenuController.onNavigateBack += NavigateToExpeditionMenu;
            expeditionDetailsMenuController.onDepart += TransitionToExpedition;
            expeditionDetailsMenuController.onSwapArmor += NavigateToArmorSelectMenu;
            expeditionDetailsMenuController.onSwapWeapon += NavigateToWeaponSelectMenu;
            expeditionDetailsMenuController.onSwapCompanions += NavigateToCompanionSelectMenu;

            roomsMenu.onOpenPauseMenu += OpenPauseMenu;
        }

        /// <summary>
        /// Mirrors OnEnable one for one so a disabled controller leaves no handlers on the menus.
        /// </summary>
        private void OnDisable()
        {
            view.onNavigateToExpeditions -= NavigateToExpeditionMenu;
            view.onNavigateToCrafting -= NavigateToCraftingMenu;
            view.onNavigateToRecycling -= NavigateToRecyclingMenu;
            view.onNavigateToUpgrading -= NavigateToUpgradingMenu;

            craftingMenuController.onNavigateBack -= NavigateToHomeBaseMenu;
            recyclingMenuController.onNavigateBack -= NavigateToHomeBaseMenu;
            upgradeMenuController.onNavigateBack -= NavigateToHomeBaseMenu;

            expeditionMenu.onNavigateBack -= NavigateToHomeBaseMenu;
            expeditionMenu.onChooseExpedition -= OnExpeditionChosen;

            companionSelectMenu.onConfirmCompanions -= OnCompanionsConfirmed;

            weaponSelectMenuController.onNavigateBack -= NavigateToExpeditionDetailsMenu;
            armorSelectMenuController.onNavigateBack -= NavigateToExpeditionDetailsMenu;

            expeditionDetailsMenuController.onNavigateBack -= NavigateToExpeditionMenu;
            expeditionDetailsMenuController.onDepart -= TransitionToExpedition;
            expeditionDetailsMenuController.onSwapArmor -= NavigateToArmorSelectMenu;
            expeditionDetailsMenuController.onSwapWeapon -= NavigateToWeaponSelectMenu;
            expeditionDetailsMenuController.onSwapCompanions -= NavigateToCompanionSelectMenu;

            roomsMenu.onOpenPauseMenu -= OpenPauseMenu;
        }

        /// <summary>
        /// Being async void, callers return at once and do not wait for the transition. A type test
        /// matches subclasses too. For example, NavigateToMenu&lt;CraftingMenuController&gt;()
        /// starts Hide on the other eight menus and Show on the crafting menu.
        /// </summary>
        private async void NavigateToMenu<T>() where T : MenuView
        {
            List<Task> transitionTasks = new List<Task>();
            foreach (MenuView menu in allMenus)
            {
                if (menu is not T)
                {
                    transitionTasks.Add(menu.Hide());
                }
            }
            // All hides are started before any show. With the base MenuView, which only toggles
            // the GameObject, the target is therefore the last one switched on.
            foreach (MenuView menu in allMenus)
            {
                if (menu is T)
                {
                    transitionTasks.Add(menu.Show());
                }
            }
            await Task.WhenAll(transitionTasks);
        }

        public void NavigateToHomeBaseMenu()
        {
            NavigateToMenu<HomeBaseRoomsMenuController>();
        }

        public void NavigateToCompanionSelectMenu()
        {
            NavigateToMenu<CompanionSelectMenuController>();
        }

        public void NavigateToWeaponSelectMenu()
        {
            NavigateToMenu<WeaponSelectMenuController>();
        }

        public void NavigateToArmorSelectMenu()
        {
            NavigateToMenu<ArmorSelectMenuController>();
        }

        public void NavigateToExpeditionDetailsMenu()
        {
            NavigateToMenu<ExpeditionDetailsMenuController>();
        }

        public void NavigateToCraftingMenu()
        {
            NavigateToMenu<CraftingMenuController>();
        }

        public void NavigateToRecyclingMenu()
        {
            NavigateToMenu<RecyclingMenuController>();
        }

        public void NavigateToUpgradingMenu()
        {
            NavigateToMenu<UpgradeMenuController>();
        }

        public async void NavigateToExpeditionMenu()
        {
            // The previous selection is cleared, and the menu change waits until the
            // Home_Expeditions dialogue has finished.
            GlobalGameData.I.selectedExpedition = null;
            await GlobalGameData.I.dialogueManager.Trigger(DialogueScriptTrigger.Home_Expeditions);
            NavigateToMenu<ExpeditionMenuView>();
        }

        private async void OnExpeditionChosen(ExpeditionData expedition)
        {
            if (isChoosingExpedition)
            {
                return;
            }
            try
            {
                isChoosingExpedition = true;
                GlobalGameData.I.selectedExpedition = expedition;
                await GlobalGameData.I.dialogueManager.Trigger(DialogueScriptTrigger.Expedition_Selected);
                // This returns as soon as the async-void navigation starts, so the finally block
                // below clears the guard once that switch has begun, not after it ends.
                NavigateToExpeditionDetailsMenu();
            }
            finally
            {
                isChoosingExpedition = false;
            }
        }

        private void OnCompanionsConfirmed(CompanionData[] companions)
        {
            // The incoming array replaces the earlier selection rather than adding to it.
            GlobalGameData.I.avatarData.selectedCompanions.Clear();
            GlobalGameData.I.avatarData.selectedCompanions.AddRange(companions);
            NavigateToExpeditionDetailsMenu();
        }

        private async void TransitionToExpedition()
        {
            await GlobalGameData.I.dialogueManager.Trigger(DialogueScriptTrigger.Departure);
            Debug.Log("Departing on expedition");
            ExpeditionData expedition = GlobalGameData.I.selectedExpedition;
            // Tracking is skipped when either the biome or the quest asks for it, and the quest
            // test runs only when a quest exists. In that case a TrackingData is built from the
            // beast's identity and level, with three empty consumable slots and no stats, and the
            // game goes straight to the Overworld scene. Otherwise it goes to the Tracking scene
            // with just the expedition.
            if (expedition.biome.skipTracking || (expedition.quest != null && expedition.quest.skipTracking))
            {
                BeastStats stats = new BeastStats(expedition.beast.identity, expedition.beast.level);
                TrackingData trackingData = new TrackingData
                {
                    beastIdentity = expedition.beast.identity,
                    beastStats = stats,
                    essenceData = null,
                    consumables = new ConsumableData[3],
                    didPlayerStartFight = false,
                    stats = new StatData[0],
                };
                BBToolbox.I.sceneTransitioner.TransitionToScene(SceneID.Overworld, expedition, trackingData);
            }
            else
            {
                BBToolbox.I.sceneTransitioner.TransitionToScene(SceneID.Tracking, expedition);
            }
        }

        public async void OpenPauseMenu()
        {
            // Pausing is refused while any dialogue is playing.
            if (GlobalGameData.I.dialogueManager.currentlyPlayingId != null)
            {
                return;
            }
            // This covers both a pause menu that is already open and one this method is still
            // getting ready.
            if (Galnefen.PauseMenuController.isActive || isPausing)
            {
                return;
            }
            isPausing = true;

            List<Task> animTasks = new List<Task>();
            // Every menu is hidden before the pause menu appears; the rooms menu returns once the
            // pause ends, whether the player resumes or quits.
            foreach (MenuView menu in allMenus)
            {
                animTasks.Add(menu.Hide());
            }
            await Task.WhenAll(animTasks);
            Galnefen.PauseMenuController pauseMenuController = await BBToolbox.I.GetPauseMenu();
            // Warnings on quit are turned off and the abandon button is hidden before the pause
            // begins.
            pauseMenuController.warnOnQuit = false;
            pauseMenuController.GetComponent<BBPauseMenuController>().ToggleAbandonButton(false);
            // Execution stays here until the player leaves the pause menu.
            await pauseMenuController.ResolvePause(true);
            NavigateToHomeBaseMenu();

            // Cleared only after the rooms menu has been asked to return, so a new pause request
            // is refused until then.
            isPausing = false;
        }
    }
}
