namespace Rendania.Controller.Events
{
    // Visual of a villagers death missile (VillagersDeathMissileEffectModel.visualEffect).
    public class DeathMissile : GameMB
    {
    }
}
