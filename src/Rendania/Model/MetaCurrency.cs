/*
 * Value type pairing a meta currency name with an amount. It mirrors Good's operators, equality
 * and hashing, and its None value has the name "None" and amount 0.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Rendania.Model
{
    [Serializable]
    public struct MetaCurrency
    {
        public string name;
        public int amount;

        public static readonly MetaCurrency None = new MetaCurrency("None", 0);
        
        public MetaCurrency(string name, int amount = 1)
        {
            this.name = name;
            this.amount = amount;
        }
        
        public MetaCurrency(KeyValuePair<string, int> currencyPair)
            : this(currencyPair.Key, currencyPair.Value)
        {
        }

        public MetaCurrency Clone() => new MetaCurrency(name, amount);
        
        public MetaCurrency Clamp() => new MetaCurrency(name, Mathf.Max(0, amount));

        /// <summary>
        /// Unlike Good, an amount of 0 also counts as none, as does any currency whose name is
        /// "None".
        /// </summary>
        public bool IsNone() => amount <= 0 || name == None.name;
        
        public override string ToString() => $"[{name}:{amount}]";

        /// <summary>
        /// Mathf.RoundToInt rounds halves to the nearest even integer, so 5 × 0.5 = 2.5 gives 2 and
        /// 3 × 0.5 = 1.5 gives 2.
        /// </summary>
        public static MetaCurrency operator *(MetaCurrency currency, float multiplicator) =>
            new MetaCurrency(currency.name, Mathf.RoundToInt(currency.amount * multiplicator));
        
        /// <summary>
        /// Addition is not clamped but subtraction is, so 3 - 5 gives 0.
        /// </summary>
        public static MetaCurrency operator +(MetaCurrency currency, int amountToAdd) =>
            new MetaCurrency(currency.name, currency.amount + amountToAdd);

        public static MetaCurrency operator -(MetaCurrency currency, int amountToRemove) =>
            new MetaCurrency(currency.name, Mathf.Max(0, currency.amount - amountToRemove));
        
        /// <summary>
        /// The operators and Equals compare name and amount, and GetHashCode combines the same two
        /// fields.
        /// </summary>
        public static bool operator ==(MetaCurrency c1, MetaCurrency c2) => c1.amount == c2.amount && c1.name == c2.name;
        
        public static bool operator !=(MetaCurrency c1, MetaCurrency c2) => c1.amount != c2.amount || c1.name != c2.name;

        public override bool Equals(object obj) => obj is MetaCurrency other && name == other.name && amount == other.amount;

        public override int GetHashCode()
        {
            var hashCode = 221287967;
            hashCode = hashCode * -1521134295 + EqualityComparer<string>.Default.GetHashCode(name);
            hashCode = hashCode * -1521134295 + amount.GetHashCode();
            return hashCode;
        }
    }
}
