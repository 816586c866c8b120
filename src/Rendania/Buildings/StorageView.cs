/*
 * Shows the plan overlay for a storage while it is being placed and hides it once placed.
 * EditorSetUp fills in the overlay reference.
 */
using Rendania.Buildings.UI;
using Rendania.Model;
using UnityEngine;

namespace Rendania.Buildings
{
public class StorageView : BuildingView
{
    [SerializeField] SimplePlanOverlay planOverlay;

    public void ShowPlacingStarted(Building building)
    {
        planOverlay.Show(building);
    }

    public void ShowPlaced()
    {
        planOverlay.Hide();
    }

    public override void EditorSetUp()
    {
        this.EnsureComponent(ref planOverlay);
        base.EditorSetUp();
    }
}
}
