/*
 * Shared enums for the clearing code: a DTAUS credit/debit marker, payment key codes, processing
 * results and the payment format kind. It also holds the interfaces that describe one DTAUS
 * payment line and the ordering account of an export. The interfaces only declare properties, and
 * IDTAUSBewegung also requires CompareTo through IComparable.
 */
using System;

namespace Vallalia.Fibu.Clearing
{
    public enum KennzeichenDTAUS
    {
        /// <summary>
        /// -1 keeps the unset state apart from both real values, so a default of 0 still means
        /// Gutschrift.
        /// </summary>
        NotSet = -1,
        Gutschrift = 0,
        Lastschrift = 1,
    }

    public enum KennzeichenZahlung
    {
        None = 0,
        Abbuchungsauftrag = 4,
        Einzugsermaechtigung = 5,
        Ueberweisungsgutschrift = 51,
        // Another version's names, as DTAUSExport and SEPAExport use them
        NotSet = None,
        Gutschrift = Ueberweisungsgutschrift,
        Ueberweisung = Ueberweisungsgutschrift,
        MitEinzugsermaechtigung = Einzugsermaechtigung,
        Mandatszahlung = Einzugsermaechtigung,
    }

    public enum VerarbeitungsErgebnis
    {
        None = 0,
        OK = 1,
        Fehlerhaft = 2,
        Abbruch = 3,
        NegativerSaldo = 4,
        AngabenKorrekt = 5,
        AngabenFehlen = 6,
        DateiKannNichtErstelltWerden = 7,
    }

    public enum ZahlungsverkehrsArten
    {
        Unknown = 0,
        DTAUS = 1,
        SEPA = 2,
        EDIFACT = 3,
    }
}

namespace Vallalia.Fibu.Clearing.DTAUS
{
    public interface IDTAUSBewegung : System.IComparable
    {
        long AuftraggeberBlz { get; set; }
        long AuftraggeberKto { get; set; }
        string AuftraggeberName { get; set; }
        decimal Betrag { get; set; }
        long EmpfaengerBlz { get; set; }
        long EmpfaengerKto { get; set; }
        string EmpfaengerName { get; set; }
        long PersonenKonto { get; set; }
        string Kundennummer { get; set; }
        uint Kostenstelle { get; set; }
        uint Kostentraeger { get; set; }
        decimal Zahlbetrag { get; set; }
        decimal Skontobetrag { get; set; }
        int SkontoStS { get; set; }
        KennzeichenZahlung Schluessel { get; set; }
        int Steuerschl { get; set; }
        string Verwendungszweck { get; set; }
        string ManuellerVerwendungszweck { get; set; }
        string[] VwZwArr { get; set; }
        string BelegNummer { get; set; }
        DateTime BelegDatum { get; set; }
        uint Kennz13b { get; set; }
        /// <summary>
        /// None (0) is the default value of this property's type.
        /// </summary>
        VerarbeitungsErgebnis Ergebnis { get; set; }
    }

    public interface IDTAUSExport
    {
        long Bankleitzahl { get; set; }
        long Konto { get; set; }
        string Kontoinhaber { get; set; }
        KennzeichenDTAUS KennzeichenDTAUS { get; set; }
    }
}   // Namespace
