/*
 * Tutorial progress: intro completion, the current phase, and name lists of active, active world
 * and completed info entries.
 */
using System.Collections.Generic;
using Rendania.Tutorial.Model;

namespace Rendania.Model.State
{
    public class TutorialState
    {
        public bool introCompleted;
        public TutorialPhase phase;
        public List<string> activeInfo          = new List<string>();
        public List<string> activeWorldInfo     = new List<string>();
        public List<string> completedInfo       = new List<string>();
    }
}
