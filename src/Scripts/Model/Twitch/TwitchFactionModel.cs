using UnityEngine;

namespace Rendania.Model.Twitch
{
    // A side of the Twitch chat game (the town or the forest) that chatters join.
    [CreateAssetMenu(menuName = "Rendania/Twitch/Faction")]
    public class TwitchFactionModel : SO
    {
    }
}
