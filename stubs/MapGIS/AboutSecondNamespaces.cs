// Stand-in for host SDK namespaces that the analyses import without using a type from them.
namespace MapGIS.GeoObjects.Topo { internal class AboutSecondMarker { } }
namespace MapGIS.GeoObjects.Symbol { internal class AboutSecondMarker { } }
namespace MapGIS.GeoObjects.RegionFill { internal class AboutSecondMarker { } }
namespace MapGIS.GeoObjects.SymbolLib { internal class AboutSecondMarker { } }
namespace MapGIS.GeoObjects.ArcPlot { internal class AboutSecondMarker { } }
namespace MapGIS.Analysis.SpatialAnalysis { internal class AboutSecondMarker { } }
