using Rendania.Model.Meta;

namespace Rendania.View.HUD
{
    /// <summary>
    /// A request for the level up popup (sent through the blackboard): the meta level reached and the rewards it granted.
    /// </summary>
    public class LevelUpPopupRequest
    {
        /// <summary>
        /// The level shown in the header.
        /// </summary>
        public int level;
        /// <summary>
        /// One slot is shown for each entry, in order.
        /// </summary>
        public MetaRewardModel[] rewards;
    }
}
