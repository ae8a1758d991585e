/*
 * Holds the shared design state of a report: default font, paper size and margins with built-in
 * fallbacks, localized name and category texts, and an ordered list of report columns. The columns
 * sit in a private list that is exposed only as a read-only view, so adding, removing and moving
 * go through methods that renumber OrderNr and rewrite the {n} column references inside
 * calculation formulas. CreateColumnSettings flattens the columns into ColumnSettings as sections
 * separated by ReportUtils.BigIsolator, each holding number=value entries separated by
 * SmallIsolator. ParseColumnSettings rebuilds the columns from that string: it creates them from
 * the first section and then applies the remaining sections by number. The margins are stored as
 * one "left;right;top;bottom" string that the four per-side properties parse and rewrite, while
 * derived classes supply the allowed column types, the time-column rules and their own settings.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Drawing.Printing;
using System.Globalization;
using Vallalia.Common;

namespace Vallalia.Rechnungswesen.Design
    {
    /// <summary>
    /// Basisklasse für das Design von Auswertungen.
    /// </summary>
    [Serializable]
    public abstract class ReportBaseEx : ReportBase
        {
        #region "Private Konstante"

        /// <summary>
        /// Fallbacks that the getters below return whenever the base class holds an empty or
        /// non-positive value; the getters do not write them back into the base.
        /// </summary>
        internal static readonly string DefFontName = "Arial";
        internal static readonly float DefFontSize = 10f;
        internal static readonly PaperKind DefPaperKind = PaperKind.A4;
        /// <summary>
        /// Margins is a mutable class and this one instance is shared, so ParseMarginsSettings
        /// hands out clones of it; the per-side setters modify the parsed object and must never
        /// reach this field. In string form it is "25;25;12;12".
        /// </summary>
        internal static readonly Margins DefMargins = new Margins(25, 25, 12, 12);

        #endregion

        #region "ctor"

        /// <summary>
        /// Konstruktor
        /// </summary>
        protected ReportBaseEx()
            {
            this.columns = new List<ReportColumn>();
            // The wrapper is a view over the same list, so Columns always shows the current
            // contents while callers cannot add or remove through it.
            this.columnsAsReadOnly = new ReadOnlyCollection<ReportColumn>(this.columns);
            // Culture names are compared case-insensitively, so "de-DE" and "de-de" address the
            // same entry; GetBezeichnung and GetKategorie look up CultureInfo.Name here.
            this.bezeichnungLanguages = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
            this.kategorieLanguages = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
            // Each new instance gets a fresh Guid as its Kennung.
            this.Kennung = Guid.NewGuid();
            // Set after the other assignments, so a new instance starts as unchanged whatever
            // those assignments did to Changed.
            this.Changed = false;
            }
        #endregion

        #region "Publics: Fields, Properties"

        /// <summary>
        /// Gibt die Sprachen der Bezeichnung an.
        /// </summary>
        public Dictionary<string, string> BezeichnungLanguages
            {
            // Returns the live dictionary, so callers edit translations in place; GetBezeichnung
            // and GetLanguageCultures read the same object.
            get { return this.bezeichnungLanguages; }
            }

        /// <summary>
        /// Gibt die zugrunde liegenden Stammdaten der Auswertung an.
        /// </summary>
        public abstract Enum UnderlyingTyp { get; }

        /// <summary>
        /// Gibt die Sprachen der Kategorie an.
        /// </summary>
        public Dictionary<string, string> KategorieLanguages
            {
            get { return this.kategorieLanguages; }
            }

        /// <summary>
        /// Gibt die Standard-Schriftart des Berichts an oder legt diese fest.
        /// </summary>
        public override string DefaultFontName
            {
            // A null or empty stored name reads as Arial; the setter stores the value as given, so
            // assigning null or "" brings the fallback back.
            get { return string.IsNullOrEmpty(base.DefaultFontName) ? ReportBaseEx.DefFontName : base.DefaultFontName; }
            set { base.DefaultFontName = value; }
            }

        /// <summary>
        /// Gibt die Standard-Schriftgröße des Berichts an oder legt diese fest.
        /// </summary>
        public float DefaultFontSize
            {
            // The base stores a decimal; zero or a negative size reads as 10, so setting 0
            // effectively resets the size to the default.
            get { return (float)base.DefaultFontSize <= 0f ? ReportBaseEx.DefFontSize : (float)base.DefaultFontSize; }
            set { base.DefaultFontSize = (decimal)value; }
            }

        /// <summary>
        /// Gibt die Standard-Papiergröße des Berichts an oder legt diese fest.
        /// </summary>
        public PaperKind DefaultPaperKind
            {
            // A stored 0 counts as unset and reads as A4, so any PaperKind whose integer value is
            // 0 also reads back as A4.
            get { return (base.DefaultPaperKind == 0) ? ReportBaseEx.DefPaperKind : (PaperKind)base.DefaultPaperKind; }
            set { base.DefaultPaperKind = (int)value; }
            }

        /// <summary>
        /// Gibt die Standard-Seitenabstände des Berichts an oder legt diese fest.
        /// Das Format in der Property ist: <br/>
        /// linke Seite[Semikolon]rechte Seite[Semikolon]obere Seite[Semikolon]untere Seite
        /// </summary>
        [System.ComponentModel.Browsable(false)]
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public override string DefaultMargins
            {
            // When nothing is stored, the getter returns the default string "25;25;12;12", but the
            // setter compares against the raw base value and not against this result.
            get { return string.IsNullOrEmpty(base.DefaultMargins) ? ReportBaseEx.CreateMarginsSettings(ReportBaseEx.DefMargins) : base.DefaultMargins; }
            set
                {
                // Only a real change of the stored string is written and announced; writing an
                // identical string raises no notifications.
                if (base.DefaultMargins != value)
                    {
                    base.DefaultMargins = value;

                    // All four side properties are derived from this one string, so each of them
                    // gets its own change notification.
                    this.OnPropertyChanged(nameof(this.DefaultMarginLeft));
                    this.OnPropertyChanged(nameof(this.DefaultMarginRight));
                    this.OnPropertyChanged(nameof(this.DefaultMarginTop));
                    this.OnPropertyChanged(nameof(this.DefaultMarginBottom));
                    }
                }
            }

        /// <summary>
        /// Gibt den linken Seitenabstand des Berichts an oder legt diesen fest.
        /// </summary>
        public int DefaultMarginLeft
            {
            // Each read parses the whole string again; a string that is empty, does not have four
            // parts or holds a non-integer part yields the default side value.
            get { return ReportBaseEx.ParseMarginsSettings(this.DefaultMargins).Left; }
            set
                {
                // Read-modify-write: parse all four sides, change one, and store the rebuilt
                // string through DefaultMargins so the notifications fire. Example: with nothing
                // stored, Left=30 stores "30;25;12;12"; with a malformed string, the other three
                // sides fall back to the defaults.
                Margins margins = ReportBaseEx.ParseMarginsSettings(this.DefaultMargins);
                margins.Left = value;

                this.DefaultMargins = ReportBaseEx.CreateMarginsSettings(margins);
                }
            }

        /// <summary>
        /// Gibt den rechten Seitenabstand des Berichts an oder legt diesen fest.
        /// </summary>
        public int DefaultMarginRight
            {
            get { return ReportBaseEx.ParseMarginsSettings(this.DefaultMargins).Right; }
            set
                {
                // Same pattern as DefaultMarginLeft; Right=40 on "25;25;12;12" stores
                // "25;40;12;12".
                Margins margins = ReportBaseEx.ParseMarginsSettings(this.DefaultMargins);
                margins.Right = value;

                this.DefaultMargins = ReportBaseEx.CreateMarginsSettings(margins);
                }
            }

        /// <summary>
        /// Gibt den oberen Seitenabstand des Berichts an oder legt diesen fest.
        /// </summary>
        public int DefaultMarginTop
            {
            get { return ReportBaseEx.ParseMarginsSettings(this.DefaultMargins).Top; }
            set
                {
                // Same pattern; Top=5 on "25;25;12;12" stores "25;25;5;12".
                Margins margins = ReportBaseEx.ParseMarginsSettings(this.DefaultMargins);
                margins.Top = value;

                this.DefaultMargins = ReportBaseEx.CreateMarginsSettings(margins);
                }
            }

        /// <summary>
        /// Gibt den unteren Seitenabstand des Berichts an oder legt diesen fest.
        /// </summary>
        public int DefaultMarginBottom
            {
            get { return ReportBaseEx.ParseMarginsSettings(this.DefaultMargins).Bottom; }
            set
                {
                // Same pattern; Bottom=20 on "25;25;12;12" stores "25;25;12;20".
                Margins margins = ReportBaseEx.ParseMarginsSettings(this.DefaultMargins);
                margins.Bottom = value;

                this.DefaultMargins = ReportBaseEx.CreateMarginsSettings(margins);
                }
            }
        /// <summary>
        /// Gibt die Spalten der Auswertung an.
        /// </summary>
        public ReadOnlyCollection<ReportColumn> Columns
            {
            // Read-only view of the private list; changes must go through AddColumn, RemoveColumn
            // and MoveColumn, which keep OrderNr and the formula references in step.
            get { return this.columnsAsReadOnly; }
            }

        /// <summary>
        /// Gibt an, in welcher Ansichten nachträgliche Änderungen an der Auswertung erlaubt sind.
        /// </summary>
        public Vallalia.ReportTypes AtRuntimeViewTypeAllowed { get; set; }

        /// <summary>
        /// The mutators keep each column's OrderNr equal to its position here, and calculation
        /// formulas address other columns by that number as {n}.
        /// </summary>
        private readonly List<ReportColumn> columns;
        private readonly ReadOnlyCollection<ReportColumn> columnsAsReadOnly;
        private readonly Dictionary<string, string> bezeichnungLanguages;
        private readonly Dictionary<string, string> kategorieLanguages;
        #endregion

        #region "Publics: Methoden"

        /// <summary>
        /// Gibt alle erlaubten Spaltentypen für den Auswertungstyp zurück.
        /// Diese können der Auswertung über <see cref="AddColumn(ReportColumnType)"/> hinzugefügt werden.
        /// </summary>
        public abstract ReadOnlyCollection<ReportColumnType> GetValidColumns();

        /// <summary>
        /// Gibt an, ob die angegebene Spalte eine Zeitraum-Spalte ist (GuV, Cashflow, Kostenrechnung).
        /// </summary>
        public abstract bool IsZeitraumColumn(ReportColumnType column);

        /// <summary>
        /// Gibt an, ob die angegebene Spalte eine Zeitraum-Spalte ist (Bilanz).
        /// </summary>
        public virtual bool IsZeitraumBilanzColumn(ReportColumnType column)
        {
            // The default is false; derived report types override it for their own column types.
            return false;
        }

        /// <summary>
        /// Gibt an, ob die angegebene Spalte eine Fälligkeitszeitraum-Spalte ist.
        /// </summary>
        public virtual bool IsFaelligkeitszeitraumColumn(ReportColumnType column)
        {
            // The default is false; CreateColumnSettings writes time settings for every column for
            // which this returns true.
            return false;
        }

        /// <summary>
        /// Gibt an, ob für die Auswertung automatisch Spalten generiert werden.
        /// </summary>
        public virtual bool AutoGenerateColumns
            {
            get { return false; }
            }

        /// <summary>
        /// Ist die Währungsausgabe der Auswertung auf Tausendeuro erlaubt?
        /// Beim Ändern der Eigenschaft werden die Design-Einstellungen auf die Default-Standard-Einstellungen zurückgesetzt.
        /// </summary>
        public abstract bool AllowInTEuro { get; set; }

        /// <summary>
        /// Ist Rasterausgabe der Auswertung erlaubt?
        /// </summary>
        public abstract bool AllowRaster { get; }

        /// <summary>
        /// Ist Kontenfremdbezeichnung bei Auswertung erlaubt?
        /// </summary>
        public abstract bool AllowKontenfremdbezeichnung { get; }

        /// <summary>
        /// Fügt eine neue Spalte hinzu.
        /// Die Einstellungen <see cref="ReportColumnType.DefaultAlignmentHorz"/> und 
        /// <see cref="ReportColumnType.DefaultCutText"/> werden dabei berücksichtigt.
        /// </summary>
        public ReportColumn AddColumn(ReportColumnType type)
            {
            // Applies the type's DefaultAlignmentHorz and DefaultCutText to the new column.
            return this.AddColumn(type, true);
            }

        /// <summary>
        /// Fügt eine Spalte ohne Spaltentyp hinzu, die der Rechner selbst füllt (z. B. die Eigenschaftsspalten der
        /// Personenkontenliste); der leere Typ umgeht die Prüfung der zulässigen Spalten.
        /// </summary>
        public ReportColumn AddColumn()
            {
            // No type defaults are applied; alignment and cut text keep whatever ReportColumn
            // starts with.
            return this.AddColumn(default(ReportColumnType), false);
            }

        /// <summary>
        /// Entfernt die als Parameter angegebene Spalte.
        /// </summary>
        public bool RemoveColumn(ReportColumn column)
            {
            if (column == null)
                {
                throw new ArgumentNullException("column");
                }

            //die Verweise auf dieses Objekt in Spalten-Formeln zurücksetzen
            Dictionary<ReportColumn, int> allColumns = new Dictionary<ReportColumn, int>();
            // Snapshot of each column's OrderNr before the removal, including the removed column's
            // own number, because the formula tokens still carry these old numbers.
            foreach (ReportColumn item in this.columns)
                {
                allColumns.Add(item, item.OrderNr);
                }

            // If the column is not in the list, nothing is renumbered, no formula is touched, and
            // the method returns false.
            if (this.columns.Remove(column))
                {
                //ReOrdering
                for (int i = 0; i < this.columns.Count; i++)
                    {
                    // Renumbers the remaining columns by list position, closing the gap left by
                    // the removed one.
                    this.columns[i].OrderNr = i;
                    }
                this.columns.Sort();

                foreach (ReportColumn item in this.columns)
                    {
                    // Only calculation columns with a formula are rewritten; the removed column is
                    // no longer in the list, so its own formula stays as it was.
                    if (item.Type == ReportColumnType.Calculation && !string.IsNullOrEmpty(item.Formula.Formula))
                        {
                        //ReOrdering der Indices in den Formeln
                        //wichtig: -1 beachten, da man nicht 0 in eine Formel schreiben kann; daher immer wir der Variablen +/-1 addieren
                        foreach (ReportColumn item2 in allColumns.Keys)
                            {
                            // First pass: every old token {k} becomes the temporary token
                            // {-(k+1)}, so that a new number written in the second pass cannot be
                            // mistaken for an old one that is still waiting to be replaced.
                            // Example: with A=0, B=1 and C=2, removing A turns a formula "{1}+{2}"
                            // in C into "{-2}+{-3}".
                            item.Formula.Formula = item.Formula.Formula.Replace(
                                                                              "{" + allColumns[item2].ToString() + "}",
                                                                              "{" + (-(allColumns[item2] + 1)) + "}");
                            }
                        foreach (ReportColumn item2 in allColumns.Keys)
                            {
                            // A reference to the removed column is replaced by the literal 0, so
                            // the formula still evaluates.
                            if (item2 == column)
                                {
                                item.Formula.Formula = item.Formula.Formula.Replace(
                                                                                  "{" + (-(allColumns[item2] + 1)) + "}",
                                                                                   "0");
                                }
                            else
                                {
                                // Every other temporary token gets the column's new OrderNr.
                                // Continuing the example: A's {-1} would become 0, {-2} becomes
                                // {0} and {-3} becomes {1}, giving "{0}+{1}".
                                item.Formula.Formula = item.Formula.Formula.Replace(
                                                                                   "{" + (-(allColumns[item2] + 1)) + "}",
                                                                                   "{" + item2.OrderNr + "}");
                                }
                            }
                        }
                    }

                return true;
                }

            return false;
            }

        /// <summary>
        /// Verschiebt die Spalte an die angegebene Position.
        /// </summary>
        public bool MoveColumn(ReportColumn column, int newOrderNr)
            {
            if (column == null)
                {
                throw new ArgumentNullException("column");
                }

            //wichtig für Berechnung
            this.columns.Sort();
            // After the sort, the list position is the number that the formula tokens use, and it
            // is compared against newOrderNr.
            int oldOrderNr = this.columns.IndexOf(column);

            // A column that is not part of this report is not moved.
            if (oldOrderNr < 0)
                {
                return false;
                }

            // Moving to the current position changes nothing and returns false.
            if (oldOrderNr == newOrderNr)
                {
                return false;
                }

            //die Verweise auf dieses Objekt in Spalten-Formeln zurücksetzen
            Dictionary<ReportColumn, int> allColumns = new Dictionary<ReportColumn, int>();
            foreach (ReportColumn item in this.columns)
                {
                // Snapshot of the old numbers that the formula tokens still carry.
                allColumns.Add(item, item.OrderNr);
                }

            this.columns.Remove(column);
            // newOrderNr must lie between 0 and Count-1 of the list before the move, otherwise
            // List.Insert throws ArgumentOutOfRangeException. Example: moving C from A,B,C to 0
            // gives C,A,B.
            this.columns.Insert(newOrderNr, column);

            //ReOrdering
            for (int i = 0; i < this.columns.Count; i++)
                {
                // After renumbering, C=0, A=1 and B=2 in that example.
                this.columns[i].OrderNr = i;
                }

            //Nach OrderNr sortieren, damit man hier gleich sehen kann, dass wirklich sortiert wurde
            this.columns.Sort();

            foreach (ReportColumn item in this.columns)
                {
                if (item.Type == ReportColumnType.Calculation && !string.IsNullOrEmpty(item.Formula.Formula))
                    {
                    //ReOrdering der Indices in den Formeln

                    //wichtig: -1 beachten, da man nicht 0 in eine Formel schreiben kann; daher immer wir der Variablen +/-1 addieren
                    foreach (ReportColumn item2 in allColumns.Keys)
                        {
                        // The same two-pass rewrite as in RemoveColumn, but with no deleted
                        // target. A formula "{0}*{1}" (A times B) first becomes "{-1}*{-2}".
                        item.Formula.Formula = item.Formula.Formula.Replace(
                                                                          "{" + allColumns[item2].ToString() + "}",
                                                                          "{" + (-(allColumns[item2] + 1)) + "}");
                        }
                    foreach (ReportColumn item2 in allColumns.Keys)
                        {
                        // Each temporary token gets the column's new number, so "{-1}*{-2}"
                        // becomes "{1}*{2}" and still means A times B.
                        item.Formula.Formula = item.Formula.Formula.Replace(
                                                                           "{" + (-(allColumns[item2] + 1)) + "}",
                                                                           "{" + item2.OrderNr + "}");
                        }
                    }
                }

            return true;
            }

        /// <summary>
        /// Erstellt eine Liste mit allen im Auswertung verwendeten Sprach-Kulturen.
        /// </summary>
        public List<string> GetLanguageCultures()
            {
            // Collects culture names in the order first seen: report name, category, column
            // titles, then fix texts.
            List<string> ret = new List<string>();

            foreach (string item in this.BezeichnungLanguages.Keys)
                {
                // List.Contains compares case-sensitively, so names that differ only in case and
                // come from different dictionaries are listed separately.
                if (!ret.Contains(item))
                    {
                    ret.Add(item);
                    }
                }

            foreach (string item in this.KategorieLanguages.Keys)
                {
                if (!ret.Contains(item))
                    {
                    ret.Add(item);
                    }
                }

            foreach (ReportColumn column in this.Columns)
                {
                foreach (string item in column.TitleLanguages.Keys)
                    {
                    if (!ret.Contains(item))
                        {
                        ret.Add(item);
                        }
                    }

                // Fix-text translations are only collected for FixText columns, matching the
                // columns whose fix text CreateColumnSettings saves.
                if (column.Type == ReportColumnType.FixText)
                    {
                    foreach (string item in column.FixText.TextLanguages.Keys)
                        {
                        if (!ret.Contains(item))
                            {
                            ret.Add(item);
                            }
                        }
                    }
                }

            return ret;
            }

        /// <summary>
        /// Gibt die Bezeichnung in der angegebenen Sprach-Kultur zurück.
        /// </summary>
        public string GetBezeichnung(CultureInfo languageCulture)
            {
            string test;

            //wichtig: only if found; um alte Auswertungen verarbeiten zu können
            if (languageCulture != null && this.BezeichnungLanguages.TryGetValue(languageCulture.Name, out test))
                {
                // An empty translation counts as missing and falls through to the untranslated
                // text.
                if (!string.IsNullOrEmpty(test))
                    {
                    return test;
                    }
                }

            // Used when the culture is null, has no entry, or its entry is empty.
            return this.Bezeichnung;
            }

        /// <summary>
        /// Gibt die Kategorie in der angegebenen Sprach-Kultur zurück.
        /// </summary>
        public string GetKategorie(CultureInfo languageCulture)
            {
            string test;

            //wichtig: only if found; um alte Auswertungen verarbeiten zu können
            if (languageCulture != null && this.KategorieLanguages.TryGetValue(languageCulture.Name, out test))
                {
                // As in GetBezeichnung, an empty translation counts as missing.
                if (!string.IsNullOrEmpty(test))
                    {
                    return test;
                    }
                }

            // Used when the culture is null, has no entry, or its entry is empty.
            return this.Kategorie;
            }

        #endregion

        #region "Publics: Events"

        /// <summary>
        /// Zeitpunkt der Änderung des zugrunde liegenden Typs.
        /// </summary>
        [field: NonSerialized]
        public event EventHandler UnderlyingTypChanged;
        #endregion

        #region "Protected: Methoden"

        /// <summary>
        /// Abgeleitete Klassen müssen diese Methoden überschreiben.
        /// Hier die Design-Einstellungen parsen.
        /// </summary>
        protected internal abstract void ParseSeparatSettings();

        /// <summary>
        /// Abgeleitete Klassen müssen diese Methoden überschreiben.
        /// Hier die Design-Einstellungen erstellen.
        /// </summary>
        protected internal abstract void CreateSeparatSettings();

        /// <summary>
        /// Löst das <see cref="UnderlyingTypChanged"/>-Event aus.
        /// </summary>
        protected virtual void OnUnderlyingTypChanged(EventArgs e)
            {
            // With no subscriber, nothing happens; the backing field is NonSerialized, so
            // subscribers are never part of a serialized report.
            if (this.UnderlyingTypChanged != null)
                {
                this.UnderlyingTypChanged(this, e);
                }
            }

        /// <summary>
        /// Methode zum Parsen der Einstellungen für die Spalten.
        /// </summary>
        internal void ParseColumnSettings()
            {
            // Columns are appended to the current list and not cleared first; an empty setting
            // adds nothing.
            if (string.IsNullOrEmpty(this.ColumnSettings))
                {
                return;
                }

            // Maps the number stored in the string to the column created for it; later sections
            // reach columns only through this map, so entries whose number produced no column in
            // section 0 are ignored.
            Dictionary<int, ReportColumn> helpDict = new Dictionary<int, ReportColumn>();
            int columnNr;
            string info;
            ReportColumnType coltype;
            // Section order: 0 types, 1 titles, 2 hidden, 3 alignment, 4 time, 5 width, 6 cut
            // text, 7 formula, 8 expand width, 9 fix text, 10 title languages; this must match
            // CreateColumnSettings.
            string[] settings = this.ColumnSettings.Split(new string[] { ReportUtils.BigIsolator },
                                                          StringSplitOptions.None);
            // Split always returns at least one element, so the type section is always read.
            if (settings.Length >= 1)
                {
                // Columns
                string[] aufbauCols = settings[0].Split(new string[] { ReportUtils.SmallIsolator },
                                                        StringSplitOptions.None);
                foreach (string aufbauCol in aufbauCols)
                    {
                    int typeNr;
                    // An entry is skipped if it is malformed, repeats a number already used, has a
                    // non-integer type, names an unknown type number, or names a type this report
                    // does not allow. Example: "2=17" creates a column only if type number 17
                    // exists and is valid here.
                    if (GetColumnInfos(aufbauCol, out columnNr, out info) && !helpDict.ContainsKey(columnNr)
                        && int.TryParse(info, out typeNr) && ReportColumnType.TryGetColumn(typeNr, out coltype)
                        && this.GetValidColumns().Contains(coltype))
                        {
                        // Created without type defaults, so alignment and cut text come only from
                        // their own sections.
                        helpDict.Add(columnNr, this.AddColumn(coltype, false));
                        }
                    }
                }

            // Each later section is optional; a shorter string leaves the remaining properties as
            // the columns were created.
            if (settings.Length > 1)
                {
                // ColumnsTitle
                string[] columnsTitle = settings[1].Split(new string[] { ReportUtils.SmallIsolator },
                                                          StringSplitOptions.None);
                foreach (string columnTitle in columnsTitle)
                    {
                    if (GetColumnInfos(columnTitle, out columnNr, out info))
                        {
                        if (helpDict.ContainsKey(columnNr))
                            {
                            // Titles are stored escaped and are unescaped here.
                            helpDict[columnNr].Title = ReportUtils.ConvertFromEscaping(info, null);
                            }
                        }
                    }
                }

            if (settings.Length > 2)
                {
                // ColumnsHidden
                string[] columnsHidden = settings[2].Split(new string[] { ReportUtils.SmallIsolator },
                                                           StringSplitOptions.None);
                foreach (string columnHidden in columnsHidden)
                    {
                    int hide;
                    if (GetColumnInfos(columnHidden, out columnNr, out info))
                        {
                        if (helpDict.ContainsKey(columnNr) && int.TryParse(info, out hide))
                            {
                            // Only the value 1 hides the column; any other integer shows it.
                            helpDict[columnNr].Hidden = hide == 1;
                            }
                        }
                    }
                }

            if (settings.Length > 3)
                {
                // ColumnsAlignment
                string[] columnsAlignment = settings[3].Split(new string[] { ReportUtils.SmallIsolator },
                                                              StringSplitOptions.None);
                foreach (string columnAlignment in columnsAlignment)
                    {
                    int alignment;
                    if (GetColumnInfos(columnAlignment, out columnNr, out info))
                        {
                        if (helpDict.ContainsKey(columnNr) && int.TryParse(info, out alignment))
                            {
                            // The saved number is cast through byte to the alignment enum,
                            // mirroring the byte written by CreateColumnSettings.
                            helpDict[columnNr].AlignmentHorz = (ReportAlignmentHorz)((byte)alignment);
                            }
                        }
                    }
                }

            if (settings.Length > 4)
                {
                // ColumnTime
                string[] columnsTime = settings[4].Split(new string[] { ReportUtils.SmallIsolator },
                                                         StringSplitOptions.None);
                foreach (string columnTime in columnsTime)
                    {
                    if (GetColumnInfos(columnTime, out columnNr, out info))
                        {
                        if (helpDict.ContainsKey(columnNr))
                            {
                            // The time text is handed unchanged to the column's own Time parser.
                            helpDict[columnNr].Time.ParseSettingsText(info);
                            }
                        }
                    }
                }

            if (settings.Length > 5)
                {
                // ColumnsWidth
                string[] columnsWidth = settings[5].Split(new string[] { ReportUtils.SmallIsolator },
                                                          StringSplitOptions.None);
                foreach (string columnWidth in columnsWidth)
                    {
                    uint width;
                    if (GetColumnInfos(columnWidth, out columnNr, out info))
                        {
                        // Width is parsed as uint, so negative or non-numeric values are skipped
                        // and the width stays as created.
                        if (helpDict.ContainsKey(columnNr) && uint.TryParse(info, out width))
                            {
                            helpDict[columnNr].Width = width;
                            }
                        }
                    }
                }

            if (settings.Length > 6)
                {
                // ColumnsTryCut
                string[] columnsTryCut = settings[6].Split(new string[] { ReportUtils.SmallIsolator },
                                                           StringSplitOptions.None);
                foreach (string columnTryCut in columnsTryCut)
                    {
                    int tryCutText;
                    if (GetColumnInfos(columnTryCut, out columnNr, out info))
                        {
                        if (helpDict.ContainsKey(columnNr) && int.TryParse(info, out tryCutText))
                            {
                            // Only the value 1 turns cut text on; any other integer turns it off.
                            helpDict[columnNr].CutText = tryCutText == 1;
                            }
                        }
                    }
                }

            if (settings.Length > 7)
                {
                // ColumnsFormula
                string[] columnsFormula = settings[7].Split(new string[] { ReportUtils.SmallIsolator },
                                                            StringSplitOptions.None);
                foreach (string columnFormula in columnsFormula)
                    {
                    if (GetColumnInfos(columnFormula, out columnNr, out info))
                        {
                        if (helpDict.ContainsKey(columnNr))
                            {
                            // The formula text still uses the saved position numbers as {n}, which
                            // match the new columns as long as section 0 created every saved
                            // column in order.
                            helpDict[columnNr].Formula.ParseSettingsText(info);
                            }
                        }
                    }
                }

            if (settings.Length > 8)
                {
                // ColumnExpandWidth
                string[] columnsExpandWidth = settings[8].Split(new string[] { ReportUtils.SmallIsolator },
                                                                StringSplitOptions.None);
                foreach (string columnExpandWidth in columnsExpandWidth)
                    {
                    int expandWidth;
                    if (GetColumnInfos(columnExpandWidth, out columnNr, out info))
                        {
                        if (helpDict.ContainsKey(columnNr) && int.TryParse(info, out expandWidth))
                            {
                            // Cast through byte as in the alignment section.
                            helpDict[columnNr].ExpandWidth = (ReportExpands)((byte)expandWidth);
                            }
                        }
                    }
                }

            if (settings.Length > 9)
                {
                // ColumnFixText
                string[] columnsFixText = settings[9].Split(new string[] { ReportUtils.SmallIsolator },
                                                            StringSplitOptions.None);
                foreach (string columnFixText in columnsFixText)
                    {
                    if (GetColumnInfos(columnFixText, out columnNr, out info))
                        {
                        if (helpDict.ContainsKey(columnNr))
                            {
                            // The fix text is handed to the column's own FixText parser.
                            helpDict[columnNr].FixText.ParseSettingsText(info);
                            }
                        }
                    }
                }

            if (settings.Length > 10)
                {
                // ColumnsTitleLanguages
                string[] columnsTitle = settings[10].Split(new string[] { ReportUtils.SmallIsolator },
                                                           StringSplitOptions.None);
                foreach (string columnTitle in columnsTitle)
                    {
                    if (GetColumnInfos(columnTitle, out columnNr, out info))
                        {
                        if (helpDict.ContainsKey(columnNr))
                            {
                            // The saved set replaces any titles the column already had, rather
                            // than merging with them.
                            helpDict[columnNr].TitleLanguages.Clear();

                            foreach (KeyValuePair<string, string> lang in ReportUtils.ConvertFromEscapingLanguages(info))
                                {
                                helpDict[columnNr].TitleLanguages.Add(lang.Key, lang.Value);
                                }
                            }
                        }
                    }
                }
            }

        /// <summary>
        /// Methode zum Erstellen der Einstellungen für die Spalten.
        /// </summary>
        internal void CreateColumnSettings()
            {
            // The sections are built in the same order that ParseColumnSettings reads them.
            string columnSettings = string.Empty;

            //wichtig: nach OrderNr sortieren; auf keinen Fall einen die Sortier-Funktion modifizieren
            this.columns.Sort();

            // Columns
            string help = string.Empty;
            for (int i = 0; i < this.columns.Count; i++)
                {
                // The number written is the list position i; after the sort it equals OrderNr,
                // which the formula tokens use. Type.Nummer is what ParseColumnSettings resolves
                // through TryGetColumn.
                help = Strings.AppendText(help, ReportUtils.SmallIsolator) + i + "=" + this.columns[i].Type.Nummer;
                }
            // Every section, including the last, ends with BigIsolator, so splitting the result
            // gives the eleven sections plus one trailing empty part.
            columnSettings += help + ReportUtils.BigIsolator;

            // ColumnsTitle
            help = string.Empty;
            for (int i = 0; i < this.columns.Count; i++)
                {
                if (!string.IsNullOrEmpty(this.columns[i].Title))
                    {
                    // Columns without a title are left out, and titles are escaped so that the
                    // separators cannot break the format.
                    help = Strings.AppendText(help, ReportUtils.SmallIsolator) + i + "=" +
                           ReportUtils.ConvertToEscaping(this.columns[i].Title, null);
                    }
                }
            columnSettings += help + ReportUtils.BigIsolator;

            // ColumnsHidden
            help = string.Empty;
            for (int i = 0; i < this.columns.Count; i++)
                {
                if (this.columns[i].Hidden)
                    {
                    // Only hidden columns are written; a missing entry leaves the parsed column as
                    // it was created.
                    help = Strings.AppendText(help, ReportUtils.SmallIsolator) + i + "=1";
                    }
                }
            columnSettings += help + ReportUtils.BigIsolator;

            // ColumnsAlignment
            help = string.Empty;
            for (int i = 0; i < this.columns.Count; i++)
                {
                // Alignment is written for every column as its byte value.
                help = Strings.AppendText(help, ReportUtils.SmallIsolator) + i + "=" +
                       ((byte)this.columns[i].AlignmentHorz);
                }
            columnSettings += help + ReportUtils.BigIsolator;

            // ColumnsTime
            help = string.Empty;
            for (int i = 0; i < this.columns.Count; i++)
                {
                // Time settings are written only for period columns whose time type is not None,
                // or for any due-period column.
                if ((this.IsZeitraumColumn(this.columns[i].Type) && this.columns[i].Time.Type !=
                     ReportTimeTypes.None) || this.IsFaelligkeitszeitraumColumn(this.columns[i].Type))
                    {
                    help = Strings.AppendText(help, ReportUtils.SmallIsolator) + i + "=" +
                           this.columns[i].Time.CreateSettingsText();
                    }
                }
            columnSettings += help + ReportUtils.BigIsolator;

            // ColumnsWidth
            help = string.Empty;
            for (int i = 0; i < this.columns.Count; i++)
                {
                // auch bei Standard übertragen; kann ja noch umgeändert werden
                help = Strings.AppendText(help, ReportUtils.SmallIsolator) + i + "=" + this.columns[i].Width;
                }
            columnSettings += help + ReportUtils.BigIsolator;

            // ColumnsTryCut
            help = string.Empty;
            for (int i = 0; i < this.columns.Count; i++)
                {
                // Only columns with cut text on are written, as "i=1".
                if (this.columns[i].CutText)
                    {
                    help = Strings.AppendText(help, ReportUtils.SmallIsolator) + i + "=1";
                    }
                }
            columnSettings += help + ReportUtils.BigIsolator;

            // ColumnsFormula
            help = string.Empty;
            for (int i = 0; i < this.columns.Count; i++)
                {
                // Only calculation columns with a non-empty formula are written.
                if (this.columns[i].Type == ReportColumnType.Calculation &&
                    !string.IsNullOrEmpty(this.columns[i].Formula.Formula))
                    {
                    help = Strings.AppendText(help, ReportUtils.SmallIsolator) + i + "=" +
                           this.columns[i].Formula.CreateSettingsText();
                    }
                }
            columnSettings += help + ReportUtils.BigIsolator;

            // ColumnExpandWidth
            help = string.Empty;
            for (int i = 0; i < this.columns.Count; i++)
                {
                // Only a non-zero expand mode is written.
                if ((byte)this.columns[i].ExpandWidth != 0)
                    {
                    help = Strings.AppendText(help, ReportUtils.SmallIsolator) + i + "=" +
                           ((byte)this.columns[i].ExpandWidth);
                    }
                }
            columnSettings += help + ReportUtils.BigIsolator;

            // ColumnFixText
            help = string.Empty;
            for (int i = 0; i < this.columns.Count; i++)
                {
                if (this.columns[i].Type == ReportColumnType.FixText)
                    {
                    string settings = this.columns[i].FixText.CreateSettingsText();
                    // FixText columns whose settings text is empty are left out.
                    if (!string.IsNullOrEmpty(settings))
                        {
                        help = Strings.AppendText(help, ReportUtils.SmallIsolator) + i + "=" + settings;
                        }
                    }
                }
            columnSettings += help + ReportUtils.BigIsolator;

            // ColumnsTitleLanguages
            help = string.Empty;
            for (int i = 0; i < this.columns.Count; i++)
                {
                string tmp = ReportUtils.ConvertToEscapingLanguages(this.columns[i].TitleLanguages);
                // Columns without title translations are left out.
                if (!string.IsNullOrEmpty(tmp))
                    {
                    help = Strings.AppendText(help, ReportUtils.SmallIsolator) + i + "=" + tmp;
                    }
                }
            columnSettings += help + ReportUtils.BigIsolator;

            // The whole string is replaced in one step.
            this.ColumnSettings = columnSettings;
            }
        #endregion

        #region "Private Methoden"

        /// <summary>
        /// Fügt eine neue Spalte hinzu; optional mit den Standard-Einstellungen des Spaltentyps.
        /// </summary>
        private ReportColumn AddColumn(ReportColumnType type, bool widthDefaultSettings)
            {
            // The allowed-type check runs only for types whose IsValid is true; an
            // allowed-but-invalid type is never rejected, and a disallowed type raises
            // ArgumentException naming the type and the report Type.
            if (type.IsValid && !this.GetValidColumns().Contains(type))
                {
                throw new ArgumentException(
                                            string.Format("Spaltentyp {0} ist für den Auswertungstyp {1} nicht zulässig.", type, this.Type),
                                            "type");
                }

            // OrderNr = Count places the new column last; the sort leaves it there as long as the
            // existing numbers run from 0 to Count-1.
            ReportColumn column = new ReportColumn { OrderNr = this.columns.Count, Type = type };
            // Type defaults are applied only when the flag is set; ParseColumnSettings passes
            // false.
            if (widthDefaultSettings)
                {
                column.AlignmentHorz = type.DefaultAlignmentHorz;
                column.CutText = type.DefaultCutText;
                }

            this.columns.Add(column);
            this.columns.Sort();

            return column;
            }

        /// <summary>
        /// Methode zum Parsen der übergebenen Einstellungen-Werte.
        /// </summary>
        private static bool GetColumnInfos(string aufbauCol, out int nr, out string info)
            {
            // Example: " 3 = Umsatz " gives nr 3 and info "Umsatz". The split is at the first '=',
            // so info may itself contain '='.
            int pos = aufbauCol.IndexOf("=");
            // pos > 0 requires a non-empty number before the '=', so "=5" or an entry without '='
            // is rejected.
            if (pos > 0 && pos < aufbauCol.Length && int.TryParse(aufbauCol.Substring(0, pos).Trim(), out nr))
                {
                info = aufbauCol.Remove(0, pos + 1).Trim();
                return true;
                }
            else
                {
                // On failure the out values are -1 and an empty string, and callers skip the
                // entry.
                nr = -1;
                info = string.Empty;
                return false;
                }
            }
        /// <summary>
        /// Methode zum Erstellen der Einstellungen für die Papiergrößen-Seitenabstands-Einstellungen.
        /// </summary>
        private static string CreateMarginsSettings(Margins margins)
            {
            // The order left;right;top;bottom is the one that ParseMarginsSettings reads back.
            return margins.Left + ";" + margins.Right + ";" + margins.Top + ";" + margins.Bottom;
            }

        /// <summary>
        /// Methode zum Parsen der Papiergrößen-Seitenabstands-Einstellungen.
        /// </summary>
        private static Margins ParseMarginsSettings(string marginsText)
            {
            // The clone keeps callers that change the result, such as the per-side setters, from
            // changing the shared DefMargins.
            if (string.IsNullOrEmpty(marginsText))
                {
                return (Margins)ReportBaseEx.DefMargins.Clone();
                }

            string[] settings = marginsText.Split(new char[] { ';' });
            // A string without exactly four parts, for example "10;10;10", falls back to the
            // defaults for all sides.
            if (settings.Length != 4)
                {
                return (Margins)ReportBaseEx.DefMargins.Clone();
                }

            int left;
            int right;
            int top;
            int bottom;

            // If any part is not an integer, none of the parsed values are used and all four sides
            // return to the defaults.
            if (!int.TryParse(settings[0], out left) ||
                !int.TryParse(settings[1], out right) ||
                !int.TryParse(settings[2], out top) ||
                !int.TryParse(settings[3], out bottom))
                {
                return (Margins)ReportBaseEx.DefMargins.Clone();
                }

            // The four values are passed in the Margins constructor's own order, which is left,
            // right, top, bottom.
            return new Margins(left, right, top, bottom);
            }
        #endregion
        }  // class ReportBaseEx
    } // namespace Vallalia.Rechnungswesen.Design
