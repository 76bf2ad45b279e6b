/*
 * Shows one stat from StatManager, looked up by StatName, as text using the format "N" plus
 * Decimals. A stat whose type is NULL is set to 0 first, so it shows a zero. StatText is looked up
 * in Start.
 */
using UnityEngine;
using UnityEngine.UI;
using Alrenix.Framework.Utility;
using Alrenix.Framework.Stats;

namespace Alrenix.Framework.Progress
{
    public class ProgressStatItem : MonoBehaviour
    {
        public int StatID;
        public string StatName;
        public int Decimals;

        Text StatText;

        // Use this for initialization
        void Start()
        {
            StatText = transform.GetComponent<Text>();
        }

        public void UpdateMenu()
        {
            StatValue statValue = StatManager.Instance.GetStatValue(StatName);

            if(statValue.type == StatType.NULL)
                statValue.SetValue(0);

            StatText.text = statValue.ToString("N" + Decimals);
        }
    }
}
