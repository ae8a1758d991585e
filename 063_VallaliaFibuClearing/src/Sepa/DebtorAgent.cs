using System;
using System.Xml;

namespace Vallalia.Fibu.Clearing.Sepa
{
    class DebtorAgent
    {
        internal FinancialInstitutionIdentification FinInstnId { get; set; } = new FinancialInstitutionIdentification();
    }
}
