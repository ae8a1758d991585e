/*
 * Provides a fixed catalogue of the reverse-charge cases under § 13b UStG. An enum identifies each
 * case, and a class pairs that enum value with the legal reference, a short label and the full
 * statutory wording. GetSachverhalte builds the fourteen catalogue entries on its first call and
 * keeps them in a static field, so every caller shares one list. The entries only hold data;
 * nothing here validates them or looks them up by type.
 */
using System;
using System.Collections.Generic;

namespace Vallalia.Rechnungswesen.UStVA
{
    /// <summary>
    /// Identifies one § 13b case. The explicit values run from 0 to 13 without gaps. Because
    /// paragraph 2 point 5 splits into 5A and 5B, the numbers from that point on no longer match
    /// the point number: Absatz2Punkt5B is 7 and Absatz2Punkt11 is 13.
    /// </summary>
    public enum UStVa13BSachverhaltType
    {
        /// <summary>
        /// Zero is the enum's default, so a field of this type that is never set reads as None, the
        /// entry for no § 13b turnover.
        /// </summary>
        None = 0,
        Absatz1 = 1,
        Absatz2Punkt1 = 2,
        Absatz2Punkt2 = 3,
        Absatz2Punkt3 = 4,
        Absatz2Punkt4 = 5,
        Absatz2Punkt5A = 6,
        Absatz2Punkt5B = 7,
        Absatz2Punkt6 = 8,
        Absatz2Punkt7 = 9,
        Absatz2Punkt8 = 10,
        Absatz2Punkt9 = 11,
        Absatz2Punkt10 = 12,
        Absatz2Punkt11 = 13
    }
    

    /// <summary>
    /// One catalogue entry. All properties are public and settable, so an entry is a plain data
    /// holder whose contents callers can change.
    /// </summary>
    public class UStVa13BSachverhalt
    {
        /// <summary>
        /// Cache for GetSachverhalte. It is null until the first call and refers to the same list
        /// from then on, since nothing else assigns it.
        /// </summary>
        private static IList<UStVa13BSachverhalt> __sachverhalte;
	        

        public UStVa13BSachverhaltType Type { get; set; }
        /// <summary>
        /// Legal reference such as § 13b UStG Abs. 2 Punkt 4, left null on the None entry.
        /// </summary>
        public string Paragraph { get; set; }
        /// <summary>
        /// Short label, and the only text that every entry sets, None included.
        /// </summary>
        public string ShortedText { get; set; }
        /// <summary>
        /// Full statutory wording, sometimes built from several concatenated literals; null on the
        /// None entry.
        /// </summary>
        public string Text { get; set; }

        /// <summary>
        /// Returns the shared catalogue and builds it on the first call. The entries are built in
        /// enum order, so each one sits at the index equal to its Type's integer value:
        /// Absatz2Punkt6, with value 8, is the ninth entry at index 8.
        /// </summary>
        public static IList<UStVa13BSachverhalt> GetSachverhalte() {
            
            // Later calls return the cached instance as it is, so any change a caller makes to the
            // list or its entries is seen by every later caller.
            if (__sachverhalte != null) {
                return __sachverhalte;
            }

            // Builds fourteen entries, one for each enum value including None. A new enum member
            // needs a matching entry at the same position to keep index and value aligned.
            __sachverhalte = new List<UStVa13BSachverhalt>() {
                new UStVa13BSachverhalt{
                    // The None entry sets only Type and ShortedText, so code that shows Paragraph
                    // or Text has to handle null for it.
                    Type = UStVa13BSachverhaltType.None, 

                    ShortedText = "Kein Umsatz nach § 13b UStG"
                },
                new UStVa13BSachverhalt {
                    Type = UStVa13BSachverhaltType.Absatz1,
                    Paragraph = "§ 13b UStG Abs. 1",

                    ShortedText = "Steuerpflichtige sonstige Leistungen",
                    Text = "Im Inland steuerpflichtige sonstige Leistungen eines im übrigen Gemeinschaftsgebiet ansässigen Unternehmers",
                },
                new UStVa13BSachverhalt {
                    Type = UStVa13BSachverhaltType.Absatz2Punkt1,
                    Paragraph = "§ 13b UStG Abs. 2 Punkt 1",

                    ShortedText = "Werklieferungen und sonstige Leistungen",
                    Text = "Werklieferungen und nicht unter Absatz 1 fallende sonstige Leistungen eines im Ausland ansässigen Unternehmers",
                },
                
                new UStVa13BSachverhalt {
                    Type = UStVa13BSachverhaltType.Absatz2Punkt2,
                    Paragraph = "§ 13b UStG Abs. 2 Punkt 2",

                    ShortedText =  "Lieferungen sicherungsübereigneter Gegenstände",
                    Text = "Lieferungen sicherungsübereigneter Gegenstände durch den Sicherungsgeber an den Sicherungsnehmer außerhalb des Insolvenzverfahrens",
                },
                
                new UStVa13BSachverhalt {
                    Type = UStVa13BSachverhaltType.Absatz2Punkt3,
                    Paragraph = "§ 13b UStG Abs. 2 Punkt 3",

                    ShortedText =  "Umsätze lt. Grunderwerbsteuergesetz",
                    Text = "Umsätze, die unter das Grunderwerbsteuergesetz fallen",
                },
                
                new UStVa13BSachverhalt {
                    Type = UStVa13BSachverhaltType.Absatz2Punkt4,
                    Paragraph = "§ 13b UStG Abs. 2 Punkt 4",

                    ShortedText =  "Bauleistungen",
                    Text = "Bauleistungen, einschließlich Werklieferungen und sonstigen Leistungen im Zusammenhang mit Grundstücken, " +
                    "die der Herstellung, Instandsetzung, Instandhaltung, Änderung oder Beseitigung von Bauwerken dienen, mit Ausnahme von Planungs- " +
                    "und Überwachungsleistungen. Als Grundstücke gelten insbesondere auch Sachen, Ausstattungsgegenstände und Maschinen, die auf Dauer in " +
                    "einem Gebäude oder Bauwerk installiert sind und die nicht bewegt werden können, ohne das Gebäude oder Bauwerk zu zerstören oder zu ver" +
                    "ändern. Nummer 1 bleibt unberührt;",
                },
                
                new UStVa13BSachverhalt {
                    Type = UStVa13BSachverhaltType.Absatz2Punkt5A,
                    Paragraph = "§ 13b UStG Abs. 2 Punkt 5a",

                    ShortedText =  "Lieferungen der in § 3g Abs. 1 Satz 1 genannten Gegenstände",
                    Text = "Lieferungen der in § 3g Absatz 1 Satz 1 genannten Gegenstände eines im Ausland ansässigen Unternehmers unter den Bedingungen des § 3g",
                },
                
                new UStVa13BSachverhalt {
                    Type = UStVa13BSachverhaltType.Absatz2Punkt5B,
                    Paragraph = "§ 13b UStG Abs. 2 Punkt 5b",

                    ShortedText =  "Lieferungen von Gas und Elektrizität",
                    Text = "Lieferungen von Gas über das Erdgasnetz und von Elektrizität, die nicht unter Buchstabe a fallen",
                },
                
                new UStVa13BSachverhalt {
                    Type = UStVa13BSachverhaltType.Absatz2Punkt6,
                    Paragraph = "§ 13b UStG Abs. 2 Punkt 6",

                    ShortedText =  "Übertragung von Berechtigungen",
                    Text = "Übertragung von Berechtigungen nach § 3 Nummer 3 des Treibhausgas-Emissionshandelsgesetzes, Emissionsreduktionseinheiten nach § 2 Nummer 20 des Projekt-Mechanismen-Gesetzes und zertifizierten Emissionsreduktionen nach § 2 Nummer 21 des Projekt-Mechanismen-Gesetzes",
                },
                
                
                
                new UStVa13BSachverhalt {
                    Type = UStVa13BSachverhaltType.Absatz2Punkt7,
                    Paragraph = "§ 13b UStG Abs. 2 Punkt 7",

                    ShortedText =  "Lieferung von Gegenständen lt. Anlage 3",
                    Text = "Lieferungen der in der Anlage 3 bezeichneten Gegenstände",
                },
                
                new UStVa13BSachverhalt {
                    Type = UStVa13BSachverhaltType.Absatz2Punkt8,
                    Paragraph = "§ 13b UStG Abs. 2 Punkt 8",

                    ShortedText =  "Reinigen von Gebäuden und Gebäudeteilen",
                    Text = "Reinigen von Gebäuden und Gebäudeteilen. Nummer 1 bleibt unberührt",
                },
                
                new UStVa13BSachverhalt {
                    Type = UStVa13BSachverhaltType.Absatz2Punkt9,
                    Paragraph = "§ 13b UStG Abs. 2 Punkt 9",

                    ShortedText =  "Lieferungen von Gold",
                    Text = "Lieferungen von Gold mit einem Feingehalt von mindestens 325 Tausendstel, in Rohform oder als Halbzeug " +
                    "(aus Position 7108 des Zolltarifs) und von Goldplattierungen mit einem Goldfeingehalt von mindestens 325 Tausendstel (aus Position 7109)",
                },
                                
                new UStVa13BSachverhalt {
                    Type = UStVa13BSachverhaltType.Absatz2Punkt10,
                    Paragraph = "§ 13b UStG Abs. 2 Punkt 10",

                    ShortedText =  "Lieferungen von Mobilfunkgeräten, Tablet-Computern und Spielekonsolen",
                    Text = "Lieferungen von Mobilfunkgeräten, Tablet-Computern und Spielekonsolen sowie von integrierten Schaltkreisen vor Einbau in einen zur Lieferung auf der Einzelhandelsstufe geeigneten Gegenstand, wenn die Summe der für sie in Rechnung zu stellenden Entgelte im Rahmen eines wirtschaftlichen Vorgangs mindestens 5 000 Euro beträgt; nachträgliche Minderungen des Entgelts bleiben dabei unberücksichtigt",
                },
                
                new UStVa13BSachverhalt {
                    Type = UStVa13BSachverhaltType.Absatz2Punkt11,
                    Paragraph = "§ 13b UStG Abs. 2 Punkt 11",

                    ShortedText =  "Lieferung von Gegenständen lt. Anlage 4",
                    Text = "Lieferungen der in der Anlage 4 bezeichneten Gegenstände, wenn die Summe der für sie in Rechnung zu stellenden Entgelte im Rahmen eines wirtschaftlichen Vorgangs mindestens 5 000 Euro beträgt; nachträgliche Minderungen des Entgelts bleiben dabei unberücksichtigt",
                },
            };

            return __sachverhalte;
        }
    }
}
