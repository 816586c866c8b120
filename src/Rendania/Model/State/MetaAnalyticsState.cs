/*
 * Lists of completed FTUE event names and of tutorial phases, both starting empty.
 */
using System.Collections.Generic;
using Rendania.Tutorial.Model;

namespace Rendania.Model.State
{
    public class MetaAnalyticsState
    {
        public List<string> completedFtueEvents = new List<string>();
        public List<TutorialPhase> ftueSteps    = new List<TutorialPhase>();
    }
}
