// Stand-in for the Galnefen UI framework's OpenCloseView (a view that animates open and closed).
// No animation runs here: Open activates the object and finishes one frame later, Close starts, waits one
// frame and deactivates the object (unless it was opened again meanwhile).
using System.Threading.Tasks;
using UnityEngine;

namespace Galnefen
{
    /// <summary>
    /// Base view with awaitable Open/Close and hooks when opening finishes and closing starts.
    /// </summary>
    public class OpenCloseView : MonoBehaviour
    {
        private Animator cachedAnimator;

        public bool isOpen { get; private set; }

        public Animator animator => cachedAnimator ??= GetComponent<Animator>() ?? gameObject.AddComponent<Animator>();

        public async Task Open()
        {
            isOpen = true;
            gameObject.SetActive(true);
            await AsyncUtils.WaitOneFrame();
            if (isOpen)
            {
                OnOpenFinish();
            }
        }

        public async Task Close()
        {
            isOpen = false;
            OnCloseStart();
            await AsyncUtils.WaitOneFrame();
            if (!isOpen && this != null)
            {
                gameObject.SetActive(false);
            }
        }

        public virtual void OnOpenFinish()
        {
        }

        public virtual void OnCloseStart()
        {
        }

        protected virtual void OnEnable()
        {
        }

        protected virtual void OnDisable()
        {
        }
    }
}
