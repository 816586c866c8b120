using Rendania.Model;
using Rendania.Services.Twitch;
using Rendania.View.Menu.Pick;

namespace Rendania.View.HUD
{
    /// <summary>
    /// The Twitch poll over the picks of the order being picked (the one whose pick popup is shown).
    /// </summary>
    public class OrdersPollPanel : BasePollPanel
    {
        /// <summary>
        /// Read on every access, so the poll always follows whichever order is being picked at that
        /// moment.
        /// </summary>
        protected override IPickState State => GameMB.OrdersService.GetCurrentlyPickedOrder();

        protected override TwitchPollMode GetPollMode() => TwitchPrefsService.OrdersPollMode.Value;

        /// <summary>
        /// The chat votes on the picks' indexes.
        /// </summary>
        protected override string[] GetOptions() => GetIndexesAsOptions();

        // the picks stay shown while the chat votes: nothing to clear
        protected override void OnPollStarted()
        {
        }
    }
}
