using Rendania.Model;
using Rendania.Model.Orders;
using Rendania.Services.Twitch;
using Rendania.View.Menu.Pick;
using UniRx;

namespace Rendania.View.HUD
{
    /// <summary>
    /// The Twitch poll over the picks of the order whose pick popup was requested.
    /// </summary>
    public class OrdersPollPanel : BasePollPanel
    {
        private OrderState order;

        private void Awake()
        {
            GameMB.GameBlackboardService.OrderPickPopupRequested.Subscribe(o => order = o).AddTo(this);
        }

        protected override IPickState State => order;

        protected override TwitchPollMode GetPollMode() => TwitchPrefsService.OrdersPollMode.Value;

        protected override string[] GetOptions() => GetIndexesAsOptions();

        // the picks stay shown while the chat votes: nothing to clear
        protected override void OnPollStarted()
        {
        }
    }
}
