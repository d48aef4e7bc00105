/*
 * Stores a dictionary's entries in two serialized lists: OnBeforeSerialize copies each pair into
 * _keys and _values at matching indices, and OnAfterDeserialize rebuilds the dictionary from those
 * lists.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace ElleLia.Utility
{
    /// <summary>
    /// Dictionary whose entries survive Unity serialization, which stores them as parallel key and
    /// value lists.
    /// </summary>
    [Serializable]
    public class SerializableDictionary<TKey, TValue> : Dictionary<TKey, TValue>, ISerializationCallbackReceiver
    {
        [SerializeField] List<TKey> _keys = new List<TKey>();
        [SerializeField] List<TValue> _values = new List<TValue>();

        public void OnBeforeSerialize()
        {
            _keys.Clear();
            _values.Clear();

            foreach (KeyValuePair<TKey, TValue> pair in this)
            {
                _keys.Add(pair.Key);
                _values.Add(pair.Value);
            }
        }

        public void OnAfterDeserialize()
        {
            Clear();

            // Using the indexer rather than Add means a key listed twice keeps its later value
            // instead of throwing.
            for (int i = 0; i < _keys.Count; i++)
                this[_keys[i]] = _values[i];
        }
    }
}
