/*
 * Represents one input field of a tax form. It stores the field's box in twips, its cell
 * coordinates in the owning form's workbook, its input type and its neighbour links. Values are
 * read through the owning Formular and written into two stores: the FeldWert entries in
 * ownerFormular.Werte and the cell in ownerFormular.F1book. Display reads take the value from
 * F1book and format it by input type, returning "" for empty, unparsable, zero or unsupported
 * values. The geometry methods divide by 1440 to turn twips into device pixels at the DPI of a
 * given Graphics, and return raw twips when no Graphics is given.
 */
using System;
using System.Drawing;
using Vallalia.Data;
using Vallalia.Utils.VTS;

namespace Vallalia.Steuern.Formular
{
    /// <summary>
    /// FormularFeld-Klasse
    /// jedes einzelne Eingabefeld im Formular ist eine eigene FormularFeld-Instanz
    /// </summary>
    public class FormularFeld
    {
        /// <summary>
        /// Konstante zur Umwandlung von Zoll in Twips
        /// </summary>
        private const int TWIPS_PER_INCH = 1440;

        /// <summary>
        /// ID des Feldes
        /// </summary>
        private readonly int id;

        /// <summary>
        /// Inputtyp
        /// </summary>
        private FormularInputTypEnum art;

        /// <summary>
        /// flag, Gibt es eine Eingabe?
        /// </summary>
        private bool input;

        /// <summary>
        /// Koordinaten des Feldes
        /// </summary>
        private Rectangle rect;

        /// <summary>
        /// Zellkoordinaten im Excel-Blatt
        /// </summary>
        private KoordinatenVTS koord;

        /// <summary>
        /// Kept in twips like the field box; ZusatzpositionFromGraphics converts it with the
        /// horizontal DPI.
        /// </summary>
        private int zusatzposition;

        private int einzelbreite;

        private string feldtext;

        /// <summary>
        /// Readonly and required for every value access: Feldwert, Wert, SetWert and
        /// GetWertForDisplay all dereference it without a null check.
        /// </summary>
        private readonly Formular ownerFormular;

        private short zeilenNummer;

        /// <summary>
        /// Filled from the next column of the field table by FormularManager; this class only
        /// stores and exposes it.
        /// </summary>
        private int next;

        private int prev;

        private readonly string kennziffertext;

        /// <summary>
        /// Set only by the full constructor; the two shorter constructors pass 0 here and null for
        /// kennziffertext.
        /// </summary>
        private readonly int kennziffer;

        /// <summary>
        /// normaler Konstruktor
        /// es muss ein Eigentümerformular (Formular) angegeben werden
        /// </summary>
        /// <param name="id">ID des Feldes</param>
        /// <param name="owner">Eigentümerformular</param>
        public FormularFeld(int id, Formular owner)
            : this(id, new KoordinatenVTS(), FormularInputTypEnum.Unbekannt, false,
            new Rectangle(0, 0, 0, 0), 0, 0, "", owner, 0, 0)
        { }

        /// <summary>
        /// Konstruktor
        /// erzeugt ein Feld
        /// </summary>
        public FormularFeld(int id, KoordinatenVTS koord, FormularInputTypEnum inputTyp, bool eingabe,
            Rectangle rect,
            int zusatzpos, int einzelpos, string text,
            Formular ownerFormular, int next, int prev)
            : this(id, koord, inputTyp, eingabe, rect,
            zusatzpos, einzelpos, text,
            ownerFormular, next, prev, 0, null, default(EingabeDialogEnum))
        { }

        /// <summary>
        /// The other two constructors chain into this one. Zeilennummer is not a parameter and
        /// stays 0 until it is set through its property, as FormularManager does with an object
        /// initializer.
        /// </summary>
        public FormularFeld(int id, KoordinatenVTS koord, FormularInputTypEnum inputTyp, bool eingabe,
            Rectangle rect,
            int zusatzpos, int einzelpos, string text,
            Formular ownerFormular, int next, int prev, int kennziffer, string kennziffertext,
            EingabeDialogEnum eingabeDialog)
        {
            this.id = id;
            this.koord = koord;
            this.art = inputTyp;
            this.input = eingabe;
            this.rect = rect;
            this.zusatzposition = zusatzpos;
            this.einzelbreite = einzelpos;
            this.feldtext = text;
            this.ownerFormular = ownerFormular;
            this.next = next;
            this.prev = prev;
            this.kennziffer = kennziffer;
            this.kennziffertext = kennziffertext;
            // EingabeDialog is a get-only auto-property, so this constructor is the only place it
            // can be assigned.
            this.EingabeDialog = eingabeDialog;
        }

        /// <summary>
        /// readonly ID
        /// </summary>
        public int ID
        {
            get { return id; }
        }

        /// <summary>
        /// Koordinaten des Feldes im Excelblatt
        /// </summary>
        public KoordinatenVTS Koordinaten
        {
            get { return this.koord; }
            set { this.koord = value; }
        }

        /// <summary>
        /// Input-Typ
        /// </summary>
        public FormularInputTypEnum InputTyp
        {
            get { return this.art; }
            set { this.art = value; }
        }

        /// <summary>
        /// ist eine Eingabe im Feld möglich?
        /// </summary>
        public bool IsInputable
        {
            get { return this.input; }
            set { this.input = value; }
        }

        /// <summary>
        /// Raw twips value; use ZusatzpositionFromGraphics for pixels.
        /// </summary>
        public int Zusatzposition
        {
            get { return this.zusatzposition; }
            set { this.zusatzposition = value; }
        }

        public int Einzelbreite
        {
            get { return this.einzelbreite; }
            set { this.einzelbreite = value; }
        }

        public string Feldtext
        {
            get { return this.feldtext; }
            set { this.feldtext = value; }
        }

        /// <summary>
        /// Not set by any constructor; callers must assign it after construction.
        /// </summary>
        public short Zeilennummer
        {
            get { return this.zeilenNummer; }
            set { this.zeilenNummer = value; }
        }

        /// <summary>
        /// Returns a fresh rectangle, so callers cannot change the stored box through it. With a
        /// Graphics each value becomes value * dpi / 1440, e.g. X = 1440 twips at 96 DPI gives 96
        /// pixels; with null the twips are copied unchanged.
        /// </summary>
        public Rectangle Rectangle(Graphics g)
        {
            Rectangle r = new Rectangle(0, 0, 0, 0);

            if (g != null)
            {
                // The float product is cast to int and then integer-divided, so the result is
                // truncated: 100 twips at 96 DPI gives 9600 / 1440 = 6, not 6.67.
                r.X = (int)(rect.X * g.DpiX) / TWIPS_PER_INCH;
                r.Y = (int)(rect.Y * g.DpiY) / TWIPS_PER_INCH;
                r.Width = (int)(rect.Width * g.DpiX) / TWIPS_PER_INCH;
                r.Height = (int)(rect.Height * g.DpiY) / TWIPS_PER_INCH;
            }
            else
            {
                // Without a Graphics the result stays in twips, so it must not be compared with
                // pixel coordinates from the other branch.
                r.X = rect.X;
                r.Y = rect.Y;
                r.Width = rect.Width;
                r.Height = rect.Height;
            }

            return r;
        }

        public int Next
        {
            get { return this.next; }
            set { this.next = value; }
        }

        public int Prev
        {
            get { return this.prev; }
            set { this.prev = value; }
        }

        public int ZusatzpositionFromGraphics(Graphics g)
        {
            // Uses only the horizontal DPI and truncates the same way as Rectangle: 1440 twips at
            // 120 DPI gives 120.
            return (int)(zusatzposition * g.DpiX) / TWIPS_PER_INCH;
        }

        /// <summary>
        /// Rahmen des Feldes
        /// </summary>
        public Rectangle Border(Graphics g)
        {
            // Moves the left and top edges out by one twip. Width and height grow by the same
            // twip, so the right and bottom edges stay where they were. After conversion the twip
            // mostly disappears in truncation: X = 1440 at 96 DPI gives 1439 * 96 / 1440 = 95, one
            // pixel left of Rectangle's 96.
            Rectangle border = new Rectangle(0, 0, 0, 0);

            if (g != null)
            {
                border.X = (int)((rect.X - 1) * g.DpiX) / TWIPS_PER_INCH;
                border.Y = (int)((rect.Y - 1) * g.DpiY) / TWIPS_PER_INCH;
                border.Width = (int)((rect.Width + 1) * g.DpiX) / TWIPS_PER_INCH;
                border.Height = (int)((rect.Height + 1) * g.DpiY) / TWIPS_PER_INCH;
            }
            else
            {
                border.X = rect.X - 1;
                border.Y = rect.Y - 1;
                border.Width = rect.Width + 1;
                border.Height = rect.Height + 1;
            }
            return border;
        }

        public bool IsClicked(int x, int y, Graphics g)
        {
            // This local rect hides the twips field of the same name. It holds pixels when g is
            // given and twips when g is null, so x and y must be in the same unit.
            Rectangle rect = this.Rectangle(g);

            // The comparisons are strict, so points on the edges do not count: for X = 10 and
            // Width = 20, x = 10 and x = 30 give false, and 11 to 29 give true.
            if ((x > rect.X && x < (rect.X + rect.Width)) &&
                (y > rect.Y && y < (rect.Y + rect.Height)))
                return true;

            return false;
        }

        /// <summary>
        /// Feldwert
        /// </summary>
        public FeldWert Feldwert
        {
            get
            {
                // Looks the field up by its coordinates in the form's value list. The Wert setter
                // treats a null result as "no entry yet".
                return ownerFormular.Werte.GetFeldWert(this.Koordinaten);
            }
        }

        /// <summary>
        /// Wert im Feld
        /// </summary>
        public string Wert
        {
            get
            {
                // Reads from F1book and not from the Werte list, so the setter must keep both in
                // step.
                return ownerFormular.F1book.GetWert(this.Koordinaten).Wert;
            }
            set
            {
                // The value must not be null, because Length is read first. An empty string
                // becomes defaultvalue, which is "0" for the four numeric types and "" otherwise.
                if (value.Length == 0)
                    value = defaultvalue;

                // Updates the existing FeldWert, or creates one and adds it to the form. The same
                // string is then written into F1book so that the getter, which reads F1book, sees
                // it.
                FeldWert wert = this.Feldwert;
                if (wert == null)
                {
                    wert = new FeldWert(this.Koordinaten, value);
                    ownerFormular.Werte.Add(wert);
                }
                else
                {
                    wert.Wert = value;
                }
                ownerFormular.F1book.SetWert(this.Koordinaten, value);
            }
        }

        /// <summary>
        /// Wert formatiert zur Anzeige
        /// </summary>
        public string WertForDisplay
        {
            get
            {
                // Reads the value through Wert (F1book) and chooses a format by InputTyp. Every
                // path that cannot produce a valid value returns "".
                string val = "";
                string frm = "";
                decimal dVal;
                dVal = 0;
                int iVal;
                switch (this.InputTyp)
                {
                    case FormularInputTypEnum.Datum_JJJJ:
                    case FormularInputTypEnum.Datum_JJJJ_Unterteilt:
                        val = this.Wert;
                        if (val.Length > 0)
                        {
                            if (int.TryParse(val, out iVal))
                            {
                                // Accepts only 1 to 9998 and pads to four digits: "87" gives
                                // "0087", while "0", "9999" and non-numbers give "".
                                return (iVal > 0 && iVal < 9999) ? string.Format("{0:0000}", iVal) : "";
                            }
                            else
                            {
                                return "";
                            }
                        }
                        else
                        {
                            return "";
                        }
                    case FormularInputTypEnum.Datum_TTMMJJJJ:
                    case FormularInputTypEnum.Datum_TTMMJJ:
                    case FormularInputTypEnum.Datum_MMJJ:
                    case FormularInputTypEnum.Datum_TTMM:
                    case FormularInputTypEnum.Datum_TTMMJJJJ_Unterteilt:
                    case FormularInputTypEnum.Datum_TTMMJJ_Unterteilt:
                    case FormularInputTypEnum.Datum_MMJJ_Unterteilt:
                    case FormularInputTypEnum.Datum_TTMM_Unterteilt:
                        // TTMM-Felder: auch 4-6 stellige Eingaben wie "29.2." verarbeiten
                        DateTime dt;
                        val = this.Wert;
                        if (val.Length > 0)
                        {
                            // DateTime.TryParse uses the current culture. The inner switch then
                            // chooses the output pattern; '.' is a literal in these custom
                            // patterns. For example, "15.03.2021" shown as Datum_MMJJ gives
                            // "03.21", and as Datum_TTMM gives "15.03" without a trailing dot.
                            if (DateTime.TryParse(val, out dt))
                            {
                                switch (this.InputTyp)
                                {
                                    case FormularInputTypEnum.Datum_JJJJ:
                                    case FormularInputTypEnum.Datum_JJJJ_Unterteilt:
                                        frm = "{0:yyyy}";
                                        break;
                                    case FormularInputTypEnum.Datum_MMJJ:
                                    case FormularInputTypEnum.Datum_MMJJ_Unterteilt:
                                        frm = "{0:MM.yy}";
                                        break;
                                    case FormularInputTypEnum.Datum_TTMM:
                                    case FormularInputTypEnum.Datum_TTMM_Unterteilt:
                                        frm = "{0:dd.MM}";
                                        break;
                                    case FormularInputTypEnum.Datum_TTMMJJ:
                                    case FormularInputTypEnum.Datum_TTMMJJ_Unterteilt:
                                        frm = "{0:dd.MM.yy}";
                                        break;
                                    case FormularInputTypEnum.Datum_TTMMJJJJ:
                                    case FormularInputTypEnum.Datum_TTMMJJJJ_Unterteilt:
                                        frm = "{0:dd.MM.yyyy}";
                                        break;
                                }
                                return frm.Length > 0 ? string.Format(frm, dt) : "";
                            }
                            else
                            {
                                // Fallback for day-month fields only, when the culture parse fails
                                // and the text has 4 to 6 characters. It parses invariantly with a
                                // trailing dot and also outputs a trailing dot: "1.3." gives
                                // "01.03.".
                                if ((this.InputTyp == FormularInputTypEnum.Datum_TTMM 
                                    || this.InputTyp == FormularInputTypEnum.Datum_TTMM_Unterteilt)
                                    && (Wert.Length >= 4 && Wert.Length <=6))
                                {
                                    try
                                    {
                                        string[] dbFormats = { "d.M.", "d.MM.", "dd.M.", "dd.MM." };
                                        DateTime pDate = DateTime.ParseExact(Wert, dbFormats, System.Globalization.CultureInfo.InvariantCulture
                                    , System.Globalization.DateTimeStyles.AdjustToUniversal);
                                        return pDate.ToString("dd.MM.");

                                    }
                                    catch
                                    {
                                        // Any ParseExact failure, such as an impossible day, ends
                                        // in an empty display rather than an exception.
                                        return "";
                                    }
                                }
                                return "";
                            }
                        }
                        return ""; 
                    case FormularInputTypEnum.Kreuz:
                        // Any non-zero integer shows as "X": "1" or "-2" gives "X", and "0", "" or
                        // "ja" give "".
                        val = this.Wert;
                        iVal = 0;
                        if (val.Length > 0)
                        {
                            if (int.TryParse(val, out iVal) == false)
                                iVal = 0;
                        }
                        return (iVal != 0) ? "X" : "";
                    case FormularInputTypEnum.Logo:
                        return "";
                    case FormularInputTypEnum.Textfeld:
                    case FormularInputTypEnum.Textfeld_Unterteilt:
                        return this.Wert;
                    case FormularInputTypEnum.Unbekannt:
                        return "";
                    case FormularInputTypEnum.Zahl_Mit_Nk:
                    case FormularInputTypEnum.Zahl_Mit_Nk_Unterteilt:
                        // Unparsable text counts as 0. Zero is never shown, so the stored default
                        // "0" appears blank. 1234.5 gives "1,234.50", with group and decimal
                        // separators from the current culture.
                        dVal = 0;
                        val = this.Wert;
                        if (val.Length > 0)
                        {
                            if (decimal.TryParse(val, out dVal) == false)
                                dVal = 0;
                            return (dVal != 0) ? string.Format("{0:#,##0.00}", dVal) : "";
                        }
                        else
                        {
                            return "";
                        }
 
                    case FormularInputTypEnum.Zahl_Ohne_Nk:
                    case FormularInputTypEnum.Zahl_Ohne_Nk_Unterteilt:
                        dVal = 0;
                        val = this.Wert;
                        if (val.Length > 0)
                        {
                            if (decimal.TryParse(val, out dVal) == false)
                            {
                                return "";
                            }
                            else
                            {
                                // Math.Round without a mode rounds halves to even: 2.5 gives 2 and
                                // 3.5 gives 4. Results that round to 0, such as 0.4, display as
                                // "". "#,###" shows 1234 as "1,234".
                                dVal = Math.Round(dVal, 0);
                                return (dVal != 0) ? string.Format("{0:#,###}", dVal) : "";
                            }
                        }
                        else
                        {
                            return "";
                        }
                    default:
                        return "";
                }
            }
        }

        /// <summary>
        /// Offset
        /// </summary>
        /// <param name="value"></param>
        /// <param name="offset"></param>
        public void SetWert(string value, int offset)
        {
            // Writes to the cell offset columns to the right on the same sheet and row, with the
            // same empty-to-default rule and the same update of both stores as the Wert setter.
            // For example, Spalte 5 with offset 2 writes column 7.
            if (value.Length == 0)
                value = defaultvalue;

            // The sum is cast to ushort, so it wraps: Spalte 0 with offset -1 addresses column
            // 65535.
            KoordinatenVTS koord = new KoordinatenVTS(this.Koordinaten.Blatt,
                this.Koordinaten.Zeile, (ushort)(this.Koordinaten.Spalte + offset));

            FeldWert wert = ownerFormular.Werte.GetFeldWert(koord);
            if (wert == null)
            {
                wert = new FeldWert(koord, value);
                ownerFormular.Werte.Add(wert);
            }
            else
            {
                wert.Wert = value;
            }
            this.ownerFormular.F1book.SetWert(koord, value);

        }

        /// <summary>
        /// Offset
        /// </summary>
        /// <param name="offset"></param>
        public string GetWertForDisplay(int offset)
        {
            // Applies the same formatting rules as WertForDisplay, but to the cell offset columns
            // away. It reads that cell directly from F1book by sheet, row and shifted column, and
            // the column wraps through the ushort cast as in SetWert.
            string val = ownerFormular.F1book.GetWert(this.Koordinaten.Blatt,
                this.Koordinaten.Zeile, (ushort)(this.Koordinaten.Spalte + offset)).Wert;
            string frm = "";
            decimal dVal;
            dVal = 0;
            int iVal;
            switch (this.InputTyp)
            {
                case FormularInputTypEnum.Datum_JJJJ:
                case FormularInputTypEnum.Datum_JJJJ_Unterteilt:
                    if (val.Length > 0)
                    {
                        if (int.TryParse(val, out iVal))
                        {
                            return (iVal > 0 && iVal < 9999) ? string.Format("{0:0000}", iVal) : "";
                        }
                        else
                        {
                            return "";
                        }
                    }
                    else
                    {
                        return "";
                    }
                case FormularInputTypEnum.Datum_TTMMJJJJ:
                case FormularInputTypEnum.Datum_TTMMJJ:
                case FormularInputTypEnum.Datum_MMJJ:
                case FormularInputTypEnum.Datum_TTMM:
                case FormularInputTypEnum.Datum_TTMMJJJJ_Unterteilt:
                case FormularInputTypEnum.Datum_TTMMJJ_Unterteilt:
                case FormularInputTypEnum.Datum_MMJJ_Unterteilt:
                case FormularInputTypEnum.Datum_TTMM_Unterteilt:
                    // TTMM-Felder: auch 4-6 stellige Eingaben wie "29.2." verarbeiten
                    DateTime dt;
                    if (val.Length > 0)
                    {
                        if (DateTime.TryParse(val, out dt))
                        {
                            switch (this.InputTyp)
                            {
                                case FormularInputTypEnum.Datum_JJJJ:
                                case FormularInputTypEnum.Datum_JJJJ_Unterteilt:
                                    frm = "{0:yyyy}";
                                    break;
                                case FormularInputTypEnum.Datum_MMJJ:
                                case FormularInputTypEnum.Datum_MMJJ_Unterteilt:
                                    frm = "{0:MM.yy}";
                                    break;
                                case FormularInputTypEnum.Datum_TTMM:
                                case FormularInputTypEnum.Datum_TTMM_Unterteilt:
                                    frm = "{0:dd.MM}";
                                    break;
                                case FormularInputTypEnum.Datum_TTMMJJ:
                                case FormularInputTypEnum.Datum_TTMMJJ_Unterteilt:
                                    frm = "{0:dd.MM.yy}";
                                    break;
                                case FormularInputTypEnum.Datum_TTMMJJJJ:
                                case FormularInputTypEnum.Datum_TTMMJJJJ_Unterteilt:
                                    frm = "{0:dd.MM.yyyy}";
                                    break;
                            }
                            return frm.Length > 0 ? string.Format(frm, dt) : "";
                        }
                        else
                        {
                            // In this method the day-month fallback parses val, the shifted cell,
                            // so the offset is honoured here too.
                            if ((this.InputTyp == FormularInputTypEnum.Datum_TTMM
                                || this.InputTyp == FormularInputTypEnum.Datum_TTMM_Unterteilt)
                                && (val.Length >= 4 && val.Length <= 6))
                            {
                                try
                                {
                                    string[] dbFormats = { "d.M.", "d.MM.", "dd.M.", "dd.MM." };
                                    DateTime pDate = DateTime.ParseExact(val, dbFormats, System.Globalization.CultureInfo.InvariantCulture
                                , System.Globalization.DateTimeStyles.AdjustToUniversal);
                                    return pDate.ToString("dd.MM.");

                                }
                                catch
                                {
                                    return "";
                                }
                            }
                            else
                            { return ""; }
                        }
                    }
                    else
                    { return ""; }

                case FormularInputTypEnum.Kreuz:
                    iVal = 0;
                    if (val.Length > 0)
                    {
                        if (int.TryParse(val, out iVal) == false)
                            iVal = 0;
                    }
                        // Non-zero integer shows "X", and anything else, including unparsable
                        // text, shows "".
                        return (iVal != 0) ? "X" : "";
                case FormularInputTypEnum.Logo:
                    return "";
                case FormularInputTypEnum.Textfeld:
                case FormularInputTypEnum.Textfeld_Unterteilt:
                    return val;
                case FormularInputTypEnum.Unbekannt:
                    return "";
                case FormularInputTypEnum.Zahl_Mit_Nk:
                case FormularInputTypEnum.Zahl_Mit_Nk_Unterteilt:
                    dVal = 0;
                    if (val.Length > 0)
                    {
                        if (decimal.TryParse(val, out dVal) == false)
                            dVal = 0;
                        return (dVal != 0) ? string.Format("{0:#,##0.00}", dVal) : "";
                    }
                    else
                    {
                        return "";
                    }

                case FormularInputTypEnum.Zahl_Ohne_Nk:
                case FormularInputTypEnum.Zahl_Ohne_Nk_Unterteilt:
                    dVal = 0;
                    if (val.Length > 0)
                    {
                        if (decimal.TryParse(val, out dVal) == false)
                        {
                            return "";
                        }
                        else
                        {
                            // Halves round to even before formatting, as in WertForDisplay: 2.5
                            // gives 2 and shows as "2".
                            dVal = Math.Round(dVal, 0);
                            return (dVal != 0) ? string.Format("{0:#,###}", dVal) : "";
                        }
                    }
                    else
                    {
                        return "";
                    }
                default:
                    return "";
            }
        }


        /// <summary>
        /// Used by the Wert setter and SetWert for empty input. A cleared numeric field therefore
        /// stores "0", which the numeric display branches show as "".
        /// </summary>
        private string defaultvalue
        {
            get
            {
                string val = "";
                switch (this.InputTyp)
                {
                    case FormularInputTypEnum.Zahl_Mit_Nk:
                    case FormularInputTypEnum.Zahl_Ohne_Nk:
                    case FormularInputTypEnum.Zahl_Mit_Nk_Unterteilt:
                    case FormularInputTypEnum.Zahl_Ohne_Nk_Unterteilt:
                        val = "0";
                        break;
                    default:
                        val = "";
                        break;
                }
                return val;
            }
        }
        /// <summary>
        /// Only the four listed numeric types are right-aligned. Every non-numeric type falls to
        /// the default and is left-aligned.
        /// </summary>
        internal StringAlignment FormatFromHAlign()
        {
            switch (this.InputTyp)
            {
                case FormularInputTypEnum.Zahl_Mit_Nk:
                case FormularInputTypEnum.Zahl_Ohne_Nk:
                case FormularInputTypEnum.Zahl_Mit_Nk_Unterteilt:
                case FormularInputTypEnum.Zahl_Ohne_Nk_Unterteilt:
                    return StringAlignment.Far;
                default:
                    return StringAlignment.Near;
            }
        }

        public Rectangle Position
        {
            // Returns the stored box in twips without DPI conversion, unlike Rectangle(g) and
            // Border(g).
            get { return this.rect; }
        }

        public int Kennziffer
        {
            // 0 when the field was created by one of the shorter constructors.
            get { return this.kennziffer; }
        }

        public string Kennziffertext
        {
            get { return this.kennziffertext; }
        }

        public EingabeDialogEnum EingabeDialog { get; }
    }
}
