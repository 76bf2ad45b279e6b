using Alrenix.Framework.Menu;
using Alrenix.StackJump.Gameplay;
using Alrenix.StackJump.LevelManager;
using UnityEngine;
using UnityEngine.UI;

namespace Alrenix.StackJump.UI
{
    /// <summary>
    /// The level screen: a button for each level of the LevelSettings (named "Level<category>-<level>",
    /// from 1) that closes it and starts that level. Runs of a level come back to it.
    /// </summary>
    public class LevelSelectMenu : MenuScreenBase
    {
        public static LevelSelectMenu instance;

        public GameObject levelButtonPrefab; //a Button with a Text below it
        public Transform levelButtonParent;

        void Awake()
        {
            instance = this;
        }

        void Start()
        {
            DoStart();
            LevelSettings settings = LevelManager.LevelManager.instance.levelSettings;
            for (int c = 0; c < settings.categories.Count; c++)
            {
                LevelSettings.LevelCategory category = settings.categories[c];
                for (int l = 0; l < category.levels.Count; l++)
                {
                    LevelData data = category.levels[l];
                    GameObject button = Instantiate(levelButtonPrefab, levelButtonParent);
                    button.name = "Level" + (c + 1) + "-" + (l + 1);
                    button.GetComponentInChildren<Text>(true).text = category.name + " " + (l + 1);
                    button.GetComponent<Button>().onClick.AddListener(() => StartLevel(category, data));
                }
            }
        }

        void StartLevel(LevelSettings.LevelCategory category, LevelData data)
        {
            CloseMenu();
            GameManager.instance.GameStartLevel(category, data);
        }

        /// <summary>
        /// Back from a level run (cleared or left): normal speed for the menus, and this screen.
        /// </summary>
        public void OnLevelExit()
        {
            GameManager.instance.UpdateTimeScale(true);
            OpenMenu();
        }
    }
}
