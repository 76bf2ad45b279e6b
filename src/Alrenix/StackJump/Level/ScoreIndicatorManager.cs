using Alrenix.Framework.Utility;

namespace Alrenix.StackJump.Level
{
    /// <summary>
    /// Puts the score markers in place at start and after each run, counting levels from the score
    /// the next run starts with (a leveled run still alive carries its score on).
    /// </summary>
    public class ScoreIndicatorManager : Singleton<ScoreIndicatorManager>
    {
        void Start()
        {
            OnEnd();
        }

        public void OnEnd()
        {
            ChunksManager chunks = ChunksManager.instance;
            int start = LevelingManager.Instance && LevelingManager.Instance.IsStillAlive ? chunks.Score : 0;
            foreach (ScoreIndicator indicator in ScoreIndicator.indicators.Values)
            {
                int score = indicator.kind == ScoreIndicator.Kind.Best ? chunks.highScore : indicator.kind == ScoreIndicator.Kind.Today ? chunks.todayScore : chunks.previousScore;
                indicator.SetScore(score, chunks.GetLevelY((score - start) / (LevelingManager.Instance ? LevelingManager.Instance.BaseScore : 1)));
            }
        }
    }
}
