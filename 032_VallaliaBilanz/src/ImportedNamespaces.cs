// Namespaces that files of this part import and that no file declares (as 033's ImportedNamespaces.cs does for the
// others), so that their using lines resolve.
namespace Vallalia.COM.Interop.CIL { }
namespace Vallalia.Interfaces.BilanzViewLib { }
namespace Vallalia.Interfaces.DumpViewLib { }
namespace Vallalia.Interfaces.PositionViewLib { }
namespace Vallalia.Interop.Utils { }
namespace Vallalia.Kanzlei.Interface { }
namespace Vallalia.Kanzlei.Logging { }
namespace Vallalia.Kanzlei.Text.C1Connector { }
namespace Vallalia.KanzleiBase.Tools { }
namespace Vallalia.OpenEurPlaCompanion.Interfaces { }
namespace Vallalia.Rechnungswesen.Translations { }
namespace Vallalia.StammDaten.BusinessObjects { }
