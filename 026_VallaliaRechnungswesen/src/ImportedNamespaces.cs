// Namespaces that files of this part import and that no file declares (as 033's ImportedNamespaces.cs does for the
// others), so that their using lines resolve.
namespace DrariRia.Library { }
namespace Vallalia.ApplicationContext { }
namespace Vallalia.AuswertungenLib { }
namespace Vallalia.BusinessObjects.DBIntf { }
namespace Vallalia.BusinessObjects.Reporting { }
namespace Vallalia.Common.Controls.FilterControl { }
namespace Vallalia.Data.Rechnungswesen.DataFactories { }
namespace Vallalia.Data.Rechnungswesen.Entities { }
namespace Vallalia.ExtensionMethoden { }
namespace Vallalia.MVC.Patterns { }
namespace Vallalia.MVC.Patterns.CommandInvoker { }
namespace Vallalia.RW.Lib.Utility { }
namespace Vallalia.Rechnungswesen.Auswertungen { }
namespace Vallalia.Rechnungswesen.Contracts { }
namespace Vallalia.Rechnungswesen.DataModel { }
namespace Vallalia.Rechnungswesen.Library { }
namespace Vallalia.Rechnungswesen.StandIo { }
namespace Vallalia.Rechnungswesen.Auswertungen.Ansichten { }
namespace Vallalia.Rechnungswesen.Services { }
namespace Vallalia.Rechnungswesen.ViewModel { }
