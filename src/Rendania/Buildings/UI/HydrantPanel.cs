/*
 * Hydrant panel that binds the building and sets up its blight fuel sub-panel on Show. It does
 * nothing on update.
 */
using UnityEngine;

namespace Rendania.Buildings.UI
{
  // Hydrants hold the fuel that blight fighters take to burn cysts.
  public class HydrantPanel : BuildingPanel
  {
    public static HydrantPanel Instance;

    [SerializeField] private BlightFuelPanel fuelPanel;

    private void Awake()
    {
      Instance = this;
    }

    public void Show( Hydrant hydrant )
    {
      SetUpBuilding( hydrant );
      fuelPanel.SetUp();
    }

    protected override void OnUpdate() { }

    protected override void EditorSetUp()
    {
      // The fuel panel is bound from the Content/FuelPanel path before the base editor setup runs.
      EnsureComponent( fuelPanel, out fuelPanel, "Content/FuelPanel" );
      base.EditorSetUp();
    }
  }
}
