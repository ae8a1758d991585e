// Namespaces that files of this part import and that no file declares (as 033's ImportedNamespaces.cs does for the
// others), so that their using lines resolve.
namespace Vallalia.Common.Util.IE.Extensions { }
namespace Vallalia.Controls.RechnungswesenExtensions { }
namespace Vallalia.FiBu.Buchung { }
namespace Vallalia.FiBu.Utils { }
namespace Vallalia.IE.IBenutzer { }
namespace Vallalia.IE.IGlobal { }
namespace Vallalia.Rechnungswesen.Wpf.ViewModels.Extensions { }
namespace Vallalia.Rechnungswesen.Wpf.Windows { }
