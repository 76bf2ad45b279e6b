namespace Alrenix.Module.Revive
{
    /// <summary>
    /// What the revive screen offers: no revive, a plain one, or one close to the high score or a challenge.
    /// </summary>
    public enum CanDoRevive
    {
        No,
        Yes,
        YesHighScore,
        YesChallenge
    }
}
