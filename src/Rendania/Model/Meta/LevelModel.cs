/*
 * Serializable level entry: the experience ceiling of the level and the meta rewards tied to it.
 */
using System;

namespace Rendania.Model.Meta
{
    [Serializable]
    public class LevelModel
    {
        public int expCeiling;
        public MetaRewardModel[] rewards = new MetaRewardModel[0];
    }
}
