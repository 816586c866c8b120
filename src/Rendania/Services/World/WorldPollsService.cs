/*
 * Answers caravan-choice questions for Twitch polls through one lazily created pick state, whose
 * option count is the number of caravans at the moment it is first requested. With the poll system
 * inactive, every caravan can be picked and no caravan poll is reported.
 */
using Rendania.Model;
using Rendania.Services.Twitch;

namespace Rendania.Services.World {
public class WorldPollsService : Service, IWorldPollsService {
	private int lastId;
	private SimplePickState caravanPickState;

	public bool CanPickCaravan(int index) {
		if (!Serviceable.TwitchPollService.IsPollSystemActive())
			return true;

		return Serviceable.TwitchPollService.CanPick(GetCaravanPickState(), index);
	}

	public IPickState GetCaravanPickState() {
		if (caravanPickState == null)
			caravanPickState = CreateCaravanPickState();

		return caravanPickState;
	}

	private SimplePickState CreateCaravanPickState() =>
		new SimplePickState {
			id = ++lastId,
			type = PickStateType.Caravan,
			optionsAmount = Serviceable.MetaStateService.EmbarkBonuses.caravans.Count
		};

	public bool HavePollForCaravan() {
		if (!Serviceable.TwitchPollService.IsPollSystemActive())
			return false;

		if (Serviceable.TwitchPrefsService.CaravanPollMode.Value == TwitchPollMode.Inactive)
			return false;

		return Serviceable.TwitchPollService.HavePollFor(GetCaravanPickState());
	}
}
}
