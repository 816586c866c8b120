using UnityEngine;

namespace Rendania.Model
{
    // A table of weighted entries; a draw takes a random amount of them, between the min and max of amounts.
    public abstract class WeightedTable : SO
    {
        [Tooltip("Min & max amount of entries drawn from the table")]
        public Vector2Int amounts = Vector2Int.one;

        /// <summary>
        /// The upper bound is inclusive and the result is capped by the entry count: amounts (1, 3)
        /// with only 2 entries gives 1 or 2.
        /// </summary>
        protected int DrawAmount(System.Random rng, int entries) => Mathf.Min(rng.Next(amounts.x, amounts.y + 1), entries);
    }
}
