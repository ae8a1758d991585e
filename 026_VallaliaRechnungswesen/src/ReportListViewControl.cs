/*
 * Shows report variants as a tree in a FlexGrid, lets the user check several of them, and lets the
 * user edit each one's printer, orientation and paper size. It also keeps those settings in step
 * with an optional settings group. LoadAndDisplay fetches reports through repositories, drops
 * those that do not fit the client's profit method, legal form or Fibu state, sorts them, and
 * builds header, category, title and leaf rows. Each leaf row carries a SelectableReport that
 * pairs a report with its own working settings object. Cell edits flow back through AfterEdit into
 * those settings, into related check boxes and, through AdjustValues, into the group items. The
 * displayingList and adjustingGroupSettings flags stop events from re-entering while rows are
 * rebuilt or group settings are applied.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Printing;
using System.Linq;
using System.Windows.Forms;
using C1.Win.C1FlexGrid;

using Vallalia.ComponentModel;
using Vallalia.Data;
using Vallalia.Data.Rechnungswesen.Repositories;
using Vallalia.Data.Stammdaten.Repositories;
using Vallalia.Rechnungswesen.Design;
using DrariRia;

namespace Vallalia.Rechnungswesen
{
    public class ReportListViewControl : UserControl
    {
        /// <summary>
        /// Raised when the highlighted row range changes through the user, and once at the end of
        /// each LoadAndDisplay call, including the early return for an empty archive list.
        /// </summary>
        [Description("Das Ereignis wird ausgelöst wenn eine Auswertung ausgewählt/abgewählt wurde (Highlighted)")]
        public event EventHandler SelectionChanged;

        /// <summary>
        /// Raised after a check box in the Selected column has been edited and the check states of
        /// related rows and the group items have been updated.
        /// </summary>
        [Description("Das Ereignis wird eine Auswertung ausgewählt/abgewählt wurde (Checked)")]
        public event EventHandler SelectionMultiChanged;

        /// <summary>
        /// InitializeComponent must run first, because the column lookups below read the columns
        /// that the grid's ColumnInfo resource defines; a name missing there yields a null column.
        /// </summary>
        public ReportListViewControl()
        {
            InitializeComponent();

            // The list mirrors the settings object of every leaf row; its ListChanged event leads
            // to AdjustValues, so each write to settings seen by the list refreshes the printer,
            // landscape and paper cells.
            settingsList = new BindingListView<ReportSettingsBase>();
            settingsList.ListChanged += SettingsList_ListChanged;

            colBezeichnung = grid.Cols["Bezeichnung"];
            colSelected = grid.Cols["Selected"];
            colPrinter = grid.Cols["Printer"];
            colLandscape = grid.Cols["Landscape"];
            colPaperKind = grid.Cols["PaperKind"];

            // The three styles derive from Normal: underlined bold for the level-0 report type
            // rows, bold for underlying type and category rows, and plain for title rows that
            // group several variants.
            styleType = grid.Styles.Add("StyleType", grid.Styles.Normal);
            styleType.Font = new Font(grid.Styles.Normal.Font, FontStyle.Bold | FontStyle.Underline);

            styleUnderlyingType = grid.Styles.Add("StyleUnderlyingType", grid.Styles.Normal);
            styleUnderlyingType.Font = new Font(grid.Styles.Normal.Font, FontStyle.Bold);

            styleReportTitle = grid.Styles.Add("StyleReportTitle", grid.Styles.Normal);

            // Sizes the columns once for the initial client width; Grid_SizeChanged and
            // Grid_AfterCollapse repeat this later.
            AdjustBezeichnungColumn();
        }

        /// <summary>
        /// Multi selection is the editability of the Selected column. Without that column the
        /// getter reports false and the setter does nothing.
        /// </summary>
        [DefaultValue(true)]
        [Description("Ob Mehrfachauswahl angeboten wird")]
        public Boolean MultiSelection
        {
            get
            {
                // When colSelected is null the null-conditional yields null, and the ?? turns it
                // into false.
                return colSelected?.AllowEditing ?? false;
            }

            set
            {
                if (colSelected != null)
                    colSelected.AllowEditing = value;
            }
        }

        /// <summary>
        /// The report entry of the highlighted row. It is null when no row is selected (grid.Row is
        /// -1) and also for header, category and title rows, whose UserData is not a
        /// SelectableReport.
        /// </summary>
        [Browsable(false)]
        [DesignerSerializationVisibility(System.ComponentModel.DesignerSerializationVisibility.Hidden)]
        private SelectableReport SelectedDisplay
        {
            get
            {
                if (grid.Row < 0)
                    return null;

                return grid.Rows[grid.Row].UserData as SelectableReport;
            }
        }

        [Browsable(false)]
        [DesignerSerializationVisibility(System.ComponentModel.DesignerSerializationVisibility.Hidden)]
        public ReportBaseEx SelectedReport
        {
            get
            {
                return SelectedDisplay?.Report;
            }
        }

        [Browsable(false)]
        [DesignerSerializationVisibility(System.ComponentModel.DesignerSerializationVisibility.Hidden)]
        public ReportSettingsBase SelectedReportSettings
        {
            get
            {
                return SelectedDisplay?.ReportSettings;
            }
        }

        /// <summary>
        /// Collects the leaf rows whose Selected cell holds a Boolean true. Header rows and grayed
        /// cells, which hold null, are skipped, so only concrete variants are returned, in grid
        /// order.
        /// </summary>
        [Browsable(false)]
        [DesignerSerializationVisibility(System.ComponentModel.DesignerSerializationVisibility.Hidden)]
        public ReadOnlyCollection<KeyValuePair<ReportBaseEx, ReportSettingsBase>> SelectedMultiReports
        {
            get
            {
                List<KeyValuePair<ReportBaseEx, ReportSettingsBase>> result = new List<KeyValuePair<ReportBaseEx, ReportSettingsBase>>();

                foreach (Row row in grid.Rows)
                {
                    SelectableReport disp = row.UserData as SelectableReport;
                    if (disp != null && row[colSelected.Index] is Boolean && (Boolean)row[colSelected.Index])
                        result.Add(new KeyValuePair<ReportBaseEx, ReportSettingsBase>(disp.Report, disp.ReportSettings));
                }

                return result.AsReadOnly();
            }
        }

        /// <summary>
        /// Every leaf row in grid order with its report and working settings, checked or not.
        /// AdjustGroupSettings uses it to apply group values to all variants.
        /// </summary>
        [Browsable(false)]
        [DesignerSerializationVisibility(System.ComponentModel.DesignerSerializationVisibility.Hidden)]
        private ReadOnlyCollection<KeyValuePair<ReportBaseEx, ReportSettingsBase>> AllReports
        {
            get
            {
                List<KeyValuePair<ReportBaseEx, ReportSettingsBase>> result = new List<KeyValuePair<ReportBaseEx, ReportSettingsBase>>();

                foreach (Row row in grid.Rows)
                {
                    SelectableReport disp = row.UserData as SelectableReport;
                    if (disp != null)
                       result.Add(new KeyValuePair<ReportBaseEx, ReportSettingsBase>(disp.Report, disp.ReportSettings));
                }

                return result.AsReadOnly();
            }
        }

        /// <summary>
        /// Item1 is the settings group; null means no group. Item2 set to true makes
        /// AdjustGroupSettings reset each matched report's printer to the default printer and its
        /// duplex to Duplex.Default.
        /// </summary>
        [Browsable(false)]
        [DesignerSerializationVisibility(System.ComponentModel.DesignerSerializationVisibility.Hidden)]
        public ValueTuple<ReportSettingsGroup, Boolean> SettingsGroup
        {
            get
            {
                return settingsGroup;
            }

            set
            {
                // The group is reapplied only when the group reference or the flag actually
                // changes, so assigning the same pair twice does not overwrite the user's edits
                // again.
                if (settingsGroup.Item1 != value.Item1 || settingsGroup.Item2 != value.Item2)
                {
                    settingsGroup = value;
                    AdjustGroupSettings();
                }
            }
        }

        /// <summary>
        /// Flag values that can be combined, for example Printer | PaperKind (0x5), to show just
        /// those optional columns.
        /// </summary>
        [Flags]
        public enum ReportListViewColumns
        {
            None = 0,
            Printer = 0x1,
            Landscape = 0x2,
            PaperKind = 0x4
        }

        /// <summary>
        /// Null means all three optional columns are visible, while None hides them all. The setter
        /// uses the stored value only to detect a change.
        /// </summary>
        [Browsable(false)]
        [DesignerSerializationVisibility(System.ComponentModel.DesignerSerializationVisibility.Hidden)]
        public ReportListViewColumns? ListColumns
        {
            get
            {
                return listColumns;
            }

            set
            {
                ReportListViewColumns? a = listColumns;
                ReportListViewColumns? b = value;
                // Two nullables count as equal only when both have the same HasValue and the same
                // value. A change from null to None is therefore a change, even though
                // GetValueOrDefault gives 0 for both.
                if (!((a.GetValueOrDefault() == b.GetValueOrDefault()) & (a.HasValue == b.HasValue)))
                {
                    listColumns = value;

                    // Pairs each optional column with its flag. Example: value Landscape (0x2)
                    // shows colLandscape and hides colPrinter and colPaperKind.
                    foreach ((Column, ReportListViewColumns) t in new (Column, ReportListViewColumns)[]
                    {
                        (colPrinter, ReportListViewColumns.Printer),
                        (colLandscape, ReportListViewColumns.Landscape),
                        (colPaperKind, ReportListViewColumns.PaperKind)
                    })
                    {
                        if (t.Item1 != null)
                            t.Item1.Visible = (value == null) || ((value & t.Item2) != ReportListViewColumns.None);
                    }
                }
            }
        }

        /// <summary>
        /// Read-only mode switches off editing for the whole grid, both the check boxes and the
        /// printer, orientation and paper cells.
        /// </summary>
        [Browsable(false)]
        [DesignerSerializationVisibility(System.ComponentModel.DesignerSerializationVisibility.Hidden)]
        public Boolean ReadOnly
        {
            get
            {
                return !grid.AllowEditing;
            }

            set
            {
                grid.AllowEditing = !value;
            }
        }

        /// <summary>
        /// Builds the drop-down maps for the three editable columns. In the printer map the empty
        /// key maps to an empty label, which stands for no explicit printer; installed printers
        /// follow, and duplicates are skipped because Dictionary.Add would throw on them.
        /// </summary>
        private void CreateDataMaps(IAuswertungRepository auswDisp, IEnumerable<ReportTypes> types)
        {
            var printerMap = new Dictionary<String, String> { { String.Empty, String.Empty } };
            foreach (String printer in ReportUtils.Printer.GetInstalledPrinters())
            {
                if (!printerMap.ContainsKey(printer))
                    printerMap.Add(printer, printer);
            }

            colPrinter.DataMap = printerMap;

            // Landscape cells store a Boolean, and the map shows true as Querformat and false as
            // Hochformat.
            var landscapeMap = new Dictionary<Boolean, String>{ { true, "Querformat" }, { false, "Hochformat" } };
            colLandscape.DataMap = landscapeMap;

            // Paper kinds are shown through DescriptiveEnumConverter, while the cell keeps the
            // PaperKind value that Grid_AfterEdit writes back into the settings.
            var paperKindConv = new DescriptiveEnumConverter(typeof(PaperKind));
            var paperKindMap = new Dictionary<PaperKind, String>();
            foreach (PaperKind kind in ReportUtils.Printer.GetPaperKinds())
            {
                paperKindMap.Add(kind, paperKindConv.ConvertToString(kind));
            }

            colPaperKind.DataMap = paperKindMap;
        }

        /// <summary>
        /// Replaces the whole grid content. archive, types and mandant must not be null, while
        /// wirtschaftsjahr may be null, in which case today's date, no special rules and default
        /// outline schemes are used. Rows are rebuilt, the settings list is refilled and
        /// SelectionChanged is raised once at the end.
        /// </summary>
        public void LoadAndDisplay(IEnumerable<ArchivKennzeichnen> archive, IEnumerable<ReportTypes> types, ReportLoadParameters parameters, Mandant mandant, Wirtschaftsjahr wirtschaftsjahr, BuchungBilanzTypen bilanzTyp, ReportArgumentsAfaESt estArgs)
        {
            // Wir brauchen einige Optionen...
            // ==================================================
            if (archive == null)
                throw new ArgumentNullException(nameof(archive));

            if (types == null)
                throw new ArgumentNullException(nameof(types));

            if (mandant == null)
                throw new ArgumentNullException(nameof(mandant));

            // A copy of the requested types; its count decides below whether level-0 report type
            // header rows are shown.
            List<ReportTypes> typesForView = new List<ReportTypes>(types);
            List<ArchivKennzeichnen> archiveList = new List<ArchivKennzeichnen>();
            foreach (ArchivKennzeichnen ar in archive)
            {
                // The None marker is skipped and duplicates are removed, so each archive is loaded
                // once. Example: {None, A, A} becomes {A}.
                if (ar != ArchivKennzeichnen.None && !archiveList.Contains(ar))
                    archiveList.Add(ar);
            }

            // Without at least one archive other than Ohne there is nothing to load, and the grid
            // and the settings list are emptied.
            if (archiveList.Count == 0)
            {
                // displayingList keeps Grid_AfterSelChange from raising SelectionChanged while the
                // rows are cut back to the fixed header row.
                displayingList = true;
                grid.Rows.Count = grid.Rows.Fixed;
                displayingList = false;
                // Events are switched off while clearing, so SettingsList_ListChanged does not run
                // AdjustValues over a grid that is being emptied.
                settingsList.RaiseListChangedEvents = false;
                settingsList.Clear();
                settingsList.RaiseListChangedEvents = true;
                OnSelectionChanged(EventArgs.Empty);
                return;
            }

            Boolean isFibuAktiv;
            using (var datRep = DataFactoryRegistrar.ResolveRepository<IFibuDatenRepository>())
            {
                // Without a fiscal year, the Fibu mask state is read for today's date.
                isFibuAktiv = datRep.IsFibuMaskeAktiv(mandant.Id, wirtschaftsjahr?.Endedatum ?? DateTime.Today);
            }

            Boolean spezial43Rechner, personengesellschaft;
            if (wirtschaftsjahr != null)
            {
                // Only a §4(3) profit method combined with the commercial balance sheet marks the
                // special case; a tax balance sheet for the same year does not.
                spezial43Rechner = (wirtschaftsjahr.Gewinnermittlung == RechtsformGewinnermittlung.Para4Abs3 && bilanzTyp == BuchungBilanzTypen.Handelsbilanz);
                MandantRechtsform mandForm;
                // The legal form valid at the fiscal year's end date is taken from the client
                // object when its legal forms are loaded, and otherwise fetched through the client
                // repository.
                if (mandant.MandantRechtsformLoaded)
                {
                    mandForm = mandant.FindRechtsform(wirtschaftsjahr.Endedatum);
                }
                else
                {
                    using (var dispMand = DataFactoryRegistrar.ResolveRepository<IMandantRepository>())
                    {
                        mandForm = dispMand.FindMandantRechtsform(mandant.Id, wirtschaftsjahr.Endedatum);
                    }
                }

                // A missing legal form, or one without Rechtsform, counts as not a partnership.
                personengesellschaft = mandForm?.Rechtsform?.Art == RechtsformArten.Personengesellschaft;
            }
            else
            {
                spezial43Rechner = false;
                personengesellschaft = false;
            }

            Int32 gliederungHbNr = 0; // Default
            Int32 gliederungBwaNr = 0; // Default
            var reportList = new List<ReportBaseEx>();
            using (var auswDisp = DataFactoryRegistrar.ResolveRepository<IAuswertungRepository>())
            {
                // The drop-down maps are rebuilt on every load, so printers installed since the
                // last load appear in the list.
                CreateDataMaps(auswDisp, types);

                foreach (ArchivKennzeichnen archive2 in archiveList)
                {
                    // Reports from all archives go into one list; the comparer sort further down
                    // groups them by type.
                    reportList.AddRange(new List<ReportBaseEx>(auswDisp.LoadReports(archive2, types, parameters).Values));
                }

                // Bilanzen, Fibu, etc. entfernen je nach Rechnertyp
                // ==================================================
                if (spezial43Rechner || !personengesellschaft || !isFibuAktiv)
                {
                    // Returns true for reports to drop. Book-value balance sheets go for the
                    // special §4(3) case, capital account development goes when the client is not
                    // a partnership, and the listed Fibu and AfA types go when the Fibu mask is
                    // inactive.
                    reportList.RemoveAll(x =>
                    {
                        // bilanzen
                        if (x is ReportBilanz report)
                        {
                            if (spezial43Rechner)
                            {
                                if (report.BilanzType == ReportBilanzTypes.Buchwerte || report.BilanzType == ReportBilanzTypes.NachBuchwerte)
                                    return true;
                            }

                            if (!personengesellschaft)
                            {
                                if (report.BilanzType == ReportBilanzTypes.Kapitalkontenentwicklung)
                                    return true;
                            }
                        }
                        else if (x is ReportFibu report4)
                        {
                            // Fibu and AfA reports are removed whenever the Fibu mask is
                            // inactive, whatever the legal form.
                            if (!isFibuAktiv)
                            {
                                if (report4.FibuType == ReportFibuTypes.FibuWerte || report4.FibuType == ReportFibuTypes.FibuSALDEN || report4.FibuType == ReportFibuTypes.FibuKONTEN)
                                {
                                    return true;
                                }
                            }
                        }
                        else if (x is ReportAfA report3)
                        {
                            if (!isFibuAktiv)
                            {
                                if (report3.AfAType == ReportAfATypes.AfA_CAFM)
                                {
                                    return true;
                                }
                            }
                        }

                        return false;
                    });
                }

                // Liste der Gliederungsschemata an bestimmten Stellen holen, je nach Verwendung
                // ==================================================
                List<GliederungBase> listGl = null;
                // Both scheme lists are loaded lazily and at most once, and only when a Bilanz or
                // Fibu/Kostenstellen report is present.
                List<GliederungBase> listBw = null;
                foreach (ReportBaseEx rp in reportList)
                {
                    // The balance sheet scheme number is resolved once: after the first non-zero
                    // result the condition is false for later Bilanz reports. If no scheme exists
                    // it stays 0 and the cached empty list is checked again.
                    if (rp.Type == ReportTypes.Bilanz && gliederungHbNr == 0)
                    {
                        if (listGl == null)
                            listGl = new List<GliederungBase>(auswDisp.LoadGliederungListMandant(mandant.Id, true, new Gliederungstyp[] { Gliederungstyp.Bilanz }).Values);

                        // The fiscal year's scheme for the chosen balance sheet type wins. An id
                        // with no match in the list gives 0 and falls through to the default
                        // below.
                        if (wirtschaftsjahr != null && bilanzTyp == BuchungBilanzTypen.Handelsbilanz && wirtschaftsjahr.GliederungHBId > 0)
                            gliederungHbNr = listGl.FirstOrDefault(x => x.Id == wirtschaftsjahr.GliederungHBId)?.Nummer ?? 0;
                        else if (wirtschaftsjahr != null && bilanzTyp == BuchungBilanzTypen.Steuerbilanz && wirtschaftsjahr.GliederungSBId > 0)
                            gliederungHbNr = listGl.FirstOrDefault(x => x.Id == wirtschaftsjahr.GliederungSBId)?.Nummer ?? 0;

                        // The default is the scheme whose Bezeichnung sorts first by ordinal
                        // comparison. Example: schemes "B" with Nummer 7 and "A" with Nummer 3,
                        // with no id match, give 3.
                        if (gliederungHbNr == 0 && listGl.Count > 0)
                        {
                            listGl.Sort((x, y) => { return String.CompareOrdinal(x.Bezeichnung, y.Bezeichnung); });
                            gliederungHbNr = listGl[0].Nummer;
                        }
                    }
                    else if (rp.Type == ReportTypes.Fibu || rp.Type == ReportTypes.Kostenstellen)
                    {
                        // Fibu and cost center reports share one BWA scheme number, picked the
                        // same way: the fiscal year's BWA scheme, otherwise the first by
                        // Bezeichnung.
                        if (gliederungBwaNr == 0)
                        {
                            if (listBw == null)
                                listBw = new List<GliederungBase>(auswDisp.LoadGliederungListMandant(mandant.Id, true, new Gliederungstyp[] { Gliederungstyp.BWA }).Values);

                            if (wirtschaftsjahr != null && wirtschaftsjahr.GliederungBwaId > 0)
                                gliederungBwaNr = listBw.FirstOrDefault(x => x.Id == wirtschaftsjahr.GliederungBwaId)?.Nummer ?? 0;

                            if (gliederungBwaNr == 0 && listBw.Count > 0)
                            {
                                listBw.Sort((x, y) => { return String.CompareOrdinal(x.Bezeichnung, y.Bezeichnung); });
                                gliederungBwaNr = listBw[0].Nummer;
                            }
                        }
                    }
                }
            }

            // The same comparer instance is used later for CompareType and CompareOnlyTypes, so
            // the row grouping follows exactly the order of this sort.
            ReportBaseExComparer<ReportBaseEx> reportComparer = new ReportBaseExComparer<ReportBaseEx>(false);
            reportList.Sort(reportComparer);

            displayingList = true;
            // Redraw is switched off while many rows are added, and the finally block always turns
            // it back on, even when a call throws.
            grid.Redraw = false;
            try
            {
                grid.Rows.Count = grid.Rows.Fixed;
                // The row selection is cleared before rows are added, so no old row index stays
                // highlighted.
                grid.Select(-1, grid.Col);

                // With zero or several requested types, each report type gets a level-0 header row
                // and the report rows start one level deeper (listSelectColValue 1). With exactly
                // one type there are no type headers and the report rows start at level 0.
                Boolean loadSelected = typesForView.Count == 0 || typesForView.Count > 1;
                Int32 listSelectColValue = loadSelected ? 1 : 0;
                ReportTypes currentType = 0;
                DescriptiveEnumConverter repTypeConv = new DescriptiveEnumConverter(typeof(ReportTypes));
                foreach (ReportBaseEx report in reportList)
                {
                    ReportBilanz bilanz = report as ReportBilanz;
                    ReportFibu fibu = report as ReportFibu;
                    ReportAfA afa = report as ReportAfA;
                    ReportStamm stamm = report as ReportStamm;
                    ReportSolmerex solmerex = report as ReportSolmerex;

                    // An AfA report is shown only if its AllowedTypes flags contain the current
                    // purpose: ESt when valid income tax arguments are given, HB for the
                    // commercial and SB for the tax balance sheet. Example: allowed HB only, with
                    // a tax balance sheet, means the report is skipped.
                    if (afa != null)
                    {
                        if (estArgs.IsValid && (afa.AllowedTypes & ReportAfAAllowedTypes.ESt) == 0)
                            continue;

                        if (bilanzTyp == BuchungBilanzTypen.Handelsbilanz && (afa.AllowedTypes & ReportAfAAllowedTypes.HB) == 0)
                            continue;

                        if (bilanzTyp == BuchungBilanzTypen.Steuerbilanz && (afa.AllowedTypes & ReportAfAAllowedTypes.SB) == 0)
                            continue;
                    }

                    Boolean isStartOfReportType = false;
                    if (loadSelected)
                    {
                        // The sorted list keeps reports of one type together, so a new level-0
                        // header starts whenever the comparer sees a type change. Its UserData is
                        // the ReportTypes value, not a SelectableReport.
                        if (currentType == 0 || reportComparer.CompareType(currentType, report.Type, false) != 0)
                        {
                            Row row0 = grid.Rows.Add();
                            row0.IsNode = true;
                            row0.Node.Level = 0;
                            row0.Style = styleType;
                            row0.UserData = report.Type;
                            row0.AllowEditing = false;
                            row0[colBezeichnung.Index] = repTypeConv.ConvertToString(report.Type);

                            currentType = report.Type;
                            // Tells the following AddRow call to open a new underlying-type header
                            // even if the previous row had the same underlying type.
                            isStartOfReportType = true;
                        }
                    }

                    // None unless the report is shown under another requested type, as decided in
                    // GetRuntimeInViewType.
                    ReportTypes runtimeType = GetRuntimeInViewType(report, types);
                    if (fibu != null)
                        this.AddRow(reportComparer, fibu, runtimeType, ReportUtils.View.GetSelectable<ReportViewSelectableBase>(true, fibu, runtimeType, gliederungBwaNr), listSelectColValue, isStartOfReportType);
                    else if (bilanz != null)
                    {
                        // In the special §4(3) case the reversal of book values is built against
                        // the tax balance sheet, whatever balance sheet type was requested.
                        if (spezial43Rechner && bilanz.BilanzType == ReportBilanzTypes.Umkehrung_Buchwerte)
                        {
                            this.AddRow(reportComparer, bilanz, runtimeType, ReportUtils.View.GetSelectable<ReportViewSelectableBase>(true, bilanz, runtimeType, BuchungBilanzTypen.Steuerbilanz, gliederungHbNr), listSelectColValue, isStartOfReportType);
                        } else
                            this.AddRow(reportComparer, bilanz, runtimeType, ReportUtils.View.GetSelectable<ReportViewSelectableBase>(true, bilanz, runtimeType, bilanzTyp, gliederungHbNr), listSelectColValue, isStartOfReportType);
                    }
                    else  if (afa != null)
                    {
                        this.AddRowAfA(afa, runtimeType, ReportUtils.View.GetSelectable<ReportViewSelectableBase>(true, afa, runtimeType, bilanzTyp), listSelectColValue, isStartOfReportType, estArgs);
                    }
                    else if (stamm != null)
                        this.AddRowStamm(stamm, runtimeType, ReportUtils.View.GetSelectable<ReportViewSelectableBase>(true, stamm, runtimeType), listSelectColValue, isStartOfReportType);
                    else if (solmerex != null)
                        this.AddRow(reportComparer, solmerex, runtimeType, ReportUtils.View.GetSelectable<ReportViewSelectableBase>(true, solmerex, runtimeType, gliederungBwaNr), listSelectColValue, isStartOfReportType);
                }
            } finally
            {
                // Cleanup runs in this order: redraw back on, selection events allowed again,
                // columns resized, group settings applied (which also refreshes values), and
                // values copied into the cells.
                grid.Redraw = true;

                displayingList = false;
                AdjustBezeichnungColumn();
                AdjustGroupSettings();
                AdjustValues();

                // The settings list is refilled silently, so the refill does not trigger
                // AdjustValues once per added item.
                settingsList.RaiseListChangedEvents = false;
                settingsList.Clear();
                foreach (Row row in grid.Rows)
                {
                    // Every node below level 0 is collapsed, so after loading only the top-level
                    // rows are expanded.
                    if (row.IsNode)
                        row.Node.Collapsed = row.Node.Level > 0;

                    SelectableReport disp = row.UserData as SelectableReport;
                    if (disp != null)
                        settingsList.Add(disp.ReportSettings);
                }

                settingsList.RaiseListChangedEvents = true;
            }

            OnSelectionChanged(EventArgs.Empty);
        }

        /// <summary>
        /// Hides the Bezeichnung column, whose text Grid_OwnerDrawCell draws into the Selected
        /// column, and gives the Selected column the width left over. Example: client width 600 and
        /// 200 for the other visible columns leave 400; the printer then gets 400-400+100 = 100 and
        /// the check column 300. With 700 left the printer width would be 400, is capped at 250,
        /// and the check column gets 450.
        /// </summary>
        public void AdjustBezeichnungColumn()
        {
            if (colBezeichnung == null)
                return;

            Column colCheck = colSelected;
            // Bezeichnung is hidden before the widths are summed, so its width is not counted.
            colBezeichnung.Visible = false;
            Int32 width = 0;
            foreach (Column col in grid.Cols)
            {
                if (col.Visible && col.Index != colCheck.Index && col.Index != colPrinter.Index)
                    width += col.WidthDisplay;
            }

            width = grid.ClientRectangle.Width - width;
            Int32 widthPrinter = width - 400 + 100;
            if (widthPrinter < 100)
                widthPrinter = 100;

            if (widthPrinter > 250)
                widthPrinter = 250;

            // When less than 200 pixels are left, fixed minimum widths are used instead, and the
            // grid may need to scroll horizontally.
            if (width >= 200)
            {
                if (!colPrinter.Visible)
                    colCheck.WidthDisplay = width;
                else
                {
                    colCheck.WidthDisplay = width - widthPrinter;
                    colPrinter.WidthDisplay = widthPrinter;
                }
            }
            else
            {
                colCheck.WidthDisplay =  200;
                if (colPrinter.Visible)
                    colPrinter.WidthDisplay = 100;
            }
        }

        /// <summary>
        /// True when any non-fixed row is visible, for example after ReportsVisibility has filtered
        /// everything out; with no data rows at all it is false.
        /// </summary>
        public Boolean ReportsVisible()
        {
            foreach (Row row in grid.Rows)
            {
                if (row.Index >= grid.Rows.Fixed && row.Visible)
                    return true;
            }

            return false;
        }

        /// <summary>
        /// Shows or hides every non-fixed row through IsRowViewable. With both flags false every
        /// row is shown again.
        /// </summary>
        public void ReportsVisibility(Boolean onlySelected, Boolean onlyChangedSettings)
        {
            // The caller's Redraw state is restored afterwards instead of always turning redraw
            // on, so a call made during an outer bulk update leaves that update in place.
            Boolean redraw = grid.Redraw;
            if (grid.Redraw)
                grid.Redraw = false;

            try
            {
                foreach (Row row in grid.Rows)
                {
                    if (row.Index >= grid.Rows.Fixed)
                        row.Visible = IsRowViewable(row, onlySelected, onlyChangedSettings);
                }
            }
            finally
            {
                if (grid.Redraw != redraw)
                    grid.Redraw = redraw;
            }
        }

        /// <summary>
        /// A leaf row is shown when it is checked (if onlySelected) or differs from its original
        /// settings (if onlyChangedSettings). A header node is shown only if one of its descendants
        /// is shown, and a non-node row without a report is hidden.
        /// </summary>
        private Boolean IsRowViewable(Row r, Boolean onlySelected, Boolean onlyChangedSettings)
        {
            if (!onlySelected && !onlyChangedSettings)
                return true;

            SelectableReport disp = r.UserData as SelectableReport;
            if (disp != null)
            {
                if (onlySelected && r[colSelected.Index] is Boolean && (Boolean)r[colSelected.Index])
                    return true;

                if (onlyChangedSettings && disp.IsChangedToTheOriginal(false))
                    return true;

                return false;
            }

            if (!r.IsNode)
                return false;

            // The scan covers the contiguous block of deeper nodes after r and recurses into each
            // of them. It ends at the first row on r's level or above, because that row belongs to
            // another branch.
            for (Int32 i = r.Index + 1; i < grid.Rows.Count; ++i)
            {
                if (!grid.Rows[i].IsNode || grid.Rows[i].Node.Level <= r.Node.Level)
                    return false;

                if (IsRowViewable(grid.Rows[i], onlySelected, onlyChangedSettings))
                    return true;
            }

            return false;
        }

        /// <summary>
        /// Expands the parent chain of each node whose Selected cell is a Boolean true, so checked
        /// rows end up on screen. Grayed and unchecked rows are left as they are.
        /// </summary>
        public void ExpandSelectedReports()
        {
            foreach (Row row in grid.Rows.OfType<Row>().Reverse())
            {
                if (row.IsNode)
                {
                    if (row[colSelected.Index] is Boolean && (Boolean)row[colSelected.Index])
                        row.Node.EnsureVisible();
                }
            }
        }

        /// <summary>
        /// Ermittelt die Modifikation, die der Bericht (trotzdem) darstellen soll.
        /// </summary>
        /// <param name="report">Der Bericht.</param>
        /// <param name="types">Die Typen, die in der Anzeige ausgewählt sind.</param>
        /// <returns>Der Basistyp, den der Bericht wirklich stellen soll.</returns>
        private ReportTypes GetRuntimeInViewType(ReportBaseEx report, IEnumerable<ReportTypes> types)
        {
            // Example: a report of type A that allows B at runtime gives B for types {B}, None for
            // {A, B} because its own type was asked for, and None for {C}.
            if (report == null)
                throw new ArgumentNullException(nameof(report));

            // The runtime view type is used only when the report allows one, its own type was not
            // requested, and the allowed target type was requested. Otherwise the result is
            // None.
            if (report.AtRuntimeViewTypeAllowed == ReportTypes.None || types == null || !types.Any())
                return ReportTypes.None;

            if (types.Contains(report.Type))
                return ReportTypes.None;

            if (!types.Contains(report.AtRuntimeViewTypeAllowed))
                return ReportTypes.None;

            // Das durch AtRuntimeViewType definierten Ziel muss im typesForView drin sein...
            return report.AtRuntimeViewTypeAllowed;
        }

        /// <summary>
        /// Adds the rows of one report. It adds an underlying-type header when needed, a category
        /// header when the category changes, and then either one leaf row or a title row with one
        /// leaf per variant. Example with lvl 1: header at level 1, category at 2, then a single
        /// leaf at 3, or a title at 3 with leaves at 4. An empty variant list adds nothing.
        /// </summary>
        private void AddRow(ReportBaseExComparer<ReportBaseEx> reportComparer, ReportBaseEx report, ReportTypes runtimeType, List<ReportViewSelectableBase> l, Int32 lvl, Boolean startsNew)
        {
            if (l.Count == 0)
                return;

            Int32 lastAddedRowIndex = grid.Rows.Count - 1;
            // The previous row may be a title row, whose UserData is the report, or a leaf row,
            // whose report sits inside a SelectableReport. Both are checked so consecutive reports
            // can share one header.
            ReportBaseEx lastAddedReportBase = lastAddedRowIndex >= 0 ? grid.Rows[lastAddedRowIndex].UserData as ReportBaseEx : null;
            if (!startsNew)
            {
                if (lastAddedReportBase == null)
                    lastAddedReportBase = (grid.Rows[lastAddedRowIndex].UserData as SelectableReport)?.Report;

                // A new underlying-type header is needed when the previous row holds no report or
                // the comparer says its type differs.
                if (lastAddedReportBase == null || reportComparer.CompareOnlyTypes(lastAddedReportBase, report, false) != 0)
                    startsNew = true;
            }

            if (startsNew)
            {
                DescriptiveEnumConverter underlTypeEnumConv = new DescriptiveEnumConverter(report.UnderlyingTyp.GetType());

                Row row0 = grid.Rows.Add();
                row0.IsNode = true;
                row0.Node.Level = lvl;
                row0.Style = styleUnderlyingType;
                row0.UserData = report.UnderlyingTyp;
                // The header text is set only when the underlying type's value is defined in its
                // enum; otherwise the row stays without a label.
                if (Enum.IsDefined(report.UnderlyingTyp.GetType(), report.UnderlyingTyp))
                    row0[colBezeichnung.Index] = underlTypeEnumConv.ConvertToString(report.UnderlyingTyp);

                // Every row added gets a check cell: false when multi selection is on, otherwise
                // null so that no check state is stored.
                row0[colSelected.Index] = MultiSelection ? new Boolean?(false) : null;
            }

            ++lvl;
            // Only if string Kategorie in ReportBaseEx is used
            if (!String.IsNullOrEmpty(report.Kategorie))
            {
                // A category header is added when a new type group starts or when the category
                // changes from the previous report, compared case-insensitively; "Kosten" and
                // "kosten" share one header.
                if (startsNew || lastAddedReportBase == null || !String.Equals(report.Kategorie, lastAddedReportBase.Kategorie, StringComparison.OrdinalIgnoreCase))
                {
                    Row rowK = grid.Rows.Add();
                    rowK.IsNode = true;
                    rowK.Node.Level = lvl;
                    rowK.Style = styleUnderlyingType;
                    rowK[colBezeichnung.Index] = report.Kategorie;
                    rowK[colSelected.Index] = MultiSelection ? new Boolean?(false) : null;
                }
            }

            if (!String.IsNullOrEmpty(report.Kategorie))
                ++lvl;

            if (l.Count == 1)
            {
                // Each leaf gets its own settings object, filled from the variant's base and
                // inherited strings. This is the instance the settings list, AdjustValues and the
                // group items work with.
                ReportSettingsBase settings = ReportUtils.CreateSettings(report, true);
                settings.ParseBaseSettings(l[0].BaseSettings);
                settings.ParseInheritedSettings(l[0].InheritedSettings);
                settings.AtRuntimeViewType = runtimeType;

                SelectableReport disp = new SelectableReport(report, settings, l[0], l[0].Bezeichnung);
                Row row1 = grid.Rows.Add();
                row1.IsNode = true;
                row1.Node.Level = lvl;
                row1.UserData = disp;
                row1[colBezeichnung.Index] = disp.Bezeichnung;
                row1[colSelected.Index] = MultiSelection ? new Boolean?(false) : null;

                return;
            }

            if (l.Count > 1)
            {
                // A title row holds the report itself and is labelled with the first variant's
                // Bezeichnung; its leaves are labelled with each variant's Bezeichnung2.
                Row row1 = grid.Rows.Add();
                row1.IsNode = true;
                row1.Node.Level = lvl;
                row1.Style = styleReportTitle;
                row1.UserData = report;
                row1[colBezeichnung.Index] = l[0].Bezeichnung;
                row1[colSelected.Index] = MultiSelection ? new Boolean?(false) : null;

                ++lvl;

                foreach (ReportViewSelectableBase v in l)
                {
                    ReportSettingsBase settings = ReportUtils.CreateSettings(report, true);
                    settings.ParseBaseSettings(v.BaseSettings);
                    settings.ParseInheritedSettings(v.InheritedSettings);
                    settings.AtRuntimeViewType = runtimeType;

                    SelectableReport disp = new SelectableReport(report, settings, v, v.Bezeichnung2);
                    Row row2 = grid.Rows.Add();
                    row2.IsNode = true;
                    row2.Node.Level = lvl;
                    row2.UserData = disp;
                    row2[colBezeichnung.Index] = disp.Bezeichnung;
                    row2[colSelected.Index] = MultiSelection ? new Boolean?(false) : null;
                }

                // Title rows start collapsed, so a report's variants are shown only after the user
                // expands it.
                row1.Node.Expanded = false;
            }
        }

        /// <summary>
        /// Works like AddRow, but AfA reports are grouped by AfAType instead of by the comparer's
        /// type order. Each leaf's AfA settings also receive the income tax arguments when those
        /// are valid.
        /// </summary>
        private void AddRowAfA(ReportAfA report, ReportTypes runtimeType, List<ReportViewSelectableBase> l, Int32 lvl, Boolean startsNew, ReportArgumentsAfaESt estArgs)
        {
            if (l.Count == 0)
                return;

            Int32 lastAddedRowIndex = grid.Rows.Count - 1;
            // Only AfA reports are recognized as the previous row, so after a row of another
            // report kind a new AfA header is always started.
            ReportAfA lastAddedReportBase = lastAddedRowIndex >= 0 ? grid.Rows[lastAddedRowIndex].UserData as ReportAfA : null;
            if (!startsNew)
            {
                if (lastAddedReportBase == null)
                    lastAddedReportBase = (grid.Rows[lastAddedRowIndex].UserData as SelectableReport)?.Report as ReportAfA;

                if (lastAddedReportBase == null || lastAddedReportBase.AfAType != report.AfAType)
                    startsNew = true;
            }

            if (startsNew)
            {
                // The header text comes from ReportAfATypes; unlike AddRow, no Enum.IsDefined
                // check is made before converting.
                DescriptiveEnumConverter underlTypeEnumConv = new DescriptiveEnumConverter(typeof(ReportAfATypes));

                Row row0 = grid.Rows.Add();
                row0.IsNode = true;
                row0.Node.Level = lvl;
                row0.Style = styleUnderlyingType;
                row0.UserData = report.AfAType;
                row0[colBezeichnung.Index] = underlTypeEnumConv.ConvertToString(report.AfAType);
                row0[colSelected.Index] = MultiSelection ? new Boolean?(false) : null;
            }

            ++lvl;
            // Only if string Kategorie in ReportBaseEx is used
            if (!String.IsNullOrEmpty(report.Kategorie))
            {
                if (startsNew || lastAddedReportBase == null || !String.Equals(report.Kategorie, lastAddedReportBase.Kategorie, StringComparison.OrdinalIgnoreCase))
                {
                    Row rowK = grid.Rows.Add();
                    rowK.IsNode = true;
                    rowK.Node.Level = lvl;
                    rowK.Style = styleUnderlyingType;
                    rowK[colBezeichnung.Index] = report.Kategorie;
                    rowK[colSelected.Index] = MultiSelection ? new Boolean?(false) : null;
                }
            }

            if (!String.IsNullOrEmpty(report.Kategorie))
                ++lvl;

            if (l.Count == 1)
            {
                // CreateSettings is cast to ReportSettingsAfA so the ESt property can be set; the
                // cast throws if a different settings type comes back for an AfA report.
                ReportSettingsAfA settings = (ReportSettingsAfA)ReportUtils.CreateSettings(report, true);
                settings.ParseBaseSettings(l[0].BaseSettings);
                settings.ParseInheritedSettings(l[0].InheritedSettings);
                settings.AtRuntimeViewType = runtimeType;
                if (estArgs.IsValid)
                    settings.ESt = estArgs;

                SelectableReport disp = new SelectableReport(report, settings, l[0], l[0].Bezeichnung);
                Row row1 = grid.Rows.Add();
                row1.IsNode = true;
                row1.Node.Level = lvl;
                row1.UserData = disp;
                row1[colBezeichnung.Index] = disp.Bezeichnung;
                row1[colSelected.Index] = MultiSelection ? new Boolean?(false) : null;

                return;
            }

            if (l.Count > 1)
            {
                Row row1 = grid.Rows.Add();
                row1.IsNode = true;
                row1.Node.Level = lvl;
                row1.Style = styleReportTitle;
                row1.UserData = report;
                row1[colBezeichnung.Index] = l[0].Bezeichnung;
                row1[colSelected.Index] = MultiSelection ? new Boolean?(false) : null;

                ++lvl;

                foreach (ReportViewSelectableBase v in l)
                {
                    ReportSettingsAfA settings = (ReportSettingsAfA)ReportUtils.CreateSettings(report, true);
                    settings.ParseBaseSettings(v.BaseSettings);
                    settings.ParseInheritedSettings(v.InheritedSettings);
                    settings.AtRuntimeViewType = runtimeType;
                    if (estArgs.IsValid)
                        settings.ESt = estArgs;

                    SelectableReport disp = new SelectableReport(report, settings, v, v.Bezeichnung2);
                    Row row2 = grid.Rows.Add();
                    row2.IsNode = true;
                    row2.Node.Level = lvl;
                    row2.UserData = disp;
                    row2[colBezeichnung.Index] = disp.Bezeichnung;
                    row2[colSelected.Index] = MultiSelection ? new Boolean?(false) : null;
                }

                row1.Node.Expanded = false;
            }
        }

        /// <summary>
        /// Adds master data reports without any underlying-type header; only a category header, a
        /// single leaf, or a title with leaves is created.
        /// </summary>
        private void AddRowStamm(ReportStamm report, ReportTypes runtimeType, List<ReportViewSelectableBase> l, Int32 lvl, Boolean startsNew)
        {
            if (l.Count == 0)
                return;

            Int32 lastAddedRowIndex = grid.Rows.Count - 1;
            ReportStamm lastAddedReportBase = lastAddedRowIndex >= 0 ? grid.Rows[lastAddedRowIndex].UserData as ReportStamm : null;
            // The passed flag is replaced by false, so a category header appears only when the
            // previous row is not a master data title with the same category.
            startsNew = false;

            // Only if string Kategorie in ReportBaseEx is used
            if (!String.IsNullOrEmpty(report.Kategorie))
            {
                if (startsNew || lastAddedReportBase == null || !String.Equals(report.Kategorie, lastAddedReportBase.Kategorie, StringComparison.OrdinalIgnoreCase))
                {
                    Row rowK = grid.Rows.Add();
                    rowK.IsNode = true;
                    rowK.Node.Level = lvl;
                    rowK.Style = styleUnderlyingType;
                    rowK[colBezeichnung.Index] = report.Kategorie;
                    rowK[colSelected.Index] = MultiSelection ? new Boolean?(false) : null;
                }
            }

            if (!String.IsNullOrEmpty(report.Kategorie))
                ++lvl;

            if (l.Count == 1)
            {
                ReportSettingsBase settings = ReportUtils.CreateSettings(report, true);
                settings.ParseBaseSettings(l[0].BaseSettings);
                settings.ParseInheritedSettings(l[0].InheritedSettings);
                settings.AtRuntimeViewType = runtimeType;

                SelectableReport disp = new SelectableReport(report, settings, l[0], l[0].Bezeichnung);
                Row row1 = grid.Rows.Add();
                row1.IsNode = true;
                row1.Node.Level = lvl;
                row1.UserData = disp;
                row1[colBezeichnung.Index] = disp.Bezeichnung;
                row1[colSelected.Index] = MultiSelection ? new Boolean?(false) : null;

                return;
            }

            if (l.Count > 1)
            {
                Row row1 = grid.Rows.Add();
                row1.IsNode = true;
                row1.Node.Level = lvl;
                row1.Style = styleReportTitle;
                row1.UserData = report;
                row1[colBezeichnung.Index] = l[0].Bezeichnung;
                row1[colSelected.Index] = MultiSelection ? new Boolean?(false) : null;

                ++lvl;

                foreach (ReportViewSelectableBase v in l)
                {
                    ReportSettingsBase settings = ReportUtils.CreateSettings(report, true);
                    settings.ParseBaseSettings(v.BaseSettings);
                    settings.ParseInheritedSettings(v.InheritedSettings);
                    settings.AtRuntimeViewType = runtimeType;

                    SelectableReport disp = new SelectableReport(report, settings, v, v.Bezeichnung2);
                    Row row2 = grid.Rows.Add();
                    row2.IsNode = true;
                    row2.Node.Level = lvl;
                    row2.UserData = disp;
                    row2[colBezeichnung.Index] = disp.Bezeichnung;
                    row2[colSelected.Index] = MultiSelection ? new Boolean?(false) : null;
                }

                row1.Node.Expanded = false;
            }
        }

        /// <summary>
        /// Binds one leaf row to its report, the working settings the user edits, and the
        /// selectable it came from, which is used to detect changes.
        /// </summary>
        private sealed class SelectableReport
        {
            internal SelectableReport(ReportBaseEx report, ReportSettingsBase reportSettings, ReportViewSelectableBase original, String bezeichnung)
            {
                Report = report ?? throw new ArgumentNullException(nameof(report));
                ReportSettings = reportSettings ?? throw new ArgumentNullException(nameof(reportSettings));
                Original = original ?? throw new ArgumentNullException(nameof(original));
                Bezeichnung = bezeichnung;
            }

            public ReportBaseEx Report
            {
                get;
            }

            public ReportSettingsBase ReportSettings
            {
                get;
            }

            public String Bezeichnung
            {
                get;
            }

            public ReportViewSelectableBase Original
            {
                get;
            }

            /// <summary>
            /// Ob die ReportSettings vom Original abweicht. Entweder hat der Anwender irgendwas geändert
            /// oder aber ein globaler Vordergrund (bei Berichtsgruppden) hat etwas verändert.
            /// </summary>
            public Boolean IsChangedToTheOriginal(Boolean checkWithPrinterSettings)
            {
                // Both sides are serialized with the same arguments and compared as strings, so
                // any difference in the resulting text counts as a change.
                String settings = ReportSettings.CreateBaseSettings(checkWithPrinterSettings, true, true);
                String settingsInherited = ReportSettings.CreateInheritedSettings();

                // A fresh settings object is built from the original strings each time, so the
                // comparison always uses the pristine state and never a mutated object.
                ReportSettingsBase settings2 = ReportUtils.CreateSettings(Report, true);
                settings2.ParseBaseSettings(Original.BaseSettings);
                settings2.ParseInheritedSettings(Original.InheritedSettings);

                String originalSet = settings2.CreateBaseSettings(checkWithPrinterSettings, true, true);
                String originalSetInherited = settings2.CreateInheritedSettings();

                return (settings != originalSet || settingsInherited != originalSetInherited);
            }
        }

        /// <summary>
        /// Applies the group's stored settings to every matching report variant and checks the
        /// variants the group marks as selected. The adjustingGroupSettings flag keeps nested calls
        /// and settings-list events from re-entering, and the method does nothing without a group.
        /// </summary>
        private void AdjustGroupSettings()
        {
            if (adjustingGroupSettings)
                return;

            if (settingsGroup.Item1 == null)
                return;

            adjustingGroupSettings = true;
            foreach (KeyValuePair<ReportBaseEx, ReportSettingsBase> kvp in AllReports)
            {
                ReportSettingsGroupItem item = settingsGroup.Item1.FindItem(kvp.Key, kvp.Value);
                if (item != null)
                {
                    // The outline scheme numbers are saved before parsing, because the group's
                    // strings may carry 0 for them. Example: old number 5 and group value 0 leave
                    // 5 in place.
                    Int32 gliederungNrOld = 0;
                    Int32 listAfaGliederungNrOld = 0;
                    Int32 bwaGliederungNrOld = 0;
                    ReportSettingsBilanz bilanz = kvp.Value as ReportSettingsBilanz;
                    ReportSettingsFibu fibu = kvp.Value as ReportSettingsFibu;
                    if (bilanz != null)
                    {
                        gliederungNrOld = bilanz.ListeGlied.GliederungNr;
                        listAfaGliederungNrOld = bilanz.ListeAnlSpiegel.GliederungNr;
                    }
                    else if (fibu != null)
                        bwaGliederungNrOld = fibu.ListeBwa.GliederungNr;

                    kvp.Value.ParseBaseSettings(item.BaseSettings);
                    kvp.Value.ParseInheritedSettings(item.InheritedSettings);

                    // With the flag set, printer and duplex come from the machine defaults instead
                    // of from the group's stored strings.
                    if (settingsGroup.Item2)
                    {
                        kvp.Value.Printer = ReportUtils.Printer.GetDefaultPrinter();
                        kvp.Value.PrintDuplex = Duplex.Default;
                    }

                    if (bilanz != null)
                    {
                        if (bilanz.ListeGlied.GliederungNr == 0 && gliederungNrOld != 0)
                            bilanz.ListeGlied.GliederungNr = gliederungNrOld;

                        if (bilanz.ListeAnlSpiegel.GliederungNr == 0 && listAfaGliederungNrOld != 0)
                            bilanz.ListeAnlSpiegel.GliederungNr = listAfaGliederungNrOld;
                    }
                    else if (fibu != null && fibu.ListeBwa.GliederungNr == 0 && bwaGliederungNrOld != 0)
                    {
                        fibu.ListeBwa.GliederungNr = bwaGliederungNrOld;
                    }

                    // Group selection only checks rows and never unchecks them. The matching row
                    // is found by identity of both report and settings, then its parents are
                    // updated.
                    if (item.Selected)
                    {
                        foreach (Row row in grid.Rows)
                        {
                            SelectableReport disp = row.UserData as SelectableReport;
                            if (disp != null && disp.Report == kvp.Key && disp.ReportSettings == kvp.Value)
                            {
                                // With multi selection off the cell gets null, so the check is not
                                // stored.
                                row[colSelected.Index] = MultiSelection ? new Boolean?(true) : null;
                                SetParentsCheckState(row);
                                break;
                            }
                        }
                    }
                }
            }

            adjustingGroupSettings = false;

            AdjustValues();
        }

        /// <summary>
        /// Copies each leaf's printer, landscape and paper values into their cells. When a group is
        /// set, it also creates or updates the group item for each leaf, holding the serialized
        /// settings, the check state and whether the settings differ from the original.
        /// </summary>
        private void AdjustValues()
        {
            foreach (Row row in grid.Rows)
            {
                SelectableReport r = row.UserData as SelectableReport;
                if (r != null)
                {
                    row[colPrinter.Index] = r.ReportSettings.Printer;
                    row[colLandscape.Index] = r.ReportSettings.Landscape;
                    row[colPaperKind.Index] = r.ReportSettings.PaperKind;

                    if (settingsGroup.Item1 != null)
                    {
                        var gr = settingsGroup.Item1.FindItem(r.Report, r.ReportSettings);
                        if (gr == null)
                        {
                            gr = settingsGroup.Item1.CreateItem(r.Report, r.ReportSettings);
                            gr.Selected = row[colSelected.Index] is Boolean && (Boolean)row[colSelected.Index];
                            gr.IsChangedToTheOriginal = r.IsChangedToTheOriginal(true);
                        }
                        else
                        {
                            // An existing item is overwritten with the current state, so the group
                            // always follows the last edits and checks.
                            gr.BaseSettings = r.ReportSettings.CreateBaseSettings(true, true, true);
                            gr.InheritedSettings = r.ReportSettings.CreateInheritedSettings();
                            gr.Selected = row[colSelected.Index] is Boolean && (Boolean)row[colSelected.Index];
                            gr.IsChangedToTheOriginal = r.IsChangedToTheOriginal(true);
                        }
                    }
                }
            }
        }

        private void SettingsList_ListChanged(Object sender, ListChangedEventArgs e)
        {
            // During AdjustGroupSettings the final AdjustValues call covers every change, so the
            // updates triggered per change are skipped.
            if (adjustingGroupSettings)
                return;

            AdjustValues();
        }

        protected virtual void OnSelectionChanged(EventArgs e)
        {
            SelectionChanged?.Invoke(this, e);
        }

        protected virtual void OnSelectionMultiChanged(EventArgs e)
        {
            SelectionMultiChanged?.Invoke(this, e);
        }

        /// <summary>
        /// Printer, orientation and paper can only be edited on leaf rows; on header and title rows
        /// the edit is cancelled because they have no settings behind them.
        /// </summary>
        private void Grid_BeforeEdit(Object sender, RowColEventArgs e)
        {
            if (e.Row < 0 || e.Col < 0)
                return;

            if (e.Col == colPrinter.Index || e.Col == colLandscape.Index || e.Col == colPaperKind.Index)
            {
                if (!(grid.Rows[e.Row].UserData is SelectableReport))
                {
                    e.Cancel = true;
                    return;
                }
            }
        }

        private void Grid_AfterEdit(Object sender, RowColEventArgs e)
        {
            if (e.Row < 0 || e.Col < 0)
                return;

            // A leaf edit writes the new cell value into that row's settings. Type checks guard
            // the cast, so a value of another type is ignored. An empty printer cell becomes
            // String.Empty.
            Row row = grid.Rows[e.Row];
            if (row.UserData is SelectableReport disp)
            {
                if (e.Col == colPrinter.Index)
                    disp.ReportSettings.Printer = row[e.Col] as String ?? String.Empty;
                else if (e.Col == colLandscape.Index && row[e.Col] is Boolean)
                    disp.ReportSettings.Landscape = (Boolean)row[e.Col];
                else if (e.Col == colPaperKind.Index && row[e.Col] is PaperKind)
                    disp.ReportSettings.PaperKind = (PaperKind)row[e.Col];
                else if (e.Col == colSelected.Index)
                {
                    // Checking a leaf updates the tri-state of its ancestors, then syncs the group
                    // items and raises SelectionMultiChanged.
                    SetParentsCheckState(row);

                    AdjustValues();
                    OnSelectionMultiChanged(EventArgs.Empty);
                }
            }
            else if (e.Col == colSelected.Index && row.IsNode)
            {
                // Keinen implitit Übergang zu einem bool? haben...
                if (!(row[colSelected.Index] is Boolean))
                {
                    // A grayed header holds null, so after the click the visible check state is
                    // read back and turned into a plain Boolean. The cell is then set firmly to
                    // checked or unchecked, so children and parents can be updated from a clear
                    // value.
                    switch (grid.GetCellCheck(row.Index, colSelected.Index))
                    {
                        case CheckEnum.Checked:
                        case CheckEnum.TSChecked:
                            row[colSelected.Index] = true;
                            grid.SetCellCheck(row.Index, colSelected.Index, CheckEnum.Checked);
                            break;

                        case CheckEnum.Unchecked:
                        case CheckEnum.TSUnchecked:
                            row[colSelected.Index] = false;
                            grid.SetCellCheck(row.Index, colSelected.Index, CheckEnum.Unchecked);
                            break;
                    }
                }

                // The header's value is pushed down to all descendants first, and then the
                // parents' tri-state is recalculated from the updated siblings.
                SetChildsCheckState(row);
                SetParentsCheckState(row);

                AdjustValues();
                OnSelectionMultiChanged(EventArgs.Empty);
            }
        }

        /// <summary>
        /// Copies r's check value to every row below it until the first row on r's level or above,
        /// or a non-node row. A grayed r (null) unchecks them all.
        /// </summary>
        private void SetChildsCheckState(Row r)
        {
            if (!MultiSelection)
                return;

            Boolean val = r[colSelected.Index] is Boolean && (Boolean)r[colSelected.Index];
            for (Int32 i = r.Index + 1; i < grid.Rows.Count; ++i)
            {
                Row rChild = grid.Rows[i];
                if (!rChild.IsNode || rChild.Node.Level <= r.Node.Level)
                    break;

                rChild[colSelected.Index] = val;
            }
        }

        /// <summary>
        /// Recalculates the parent's check state from r and its direct siblings, then walks up
        /// recursively. Top-level nodes (level 0) have no parent to update.
        /// </summary>
        private void SetParentsCheckState(Row r)
        {
            if (!MultiSelection)
                return;

            if (!r.IsNode || r.Node.Level < 1)
                return;

            Int32 firstChildIndex = r.Index;
            // Walks upward over rows on r's level or deeper to find the first sibling. The first
            // shallower row stops the walk, and the row before the first sibling is taken as the
            // parent.
            for (Int32 i = (r.Index - 1); i >= 0; --i)
            {
                Row row = grid.Rows[i];
                if (!row.IsNode || row.Node.Level < r.Node.Level)
                    break;

                if (row.Node.Level == r.Node.Level)
                    firstChildIndex = i;
            }

            if (firstChildIndex < 0)
                return;

            Row rP = grid.Rows[firstChildIndex - 1];
            if (!rP.IsNode || rP.Node.Level >= r.Node.Level)
                return;

            // Walks downward the same way to find the last sibling before the branch ends.
            Int32 lastChildIndex = r.Index;
            for (Int32 i = (r.Index + 1); i < grid.Rows.Count; ++i)
            {
                Row row = grid.Rows[i];
                if (!row.IsNode || row.Node.Level < r.Node.Level)
                    break;

                if (row.Node.Level == r.Node.Level)
                    lastChildIndex = i;
            }

            // Now check...
            Boolean found = false;
            Boolean notFound = false;
            // Only direct siblings at r's level count towards the parent's state. Siblings without
            // a Boolean value, which are in the grayed state, count as both checked and unchecked.
            for (Int32 i = firstChildIndex; i <= lastChildIndex; ++i)
            {
                Row row = grid.Rows[i];
                if (row.IsNode && r[colSelected.Index] is Boolean && row.Node.Level == r.Node.Level)
                {
                    if (row[colSelected.Index] is Boolean)
                    {
                        Boolean val = (Boolean)row[colSelected.Index];
                        found = found || val;
                        notFound = notFound || !val;
                    }
                    else
                    {
                        found = true;
                        notFound = true;
                    }
                }
            }

            // All checked gives a checked parent, all unchecked an unchecked parent, and a mix or
            // any grayed sibling a grayed parent. Example: siblings true, false give null and
            // TSGrayed.
            if (found && !notFound)
            {
                rP[colSelected.Index] = true;
                grid.SetCellCheck(rP.Index, colSelected.Index, CheckEnum.Checked);
            }
            else if (notFound && !found)
            {
                rP[colSelected.Index] = false;
                grid.SetCellCheck(rP.Index, colSelected.Index, CheckEnum.Unchecked);
            }
            else
            {
                rP[colSelected.Index] = null;
                grid.SetCellCheck(rP.Index, colSelected.Index, CheckEnum.TSGrayed);
            }

            // The recursion ends at a level-0 row or where no shallower parent node is found.
            SetParentsCheckState(rP);
        }

        private void Grid_SizeChanged(Object sender, EventArgs e)
        {
            AdjustBezeichnungColumn();
        }

        private void Grid_AfterCollapse(Object sender, RowColEventArgs e)
        {
            AdjustBezeichnungColumn();
        }

        /// <summary>
        /// Row loading runs with displayingList set, so the many selection moves during a rebuild
        /// do not raise SelectionChanged.
        /// </summary>
        private void Grid_AfterSelChange(Object sender, RangeEventArgs e)
        {
            if (displayingList)
                return;

            // Only a change of the top or bottom row counts; a change of column inside the same
            // rows raises nothing.
            if (e.OldRange.TopRow != e.NewRange.TopRow || e.OldRange.BottomRow != e.NewRange.BottomRow)
                   OnSelectionChanged(EventArgs.Empty);
        }

        /// <summary>
        /// Raises the control's own DoubleClick, so subscribers of the control are told about
        /// double clicks inside the grid.
        /// </summary>
        private void Grid_DoubleClick(Object sender, EventArgs e)
        {
            /* Otherwise the other base classes's handler gets used... */
            OnDoubleClick(EventArgs.Empty);
        }

        private void Grid_OwnerDrawCell(Object sender, OwnerDrawCellEventArgs e)
        {
            if (e.Row < 0 || e.Col < 0)
                return;

            // The Bezeichnung column stays hidden, so its text is drawn into the Selected column
            // next to the check box. Concatenating with "" turns a null cell into empty text.
            if (e.Col == colSelected.Index)
                e.Text = "" + grid.Rows[e.Row][colBezeichnung.Index];
        }

        private void Grid_GetCellErrorInfo(Object sender, GetErrorInfoEventArgs e)
        {
            if (e.Row < 0 || e.Col < 0)
                return;

            if (e.Col == colPrinter.Index)
            {
                SelectableReport disp = grid.Rows[e.Row].UserData as SelectableReport;
                // An empty printer means no explicit printer and gets no error mark. A named
                // printer that is missing from the installed list gets the error text, which the
                // grid shows because ShowErrors is on.
                if (disp != null && !String.IsNullOrEmpty(disp.ReportSettings.Printer) && !ReportUtils.Printer.GetInstalledPrinters().Contains(disp.ReportSettings.Printer))
                    e.ErrorText = "Ungültigen oder nicht erreichbaren Drucker angegeben.";
            }
        }

        protected override void Dispose(Boolean disposing)
        {
            // The group reference is dropped so the control no longer holds on to the group.
            if (disposing)
                settingsGroup = (null, false);

            if (disposing && (components != null))
                components.Dispose();

            base.Dispose(disposing);
        }

        Column colBezeichnung;
        Column colSelected;
        Column colPrinter;
        Column colLandscape;
        Column colPaperKind;
        CellStyle styleType;
        CellStyle styleUnderlyingType;
        CellStyle styleReportTitle;
        /// <summary>
        /// Null means all optional columns are shown; see ListColumns.
        /// </summary>
        ReportListViewColumns? listColumns;
        /// <summary>
        /// Current group and reset-printer flag; (null, false) means no group.
        /// </summary>
        ValueTuple<ReportSettingsGroup, Boolean> settingsGroup;
        BindingListView<ReportSettingsBase> settingsList;
        /// <summary>
        /// Set while rows are rebuilt, so Grid_AfterSelChange does not raise SelectionChanged.
        /// </summary>
        Boolean displayingList;
        /// <summary>
        /// Set while AdjustGroupSettings runs, so it cannot re-enter itself and settings-list
        /// events are ignored.
        /// </summary>
        Boolean adjustingGroupSettings;
        private System.ComponentModel.IContainer components;
        private Common.Controls.ProfessionalFlexGrid grid;

        /// <summary>
        /// Sets up the grid: owner drawing so Grid_OwnerDrawCell runs, a tree in column 0,
        /// whole-row selection, buttons that are always shown for the drop-down maps, error display
        /// for the printer check, no user sorting, dragging or resizing, and the column layout read
        /// from resources.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ReportListViewControl));
            this.grid = new Common.Controls.ProfessionalFlexGrid();
            ((System.ComponentModel.ISupportInitialize)(this.grid)).BeginInit();
            this.SuspendLayout();
            // 
            // grid
            // 
            this.grid.AllowDragging = C1.Win.C1FlexGrid.AllowDraggingEnum.None;
            this.grid.AllowResizing = C1.Win.C1FlexGrid.AllowResizingEnum.None;
            this.grid.AllowSorting = C1.Win.C1FlexGrid.AllowSortingEnum.None;
            this.grid.AutoGenerateColumns = false;
            this.grid.AutoResize = false;
            this.grid.ColumnInfo = resources.GetString("grid.ColumnInfo");
            this.grid.Dock = System.Windows.Forms.DockStyle.Fill;
            this.grid.DrawMode = C1.Win.C1FlexGrid.DrawModeEnum.OwnerDraw;
            this.grid.Location = new System.Drawing.Point(0, 0);
            this.grid.Name = "grid";
            this.grid.ReselectWithRightMouse = true;
            this.grid.Rows.Count = 1;
            this.grid.Rows.DefaultSize = 17;
            this.grid.Rows.MinSize = 20;
            this.grid.SelectionMode = C1.Win.C1FlexGrid.SelectionModeEnum.Row;
            this.grid.ShowButtons = C1.Win.C1FlexGrid.ShowButtonsEnum.Always;
            this.grid.ShowErrors = true;
            this.grid.Size = new System.Drawing.Size(428, 244);
            this.grid.StyleInfo = resources.GetString("grid.StyleInfo");
            this.grid.TabIndex = 2;
            this.grid.Tree.Column = 0;
            this.grid.Tree.Style = ((C1.Win.C1FlexGrid.TreeStyleFlags)((((C1.Win.C1FlexGrid.TreeStyleFlags.Lines | C1.Win.C1FlexGrid.TreeStyleFlags.Symbols) 
            | C1.Win.C1FlexGrid.TreeStyleFlags.ButtonBar) 
            | C1.Win.C1FlexGrid.TreeStyleFlags.Leaf)));
            this.grid.AfterSelChange += new C1.Win.C1FlexGrid.RangeEventHandler(this.Grid_AfterSelChange);
            this.grid.BeforeEdit += new C1.Win.C1FlexGrid.RowColEventHandler(this.Grid_BeforeEdit);
            this.grid.AfterEdit += new C1.Win.C1FlexGrid.RowColEventHandler(this.Grid_AfterEdit);
            this.grid.AfterCollapse += new C1.Win.C1FlexGrid.RowColEventHandler(this.Grid_AfterCollapse);
            this.grid.OwnerDrawCell += new C1.Win.C1FlexGrid.OwnerDrawCellEventHandler(this.Grid_OwnerDrawCell);
            this.grid.GetCellErrorInfo += new C1.Win.C1FlexGrid.GetErrorInfoEventHandler(this.Grid_GetCellErrorInfo);
            this.grid.SizeChanged += Grid_SizeChanged;
            this.grid.DoubleClick += Grid_DoubleClick;
            // 
            // ReportListViewControl
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.grid);
            this.Name = "ReportListViewControl";
            this.Size = new System.Drawing.Size(428, 244);
            ((System.ComponentModel.ISupportInitialize)(this.grid)).EndInit();
            this.ResumeLayout(false);

        }
    }
}
