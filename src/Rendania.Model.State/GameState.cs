using System.Collections.Generic;
using Rendania.Economy.Trade;
using Rendania.Effects;
using Rendania.Effects.Global;
using Rendania.Effects.Goods;
using Rendania.Effects.Resolve;
using Rendania.Effects.Resolve.Perks;
using Rendania.Effects.Seasonal;
using Rendania.Effects.Twitch;
using Rendania.Effects.Tweaks;
using Rendania.Model.Orders;
using Rendania.Model.Probabilities;
using Rendania.Model.Rewards;
using Rendania.Model.Trending;
using Rendania.Services;
using Rendania.Tween;
using Rendania.View;
using Rendania.WorldMap;
using UnityEngine;

namespace Rendania.Model.State
{
    public struct HostilitySourceComparer : IEqualityComparer<HostilitySource>
    {
        public bool Equals(HostilitySource x, HostilitySource y)
        {
            return x == y;
        }

        public int GetHashCode(HostilitySource obj)
        {
            return (int)obj;
        }
    }
}
