/*
 * A front menu screen that shows the current and best score stats. Reload reads both stats, writes
 * them to the two labels and broadcasts OnReloadEvent to every object under this one. Reload runs
 * on enable, on each change of either stat, and once more when the screen opens itself a second
 * after Start. Each close override runs the base close and then a notification hook, and opening
 * runs a matching hook through OnMenuOpen.
 */
using UnityEngine;
using UnityEngine.UI;
using Alrenix.Framework.Utility;
using Alrenix.Framework.Events;
using Alrenix.Framework.Stats;

namespace Alrenix.Framework.Menu
{
		public class MenuFront : MenuScreenBase
		{
			public Text scoreCurrent;
			public Text scoreBest;
			private bool firstUpdate=true;
		
			//..Challenges
			[Header ("Challenge Panel")]
			public int ChallengePanelTODO;

			[Header ("Score Panel")]
			public string ScoreName="Score";
			public string ScoreBestName = "TopScore";

			void Start()
			{
				// DoStart must come first so that the base class registers this screen and
				// computes its transition durations before OpenMenu is invoked.
				DoStart();
				Reload();
				Invoke("OpenMenuFirstTime", 1);

				GameEventManager.Instance.Subscribe ("OnGameEnd", Reset);
				GameEventManager.Instance.Subscribe ("OnGameStart", Reset);
				// Both score stats are looked up by name at Start, so each name must match an
				// existing stat when this runs.
				GameEventManager.Instance.Subscribe (Stats.StatManager.Instance.GetStatFromName (ScoreName).GetStatEvent (), Reload);
				GameEventManager.Instance.Subscribe (Stats.StatManager.Instance.GetStatFromName (ScoreBestName).GetStatEvent (), Reload);
			}
			private void OpenMenuFirstTime ()
			{
				OpenMenu ();
				Reload();
			}
			void OnEnable()
			{	
				Reload();
			}	

			void Reset(object sender, GameEventArgs args)
			{
			}

			public override void CloseMenu()
			{
				base.CloseMenu();
				
				NotifyCloseMenuEvents();
			}
			
			public override void CloseMenuWithDelay()
			{
				base.CloseMenuWithDelay();
				
				NotifyCloseMenuEvents();
			}
			
			protected override void OnMenuOpen()
			{					
				NotifyOpenMenuEvents();						
			}
			
			//..Event Notification
			void NotifyCloseMenuEvents()
			{
			}
			
			void NotifyOpenMenuEvents()
			{
			}

			void Reload (object sender = null, GameEventArgs args = null)
			{
				int score = Stats.StatManager.Instance.GetStatValue(ScoreName).GetValue<int>();
				int bestScore = Stats.StatManager.Instance.GetStatValue(ScoreBestName).GetValue<int>();

				//if new score not zero or first run
				if (score != 0 || firstUpdate) {
					firstUpdate = false;
					scoreCurrent.text = score.ToString ();
				}
				scoreBest.text = bestScore.ToString ();

				//..Broadcast reload events to all gameobjects on menu
				BroadcastMessage ("OnReloadEvent", SendMessageOptions.DontRequireReceiver);			
			}
		}
}
