/*
 * Weighted random selection over IWeightable lists, where each entry is chosen with probability
 * proportional to its Weight. Variants exclude given values, filter by a predicate, or draw
 * several distinct values. Each uses the System.Random passed in or, when none is given, one
 * shared static instance. The strict variants throw when no entry can be chosen; the OrDefault and
 * list variants return default or fewer items instead.
 */
using System;
using System.Collections.Generic;

namespace Rendania.Model
{
    public static class WeightableContainersExtension
    {
        /// <summary>
        /// Shared fallback generator for calls that pass no rng; passing a seeded rng keeps draws
        /// independent of this one.
        /// </summary>
        static System.Random internalRng = new System.Random();

        public static T GetWeightedRandom<T>(this IWeightable<T>[] weights, System.Random rng = null) =>
            weights.GetWeightedRandom<T, IWeightable<T>>(rng);
    
        public static T GetWeightedRandom<T, U>(this IList<U> weights, System.Random rng = null) where U : IWeightable<T>
        {
            // An empty list returns default without drawing.
            if (weights.Count == 0)
                return default;
        
            var random = rng ?? internalRng;
            var weight = SumSlotsWeight<T, U>(weights);
            // choice falls in [0, total). Walking the entries and subtracting weights picks the
            // first entry whose weight exceeds what remains. Example: weights 3 and 1 give a total
            // of 4; choices 0–2 pick the first entry and 3 picks the second.
            var choice = random.Next(0, weight);
            for (var i = 0; i < weights.Count; i++)
            {
                if (choice < weights[i].Weight)
                    return weights[i].Value;
                choice -= weights[i].Weight;
            }

            // Reached when the total weight is 0: Next(0, 0) returns 0, and no entry passes the
            // choice < weight test.
            throw new Exception("Can't find any object with those weights!");
        }
    
        static int SumSlotsWeight<T, U>(IList<U> weights) where U : IWeightable<T>
        {
            var weight = 0;
            for (var i = 0; i < weights.Count; i++)
                weight += weights[i].Weight;

            return weight;
        }
    
        /// <summary>
        /// Excluded values are matched with IList.Contains, which compares by equality, and they
        /// add nothing to the total.
        /// </summary>
        public static T GetWeightedRandom<T, U>(this IList<U> weights, IList<T> toExclude, System.Random rng = null) where  U : IWeightable<T>
        {
            if (weights.Count == 0)
                return default;
        
            var random = rng ?? internalRng;
            var weight = SumSlotsWeight(weights, toExclude);
            // Here choice falls in [1, total], and an entry wins once the running choice drops to
            // 0 or below. Example: weights 3 (excluded), 2 and 5 give a total of 7; choices 1–2
            // pick the second entry and 3–7 the third.
            var choice = random.Next(1, weight + 1);
            for (var i = 0; i < weights.Count; i++)
            {
                if (toExclude.Contains(weights[i].Value))
                    continue;
            
                choice -= weights[i].Weight;
                if (choice <= 0)
                    return weights[i].Value;
            }

            // Thrown when every entry is excluded or the remaining weights sum to 0, because
            // choice then stays at 1.
            throw new Exception("Can't find any object with those weights!");
        }

        static int SumSlotsWeight<T, U>(IList<U> weights, IList<T> toExclude) where U : IWeightable<T>
        {
            var weight = 0;
            for (var i = 0; i < weights.Count; i++)
            {
                if (toExclude.Contains(weights[i].Value))
                    continue;
            
                weight += weights[i].Weight;
            }

            return weight;
        }

        public static T GetWeightedRandomOrDefault<T>(this IWeightable<T>[] weights, Predicate<T> predicate,
            System.Random rng = null) =>
            weights.GetWeightedRandomOrDefault<T, IWeightable<T>>(predicate, rng);

        /// <summary>
        /// The predicate is evaluated once while summing and again while walking, so it must give
        /// the same answer both times for the draw to land on a matching entry.
        /// </summary>
        public static TResult GetWeightedRandomOrDefault<TResult, TWeightable>(this IList<TWeightable> weights,
            Predicate<TResult> predicate, System.Random rng = null) where TWeightable : IWeightable<TResult>
        {
            if (weights.Count == 0)
                return default;

            var random = rng ?? internalRng;
            var weight = SumSlotsWeight(weights, predicate);
            var choice = random.Next(1, weight + 1);
            for (var i = 0; i < weights.Count; i++)
            {
                if (!predicate(weights[i].Value))
                    continue;

                choice -= weights[i].Weight;
                if (choice <= 0)
                    return weights[i].Value;
            }

            // Returned when no entry matches the predicate or the matching weights sum to 0.
            return default;
        }

        static int SumSlotsWeight<T, U>(IList<U> weights, Predicate<T> predicate) where U : IWeightable<T>
        {
            var weight = 0;
            for (var i = 0; i < weights.Count; i++)
            {
                if (!predicate(weights[i].Value))
                    continue;

                weight += weights[i].Weight;
            }

            return weight;
        }

        public static List<T> GetWeightedList<T>(this IWeightable<T>[] weights, int amount, Predicate<T> predicate,
            System.Random rng = null) =>
            weights.GetWeightedList<T, IWeightable<T>>(amount, predicate, rng);

        /// <summary>
        /// Each of the amount draws excludes values already chosen, so the results hold no
        /// duplicates. A draw that returns null is dropped, so the list can be shorter than amount
        /// once matching values run out.
        /// </summary>
        public static List<TResult> GetWeightedList<TResult, TWeightable>(this IList<TWeightable> weights, int amount, Predicate<TResult> predicate,
            System.Random rng = null) where TWeightable : IWeightable<TResult>
        {
            var results = new List<TResult>();

            for (var i = 0; i < amount; i++)
            {
                var result = weights.GetWeightedRandomOrDefault<TResult, TWeightable>(
                    x => predicate(x) && !results.Contains(x),
                    rng);

                if (result != null)
                    results.Add(result);
            }

            return results;
        }
    }
}
