/*
 * Shows the plan overlay on a trading post during placement and hides it once placed. EditorSetUp
 * fills in the overlay reference.
 */
using Rendania.Model;
using UnityEngine;

namespace Rendania.Buildings
{
public class TradingPostView : BuildingView
{
    [SerializeField] SimplePlanOverlay planOverlay;

    public void ShowPlacingStarted(TradingPost tradingPost)
    {
        planOverlay.Show(tradingPost);
    }

    public void ShowPlaced()
    {
        planOverlay.Hide();
    }

    public override void EditorSetUp()
    {
        base.EditorSetUp();
        this.EnsureComponent(ref planOverlay);
    }
}
}
