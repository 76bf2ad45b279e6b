/*
 * Exposes an OnPlayButton handler with an empty body, plus a MenuFront field and a
 * CloseAndReopenMenu flag.
 */
using UnityEngine;
using Alrenix.Framework.Utility;

namespace Alrenix.Framework.Menu
{
		public class MenuPlay : MonoBehaviour {

			private MenuFront menu;

			public bool CloseAndReopenMenu=true;

			public void OnPlayButton()
			{
			}
		}
}
