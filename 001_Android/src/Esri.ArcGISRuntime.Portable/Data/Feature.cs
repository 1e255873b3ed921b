/*
 * Creates features for a table and adds them to the table's core list. A feature owns its core
 * feature and registers itself as that object's wrapper, so core results can be mapped back to it.
 * It also copies the given attributes into a dictionary that reports changes. CreateFeature only
 * builds the feature; the feature reaches the core table only through AddFeatureAsync.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using Esri.ArcGISRuntime.Internal;
using Esri.ArcGISRuntime.Mapping;
using RuntimeCoreNet.GeneratedWrappers;

namespace Esri.ArcGISRuntime.Data
{
    public class Feature : GeoElement
    {
        internal Feature(FeatureTable featureTable, IEnumerable<KeyValuePair<string, object>> attributes, Geometry.Geometry geometry)
        {
            FeatureTable = featureTable;
            // The CoreFeature property initializer has already run before this body, so the
            // registered key is never null.
            CoreWrappers.Register(CoreFeature, this);
            Attributes = new AttributeDictionary(attributes);
            Geometry = geometry;
            // A null geometry leaves the core feature with no geometry.
            CoreFeature.Geometry = geometry?.CoreGeometry;
        }

        internal CoreFeature CoreFeature { get; } = new CoreFeature();

        public FeatureTable FeatureTable { get; }

        public IDictionary<string, object> Attributes { get; }

        public Geometry.Geometry Geometry { get; }
    }

    public abstract class FeatureTable
    {
        /// <summary>
        /// Private protected, so only subclasses in this assembly can exist.
        /// </summary>
        private protected FeatureTable()
        {
        }

        internal CoreFeatureTable CoreFeatureTable { get; } = new CoreFeatureTable();

        public Layer Layer { get; internal set; }

        public Feature CreateFeature(IEnumerable<KeyValuePair<string, object>> attributes, Geometry.Geometry geometry) => new Feature(this, attributes, geometry);

        public Task AddFeatureAsync(Feature feature)
        {
            CoreFeatureTable.Features.Add(feature.CoreFeature);
            // The add happens synchronously; the returned task is already complete.
            return Task.CompletedTask;
        }
    }

    // A table whose features live in memory.
    public sealed class FeatureCollectionTable : FeatureTable
    {
    }
}
