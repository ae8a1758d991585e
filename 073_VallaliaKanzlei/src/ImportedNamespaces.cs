// Namespaces that files of this part import and that no file declares (as 033's ImportedNamespaces.cs does for the
// others), so that their using lines resolve.
namespace Vallalia.IndexingService.Data { }
namespace Vallalia.BusinessObjects.Baustein { }
namespace Vallalia.Security.License { }
namespace Vallalia.Kanzlei.BicConnector { }
namespace Vallalia.IndexingLib { }
namespace Vallalia.Kommunikation { }
namespace Vallalia.Kanzlei.ProzessDaten { }
namespace Vallalia.Kanzlei.Pro { }
namespace Vallalia.Kanzlei.WebPortal { }
namespace Vallalia.Rechte { }
