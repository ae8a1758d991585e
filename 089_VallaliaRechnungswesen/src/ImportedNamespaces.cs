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
namespace Vallalia.BusinessObjects.Reports { }
namespace Vallalia.Rechnungswesen.Xbrl.Year { }
namespace Vallalia.Rechnungswesen.Xbrl.Common { }
namespace Vallalia.Rechnungswesen.Xbrl.Essentials.References { }
namespace Vallalia.Rechnungswesen.Xbrl.Essentials.XbrlNames.Essentials.Enum.AverageTaxRateDetermination { }
namespace Vallalia.Rechnungswesen.Xbrl.Essentials.XbrlNames.Essentials.Enum.DeterminationOfTaxableIncomeSpec { }
namespace Vallalia.Rechnungswesen.Xbrl.Essentials.XbrlNames.Essentials.Enum.MinRemunerationOfMgmtDetermination { }
namespace Vallalia.Rechnungswesen.Xbrl.Essentials.XbrlSchema.Interfaces { }
namespace Vallalia.Rechnungswesen.Xbrl.Essentials.XbrlSchema.ParseResults { }
namespace Vallalia.Rechnungswesen.Xbrl.Essentials.XbrlTaxonomy.Interfaces { }
namespace Vallalia.Rechnungswesen.Xbrl.Parameters.Definitions { }
namespace Vallalia.Rechnungswesen.Xbrl.Generated.XbrlTds { }
namespace Vallalia.Rechnungswesen.Xbrl.XbrlKeys { }
namespace Vallalia.Rechnungswesen.BusinessObjects.AbrechnungMitWe { }
namespace Vallalia.Rechnungswesen.BusinessObjects.Kontenrahmen { }
