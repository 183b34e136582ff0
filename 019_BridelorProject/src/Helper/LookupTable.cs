/*
 * Stores values under a pair of keys as a dictionary of dictionaries, creating the inner
 * dictionary for a first key on the first insert under it.
 */
using System;
using System.Collections.Generic;

namespace Bridelor.Project.Helper
{
    internal class LookupTable<TKeyX, TKeyY, TValue>
    {
        private readonly Dictionary<TKeyX, Dictionary<TKeyY, TValue>> _table;

        public LookupTable()
        {
            _table = new Dictionary<TKeyX, Dictionary<TKeyY, TValue>>();
        }

        /// <summary>
        /// Flattens every inner dictionary into one new list; the order follows Dictionary
        /// enumeration and is not sorted by either key.
        /// </summary>
        public List<TValue> ToList()
        {
            List<TValue> list = new List<TValue>();
            foreach (var keyValue in _table)
            {
                list.AddRange(keyValue.Value.Values);
            }

            return list;
        }

        public void Clear()
        {
            _table.Clear();
        }
        
        public bool ContainsKeys(TKeyX keyX, TKeyY keyY)
        {
            // Short-circuits so the inner lookup runs only when the first key exists, avoiding a
            // throw from the outer indexer.
            return _table.ContainsKey(keyX) && _table[keyX].ContainsKey(keyY);
        }
        
        /// <summary>
        /// Strict insert: a repeated key pair throws ArgumentException, unlike the indexer setter,
        /// which overwrites.
        /// </summary>
        public void Add(TKeyX keyX, TKeyY keyY, TValue value)
        {
            if (ContainsKeys(keyX, keyY))
            {
                throw new ArgumentException($"Cannot add item with keys({keyX}, {keyY}) because it already exists.");
            }

            Insert(keyX, keyY, value);
        }

        public TValue this[TKeyX keyX, TKeyY keyY]
        {
            // Throws KeyNotFoundException if either key is missing.
            get => _table[keyX][keyY];
            set => Insert(keyX, keyY, value);
        }

        private void Insert(TKeyX keyX, TKeyY keyY, TValue value)
        {
            CreateEntryIfNotExists(keyX);
            
            _table[keyX][keyY] = value;
        }

        private void CreateEntryIfNotExists(TKeyX keyX)
        {
            if (!_table.ContainsKey(keyX))
            {
                _table.Add(keyX, new Dictionary<TKeyY, TValue>());
            }
        }
        
    }
}
