/*
 * Wraps core layers. Each Layer registers itself for its core layer, which is how identify results
 * find the SDK layer again. FeatureLayer builds its core layer over a table's core table and links
 * the table back to itself. LayerCollection keeps layers in the model's core list, and the layer
 * view state types carry a layer's status to event handlers.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Esri.ArcGISRuntime.Data;
using Esri.ArcGISRuntime.Internal;
using Esri.ArcGISRuntime.Symbology;
using RuntimeCoreNet.GeneratedWrappers;

namespace Esri.ArcGISRuntime.Mapping
{
    public abstract class Layer
    {
        private protected Layer(CoreLayer coreLayer)
        {
            CoreLayer = coreLayer;
            // Registration lets CoreWrappers.Find return this layer for the core layer.
            CoreWrappers.Register(coreLayer, this);
        }

        internal CoreLayer CoreLayer { get; }

        // The sources of the layer's data, shown in the view's attribution bar.
        public string Attribution
        {
            get => CoreLayer.Attribution;
            // Written straight to the core layer; nothing is stored here.
            set => CoreLayer.Attribution = value;
        }

        // The layer built for this core layer (its callers pass no factory: every core layer comes from a layer).
        internal static Layer CreateFromCore(CoreLayer coreLayer, Func<CoreLayer, Layer> create) => CoreWrappers.Find<Layer>(coreLayer);
    }

    public class FeatureLayer : Layer
    {
        public FeatureLayer(FeatureTable featureTable) : base(new CoreFeatureLayer(featureTable.CoreFeatureTable))
        {
            // Sets the table's back-reference; a table given to a second layer points at the last
            // one.
            featureTable.Layer = this;
        }

        /// <summary>
        /// Held only on this wrapper; nothing here passes it to the core layer.
        /// </summary>
        public Renderer Renderer { get; set; }
    }

    // The layers of a map or scene, in the core's list too.
    public sealed class LayerCollection : CoreListCollection<Layer>
    {
        private readonly CoreList<CoreLayer> _coreLayers;

        internal LayerCollection(CoreList<CoreLayer> coreLayers)
        {
            _coreLayers = coreLayers;
        }

        private protected override ICoreList CoreItems => _coreLayers;

        /// <summary>
        /// Inserting a layer puts its core layer at the same index in the core list.
        /// </summary>
        private protected override object ToCore(Layer item) => item.CoreLayer;
    }

    public sealed class IdentifyLayerResult
    {
        private IdentifyLayerResult(Layer layerContent, IReadOnlyList<GeoElement> geoElements)
        {
            LayerContent = layerContent;
            GeoElements = geoElements;
        }

        public Layer LayerContent { get; }

        public IReadOnlyList<GeoElement> GeoElements { get; }

        /// <summary>
        /// The layer and the elements are looked up, not built. A core element with no registered
        /// wrapper becomes a null entry, while a core feature registered by a Feature maps back to
        /// that Feature.
        /// </summary>
        internal static IdentifyLayerResult CreateFromCore(CoreIdentifyLayerResult coreResult) => coreResult == null ? null
            : new IdentifyLayerResult(Layer.CreateFromCore(coreResult.Layer, null), coreResult.GeoElements.Select(CoreWrappers.Find<GeoElement>).ToList());
    }

    [Flags]
    public enum LayerViewStatus
    {
        Active = 1,
    }

    public sealed class LayerViewState
    {
        private LayerViewState(LayerViewStatus status)
        {
            Status = status;
        }

        public LayerViewStatus Status { get; }

        /// <summary>
        /// The core status is cast as a number, so flag combinations pass through unchanged.
        /// </summary>
        internal static LayerViewState CreateFromCore(CoreLayerViewState coreState) => coreState == null ? null : new LayerViewState((LayerViewStatus)coreState.Status);
    }

    public sealed class LayerViewStateChangedEventArgs : EventArgs
    {
        internal LayerViewStateChangedEventArgs(Layer layer, LayerViewState layerViewState)
        {
            Layer = layer;
            LayerViewState = layerViewState;
        }

        public Layer Layer { get; }

        public LayerViewState LayerViewState { get; }
    }
}
