/*
 * Remembered update and vote names, plus flags for popups already shown and for a completed event.
 */
using System.Collections.Generic;

namespace Rendania.Model.State
{
    public class MarketingState
    {
        public List<string> updatesSeen = new List<string>();
        public List<string> completedVotes = new List<string>();
        public bool earlyAccessPopupShown;
        public bool sfEventCompleted;
        public bool sfEventPopupShown;
    }
}
