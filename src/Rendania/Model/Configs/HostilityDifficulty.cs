/*
 * Per-difficulty hostility asset: the float multiplayer and a list of levels, each carrying its
 * pointsToLeave value.
 */
using System;
using UnityEngine;

namespace Rendania.Model.Configs
{
    [CreateAssetMenu(menuName = "Rendania/Configs/Hostility Difficulty")]
    public class HostilityDifficulty : SO
    {
        public float multiplayer;
        public HostilityLevel[] levels;
    }

    [Serializable]
    public class HostilityLevel
    {
        public int pointsToLeave;
    }
}
