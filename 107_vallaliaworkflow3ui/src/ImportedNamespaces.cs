// Namespaces that 107's files import and no file declares, declared empty so the using lines
// resolve (as 033_Vallalia/src/Vallalia/ImportedNamespaces.cs does for the other parts).
namespace vallalia.workflow3.ui.LocalResources { }
namespace vallalia.workflow3.ui.ViewModels { }
namespace Vallalia.Workflow3.Objects { }
namespace Vallalia.Common.Ui.Utility { }
namespace Vallalia.Auth.Lib { }
