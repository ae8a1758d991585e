// Namespaces that files of this part import and that no file declares (as 033's ImportedNamespaces.cs does for the
// others), so that their using lines resolve.
namespace Vallalia.General.COM.Utils { }
namespace DrariRia.Security { }
namespace Vallalia.Connector.ADO { }
namespace Vallalia.Connector.Common { }
