// Namespaces that files of this part import and that no file declares (as 033's ImportedNamespaces.cs does for the
// others), so that their using lines resolve.
namespace Vallalia.Common.OSTools { }
namespace Vallalia.Common.OsTools.Ported { }
namespace Vallalia.Common.Ui.ModelBase { }
namespace Vallalia.Data.Graph { }
namespace Vallalia.Common.OsTools.Statistics { }
namespace Vallalia.Rechnungswesen.KontoAuszugManager.Data.Fibu { }
namespace Vallalia.Rechnungswesen.KontoAuszugManager.Lib.Models.Bausteine { }
