// Namespaces the controls import although they use no type of them here.
namespace Esri.ArcGISRuntime.Mapping.Popups
{
}

namespace Esri.ArcGISRuntime.Tasks.Geoprocessing
{
}

namespace Esri.ArcGISRuntime.Tasks.Offline
{
}

namespace Esri.ArcGISRuntime.UI.GeoAnalysis
{
}
