/*
 * Saved list of active hooked effects, created empty instead of null.
 */
using System.Collections.Generic;
using Rendania.Model.Effects;

namespace Rendania.Model.State
{
    public class GameHookedEffectsState
    {
        public List<HookedEffectState> activeEffects = new List<HookedEffectState>();
    }
}
