// Stand-in for the Galnefen UI framework's ToggleButtonGroup: focus and selection among ToggleButtons.
// One group holds focus at a time. Pending focus requests stay registered until unregistered; at the
// start of each frame (PlayerLoop.frameEnded), if no group holds focus, the live request with the
// highest priority (latest on ties) whose group has an interactable button takes focus.
// A cancel press (GalnefenInput.PressCancel) makes the focused group drop focus for that frame, so the
// view's own cancel handling runs.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Galnefen
{
    /// <summary>
    /// Focus and selection among the ToggleButtons of one group.
    /// </summary>
    public class ToggleButtonGroup : MonoBehaviour
    {
        private class Request
        {
            public ToggleButtonGroup group;
            public int priority;
            public int focusIndex;
        }

        private static readonly List<Request> pending = new List<Request>();
        private static ToggleButtonGroup focused;

        /// <summary>
        /// Buttons whose group was set by code (they may sit anywhere in the hierarchy).
        /// </summary>
        [NonSerialized] internal readonly List<ToggleButton> members = new List<ToggleButton>();
        private Transform sortRoot;
        private int index;

        [field: NonSerialized] public ToggleButton selectedToggle { get; private set; }
        public bool isFocused => focused == this;
        public bool anyOptionsAvailable => Toggles().Exists(t => t.interactable);

        public static ToggleButtonGroup GetFocusedGroup() => focused != null ? focused : null;

        public static bool IsAnythingFocused(string layer = null) => GetFocusedGroup() != null;

        public static void LoseFocusAll(string layer = null)
        {
            if (GetFocusedGroup() != null)
            {
                focused.LoseFocus();
            }
        }

        public static void RegisterPendingFocus(ToggleButtonGroup group, int priority = 0, int focusIndex = 0)
        {
            UnregisterPendingFocus(group);
            pending.Add(new Request { group = group, priority = priority, focusIndex = focusIndex });
            PlayerLoop.frameEnded -= ResolvePending;
            PlayerLoop.frameEnded += ResolvePending;
        }

        public static void UnregisterPendingFocus(ToggleButtonGroup group)
        {
            pending.RemoveAll(r => r.group == group);
        }

        private static void ResolvePending()
        {
            pending.RemoveAll(r => r.group == null);
            if (GetFocusedGroup() != null)
            {
                return;
            }
            Request best = null;
            foreach (Request r in pending)
            {
                if (r.group.isActiveAndEnabled && r.group.anyOptionsAvailable && (best == null || r.priority >= best.priority))
                {
                    best = r;
                }
            }
            if (best != null)
            {
                best.group.index = best.focusIndex;
                best.group.Focus();
            }
        }

        internal static void HandleCancel()
        {
            LoseFocusAll();
        }

        /// <summary>
        /// Takes focus and selects the toggle given, else the remembered one.
        /// </summary>
        public void Focus(ToggleButton toggle = null)
        {
            if (GetFocusedGroup() != null && focused != this)
            {
                focused.LoseFocus();
            }
            focused = this;
            if (toggle == null)
            {
                List<ToggleButton> toggles = Toggles();
                if (toggles.Count > 0)
                {
                    toggle = toggles[Mathf.Clamp(index, 0, toggles.Count - 1)];
                }
            }
            Select(toggle);
        }

        public void LoseFocus(bool clear = false)
        {
            if (focused == this)
            {
                focused = null;
            }
            Select(null);
            if (clear)
            {
                index = 0;
            }
        }

        public void ResetIndex()
        {
            index = 0;
        }

        public void BuildGridMap(bool wrap)
        {
            Toggles();
        }

        /// <summary>
        /// Collects the group's active buttons under root (default: this object) in hierarchy
        /// order.
        /// </summary>
        public List<ToggleButton> BuildSortedToggleList(RectTransform root = null)
        {
            sortRoot = root;
            return Toggles();
        }

        internal void Select(ToggleButton toggle)
        {
            if (selectedToggle == toggle)
            {
                return;
            }
            ToggleButton old = selectedToggle;
            selectedToggle = toggle;
            if (toggle != null)
            {
                int i = Toggles().IndexOf(toggle);
                if (i >= 0)
                {
                    index = i;
                }
            }
            if (old != null)
            {
                old.onDeselect?.Invoke();
            }
            if (toggle != null)
            {
                toggle.onSelect?.Invoke();
            }
        }

        internal List<ToggleButton> Toggles()
        {
            Transform root = sortRoot != null ? sortRoot : transform;
            List<ToggleButton> list = new List<ToggleButton>();
            foreach (ToggleButton t in root.GetComponentsInChildren<ToggleButton>())
            {
                if (t.group == this)
                {
                    list.Add(t);
                }
            }
            members.RemoveAll(t => t == null);
            foreach (ToggleButton t in members)
            {
                if (t.gameObject.activeInHierarchy && t.group == this && !list.Contains(t))
                {
                    list.Add(t);
                }
            }
            return list;
        }

        private void OnDisable()
        {
            LoseFocus();
        }
    }
}
