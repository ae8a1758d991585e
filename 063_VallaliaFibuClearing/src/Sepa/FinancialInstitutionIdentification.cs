using System;
using System.Xml;

namespace Vallalia.Fibu.Clearing.Sepa
{
    /// <summary>
    /// The FinInstnId of a bank: its BIC.
    /// </summary>
    class FinancialInstitutionIdentification
    {
        internal string Bic { get; set; } = string.Empty;
    }
}
