/*
 * Serializable pairing of a GoodModel asset with an amount, which converts to a Good value keyed
 * by the asset Name.
 */
using System;
using UnityEngine;

namespace Rendania.Model
{
    [Serializable]
    public class GoodRef
    {
        public int amount;
        public GoodModel good;

        public string Name => good.Name;
        public string DisplayName => good.displayName.Text;
        /// <summary>
        /// Icon and GetNameWithIcon give null when no good is assigned, while Name, DisplayName and
        /// ToGood read the good directly.
        /// </summary>
        public Sprite Icon => good?.icon;

        public Good ToGood() => new Good(good.Name, amount);

        public string ToIconString() => ToGood().ToIconString();

        public override string ToString() => ToGood().ToString();

        public string GetNameWithIcon() => good?.GetNameWithIcon();
    }
}
