/*
 * Base menu whose Show and Hide just switch the GameObject on or off. Subclasses may override
 * both.
 */
using System.Threading.Tasks;
using UnityEngine;

namespace BeastBreaker.UI
{
    public abstract class MenuView : MonoBehaviour
    {
        public virtual async Task Show()
        {
            gameObject.SetActive(true);
        }

        public virtual async Task Hide()
        {
            gameObject.SetActive(false);
        }
    }
}
