// Namespaces that files of this part import and that no file declares (as 033's ImportedNamespaces.cs does for the
// others), so that their using lines resolve.
namespace Vallalia.BusinessObjects.Infos { }
namespace Vallalia.DataStructs { }
namespace Vallalia.Rechnungswesen.LookUpData { }
namespace Vallalia.Rechnungswesen.Steuerkanzlei { }
namespace Vallalia.Rechnungswesen.Xbrl.DeterminationOfTaxableIncomeSpec16 { }
namespace Vallalia.Rechnungswesen.Xbrl.DeterminationOfTaxableIncomeSpec17 { }
namespace Vallalia.Rechnungswesen.Xbrl.XbrlPara { }
namespace Vallalia.Rechnungswesen.exFunc { }
