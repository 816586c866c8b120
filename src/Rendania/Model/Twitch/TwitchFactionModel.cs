using System;
using UnityEngine;

namespace Rendania.Model.Twitch
{
    // A side of the Twitch chat game (the town or the forest) that chatters join with its command; its actors
    // apply the faction's effects with theirs.
    [CreateAssetMenu(menuName = "Rendania/Twitch/Faction")]
    public class TwitchFactionModel : SO
    {
        public LocaText joinCommand;
        /// <summary>
        /// Each entry pairs a localized chat command with the effect that command applies.
        /// </summary>
        public TwitchFactionEffect[] effects;
    }

    /// <summary>
    /// Serializable so Unity saves the entries inside the faction asset.
    /// </summary>
    [Serializable]
    public class TwitchFactionEffect
    {
        public LocaText command;
        public EffectModel effect;
    }
}
