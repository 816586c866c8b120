/*
 * Extension methods that roll each drop table entry independently and collect the values of the
 * entries that succeed, so any number of entries, including none, may be returned.
 */
using System;
using System.Collections.Generic;
using Random = UnityEngine.Random;

namespace Rendania.Model
{
    public static class DropContainersExtension
    {
        public static List<T> GetRandom<T>(this IDrop<T>[] table) => GetRandom<T, IDrop<T>>(table);

        public static List<T> GetRandom<T, U>(this IEnumerable<U> table) where U : IDrop<T>
        {
            var goods = new List<T>();
            
            // Chance is on a 0–100 scale. Unity's float Random.Range includes both ends, so a
            // chance of 100 always passes.
            foreach (var drop in table)
                if (Random.Range(0, 100f) <= drop.Chance) 
                    goods.Add(drop.Value);

            return goods;
        }
        
        public static List<T> GetRandom<T, U>(this IEnumerable<U> table, Predicate<T> predicate) where U : IDrop<T>
        {
            var goods = new List<T>();
            
            // The predicate runs first, so entries it rejects use no random roll.
            foreach (var drop in table)
                if (predicate(drop.Value) && Random.Range(0, 100f) <= drop.Chance) 
                    goods.Add(drop.Value);

            return goods;
        }
    }
}
