// Stand-in for the Input System's ReadOnlyArray<T>: a read-only view on a slice of an array.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine.InputSystem.Utilities
{
    public struct ReadOnlyArray<TValue> : IReadOnlyList<TValue>
    {
        readonly TValue[] array;
        readonly int start;
        readonly int length;

        public ReadOnlyArray(TValue[] array)
        {
            this.array = array;
            start = 0;
            length = array?.Length ?? 0;
        }

        public ReadOnlyArray(TValue[] array, int index, int length)
        {
            this.array = array;
            start = index;
            this.length = length;
        }

        public int Count => length;

        public TValue this[int index]
        {
            get
            {
                if (index < 0 || index >= length)
                    throw new ArgumentOutOfRangeException(nameof(index));
                return array[start + index];
            }
        }

        public int IndexOf(Predicate<TValue> predicate)
        {
            for (var i = 0; i < length; i++)
                if (predicate(array[start + i]))
                    return i;
            return -1;
        }

        public IEnumerator<TValue> GetEnumerator()
        {
            for (var i = 0; i < length; i++)
                yield return array[start + i];
        }

        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();

        public static implicit operator ReadOnlyArray<TValue>(TValue[] array) => new ReadOnlyArray<TValue>(array);

        public override string ToString() => $"{typeof(TValue).Name}[{length}]";
    }
}
