/*
 * Serializable good reference with an amount and a chance from 0 to 1, which can roll itself and
 * convert to a Good.
 */
using System;
using UnityEngine;

namespace Rendania.Model
{
    [Serializable]
    public class GoodRefChance
    {
        public GoodModel good;
        [Range(0, 1)] public float chance = 0.1f;
        public int amount;

        public string Name => good.Name;
        public string DisplayName => good.displayName.Text;
        
        public Good ToGood() => new Good(good.Name, amount);
        public override string ToString() => ToGood().ToString();

        /// <summary>
        /// The comparison is strict: with a chance of 0.25, only rolls below 0.25 succeed.
        /// </summary>
        public bool Random() => RNG.Float() < chance;
    }
}
