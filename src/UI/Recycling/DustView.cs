/*
 * Shows a dust amount as plain text.
 */
using UnityEngine;
using TMPro;

namespace BeastBreaker.UI.Recycling
{
    public class DustView : MonoBehaviour
    {
        [SerializeField] TMP_Text text;
        
        public void Refresh(int amount)
        {
            text.text = amount.ToString();
        }
    }
}
