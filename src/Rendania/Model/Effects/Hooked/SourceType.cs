/*
 * Three source kinds for hooked effects: a hook, an instant effect or a hooked effect.
 */
namespace Rendania.Model.Effects.Hooked
{
    public enum SourceType
    {
        Hook,
        InstantEffect,
        HookedEffect
    }
}
