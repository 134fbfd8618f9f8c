// Stand-in for the Galnefen UI framework's ToggleButton (a selectable, confirmable button that may toggle).
// Stub-only host API (what input would do; both do nothing unless the object is active in the hierarchy):
//   public void Press()              - a submit/click: if interactable and usable, raises onConfirm and,
//                                      for a toggle (isToggle), flips isOn. Turning isOn on (by code too)
//                                      confirms the button once, as selecting a tab opens it.
//   public void Hover(bool entered)  - pointer enter/exit: selects/deselects this button; with a group, enter
//                                      focuses the group on it, and exit deselects only if the group is not
//                                      focused (a focused group keeps its selection). The pointer interfaces
//                                      call Hover too.
//   public bool isToggle             - whether Press flips isOn (set where the scene would). Toggles of one group
//                                      are exclusive, as with Unity's ToggleGroup: Press turns such a toggle on, and
//                                      turning one on turns the group's others off.
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;

namespace Galnefen
{
    /// <summary>
    /// A button that can be confirmed, selected and (optionally) toggled.
    /// </summary>
    public class ToggleButton : MonoBehaviour, IPointerEnterHandler, IPointerExitHandler
    {
        public Action onConfirm;
        public Action onSelect;
        public Action onDeselect;
        public Action<bool> onToggle;

        public bool interactable = true;
        public bool isUsable = true;
        public bool isToggle;

        private bool on;
        private ToggleButtonGroup assignedGroup;
        private Animator cachedAnimator;

        public bool isOn
        {
            get => on;
            set
            {
                if (on == value)
                {
                    return;
                }
                on = value;
                foreach (ToggleButton other in value && group != null ? group.Toggles() : new List<ToggleButton>())
                {
                    other.isOn = other == this;
                }
                onToggle?.Invoke(value);
                if (value)
                {
                    onConfirm?.Invoke();
                }
            }
        }

        /// <summary>
        /// The group set by code, else the nearest group above in the hierarchy.
        /// </summary>
        public ToggleButtonGroup group
        {
            get => assignedGroup != null ? assignedGroup : GetComponentInParent<ToggleButtonGroup>();
            set
            {
                if (assignedGroup != null)
                {
                    assignedGroup.members.Remove(this);
                }
                assignedGroup = value;
                if (value != null)
                {
                    value.members.Add(this);
                }
            }
        }

        public Animator animator => cachedAnimator ??= GetComponent<Animator>() ?? gameObject.AddComponent<Animator>();

        public void Press()
        {
            if (!gameObject.activeInHierarchy || !interactable || !isUsable)
            {
                return;
            }
            if (isToggle && !isOn)
            {
                isOn = true;
                return;
            }
            onConfirm?.Invoke();
            if (isToggle)
            {
                isOn = group != null;
            }
        }

        public void Hover(bool entered)
        {
            if (!gameObject.activeInHierarchy || (entered && !interactable))
            {
                return;
            }
            ToggleButtonGroup g = group;
            if (g != null)
            {
                if (entered)
                {
                    g.Focus(this);
                }
                else if (g.selectedToggle == this && !g.isFocused)
                {
                    g.Select(null);
                }
            }
            else if (entered)
            {
                onSelect?.Invoke();
            }
            else
            {
                onDeselect?.Invoke();
            }
        }

        public void OnPointerEnter(PointerEventData eventData) => Hover(true);
        public void OnPointerExit(PointerEventData eventData) => Hover(false);
    }
}
