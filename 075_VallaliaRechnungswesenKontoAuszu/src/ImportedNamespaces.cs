// Namespaces that files of this part import and that no file declares (as 033's ImportedNamespaces.cs does for the
// others), so that their using lines resolve.
namespace Vallalia.BankverbindungInt { }
namespace Vallalia.Common.SepaBasics { }
namespace Vallalia.Rechnungswesen.BusinessObjects.DatenModelle { }
namespace Vallalia.Rechnungswesen.BusinessObjects.Sepa { }
namespace Vallalia.Rechnungswesen.BusinessObjects.Stammdaten { }
namespace Vallalia.Rechnungswesen.BusinessObjects.Finanzbuchhaltung { }
namespace Vallalia.Rechnungswesen.BusinessObjects.Kasse { }
namespace Vallalia.Rechnungswesen.BusinessObjects.ZahlungsVerkehr { }
