/*
 * Shows an expedition pin, either inside a panel (isPanelPin) or on the map. SetExpedition hides
 * the pin when the expedition is null. A quest that cannot yet depart counts as locked: a panel
 * pin then shows lockedColor, while a map pin is hidden. Pointer events are ignored on panel pins.
 * On map pins they select or deselect the pin and raise the matching Action field. Select does
 * nothing while the pin is locked.
 */
using System;
using BeastBreaker.Data;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace BeastBreaker.UI
{
    [SelectionBase]
    public class MapPinView : MonoBehaviour, IPointerEnterHandler, IPointerExitHandler, IPointerClickHandler
    {
        public ExpeditionData expedition { get; private set; }
        public Action onMouseEnter;
        public Action onMouseLeave;
        public Action onMouseClick;

        public bool isQuest;
        public bool isPanelPin;

        public RectTransform rect;

        public Animator animator;
        public Image[] colorImages;
        public Color defaultColor;
        public Color questColor;
        public Color lockedColor;
        private static readonly int AnimSelected = Animator.StringToHash("Selected");
        private static readonly int AnimIdle = Animator.StringToHash("Idle");
        /// <summary>
        /// True only for a quest expedition whose CanDepartOnExpedition check failed.
        /// </summary>
        private bool isLocked;

        public void SetExpedition(ExpeditionData expedition)
        {
            this.expedition = expedition;
            gameObject.SetActive(expedition != null);
            if (expedition != null)
            {
                // Each new expedition resets the animator to Idle, so a reused pin does not keep a
                // selected look.
                animator.SetTrigger(AnimIdle);

                AvatarData avatarData = GlobalGameData.I.avatarData;
                if (expedition.hasQuest)
                {
                    isLocked = !expedition.CanDepartOnExpedition(avatarData);
                    if (isLocked)
                    {
                        if (isPanelPin)
                        {
                            SetColor(lockedColor);
                        }
                        else
                        {
                            gameObject.SetActive(false);
                        }
                    }
                    else
                    {
                        SetColor(questColor);
                    }
                }
                else
                {
                    isLocked = false;
                    SetColor(defaultColor);
                }
            }
        }

        /// <summary>
        /// Map pins keep their own colors, because this returns early unless the pin is a panel
        /// pin. For example, a non-quest map pin passes defaultColor here and nothing changes.
        /// </summary>
        private void SetColor(Color color)
        {
            if (!isPanelPin)
            {
                return;
            }

            foreach (Image image in colorImages)
            {
                image.color = color;
            }
        }

        public void Select()
        {
            // A locked pin cannot be selected, but Deselect still works on it.
            if (isLocked)
            {
                return;
            }
            animator.SetTrigger(AnimSelected);
        }

        public void Deselect()
        {
            animator.SetTrigger(AnimIdle);
        }

        public void OnPointerEnter(PointerEventData eventData)
        {
            // A panel pin is driven by its owning panel calling Select and Deselect, not by the
            // pointer.
            if (isPanelPin)
            {
                return;
            }
            Select();
            onMouseEnter?.Invoke();
        }

        public void OnPointerExit(PointerEventData eventData)
        {
            if (isPanelPin)
            {
                return;
            }
            Deselect();
            onMouseLeave?.Invoke();
        }

        public void OnPointerClick(PointerEventData eventData)
        {
            if (isPanelPin)
            {
                return;
            }
            onMouseClick?.Invoke();
        }
    }
}
