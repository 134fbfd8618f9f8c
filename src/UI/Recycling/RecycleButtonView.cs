/*
 * Button for creating a spark from dust or destroying one for dust, with the mode chosen in the
 * inspector. Refresh sets whether the button is interactable and sets the cost or gain text from
 * the selected spark and current counts. Confirming the button raises onClicked.
 */
using System;
using BeastBreaker.Data;
using UnityEngine;
using Galnefen;
using TMPro;

namespace BeastBreaker.UI.Recycling
{
    public class RecycleButtonView : MonoBehaviour
    {
        public enum Type
        {
            Create, Destroy
        }
        
        /// <summary>
        /// Set in the inspector; the Type values outside Create and Destroy throw in Refresh.
        /// </summary>
        [SerializeField] Type type;
        [SerializeField] ToggleButton button;
        [SerializeField] TMP_Text valueText;

        public event Action onClicked;

        void OnEnable()
        {
            button.onConfirm += OnClicked;
        }

        void OnDisable()
        {
            button.onConfirm -= OnClicked;
        }
        
        /// <summary>
        /// For example, with dustToCreate 30 and 20 dust, Create is not interactable and shows
        /// "-30".
        /// </summary>
        public void Refresh(SparkData sparkData, int sparkCount, int dustCount)
        {
            switch (type)
            {
                case Type.Create:
                    // Creating needs at least dustToCreate dust, which it spends; with no spark
                    // selected the button is off and shows "?".
                    button.interactable = sparkData != null && dustCount >= sparkData.dustToCreate;
                    valueText.text = sparkData != null ? $"-{sparkData.dustToCreate}" : "?";
                    break;
                
                case Type.Destroy:
                    // Destroying needs at least one owned spark of the selected kind, and the text
                    // shows the dust it gives back.
                    button.interactable = sparkData != null && sparkCount > 0;
                    valueText.text = sparkData != null ? $"+{sparkData.dustOnDestroy}" : "?";
                    break;
                
                default:
                    throw new NotImplementedException();
            }
        }

        void OnClicked()
        {
            onClicked?.Invoke();
        }
    }
}
