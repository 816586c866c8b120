/*
 * Attaches a prefab path to a class; PrefabPath<T> reads it back through reflection and includes
 * inherited attributes in the search.
 */
using System;

namespace Rendania.View
{
    [AttributeUsage(AttributeTargets.Class)]
    public class PrefabAttribute : Attribute
    {
        public readonly string Value;

        public PrefabAttribute(string value)
        {
            Value = value;
        }

        public static string PrefabPath<T>()
        {
            // If T has no such attribute, indexing element 0 of the empty array throws
            // IndexOutOfRangeException.
            return ((PrefabAttribute) typeof(T).GetCustomAttributes(typeof(PrefabAttribute), true)[0]).Value;
        }
    }
}
