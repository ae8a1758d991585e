using System;
#nullable disable
namespace DrariRia.Controls.Edit;

/// <summary>
/// Steuerelement für Eingabe eines Mandanten in die Stammdaten
/// </summary>
public partial class EditMandantControl
{
    /// <summary>Flags für die einzelnen TabPages</summary>
    [Flags]
    private enum TabPages
    {
        /// <summary>Kein Fenster</summary>
        None = 0,
        /// <summary>Allgemein</summary>
        Allgemein = 1,
        /// <summary>Geschäftsführer</summary>
        Geschaeftsfuehrer = 2,
        /// <summary>Gesellschafter</summary>
        Gesellschafter = 4,
        /// <summary>Zeiträume</summary>
        Zeitraeume = 8,
        /// <summary>Registrierung</summary>
        Registrierung = 16,
        /// <summary>Adressen</summary>
        Adressen = 32, // 0x00000020
        /// <summary>Checkliste</summary>
        Checkliste = 64, // 0x00000040
        /// <summary>Aufsichtsrat</summary>
        Aufsichtsrat = 128, // 0x00000080
        /// <summary>Bestand</summary>
        Bestand = 256, // 0x00000100
        /// <summary>Bankverbindungen</summary>
        Bankverbindungen = 512, // 0x00000200
        /// <summary>Betriebsstätten</summary>
        Betriebsstaetten = 1024, // 0x00000400
        /// <summary>Alle</summary>
        All = Betriebsstaetten | Bankverbindungen | Bestand | Aufsichtsrat | Checkliste | Adressen | Registrierung | Zeitraeume | Gesellschafter | Geschaeftsfuehrer | Allgemein, // 0x000007FF
    }
}
