/*
 * Value type pairing a good name with an integer amount. Its arithmetic operators return new
 * values, equality compares both name and amount, and Good.None, with a null name and amount -1,
 * marks absence.
 */
using System;
using System.Collections.Generic;
using Rendania.Services;
using UnityEngine;

namespace Rendania.Model
{
    [Serializable]
    public struct Good
    {
        public string name;
        public int amount;

        /// <summary>
        /// None has amount -1, so IsNone returns true from the amount check alone, before the name
        /// is looked at.
        /// </summary>
        public static readonly Good None = new Good(null, -1);
        
        public Good(string name, int amount = 1)
        {
            this.name = name;
            this.amount = amount;
        }
        
        public Good(KeyValuePair<string, int> goodPair)
            : this(goodPair.Key, goodPair.Value)
        {
        }

        public Good Clone() => new Good(name, amount);
        
        public Good Clamp() => new Good(name, Mathf.Max(0, amount));

        /// <summary>
        /// Any negative amount counts as none, but an amount of 0 with a valid name does not.
        /// </summary>
        public bool IsNone() => amount < 0 || name.IsNone();

        public override string ToString() => $"[{name}:{amount}]";

        /// <summary>
        /// The product is rounded with RoundToIntMath; for example, 3 × 1.5 gives 4.5 before
        /// rounding.
        /// </summary>
        public static Good operator *(Good good, float multiplicator) =>
            new Good(good.name, (good.amount * multiplicator).RoundToIntMath());
        
        /// <summary>
        /// Multiplying by 1 returns the same value without building a new one.
        /// </summary>
        public static Good operator *(Good good, int multiplicator) =>
            multiplicator == 1
                ? good
                : new Good(good.name, good.amount * multiplicator);
        
        /// <summary>
        /// Addition does not clamp, so a negative amountToAdd can push the amount below zero.
        /// Subtraction does clamp at 0, so 5 - 8 gives 0.
        /// </summary>
        public static Good operator +(Good good, int amountToAdd) =>
            new Good(good.name, good.amount + amountToAdd);

        public static Good operator -(Good good, int amountToRemove) =>
            new Good(good.name, Mathf.Max(0, good.amount - amountToRemove));
        
        public static bool operator ==(Good g1, Good g2) => g1.amount == g2.amount && g1.name == g2.name;
        
        public static bool operator !=(Good g1, Good g2) => g1.amount != g2.amount || g1.name != g2.name;

        public override bool Equals(object obj) => obj is Good other && name == other.name && amount == other.amount;
        
        /// <summary>
        /// The sprite name is the lowercased good name without quotes, unlike
        /// GoodModel.GetNameWithIcon.
        /// </summary>
        public string ToIconString() => $"{amount} <sprite name={name.ToLower()}>";

        public string ToIconNameString(Settings settings) => $"{amount} {settings.GetGood(name).GetNameWithIcon()}";

        /// <summary>
        /// Combines name and amount, so values that are equal under Equals hash alike.
        /// </summary>
        public override int GetHashCode()
        {
            var hashCode = 221287967;
            hashCode = hashCode * -1521134295 + EqualityComparer<string>.Default.GetHashCode(name);
            hashCode = hashCode * -1521134295 + amount.GetHashCode();
            return hashCode;
        }
    }
}
