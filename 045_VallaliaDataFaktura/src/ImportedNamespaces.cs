// Namespaces that files of this part import and that no file declares (as 033's ImportedNamespaces.cs does for the
// others), so that their using lines resolve.
namespace Vallalia.Data.Faktura.IO { }
namespace Vallalia.Data.Faktura.Statics { }
