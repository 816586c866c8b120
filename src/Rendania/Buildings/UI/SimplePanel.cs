namespace Rendania.Buildings.UI
{
  // The building panel for buildings with nothing more to show than what every building shows.
  public class SimplePanel : BuildingPanel
  {
    /// <summary>
    /// Assigned in Awake, so it stays null until this panel has awakened.
    /// </summary>
    public static SimplePanel Instance;

    private void Awake()
    {
      Instance = this;
    }

    public void Show( Building building )
    {
      SetUpBuilding( building );
    }

    protected override void OnUpdate() { }
  }
}
