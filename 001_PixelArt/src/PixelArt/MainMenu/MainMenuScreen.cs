/*
 * Records which main menu screen is shown and logs it, with a static handle to the live menu that
 * Awake sets and OnDestroy clears.
 */
using Hive;
using UnityEngine;

namespace PixelArt.MainMenu
{
    public class MainMenuScreen : SceneScreen
    {
        /// <summary>
        /// Set only while a main menu lives.
        /// </summary>
        public static MainMenuScreen Instance { get; private set; }

        public string CurrentScreen { get; private set; }

        void Awake()
        {
            Instance = this;
        }

        void OnDestroy()
        {
            // Cleared so that a destroyed menu is not reached through Instance.
            Instance = null;
        }

        public void SwitchTo(string name)
        {
            CurrentScreen = name;
            Debug.Log("Main menu shows " + name);
        }
    }
}
