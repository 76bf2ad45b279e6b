/*
 * Keeps a text label showing the integer value of a named stat and refreshes it whenever that
 * stat's event fires. Refreshes in the first five seconds after Start pass false as the second
 * argument to SetNumber, and later refreshes pass true.
 */
using UnityEngine;
using UnityEngine.UI;
using Alrenix.Framework.Utility;
using Alrenix.Framework.Stats;
using Alrenix.Framework.Events;
using Alrenix.Framework.Interface;

namespace Alrenix.Framework.Menu
{
		public class MenuCurrency : MonoBehaviour {

			public Text currencyText;
			public string currencyStatName = "Currency";
			private bool firstTime = true;

			void Start(){
				firstTime = true;
				GameEventManager.Instance.Subscribe(Stats.StatManager.Instance.GetStatFromName(currencyStatName).GetStatEvent(), OnUpdateCurrencyText);
				OnUpdateCurrencyText();
				//Added only so animations only occur on reload later
				Invoke("DisableFirstTime", 5);
			}

			void DisableFirstTime(){
				firstTime = false;
			}
		
			void OnUpdateCurrencyText(object sender = null, GameEventArgs args = null)
			{				
				currencyText.GetComponent<NumbersUpdate>().SetNumber(Stats.StatManager.Instance.GetStatValue(currencyStatName).GetValue<int>(), !firstTime);
			}		
		}
}
