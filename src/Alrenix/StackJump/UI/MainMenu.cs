using Alrenix.Framework.Menu;

namespace Alrenix.StackJump.UI
{
    /// <summary>
    /// The front menu (MenuFront's score panel), reopened at the end of an endless run.
    /// </summary>
    public class MainMenu : MenuFront
    {
        public static MainMenu instance;

        public bool isOpen
        {
            get { return menuScreen.activeSelf; }
        }

        void Awake()
        {
            instance = this;
        }

        public void Open()
        {
            OpenMenu();
        }
    }
}
