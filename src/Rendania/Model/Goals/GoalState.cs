/*
 * Stored progress of one goal, naming its goal model as a string, with flags for completion,
 * display, reward and legacy status.
 */
namespace Rendania.Model.Goals
{
    public class GoalState
    {
        public string model;
        public bool completed;
        public bool shown;
        public bool rewarded;
        public bool isLegacy;
        public float progress;
    }
}
