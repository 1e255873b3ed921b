/*
 * Wraps core graphics, graphics overlays, their lists and identify results as public objects. Each
 * wrapper with a private constructor keeps its core object and registers itself with CoreWrappers
 * there. Its CreateFromCore passes that constructor to CoreWrappers.GetOrCreate as the factory.
 * Both collections fill themselves from the core's existing items when built. Through CoreItems
 * and ToCore they give CoreListCollection the core list and the core object of each item.
 * GraphicCollection also keeps each graphic's GraphicsOverlay pointing at the overlay that holds
 * it, and sets it back to null when the graphic leaves.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Threading;
using Esri.ArcGISRuntime.Data;
using Esri.ArcGISRuntime.Internal;
using Esri.ArcGISRuntime.Mapping;
using Esri.ArcGISRuntime.Symbology;
using RuntimeCoreNet.GeneratedWrappers;

namespace Esri.ArcGISRuntime.UI
{
    public class Graphic : GeoElement, INotifyPropertyChanged
    {
        /// <summary>
        /// Holds the wrapper last assigned, so the getter returns that same object without
        /// converting the core geometry on each read.
        /// </summary>
        private Geometry.Geometry _geometry;

        public Graphic(Geometry.Geometry geometry) : this(geometry, null)
        {
        }

        /// <summary>
        /// This body runs after the private constructor. The Geometry setter therefore writes
        /// through to the new core graphic and raises PropertyChanged, which has no subscribers yet
        /// at this point.
        /// </summary>
        public Graphic(Geometry.Geometry geometry, Symbol symbol) : this(new CoreGraphic())
        {
            Geometry = geometry;
            Symbol = symbol;
        }

        private Graphic(CoreGraphic coreGraphic)
        {
            CoreGraphic = coreGraphic;
            CoreWrappers.Register(coreGraphic, this);
            Attributes = new AttributeDictionary(null);
            // Gives a graphic wrapped from an existing core graphic its current geometry; for a
            // new CoreGraphic the public constructor overwrites it right after.
            _geometry = Esri.ArcGISRuntime.Geometry.Geometry.CreateFromCore(coreGraphic.Geometry);
        }

        public event PropertyChangedEventHandler PropertyChanged;

        internal CoreGraphic CoreGraphic { get; }

        public IDictionary<string, object> Attributes { get; }

        public Geometry.Geometry Geometry
        {
            get => _geometry;
            set
            {
                _geometry = value;
                // A null geometry also clears the core graphic's geometry, because of the
                // null-conditional.
                CoreGraphic.Geometry = value?.CoreGeometry;
                PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(nameof(Geometry)));
            }
        }

        public Symbol Symbol { get; }

        // The overlay holding the graphic.
        public GraphicsOverlay GraphicsOverlay { get; internal set; }

        internal static Graphic CreateFromCore(CoreGraphic coreGraphic) => CoreWrappers.GetOrCreate(coreGraphic, c => new Graphic(c));
    }

    // The graphics of an overlay, each one known to belong to it.
    public sealed class GraphicCollection : CoreListCollection<Graphic>
    {
        private readonly GraphicsOverlay _owner;

        internal GraphicCollection(GraphicsOverlay owner)
        {
            _owner = owner;
            // Wraps the graphics the core overlay already holds, sets their owner directly and
            // adds them to Items rather than through InsertItem.
            foreach (var coreGraphic in owner.CoreGraphicsOverlay.Graphics.Items)
            {
                var graphic = Graphic.CreateFromCore(coreGraphic);
                graphic.GraphicsOverlay = owner;
                Items.Add(graphic);
            }
        }

        private protected override ICoreList CoreItems => _owner.CoreGraphicsOverlay.Graphics;

        private protected override object ToCore(Graphic item) => item.CoreGraphic;

        protected override void InsertItem(int index, Graphic item)
        {
            // The owner is set before the base insert, so the graphic already reports its overlay
            // by the time the insert completes.
            item.GraphicsOverlay = _owner;
            base.InsertItem(index, item);
        }

        protected override void RemoveItem(int index)
        {
            // The removed graphic is read before the base removal, because afterwards the index
            // names the next item or is out of range.
            this[index].GraphicsOverlay = null;
            base.RemoveItem(index);
        }

        protected override void SetItem(int index, Graphic item)
        {
            // Example: replacing graphic A at index 0 with B sets A's overlay to null and B's to
            // the owner, then the base replaces the item.
            this[index].GraphicsOverlay = null;
            item.GraphicsOverlay = _owner;
            base.SetItem(index, item);
        }

        protected override void ClearItems()
        {
            // Owners are cleared before the base clear, since the loop would find nothing to visit
            // afterwards.
            foreach (var graphic in this)
            {
                graphic.GraphicsOverlay = null;
            }
            base.ClearItems();
        }
    }

    public class GraphicsOverlay
    {
        public GraphicsOverlay() : this(new CoreGraphicsOverlay())
        {
        }

        private GraphicsOverlay(CoreGraphicsOverlay coreGraphicsOverlay)
        {
            CoreGraphicsOverlay = coreGraphicsOverlay;
            CoreWrappers.Register(coreGraphicsOverlay, this);
            // Built last, because the GraphicCollection constructor reads
            // owner.CoreGraphicsOverlay.Graphics, which must already be set.
            Graphics = new GraphicCollection(this);
        }

        internal CoreGraphicsOverlay CoreGraphicsOverlay { get; }

        public GraphicCollection Graphics { get; }

        public Renderer Renderer { get; set; }

        internal static GraphicsOverlay CreateFromCore(CoreGraphicsOverlay coreGraphicsOverlay) =>
            CoreWrappers.GetOrCreate(coreGraphicsOverlay, c => new GraphicsOverlay(c));
    }

    // The overlays of a view, in the core's list too.
    public sealed class GraphicsOverlayCollection : CoreListCollection<GraphicsOverlay>
    {
        public GraphicsOverlayCollection() : this(new CoreGraphicsOverlayCollection())
        {
        }

        private GraphicsOverlayCollection(CoreGraphicsOverlayCollection coreReference)
        {
            CoreReference = coreReference;
            CoreWrappers.Register(coreReference, this);
            // Wraps each overlay the core collection already holds, in the core's order.
            foreach (var coreOverlay in coreReference.Items)
            {
                Items.Add(GraphicsOverlay.CreateFromCore(coreOverlay));
            }
        }

        internal CoreGraphicsOverlayCollection CoreReference { get; }

        internal static GraphicsOverlayCollection CreateFromCore(CoreGraphicsOverlayCollection coreReference, SynchronizationContext synchronizationContext) =>
            CoreWrappers.GetOrCreate(coreReference, c => new GraphicsOverlayCollection(c));

        private protected override ICoreList CoreItems => CoreReference;

        private protected override object ToCore(GraphicsOverlay item) => item.CoreGraphicsOverlay;
    }

    public sealed class IdentifyGraphicsOverlayResult
    {
        private IdentifyGraphicsOverlayResult(GraphicsOverlay graphicsOverlay, IReadOnlyList<Graphic> graphics)
        {
            GraphicsOverlay = graphicsOverlay;
            Graphics = graphics;
        }

        public GraphicsOverlay GraphicsOverlay { get; }

        public IReadOnlyList<Graphic> Graphics { get; }

        /// <summary>
        /// A null core result yields null. Otherwise the overlay is wrapped, and every core graphic
        /// is wrapped into a list built once, here.
        /// </summary>
        internal static IdentifyGraphicsOverlayResult CreateFromCore(CoreIdentifyGraphicsOverlayResult coreResult) => coreResult == null ? null
            : new IdentifyGraphicsOverlayResult(GraphicsOverlay.CreateFromCore(coreResult.GraphicsOverlay), coreResult.Graphics.Select(Graphic.CreateFromCore).ToList());
    }

    internal sealed class IdentifyGraphicsOverlayResultList : ReadOnlyCollection<IdentifyGraphicsOverlayResult>
    {
        /// <summary>
        /// Reads indexes 0 to Size - 1 in order, casts each item and wraps it; for example, Size 2
        /// reads At(0) and At(1), and Size 0 gives an empty list.
        /// </summary>
        internal IdentifyGraphicsOverlayResultList(CoreArray coreArray)
            : base(Enumerable.Range(0, coreArray.Size).Select(i => IdentifyGraphicsOverlayResult.CreateFromCore((CoreIdentifyGraphicsOverlayResult)coreArray.At(i))).ToList())
        {
        }
    }

    internal sealed class IdentifyLayerResultList : ReadOnlyCollection<IdentifyLayerResult>
    {
        /// <summary>
        /// Same index walk as the graphics-overlay list, wrapping each item as a layer result.
        /// </summary>
        internal IdentifyLayerResultList(CoreArray coreArray)
            : base(Enumerable.Range(0, coreArray.Size).Select(i => IdentifyLayerResult.CreateFromCore((CoreIdentifyLayerResult)coreArray.At(i))).ToList())
        {
        }
    }
}
