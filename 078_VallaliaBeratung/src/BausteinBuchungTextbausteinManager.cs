/*
 * Lets text-module texts contain three placeholders (document date, document number, account) that
 * are replaced with values of a booking (Buchung). ParseTextbausteinText creates an empty Baustein
 * of this type with the placeholders from GetKuerzelBausteine, assigns the booking and lets the
 * base parser ask CalcKuerzel.GetKuerzelValue for each value. CalcKuerzel declares which arguments
 * each placeholder accepts and computes its value. EditKuerzel shows those arguments in a property
 * grid and hides fields depending on the chosen options.
 */
using System;
using System.Collections.Generic;
using Vallalia.Beratung.Editable;
using Vallalia.Rechnungswesen;
using Vallalia.Stamm;

namespace Vallalia.Beratung
{
    /// <summary>
    /// Baustein-Funktionen für Buchungen
    /// </summary>
    public sealed class BausteinBuchungTextbausteinManager : Baustein
    {
        /// <summary>
        /// Baustein-Kürzel zum anzeigen des Belegdatums aus der Buchung
        /// </summary>
        internal static readonly BausteinKuerzelTyp TypBelegdatum =
            new BausteinKuerzelTyp(901, "BuBelDat", "Belegdatum", BausteinProgrammKategorien.None);

        /// <summary>
        /// Baustein-Kürzel zum anzeigen der Belegnummer aus der Buchung
        /// </summary>
        internal static readonly BausteinKuerzelTyp TypBelegnummer =
            new BausteinKuerzelTyp(902, "BuBelNr", "Belegnummer", BausteinProgrammKategorien.None);

        /// <summary>
        /// Baustein-Kürzel zum anzeigen Kontobezeichnung.
        /// </summary>
        internal static readonly BausteinKuerzelTyp TypKonto =
            new BausteinKuerzelTyp(903, "BuKto", "Konto", BausteinProgrammKategorien.None);

        /// <summary>
        /// Source of all placeholder values; while it is null, each placeholder yields an empty
        /// string.
        /// </summary>
        private BuchungBilanzBase buchung;

        /// <summary>
        /// Gruppe für die Bausteine der Buchungstextbausteine
        /// </summary>
        public static readonly BausteinGruppen GruppeBuchung = new BausteinGruppen("Buchung");

        /// <summary>
        /// Konstructor nur für abgeleitete Objekte, nicht direkt aufrufen.
        /// </summary>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        [Obsolete("Konstructor nur für abgeleitete Objekte, nicht direkt aufrufen.")]
        public BausteinBuchungTextbausteinManager()
        {
        }

        /// <summary>
        /// Die Buchung, aus der die Werte stammen
        /// </summary>
        public BuchungBilanzBase Buchung
        {
            get { return buchung; }
            set { buchung = value; }
        }

        // Stammdatenkürzel

        /// <summary>
        /// Liefert die Kürzel-Definition der Buchung-Bausteine.
        /// </summary>
        public static BausteinKuerzelCollection GetKuerzelBausteine()
        {
            // Each of the three types is wrapped in its own CalcKuerzel; ParseTextbausteinText
            // hands this collection to the empty Baustein.
            var col = new BausteinKuerzelCollection(string.Empty, true);
            col.Add(new CalcKuerzel(TypBelegdatum));
            col.Add(new CalcKuerzel(TypBelegnummer));
            col.Add(new CalcKuerzel(TypKonto));
            return col;
        }

        /// <summary>
        /// Ersetzt die Kürzel eines Textbausteintextes mit den Werten der Buchung.
        /// </summary>
        public static string ParseTextbausteinText(BuchungBilanzBase buchung, string toParseTextbausteinText)
        {
            if (buchung == null) throw new ArgumentNullException("buchung");
            // Null or empty texts and texts without '#' are returned unchanged, without creating a
            // Baustein.
            if (string.IsNullOrEmpty(toParseTextbausteinText) || !toParseTextbausteinText.Contains("#"))
                return toParseTextbausteinText;
            // Both period dates are the document date; the manager is disposed once parsing
            // returns.
            using (var manager = GetBausteinEmpty<BausteinBuchungTextbausteinManager>((System.Windows.Forms.IWin32Window) null,
                                                                                      buchung.Belegdatum, buchung.Belegdatum,
                                                                                      false, GetKuerzelBausteine()))
            {
                manager.Buchung = buchung;
                return manager.ParseBausteine(toParseTextbausteinText, TextTyp.Normal);
            }
        }

        /// <summary>
        /// Kürzel-Klasse für Buchung Bausteine
        /// </summary>
        internal sealed class CalcKuerzel : BausteinKuerzelBase
        {
            internal CalcKuerzel(BausteinKuerzelTyp typ)
                : base(typ)
            {
            }

            public override BausteinGruppen Gruppe
            {
                get { return GruppeBuchung; }
            }

            /// <summary>
            /// Defines one argument set per placeholder. The date takes a quarter flag, a period
            /// offset, a month and a format. The account takes one number for the account type. The
            /// document number takes none, so its list stays empty.
            /// </summary>
            public override System.Collections.Generic.List<System.Collections.Generic.List<ArgumentenNamen>> GetAllowedArguments()
            {
                var args = new List<List<ArgumentenNamen>>();
                if (Typ == TypBelegdatum)
                {
                    args.Add(new List<ArgumentenNamen>(new ArgumentenNamen[]
                        {
                            ArgumentenNamen.Boolean1, ArgumentenNamen.Jahr, ArgumentenNamen.Monat, ArgumentenNamen.Format
                        }));
                }
                else if (Typ == TypKonto)
                {
                    args.Add(new List<ArgumentenNamen>(new ArgumentenNamen[]
                        {
                            ArgumentenNamen.Zahl1
                        }));
                }
                return args;
            }

            /// <summary>
            /// Returns an empty list when the Baustein is not this manager type; otherwise it
            /// returns exactly one value for each of the three known types.
            /// </summary>
            public override System.Collections.Generic.List<string> GetKuerzelValue(Baustein baustein, ArgumentNameCollection arguments)
            {
                var result = new List<string>();
                var samanager = baustein as BausteinBuchungTextbausteinManager;
                if (samanager != null)
                {
                    if (Typ == TypBelegdatum)
                        result.Add(GetKuerzelValueBelegdatum(samanager, arguments));
                    else if (Typ == TypBelegnummer )
                        result.Add(GetKuerzelValueBelegnummer(samanager, arguments));
                    else if (Typ == TypKonto)
                        result.Add(GetKuerzelValueKonto(samanager, arguments));
                }
                return result;
            }

            private string GetKuerzelValueBelegdatum(BausteinBuchungTextbausteinManager baustein, ArgumentNameCollection arguments)
            {
                // A missing booking, or a document date at or before the OLE Automation zero date,
                // gives an empty string.
                if (baustein.Buchung == null || baustein.buchung.Belegdatum <= DateTime.FromOADate(0)) return string.Empty;
                // Boolean1 chooses between quarter output and a normal formatted date; a missing
                // argument means normal date.
                bool quartal = arguments[ArgumentenNamen.Boolean1] != null ? arguments[ArgumentenNamen.Boolean1].Boolean : false;
                if (!quartal)
                {
                    int jahr = arguments[ArgumentenNamen.Jahr] != null
                                   ? (int)arguments[ArgumentenNamen.Jahr].Zahl
                                   : 0;
                    int monat = arguments[ArgumentenNamen.Monat] != null
                                    ? (int)arguments[ArgumentenNamen.Monat].Zahl
                                    : 0;
                    // Period offset and month are handed to the base period calculation, and the
                    // resulting date is formatted with the Format argument.
                    return FormattedValue(arguments, baustein.GetZeitraumDateTimeEx(baustein.BausteinAdresse, Typ, baustein.buchung.Belegdatum, jahr, monat, false));
                }
                else
                {
                    // In quarter mode the Jahr argument is a quarter offset, and each step moves
                    // three months. Example: a document date in May with offset -1 becomes
                    // February, which gives quarter 1 and the text "1." followed by that year.
                    int part = arguments[ArgumentenNamen.Jahr] != null ? (int)arguments[ArgumentenNamen.Jahr].Zahl : 0;
                    DateTime time = baustein.buchung.Belegdatum.AddMonths(part * 3);
                    int quart = 0;
                    if (time.Month >= 1 && time.Month <= 3) quart = 1;
                    else if (time.Month >= 4 && time.Month <= 6) quart = 2;
                    else if (time.Month >= 7 && time.Month <= 9) quart = 3;
                    else if (time.Month >= 10 && time.Month <= 12) quart = 4;
                    return quart.ToString() + "." + time.Year;
                }
            }

            private string GetKuerzelValueBelegnummer(BausteinBuchungTextbausteinManager baustein, ArgumentNameCollection arguments)
            {
                if (baustein.Buchung == null) return string.Empty;
                return baustein.Buchung.Belegnummer;
            }

            private string GetKuerzelValueKonto(BausteinBuchungTextbausteinManager baustein, ArgumentNameCollection arguments)
            {
                if (baustein.Buchung == null) return string.Empty;
                var konto = baustein.Buchung.Konto;
                var gegenKonto = baustein.Buchung.GKonto;
                if (konto == null && gegenKonto == null) return string.Empty;
                // Zahl1 holds the account type as an integer; a missing argument means type value
                // 0.
                var kontenKategorie = (KontenTypen)(arguments[ArgumentenNamen.Zahl1] != null ? (int)arguments[ArgumentenNamen.Zahl1].Zahl : 0);
                // When both accounts match the requested type, Kreditor picks the account and any
                // other type picks the counter account.
                if (konto != null && gegenKonto != null && konto.Typ == kontenKategorie && gegenKonto.Typ == kontenKategorie)
                {
                    if (kontenKategorie == KontenTypen.Kreditor)
                        return konto.BezeichnungFibu;
                    return gegenKonto.BezeichnungFibu;
                }
                // Otherwise the first matching side wins, account before counter account; no match
                // gives an empty string.
                if (konto != null && konto.Typ == kontenKategorie)
                    return konto.BezeichnungFibu;
                if (gegenKonto != null && gegenKonto.Typ == kontenKategorie)
                    return gegenKonto.BezeichnungFibu;
                return string.Empty;
            }
        }


        /// <summary>
        /// Erstellt ein korrektes bearbeitbares Objekt für Buchungs-Bausteine.
        /// </summary>
        public static BausteinEditableBase GetEditableBaustein(Bausteintext bausteintext, string laufwerk)
        {
            // All three placeholder types share EditKuerzel; any other type goes to the base
            // factory.
            if (bausteintext.Objekt.Typ == TypBelegdatum)
                return new EditKuerzel(bausteintext, laufwerk);
            if (bausteintext.Objekt.Typ == TypBelegnummer)
                return new EditKuerzel(bausteintext, laufwerk);
            if (bausteintext.Objekt.Typ == TypKonto)
                return new EditKuerzel(bausteintext, laufwerk);
            return BausteinEditableBase.GetEditableBaustein(bausteintext, laufwerk);
        }

        /// <summary>
        /// Klasse für Buchung Bearbeitung im Property Grid
        /// </summary>
        internal sealed class EditKuerzel : BausteinEditableBase
        {
            public EditKuerzel(Bausteintext kuerzel, string vallaliaLw)
                : base(kuerzel, vallaliaLw)
            {
            }

            [System.ComponentModel.DisplayName("Als Quartal anzeigen")]
            [System.ComponentModel.Description("Mit Ja erfolgt die Anzeige als Quartal.")]
            [System.ComponentModel.RefreshProperties(System.ComponentModel.RefreshProperties.All)]
            public override bool ParaBoolean1
            {
                get { return base.ParaBoolean1; }
                // Switching to quarter display clears month and format, which quarter output does
                // not use.
                set { base.ParaBoolean1 = value; if (value) { ParaMonat = 0; ParaFormat = string.Empty; } }
            }

            [Vallalia.ComponentModel.PropertyOrder(10)]
            [System.ComponentModel.Editor(typeof(Design.FormatEditor), typeof(System.Drawing.Design.UITypeEditor))]
            [Design.FormatEditor.Format(Design.FormatEditor.FormatTyp.DateTime)]
            [System.ComponentModel.RefreshProperties(System.ComponentModel.RefreshProperties.All)]
            public override string ParaFormat
            {
                get { return base.ParaFormat; }
                set { base.ParaFormat = value; }
            }

            [System.ComponentModel.Category("Parameter")]
            [System.ComponentModel.DisplayName("Zeitraum +/-")]
            [System.ComponentModel.Description("Bestimmen Sie den Zeitraum für die Wertefindung (-1, Vorzeitraum, 0 akt. Zeitraum, +1 Planzeitraum). Bei Quartalsanzeige (-1, Vorquartal, 0 akt. Quartal, +1 Planquartal)")]
            [System.ComponentModel.RefreshProperties(System.ComponentModel.RefreshProperties.All)]
            public override decimal ParaJahr
            {
                get { return base.ParaJahr; }
                set { base.ParaJahr = value; }
            }

            [System.ComponentModel.RefreshProperties(System.ComponentModel.RefreshProperties.All)]
            public override decimal ParaMonat
            {
                get { return base.ParaMonat; }
                set { base.ParaMonat = value; }
            }

            [System.ComponentModel.DisplayName("Kontentyp")]
            [System.ComponentModel.Description("Bestimmt ob Sachkonto, Debitor oder Kreditor angezeigt werden soll.")]
            [System.ComponentModel.RefreshProperties(System.ComponentModel.RefreshProperties.All)]
            public KontenTypen Kontotyp
            {
                // Typed view of ParaZahl1, which is hidden in the grid so the account type is
                // edited only through this enum.
                get { return (KontenTypen)(int)ParaZahl1; }
                set { ParaZahl1 = (int)value; }
            }

            [System.ComponentModel.Browsable(false)]
            [System.ComponentModel.RefreshProperties(System.ComponentModel.RefreshProperties.All)]
            public override decimal ParaZahl1
            {
                get { return base.ParaZahl1; }
                set { base.ParaZahl1 = value; }
            }

            public override List<string> VisibleProperties()
            {
                // For the date, month and format are shown only outside quarter mode.
                // RefreshProperties.All makes the grid rebuild after each change, so the list
                // follows the quarter flag.
                if (Kuerzel.Objekt.Typ == TypBelegdatum)
                {
                    var visible = GetAllgemeinProperties();
                    visible.Add("ParaBoolean1");
                    visible.Add("ParaJahr");
                    if (ParaBoolean1 == false)
                    {
                        visible.Add("ParaMonat");
                        visible.Add("ParaFormat");
                    }
                    return visible;
                }
                else if (Kuerzel.Objekt.Typ == TypKonto)
                {
                    var visible = GetAllgemeinProperties();
                    visible.Add("Kontotyp");
                    return visible;
                }
                return base.VisibleProperties();
            }
        }
    }
} // end of namespace
