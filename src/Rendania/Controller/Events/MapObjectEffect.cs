namespace Rendania.Controller.Events
{
    // Visual shown on a map object an effect acts on (RemoveBuildingEffectModel.visualEffect).
    public class MapObjectEffect : GameMB
    {
    }
}
