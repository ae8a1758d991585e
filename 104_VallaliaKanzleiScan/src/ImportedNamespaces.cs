// Namespaces that 104's files import and no file declares, declared empty so the using lines
// resolve (as 107_vallaliaworkflow3ui/src/ImportedNamespaces.cs does): Portal.ScanService was the
// scan service's web reference, which is not in the first commit and of which Rows.cs uses nothing.
namespace Vallalia.Kanzlei.Scan.Portal.ScanService { }
