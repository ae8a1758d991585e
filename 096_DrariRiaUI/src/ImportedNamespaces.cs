// Namespaces that 096's files import and no file declares, declared empty so the using lines
// resolve (as 033_Vallalia/src/Vallalia/ImportedNamespaces.cs does for the other parts).
namespace Vallalia.Infrastructure.Domain.Repositories { }
namespace DrariRia.UI.Converter { }
namespace DrariRia.UI.Extensions { }
namespace DrariRia.UI.Messages { }
namespace DrariRia.BusinessLogic.SachkontoOperations { }
namespace Vallalia.Common.Ui.Converter { }
namespace Vallalia.Common.Ui.MvvmBase { }
namespace Vallalia.Common.Ui.ViewModels { }
namespace Vallalia.Rechnungswesen.DataOperations { }
namespace Vallalia.Data.Search { }
namespace Vallalia.Common.OsTools.LogFile { }
namespace Vallalia.Interfaces.Core { }
namespace Vallalia.Common.OsTools.Extensions { }
namespace Vallalia.Common.OsTools.IO { }
namespace Vallalia.Common.Ui.Services.History { }
namespace Vallalia.Events { }
namespace Vallalia.Navigation { }
namespace DrariRia.UI.Localization { }
namespace Vallalia.Rechnungswesen.Autobuchung { }
namespace Vallalia.Rechnungswesen.Budget { }
namespace Vallalia.Localization { }
namespace Vallalia.Parameters { }
namespace Vallalia.SecurityObjects { }
namespace Vallalia.Windows.CommonControls { }
namespace Microsoft.WindowsAPICodePack.Shell { }
