namespace Alrenix.Module.Revive
{
    // What the revive screen offers: no revive, a plain one, or one close to the high score or a challenge.
    public enum CanDoRevive
    {
        No,
        Yes,
        YesHighScore,
        YesChallenge
    }
}
