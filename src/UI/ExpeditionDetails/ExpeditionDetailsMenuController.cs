/*
 * Runs the pre-departure screen for the selected expedition. It refreshes the armor, weapon and
 * companion panels, decides whether the player may depart, lays out the companion lineup and
 * autosaves. Quest settings drive most of this: they can force a weapon type, lock panels, and
 * replace or reorder the lineup. Show subscribes the panel and button events and Hide removes
 * them, so the two calls must be paired. Swap requests, departing and going back are passed on
 * through events.
 */
using BeastBreaker.Characters;
using BeastBreaker.Data;
using BeastBreaker.Dialogue;
using BeastBreaker.Save;
using System;
using System.Linq;
using System.Threading.Tasks;
using UnityEngine;
using UnityEngine.UI;
using Galnefen;

namespace BeastBreaker.UI.ExpeditionDetails
{
    public class ExpeditionDetailsMenuController : MenuView
    {
        public event Action onNavigateBack;
        public event Action onDepart;
        public event Action onSwapArmor;
        public event Action onSwapWeapon;
        public event Action onSwapCompanions;

        private const string CompanionUnlockString = "TravelCompanions";

        [SerializeField] private ToggleButton goBackButton;
        [SerializeField] private ToggleButton departButton;
        [SerializeField] private ToggleButtonGroup buttonGroup;

        [SerializeField] private GameObject noWeaponHint;
        [SerializeField] private GameObject noCompanionHint;
        [SerializeField] private GameObject noArmorHint;

        [SerializeField] private ArmorDetailsPanelView armorDetailsPanelView;
        [SerializeField] private WeaponDetailsPanelView weaponDetailsPanelView;
        [SerializeField] private CompanionsDetailsPanelView companionsDetailsPanelView;

        [Header("Companion Lineup")]
        [SerializeField] private GameObject companionGroup;
        [SerializeField] private RectTransform companionRectTransform;
        [SerializeField] private HorizontalLayoutGroup companionLayout;
        [SerializeField] private PrefabPool companionPool;
        [SerializeField] private Transform skipperTransform;
        [SerializeField] private CharacterSpriteCollection skipSprites;
        [SerializeField] private UnlockController unlockController;

        /// <summary>
        /// Set in Show when a quest forces a weapon type. While it is true, saveWeaponType holds
        /// the player's own choice so that going back can restore it.
        /// </summary>
        private bool isForcingWeaponType;
        private WeaponType saveWeaponType;

        public override async Task Show()
        {
            await base.Show();

            ExpeditionData expeditionData = GlobalGameData.I.selectedExpedition;
            isForcingWeaponType = expeditionData.hasQuest && expeditionData.quest.enableForceWeaponType;
            // The forced type overwrites the stored selection before the panels refresh, so the
            // weapon panel and the validity check below both see it. Only OnGoBackClicked puts the
            // old type back; departing keeps the forced type.
            if(isForcingWeaponType)
            {
                saveWeaponType = GlobalGameData.I.avatarData.equipment.selectedWeapon;
                GlobalGameData.I.avatarData.equipment.selectedWeapon = expeditionData.quest.forceWeaponType;
            }

            // Each panel is locked, which hides its swap button, when the quest forces that slot.
            armorDetailsPanelView.Refresh(expeditionData.quest && expeditionData.quest.forceArmor);

            weaponDetailsPanelView.Refresh(expeditionData.quest && expeditionData.quest.forceWeapons.Length > 0);

            companionsDetailsPanelView.Refresh(expeditionData.quest && expeditionData.quest.forceCompanions.Length > 0);


            armorDetailsPanelView.onSwap += OnSwapArmor;
            weaponDetailsPanelView.onSwap += OnSwapWeapon;
            companionsDetailsPanelView.onSwap += OnSwapCompanions;

            goBackButton.onConfirm += OnGoBackClicked;
            departButton.onConfirm += OnDepartClicked;

            bool isWeaponValid = GlobalGameData.I.avatarData.equipment.IsCurrentWeaponValid();
            bool hasSelectedArmor = GlobalGameData.I.avatarData.equipment.equippedArmorSet != null;
            bool haveRequiredCompanions = GlobalGameData.I.avatarData.selectedCompanions.Count > 0;
            bool canHaveCompanions = GlobalGameData.I.avatarData.companionSlots > 0;

            noCompanionHint.SetActive(false);
            noArmorHint.SetActive(false);
            noWeaponHint.SetActive(false);

            // Only the first failing requirement shows its hint and hides the depart button,
            // checked in the order weapon, armor, companions. For example, with no valid weapon
            // and no armor, only the weapon hint appears. The companion requirement applies only
            // to quests with forceAnyCompanion.
            if (!isWeaponValid)
            {
                departButton.gameObject.SetActive(false);
                noWeaponHint.SetActive(true);
            }
            else if (!hasSelectedArmor)
            {
                departButton.gameObject.SetActive(false);
                noArmorHint.SetActive(true);
            }
            else if (expeditionData.hasQuest && expeditionData.quest.forceAnyCompanion && !haveRequiredCompanions)
            {
                departButton.gameObject.SetActive(false);
                noCompanionHint.SetActive(true);
            }
            else
            {
                departButton.gameObject.SetActive(true);
            }

            companionGroup.SetActive(canHaveCompanions && (!expeditionData.hasQuest || !expeditionData.quest.isFinalBoss));

            skipSprites.assetGroup = AssetManagement.BBAssetGroup.Overworld;
            skipSprites.SetExpression("Default", true, false);

            var presentedCompanions = GlobalGameData.I.avatarData.selectedCompanions;
            bool isFinalBoss = expeditionData.hasQuest && expeditionData.quest.isFinalBoss;


            // The lineup source is chosen in this order: final boss companions, then a quest's
            // forced companions, otherwise the avatar's selection.
            if (expeditionData.hasQuest)
            {
                if (expeditionData.quest.isFinalBoss)
                {
                    presentedCompanions = GlobalGameData.I.avatarData.GetFinalBossCompanions();
                }
                else if (expeditionData.quest.forceCompanions.Length > 0)
                {
                    presentedCompanions = expeditionData.quest.forceCompanions.ToList();
                }
            }

            if (isFinalBoss)
            {
                presentedCompanions.Sort((a, b) => a.heightOrder.CompareTo(b.heightOrder));
                companionLayout.reverseArrangement = true;
            }
            else
            {
                presentedCompanions.Sort((a, b) => b.heightOrder.CompareTo(a.heightOrder));
                companionLayout.reverseArrangement = false;
            }

            // Old lineup views return to the pool before respawning, so each Show builds the
            // lineup from scratch.
            companionPool.DespawnAll();
            foreach (CompanionData companion in presentedCompanions)
            {
                CompanionDataInstance companionDataInstance = new CompanionDataInstance()
                {
                    data = companion,
                    isUpgraded = GlobalGameData.I.avatarData.upgradedCompanions.Contains(companion)
                };

                companionPool.Spawn<CompanionDepartView>().ShowCompanion(companionDataInstance);
            }

            // For the final boss, the skipper becomes the first sibling and the rect's anchors
            // widen by 0.333 of the parent on each side. The x range goes from 0..1 to
            // -0.333..1.333, so the lineup spans 1.666 times the parent's width.
            if (!isFinalBoss)
            {
                skipperTransform.SetAsLastSibling();
                companionRectTransform.anchorMin = new Vector2(0f, 0);
                companionRectTransform.anchorMax = new Vector2(1.0f, 0);
            }
            else
            {
                skipperTransform.SetSiblingIndex(0);
                companionRectTransform.anchorMin = new Vector2(0f - (0.333f), 0);
                companionRectTransform.anchorMax = new Vector2(1.0f + (0.333f), 0);
            }

            // Input is disabled while the autosave is awaited and enabled again once it completes.
            GalnefenInput.I.AddDisableRequest();
            await SaveSystem.I.AutosaveHomeBase();
            GalnefenInput.I.RemoveDisableRequest();

            // The companion unlock runs only after the avatar has a companion slot and is skipped
            // once the controller reports it as shown. It is awaited before focus is registered.
            if (GlobalGameData.I.avatarData.companionSlots > 0 && !unlockController.HasShownUnlock(CompanionUnlockString))
            {
                await unlockController.ResolveUnlock(CompanionUnlockString);
            }

            // Registering focus last means the button group is offered focus only after the save
            // and any unlock have finished.
            ToggleButtonGroup.RegisterPendingFocus(buttonGroup);
        }

        public override async Task Hide()
        {
            // Focus is unregistered before awaiting base.Hide, so the group is not offered focus
            // while the menu hides.
            ToggleButtonGroup.UnregisterPendingFocus(buttonGroup);

            await base.Hide();

            goBackButton.onConfirm -= OnGoBackClicked;
            departButton.onConfirm -= OnDepartClicked;

            armorDetailsPanelView.onSwap -= OnSwapArmor;
            weaponDetailsPanelView.onSwap -= OnSwapWeapon;
            companionsDetailsPanelView.onSwap -= OnSwapCompanions;
        }

        private void Update()
        {
            // Cancel navigates back only while no toggle group has focus.
            if (!ToggleButtonGroup.IsAnythingFocused() && GalnefenInput.I.IsCancelButtonDown())
                OnGoBackClicked();
        }

        private void OnGoBackClicked()
        {
            // Restores the weapon type that Show overwrote and clears the flag, so a later back
            // press does not restore it again.
            if (isForcingWeaponType) {
                GlobalGameData.I.avatarData.equipment.selectedWeapon = saveWeaponType;
                isForcingWeaponType = false;
            }
            onNavigateBack?.Invoke();
        }

        private async void OnDepartClicked()
        {
            ExpeditionData expeditionData = GlobalGameData.I.selectedExpedition;

            // A confirm prompt appears only on a final boss quest with fewer than 9 upgraded
            // companions, and declining returns without departing. With 9 or more, the player
            // departs straight away.
            if (expeditionData.hasQuest && expeditionData.quest.isFinalBoss && GlobalGameData.I.avatarData.upgradedCompanions.Count < 9)
            {
                AlertMenu alert = await BBToolbox.I.GetAlertMenu();
                const string messageText = "Your party is incomplete. Are you sure you want to continue?";
                const string headerText = "Meeting With The Queen";
                bool confirm = await alert.PromptConfirm(headerText, messageText);

                if (!confirm)
                    return;
            }

            // Disabling the component stops Update, so a cancel press after departing no longer
            // triggers back navigation.
            enabled = false;
            onDepart?.Invoke();
        }

        private void OnSwapArmor()
        {
            onSwapArmor?.Invoke();
        }

        private void OnSwapWeapon()
        {
            onSwapWeapon?.Invoke();
            // The dialogue trigger starts without being awaited, after the swap event has been
            // raised.
            AsyncUtils.FireAndForget(() => GlobalGameData.I.dialogueManager.Trigger(DialogueScriptTrigger.EquipWeaponMenuInPrepPhase));
        }

        private void OnSwapCompanions()
        {
            onSwapCompanions?.Invoke();
            AsyncUtils.FireAndForget(() => GlobalGameData.I.dialogueManager.Trigger(DialogueScriptTrigger.EquipCompanionsMenuInPrepPhase));
        }
    }
}
