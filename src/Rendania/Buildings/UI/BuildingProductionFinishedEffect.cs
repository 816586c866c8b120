namespace Rendania.Buildings.UI
{
    // Visual played on a production slot when its production finishes (see GamePrefabs).
    public class BuildingProductionFinishedEffect : GameMB
    {
    }
}
