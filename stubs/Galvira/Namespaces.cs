// Stand-in for namespaces of the Galvira FinTS library that files of 123_GalviraFinTS import but take no type from
// (SWIFT formats, persistence, chip-card express access, camt portfolio parsing). Each holds one marker so the
// namespace exists; nothing calls them.
namespace Galvira.FinTS.Formats.Swift { internal static class NamespaceMarker { } }
namespace Galvira.FinTS.Persist { internal static class NamespaceMarker { } }
namespace Galvira.SmartCard.Express { internal static class NamespaceMarker { } }
namespace Galvira.Sepa.CamtCP { internal static class NamespaceMarker { } }
