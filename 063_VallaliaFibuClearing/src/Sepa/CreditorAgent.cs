using System;
using System.Xml;

namespace Vallalia.Fibu.Clearing.Sepa
{
    class CreditorAgent
    {
        internal FinancialInstitutionIdentification FinInstnId { get; set; } = new FinancialInstitutionIdentification();
    }
}
