/*
 * Holds the printer, page, font and output options shared by every kind of report settings, and
 * turns them into and out of one separator-delimited string. Every property setter except the
 * auto-property AtRuntimeViewType stores its value only when it differs from the field, then
 * raises PropertyChanged with the property's name. CreateBaseSettings writes 24 positions in a
 * fixed order, separated by ReportUtils.SmallIsolator and optionally limited to the printer, page
 * or font groups. ParseBaseSettings reads the same positions back through the setters, so both
 * methods must keep the same order. Derived classes supply the abstract members,
 * ValidReportSettings matches a settings object to a report by type and subtype, and Clone copies
 * the object through binary serialization.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Printing;
using System.IO;
using System.Linq;
using System.Runtime.Serialization.Formatters.Binary;
using System.Xml.Serialization;

using Vallalia;
using Vallalia.ComponentModel;
using Vallalia.Kanzlei;
using Vallalia.Rechnungswesen.Design;

namespace Vallalia.Rechnungswesen
{
    /// <summary>
    /// Clone depends on this attribute. SerializableAttribute is not inherited, so each derived
    /// settings class needs its own [Serializable], and every field it adds must be serializable
    /// too, or BinaryFormatter throws when Clone runs.
    /// </summary>
    [Serializable]
    public abstract class ReportSettingsBase : INotifyPropertyChanged, ICloneable
    {
        /// <summary>
        /// Stays null until set. ParseBaseSettings assigns it only from a non-empty first position,
        /// so an empty position keeps whatever printer the instance already holds.
        /// </summary>
        private string printer;
        private Duplex printDuplex;
        /// <summary>
        /// Starts at 1 from the constructor. The PrintCopies setter maps any negative value to 1
        /// but lets 0 through, and CreateBaseSettings writes the count only when it is above 1.
        /// </summary>
        private short printCopies;
        private bool landscape;
        /// <summary>
        /// May hold null or an empty string; the FontName getter then reports
        /// ReportBaseEx.DefFontName instead of the stored value.
        /// </summary>
        private string fontName;
        /// <summary>
        /// Any float can be stored here; the FontSize getter reports ReportBaseEx.DefFontSize
        /// whenever this is 0 or below.
        /// </summary>
        private float fontSize;
        private PaperKind paperKind;
        /// <summary>
        /// Page size in millimetres per the property docs. Besides the PageWidth setter, the
        /// PaperKind setter writes this field and pageHeight directly for non-custom kinds, which
        /// bypasses the guard that makes PageWidth throw outside PaperKind.Custom.
        /// </summary>
        private int pageWidth;
        private int pageHeight;
        private int marginLeft;
        private int marginRight;
        private int marginTop;
        private int marginBottom;
        private long headerId;
        private long footerId;
        private bool headerFooterSameFontName;
        /// <summary>
        /// Unsigned, so no negative start can be stored. The setter accepts 0, while
        /// ParseBaseSettings turns 0, negatives and missing values into 1.
        /// </summary>
        private uint startSeitennummerierung;
        private string watermark;
        private bool headerFooterSameFontSize;
        private bool inTEuro;
        /// <summary>
        /// Initialised to an empty string, and the setter turns null into an empty string, so this
        /// field is never null.
        /// </summary>
        private string languageCultureName = string.Empty;
        private bool raster;
        private bool kontenfremdbezeichnung;
        /// <summary>
        /// Initialised to an empty string, but the setter stores null as given; ParseBaseSettings
        /// writes an empty string whenever its position is missing or empty.
        /// </summary>
        private string alternateDokumentName = string.Empty;

        /// <summary>
        /// Gibt den eindeutiger Repor Typ an
        /// </summary>
        public abstract ReportTypes Type { get; }
        /// <summary>
        ///  Gibt den Bilanztyp der Auswertung an
        /// </summary>
        public abstract BuchungBilanzTypen WertHerkunft { get; set; }
        /// <summary>
        /// Gibt die Auswertungsherkunft des gespeicherten Reports an
        /// </summary>
        public abstract DokumentHerkunft AuswertungHerkunft { get; }
        /// <summary>
        /// Gibt ie Auswertungstyp der Kanzlei (KLDS) diese Auswertung an
        /// </summary>
        public abstract ProzAuswertungstyp VallaliaMandantAuswertungstyp { get; }
        /// <summary>
        /// Gibt an ob statt der normalen Konten die Verdichtungskonten für die Auswertung verwendet wird
        /// </summary>
        public abstract bool UseVerdichtungskonto { get; set; }
        /// <summary>
        /// Setzt die Einstellungen des Reports an Hand der übergebenen Zeichenkette ("inherited" String)
        /// </summary>
        /// <param name="inhString">Zeichenkette (inherited)</param>
        public abstract void ParseInheritedSettings(string inhString);
        /// <summary>
        /// Erstellt eine Zeichenkette (inherited) der Einstellungen des Reports
        /// </summary>
        /// <returns>Die Einstellungen des Reports als Zeichenkette (inherited)</returns>
        public abstract string CreateInheritedSettings();

        /// <summary>
        /// Erzeugt eine neue Instanz von ReportSettings
        /// </summary>
        internal ReportSettingsBase()
        {
            // Because the constructor is internal, only classes in the same assembly can derive
            // from this type. Only the listed fields get defaults and the rest keep their zero
            // values, so a fresh instance is portrait with header and footer ids of 0. Fields are
            // assigned directly here, so no PropertyChanged is raised during construction.
            printDuplex = Duplex.Default;
            printCopies = 1;
            fontName = ReportBaseEx.DefFontName;
            fontSize = ReportBaseEx.DefFontSize;
            marginLeft = ReportBaseEx.DefMargins.Left;
            marginRight = ReportBaseEx.DefMargins.Right;
            marginTop = ReportBaseEx.DefMargins.Top;
            marginBottom = ReportBaseEx.DefMargins.Bottom;
            // The font name flag starts true while headerFooterSameFontSize starts false.
            // ParseBaseSettings does not keep this default: a missing or empty position 14 sets it
            // to false.
            this.headerFooterSameFontName = true;
            this.startSeitennummerierung = 1;
        }

        /// <summary>
        /// Steuert ob Runtime Ansicht, Druck oder PDF/Preview angezeigt werden soll
        /// Achtung: Default Wert für PDF/Preview (wenn kein Wert angegeben wurde)!!!
        /// </summary>
        public ReportTypes AtRuntimeViewType { get; set; }

        /// <summary>
        /// Steuert ob für diese Auswertung noch der Kopf-/Fußzeilen als Reportpart zum Schluss dazugehängt wird
        /// </summary>
        public virtual bool CanSetHeaderFooter
        {
            get
            {
                // Returns true here for every report; derived classes can override this virtual
                // getter to answer differently.
                return true;
            }
        }

        /// <summary>
        /// Ausgewählte Drucker für den Sammeldruck
        /// </summary>
        [DisplayName("Drucker")]
        [Description("Ausgewählte Drucker für den Sammeldruck")]
        public string Printer
        {
            get { return printer; }
            set
            {
                if (printer != value)
                {
                    printer = value;
                    OnPropertyChanged("Printer");
                }
            }
        }

        /// <summary>
        /// Bestimmt ob Duplex gedruckt werden soll
        /// </summary>
        [DisplayName("Duplex Druck")]
        [Description("Bestimmt ob Duplex gedruckt werden soll")]
        public Duplex PrintDuplex
        {
            get { return printDuplex; }
            set
            {
                if (printDuplex != value)
                {
                    printDuplex = value;
                    OnPropertyChanged("PrintDuplex");
                }
            }
        }

        /// <summary>
        /// Anzahl zu druckender Kopien der Auswertung
        /// </summary>
        [DisplayName("Anzahl Ausdrucke")]
        [Description("Anzahl zu druckender Kopien der Auswertung")]
        public short PrintCopies
        {
            get { return printCopies; }
            set
            {
                // Negative counts become 1 before the equality check, so assigning -3 when the
                // count is already 1 raises no event; 0 is stored as given.
                if (value < 0)
                    value = 1;

                if (printCopies != value)
                {
                    printCopies = value;
                    OnPropertyChanged("PrintCopies");
                }
            }
        }

        /// <summary>
        /// Bestimmt ob die Auswertung im Querformat angezeigt werden soll
        /// </summary>
        [DisplayName("Querformat")]
        [Description("Bestimmt ob die Auswertung im Querformat angezeigt werden soll")]
        [TypeConverter(typeof(JaNeinConverter))]
        public bool Landscape
        {
            get { return landscape; }
            set
            {
                if (landscape != value)
                {
                    landscape = value;
                    OnPropertyChanged("Landscape");
                }
            }
        }

        /// <summary>
        /// Schriftart/Zeichensatz der Auswertung
        /// </summary>
        [DisplayName("Schriftart")]
        [Description("Schriftart/Zeichensatz der Auswertung")]
        public string FontName
        {
            get
            {
                // Falls back to the default when the field is null or empty, so readers such as
                // CreateBaseSettings never see an empty name even though the field can hold one.
                if (string.IsNullOrEmpty(fontName))
                    return ReportBaseEx.DefFontName;
                return fontName;
            }
            set
            {
                if (fontName != value)
                {
                    // prüfen ob Schrift vorhanden ist
                    if (!string.IsNullOrEmpty(value))
                    {
                        // Both Font objects are built and disposed at once, one with regular style
                        // and one with all four style flags, before the value is stored. If either
                        // constructor throws, the exception leaves the setter before fontName is
                        // assigned, so the old name stays and no event is raised. A null or empty
                        // value skips this probe and is stored, and the getter then reports the
                        // default.
                        using (Font font = new Font(value, 8, FontStyle.Regular)) { }
                        using (Font font = new Font(value, 8, FontStyle.Bold | FontStyle.Italic | FontStyle.Underline | FontStyle.Strikeout)) { }
                    }
                    fontName = value;
                    OnPropertyChanged("FontName");
                }
            }
        }

        /// <summary>
        /// Schriftgröße der Auswertung
        /// </summary>
        [DisplayName("Schriftgröße")]
        [Description("Schriftgröße der Auswertung")]
        public float FontSize
        {
            get
            {
                // A size of 0 or below reads as ReportBaseEx.DefFontSize; for example, after
                // FontSize = -2 the getter returns the default while the field keeps -2.
                if (fontSize <= 0)
                    return ReportBaseEx.DefFontSize;
                return fontSize;
            }
            set
            {
                if (fontSize != value)
                {
                    fontSize = value;
                    OnPropertyChanged("FontSize");
                }
            }
        }

        /// <summary>
        /// Papierformat der Auswertung
        /// </summary>
        [DisplayName("Papierformat")]
        [Description("Papierformat der Auswertung")]
        public PaperKind PaperKind
        {
            get
            {
                // A new instance holds Custom here, because Custom is the zero value of PaperKind.
                // While no page size is set either, the getter then reports DefPaperKind. The setter
                // and the PageWidth/PageHeight guards compare the field, not this getter.
                if (paperKind == PaperKind.Custom && pageWidth == 0 && pageHeight == 0)
                    return ReportBaseEx.DefPaperKind;
                return paperKind;
            }
            set
            {
                // The new instance case: the field starts at Custom, so assigning
                // ReportBaseEx.DefPaperKind counts as a change and raises the event, unless that
                // default is Custom itself.
                if (paperKind != value)
                {
                    paperKind = value;
                    OnPropertyChanged("PaperKind");
                    // For a fixed paper kind, the size comes from
                    // ReportUtils.Printer.GetPaperKindSize and is written to the fields directly,
                    // since the PageWidth and PageHeight setters would throw once paperKind is no
                    // longer Custom. Switching to Custom keeps the current width and height, so
                    // the previous fixed size becomes the starting custom size.
                    if (value != PaperKind.Custom)
                    {
                        Size psize = Vallalia.Rechnungswesen.ReportUtils.Printer.GetPaperKindSize(value);
                        // An empty size leaves the previous width and height in place, and in that
                        // case only PaperKind raises an event.
                        if (!psize.IsEmpty)
                        {
                            pageWidth = psize.Width;
                            pageHeight = psize.Height;
                            OnPropertyChanged("PageWidth");
                            OnPropertyChanged("PageHeight");
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Bestimmt die Breite des Papieres in mm im Hochformat, darf nicht angegebenen werden wenn Papierformat feste Größe hat.
        /// (Querformat wird vom Programm selbst behandelt)
        /// </summary>
        [DisplayName("Papierbreite")]
        [Description("Bestimmt die Breite des Papieres in mm im Hochformat, darf nicht angegebenen werden wenn Papierformat feste Größe hat. (Querformat wird vom Programm selbst behandelt)")]
        public int PageWidth
        {
            get
            {
                return pageWidth;
            }
            set
            {
                if (pageWidth != value)
                {
                    // The guard sits inside the inequality check, so assigning the width the
                    // object already has never throws, whatever the paper kind. For example,
                    // re-assigning the width filled in for a fixed kind succeeds silently.
                    if (paperKind != PaperKind.Custom)
                        throw new InvalidOperationException("Manuelles setzen des Wertes nur mit PaperKind Custom erlaubt");

                    pageWidth = value;
                    OnPropertyChanged("PageWidth");
                }
            }
        }

        /// <summary>
        /// Bestimmt die Höhe des Papieres in mm im Hochformat, darf nicht angegebenen werden wenn Papierformat feste Größe hat.
        /// (Querformat wird vom Programm selbst behandelt)
        /// </summary>
        [DisplayName("Papierhöhe")]
        [Description("Bestimmt die Höhe des Papieres in mm im Hochformat, darf nicht angegebenen werden wenn Papierformat feste Größe hat. (Querformat wird vom Programm selbst behandelt)")]
        public int PageHeight
        {
            get
            {
                return pageHeight;
            }
            set
            {
                if (pageHeight != value)
                {
                    // Same rule as PageWidth: only a changed height while the field is not Custom
                    // throws.
                    if (paperKind != PaperKind.Custom)
                        throw new InvalidOperationException("Manuelles setzen des Wertes nur mit PaperKind Custom erlaubt");

                    pageHeight = value;
                    OnPropertyChanged("PageHeight");
                }
            }
        }

        /// <summary>
        /// Linker Seitenrand in mm
        /// </summary>
        [DisplayName("Seitenrand Links")]
        [Description("Linker Seitenrand in mm")]
        public int MarginLeft
        {
            get
            {
                return marginLeft;
            }
            set
            {
                // Margins take any int, negatives included, without a range check.
                if (marginLeft != value)
                {
                    marginLeft = value;
                    OnPropertyChanged("MarginLeft");
                }
            }
        }

        /// <summary>
        /// Rechter Seitenrand in mm
        /// </summary>
        [DisplayName("Seitenrand Rechts")]
        [Description("Rechter Seitenrand in mm")]
        public int MarginRight
        {
            get
            {
                return marginRight;
            }
            set
            {
                if (marginRight != value)
                {
                    marginRight = value;
                    OnPropertyChanged("MarginRight");
                }
            }
        }

        /// <summary>
        /// Oberer Seitenrand in mm
        /// </summary>
        [DisplayName("Seitenrand Oben")]
        [Description("Oberer Seitenrand in mm")]
        public int MarginTop
        {
            get
            {
                return marginTop;
            }
            set
            {
                if (marginTop != value)
                {
                    marginTop = value;
                    OnPropertyChanged("MarginTop");
                }
            }
        }

        /// <summary>
        /// Unterer Seitenrand in mm
        /// </summary>
        [DisplayName("Seitenrand Unten")]
        [Description("Unterer Seitenrand in mm")]
        public int MarginBottom
        {
            get
            {
                return marginBottom;
            }
            set
            {
                if (marginBottom != value)
                {
                    marginBottom = value;
                    OnPropertyChanged("MarginBottom");
                }
            }
        }

        /// <summary>
        /// Kopfzeile für die Auswertung
        /// </summary>
        [DisplayName("Kopfzeile")]
        [Description("Kopfzeile für die Auswertung")]
        public long HeaderId
        {
            get
            {
                return headerId;
            }
            set
            {
                // 0 is what ClearHeaderFooter sets and what ParseBaseSettings uses for a missing
                // position; CreateBaseSettings leaves an id of 0 out of the string.
                if (headerId != value)
                {
                    headerId = value;
                    OnPropertyChanged("HeaderId");
                }
            }
        }

        /// <summary>
        /// Fußzeile für die Auswertung
        /// </summary>
        [DisplayName("Fußzeile")]
        [Description("Fußzeile für die Auswertung")]
        public long FooterId
        {
            get
            {
                return footerId;
            }
            set
            {
                if (footerId != value)
                {
                    footerId = value;
                    OnPropertyChanged("FooterId");
                }
            }
        }

        /// <summary>
        /// Bestimmt ob die Kopf-/Fußzeilen die gleiche Schriftart wie die Auswertung bekommen sollen
        /// </summary>
        [DisplayName("Schriftart anpassen Kopf-/Fußzeile")]
        [Description("Bestimmt ob die Kopf-/Fußzeilen die gleiche Schriftart wie die Auswertung bekommen sollen")]
        [TypeConverter(typeof(JaNeinConverter))]
        public bool HeaderFooterSameFontName
        {
            get
            {
                return headerFooterSameFontName;
            }
            set
            {
                if (headerFooterSameFontName != value)
                {
                    headerFooterSameFontName = value;
                    OnPropertyChanged("HeaderFooterSameFontName");
                }
            }
        }
        /// <summary>
        /// Bestimmt das die erste Seite der Auswertung nicht mit der Seite 1 beginnen soll
        /// </summary>
        [DisplayName("Seitennr. beginnt mit")]
        [Description("Wenn ein Wert größer 1 angegeben wird beginnt die Seitennummerierung der Seiten mit dem angegebenem Startwert.")]
        public uint StartSeitennummerierung
        {
            get
            {
                return startSeitennummerierung;
            }
            set
            {
                // No range check: 0 is stored here, although CreateBaseSettings writes only values
                // above 1 and ParseBaseSettings reads anything not above 0 as 1.
                if (startSeitennummerierung != value)
                {
                    startSeitennummerierung = value;
                    OnPropertyChanged("StartSeitennummerierung");
                }
            }
        }

        /// <summary>
        /// Wasserzeichen der Auswertung
        /// </summary>
        [DisplayName("Wasserzeichen")]
        [Description("Wasserzeichen der Auswertung")]
        public string Watermark
        {
            get { return watermark; }
            set
            {
                // A null or empty watermark is written as an empty position, and ParseBaseSettings
                // reads that back as an empty string, not null.
                if (watermark != value)
                {
                    watermark = value;
                    OnPropertyChanged("Watermark");
                }
            }
        }

        /// <summary>
        /// Bestimmt ob die Kopf-/Fußzeilen die gleiche Schriftgröße wie die Auswertung bekommen sollen
        /// </summary>
        [DisplayName("Schriftgröße anpassen Kopf-/Fußzeile")]
        [Description("Bestimmt ob die Kopf-/Fußzeilen die gleiche Schriftgröße wie die Auswertung bekommen sollen")]
        [TypeConverter(typeof(JaNeinConverter))]
        public bool HeaderFooterSameFontSize
        {
            get
            {
                return headerFooterSameFontSize;
            }
            set
            {
                if (headerFooterSameFontSize != value)
                {
                    headerFooterSameFontSize = value;
                    OnPropertyChanged("HeaderFooterSameFontSize");
                }
            }
        }

        /// <summary>
        /// Legt fest ob die Werte der Auswertung in T-Euro ausgewiesen werden sollen
        /// </summary>
        [DisplayName("in TEURO")]
        [Description("Legt fest ob die Werte der Auswertung in T-Euro ausgewiesen werden sollen")]
        [TypeConverter(typeof(JaNeinConverter))]
        public bool InTEuro
        {
            get
            {
                return inTEuro;
            }
            set
            {
                if (inTEuro != value)
                {
                    inTEuro = value;
                    OnPropertyChanged("InTEuro");
                }
            }
        }

        /// <summary>
        /// Sprache in der die Auswertung erstellt wird
        /// </summary>
        /// <remarks>Format: de-DE</remarks>
        [Description("Zu verwendende Sprache für die Auswertung.")]
        [DisplayName("Sprache Auswertung")]
        public string LanguageCultureName
        {
            get
            {
                return languageCultureName;
            }
            set
            {
                // Appending string.Empty turns null into an empty string before both the
                // comparison and the assignment; for example, assigning null while the field is
                // empty raises no event.
                if (languageCultureName != value + string.Empty)
                {
                    languageCultureName = value + string.Empty;
                    OnPropertyChanged("LanguageCultureName");
                }
            }
        }

        /// <summary>
        /// Legt fest ob der Report im Raster angezeigt wird
        /// Entweder kann der Wert direkt der Auswertung übergeben werden
        /// oder es wird stattdessen der FormMain Raster Wert gelesen (Default)
        /// </summary>
        [DisplayName("Raster")]
        [Description("Bestimmt ob die Tabelle/Auswertung im Raster angezeigt werden sollen")]
        [TypeConverter(typeof(JaNeinConverter))]
        public bool Raster
        {
            get
            {
                return raster;
            }
            set
            {
                if (raster != value)
                {
                    raster = value;
                    OnPropertyChanged("Raster");
                }
            }
        }


        /// <summary>
        /// Sollen im reinen Konteneinstellungen-Abfrageformular Ausgaben die Konten über die Fremdbezeichnung ausgegeben werden
        /// </summary>
        [DisplayName("Kto. Fremdbezeichnung")]
        [Description("Bestimmt ob für die Auswertung die Konten in der Fremdbezeichnung ausgegeben werden sollen")]
        [TypeConverter(typeof(JaNeinConverter))]
        public bool Kontenfremdbezeichnung
        {
            get
            {
                return kontenfremdbezeichnung;
            }
            set
            {
                if (kontenfremdbezeichnung != value)
                {
                    kontenfremdbezeichnung = value;
                    OnPropertyChanged("Kontenfremdbezeichnung");
                }
            }
        }

        /// <summary>
        /// Modifizierbarer Dokumentenname (z.B: um die H3Datei medienbruchfrei zu exportieren)
        /// </summary>
        [DisplayName("alternativer Dokumentenname")]
        [Description("Wenn angegeben, zu verwendender Dokumentenname (z.B: für Dateiausgabe)")]
        public string AlternateDokumentName
        {
            get
            {
                return alternateDokumentName;
            }
            set
            {
                if (alternateDokumentName != value)
                {
                    alternateDokumentName = value;
                    OnPropertyChanged("AlternateDokumentName");
                }
            }
        }

        /// <summary>
        /// Setzt die Fuß/Kopfzeilen Setting auf Empty Reporte
        /// </summary>
        public virtual void ClearHeaderFooter()
        {
            // Both assignments go through the setters, so PropertyChanged fires only for ids that
            // were not already 0. The method is virtual, so derived classes can extend what is
            // cleared.
            HeaderId = 0;
            FooterId = 0;
        }

        /// <summary>
        /// Setzt die Einstellungen des Reports an Hand der übergebenen Zeichenkette
        /// </summary>
        /// <param name="baseString">Zeichenkette (Split mit SmallIsolator zerlegbar)</param>
        public void ParseBaseSettings(string baseString)
        {
            int tempInt;
            float temp;
            long tempLong;
            // string.Concat turns a null argument into an empty string, and splitting that yields
            // one empty element. A null or empty input therefore reaches every else branch:
            // duplex, ids, flags, watermark and the names are reset, while printer, font, paper
            // kind and margins keep their current values. Positions are matched by index, so the
            // order here must mirror CreateBaseSettings.
            var baseStringArray = string.Concat(baseString).Split(new[] { ReportUtils.SmallIsolator }, StringSplitOptions.None);

            // There is no else branch, so an empty first position keeps the printer already set
            // rather than clearing it.
            if (baseStringArray.Length > 0 && !string.IsNullOrEmpty(baseStringArray[0]))
                Printer = ReportUtils.ConvertFromEscaping(baseStringArray[0]);

            // The parsed integer is cast to Duplex as is; a missing or unparsable value resets to
            // Duplex.Default.
            if (baseStringArray.Length > 1 && int.TryParse(baseStringArray[1], out tempInt))
                PrintDuplex = (Duplex)tempInt;
            else
                PrintDuplex = Duplex.Default;

            // Only the text 1 makes landscape true; 2, 0 or an empty position all give false.
            if (baseStringArray.Length > 2 && int.TryParse(baseStringArray[2], out tempInt))
                Landscape = (tempInt == 1);
            else
                Landscape = false;

            // Font name and size have no else branch and keep their current values when their
            // positions are empty. If the FontName setter throws, the exception leaves this method
            // and the later positions stay unapplied.
            if (baseStringArray.Length > 3 && !string.IsNullOrEmpty(baseStringArray[3]))
                FontName = ReportUtils.ConvertFromEscaping(baseStringArray[3]);

            // float.TryParse uses the current culture, like FontSize.ToString in
            // CreateBaseSettings. So 8.5 written as 8,5 under de-DE reads back as 8.5 only under a
            // culture whose decimal separator is a comma.
            if (baseStringArray.Length > 4 && float.TryParse(ReportUtils.ConvertFromEscaping(baseStringArray[4]), out temp))
                FontSize = temp;

            // Paper kind has to be applied before width and height, because those two are set only
            // while the field is Custom. A missing position keeps the current kind, and a fixed
            // kind makes the setter replace width and height from the printer lookup.
            if (baseStringArray.Length > 5 && int.TryParse(baseStringArray[5], out tempInt))
                PaperKind = (PaperKind)tempInt;

            // This reads the field, as the PageWidth setter does. The width is applied only when
            // that comparison holds, because the PageWidth setter throws for any other paper kind.
            if (baseStringArray.Length > 6 && int.TryParse(baseStringArray[6], out tempInt) && paperKind == PaperKind.Custom)
                PageWidth = tempInt;

            if (baseStringArray.Length > 7 && int.TryParse(baseStringArray[7], out tempInt) && paperKind == PaperKind.Custom)
                PageHeight = tempInt;

            // Margins have no else branch: an empty or unparsable position leaves the current
            // margin unchanged.
            if (baseStringArray.Length > 8 && int.TryParse(baseStringArray[8], out tempInt))
                MarginLeft = tempInt;

            if (baseStringArray.Length > 9 && int.TryParse(baseStringArray[9], out tempInt))
                MarginRight = tempInt;

            if (baseStringArray.Length > 10 && int.TryParse(baseStringArray[10], out tempInt))
                MarginTop = tempInt;

            if (baseStringArray.Length > 11 && int.TryParse(baseStringArray[11], out tempInt))
                MarginBottom = tempInt;

            // Header and footer ids reset to 0 when their positions are missing, which matches
            // CreateBaseSettings writing nothing for an id of 0.
            if (baseStringArray.Length > 12 && long.TryParse(baseStringArray[12], out tempLong))
                HeaderId = tempLong;
            else
                HeaderId = 0;

            if (baseStringArray.Length > 13 && long.TryParse(baseStringArray[13], out tempLong))
                FooterId = tempLong;
            else
                FooterId = 0;

            // A missing position yields false here even though the constructor default is true;
            // CreateBaseSettings writes 1 for true, so a string it produced with page settings
            // reads back correctly.
            if (baseStringArray.Length > 14 && int.TryParse(baseStringArray[14], out tempInt))
                HeaderFooterSameFontName = (tempInt == 1);
            else
                HeaderFooterSameFontName = false;

            // Parsed as int and kept only when above 0, then cast to uint; 0, negatives and empty
            // positions all become 1.
            if (baseStringArray.Length > 15 && int.TryParse(baseStringArray[15], out tempInt) && tempInt > 0)
                StartSeitennummerierung = (uint)tempInt;
            else
                StartSeitennummerierung = 1;

            // The cast to short is unchecked unless the project enables overflow checking, so a
            // count above 32767 wraps: 40000 becomes -25536, which the PrintCopies setter then
            // turns into 1.
            if (baseStringArray.Length > 16 && int.TryParse(baseStringArray[16], out tempInt) && tempInt > 0)
                PrintCopies = (short)tempInt;
            else
                PrintCopies = 1;

            if (baseStringArray.Length > 17 && !string.IsNullOrEmpty(baseStringArray[17]))
                Watermark = ReportUtils.ConvertFromEscaping(baseStringArray[17]);
            else
                Watermark = string.Empty;

            if (baseStringArray.Length > 18 && int.TryParse(baseStringArray[18], out tempInt))
                HeaderFooterSameFontSize = (tempInt == 1);
            else
                HeaderFooterSameFontSize = false;

            if (baseStringArray.Length > 19 && int.TryParse(baseStringArray[19], out tempInt))
                InTEuro = (tempInt == 1);
            else
                InTEuro = false;

            // Unlike the other text positions, this one has no emptiness check, so an empty
            // position and a missing one both give an empty string, which the setter keeps
            // non-null.
            if (baseStringArray.Length > 20)
                LanguageCultureName = ReportUtils.ConvertFromEscaping(baseStringArray[20]);
            else
                LanguageCultureName = string.Empty;

            if (baseStringArray.Length > 21 && int.TryParse(baseStringArray[21], out tempInt))
                Raster = (tempInt == 1);
            else
                Raster = false;

            if (baseStringArray.Length > 22 && int.TryParse(baseStringArray[22], out tempInt))
                Kontenfremdbezeichnung = (tempInt == 1);
            else
                Kontenfremdbezeichnung = false;

            if (baseStringArray.Length > 23 && !string.IsNullOrEmpty(baseStringArray[23]))
                AlternateDokumentName = ReportUtils.ConvertFromEscaping(baseStringArray[23]);
            else
                AlternateDokumentName = string.Empty;
        }

        /// <summary>
        /// Erstellt eine Zeichenkette (Split mit SmallIsolator zerlegbar) der Einstellungen des Reports
        /// </summary>
        /// <returns>Die Einstellungen des Reports als Zeichenkette (Split mit SmallIsolator zerlegbar)</returns>
        public string CreateBaseSettings(bool withPrinterSettings, bool withPageSettings, bool withFontSettings)
        {
            // Every position is followed by one SmallIsolator, even when its value is left out, so
            // each value keeps a fixed index in the split result: 24 positions, 0 through 23, in
            // the order ParseBaseSettings reads them.
            string retVal = string.Empty;

            // withPrinterSettings governs printer, duplex and copies. withPageSettings governs
            // orientation, paper, margins, header and footer ids and flags, page start and
            // watermark, and withFontSettings governs font name and size. A position of an
            // excluded group stays empty, so parsing resets it where ParseBaseSettings has an else
            // branch. For example, a string made with withPrinterSettings false reads back as
            // Duplex.Default and one copy, while the printer name is kept.
            if (withPrinterSettings && !string.IsNullOrEmpty(Printer))
                retVal += ReportUtils.ConvertToEscaping(Printer);
            retVal += ReportUtils.SmallIsolator;

            // Duplex.Default is left out and restored by the parse fallback, so only other modes
            // are written, as their integer value.
            if (withPrinterSettings && PrintDuplex != Duplex.Default)
                retVal += (int)PrintDuplex;
            retVal += ReportUtils.SmallIsolator;

            // Only true is written, as 1; false stays empty and parses back as false.
            if (withPageSettings && Landscape)
                retVal += 1;
            retVal += ReportUtils.SmallIsolator;

            if (withFontSettings && !string.IsNullOrEmpty(FontName))
                retVal += ReportUtils.ConvertToEscaping(FontName);
            retVal += ReportUtils.SmallIsolator;

            // This compares the getter, which reports ReportBaseEx.DefFontSize for a stored size
            // of 0 or below, so such a size is written as the default size unless that default is
            // 0 itself.
            if (withFontSettings && FontSize != 0.0)
                retVal += ReportUtils.ConvertToEscaping(FontSize.ToString());
            retVal += ReportUtils.SmallIsolator;

            // This writes the getter value, so a stored Custom kind without page size is written as DefPaperKind.
            if (withPageSettings)
                retVal += (int)PaperKind;
            retVal += ReportUtils.SmallIsolator;

            // These compare the getter, so width and height are written only when the reported
            // kind is Custom; a new instance, whose getter reports DefPaperKind, writes them only
            // if that default is Custom.
            if (withPageSettings && PaperKind == PaperKind.Custom)
                retVal += PageWidth;
            retVal += ReportUtils.SmallIsolator;

            if (withPageSettings && PaperKind == PaperKind.Custom)
                retVal += PageHeight;
            retVal += ReportUtils.SmallIsolator;

            // Zero margins are left out; any nonzero value, negative included, is written.
            if (withPageSettings && MarginLeft != 0)
                retVal += MarginLeft;
            retVal += ReportUtils.SmallIsolator;

            if (withPageSettings && MarginRight != 0)
                retVal += MarginRight;
            retVal += ReportUtils.SmallIsolator;

            if (withPageSettings && MarginTop != 0)
                retVal += MarginTop;
            retVal += ReportUtils.SmallIsolator;

            if (withPageSettings && MarginBottom != 0)
                retVal += MarginBottom;
            retVal += ReportUtils.SmallIsolator;

            if (withPageSettings && HeaderId != 0)
                retVal += HeaderId;
            retVal += ReportUtils.SmallIsolator;

            if (withPageSettings && FooterId != 0)
                retVal += FooterId;
            retVal += ReportUtils.SmallIsolator;

            if (withPageSettings && HeaderFooterSameFontName)
                retVal += 1;
            retVal += ReportUtils.SmallIsolator;

            // A start of 1 or 0 is omitted, and ParseBaseSettings turns the empty position back
            // into 1.
            if (withPageSettings && StartSeitennummerierung > 1)
                retVal += StartSeitennummerierung;
            retVal += ReportUtils.SmallIsolator;

            // Copy counts of 0 and 1 are both left out and read back as 1.
            if (withPrinterSettings && PrintCopies > 1)
                retVal += PrintCopies;
            retVal += ReportUtils.SmallIsolator;

            if (withPageSettings && !string.IsNullOrEmpty(Watermark))
                retVal += ReportUtils.ConvertToEscaping(Watermark);
            retVal += ReportUtils.SmallIsolator;

            if (withPageSettings && HeaderFooterSameFontSize)
                retVal += 1;
            retVal += ReportUtils.SmallIsolator;

            // The last five positions ignore the three flags and are always written, so even a
            // string with no group selected carries T-Euro, language, raster, foreign account name
            // and alternate document name.
            if (InTEuro)
                retVal += 1;
            retVal += ReportUtils.SmallIsolator;

            if (!string.IsNullOrEmpty(LanguageCultureName))
                retVal += ReportUtils.ConvertToEscaping(LanguageCultureName);
            retVal += ReportUtils.SmallIsolator;

            if (Raster)
                retVal += 1;
            retVal += ReportUtils.SmallIsolator;

            if (Kontenfremdbezeichnung)
                retVal += 1;
            retVal += ReportUtils.SmallIsolator;

            if (!string.IsNullOrEmpty(AlternateDokumentName))
                retVal += ReportUtils.ConvertToEscaping(AlternateDokumentName);
            retVal += ReportUtils.SmallIsolator;

            // If this removes trailing separators, the shorter string still parses, because
            // ParseBaseSettings checks the array length for each position and falls back for
            // missing ones.
            retVal = ReportUtils.TrimUnusedIsolators(retVal, ReportUtils.SmallIsolator);

            return retVal;
        }

        /// <summary>
        /// prüft ob die Einstellungen zum Report passen
        /// </summary>
        /// <param name="report">Der zu prüfende REport</param>
        /// <returns>true wenn die Einstellungen passen, ansonsten false</returns>
        public bool ValidReportSettings(ReportBaseEx report)
        {
            // A null report throws instead of returning false, and a type mismatch returns false
            // before any cast is tried.
            if (report == null)
                throw new ArgumentNullException("report");

            if (Type != report.Type)
                return false;

            // pressen wir die Einstellungen in den richtigen Typ
            switch (Type)
            {
                // Each case casts this object and the report to the concrete classes for that type
                // and compares their subtypes. The casts rely on every settings and report class
                // reporting the Type that belongs to its class; otherwise the cast throws
                // InvalidCastException instead of returning false.
                case ReportTypes.Fibu:
                    return (((ReportSettingsFibu)this).TypeFibu == ((ReportFibu)report).FibuType);
                case ReportTypes.Bilanz:
                    return (((ReportSettingsBilanz)this).TypeBilanz == ((ReportBilanz)report).BilanzType);
                case ReportTypes.AfA:
                    return (((ReportSettingsAfA)this).TypeAfA == ((ReportAfA)report).AfAType);
                case ReportTypes.Stamm:
                    return (((ReportSettingsStamm)this).TypeStamm == ((ReportStamm)report).StammType);
                case ReportTypes.Kostenstellen:
                    // ReportTypes.Kostenstellen is served by the Solmerex classes, comparing
                    // TypeSolmerex with SolmerexType.
                    return (((ReportSettingsSolmerex)this).TypeSolmerex == ((ReportSolmerex)report).SolmerexType);
                // Any other type returns false, even when both Type values are equal.
                default:
                    return false;
            }
        }

        /// <summary>
        /// Bei Änderung der Werte dieser ReportSettings
        /// </summary>
        [field: NonSerialized]
        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Called by each setter after the field is assigned, so handlers read the new value. Being
        /// protected virtual, it lets derived classes raise events for their own properties or hook
        /// into every change.
        /// </summary>
        protected virtual void OnPropertyChanged(string propertyName)
        {
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }
        #region ICloneable implementation
        public object Clone()
        {
            // Serialises the whole object graph into memory and deserialises it again, giving a
            // deep copy of the runtime subtype. The Clone streaming context lets serialisation
            // callbacks tell a copy from a stored object. PropertyChanged is marked NonSerialized,
            // so the copy starts with no subscribers.
            BinaryFormatter formatter = new BinaryFormatter(null, new System.Runtime.Serialization.StreamingContext(System.Runtime.Serialization.StreamingContextStates.Clone));
            using (MemoryStream memoryStream = new MemoryStream())
            {
                formatter.Serialize(memoryStream, this);
                // Rewinds to the start; without this, Deserialize would read from the end of the
                // stream and fail.
                memoryStream.Position = 0;
                return formatter.Deserialize(memoryStream);
            }
        }
        #endregion
    }
}
