/*
 * Shows one expedition as a list entry: its title, a small pin, and one of three bodies. The body
 * is a renown warning, a clue list, or a description with spark rewards. Initialize stores the
 * expedition, its spark list and an optional map pin, and Refresh must come after it because it
 * reads those fields. Selecting the button, hovering it, or clicking the linked map pin highlights
 * the pins. Confirming raises onChooseExpedition only when Refresh left the entry unlocked.
 */
using System;
using System.Collections.Generic;
using BeastBreaker.Data;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Galnefen;
using Galnefen.Attributes;
using Galnefen.Localization;

namespace BeastBreaker.UI
{
    public class ExpeditionPanelView : MonoBehaviour, IPointerEnterHandler, IPointerExitHandler
    {
        public Action<ExpeditionData> onChooseExpedition;

        [SerializeField] private ToggleButton button;

        [Header("General")]
        [SerializeField, Cached(CacheMode.GetComponentInChildren)] private TextView titleText;

        [SerializeField, Cached(CacheMode.GetComponentInChildren)] private TextView descriptionText;

        /// <summary>
        /// The pin drawn inside this panel, as opposed to mapPin, the separate pin on the map.
        /// </summary>
        [SerializeField] private MapPinView pinView;

        [SerializeField] private ScrollToSelected autoScroller;

        [Header("Renown")]
        [SerializeField] private GameObject renownContainer;
        [SerializeField] private TextView notEnoughRenownText;

        [Header("Clues")]
        [SerializeField] private GameObject clueContainer;
        [SerializeField] private PrefabPool cluePool;

        [Header("Rewards")]
        [SerializeField] private GameObject rewardContainer;
        [SerializeField] private PrefabPool moteRewardPool;

        /// <summary>
        /// May be null; every use goes through ?. for that reason.
        /// </summary>
        private MapPinView mapPin;
        private ExpeditionData expedition;
        private List<SparkData> moteData;
        /// <summary>
        /// Set by each Refresh branch and read by OnClick to block choosing a locked expedition.
        /// </summary>
        private bool isLocked;

        private void OnEnable()
        {
            // Subscribed only while enabled, so a disabled panel ignores confirm and selection
            // events.
            button.onConfirm += OnClick;
            button.onSelect += OnSelect;
            button.onDeselect += OnDeselect;
        }

        private void OnDisable()
        {
            button.onConfirm -= OnClick;
            button.onSelect -= OnSelect;
            button.onDeselect -= OnDeselect;
        }

        public void Initialize(ExpeditionData expedition, List<SparkData> moteData, MapPinView pin)
        {
            this.expedition = expedition;
            this.moteData = moteData;

            mapPin = pin;
            if (mapPin != null)
            {
                // Plain assignment replaces any earlier click handler on that pin, so only the
                // most recently initialized panel reacts to it.
                mapPin.onMouseClick = OnPointerEnterMapPin;
            }
        }

        public async void Refresh()
        {
            // All three containers start hidden so that only the branch taken below turns one back
            // on.
            renownContainer.SetActive(false);
            clueContainer.SetActive(false);
            rewardContainer.SetActive(false);

            titleText.SetString(expedition.displayName);
            pinView.SetExpedition(expedition);

            // The renown check comes first, so an expedition without enough renown is locked
            // whatever its clues are. Its description is hidden and the required renown fills the
            // warning text.
            if (!expedition.HasEnoughRenown(GlobalGameData.I.avatarData))
            {
                renownContainer.SetActive(true);
                notEnoughRenownText.SetArguments(expedition.quest.renownRequired);
                descriptionText.gameObject.SetActive(false);
                isLocked = true;
            }
            else if (expedition.hasQuest && expedition.quest.hasClues)
            {
                // Reached only with enough renown and a quest that has clues. The pool is cleared
                // first so repeated refreshes do not stack views. Three clues spawn views for
                // indexes 0, 1 and 2.
                clueContainer.SetActive(true);
                cluePool.DespawnAll();
                for (int i = 0; i < expedition.quest.clues.count; i++)
                {
                    ClueView cv = cluePool.Spawn<ClueView>();
                    cv.SetClue(expedition, i);
                }

                descriptionText.gameObject.SetActive(true);
                // Until enough clues are found, the locked description is shown and isLocked stays
                // true. Both follow the same HasFoundEnoughClues result.
                descriptionText.SetString(expedition.HasFoundEnoughClues() ? expedition.description : expedition.quest.clues.descriptionLocked);
                isLocked = !expedition.HasFoundEnoughClues();
            }
            else
            {
                descriptionText.gameObject.SetActive(true);
                descriptionText.SetString(expedition.description);
                isLocked = false;

                // Spark rewards are listed only for expeditions without a quest, one pooled
                // SparkView for each entry in the list given to Initialize.
                if (!expedition.hasQuest)
                {
                    rewardContainer.SetActive(true);

                    moteRewardPool.DespawnAll();
                    foreach (SparkData data in moteData)
                    {
                        SparkView sv = moteRewardPool.Spawn<SparkView>();
                        sv.SetSpark(data);
                    }
                }
            }
        }


        #region Highlight

        /// <summary>
        /// Unlike pointer hover, a highlight also fires the button animator's "Selected" trigger,
        /// and it moves both pins.
        /// </summary>
        private void Highlight()
        {
            button.animator.SetTrigger("Selected");
            pinView.Select();
            mapPin?.Select();
        }

        private void Unhighlight()
        {
            button.animator.SetTrigger("Normal");
            pinView.Deselect();
            mapPin?.Deselect();
        }

        private void OnSelect()
        {
            Highlight();
        }

        private void OnDeselect()
        {
            Unhighlight();
        }

        private void OnClick()
        {
            // A locked entry swallows the confirm, so no listener hears about it.
            if (isLocked)
            {
                return;
            }
            onChooseExpedition?.Invoke(expedition);
        }

        /// <summary>
        /// Hovering moves only the pins and leaves the button's own animation and selection alone.
        /// </summary>
        public void OnPointerEnter(PointerEventData eventData)
        {
            pinView.Select();
            mapPin?.Select();
        }

        public void OnPointerExit(PointerEventData eventData)
        {
            pinView.Deselect();
            mapPin?.Deselect();
        }

        /// <summary>
        /// Wired as the map pin's click handler in Initialize. It highlights this entry and scrolls
        /// the list so the entry is in view.
        /// </summary>
        private void OnPointerEnterMapPin()
        {
            Highlight();
            autoScroller.ScrollTo(transform as RectTransform);
        }

        private void OnPointerExitMapPin()
        {
            Unhighlight();
        }


        #endregion
    }
}
