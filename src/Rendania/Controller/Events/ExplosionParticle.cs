namespace Rendania.Controller.Events
{
    // Visual of an explosion (ExplosionEffectModel.effect).
    public class ExplosionParticle : GameMB
    {
    }
}
