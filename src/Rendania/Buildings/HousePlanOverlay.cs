/*
 * Plan overlay for a house, set up from that house when shown.
 */
namespace Rendania.Buildings {
public class HousePlanOverlay : BuildingPlanOverlay {
	public void Show(House house) => SetUp(house);
}
}
