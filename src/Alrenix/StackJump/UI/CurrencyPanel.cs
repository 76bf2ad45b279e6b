using UnityEngine;

namespace Alrenix.StackJump.UI
{
    /// <summary>
    /// Shows the currency panel for a while after a completed level.
    /// </summary>
    public class CurrencyPanel : MonoBehaviour
    {
        public static CurrencyPanel instance;

        public GameObject panel;
        public float showTime = 3f;

        void Awake()
        {
            instance = this;
        }

        public void Show()
        {
            panel.SetActive(true);
            CancelInvoke("Hide");
            Invoke("Hide", showTime);
        }

        void Hide()
        {
            panel.SetActive(false);
        }
    }
}
