/*
 * Each time it is enabled, looks up the MenuHighScore screen through the screen manager and caches
 * it so the lookup happens only once.
 */
using UnityEngine;
using UnityEngine.UI;
using Alrenix.Framework.Utility;

namespace Alrenix.Framework.Menu
{
		public class MenuHighScoreText : MonoBehaviour
		{
				MenuHighScore menu;
		
				void OnEnable()
				{		
						if( menu==null )
						{
								menu = MenuScreenManager.Instance.GetMenuScreen(typeof(MenuHighScore)) as MenuHighScore;
						}
						
						if( menu!=null )
						{
		
						}
				}
		}
}
