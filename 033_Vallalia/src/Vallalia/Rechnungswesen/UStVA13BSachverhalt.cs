/*
 * Provides a fixed catalogue of § 13b UStG cases for the advance VAT return, each holding a case
 * type, paragraph labels, short and full texts, a form-field number, an accrual-date rule and an
 * optional start date of validity. The instances are built once in a static list. A static
 * constructor then indexes that list into two dictionaries, one keyed by the form-field number
 * (NummerVb) and one keyed by the numeric value of the case type (NummerPg). Callers either read
 * the whole list through GetSachverhalte or resolve a single case through the TryGet methods,
 * which only read those two dictionaries.
 */
using System;
using System.Collections.Generic;

namespace Vallalia.Rechnungswesen {
    /// <summary>
    /// Instances are only created inside this class, in the static list below, so the catalogue has
    /// exactly the fifteen entries listed there.
    /// </summary>
    public class UStVA13BSachverhalt {
        /// <summary>
        /// Enthält eine Liste aller möglichen Sachverhalte des § 13B UStG
        /// </summary>
        private static readonly IList<UStVA13BSachverhalt> __sachverhalte = new List<UStVA13BSachverhalt>() {
            new UStVA13BSachverhalt(){
                // The "no § 13b turnover" entry sets no Paragraph, ShortedParagraph or Text, so
                // these stay null. ParagraphWithShortedTextSingleLine therefore returns just its
                // ShortedText. It uses form-field number 0 and the Default accrual date.
                Type = UStVA13BSachverhaltType.None,
                ShortedText = "Kein Umsatz nach § 13b UStG",
                NummerVb = 0,
                AbgrenzungsbuchungDate = UStVA13BSachverhaltAbgrenzungsbuchungDate.Default
            },
            new UStVA13BSachverhalt(){
                Type = UStVA13BSachverhaltType.Absatz1,
                ShortedParagraph = "1",
                Paragraph = "§ 13b Abs. 1 UStG",
                ShortedText = "Steuerpflichtige sonstige Leistungen",
                Text = "Im Inland steuerpflichtige sonstige Leistungen eines im übrigen Gemeinschaftsgebiet ansässigen Unternehmers",
                NummerVb = 1,
                AbgrenzungsbuchungDate = UStVA13BSachverhaltAbgrenzungsbuchungDate.Default
            },
            new UStVA13BSachverhalt(){
                Type = UStVA13BSachverhaltType.Absatz2Punkt1,
                ShortedParagraph = "2.1",
                Paragraph = "§ 13b Abs. 2 Nr. 1 UStG",
                ShortedText = "Werklieferungen und sonstige Leistungen",
                Text = "Werklieferungen und nicht unter Absatz 1 fallende sonstige Leistungen eines im Ausland ansässigen Unternehmers",
                NummerVb = 2,
                AbgrenzungsbuchungDate = UStVA13BSachverhaltAbgrenzungsbuchungDate.LeistungsmonatPlus1
            },
            new UStVA13BSachverhalt(){
                Type = UStVA13BSachverhaltType.Absatz2Punkt2,
                ShortedParagraph = "2.2",
                Paragraph = "§ 13b Abs. 2 Nr. 2 UStG",
                ShortedText = "Lieferungen sicherungsübereigneter Gegenstände",
                Text = "Lieferungen sicherungsübereigneter Gegenstände durch den Sicherungsgeber an den Sicherungsnehmer außerhalb des Insolvenzverfahrens",
                NummerVb = 3,
                AbgrenzungsbuchungDate = UStVA13BSachverhaltAbgrenzungsbuchungDate.LeistungsmonatPlus1
            },
            new UStVA13BSachverhalt(){
                Type = UStVA13BSachverhaltType.Absatz2Punkt3,
                ShortedParagraph = "2.3",
                Paragraph = "§ 13b Abs. 2 Nr. 3 UStG",
                ShortedText = "Umsätze lt. Grunderwerbsteuergesetz",
                Text = "Umsätze, die unter das Grunderwerbsteuergesetz fallen",
                NummerVb = 4,
                AbgrenzungsbuchungDate = UStVA13BSachverhaltAbgrenzungsbuchungDate.LeistungsmonatPlus1
            },
            new UStVA13BSachverhalt(){
                Type = UStVA13BSachverhaltType.Absatz2Punkt4,
                ShortedParagraph = "2.4",
                Paragraph = "§ 13b Abs. 2 Nr. 4 UStG",
                ShortedText = "Bauleistungen",
                Text = "Bauleistungen, einschließlich Werklieferungen und sonstigen Leistungen im Zusammenhang mit Grundstücken, " +
                       "die der Herstellung, Instandsetzung, Instandhaltung, Änderung oder Beseitigung von Bauwerken dienen, " +
                       "mit Ausnahme von Planungs- und Überwachungsleistungen. " +
                       "Als Grundstücke gelten insbesondere auch Sachen, Ausstattungsgegenstände und Maschinen, die auf Dauer in " +
                       "einem Gebäude oder Bauwerk installiert sind und die nicht bewegt werden können, ohne das Gebäude oder Bauwerk zu zerstören oder zu verändern. " +
                       "Nummer 1 bleibt unberührt;",
                NummerVb = 5,
                AbgrenzungsbuchungDate = UStVA13BSachverhaltAbgrenzungsbuchungDate.LeistungsmonatPlus1
            },
            new UStVA13BSachverhalt(){
                Type = UStVA13BSachverhaltType.Absatz2Punkt5A,
                ShortedParagraph = "2.5a",
                Paragraph = "§ 13b Abs. 2 Nr. 5a UStG",
                ShortedText = "Lieferungen der in § 3g Abs. 1 Satz 1 genannten Gegenstände",
                Text = "Lieferungen der in § 3g Absatz 1 Satz 1 genannten Gegenstände eines im Ausland ansässigen Unternehmers unter den Bedingungen des § 3g",
                NummerVb = 6,
                AbgrenzungsbuchungDate = UStVA13BSachverhaltAbgrenzungsbuchungDate.LeistungsmonatPlus1
            },
            new UStVA13BSachverhalt(){
                Type = UStVA13BSachverhaltType.Absatz2Punkt5B,
                ShortedParagraph = "2.5b",
                Paragraph = "§ 13b Abs. 2 Nr. 5b UStG",
                ShortedText = "Lieferungen von Gas und Elektrizität",
                Text = "Lieferungen von Gas über das Erdgasnetz und von Elektrizität, die nicht unter Buchstabe a fallen",
                NummerVb = 12,
                AbgrenzungsbuchungDate = UStVA13BSachverhaltAbgrenzungsbuchungDate.LeistungsmonatPlus1
            },
            new UStVA13BSachverhalt(){
                Type = UStVA13BSachverhaltType.Absatz2Punkt6,
                ShortedParagraph = "2.6",
                Paragraph = "§ 13b Abs. 2 Nr. 6 UStG",
                ShortedText = "Übertragung von Berechtigungen",
                Text = "Übertragung von Berechtigungen nach § 3 Nummer 3 des Treibhausgas-Emissionshandelsgesetzes, " +
                       "Emissionsreduktionseinheiten nach § 2 Nummer 20 des Projekt-Mechanismen-Gesetzes und " +
                       "zertifizierten Emissionsreduktionen nach § 2 Nummer 21 des Projekt-Mechanismen-Gesetzes",
                NummerVb = 7,
                AbgrenzungsbuchungDate = UStVA13BSachverhaltAbgrenzungsbuchungDate.LeistungsmonatPlus1
            },
            new UStVA13BSachverhalt(){
                Type = UStVA13BSachverhaltType.Absatz2Punkt7,
                ShortedParagraph = "2.7",
                Paragraph = "§ 13b Abs. 2 Nr. 7 UStG",
                ShortedText = "Lieferung von Gegenständen lt. Anlage 3",
                Text = "Lieferungen der in der Anlage 3 bezeichneten Gegenstände",
                NummerVb = 8,
                AbgrenzungsbuchungDate = UStVA13BSachverhaltAbgrenzungsbuchungDate.LeistungsmonatPlus1
            },
            new UStVA13BSachverhalt(){
                Type = UStVA13BSachverhaltType.Absatz2Punkt8,
                ShortedParagraph = "2.8",
                Paragraph = "§ 13b Abs. 2 Nr. 8 UStG",
                ShortedText = "Reinigen von Gebäuden und Gebäudeteilen",
                Text = "Reinigen von Gebäuden und Gebäudeteilen. Nummer 1 bleibt unberührt",
                NummerVb = 9,
                AbgrenzungsbuchungDate = UStVA13BSachverhaltAbgrenzungsbuchungDate.LeistungsmonatPlus1
            },
            new UStVA13BSachverhalt(){
                Type = UStVA13BSachverhaltType.Absatz2Punkt9,
                ShortedParagraph = "2.9",
                Paragraph = "§ 13b Abs. 2 Nr. 9 UStG",
                ShortedText = "Lieferungen von Gold",
                Text = "Lieferungen von Gold mit einem Feingehalt von mindestens 325 Tausendstel, in Rohform oder als Halbzeug (aus Position 7108 des Zolltarifs) " +
                       "und von Goldplattierungen mit einem Goldfeingehalt von mindestens 325 Tausendstel (aus Position 7109)",
                NummerVb = 10,
                AbgrenzungsbuchungDate = UStVA13BSachverhaltAbgrenzungsbuchungDate.LeistungsmonatPlus1
            },
            new UStVA13BSachverhalt(){
                Type = UStVA13BSachverhaltType.Absatz2Punkt10,
                ShortedParagraph = "2.10",
                Paragraph = "§ 13b Abs. 2 Nr. 10 UStG",
                ShortedText = "Lieferungen von Mobilfunkgeräten, Tablet-Computern und Spielekonsolen",
                Text = "Lieferungen von Mobilfunkgeräten, Tablet-Computern und Spielekonsolen sowie von integrierten Schaltkreisen " +
                       "vor Einbau in einen zur Lieferung auf der Einzelhandelsstufe geeigneten Gegenstand, " +
                       "wenn die Summe der für sie in Rechnung zu stellenden Entgelte im Rahmen eines wirtschaftlichen Vorgangs mindestens 5 000 Euro beträgt; " +
                       "nachträgliche Minderungen des Entgelts bleiben dabei unberücksichtigt",
                NummerVb = 11,
                AbgrenzungsbuchungDate = UStVA13BSachverhaltAbgrenzungsbuchungDate.LeistungsmonatPlus1
            },
            new UStVA13BSachverhalt(){
                Type = UStVA13BSachverhaltType.Absatz2Punkt11,
                ShortedParagraph = "2.11",
                Paragraph = "§ 13b Abs. 2 Nr. 11 UStG",
                ShortedText = "Lieferung von Gegenständen lt. Anlage 4",
                Text = "Lieferungen der in der Anlage 4 bezeichneten Gegenstände, " +
                       "wenn die Summe der für sie in Rechnung zu stellenden Entgelte im Rahmen eines wirtschaftlichen Vorgangs mindestens 5 000 Euro beträgt; " +
                       "nachträgliche Minderungen des Entgelts bleiben dabei unberücksichtigt",
                NummerVb = 13,
                AbgrenzungsbuchungDate = UStVA13BSachverhaltAbgrenzungsbuchungDate.LeistungsmonatPlus1
            },
            new UStVA13BSachverhalt(){
                Type = UStVA13BSachverhaltType.Absatz2Punkt12,
                ShortedParagraph = "2.12",
                Paragraph = "§ 13b Abs. 2 Nr. 12 UStG",
                ShortedText = " Sonstige Leistungen auf dem Gebiet der Telekommunikation",
                Text = " Sonstige Leistungen auf dem Gebiet der Telekommunikation",
                NummerVb = 14,
                AbgrenzungsbuchungDate = UStVA13BSachverhaltAbgrenzungsbuchungDate.LeistungsmonatPlus1,
                GueltigAb = new DateTime(2021, 1, 1)
            }
        };

        /// <summary>
        /// Enthält ein vorberechnetes Dictionary mit den §13b-Sachverhalten, 
        /// identifiziert über die Vordruckfeldnummern.
        /// </summary>
        private static readonly Dictionary<short, UStVA13BSachverhalt> _vbList = new Dictionary<short, UStVA13BSachverhalt>();

        /// <summary>
        /// Enthält ein vorberechnetes Dictionary mit den §13b-Sachverhalten, 
        /// identifiziert über die Paragraphenfeldnummern.
        /// </summary>
        private static readonly Dictionary<short, UStVA13BSachverhalt> _pgList = new Dictionary<short, UStVA13BSachverhalt>();

        /// <summary>
        /// Runs once, before the class is first used. Static field initializers run first in
        /// textual order, so __sachverhalte, _vbList and _pgList already exist when the loop
        /// starts. Dictionary.Add throws on a duplicate key, and an exception here leaves the whole
        /// type unusable (TypeInitializationException). Every entry must therefore have a distinct
        /// NummerVb and a distinct Type value.
        /// </summary>
        static UStVA13BSachverhalt() {
            // Walks the entries in list order. Each entry goes into both dictionaries, so the two
            // indexes always hold the same set of instances.
            foreach (var item in __sachverhalte) {
                // The form-field numbers do not follow the list order. For example, 2.5b uses 12
                // while the following entry 2.6 uses 7. Lookups therefore go through this
                // dictionary rather than a list index.
                _vbList.Add(item.NummerVb, item);
                // The key is computed from Type at this moment. For the Absatz1 entry it is
                // (short)UStVA13BSachverhaltType.Absatz1.
                _pgList.Add(item.NummerPg, item);
            }
        }

        /// <summary>
        /// Being private, this constructor lets only the object initializers in __sachverhalte
        /// create instances. Those initializers may also set the private setters.
        /// </summary>
        private UStVA13BSachverhalt() { }
        /// <summary>
        /// Unlike the other properties, this setter is public. The _pgList key was taken from Type
        /// during static initialization. Assigning a different Type later changes NummerPg, but the
        /// entry stays in _pgList under its old key.
        /// </summary>
        public UStVA13BSachverhaltType Type { get; set; }
        /// <summary>
        /// Holds only the numbering part, such as "2.5a". It is null for the None entry.
        /// </summary>
        public string ShortedParagraph { get; private set; }
        /// <summary>
        /// Beschreibender Text für den jeweiligen Paragraphen
        /// </summary>
        public string Paragraph { get; private set; }
        /// <summary>
        /// Beschreibender Text für den jeweiligen Paragraphen mit verkürztem Sachverhalt für Auswahlboxen etc.
        /// </summary>
        public string ShortedText { get; private set; }
        /// <summary>
        /// Beschreibender Text für den jeweiligen Paragraphen mit vollständigem Sachverhalt.
        /// </summary>
        public string Text { get; private set; }
        /// <summary>
        /// Computed on each read by casting the enum value to short, so it always mirrors the
        /// current Type rather than a stored number.
        /// </summary>
        public short NummerPg => (short)Type;
        /// <summary>
        /// The form-field number used as the key of _vbList. It is set only in the initializers of
        /// the catalogue.
        /// </summary>
        public short NummerVb { get; private set; }
        /// <summary>
        /// Gibt den Paragraphen inkl. Verkürztem Sachverhalt in einer Zeile aus
        /// </summary>
        public string ParagraphWithShortedTextSingleLine => string.IsNullOrEmpty(Paragraph) ? ShortedText : $"{Paragraph}: {ShortedText}";
        /// <summary>
        /// Gibt das Abgrenzungsdatum für den jeweiligen Sachverhalt an.
        /// </summary>
        public UStVA13BSachverhaltAbgrenzungsbuchungDate AbgrenzungsbuchungDate { get; private set; }
        /// <summary>
        /// Gibt das Datum an, ab dem der Sachverhalt geltend gemacht werden kann
        /// </summary>
        /// <remarks>
        /// Unterstützt nur Datum, Time wird nicht berücksichtigt.
        /// 
        /// Für alle weiteren Paragraphen wird das Datum auf <see cref="DateTime.MinValue"/> gesetzt.
        /// </remarks>
        public DateTime GueltigAb { get; private set; }
        /// <summary>
        /// Gibt alle Sachverhalte für § 13b UStG zurück.
        /// </summary>
        public static IList<UStVA13BSachverhalt> GetSachverhalte() => __sachverhalte;
        /// <summary>
        /// Gibt als out-Parameter den 13B-Sachverhalt für die übergebene Nummer des Paragraphenfeldes zurück.
        /// </summary>
        /// <param name="nummerPg">Nummer des zu suchnennen Paragraphenfelds</param>
        /// <param name="item">Sachverhalt zur Nummer, wenn ein Sachverhalt gefunden wurde, NULL wenn kein Sachverhalt zu der <paramref name="nummerPg"/> gefunden wurde.</param>
        /// <returns>TRUE, wenn für die Nummer ein Sachverhalt gefunden wurde, FALSE wenn nicht.</returns>
        public static bool TryGetPg13B(short nummerPg, out UStVA13BSachverhalt item) {
            // Dictionary.TryGetValue sets item to null and returns false when no entry has this
            // NummerPg. No exception is raised for unknown numbers.
            return _pgList.TryGetValue(nummerPg, out item);
        }
        /// <summary>
        /// Gibt als out-Parameter den 13B-Sachersverhalt für die übergebene Nummer des Vordruckfeldes zurück.
        /// </summary>
        public static bool TryGetVb13B(short nummerVb, out UStVA13BSachverhalt item) {
            // Looks up by form-field number. For example, 5 yields the construction-services entry
            // (2.4) and 12 yields gas and electricity (2.5b). An unknown number returns false, and
            // item is set to null.
            return _vbList.TryGetValue(nummerVb, out item);
        }
    }
}
