/*
 * Shows or hides a room's particle object by activating or deactivating its GameObject.
 */
using UnityEngine;

namespace BeastBreaker.UI
{
    public class RoomParticlesView : MonoBehaviour
    {
        public void Show()
        {
            gameObject.SetActive(true);
        }

        public void Hide()
        {
            gameObject.SetActive(false);
        }
    }
}
