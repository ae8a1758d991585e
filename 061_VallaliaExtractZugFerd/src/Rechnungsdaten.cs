using System;

namespace Vallalia.ExtractZugFerd
{
    /// <summary>
    /// Die Rechnungsdaten, die eine ZUGFeRD-PDF in ihrer eingebetteten XML-Rechnung trägt.
    /// Eine PDF ohne ZUGFeRD-Rechnung ergibt IsZugFerd false und sonst leere Werte.
    /// </summary>
    public class Rechnungsdaten
    {
        /// <summary>True, wenn die Daten aus einer eingebetteten ZUGFeRD-Rechnung stammen.</summary>
        public bool IsZugFerd { get; set; }

        /// <summary>Name der eingebetteten XML-Datei (ZUGFeRD-invoice.xml, zugferd-invoice.xml, factur-x.xml).</summary>
        public string XmlName { get; set; }

        /// <summary>Die eingebettete XML-Rechnung im Wortlaut.</summary>
        public string Xml { get; set; }

        public string Rechnungsnummer { get; set; }
        public DateTime? Rechnungsdatum { get; set; }
        public DateTime? Faelligkeitsdatum { get; set; }
        public string Waehrung { get; set; }

        public string Verkaeufer { get; set; }
        public string VerkaeuferUStIdNr { get; set; }
        public string Kaeufer { get; set; }
        public string Iban { get; set; }

        public decimal? Nettobetrag { get; set; }
        public decimal? Steuerbetrag { get; set; }
        public decimal? Bruttobetrag { get; set; }
        public decimal? Zahlbetrag { get; set; }
    }
}
