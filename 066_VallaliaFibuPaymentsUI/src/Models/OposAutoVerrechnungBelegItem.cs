/*
 * Immutable pairing of a payment document with its automatic offsetting entry; both are required,
 * and a null for either throws ArgumentNullException.
 */
#nullable disable
using System;
using Vallalia.Rechnungswesen;

namespace Vallalia.Fibu.Payments.UI.Models
{
    internal class OposAutoVerrechnungBelegItem
    {

        public OposAutoVerrechnungBelegItem (OposZahlungsbeleg zahlungsbeleg, OposAutoVerrechnungDataItem verrechnung)
        {
            Zahlungsbeleg = zahlungsbeleg ?? throw new ArgumentNullException(nameof(zahlungsbeleg));
            Verrechnung = verrechnung ?? throw new ArgumentNullException(nameof(verrechnung));
        }


        public OposAutoVerrechnungDataItem Verrechnung { get; }


        public OposZahlungsbeleg Zahlungsbeleg { get; }
    }
}
