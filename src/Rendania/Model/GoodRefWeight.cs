/*
 * Weighted good entry implementing IWeightable<Good> for the weighted random helpers; the
 * inspector limits its weight to 1–100.
 */
using System;
using UnityEngine;

namespace Rendania.Model
{
    [Serializable]
    public class GoodRefWeight : IWeightable<Good>
    {
        public GoodModel good;
        [Range(1, 100)] public int weight = 1;
        public int amount;

        public string Name => good.Name;
        public string DisplayName => good.displayName.Text;
        public int Weight => weight;
        /// <summary>
        /// Value builds a new Good from the asset Name and amount on every access.
        /// </summary>
        public Good Value => ToGood();

        public Good ToGood() => new Good(good.Name, amount);
        public override string ToString() => ToGood().ToString();
    }
}
