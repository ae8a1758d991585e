/*
 * Holds the settings for one report run: reporting date, number of prior years, layout, font, page
 * setup and which columns and positions appear. The Description, Editor and TypeConverter
 * attributes control how the PropertyGrid shows and edits each property. The copying constructor
 * gives each run its own copy, and UseableWertArt resolves the value type to load, writing its
 * default back into the settings.
 */
using Vallalia.Bilanz.ComponentModel;
using Vallalia.Bilanz.Tools;
using System;
using System.ComponentModel;
using System.Drawing.Design;
using System.Drawing.Printing;

namespace Vallalia.Bilanz.Auswertung2
{
    public class AuswertungsEinstellungen : IAuswertungsEinstellungen
    {
        private DateTime bilanzStichtag;
        private AuswertungsVerdichtung verdichtung;
        private PageSettings pageSettings;
        private bool nurEbWerte;
        private UInt16 anzahlVorjahre;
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
        private KontenwertArt wertArt;

        /// <summary>
        /// Leaves the fields at their language defaults: PageSettings and Style null, numbers zero,
        /// flags false and the date DateTime.MinValue; copying from such an instance fails at the
        /// PageSettings clone.
        /// </summary>
        public AuswertungsEinstellungen()
        {

        }

        /// <summary>
        /// Copies the source field by field; setting a property here has the same effect as setting
        /// its field, since the accessors only pass the value through.
        /// </summary>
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
            // The page setup is cloned so that print changes on the copy leave the source alone;
            // the source must have a non-null PageSettings or the Clone call throws a
            // NullReferenceException.
            this.pageSettings = (PageSettings)einstellungen.pageSettings.Clone();
            // The font style is not cloned, so both instances share one AuswertungPositionStyle
            // object and a change to its family, size or style shows in both.
            this.style =  einstellungen.style;
            this.verdichtung = einstellungen.verdichtung;
            this.vorspalte = einstellungen.vorspalte;
            this.Differenz = einstellungen.differenz;
            // ProzentDifferenz is backed by the field named prozent.
            this.ProzentDifferenz= einstellungen.ProzentDifferenz;
            this.ProzentZurSumme = einstellungen.ProzentZurSumme;
            this.ProzentZurGruppe = einstellungen.ProzentZurGruppe;
            this.VorjahreSummieren = einstellungen.VorjahreSummieren;
            this.KontoUndFremdbezeichnungAnzeigen = einstellungen.KontoUndFremdbezeichnungAnzeigen;
            this.NurFremdbezeichnung = einstellungen.NurFremdbezeichnung;
            this.ZusatzText = einstellungen.ZusatzText;
            this.HauptspalteAnpassen = einstellungen.HauptspalteAnpassen;
            this.gruppenSummeHaupt = einstellungen.gruppenSummeHaupt;
            this.removeNewLinesInBez = einstellungen.removeNewLinesInBez;
            this.indentBezRight = einstellungen.indentBezRight;
            this.indentLeft = einstellungen.indentLeft;
            this.headerDateFullFormat = einstellungen.headerDateFullFormat;
            this.tKontenHeader = einstellungen.tKontenHeader;
            this.bisStichtag = einstellungen.bisStichtag;
            // loadEmptyKonten is not copied, so a copy always starts with LoadEmptyKonten false,
            // while wertArt is copied as is, including a Fibu already written by UseableWertArt.
            this.wertArt = einstellungen.wertArt;
        }
 
        [Description("Legt den Stichtag fest.")]
        public DateTime BilanzStichtag
        {
            get { return bilanzStichtag; }
            set { bilanzStichtag = value; }
        }

        /// <summary>
        /// The editor attribute makes the PropertyGrid use a numeric up-down control; the UInt16
        /// type limits the value to 0 through 65535.
        /// </summary>
        [Description("Legt die Anzahl der Vorjahre fest.")]
        [Editor(typeof(NumericUpDownUITypeEditor), typeof(UITypeEditor))]
        public UInt16 AnzahlVorjahre
        {
            get { return anzahlVorjahre; }
            set { anzahlVorjahre = value; }
        }

        [Description("Legt fest ob die Werte aus der Eröffnungsbilanz verwendet werden.")]
        public bool NurEbWerte
        {
            get { return nurEbWerte; }
            set { nurEbWerte = value; }
        }

        [Description("Definiert die Verdichtungsform der Bilanz.")]
    
        public AuswertungsVerdichtung Verdichtungsform
        {
            get { return verdichtung; }
            set { verdichtung = value; }
        }
  
        /// <summary>
        /// ExpandableObjectConverter lets the PropertyGrid expand the style into its family, size
        /// and font style entries.
        /// </summary>
        [Description("Legt die Schriftart der Auswertungen fest.")]
        [TypeConverter(typeof(ExpandableObjectConverter))]
        public AuswertungPositionStyle Style
        {
            get { return style; }
            set { style = value; }
        }

        [Description("Definiert ob Leerzeilen vor den Konten eingefügt werden.")]
        public bool LeerzeilenVorKonten
        {
            get { return leerzeilenVorKonten; }
            set { leerzeilenVorKonten = value; }
        }

       

        /// <summary>
        /// ExpandableObjectConverter exposes the nested print settings, such as paper size and
        /// margins, as expandable entries in the grid.
        /// </summary>
        [TypeConverter(typeof(ExpandableObjectConverter))]
        [Description("Seitengröße der Auswertung.")]
        public PageSettings PageSettings
        {
            get { return pageSettings; }
            set { pageSettings = value; }
        }

        /// <summary>
        /// BilanzBereich is edited as a flags value, so several areas can be combined;
        /// BilanzAuswertung.GetBilanzBereich tests each of them with a bitwise AND.
        /// </summary>
        [Editor(typeof(FlagsEnumUITypeEditor), typeof(UITypeEditor))]
        [Description("Der Bilanzbereich der angezeigt werden soll.")]
        public BilanzBereich BilanzBereich
        {
            get { return bilanzBereich; }
            set { bilanzBereich = value; }
        }

        [Description("Definiert ob eine Vorspalte in der Bilanz dargestellt wird.")]
        public bool Vorspalte
        {
            get { return vorspalte; }
            set { vorspalte = value; }
        }

        [Description("Definiert ob Davonposition angezeigt werden sollen.")]
        public bool DavonPosition
        {
            get { return davonPosition; }
            set { davonPosition = value; }
        }

        [Description("Definiert ob Davonposition auch vom Vorjahr angezeigt werden sollen.")]
        public bool DavonPositionVorjahr
        {
            get { return davonPositionVorjahr; }
            set { davonPositionVorjahr = value; }
        }
  
        [Description("Der Typ der Auswertung.")]
        public Auswertung AuswertungsTyp
        {
            get { return auswertungsTyp; }
            set { auswertungsTyp = value; }
        }

        [Description("Legt fest ob Kontunummern angezeigt werden.")]
        public bool KontoNummerAnzeigen
        {
            get { return kontoNummerAnzeigen; }
            set { kontoNummerAnzeigen = value; }
        }
    
        [Description("Definiert ob nur bewegte Position angezeigt werden.")]
        public bool NurBewegtePositionen
        {
            get { return nurBewegtePosition; }
            set { nurBewegtePosition = value; }
        }

        /// <summary>
        /// The only public setting without a Description, so the PropertyGrid shows no help text
        /// for it.
        /// </summary>
        public bool NurBerichtendePositionen
        {
            get { return nurBerichtendePositionen; }
            set { nurBerichtendePositionen = value; }
        }
 
        [Description("Definiert die Darstellungsart des Anlangenspiegels.")]
        public AnlagenspiegelArt AnlangespiegelArt
        {
            get { return anlangespiegelArt; }
            set { anlangespiegelArt = value; }
        }

        [Description("Definiert ob die Differenz zum Vorjahr angezeigt wird.")]
        public bool Differenz
        {
            get { return differenz; }
            set { differenz = value; }
        }

        [Description("Definiert ob die Differenz zum Vorjahr in Prozent angezeigt wird.")]
        public bool ProzentDifferenz
        {
            get { return prozent; }
            set { prozent = value; }
        }

        [Description("Definiert ob der Prozentanteil zur Summe angezeigt wird.")]
        public bool ProzentZurSumme
        {
            get { return prozentZurSumme; }
            set { prozentZurSumme = value; }
        }

        [Description("Definiert ob der Prozentanteil zur Gruppe angezeigt wird.")]
        public bool ProzentZurGruppe
        {
            get { return prozentZurGruppe; }
            set { prozentZurGruppe = value; }
        }

        [Description("Definiert ob die Vorjahre Summiert werden.")]
        public bool VorjahreSummieren
        {
            get { return vorjahreSummieren; }
            set { vorjahreSummieren = value; }
        }

        [Description("Definiert ob die Hauptspalte angepasst wird.")]
        public bool HauptspalteAnpassen
        {
            get { return hauptspalteAnpassen; }
            set { hauptspalteAnpassen = value; }
        }

        [Description("Definiert ob die Konto und die Fremdbezeichnung angezeigt wird.")]
        public bool KontoUndFremdbezeichnungAnzeigen
        {
            get { return kontoUndFremdbezeichnungAnzeigen; }
            set { kontoUndFremdbezeichnungAnzeigen = value; }
        }

        [Description("Definiert ob nur die Fremdbezeichnung angezeigt wird.")]
        public bool NurFremdbezeichnung
        {
            get { return nurFremdbezeichnung; }
            set { nurFremdbezeichnung = value; }
        }

        [Description("Definiert ob der Zusatztext angezeigt wird.")]
        public bool ZusatzText
        {
            get { return zusatzText; }
            set { zusatzText = value; }
        }

        [Description("Definiert ob die Gruppensumme in der Hauptspalte angezeigt wird.")]
        public bool GruppenSummeHaupt
        {
            get { return gruppenSummeHaupt; }
            set { gruppenSummeHaupt = value; }
        }

        /// <summary>
        /// Internal and without a Description, so it is set from code in this assembly and is not
        /// carried over by the copying constructor.
        /// </summary>
        internal bool LoadEmptyKonten
        {
            get { return loadEmptyKonten; }
            set { loadEmptyKonten = value; }
        }

        [Description("Bestimmt ob bei der Positionsbezeichnung die Leerzeilen entfernt werden sollen.")]
        public bool RemoveNewLinesInBez
        {
            get { return removeNewLinesInBez; }
            set { removeNewLinesInBez = value; }
        }

        [Description("Einrückung der Bezeichnung von rechts aus in mm.")]
        public int IndentBezRight
        {
            get { return indentBezRight; }
            set { indentBezRight = value; }
        }

        [Description("Einrückung der Tabelle von links in mm.")]
        public int IndentLeft
        {
            get { return indentLeft; }
            set { indentLeft = value; }
        }

        [Description("Definiert ob die Zeitraumsüberschrift im vollem Datumsformat angezeigt werden sollen ('tt.mm.jjjj')")]
        public bool HeaderDateFullFormat
        {
            get { return headerDateFullFormat; }
            set { headerDateFullFormat = value; }
        }

        [Description("Definiert ob Aktiva/Passiva als Überschrift bei der T-Kontenbilanz erscheinen sollen.")]
        public bool TKontenHeader
        {
            get { return tKontenHeader; }
            set { tKontenHeader = value; }
        }
 
        [Description("Definiert ob die Werte nur bis zum Stichtag und nicht Wirtschaftsjahrende geliefert werden sollen.")]
        public bool BisStichtag
        {
            get { return bisStichtag; }
            set { bisStichtag = value; }
        }

        [Description("Welcher Kontenwert herangezogen werden soll.")]
        public KontenwertArt WertArt
        {
            get { return wertArt; }
            set { wertArt = value; }
        }


        /// <summary>
        /// Explicit interface member, readable only through an IAuswertungsEinstellungen reference;
        /// true only when the report type is TKontenBilanz and TKontenHeader is set, so the header
        /// flag has no effect on other report types.
        /// </summary>
        bool IAuswertungsEinstellungen.IsTKontenBilanzWithHeader
        {
            get
            {
                return this.AuswertungsTyp == Auswertung.TKontenBilanz &&
                       this.TKontenHeader;
            }
        }

        /// <summary>
        /// Returns the value type to load and treats None as Fibu (the current value). The default is written
        /// back into WertArt, so after the first call WertArt itself no longer reads None.
        /// </summary>
        internal KontenwertArt UseableWertArt()
        {
            // Because None is replaced in place, any later read of WertArt, and any copy made
            // afterwards, returns Fibu instead of None.
            if (this.WertArt == KontenwertArt.None)
            {
                this.WertArt = KontenwertArt.Fibu;
            }

            return this.WertArt;
        }
    }
}
