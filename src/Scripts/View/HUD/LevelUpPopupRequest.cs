namespace Rendania.View.HUD
{
    /// <summary>
    /// A request for the level up popup (sent through the blackboard).
    /// </summary>
    public class LevelUpPopupRequest
    {
    }
}
