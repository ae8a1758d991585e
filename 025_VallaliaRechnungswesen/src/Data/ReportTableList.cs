/*
 * Collects the tables of one report run together with the context they are built for: report
 * definition, settings, Mandant, Wirtschaftsjahr, Stichtag and language culture. Every public
 * AddTable overload funnels into one private AddTable, which either creates an empty table or
 * copies the column layout and header rows of a base table through AssignTable. Beside the tables,
 * the list keeps per-table header/footer id overrides and per-item font overrides. Each override
 * stores only a deviation from Settings, so a getter returning false means the caller uses the
 * settings default. CreateActionKey hands out one stored key per distinct key value.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Drawing;
using System.Globalization;

namespace Vallalia.Rechnungswesen.Data
{
    [Serializable]
    public sealed class ReportTableList
    {
        private readonly Design.ReportBaseEx report;
        private readonly ReportSettingsBase settings;
        private readonly Stammdaten.Mandant mandant;
        private readonly Stammdaten.Wirtschaftsjahr wirtschaftsjahr;
        private readonly DateTime stichtag;
        /// <summary>
        /// Keyed by the forHeader flag. The private constructor creates both the true and false
        /// entries, so indexing with either flag never throws.
        /// </summary>
        private readonly Dictionary<bool, Dictionary<ReportTable, long>> alternateHeaderFooterIds;
        /// <summary>
        /// Override maps keyed by any report item object. An absent entry means the value from
        /// Settings applies. Styles are kept as byte and cast back to FontStyle when read.
        /// </summary>
        private readonly Dictionary<object, string> fontNames = new Dictionary<object, string>();
        private readonly Dictionary<object, float> fontSizes = new Dictionary<object, float>();
        private readonly Dictionary<object, byte> fontStyles = new Dictionary<object, byte>();
        private readonly List<ReportTable> tables;
        /// <summary>
        /// A view over the same list, so tables added or removed later show through it without
        /// rebuilding.
        /// </summary>
        private readonly ReadOnlyCollection<ReportTable> tablesAsReadOnly;
        /// <summary>
        /// Maps each key value to the first equal key stored, so later equal requests get that
        /// stored key back.
        /// </summary>
        private readonly Dictionary<ReportActionKey, ReportActionKey> actionKeys;

        internal List<long> KostenstellenNrs { get; } = new List<long>();
        internal List<long> KostentraegerNrs { get; } = new List<long>();

        /// <summary>
        /// Only sets up the collections; the public constructor chains here so both header/footer
        /// dictionaries exist before anything else runs.
        /// </summary>
        private ReportTableList()
        {
            this.tables = new List<ReportTable>();
            this.tablesAsReadOnly = new ReadOnlyCollection<ReportTable>(this.tables);
            this.alternateHeaderFooterIds = new Dictionary<bool, Dictionary<ReportTable, long>>();
            this.alternateHeaderFooterIds.Add(true, new Dictionary<ReportTable, long>());
            this.alternateHeaderFooterIds.Add(false, new Dictionary<ReportTable, long>());
            this.actionKeys = new Dictionary<ReportActionKey, ReportActionKey>();
        }

        /// <summary>
        /// Report, settings, mandant and wirtschaftsjahr are required; languageCulture is stored
        /// without a check.
        /// </summary>
        internal ReportTableList(Design.ReportBaseEx report, ReportSettingsBase settings, Stammdaten.Mandant mandant, Stammdaten.Wirtschaftsjahr wirtschaftsjahr, DateTime stichtag, CultureInfo languageCulture)
            : this()
        {
            this.report = report ?? throw new ArgumentNullException(nameof(report));
            this.settings = settings ?? throw new ArgumentNullException(nameof(settings));
            this.mandant = mandant ?? throw new ArgumentNullException(nameof(mandant));
            this.wirtschaftsjahr = wirtschaftsjahr ?? throw new ArgumentNullException(nameof(wirtschaftsjahr));
            this.stichtag = stichtag;
            this.LanguageCulture = languageCulture;
        }

        public string DokumentName { get; internal set; }
        public CultureInfo LanguageCulture { get; }
        public Design.ReportBaseEx Report { get { return this.report; } }
        public ReportSettingsBase Settings { get { return this.settings; } }
        public Stammdaten.Mandant Mandant { get { return this.mandant; } }
        public Stammdaten.Wirtschaftsjahr Wirtschaftsjahr { get { return this.wirtschaftsjahr; } }
        public DateTime Stichtag { get { return this.stichtag; } }
        public ReadOnlyCollection<ReportTable> Tables { get { return this.tablesAsReadOnly; } }
        /// <summary>
        /// These flags are true only when the report definition allows the option and the settings
        /// also turn it on.
        /// </summary>
        public bool InTEuro { get { return this.report.AllowInTEuro && this.settings.InTEuro; } }
        public bool Raster { get { return this.report.AllowRaster && this.settings.Raster; } }
        public bool Kontenfremdbezeichnung { get { return this.report.AllowKontenfremdbezeichnung && this.settings.Kontenfremdbezeichnung; } }
        internal (DateTime von, DateTime bis)? ExtraDatumVonBis { get; set; }

        /// <summary>
        /// Returns the table's own override when AddAlternateHeaderFooter set one for this flag,
        /// otherwise the HeaderId or FooterId from Settings.
        /// </summary>
        public long GetHeaderFooterId(ReportTable table, bool forHeader)
        {
            if (table == null) throw new ArgumentNullException(nameof(table));

            if (this.alternateHeaderFooterIds[forHeader].ContainsKey(table))
                return this.alternateHeaderFooterIds[forHeader][table];

            if (forHeader)
                return this.Settings.HeaderId;
            else
                return this.Settings.FooterId;
        }

        /// <summary>
        /// A second call for the same table and flag replaces the earlier id, so the last call
        /// wins.
        /// </summary>
        internal void AddAlternateHeaderFooter(ReportTable table, bool forHeader, long headerFooterId)
        {
            if (table == null) throw new ArgumentNullException(nameof(table));

            if (this.alternateHeaderFooterIds[forHeader].ContainsKey(table))
                this.alternateHeaderFooterIds[forHeader][table] = headerFooterId;
            else
                this.alternateHeaderFooterIds[forHeader].Add(table, headerFooterId);
        }

        /// <summary>
        /// Defaults to two row header rows with the row caption at index 0.
        /// </summary>
        public ReportTable AddTable()
        {
            return this.AddTable(null, this.Report, 2, 0);
        }

        public ReportTable AddTable(int rowHeaderCounts, int indexOfRowCaption)
        {
            return this.AddTable(null, this.Report, rowHeaderCounts, indexOfRowCaption);
        }

        /// <summary>
        /// The two zeros passed on are ignored, because with a base table the private overload
        /// reads the header row count and caption index from the base table.
        /// </summary>
        public ReportTable AddTable(ReportTable baseTable)
        {
            if (baseTable == null) throw new ArgumentNullException(nameof(baseTable));

            return this.AddTable(baseTable, this.Report, 0, 0);
        }

        public ReportTable AddTable(Design.ReportBaseEx baseReport, int rowHeaderCounts, int indexOfRowCaption)
        {
            if (baseReport == null) throw new ArgumentNullException(nameof(baseReport));

            return this.AddTable(null, baseReport, rowHeaderCounts, indexOfRowCaption);
        }

        /// <summary>
        /// Without a base table the new table starts empty with the given header layout. With a
        /// base table it copies the base's row header count and caption index, then AssignTable in
        /// partial mode copies only columns and header rows.
        /// </summary>
        private ReportTable AddTable(ReportTable baseTable, Design.ReportBaseEx baseReport, int rowHeaderCounts, int indexOfRowCaption)
        {
            if (baseTable == null)
            {
                var table = new ReportTable(this, baseReport, rowHeaderCounts, indexOfRowCaption);
                this.tables.Add(table);
                return table;
            }
            else
            {
                var table = new ReportTable(this, baseReport, baseTable.RowHeaders.Count, baseTable.RowHeaderCaption != null ? baseTable.RowHeaderCaption.Index : 0);
                AssignTable(table, baseTable, false);
                this.tables.Add(table);
                return table;
            }
        }

        /// <summary>
        /// When assignComplete is true, the target is cleared first and every base row is copied.
        /// Otherwise the existing target content is merged with the base's header area.
        /// </summary>
        internal static void AssignTable(ReportTable assignTable, ReportTable baseTable, bool assignComplete)
        {
            if (assignComplete)
            {
                assignTable.RemoveRows(assignTable.RowHeaders);
                assignTable.ClearColumns();
            }

            foreach (var baseColumn in baseTable.Columns)
            {
                // Columns are matched by ReportColumn rather than position. A missing column is
                // inserted at the base column's index.
                var column = assignTable.FindColumn(baseColumn.ReportColumn);

                if (column == null)
                    column = assignTable.InsertColumn(baseColumn.ReportColumn, baseColumn.Index);

                column.Assign(baseColumn);

                foreach (var baseRow in baseTable.Rows)
                {
                    // In partial mode only header rows are copied. For example, if the base has 2
                    // header rows and rows with index 0 to 3, the loop stops at index 2. It also
                    // stops once the base row index goes past the target's header row count.
                    if (!assignComplete)
                    {
                        if (baseRow.Index >= baseTable.RowHeaders.Count)
                            break;
                        if (assignTable.RowHeaders.Count < baseRow.Index)
                            break;
                    }

                    // An existing target row at that index is reused and keeps its own row
                    // settings. Only a newly inserted empty row takes the base row's properties
                    // through Assign.
                    var row = baseRow.Index >= assignTable.Rows.Count ? null : assignTable.Rows[baseRow.Index];

                    if (row == null)
                    {
                        row = assignTable.InsertRowEmpty(baseRow.Index);
                        row.Assign(baseRow);
                    }

                    // Cell contents are always copied, whether the row was reused or newly
                    // inserted.
                    var cell = assignTable.GetCell(row, column);
                    var baseCell = baseTable.GetCell(baseRow, baseColumn);
                    cell.Assign(baseCell);
                }
            }
        }

        public void RemoveTables(IEnumerable<ReportTable> remTables)
        {
            if (remTables == null) throw new ArgumentNullException(nameof(remTables));

            // The input is copied first, so the method also works when passed the Tables view
            // itself, which the removals would otherwise change during enumeration. Header/footer
            // overrides of removed tables are dropped as well.
            foreach (var table in new List<ReportTable>(remTables))
            {
                this.tables.Remove(table);
                this.alternateHeaderFooterIds[true].Remove(table);
                this.alternateHeaderFooterIds[false].Remove(table);
            }
        }

        /// <summary>
        /// Lazy depth-first order: each top-level table comes directly before all tables nested in
        /// its cells.
        /// </summary>
        public IEnumerable<ReportTable> GetAllTables()
        {
            foreach (var table in this.Tables)
            {
                yield return table;
                foreach (var interTable in this.GetAllInnerTables(table))
                    yield return interTable;
            }
        }

        /// <summary>
        /// Walks the cells recursively and yields each inner table before that table's own nested
        /// tables. The table passed in is not yielded itself.
        /// </summary>
        public IEnumerable<ReportTable> GetAllInnerTables(ReportTable table)
        {
            if (table == null) throw new ArgumentNullException(nameof(table));

            foreach (var cell in table.Cells)
            {
                if (cell.InnerTable != null)
                {
                    yield return cell.InnerTable;
                    foreach (var interTable in this.GetAllInnerTables(cell.InnerTable))
                        yield return interTable;
                }
            }
        }

        internal bool GetFontName(object item, out string fontName)
        {
            if (item == null) throw new ArgumentNullException(nameof(item));

            return this.fontNames.TryGetValue(item, out fontName);
        }

        internal void SetFontName(object item, string fontName)
        {
            if (item == null) throw new ArgumentNullException(nameof(item));

            // A null or empty name, or one equal to the settings font, removes the override
            // instead of storing it, so GetFontName then returns false.
            if (string.IsNullOrEmpty(fontName) || fontName == this.Settings.FontName)
                this.fontNames.Remove(item);
            else
                this.fontNames[item] = fontName;
        }

        internal bool GetFontSize(object item, out float fontSize)
        {
            if (item == null) throw new ArgumentNullException(nameof(item));

            return this.fontSizes.TryGetValue(item, out fontSize);
        }

        internal void SetFontSize(object item, float fontSize)
        {
            if (item == null) throw new ArgumentNullException(nameof(item));

            // A size of 0 or one equal to the settings size removes the override. For example,
            // with Settings.FontSize 10, setting 10 leaves no entry.
            if (fontSize == 0 || this.Settings.FontSize == fontSize)
                this.fontSizes.Remove(item);
            else
                this.fontSizes[item] = fontSize;
        }

        internal bool GetFontStyle(object item, out FontStyle fontStyle)
        {
            if (item == null) throw new ArgumentNullException(nameof(item));

            if (this.fontStyles.TryGetValue(item, out var value))
            {
                fontStyle = (FontStyle)value;
                return true;
            }

            // Without an override the out value is Regular and the result is false, so callers can
            // tell "not set" from an explicit style.
            fontStyle = FontStyle.Regular;
            return false;
        }

        internal void SetFontStyle(object item, FontStyle fontStyle)
        {
            if (item == null) throw new ArgumentNullException(nameof(item));

            // Regular is never stored, so it cannot be kept as an explicit override. A later
            // GetFontStyle returns false for it.
            if (fontStyle == FontStyle.Regular)
                this.fontStyles.Remove(item);
            else
                this.fontStyles[item] = (byte)fontStyle;
        }

        internal ReportActionKey CreateActionKey(ReportActionKeyTypes type, Konto konto)
        {
            // A null konto yields the default key, which is not stored in actionKeys. Konto is
            // cast to BaseObject to read its Id.
            return konto != null
                ? this.CreateActionKey(type, konto.MandantId, ((BaseObject)konto).Id)
                : default;
        }

        internal ReportActionKey CreateActionKey(ReportActionKeyTypes type, IKontoSimple konto)
        {
            return konto != null
                ? this.CreateActionKey(type, konto.MandantId, konto.Id)
                : default;
        }

        internal ReportActionKey CreateActionKey(GliederungPositionstyp positionstyp)
        {
            // Only the two sum position types produce a key, with mandant id and id both 0. Every
            // other position type yields the default key.
            switch (positionstyp)
            {
                case GliederungPositionstyp.SummePassiva:
                    return this.CreateActionKey(ReportActionKeyTypes.IsSummePassiva, 0, 0);
                case GliederungPositionstyp.SummeAktiva:
                    return this.CreateActionKey(ReportActionKeyTypes.IsSummeAktiva, 0, 0);
                default:
                    return default;
            }
        }

        internal ReportActionKey CreateActionKey(ReportActionKeyTypes type, long mandantId, long id)
        {
            var newKey = new ReportActionKey(type, mandantId, id);
            // Looks up a key equal to the new one. If none exists yet, the new key is stored and
            // also becomes the value returned.
            if (!this.actionKeys.TryGetValue(newKey, out var oldKey))
                this.actionKeys.Add(newKey, oldKey = newKey);
            return oldKey;
        }
    }
}
