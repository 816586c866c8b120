using Rendania.Model.State;
using UnityEngine;

namespace Rendania.Services.SeasonsEffects
{
    public class ConditionalEffectProcessor : SeasonEffectProcessor
    {
        public override void OnActivation(SeasonalEffectState state)
        {
            
        }

        public override void OnDeactivation(SeasonalEffectState state)
        {

        }

        public override void OnSeasonChanged(SeasonalEffectState state)
        {
            
        }

        public override void OnUpdate(SeasonalEffectState state)
        {

        }
    }
}
