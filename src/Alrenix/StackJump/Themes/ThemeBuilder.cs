using Alrenix.Framework.Events;
using Alrenix.Module.Character;
using Alrenix.StackJump.Gameplay;
using UnityEngine;

namespace Alrenix.StackJump.Themes
{
    /// <summary>
    /// Builds the theme of a character category (themes[CategoryInt]; "{X}" in sound names is its
    /// number, counted from 1) and puts the character's model in play as the player at playerSpawn.
    /// </summary>
    public class ThemeBuilder : MonoBehaviour
    {
        public static ThemeBuilder instance;

        public Theme[] themes;
        public Transform playerSpawn;

        public CharacterItem currentChar { get; private set; }

        int theme = -1;
        GameObject environment;

        void Awake()
        {
            instance = this;
        }

        void Start()
        {
            // Each run starts with a fresh player: the chosen character, or a new random one.
            GameEventManager.Instance.Subscribe("OnGameEnd", (sender, args) => handleTheme(false, true));
        }

        void Update()
        {
            // The character screen removes the player; once it is closed the chosen one comes back.
            if (Player.Instance == null && !CharacterSelect.instance.isOn)
            {
                handleTheme(false, true);
            }
        }

        public static string ThemeString(string pattern)
        {
            return pattern.Replace("{X}", (instance.theme + 1).ToString());
        }

        public int getTheme()
        {
            return theme;
        }

        public Theme getActiveTheme()
        {
            return themes[theme];
        }

        /// <summary>
        /// Shows the theme of c's category (force: even when it is the current one) and, withPlayer,
        /// puts c in play unless the character screen is open. Without c it takes the selected
        /// character, or a random unlocked one when there is none.
        /// </summary>
        public void handleTheme(bool force, bool withPlayer, CharacterItem c = null)
        {
            if (c == null)
            {
                c = CharacterSelect.instance.GetSelectedCharacter() ?? CharacterSelect.instance.GetRandomCharacter();
            }
            if (force || c.CategoryInt != theme)
            {
                BuildTheme(c.CategoryInt);
            }
            if (withPlayer && !CharacterSelect.instance.isOn)
            {
                setCharacter(c);
            }
        }

        public void setCharacter(CharacterItem c)
        {
            if (c.CategoryInt != theme)
            {
                BuildTheme(c.CategoryInt);
            }
            if (Player.Instance != null)
            {
                Destroy(Player.Instance.gameObject);
            }
            currentChar = c;
            Instantiate(c.Model, playerSpawn.position, playerSpawn.rotation);
        }

        void BuildTheme(int category)
        {
            theme = category;
            if (environment != null)
            {
                Destroy(environment);
            }
            environment = Instantiate(themes[category].environment);
        }
    }
}
