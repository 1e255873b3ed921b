/*
 * Wraps a core geometry editor. Starting, stopping, the started flag and the current geometry all
 * pass straight through to it. Geometries that come back are turned into public Geometry objects
 * by Geometry.CreateFromCore. Both the public constructor and CreateFromCore reach the private
 * constructor, which registers the wrapper against its core object with CoreWrappers.
 */
using Esri.ArcGISRuntime.Geometry;
using Esri.ArcGISRuntime.Internal;
using RuntimeCoreNet.GeneratedWrappers;
using GeometryBase = Esri.ArcGISRuntime.Geometry.Geometry;

namespace Esri.ArcGISRuntime.UI.Editing
{
    // Edits a geometry in a map view: once started, a tap adds a vertex and a drag moves one.
    public class GeometryEditor
    {
        public GeometryEditor() : this(new CoreGeometryEditor())
        {
        }

        private GeometryEditor(CoreGeometryEditor coreGeometryEditor)
        {
            CoreGeometryEditor = coreGeometryEditor;
            CoreWrappers.Register(coreGeometryEditor, this);
        }

        internal CoreGeometryEditor CoreGeometryEditor { get; }

        public bool IsStarted => CoreGeometryEditor.IsStarted;

        public GeometryBase Geometry => GeometryBase.CreateFromCore(CoreGeometryEditor.Geometry);

        public void Start(GeometryType geometryType) => CoreGeometryEditor.Start(geometryType);

        /// <summary>
        /// The geometry the core's Stop hands back is wrapped as it is returned.
        /// </summary>
        public GeometryBase Stop() => GeometryBase.CreateFromCore(CoreGeometryEditor.Stop());

        internal static GeometryEditor CreateFromCore(CoreGeometryEditor coreGeometryEditor) =>
            CoreWrappers.GetOrCreate(coreGeometryEditor, c => new GeometryEditor(c));
    }
}
