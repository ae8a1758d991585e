/*
 * Extends the DTAUS payment-line and export interfaces with SEPA data: BIC and IBAN for both
 * parties, a mandate reference and signature date, and the exporter's BIC, IBAN and creditor
 * identifier.
 */
using System;

using Vallalia.Fibu.Clearing.DTAUS;

namespace Vallalia.Fibu.Clearing.Sepa
{
    public interface ISEPABewegung : System.IComparable, IDTAUSBewegung
    {
        string AuftraggeberBIC { get; set; }
        string AuftraggeberIBAN { get; set; }
        string EmpfaengerBIC { get; set; }
        string EmpfaengerIBAN { get; set; }
        string MandantsReferenz { get; set; }
        DateTime DatumSignatur { get; set; }
    }

    public interface ISEPAExport : IDTAUSExport
    {
        string Bic { get; set; }
        string Iban { get; set; }
        string CreditorIdentifier { get; set; }
    }
}   // Namespace
