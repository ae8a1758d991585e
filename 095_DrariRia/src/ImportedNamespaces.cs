// Namespaces that files of this part import and that no file declares (as 033's ImportedNamespaces.cs does for the
// others), so that their using lines resolve. Not declared: Vallalia.System.Messaging.Messages
// (Vallalia.System would hide System) and Vallalia.Controls.Resources (it would hide the Resources classes).
namespace Vallalia.AuthClient { }
namespace DALC.Framework { }
namespace DrariRia.Abstractions { }
namespace DrariRia.BusinessLogic { }
namespace DrariRia.Setting { }
namespace DrariRia.UI.WinForms.Helpers { }
namespace Vallalia.Anlag.BusinessObjects { }
namespace Vallalia.Auth.Client { }
namespace Vallalia.BusinessObjects.Experts.Free { }
namespace Vallalia.Constants { }
namespace Vallalia.Controls.EditPerson { }
namespace Vallalia.CryptoService.Interface { }
namespace Vallalia.DALC.Rechnungswesen { }
namespace Vallalia.DALC.Stammdaten { }
namespace Vallalia.Debugging { }
namespace Vallalia.Domcom { }
namespace Vallalia.Infrastructure.FennelSoft { }
namespace Vallalia.Office { }
namespace Vallalia.Protokoll { }
namespace Vallalia.Scan.BetreuungsdatenErfassung { }
namespace Vallalia.Steuern.Lib { }
namespace Vallalia.Steuerung.Templates { }
namespace Vallalia.Stp { }
namespace Vallalia.Translations { }
namespace Vallalia.UI.SDI.ControlCenter { }
namespace Vallalia.Win.Framework { }
namespace dcLibrary { }
namespace Vallalia.Common.Modules { }
namespace Vallalia.Interop.Stammdaten { }
