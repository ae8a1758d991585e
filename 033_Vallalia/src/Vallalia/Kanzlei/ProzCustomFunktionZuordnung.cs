/*
 * Assignment of a custom process function to a task position, process and process position, with
 * one stored value whose meaning depends on the function's FunktionTyp. Wert, Text, JaNein, Datum,
 * SbEingabe and DokEingabe each clear the cached display string eingabe when they change. Eingabe
 * then rebuilds that string lazily through ToString, and its setter parses text back into the
 * field that matches the type. Every member that reads FunktionTyp, Bezeichnung, Sortierung,
 * FunktionsgruppeId or Gruppe throws InvalidOperationException while Funktion is null. For that
 * reason the public constructor with parameters must be used.
 */
using System;
using System.ComponentModel;
using Vallalia.ComponentModel;
using DrariRia;

namespace Vallalia.Kanzlei {
    /// <summary>Diese Klasse enthält Daten, die keine Identität haben..</summary>
    public class ProzCustomFunktionZuordnung: ProzCustomFunktionZuord {
        /// <summary>
        /// Cached result of ToString returned by Eingabe. A null value means it must be recomputed.
        /// </summary>
        private string eingabe;
        private Stammdaten.Sachbearbeiter sbEingabe;
        private DokBase dokEingabe;
        /// <summary>
        /// While this is true, ToString shows an empty string for Ja/Nein functions instead of
        /// "nein". It is cleared by the first JaNein assignment and set again by ResetEingabe.
        /// </summary>
        private bool jaNeinUndefiniert;

        /// <summary>Nur für interne Verwendung, da die Funktion sonst nicht gesetzt ist.</summary>
        [Obsolete("Nur für interne Verwendung, da die Funktion sonst nicht gesetzt ist.", false)]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public ProzCustomFunktionZuordnung() {
        }
        public ProzCustomFunktionZuordnung(ProzCustomFunktionen funktion, long aufgabenPositionId, long prozessId, long prozessPositionId) {
            // Rejects a null function and any id that is zero or negative, so IsValid holds for
            // every instance built here.
            if(funktion == null || funktion.Id <= 0 || prozessId <= 0 || prozessPositionId <= 0 || aufgabenPositionId <= 0)
                throw new ArgumentException("Keine gültigen Parameter übergeben");
            Funktion = funktion;
            FunktionId = funktion.Id;
            AufgabenpositionId = aufgabenPositionId;
            ProzessId = prozessId;
            ProzessPositionId = prozessPositionId;
            // Starts in the undefined state, so a new Ja/Nein assignment displays empty until
            // someone sets JaNein.
            jaNeinUndefiniert = true;
        }

        public override string ToString() {
            switch(FunktionTyp) {
                case Vallalia.ProzCustomFunktionTyp.Auswahl:
                    return this.Text;
                case Vallalia.ProzCustomFunktionTyp.EingabeDatum:
                    // DateTime.MinValue stands for "no date" and is shown as an empty string.
                    return this.Datum != DateTime.MinValue ? this.Datum.ToShortDateString() : string.Empty;
                case Vallalia.ProzCustomFunktionTyp.EingabeJaNein:
                    // Three display states: empty while undefined, otherwise "ja" or "nein".
                    return this.jaNeinUndefiniert ? string.Empty : (this.JaNein ? "ja" : "nein");
                case Vallalia.ProzCustomFunktionTyp.EingabeText:
                    return this.Text;
                case Vallalia.ProzCustomFunktionTyp.EingabeWert:
                    // A zero value is shown as empty. Other values use the "N" format of the
                    // current culture, for example 1234.5 gives "1,234.50" in en-US.
                    return this.Wert != 0 ? this.Wert.ToString("N") : string.Empty;
                case Vallalia.ProzCustomFunktionTyp.Sachbearbeiter:
                    // Output has the form "<SBNummer>, <NameVorname>", or is empty when no
                    // Sachbearbeiter is assigned.
                    return this.sbEingabe != null ? sbEingabe.SBNummer + ", " + sbEingabe.NameVorname : string.Empty;
                case Vallalia.ProzCustomFunktionTyp.Dokument:
                    return this.dokEingabe != null ? dokEingabe.Dateiname : string.Empty;
                default:
                    return string.Empty;
            }
        }
        /// <summary>
        /// Static variant for any ProzCustomFunktionZuord. Because it has no undefined state, a
        /// false JaNein always gives "nein".
        /// </summary>
        public static string ToString(ProzCustomFunktionZuord pcfz, Vallalia.ProzCustomFunktionTyp funktionTyp)  {
            if(pcfz == null) throw new ArgumentNullException("pcfz", "Keine Zuordnung übergeben");
            switch(funktionTyp) {
                case Vallalia.ProzCustomFunktionTyp.Auswahl:
                    return pcfz.Text;
                case Vallalia.ProzCustomFunktionTyp.EingabeDatum:
                    return pcfz.Datum != DateTime.MinValue ? pcfz.Datum.ToShortDateString() : string.Empty;
                case Vallalia.ProzCustomFunktionTyp.EingabeJaNein:
                    return pcfz.JaNein ? "ja" : "nein";
                case Vallalia.ProzCustomFunktionTyp.EingabeText:
                    return pcfz.Text;
                case Vallalia.ProzCustomFunktionTyp.EingabeWert:
                    return pcfz.Wert != 0 ? pcfz.Wert.ToString("N") : string.Empty;
                case Vallalia.ProzCustomFunktionTyp.Sachbearbeiter:
                case Vallalia.ProzCustomFunktionTyp.Dokument:
                    // Only the number stored in Wert is available here, namely the Sachbearbeiter
                    // number or the document Id. It is formatted with "N0", and 0 gives an empty
                    // string.
                    return pcfz.Wert != 0 ? pcfz.Wert.ToString("N0") : string.Empty;
                default:
                    return string.Empty;
            }
        }

        public override decimal Wert {
            get {
                return base.Wert;
            }
            set {
                if(base.Wert != value) {
                    base.Wert = value;
                    this.eingabe = null;
                }
            }
        }
        public override string Text {
            get {
                return base.Text;
            }
            set {
                if(base.Text != value) {
                    base.Text = value;
                    this.eingabe = null;
                }
            }
        }
        public override bool JaNein {
            get {
                return base.JaNein;
            }
            set {
                // The first assignment leaves the undefined state and sets Changed even if the
                // value equals base.JaNein. Otherwise assigning false to a default false would
                // never show "nein".
                if(this.jaNeinUndefiniert) {
                    Changed= true;
                    this.jaNeinUndefiniert = false;
                    this.eingabe = null;
                }
                if(base.JaNein != value) {
                    base.JaNein = value;
                    this.eingabe = null;
                }
            }
        }
        public override DateTime Datum {
            get {
                return base.Datum;
            }
            set {
                if(base.Datum != value) {
                    base.Datum = value;
                    this.eingabe = null;
                }
            }
        }

        public string Bezeichnung {
            get {
                if(this.Funktion == null) throw new InvalidOperationException("Es wurde keine Funktion gesetzt.");
                return this.Funktion.Bezeichnung;
            }
        }
        public Vallalia.ProzCustomFunktionTyp FunktionTyp {
            get {
                if(this.Funktion == null) throw new InvalidOperationException("Es wurde keine Funktion gesetzt.");
                return this.Funktion.FunktionTyp;
            }
        }
        public int Sortierung {
            get {
                if(this.Funktion == null) throw new InvalidOperationException("Es wurde keine Funktion gesetzt.");
                return this.Funktion.Sortierung;
            }
        }
        public long FunktionsgruppeId {
            get {
                if(this.Funktion == null) throw new InvalidOperationException("Es wurde keine Funktion gesetzt.");
                return this.Funktion.FunktionsgruppeId;
            }
        }
        public string Gruppe {
            get {
                if(this.Funktion == null) throw new InvalidOperationException("Es wurde keine Funktion gesetzt.");
                return this.Funktion.Funktionsgruppe == null ? "keine Gruppe" : this.Funktion.Funktionsgruppe.Bezeichnung;
            }
        }

        public Stammdaten.Sachbearbeiter SbEingabe {
            get {
                return this.sbEingabe;
            }
            set {
                if(this.sbEingabe != value) {
                    this.sbEingabe = value;
                    // The Sachbearbeiter number is mirrored into base.Wert, which the static
                    // ToString and NotifySb rely on. Writing base.Wert directly bypasses the
                    // overriding Wert setter, so the cache is cleared explicitly on the next line.
                    base.Wert = value != null ? value.SBNummer : 0;
                    this.eingabe = null;
                }
            }
        }
        public DokBase DokEingabe {
            get {
                return this.dokEingabe;
            }
            set {
                if(this.dokEingabe != value) {
                    this.dokEingabe = value;
                    // The document Id is stored in base.Wert, and a null document stores 0.
                    base.Wert = value != null ? dokEingabe.Id : 0;
                    this.eingabe = null;
                }
            }
        }

        public string Eingabe {
            get {
                // The first read after any change rebuilds the string. Reads while Funktion is
                // null throw, because ToString needs FunktionTyp.
                if(this.eingabe == null) this.eingabe = this.ToString();
                return this.eingabe;
            }
            set {
                switch(FunktionTyp) {
                    case Vallalia.ProzCustomFunktionTyp.EingabeWert:
                        decimal dec;
                        // Parsing uses the current culture. Unparseable text such as "abc" sets
                        // Wert to 0, which ToString then shows as empty.
                        if(decimal.TryParse(value, out dec)) this.Wert = dec;
                        else this.Wert = 0;
                        break;
                    case Vallalia.ProzCustomFunktionTyp.EingabeText:
                    case Vallalia.ProzCustomFunktionTyp.Auswahl:
                        this.Text = value;
                        break;
                    case Vallalia.ProzCustomFunktionTyp.EingabeJaNein:
                        // Only the exact lowercase strings "ja" and "nein" are accepted. Any other
                        // text leaves JaNein unchanged, including the undefined state.
                        if(value == "ja") this.JaNein = true;
                        else if(value == "nein") this.JaNein = false;
                        break;
                    case Vallalia.ProzCustomFunktionTyp.EingabeDatum:
                        DateTime dat;
                        // Accepts day-month-year with a two- or four-digit year, with or without
                        // dots, using the current culture. A failed parse stores
                        // DateTime.MinValue, which displays as empty.
                        if(!DateTime.TryParseExact(value, new string[] { "ddMMyy", "dd.MM.yy", "ddMMyyyy", "dd.MM.yyyy" }, null, System.Globalization.DateTimeStyles.None, out dat)) this.Datum = DateTime.MinValue;
                        else this.Datum = dat;
                        // Sachbearbeiter and Dokument have no case here, so text assigned to
                        // Eingabe is ignored for them; use SbEingabe or DokEingabe instead.
                        break;
                }
            }
        }

        public bool NotifySb(int sbNr) {
            // True only when this is a Sachbearbeiter function, the assigned Sachbearbeiter has
            // exactly sbNr, and JaNein is true.
            return (this.FunktionTyp == Vallalia.ProzCustomFunktionTyp.Sachbearbeiter && this.SbEingabe != null && this.SbEingabe.SBNummer == sbNr && this.JaNein == true);
        }

        public bool IsValid() {
            // Checks only the four ids and not whether Funktion is loaded.
            if(FunktionId <= 0 || ProzessId <= 0 || AufgabenpositionId <= 0 || ProzessPositionId <= 0) return false;
            return true;
        }
        public void ResetEingabe() {
            // These go through the overriding setters, so each one also clears the cache.
            this.Datum = DateTime.MinValue;
            this.Wert = 0;
            this.Text = string.Empty;
            this.jaNeinUndefiniert = true;
            this.eingabe = null;
            this.sbEingabe = null;
            this.dokEingabe = null;
            // Changed is cleared last, after the setter calls above, so the reset itself leaves
            // the object unmarked.
            Changed = false;
        }
    }
}
