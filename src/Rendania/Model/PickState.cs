/*
 * Pick states serialized with Newtonsoft.Json that implement IPickState. The simple state stores
 * its id, option count and type. The reward state stores a date, option names, a seed and an extra
 * flag, and its type is always Effect.
 */
using System.Collections.Generic;
using Rendania.Model.State;
using Newtonsoft.Json;

namespace Rendania.Model
{
    public class SimplePickState : IPickState
    {
        /// <summary>
        /// JsonIgnore keeps these read-only accessors out of the JSON, so only the public fields
        /// are saved.
        /// </summary>
        [JsonIgnore] public int Id => id;
        [JsonIgnore] public int OptionsAmount => optionsAmount;
        [JsonIgnore] public PickStateType Type => type;

        public int id;
        public int optionsAmount;
        public PickStateType type;
    }

    public class RewardPickState : IPickState
    {
        public GameDate date;
        public List<string> options;
        public int seed;
        public bool isExtra;
        
        [JsonIgnore] public int Id => id;
        /// <summary>
        /// The option count is taken from the stored option list rather than saved separately.
        /// </summary>
        [JsonIgnore] public int OptionsAmount => options.Count;
        [JsonIgnore] public PickStateType Type => PickStateType.Effect;

        public int id;
    }
}
