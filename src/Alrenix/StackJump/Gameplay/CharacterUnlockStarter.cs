/*
 * At game end, offers a random character unlock instead of the usual menu once a challenge has
 * been completed. The challenge event sets a flag; on game end, at subscription priority 2, the
 * flag plus an available unlock triggers the unlock and clears the flag. Otherwise the main menu
 * or level select opens, depending on endless mode.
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
  public class CharacterUnlockStarter : MonoBehaviour {
    bool OpenPrompt;

    void Start () {
      GameEventManager.Instance.Subscribe ("OnChallengeCompleted", EnablePrompt);
      GameEventManager.Instance.SubscribeWithPriority ("OnGameEnd", OpenEndScreen, 2);
    }

    void EnablePrompt (object sender, GameEventArgs args) {
      OpenPrompt = true;
    }

    void OpenEndScreen (object sender, GameEventArgs args) {
      // If no character can be unlocked, the flag stays set, so the offer is tried again at the
      // next game end.
      if (OpenPrompt && CharacterManager.Instance.CanUnlockRandomCharacter ()) {
        OpenPrompt = false;
        CharacterManager.Instance.UnlockRandomCharacter (-1, true);
      } else {
        if (GameManager.instance.isEndless ()) {
          MainMenu.instance.Open ();
        } else {
          LevelSelectMenu.instance.OpenMenu ();
        }
      }
    }
  }
}
