/*
 * Tab for one weapon type. It exposes its ToggleButton and weapon type, switches between a normal
 * and a locked label, and reports confirms through onToggled with itself as the argument.
 */
using System;
using BeastBreaker.Data;
using TMPro;
using UnityEngine;
using Galnefen;

namespace BeastBreaker.UI.WeaponSelection
{
    public class WeaponTabView : MonoBehaviour
    {
        public event Action<WeaponTabView> onToggled;

        [SerializeField] TMP_Text normalLabel, lockedLabel;
        [SerializeField] ToggleButton tabToggle;
        [SerializeField] WeaponType weapon;

        public ToggleButton toggle => tabToggle;

        public WeaponType weaponType => weapon;

        void OnEnable()
        {
            toggle.onConfirm += OnConfirm;
        }

        void OnDisable()
        {
            toggle.onConfirm -= OnConfirm;
        }

        /// <summary>
        /// Locking hides the normal label, shows the locked one and makes the toggle
        /// non-interactable, and unlocking reverses all three.
        /// </summary>
        public void SetIsLocked(bool isLocked)
        {
            normalLabel.enabled = !isLocked;
            lockedLabel.enabled = isLocked;
            tabToggle.interactable = !isLocked;
        }

        void OnConfirm()
        {
            onToggled?.Invoke(this);
        }
    }
}
