/*
 * Holds one table's ordered column definitions and its group-row entries, and converts them to and
 * from a single configuration string of '|'-separated sections. Init splits that string into up to
 * twelve sections. It builds each column through the overridable CreateSpaltenObject from a type
 * found by its Erkennung code, then applies the later per-column sections through a map from the
 * number written in the string to the column's real position. ToString writes the same twelve
 * sections back, numbering columns by their current list order, so Init followed by ToString
 * renumbers the columns from zero. Derived classes supply the known column types and may replace
 * the column factory.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Drawing.Design;
using Vallalia.Beratung.Design;
using Vallalia.Beratung.Editable;
using Vallalia.ComponentModel;

namespace Vallalia.Beratung.Tabellarisch
{
    /// <summary>
    /// Abstract base for one table layout. An instance owns its column list and group list. A
    /// derived class decides which column types exist (GetSpaltenTypen) and which are offered for
    /// new columns (GetAllowedToCreateSpalten).
    /// </summary>
    [Serializable]
    public abstract class TabellenDefinition : INotifyPropertyChanged
    {
        #region Fields

        /// <summary>
        /// Columns in display and serialization order. Outside code reads it only through the
        /// read-only Spalten view and changes it through AddSpalte, RemoveSpalte, MoveSpalte and
        /// Init.
        /// </summary>
        private readonly List<SpaltenDefinition> spalten;
        /// <summary>
        /// Group rows stored as pairs of column types rather than positions, so ToString has to
        /// look the positions up again and RemoveSpalte has to clean up entries by type.
        /// </summary>
        private readonly BindingListView<GroupColumn> gruppenSpalten;
        private TabellenAnzeigeArten anzeige;
        private string formatierung;
        /// <summary>
        /// Set only by the PageBreakRowsFormatted setter; 0 stands for no value in both fields.
        /// </summary>
        private int pageBreakFirstPage;
        private int pageBreakFurtherPages;
        /// <summary>
        /// Stays null when the parameterless constructor runs; the subclasses' parameterless
        /// constructors pass null explicitly.
        /// </summary>
        private BausteinEditableBase currentBaustein;

        #endregion Fields

        /// <summary>
        /// Complete set of column types this table can resolve. GetSpaltenTyp searches it for every
        /// code read by Init, and a code missing here comes back as SpalteUnknown.
        /// </summary>
        public abstract List<TabellenSpaltenTypen> GetSpaltenTypen();

        /// <summary>
        /// Types that may be added as new columns, as distinct from every type the table can read.
        /// </summary>
        public abstract List<TabellenSpaltenTypen> GetAllowedToCreateSpalten();

        /// <summary>
        /// this() runs first, so both lists and the default format already exist when the Baustein
        /// is stored.
        /// </summary>
        public TabellenDefinition(BausteinEditableBase currentBaustein)
            : this()
        {
            this.currentBaustein = currentBaustein;
        }

        public TabellenDefinition()
        {
            // The default format is "#,##0.00", a .NET numeric format with group separators and
            // two decimals, until Init or the Formatierung setter replaces it.
            this.spalten = new List<SpaltenDefinition>();
            this.gruppenSpalten = new BindingListView<GroupColumn>();
            this.formatierung = "#,##0.00";
        }

        #region Properties

        public System.Collections.ObjectModel.ReadOnlyCollection<SpaltenDefinition> Spalten
        {
            // AsReadOnly wraps the live list, so the view shows later changes made through the
            // Add, Remove and Move methods but cannot change the list itself.
            get { return this.spalten.AsReadOnly(); }
        }

        /// <summary>
        /// Flags of the display options a user may change; the base allows every flag and
        /// subclasses narrow the set.
        /// </summary>
        public virtual TabellenAnzeigeArten AllowChangeAnzeige
        {
            get { return TabellenAnzeigeArten.All; }
        }

        public TabellenAnzeigeArten Anzeige
        {
            get { return anzeige; }
            set
            {
                // Notifies only on a real change, whereas Formatierung notifies on every
                // assignment.
                if (!this.anzeige.Equals(value))
                {
                    this.anzeige = value;
                    this.OnPropertyChanged(new PropertyChangedEventArgs("Anzeige"));
                }
            }
        }

        /// <summary>
        /// Edited through FormatEditor in a property grid, with the attribute limiting it to the
        /// decimal format kind.
        /// </summary>
        [Editor(typeof(FormatEditor), typeof(UITypeEditor))]
        [FormatEditor.FormatAttribute(FormatEditor.FormatTyp.Decimal)]
        public string Formatierung
        {
            get { return this.formatierung; }
            set
            {
                // No equality check here, so each Init raises PropertyChanged for Formatierung
                // even when the value is the same.
                this.formatierung = value;
                this.OnPropertyChanged(new PropertyChangedEventArgs("Formatierung"));
            }
        }

        [Browsable(false)]
        public BausteinEditableBase CurrentBaustein
        {
            get { return this.currentBaustein; }
        }

        internal int PageBreakFirstPage
        {
            get { return pageBreakFirstPage; }
        }

        internal int PageBreakFurtherPages
        {
            get { return pageBreakFurtherPages; }
        }

        /// <summary>
        /// Text form of the two page-break row counts, stored as section 8 of the configuration
        /// string.
        /// </summary>
        public string PageBreakRowsFormatted
        {
            get
            {
                // The second number is written only after a positive first one. For example, 2 and
                // 5 give "2,5", 7 and 0 give "7", and 0 and 5 give an empty string.
                if (this.PageBreakFirstPage > 0)
                {
                    if (this.PageBreakFurtherPages > 0)
                        return this.PageBreakFirstPage + "," + this.PageBreakFurtherPages;

                    return this.PageBreakFirstPage.ToString();
                }
                return string.Empty;
            }
            set
            {
                // Both counts are reset first, so a null, empty or one-entry input clears whatever
                // it does not set.
                pageBreakFirstPage = 0;
                pageBreakFurtherPages = 0;
                string[] rows = (value ?? string.Empty).Split(new[] { "," }, StringSplitOptions.RemoveEmptyEntries);

                // Only the first two entries count: "3,4,9" sets 3 and 4 and ignores 9.
                int count = rows.Length < 2 ? rows.Length : 2;

                for (int i = 0; i < count; i++)
                {
                    int parsedValue;
                    // A failed parse leaves 0. For example, "x,5" yields 0 and 5, which the getter
                    // then writes back as an empty string.
                    int.TryParse(rows[i].Trim(), out parsedValue);
                    if (i == 0)
                        pageBreakFirstPage = parsedValue;
                    else
                        pageBreakFurtherPages = parsedValue;
                }
            }
        }

        /// <summary>
        /// Returns the live list itself, so callers can add, remove or edit group entries directly.
        /// </summary>
        internal BindingListView<GroupColumn> GruppenSpalten
        {
            get { return this.gruppenSpalten; }
        }

        /// <summary>
        /// The base yields nothing; a subclass can return named preset layouts as DefaultDefinition
        /// pairs.
        /// </summary>
        public virtual IEnumerable<DefaultDefinition> GetDefaultDefinitions()
        {
            yield break;
        }

        public void AddSpalte(SpaltenDefinition spalte)
        {
            // No check for an existing column of the same type; any such filtering happens through
            // GetAllowedToCreateSpalten before this call.
            this.spalten.Add(spalte);
        }

        public void RemoveSpalte(SpaltenDefinition spalte)
        {
            this.spalten.Remove(spalte);

            // Runs backwards so RemoveAt does not shift entries still to be visited. Matching is
            // by type, so removing one of two columns that share a type also affects group entries
            // meant for the other.
            for (int index = this.gruppenSpalten.Count - 1; index >= 0; index--)
            {
                // An entry whose main type matches is dropped. An entry that only uses the type as
                // its alternative is kept, with the alternative reset to the type's default value.
                if (this.gruppenSpalten[index].GroupSpalte.Equals(spalte.Typ))
                    this.gruppenSpalten.RemoveAt(index);
                else if (this.gruppenSpalten[index].AlternativSpalte.Equals(spalte.Typ))
                    this.gruppenSpalten[index].AlternativSpalte = default(TabellenSpaltenTypen);
            }
        }

        /// <summary>
        /// Moving towards the front removes and then inserts, so the column lands exactly at
        /// newIndex. Moving towards the back inserts first and then removes the old slot, which
        /// shifts it back by one. For example, moving B to 3 in [A,B,C,D] gives [A,B,C,B,D] and
        /// then [A,C,B,D], leaving B at index 2. Equal indexes change nothing.
        /// </summary>
        public void MoveSpalte(SpaltenDefinition spalte, int newIndex)
        {
            int currentIndex = this.spalten.IndexOf(spalte);
            if (currentIndex > newIndex)
            {
                this.spalten.RemoveAt(currentIndex);
                this.spalten.Insert(newIndex, spalte);
            }
            else if (currentIndex < newIndex)
            {
                this.spalten.Insert(newIndex, spalte);
                this.spalten.RemoveAt(currentIndex);
            }
        }

        /// <summary>
        /// Virtual so a subclass can change what counts as present; the subclasses'
        /// GetAllowedToCreateSpalten use it to drop types already in use.
        /// </summary>
        public virtual bool ExistsSpaltenTyp(TabellenSpaltenTypen typ)
        {
            return this.spalten.Exists(item => item.Typ == typ);
        }

        /// <summary>
        /// Gives -1 when no column has the type, and only the first index when several do.
        /// </summary>
        internal int FindFirstSpaltenIndex(TabellenSpaltenTypen typ)
        {
            return this.spalten.FindIndex(item => item.Typ == typ);
        }

        /// <summary>
        /// Column factory used by Init for every column. SpalteWert gets SpaltenDefinitionWert, the
        /// only kind Init gives Zeitraum and BisStichtag to. Betrag, Zahlung, Summe and Zinsen get
        /// SpaltenDefinitionWertEinfach, text gets SpaltenDefinitionText, and every other type,
        /// SpalteUnknown included, gets a plain SpaltenDefinition.
        /// </summary>
        public virtual SpaltenDefinition CreateSpaltenObject(TabellenSpaltenTypen typ)
        {
            if (typ == TabellenSpaltenTypen.SpalteWert)
            {
                return new SpaltenDefinitionWert(this, typ);
            }
            else if (typ == TabellenSpaltenTypen.SpalteBetrag || typ == TabellenSpaltenTypen.SpalteZahlung
                || typ == TabellenSpaltenTypen.SpalteSumme || typ == TabellenSpaltenTypen.SpalteZinsen)
            {
                return new SpaltenDefinitionWertEinfach(this, typ);
            }
            else if (typ == TabellenSpaltenTypen.SpalteText)
            {
                return new SpaltenDefinitionText(this, typ);
            }
            return new SpaltenDefinition(this, typ);

        }

        internal GroupColumn FindFirstGruppenSpalte(TabellenSpaltenTypen typ)
        {
            // Matches on GroupSpalte only; an entry that uses the type only as its alternative is
            // not found.
            return this.gruppenSpalten.Find(item => item.GroupSpalte.Equals(typ));
        }

        /// <summary>
        /// Compares codes ignoring case and returns the first match, so two types whose codes
        /// differ only in case cannot both be reached. An unmatched code yields SpalteUnknown, and
        /// Init still creates a column for it.
        /// </summary>
        private TabellenSpaltenTypen GetSpaltenTyp(string typ)
        {
            foreach (TabellenSpaltenTypen item in this.GetSpaltenTypen())
            {
                if (string.Equals(item.Erkennung, typ, StringComparison.OrdinalIgnoreCase))
                    return item;
            }
            return TabellenSpaltenTypen.SpalteUnknown;
        }

        /// <summary>
        /// Appends to any columns and group entries already present instead of replacing them; a
        /// null or empty string leaves the table unchanged.
        /// </summary>
        public void Init(TextTyp textType, string aufbau)
        {
            if (string.IsNullOrEmpty(aufbau))
                return;

            if (textType == TextTyp.RTF)
            {
                // RTF stores these characters as hex escapes. Turning them back lets codes, text
                // values and titles that contain umlauts or ß match and show as written.
                aufbau = aufbau.Replace("\\'e4", "ä");
                aufbau = aufbau.Replace("\\'c4", "Ä");
                aufbau = aufbau.Replace("\\'f6", "ö");
                aufbau = aufbau.Replace("\\'d6", "Ö");
                aufbau = aufbau.Replace("\\'fc", "ü");
                aufbau = aufbau.Replace("\\'dc", "Ü");
                aufbau = aufbau.Replace("\\'df", "ß");
            }

            // Sections are positional: 0 format, 1 columns, 2 Zeitraum, 3 TextWerte, 4 Anzeige, 5
            // Breite, 6 Titel, 7 BisStichtag, 8 page breaks, 9 group rows, 10 truncation, 11
            // alignment. A string with fewer sections simply skips the later steps.
            string[] config = aufbau.Split(new[] { '|' });

            int nr;
            string info;
            // Maps the number before '=' in section 1 to the column's actual index in spalten.
            // Every later section finds its column through this map, so an entry whose number
            // section 1 never declared is ignored.
            Dictionary<int, int> dic = new Dictionary<int, int>();
            // Split always returns at least one element, so section 0 always sets Formatierung.
            if (config.GetLength(0) > 0)
                this.Formatierung = config[0].Trim();

            if (config.GetLength(0) > 1)
            {
                foreach (string aufbauCol in config[1].Split(new[] { ';' }))
                {
                    if (GetSpaltenInfos(aufbauCol, out nr, out info))
                    {
                        // A repeated number keeps its first column; with "0=…;0=…" only the first
                        // column is created.
                        if (!dic.ContainsKey(nr))
                        {
                            TabellenSpaltenTypen typ = GetSpaltenTyp(info);
                            this.spalten.Add(this.CreateSpaltenObject(typ));
                            // Count - 1 is used instead of nr because the list may already hold
                            // columns and the numbers need not be contiguous. For example,
                            // "0=…;3=…" on an empty table maps 0 to 0 and 3 to 1.
                            dic.Add(nr, this.spalten.Count - 1);
                        }
                    }
                }
            }

            // Beispiel: 0=32;3=16;5=48
            if (config.GetLength(0) > 2)
            {
                foreach (string aufbauCol in config[2].Split(new[] { ';' }))
                {
                    if (GetSpaltenInfos(aufbauCol, out nr, out info))
                    {
                        if (dic.ContainsKey(nr))
                        {
                            int zeitraum;
                            // Zeitraum is applied only to SpaltenDefinitionWert instances; for any
                            // other kind of column the entry is silently dropped.
                            if (int.TryParse(info, out zeitraum) && this.spalten[dic[nr]] is SpaltenDefinitionWert)
                                ((SpaltenDefinitionWert)this.spalten[dic[nr]]).Zeitraum = zeitraum;
                        }
                    }
                }
            }

            // Beispiel: 0=Bu-Nr.;1=Name;2=Bezeichnung;3=gg.;5=Währung;8=EBK
            if (config.GetLength(0) > 3)
            {
                foreach (string aufbauCol in config[3].Split(new[] { ';' }))
                {
                    if (GetSpaltenInfos(aufbauCol, out nr, out info))
                    {
                        // An empty value keeps the column's current TextWerte.
                        if (dic.ContainsKey(nr) && !string.IsNullOrEmpty(info))
                            this.spalten[dic[nr]].TextWerte = info;
                    }
                }
            }

            // Beispiel: 0
            if (config.GetLength(0) > 4)
            {
                // The integer is cast to the flags enum without any range check.
                if (int.TryParse(config[4].Trim(), out nr))
                    this.Anzeige = (TabellenAnzeigeArten)nr;
            }

            // Beispiel: 0=5.5;1=20
            if (config.GetLength(0) > 5)
            {
                foreach (string aufbauCol in config[5].Split(new[] { ';' }))
                {
                    if (GetSpaltenInfos(aufbauCol, out nr, out info))
                    {
                        if (dic.ContainsKey(nr))
                        {
                            decimal breite;
                            // Parsed with the current culture, the same culture ToString uses when
                            // it formats Breite.
                            if (decimal.TryParse(info, out breite))
                                this.spalten[dic[nr]].Breite = breite;
                        }
                    }
                }
            }

            // Beispiel: 0=Bu-Nr.;1=Name;2=Bezeichnung;3=gg.;5=Währung;8=EBK
            if (config.GetLength(0) > 6)
            {
                foreach (string aufbauCol in config[6].Split(new[] { ';' }))
                {
                    if (GetSpaltenInfos(aufbauCol, out nr, out info))
                    {
                        if (dic.ContainsKey(nr))
                        {
                            // Reverses the escaping done in ToString: !' becomes a double quote,
                            // and !r and !n become carriage return and line feed.
                            info = info.Replace("!'", "\"");
                            info = info.Replace("!r", "\r");
                            info = info.Replace("!n", "\n");
                            this.spalten[dic[nr]].Titel = info;
                        }
                    }
                }
            }

            // Beispiel: 2=1
            if (config.GetLength(0) > 7)
            {
                foreach (string aufbauCol in config[7].Split(new[] { ';' }))
                {
                    if (GetSpaltenInfos(aufbauCol, out nr, out info))
                    {
                        if (dic.ContainsKey(nr))
                        {
                            int bisStichtag;
                            if (int.TryParse(info, out bisStichtag) && this.spalten[dic[nr]] is SpaltenDefinitionWert)
                                ((SpaltenDefinitionWert)this.spalten[dic[nr]]).BisStichtag = bisStichtag == 1;
                        }
                    }
                }
            }
            // Beispiel: 2,5
            if (config.GetLength(0) > 8)
                this.PageBreakRowsFormatted = config[8];

            // Beispiel: 3=4
            if (config.GetLength(0) > 9)
            {
                foreach (string aufbauCol in config[9].Split(new[] { ';' }))
                {
                    int altNr;
                    // Each entry is groupNr=altNr. -1 on either side leaves that side at its
                    // default. Any other number must have been declared in section 1, otherwise
                    // the whole entry is dropped.
                    if (GetSpaltenInfos(aufbauCol, out nr, out info) && int.TryParse(info, out altNr))
                    {
                        if ((nr == -1 || dic.ContainsKey(nr)) && (altNr == -1 || dic.ContainsKey(altNr)))
                        {
                            GroupColumn groupCol = new GroupColumn();
                            if (nr > -1) groupCol.GroupSpalte = this.spalten[dic[nr]].Typ;
                            if (altNr > -1) groupCol.AlternativSpalte = this.spalten[dic[altNr]].Typ;

                            this.gruppenSpalten.Add(groupCol);
                        }
                    }
                }
            }

            if (config.GetLength(0) > 10)
            {
                foreach (string aufbauCol in config[10].Split(new[] { ';' }))
                {
                    if (GetSpaltenInfos(aufbauCol, out nr, out info))
                    {
                        if (dic.ContainsKey(nr))
                        {
                            int truncSet;
                            if (int.TryParse(info, out truncSet))
                                this.spalten[dic[nr]].TruncateValue = truncSet == 1;
                        }
                    }
                }
            }

            if (config.GetLength(0) > 11)
            {
                foreach (string aufbauCol in config[11].Split(new[] { ';' }))
                {
                    if (GetSpaltenInfos(aufbauCol, out nr, out info))
                    {
                        if (dic.ContainsKey(nr))
                        {
                            int value;
                            if (int.TryParse(info, out value))
                                this.spalten[dic[nr]].TextAlign = (SpaltenTextAlign)value;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Builds the string Init reads, numbering columns by their current position. Every section
        /// is written even when empty, so the result always has eleven '|' separators and twelve
        /// sections.
        /// </summary>
        public override string ToString()
        {
            string result = string.Empty;
            string logischeSpalten;

            // Sortierung
            Dictionary<TabellenSpaltenTypen, int> sortierung = new Dictionary<TabellenSpaltenTypen, int>();

            // Formatierung
            result += this.Formatierung;
            result += "|";

            // Sortierung
            for (int index = 0; index < this.Spalten.Count; index++)
            {
                // Writes index=Erkennung in list order. Init uses these numbers as keys, so they
                // are the reference every later section points to.
                result += index + "=" + Spalten[index].Typ.Erkennung;
                if (index < this.Spalten.Count - 1)
                    result += ";";

                // Keeps only the first position per type, so a group entry always points at the
                // first column of its type.
                if (!sortierung.ContainsKey(this.Spalten[index].Typ))
                    sortierung.Add(this.Spalten[index].Typ, index);
            }
            result += "|";

            //Zeitraum
            logischeSpalten = string.Empty;
            for (int index = 0; index < this.Spalten.Count; index++)
            {
                if (this.Spalten[index] is SpaltenDefinitionWert)
                {
                    // Zero is treated as not set and left out, so Init does not assign it.
                    if (((SpaltenDefinitionWert)this.Spalten[index]).Zeitraum != 0)
                        logischeSpalten += index + "=" + ((SpaltenDefinitionWert)this.Spalten[index]).Zeitraum + ";";
                }
            }
            if (!string.IsNullOrEmpty(logischeSpalten))
                result += logischeSpalten.Remove(logischeSpalten.Length - 1);
            result += "|";

            //TextWerte
            logischeSpalten = string.Empty;
            for (int index = 0; index < this.Spalten.Count; index++)
            {
                if (!string.IsNullOrEmpty(this.Spalten[index].TextWerte))
                    logischeSpalten += index + "=" + this.Spalten[index].TextWerte + ";";
            }
            if (!string.IsNullOrEmpty(logischeSpalten))
                result += logischeSpalten.Remove(logischeSpalten.Length - 1);
            result += "|";

            // Anzeige
            result += ((int)this.Anzeige).ToString();
            result += "|";

            // Breite
            logischeSpalten = string.Empty;
            for (int index = 0; index < this.Spalten.Count; index++)
            {
                if (this.Spalten[index].Breite != 0)
                    logischeSpalten += index + "=" + this.Spalten[index].Breite + ";";
            }
            if (!string.IsNullOrEmpty(logischeSpalten))
                result += logischeSpalten.Remove(logischeSpalten.Length - 1);
            result += "|";

            // Überschrift
            logischeSpalten = string.Empty;
            for (int index = 0; index < this.Spalten.Count; index++)
            {
                string title = this.Spalten[index].Titel;
                if (!string.IsNullOrEmpty(title))
                {
                    // Encode Chars not allowed on RTF
                    title = title.Replace("\"", "!'");
                    title = title.Replace("\r", "!r");
                    title = title.Replace("\n", "!n");
                    logischeSpalten += index + "=" + title + ";";
                }
            }
            if (!string.IsNullOrEmpty(logischeSpalten))
                result += logischeSpalten.Remove(logischeSpalten.Length - 1);
            result += "|";

            // Stichtag
            logischeSpalten = string.Empty;
            for (int index = 0; index < this.Spalten.Count; index++)
            {
                if (this.Spalten[index] is SpaltenDefinitionWert)
                {
                    // Only true values are written; a missing entry makes Init leave the flag
                    // untouched.
                    if (((SpaltenDefinitionWert)this.Spalten[index]).BisStichtag)
                        logischeSpalten += index + "=1;";
                }
            }
            if (!string.IsNullOrEmpty(logischeSpalten))
                result += logischeSpalten.Remove(logischeSpalten.Length - 1);
            result += "|";

            // Wiederholung
            result += this.PageBreakRowsFormatted;
            result += "|";

            // Gruppenzeilen
            logischeSpalten = string.Empty;
            for (int index = 0; index < this.GruppenSpalten.Count; index++)
            {
                int nrGroup;
                int altGroup;
                // A type not found among the columns is written as -1, which Init reads as unset.
                // For example, with columns [X, Y] and an entry grouping Y with a type that has no
                // column, the entry becomes "1=-1".
                if (!sortierung.TryGetValue(this.GruppenSpalten[index].GroupSpalte, out nrGroup))
                    nrGroup = -1;
                if (!sortierung.TryGetValue(this.GruppenSpalten[index].AlternativSpalte, out altGroup))
                    altGroup = -1;

                logischeSpalten += nrGroup.ToString() + "=" + altGroup.ToString() + ";";
            }
            if (!string.IsNullOrEmpty(logischeSpalten))
                result += logischeSpalten.Remove(logischeSpalten.Length - 1);
            result += "|";

            // Truncate
            logischeSpalten = string.Empty;
            for (int index = 0; index < this.Spalten.Count; index++)
            {
                // As with BisStichtag, only columns with truncation on appear, each as index=1.
                if (this.Spalten[index].TruncateValue)
                    logischeSpalten += index + "=1;";
            }
            if (!string.IsNullOrEmpty(logischeSpalten))
                result += logischeSpalten.Remove(logischeSpalten.Length - 1);
            result += "|";

            // Textalignment
            logischeSpalten = string.Empty;
            for (int index = 0; index < this.Spalten.Count; index++)
            {
                // Standard alignment is left out; any other value is written as its integer.
                if (!this.Spalten[index].TextAlign.Equals(SpaltenTextAlign.Standard))
                    logischeSpalten += index + "=" + ((int)this.Spalten[index].TextAlign).ToString() + ";";
            }
            if (!string.IsNullOrEmpty(logischeSpalten))
                result += logischeSpalten.Remove(logischeSpalten.Length - 1);

            return result;
        }

        /// <summary>
        /// Splits at the first '='. For example, " 3 = Titel " gives 3 and "Titel", and "2=a=b"
        /// gives 2 and "a=b", so '=' may appear inside a value. No '=', '=' in first position, or a
        /// non-integer key returns false with nr -1 and an empty info.
        /// </summary>
        private static bool GetSpaltenInfos(string aufbauCol, out int nr, out string info)
        {
            int index = aufbauCol.IndexOf("=");
            if (index > 0 && index < aufbauCol.Length)
            {
                if (int.TryParse(aufbauCol.Substring(0, index).Trim(), out nr))
                {
                    info = aufbauCol.Remove(0, index + 1).Trim();
                    return true;
                }
            }
            nr = -1;
            info = string.Empty;
            return false;
        }

        #endregion Properties

        #region Events

        public event PropertyChangedEventHandler PropertyChanged;

        protected virtual void OnPropertyChanged(PropertyChangedEventArgs e)
        {
            // Raises only when at least one handler is attached.
            if (this.PropertyChanged != null)
                this.PropertyChanged(this, e);
        }

        #endregion Events

        #region Internal Classes

        /// <summary>
        /// One group-row setting made of a main column type and an alternative type. Each property
        /// raises PropertyChanged only when its value really changes.
        /// </summary>
        internal sealed class GroupColumn : INotifyPropertyChanged
        {
            #region Fields

            private TabellenSpaltenTypen groupSpalte;
            private TabellenSpaltenTypen alternativSpalte;

            #endregion Fields

            #region Properties

            public TabellenSpaltenTypen GroupSpalte
            {
                get { return this.groupSpalte; }
                set
                {
                    if (this.groupSpalte != value)
                    {
                        this.groupSpalte = value;
                        this.OnPropertyChanged("GroupSpalte");
                    }
                }
            }

            public TabellenSpaltenTypen AlternativSpalte
            {
                get { return this.alternativSpalte; }
                set
                {
                    if (this.alternativSpalte != value)
                    {
                        this.alternativSpalte = value;
                        this.OnPropertyChanged("AlternativSpalte");
                    }
                }
            }

            #endregion Properties

            #region Events

            public event PropertyChangedEventHandler PropertyChanged;

            private void OnPropertyChanged(string propertyName)
            {
                if (this.PropertyChanged != null)
                    this.PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }

            #endregion Events
        }

        /// <summary>
        /// Immutable pair of a display name and a configuration string. ToString returns the name,
        /// so it appears by name wherever it is shown through ToString.
        /// </summary>
        public sealed class DefaultDefinition
        {
            #region Fields

            private readonly string bezeichnung;
            private readonly string aufbau;

            #endregion Fields

            #region Constructors

            public DefaultDefinition(string bezeichnung, string aufbau)
            {
                // Both values must be non-empty. The name is checked first, so when both are empty
                // the exception names bezeichnung.
                if (string.IsNullOrEmpty(bezeichnung))
                    throw new ArgumentException("Keine Bezeichnung angegeben.", "bezeichnung");
                else if (string.IsNullOrEmpty(aufbau))
                    throw new ArgumentException("Keinen Tabellenaufbau angegeben.", "aufbau");

                this.bezeichnung = bezeichnung;
                this.aufbau = aufbau;
            }

            #endregion Constructors

            #region Properties

            public string Bezeichnung
            {
                get { return this.bezeichnung; }
            }

            public string Aufbau
            {
                get { return this.aufbau; }
            }

            #endregion Properties

            #region Methods
            public override string ToString()
            {
                return this.Bezeichnung;
            }
            #endregion Methods
        }

        #endregion Internal Classes
    }
}
