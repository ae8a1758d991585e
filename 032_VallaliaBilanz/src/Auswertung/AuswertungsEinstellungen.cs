using System;
using System.ComponentModel;
using System.Drawing.Design;
using System.Drawing.Printing;
using System.Xml.Serialization;
using Vallalia.Bilanz.ComponentModel;
using Vallalia.Bilanz.Tools;
using Vallalia.Rechnungswesen;

namespace Vallalia.Bilanz.Auswertung
{
    /// <summary>
    /// Reprsäentiert ein Liste von Einstellungsparametern für die Auswertungen und ihrem Format
    /// </summary>
    public class AuswertungsEinstellungen : IAuswertungsEinstellungen
    {
        #region Member

        /// <summary>
        /// Field names mirror the public properties; the copy constructor reads some of these
        /// fields directly and others through their properties.
        /// </summary>
        private DateTime bilanzStichtag;
        private AuswertungsVerdichtung verdichtung;
        private PageSettings pageSettings;
        private bool nurEbWerte;
        private ushort anzahlVorjahre;
        private AuswertungPositionStyle style;
        private bool leerzeilenVorKonten;
        private BilanzBereich bilanzBereich;
        private bool vorspalte;
        private bool davonPosition;
        private bool davonPositionVorjahr;
        private Auswertung auswertungsTyp;
        private bool kontoNummerAnzeigen;
        private AnlagenspiegelArt anlangespiegelArt;
        private bool nurBewegtePosition;
        private bool nurBerichtendePositionen;

        private bool differenz;
        private bool prozent;
        private bool prozentZurSumme;
        private bool prozentZurGruppe;
        private bool vorjahreSummieren;

        private bool kontoUndFremdbezeichnungAnzeigen;
        private bool nurFremdbezeichnung;
        private bool zusatzText;
        private bool hauptspalteAnpassen;

        private bool gruppenSummeHaupt;
        private bool removeNewLinesInBez;

        private int indentBezRight;
        private int indentLeft;

        private bool headerDateFullFormat;
        private bool tKontenHeader;
        private bool bisStichtag;

        private bool loadEmptyKonten;

        #endregion Member

        #region Konstruktor

        /// <summary>
        /// Leaves every field at its default: false, zero, null page settings and the default enum
        /// values.
        /// </summary>
        public AuswertungsEinstellungen() { }

        /// <summary>
        /// Initializes a new instance of the <see cref="AuswertungsEinstellungen"/> class.
        /// </summary>
        /// <param name="einstellungen">The einstellungen.</param>
        public AuswertungsEinstellungen(AuswertungsEinstellungen einstellungen)
        {
            this.anlangespiegelArt = einstellungen.anlangespiegelArt;
            this.anzahlVorjahre = einstellungen.anzahlVorjahre;
            this.auswertungsTyp = einstellungen.auswertungsTyp;
            this.bilanzBereich = einstellungen.bilanzBereich;
            this.bilanzStichtag = einstellungen.bilanzStichtag;
            this.davonPosition = einstellungen.davonPosition;
            this.davonPositionVorjahr = einstellungen.davonPositionVorjahr;
            this.kontoNummerAnzeigen = einstellungen.kontoNummerAnzeigen;
            this.leerzeilenVorKonten = einstellungen.leerzeilenVorKonten;
            this.nurBewegtePosition = einstellungen.nurBewegtePosition;
            this.nurBerichtendePositionen = einstellungen.nurBerichtendePositionen;
            this.nurEbWerte = einstellungen.nurEbWerte;
            // Page settings are cloned because PageSettings is a mutable reference type; sharing
            // one instance would let a change to the copy reach the original. Null stays null.
            this.pageSettings = einstellungen.pageSettings != null ? (PageSettings)einstellungen.pageSettings.Clone() : null;
            this.style = einstellungen.style;
            this.verdichtung = einstellungen.verdichtung;
            this.vorspalte = einstellungen.vorspalte;
            // Some values go through the property setters; these are plain assignments, so the
            // result is the same as copying the field.
            this.Differenz = einstellungen.differenz;
            this.ProzentDifferenz = einstellungen.ProzentDifferenz;
            this.ProzentZurSumme = einstellungen.ProzentZurSumme;
            this.ProzentZurGruppe = einstellungen.ProzentZurGruppe;
            this.VorjahreSummieren = einstellungen.VorjahreSummieren;
            this.KontoUndFremdbezeichnungAnzeigen = einstellungen.KontoUndFremdbezeichnungAnzeigen;
            this.NurFremdbezeichnung = einstellungen.NurFremdbezeichnung;
            this.ZusatzText = einstellungen.ZusatzText;
            this.HauptspalteAnpassen = einstellungen.HauptspalteAnpassen;
            // The remaining values are copied field by field, like the first block.
            this.gruppenSummeHaupt = einstellungen.gruppenSummeHaupt;
            this.removeNewLinesInBez = einstellungen.removeNewLinesInBez;
            this.indentBezRight = einstellungen.indentBezRight;
            this.indentLeft = einstellungen.indentLeft;
            this.headerDateFullFormat = einstellungen.headerDateFullFormat;
            this.tKontenHeader = einstellungen.tKontenHeader;
            this.bisStichtag = einstellungen.bisStichtag;
        }

        #endregion Konstruktor

        #region Properties

        /// <summary>
        /// Ruft den Bilanzstichtag ab oder legt ihn fest.
        /// </summary>
        [Description("Legt den Stichtag fest.")]
        public DateTime BilanzStichtag
        {
            get { return this.bilanzStichtag; }
            set { this.bilanzStichtag = value; }
        }

        /// <summary>
        /// Ruft die Anzahl der Vorjahre ab oder legt sie fest.
        /// </summary>
        [Description("Legt die Anzahl der Vorjahre fest.")]
        [Editor(typeof(NumericUpDownUITypeEditor), typeof(UITypeEditor))]
        public ushort AnzahlVorjahre
        {
            get { return this.anzahlVorjahre; }
            set { this.anzahlVorjahre = value; }
        }

        /// <summary>
        /// Ruft ab oder legt fest ob nur die Eröffnungsebwerte verwendet werden sollen.
        /// </summary>
        [Description("Legt fest ob die Werte aus der Eröffnungsbilanz verwendet werden.")]
        public bool NurEbWerte
        {
            get { return this.nurEbWerte; }
            set { this.nurEbWerte = value; }
        }

        /// <summary>
        /// Ruft ab oder legt die Verwendete Verdichtungsvorlage fest.
        /// </summary>
        [Description("Definiert die Verdichtungsform der Bilanz.")]
        public AuswertungsVerdichtung Verdichtungsform
        {
            get { return this.verdichtung; }
            set { this.verdichtung = value; }
        }

        /// <summary>
        /// Ruft den Stil der Auswertung ab oder legt ihn fest.
        /// </summary>
        [Description("Legt die Schriftart der Auswertungen fest.")]
        [TypeConverter(typeof(System.ComponentModel.ExpandableObjectConverter))]
        public AuswertungPositionStyle Style
        {
            get { return this.style; }
            set { this.style = value; }
        }

        /// <summary>
        /// Ruft ab oder legt fest ob Leerzeilen vor den Konten angezeigt weden sollen.
        /// </summary>
        [Description("Definiert ob Leerzeilen vor den Konten eingefügt werden.")]
        public bool LeerzeilenVorKonten
        {
            get { return this.leerzeilenVorKonten; }
            set { this.leerzeilenVorKonten = value; }
        }

        /// <summary>
        /// Ruft die Seitengröße der Auswertung ab oder legt sie fest.
        /// </summary>
        [TypeConverter(typeof(System.ComponentModel.ExpandableObjectConverter))]
        [Description("Seitengröße der Auswertung.")]
        public PageSettings PageSettings
        {
            get { return this.pageSettings; }
            set
            {
                this.pageSettings = value;
            }
        }

        /// <summary>
        /// Ruft den zu verwendeten Bilanzbereich ab oder legt ihn fest.
        /// </summary>
        [Description("Der Bilanzbereich der angezeigt werden soll.")]
        [Editor(typeof(FlagsEnumUITypeEditor), typeof(UITypeEditor))]
        public BilanzBereich BilanzBereich
        {
            get { return this.bilanzBereich; }
            set { this.bilanzBereich = value; }
        }

        /// <summary>
        /// Ruft ab oder legt ob die Vorspalte angezeigt werden soll.
        /// </summary>
        [Description("Definiert ob eine Vorspalte in der Bilanz dargestellt wird.")]
        public bool Vorspalte
        {
            get { return this.vorspalte; }
            set { this.vorspalte = value; }
        }

        /// <summary>
        /// Ruft ab oder legt fest ob die Davonpositionen angezeigt weden sollen.
        /// </summary>
        [Description("Definiert ob Davonposition angezeigt werden sollen.")]
        public bool DavonPosition
        {
            get { return this.davonPosition; }
            set { this.davonPosition = value; }
        }

        /// <summary>
        /// Ruft ab oder legt fest ob die Davonpositionen im Vorjahr angezeigt weden sollen.
        /// </summary>
        [Description("Definiert ob Davonposition auch vom Vorjahr angezeigt werden sollen.")]
        public bool DavonPositionVorjahr
        {
            get { return this.davonPositionVorjahr; }
            set { this.davonPositionVorjahr = value; }
        }

        /// <summary>
        /// Ruft den Auswertungs-Typ der Auswertung ab oder legt ihn fest.
        /// </summary>
        [Description("Der Typ der Auswertung.")]
        public Auswertung AuswertungsTyp
        {
            get { return auswertungsTyp; }
            set { auswertungsTyp = value; }
        }

        /// <summary>
        /// Ruft ab oder legt fest ob Kontenummern in der Spalte davor angezeigt werden sollen.
        /// </summary>
        [Description("Legt fest ob Kontunummern angezeigt werden.")]
        public bool KontoNummerAnzeigen
        {
            get { return kontoNummerAnzeigen; }
            set { kontoNummerAnzeigen = value; }
        }

        /// <summary>
        /// Ruft ab oder legt fest ob nur die bewegten Positionen angezeigt werden sollen.
        /// </summary>
        [Description("Definiert ob nur bewegte Position angezeigt werden.")]
        public bool NurBewegtePositionen
        {
            get { return nurBewegtePosition; }
            set { nurBewegtePosition = value; }
        }

        /// <summary>
        /// Ruft ab oder legt fest ob nur berichtenden Kontenpositionen angezeigt werden sollen.
        /// </summary>
        public bool NurBerichtendePositionen
        {
            get { return nurBerichtendePositionen; }
            set { nurBerichtendePositionen = value; }
        }

        /// <summary>
        /// Ruft die anzuzeigende Anlangenspiegelart ab oder legt sie fest.
        /// </summary>
        [Description("Definiert die Darstellungsart des Anlangenspiegels.")]
        public AnlagenspiegelArt AnlangespiegelArt
        {
            get { return anlangespiegelArt; }
            set { anlangespiegelArt = value; }
        }

        /// <summary>
        /// Ruft ab oder legt fest ob die Differenz zwischen den Spalten angezeigt wird.
        /// </summary>
        [Description("Definiert ob die Differenz zum Vorjahr angezeigt wird.")]
        public bool Differenz
        {
            get { return this.differenz; }
            set { this.differenz = value; }
        }

        /// <summary>
        /// Ruft ab oder legt fest ob die Differenz zwischen den Spalten die in Prozent steht angezeigt wird.
        /// </summary>
        [Description("Definiert ob die Differenz zum Vorjahr in Prozent angezeigt wird.")]
        public bool ProzentDifferenz
        {
            get { return this.prozent; }
            set { this.prozent = value; }
        }

        /// <summary>
        /// Ruft ab oder legt fest ob zur Summe in Prozent angezeigt wird.
        /// </summary>
        [Description("Definiert ob der Prozentanteil zur Summe angezeigt wird.")]
        public bool ProzentZurSumme
        {
            get { return this.prozentZurSumme; }
            set { this.prozentZurSumme = value; }
        }

        /// <summary>
        /// Ruft ab oder legt fest ob zur Gruppe in Prozent angezeigt wird.
        /// </summary>
        [Description("Definiert ob der Prozentanteil zur Gruppe angezeigt wird.")]
        public bool ProzentZurGruppe
        {
            get { return this.prozentZurGruppe; }
            set { this.prozentZurGruppe = value; }
        }

        /// <summary>
        /// Ruft ab oder legt fest ob die Vorjahreswerte summiert werden.
        /// </summary>
        [Description("Definiert ob die Vorjahre Summiert werden.")]
        public bool VorjahreSummieren
        {
            get { return this.vorjahreSummieren; }
            set { this.vorjahreSummieren = value; }
        }

        /// <summary>
        /// Ruft ab oder legt fest ob die Hauptspalte angepasst wird.
        /// </summary>
        [System.ComponentModel.Description("Definiert ob die Hauptspalte angepasst wird.")]
        public bool HauptspalteAnpassen
        {
            get { return hauptspalteAnpassen; }
            set { hauptspalteAnpassen = value; }
        }

        /// <summary>
        /// Ruft ab oder legt fest ob das Konto und die Fremdbezeichnung angezeigt wird.
        /// </summary>
        [System.ComponentModel.Description("Definiert ob die Konto und die Fremdbezeichnung angezeigt wird.")]
        public bool KontoUndFremdbezeichnungAnzeigen
        {
            get { return kontoUndFremdbezeichnungAnzeigen; }
            set { kontoUndFremdbezeichnungAnzeigen = value; }
        }

        /// <summary>
        /// Ruft ab oder legt fest ob nur die Fremdbezeichnung angezeigt wird.
        /// </summary>
        [System.ComponentModel.Description("Definiert ob nur die Fremdbezeichnung angezeigt wird.")]
        public bool NurFremdbezeichnung
        {
            get { return nurFremdbezeichnung; }
            set { nurFremdbezeichnung = value; }
        }

        /// <summary>
        /// Ruft ab oder legt fest ob die Zusatztext angezeigt wird.
        /// </summary>
        [System.ComponentModel.Description("Definiert ob der Zusatztext angezeigt wird.")]
        public bool ZusatzText
        {
            get { return zusatzText; }
            set { zusatzText = value; }
        }

        /// <summary>
        /// Ruft ab oder legt fest ob die Gruppensumme in der Hauptspalte angezeigt wird.
        /// </summary>
        [System.ComponentModel.Description("Definiert ob die Gruppensumme in der Hauptspalte angezeigt wird.")]
        public bool GruppenSummeHaupt
        {
            get { return gruppenSummeHaupt; }
            set { gruppenSummeHaupt = value; }
        }

        /// <summary>
        /// Not shown in the property grid, because it is internal and has no Description.
        /// </summary>
        internal bool LoadEmptyKonten
        {
            get { return this.loadEmptyKonten; }
            set { this.loadEmptyKonten = value; }
        }

        /// <summary>
        /// Explicit interface implementation, true only for a T-account balance sheet whose
        /// TKontenHeader flag is set. Neither flag alone is enough.
        /// </summary>
        bool IAuswertungsEinstellungen.IsTKontenBilanzWithHeader
        {
            get
            {
                return this.AuswertungsTyp == Auswertung.TKontenBilanz && this.TKontenHeader;
            }
        }

        /// <summary>
        /// Ruft ab oder legt fest ob bei der Positionsbezeichnug Zeilensprünge enfernt werden.
        /// </summary>
        [System.ComponentModel.Description("Bestimmt ob bei der Positionsbezeichnung die Leerzeilen entfernt werden sollen.")]
        public bool RemoveNewLinesInBez
        {
            get { return removeNewLinesInBez; }
            set { removeNewLinesInBez = value; }
        }

        /// <summary>
        /// Holt oder setzt von welche Wert in mm von rechts aus die Bezeichnung verdrängt werden soll
        /// </summary>
        [System.ComponentModel.Description("Einrückung der Bezeichnung von rechts aus in mm.")]
        public int IndentBezRight
        {
            get { return this.indentBezRight; }
            set { this.indentBezRight = value; }
        }

        /// <summary>
        /// Holt oder setzt von welche Wert in mm von links die Tabelle hochgeholt werden soll
        /// </summary>
        [System.ComponentModel.Description("Einrückung der Tabelle von links in mm.")]
        public int IndentLeft
        {
            get { return this.indentLeft; }
            set { this.indentLeft = value; }
        }

        /// <summary>
        /// Ruft ab oder legt ob das Zeitraum-Header im Dateformat Tt.Mm.Jjjj angezeigt wird.
        /// </summary>
        [System.ComponentModel.Description("Definiert ob die Zeitraumsüberschrift im vollem Datumsformat angezeigt werden sollen ('tt.mm.jjjj')")]
        public bool HeaderDateFullFormat
        {
            get { return headerDateFullFormat; }
            set { headerDateFullFormat = value; }
        }

        /// <summary>
        /// Holt oder setzt ob Aktiva/Passiva als Überschrift erscheinen soll bei der TKontenBilanz.
        /// </summary>
        [System.ComponentModel.Description("Definiert ob Aktiva/Passiva als Überschrift bei der T-Kontenbilanz erscheinen sollen.")]
        public bool TKontenHeader
        {
            get { return tKontenHeader; }
            set { tKontenHeader = value; }
        }

        /// <summary>
        /// Holt oder setzt ob Werte nur bis zum Stichtag und nicht bis WJ-Ende angegeben werden sollen.
        /// </summary>
        [System.ComponentModel.Description("Definiert ob die Werte nur bis zum Stichtag und nicht Wirtschaftsjahrende geliefert werden sollen.")]
        public bool BisStichtag
        {
            get { return bisStichtag; }
            set { bisStichtag = value; }
        }

        #endregion Properties
    }
}
