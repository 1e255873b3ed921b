/*
 * Holds a geometry and attributes that can change after creation and raises DynamicEntityChanged
 * for both. The geometry setter raises the event directly, and the attribute dictionary's
 * AttributeChanged is relayed with this entity as sender. A fresh argument object is made for each
 * change.
 */
using System;
using System.Collections.Generic;
using Esri.ArcGISRuntime.Data;

namespace Esri.ArcGISRuntime.RealTime
{
    // An element whose geometry and attributes change as new observations arrive.
    public class DynamicEntity : GeoElement
    {
        private Geometry.Geometry _geometry;

        public DynamicEntity(Geometry.Geometry geometry, IEnumerable<KeyValuePair<string, object>> attributes)
        {
            _geometry = geometry;
            var dictionary = new AttributeDictionary(attributes);
            // The handler captures this entity, so handlers see the entity as sender, not the
            // dictionary.
            dictionary.AttributeChanged += (s, e) => DynamicEntityChanged?.Invoke(this, new DynamicEntityChangedEventArgs());
            Attributes = dictionary;
        }

        public event EventHandler<DynamicEntityChangedEventArgs> DynamicEntityChanged;

        public IDictionary<string, object> Attributes { get; }

        public Geometry.Geometry Geometry
        {
            get => _geometry;
            set
            {
                // Raised on every set, even when the geometry is the same.
                _geometry = value;
                DynamicEntityChanged?.Invoke(this, new DynamicEntityChangedEventArgs());
            }
        }
    }

    public sealed class DynamicEntityChangedEventArgs : EventArgs
    {
        /// <summary>
        /// Carries no data; handlers read the entity itself.
        /// </summary>
        internal DynamicEntityChangedEventArgs()
        {
        }
    }
}
