/*
 * Lifetime counters for sessions, games and time; the highest won difficulty starts at 2 rather
 * than 0.
 */
namespace Rendania.Model.State
{
    public class MetaStats
    {
        public int highestWonDifficulty = 2;
        public bool lastGameCompleted;
        public int session;
        public int gamesStarted;
        public int gamesFinished;
        public int gamesWon;
        public int gamesLost;
        public float timeSpentInGame;
        public float timeSpentInCurrentSession;
    }
}
