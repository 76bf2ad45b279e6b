/*
 * Handles game end at subscription priority 2. In endless mode it opens the main menu if it is
 * closed and asks the rate-us prompt to run, logging a warning when no rate-us instance exists.
 * Otherwise it tells the level select menu that the level was exited.
 */
using UnityEngine;
using Alrenix.StackJump.RateUs;
using Alrenix.Framework.Events;
using Alrenix.StackJump.Level;
using Alrenix.Framework;
using Alrenix.StackJump.UI;
using Alrenix.Module.Character;
using Alrenix.Framework.Utility;

namespace Alrenix.StackJump.Gameplay {
	public class EndGameEvent : MonoBehaviour {

		void Start () {
			Debug.Log("EndGameEvent....");
			GameEventManager.Instance.SubscribeWithPriority("OnGameEnd", OpenEndScreen, 2);
		}

		void OpenEndScreen(object sender, GameEventArgs args){
			Debug.Log("OpenEndScreen.......1......");
		  if(GameManager.instance.isEndless()){
		    if(!MainMenu.instance.isOpen){
		      MainMenu.instance.Open();
		    }
		    if(RateUs.RateUs.instance){
		      RateUs.RateUs.instance.OnRateRequest();
		    } else {
		      Debug.LogWarning("Tried to call RateUs, but no instance of RateUs exists!");
		    }
		  } else {
		    LevelSelectMenu.instance.OnLevelExit();
		  }
		}
	}
}
