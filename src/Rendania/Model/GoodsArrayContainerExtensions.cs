/*
 * Extension helpers that convert good references to Good values, join display names, pick one
 * option from each GoodsSet, and merge goods with the same name into one summed entry.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using UnityEngine.Assertions;

namespace Rendania.Model
{
    public static class GoodsRefContainersExtension
    {
        public static Good[] ToGoods(this GoodRef[] goods) => Array.ConvertAll(goods, g => g.ToGood());
    
        public static List<Good> ToGoodsList(this GoodRef[] goods) => goods.Select(g => g.ToGood()).ToList();
        
        /// <summary>
        /// The separator is written after every item except the last; for example, [A, B, C] with
        /// ", " gives "A, B, C". An empty sequence gives an empty string.
        /// </summary>
        public static string ToDisplayNames(this IEnumerable<GoodModel> goods, string separator)
        {
            var sb = new StringBuilder();

            foreach (var good in goods)
            {
                sb.Append(good.displayName.Text);
                if (good != goods.Last())
                    sb.Append(separator);
            }

            return sb.ToString();
        }
    }
    
    public static class GoodsSetContainersExtension
    {
        /// <summary>
        /// indexes[i] selects which GoodRef of sets[i] to use, so both arrays must have the same
        /// length and each index must fall within its set. The length check runs only when
        /// DebugModes.Assertions is on.
        /// </summary>
        public static Good[] ToGoods(this GoodsSet[] sets, int[] indexes)
        {
            if (DebugModes.Assertions)
                Assert.IsTrue(sets.Length == indexes.Length);

            var result = new Good[sets.Length];
            for (var i = 0; i < sets.Length; i++)
            {
                var good = sets[i].goods[indexes[i]];
                result[i] = good.ToGood();
            }

            return result;
        }
    }
    
    public static class GoodsContainersExtension
    {
        /// <summary>
        /// Sums amounts per name; for example, wood:2, stone:1, wood:3 becomes wood:5 and stone:1.
        /// The input is read in full right away, while the returned sequence builds its Goods
        /// lazily from the dictionary.
        /// </summary>
        public static IEnumerable<Good> Unify(this IEnumerable<Good> goods)
        {
            var dictionary = new Dictionary<string, int>();
            foreach (var g in goods)
            {
                if (!dictionary.ContainsKey(g.name))
                    dictionary[g.name] = 0;
                
                dictionary[g.name] += g.amount;
            }

            return dictionary.Select(pair => new Good(pair));
        }
    }
}
