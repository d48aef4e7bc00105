/*
 * Extension helpers for lists: in-place random shuffling, a check for List<T> types, and appending
 * to the list values of a SerializableDictionary.
 */
using System;
using System.Collections.Generic;

namespace ElleLia.Utility

{
    public static class CollectionUtility
    {
        static readonly Random rng = new Random();
        public static void Shuffle<T>(this IList<T> list)
        {
            int n = list.Count;
            // Fisher–Yates shuffle: as n walks down from the end, slot n swaps with a random index
            // in [0, n]. With 3 items, slot 2 draws from 0..2 and then slot 1 draws from 0..1.
            while (n > 1)
            {
                n--;
                int k = rng.Next(n + 1);
                (list[n], list[k]) = (list[k], list[n]);
            }
        }

        public static bool IsList(this Type type)
        {
            // Matches both closed List<T> types and the open List<> definition, but not other
            // IList implementations.
            return type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>);
        }

        public static void AddItem<K, V>(this SerializableDictionary<K, List<V>> p_serializableDictionary, K Key, V Value)
        {
            // The list is created on the first value for a key, so a list created here is never
            // empty.
            if (p_serializableDictionary.ContainsKey(Key))
                p_serializableDictionary[Key].Add(Value);
            else
                p_serializableDictionary.Add(Key, new List<V> { Value });
        }
    }
}
