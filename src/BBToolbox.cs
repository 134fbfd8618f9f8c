using System.Threading.Tasks;
using BeastBreaker.UI;
using UnityEngine;

namespace BeastBreaker
{
    /// <summary>
    /// The scene's toolbox: the scene transitioner and the shared menus, made from their prefabs on
    /// demand.
    /// </summary>
    public class BBToolbox : MonoBehaviour
    {
        public static BBToolbox I { get; private set; }

        public readonly SceneTransitioner sceneTransitioner = new SceneTransitioner();

        [SerializeField] Galnefen.PauseMenuController pauseMenuPrefab;
        [SerializeField] AlertMenu alertMenuPrefab;

        Galnefen.PauseMenuController pauseMenu;
        AlertMenu alertMenu;

        void Awake()
        {
            // The most recent toolbox to awaken replaces any earlier one in I.
            I = this;
        }

        public Task<Galnefen.PauseMenuController> GetPauseMenu()
        {
            pauseMenu = GetInstance(pauseMenu, pauseMenuPrefab);
            return Task.FromResult(pauseMenu);
        }

        public Task<AlertMenu> GetAlertMenu()
        {
            alertMenu = GetInstance(alertMenu, alertMenuPrefab);
            return Task.FromResult(alertMenu);
        }

        T GetInstance<T>(T instance, T prefab) where T : Component
        {
            // Unity's overloaded null check also treats a destroyed instance as null, so a
            // destroyed menu is instantiated again from its prefab.
            if (instance == null)
            {
                instance = Instantiate(prefab);
            }
            // Activated on every request, so a menu that was hidden by deactivating it is shown
            // again when asked for.
            instance.gameObject.SetActive(true);
            return instance;
        }
    }
}
