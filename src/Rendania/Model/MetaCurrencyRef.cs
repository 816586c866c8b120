/*
 * Serializable pairing of a meta currency asset with an amount, convertible to a MetaCurrency
 * value.
 */
using System;

namespace Rendania.Model
{
    [Serializable]
    public class MetaCurrencyRef
    {
        public MetaCurrencyModel currency;
        public int amount;
        
        public string Name => currency.Name;
        public string DisplayName => currency.DisplayName;
    
        /// <summary>
        /// An unassigned currency gives MetaCurrency.None, while Name and DisplayName read the
        /// currency directly.
        /// </summary>
        public MetaCurrency ToCurrency() => currency == null
            ? MetaCurrency.None
            : new MetaCurrency(currency.Name, amount);

        public override string ToString() => ToCurrency().ToString();
    }
}
