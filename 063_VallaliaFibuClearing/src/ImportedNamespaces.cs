// Namespaces that files of this part import and that no file declares (as 033's ImportedNamespaces.cs does for the
// others), so that their using lines resolve.
namespace Vallalia.Common.Controls.Printing { }
namespace Vallalia.DataTools { }
namespace Vallalia.Data.Insert { }
namespace Vallalia.General.COM.Utils { }
namespace DrariRia.Security { }
namespace Vallalia.Connector.ADO { }
namespace Vallalia.CommonApp { }
namespace Vallalia.CommonApp.Sepa { }
namespace Vallalia.Controllib { }
namespace Vallalia.DevX { }
namespace Vallalia.Connector.Common { }
