/*
 * Defines what any geo element exposes, a geometry and attributes, and the dictionary that stores
 * the attributes. Every mutating call on AttributeDictionary goes through Changed or Remove. Each
 * of these runs the change first and raises AttributeChanged only after it succeeded, so a call
 * that throws raises nothing. Reads and enumeration go straight to the inner dictionary.
 */
using System;
using System.Collections;
using System.Collections.Generic;

namespace Esri.ArcGISRuntime.Data
{
    public interface GeoElement
    {
        Geometry.Geometry Geometry { get; }

        IDictionary<string, object> Attributes { get; }
    }

    internal interface INotifyAttributeChanged
    {
        event EventHandler AttributeChanged;
    }

    // The attributes of a geo element: a dictionary that reports each change.
    internal sealed class AttributeDictionary : IDictionary<string, object>, INotifyAttributeChanged
    {
        private readonly Dictionary<string, object> _items = new Dictionary<string, object>();

        /// <summary>
        /// A null sequence gives an empty dictionary, and a repeated key keeps its last value. No
        /// event is raised while filling.
        /// </summary>
        internal AttributeDictionary(IEnumerable<KeyValuePair<string, object>> attributes)
        {
            foreach (var attribute in attributes ?? Array.Empty<KeyValuePair<string, object>>())
            {
                _items[attribute.Key] = attribute.Value;
            }
        }

        public event EventHandler AttributeChanged;

        public object this[string key]
        {
            // A missing key throws KeyNotFoundException, as Dictionary does.
            get => _items[key];
            // Setting a value raises the event even when the new value equals the old one.
            set => Changed(() => _items[key] = value);
        }

        public ICollection<string> Keys => _items.Keys;
        public ICollection<object> Values => _items.Values;
        public int Count => _items.Count;
        public bool IsReadOnly => false;

        /// <summary>
        /// If the key is already present, Dictionary.Add throws, so no event follows.
        /// </summary>
        public void Add(string key, object value) => Changed(() => _items.Add(key, value));
        public void Add(KeyValuePair<string, object> item) => Add(item.Key, item.Value);
        /// <summary>
        /// Clearing an empty dictionary still raises the event.
        /// </summary>
        public void Clear() => Changed(_items.Clear);
        public bool Contains(KeyValuePair<string, object> item) => ((ICollection<KeyValuePair<string, object>>)_items).Contains(item);
        public bool ContainsKey(string key) => _items.ContainsKey(key);
        public void CopyTo(KeyValuePair<string, object>[] array, int arrayIndex) => ((ICollection<KeyValuePair<string, object>>)_items).CopyTo(array, arrayIndex);
        public IEnumerator<KeyValuePair<string, object>> GetEnumerator() => _items.GetEnumerator();
        IEnumerator IEnumerable.GetEnumerator() => _items.GetEnumerator();
        public bool TryGetValue(string key, out object value) => _items.TryGetValue(key, out value);
        /// <summary>
        /// Removes only when both key and value match; for example, ("a", 1) does not remove "a"
        /// when it maps to 2.
        /// </summary>
        public bool Remove(KeyValuePair<string, object> item) => Contains(item) && Remove(item.Key);

        public bool Remove(string key)
        {
            bool removed = _items.Remove(key);
            // Unlike Changed, this raises nothing when the key was absent.
            if (removed)
            {
                AttributeChanged?.Invoke(this, EventArgs.Empty);
            }
            return removed;
        }

        private void Changed(Action change)
        {
            change();
            AttributeChanged?.Invoke(this, EventArgs.Empty);
        }
    }
}
