using Alrenix.Framework.Progress;

namespace Alrenix.Module.Character
{
    /// <summary>
    /// The characters' progress item: unlocked characters over unlockable ones. The character settings' Progress
    /// fields switch it on and order it; its ID is the name term.
    /// </summary>
    public class CharacterProgressItem : ProgressItem
    {
        public override string GetName
        {
            get { return ID; }
        }

        protected override ProgressFraction GetProgress()
        {
            return new ProgressFraction(CharacterManager.Instance.GetUnlockedCount(true), CharacterManager.Instance.GetUnlockableTotal(true));
        }

        protected override void OnStart()
        {
            CharacterSettings settings = CharacterManager.Instance.CharacterSettings;
            Enabled = settings.IncludeInProgress;
            SortPriority = settings.ProgressSortPriority;
        }
    }
}
