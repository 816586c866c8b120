/*
 * Adapts the shared poll panel to the caravan pick. Options are the indexes of the choices, the
 * mode comes from the Twitch caravan poll preference, and starting a poll clears the picked
 * caravan.
 */
using Cysharp.Threading.Tasks;
using Rendania.Model;
using Rendania.Model.State;
using Rendania.Services;
using Rendania.Services.Twitch;
using Rendania.View.HUD;
using Rendania.WorldMap;
using UniRx;

namespace Rendania.View.Menu.Pick
{
	public class CaravanPollPanel : BasePollPanel, IWorldObject
	{
		protected override IPickState State => this.GetWorldPollsService().GetCaravanPickState();

		protected override TwitchPollMode GetPollMode() => MB.TwitchPrefsService.CaravanPollMode.Value;

		protected override string[] GetOptions() => GetIndexesAsOptions();

		protected override void OnPollStarted()
		{	
			this.GetWorldBlackboardService().PickedCaravan.Value = null;
		}
	}
}
