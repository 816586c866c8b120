using System.Collections.Generic;
using System.Linq;

namespace Rendania
{
    public static class CollectionExtensions
    {
        /// <summary>
        /// Picks with Unity's random, so the pick follows Random.InitState. An empty source throws,
        /// since index 0 is out of range.
        /// </summary>
        public static T RandomElement<T>(this IEnumerable<T> source)
        {
            // Lists are indexed directly; any other sequence is copied once into a list.
            var list = source as IList<T> ?? source.ToList();
            return list[UnityEngine.Random.Range(0, list.Count)];
        }

        // Without a generator (not set up yet), Unity's random.
        public static T RandomElement<T>(this IEnumerable<T> source, System.Random rng)
        {
            var list = source as IList<T> ?? source.ToList();
            return list[rng?.Next(0, list.Count) ?? UnityEngine.Random.Range(0, list.Count)];
        }

        public static bool HasIndex<T>(this IList<T> list, int index) => index >= 0 && index < list.Count;

        public static bool IsNullOrEmpty<T>(this ICollection<T> collection) => collection == null || collection.Count == 0;

        /// A copy of the array with the element added at its end.
        public static T[] ForceAdd<T>(this T[] array, T element)
        {
            // Always makes a new array; an empty array gives a one-element array holding the
            // element.
            var result = new T[array.Length + 1];
            array.CopyTo(result, 0);
            result[array.Length] = element;
            return result;
        }

        /// <summary>
        /// A missing key gives default: 0 for numbers, null for references. The Change methods rely
        /// on this to start a new key from 0.
        /// </summary>
        public static TValue GetSafe<TKey, TValue>(this Dictionary<TKey, TValue> dictionary, TKey key)
            => dictionary.TryGetValue(key, out var value) ? value : default;

        /// Adds the change to the key's amount (0 when the key is not there yet).
        public static void Change<TKey>(this Dictionary<TKey, int> dictionary, TKey key, int change)
            => dictionary[key] = dictionary.GetSafe(key) + change;

        /// Adds the value to the key's list (made when the key is not there yet).
        public static void AddToList<TKey, TValue>(this Dictionary<TKey, List<TValue>> dictionary, TKey key, TValue value)
        {
            // One lookup when the list exists; a new list is stored under the key before the value
            // is added.
            if (!dictionary.TryGetValue(key, out var list))
                dictionary[key] = list = new List<TValue>();
            list.Add(value);
        }
        public static void Change<TKey>(this Dictionary<TKey, float> dictionary, TKey key, float change)
            => dictionary[key] = dictionary.GetSafe(key) + change;

        /// <summary>
        /// Each element is written with its ToString; null elements come out as empty text.
        /// </summary>
        public static string Stringify<T>(this IEnumerable<T> source) => string.Join(", ", source);

        public static IEnumerable<string> SelectNames<T>(this IEnumerable<T> models) where T : SO => models.Select(m => m.Name);
    }
}
