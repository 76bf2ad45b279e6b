/*
 * A screen shown at game end when the score beats a minimum, labelled either as a highscore or as
 * a great score. It subscribes to OnGameEnd with priority 1 and reads the minimum and the score
 * from the event's first two arguments. It then either opens itself or sends OnGameEnd again with
 * the same arguments, and closing the screen sends it too. It also plays a set of animators
 * forwards or backwards and shows a screenshot texture passed in by a callback.
 */
using UnityEngine;
using UnityEngine.UI;
using Alrenix.Framework.Utility;
using Alrenix.Framework.Events;
using I2.Loc;

namespace Alrenix.Framework.Menu {
	public class MenuHighScore : MenuScreenBase {

		[Header ("Menu Highscore")]
		public Text highScoreValueText;
		public Localize highScoreText;
		public RawImage screenshot;
		GameEventArgs args;
		public AlrenixAnimator[] animationSequence;
		private float delayShareBox = 2.0f;

		void Start(){
			DoStart();
			GameEventManager.Instance.SubscribeWithPriority("OnGameEnd", OnOpenMenuHighScoreEndPoint, 1);
		}

		public void ShareHighScore(){
			Invoke("OpenShareBox", delayShareBox);
		}

		void OpenShareBox(){
		}

		public void PlayAnimationNormal(){
			for (int i = 0; i < animationSequence.Length; i++) {
				animationSequence [i].DOAnimate();
			}
		}

		public void PlayAnimationReverse(){
			for (int i = 0; i < animationSequence.Length; i++) {
				animationSequence [i].DoAnimateBackwards ();
			}
		}

		public void OnOpenMenuHighScoreEndPoint(object sender, GameEventArgs args){
			//..Show Highscore menu automatically, if check is higher than required
			this.args = args;
			// Arguments 0 and 1 must be boxed ints; any other type makes these casts throw.
			int minReqScore = (int)args.GetArg(0);
			int score = (int)args.GetArg(1);
			int highscore = Stats.StatManager.Instance.GetStatValue("TopScore").GetValue<int>();
			
			CheckScore(minReqScore, score, highscore, score);
		}

		public void OnScreenShotTakenEndPoint(object sender, GameEventArgs args){
			Texture2D ss = (Texture2D)args.GetArg(0);
			bool val2 = (bool)args.GetArg(1);

			Debug.Log (ss + ", " + val2);

			// The texture is applied only when the second argument is false.
			if (!val2) {
				screenshot.texture = ss;
			}
		}

		public void OnShareSheetClosedEndPoint(object sender, GameEventArgs args){
			PlayAnimationReverse();
		}

		public override void CloseMenu ()
		{
			base.CloseMenu ();

			TriggerEndGameNext ();
		}

		void CheckScore(int minReqScore, int score, int highscore, int totalRuns){			
			// The comparison is strict, so a score equal to the minimum skips the screen and
			// passes the event straight on.
			if (score > minReqScore) {
				OpenMenu ();

				// A score equal to the stored best counts as a highscore. For example, score 50
				// with best 50 picks the highscore term, while 49 picks greatscore.
				if (score >= highscore) {
					highScoreText.SetTerm(ScriptLocalization.highscore);
				}

				if (score < highscore) {
					highScoreText.SetTerm(ScriptLocalization.greatscore);
				}

				highScoreValueText.text = (score).ToString ();
			} else {
				TriggerEndGameNext ();
			}
		}

		void TriggerEndGameNext()
		{
			// args stays null until OnGameEnd has reached this screen once, so closing it before
			// then sends nothing.
			if (args != null) {
				GameEventManager.Instance.NotifyCallback ("OnGameEnd", args);
			}
		}
	}
}
