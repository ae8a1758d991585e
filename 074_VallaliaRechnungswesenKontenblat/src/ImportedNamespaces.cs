// Namespaces that files of this part import and that no file declares (as 033's ImportedNamespaces.cs does for the
// others), so that their using lines resolve.
namespace Vallalia.Buchhaltung.DataProvider.I { }
namespace Vallalia.Common.OsTools.Primitives { }
namespace Vallalia.Rechnungswesen.DataProvider.I { }
namespace Vallalia.Rechnungswesen.Kontenblatt.Lib.Models.AbstimmRegeln { }
namespace Vallalia.Windows.DataProvider.I { }
namespace Vallalia.Rechnungswesen.Kontenblatt.Lib.Utilities { }
namespace Vallalia.Rechnungswesen.Kontenblatt.Lib.Model { }
namespace Vallalia.Rechnungswesen.Abstimmen { }
namespace Vallalia.Common.OsTools.Drawing { }
namespace Vallalia.Common.OsTools.Util { }
namespace Vallalia.Common.Reporting.Pdf { }
namespace Vallalia.Common.Reporting.Print { }
namespace Vallalia.Kontenblatt.Model { }
namespace Vallalia.Kontenblatt.Model.Printing { }
namespace Vallalia.BusinessObjects.Rechnungswesen.SearchResults { }
namespace Vallalia.BusinessObjects.Lib.Types { }
namespace DrariRia.Lib.Interfaces { }
namespace Vallalia.Common.WPF.Base { }
namespace Vallalia.Common.WPF.Base.Command { }
