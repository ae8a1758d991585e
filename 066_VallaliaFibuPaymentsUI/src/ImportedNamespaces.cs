// Namespaces that files of this part import and that no file declares (as 033's
// ImportedNamespaces.cs does for the others), so that their using lines resolve.
namespace Vallalia.Core.UI.Controls.WindowExtensions { }
namespace Vallalia.Environments.Abstractions { }
namespace Vallalia.Fibu.Payments.UI.Views.Starters { }
namespace Vallalia.Fibu.Payments.UI.Model { }
namespace Vallalia.Fibu.Payments.UI.Model.Suggestions { }
namespace Vallalia.Fibu.Payments.UI.Utils { }
namespace Vallalia.Fibu.Payments.UI.Utils.Extensions { }
