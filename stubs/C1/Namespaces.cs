// Stand-in for ComponentOne C1 (C1.*): namespaces the callers import with a using directive but take no type from.
// A namespace exists in an assembly only through a type, so each holds one internal marker.
namespace C1.Win.C1FlexGrid.Classic { internal static class NamespaceMarker { } }
namespace C1.Win.C1FlexGrid.Extended { internal static class NamespaceMarker { } }
namespace C1.C1Preview.RenderingSystems { internal static class NamespaceMarker { } }
namespace C1.C1Preview.Util { internal static class NamespaceMarker { } }
namespace C1.C1Preview.Table { internal static class NamespaceMarker { } }
namespace C1.C1Preview.Export.PDFNative { internal static class NamespaceMarker { } }
namespace C1.WinPreviewExport.Schedule { internal static class NamespaceMarker { } }
namespace C1.Win.PersistenceService { internal static class NamespaceMarker { } }
