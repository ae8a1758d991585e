/*
 * Shows the reports filed under one or more archive markers in a one-column tree grid and keeps a
 * settings object per report in step with an optional settings group. LoadAndDisplay loads and
 * sorts the reports, builds one row per report, puts the earlier selection back, applies the
 * group's stored settings and mirrors every row's settings into a binding list. Edits in the grid
 * and changes in that list run AdjustValues, which writes each report's current settings back into
 * the group. Two flags stop the handlers from running again while the control is itself rebuilding
 * rows or applying group settings.
 */
using C1.Win.C1FlexGrid;
using Vallalia.Common.Controls;
using Vallalia.ComponentModel;
using Vallalia.Data;
using Vallalia.Data.Rechnungswesen.Repositories;
using Vallalia.Rechnungswesen.Design;
using DrariRia;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace Vallalia.Rechnungswesen
{

  /// <summary>
  /// Liste von Auswertungen für eine Mandant.
  /// Zusammmengesetzt aus:
  /// 1. Grundliste
  /// 2. Einstellungen für jeden Bericht
  /// 3. Einstellungen für die Berichte eines Wirtschaftsjahres bzw Mandanten
  /// </summary>
  public class FileReportListViewControl : UserControl
  {
    /// <summary>
    /// Looked up by name in the constructor, so the column defined in InitializeComponent must keep
    /// the name "Bezeichnung".
    /// </summary>
    readonly C1.Win.C1FlexGrid.Column colBezeichnung;
    ReportSettingsGroup settingsGroup;
    /// <summary>
    /// Holds the settings of every report row, in row order; LoadAndDisplay refills it with list
    /// events switched off.
    /// </summary>
    readonly BindingListView<ReportFileSettings> settingsList;
    /// <summary>
    /// True while rows are being rebuilt; the grid handlers then do nothing, so SelectionChanged is
    /// raised once at the end.
    /// </summary>
    bool displayingList;
    bool adjustingGroupSettings; // Adjusting group settings
    private IContainer components = null;
    private ProfessionalFlexGrid grid;


    public FileReportListViewControl()
    {
      // Must run first: the grid and its columns are only created here, and the column lookup
      // below depends on them.
      InitializeComponent();

      // Binding list
      settingsList = new BindingListView<ReportFileSettings>();
      // Any change reported by this list pushes the current settings into the group through
      // AdjustValues.
      settingsList.ListChanged += SettingsList_ListChanged;

      // Columns
      colBezeichnung = grid.Cols["Bezeichnung"];
    }

    /// <summary>
    /// Einzelner Bericht
    /// </summary>
    sealed class SelectableReport
    {
      Wirtschaftsjahr wirtschaftsjahr;
      ReportArgumentsAfaESt estArgs;

      /// <summary>
      /// The year and extra arguments are kept so IsChangedToTheOriginal can build a default
      /// settings object of the same kind.
      /// </summary>
      internal SelectableReport(ReportFileSimple report, ReportFileSettings reportSettings, Wirtschaftsjahr wirtschaftsjahr, ReportArgumentsAfaESt estArgs)
      {
        Report = report ?? throw new System.ArgumentNullException(nameof(report));
        ReportSettings = reportSettings ?? throw new System.ArgumentNullException(nameof(reportSettings));
        this.wirtschaftsjahr = wirtschaftsjahr;
        this.estArgs = estArgs;
      }


      public ReportFileSimple Report { get; }

      public ReportFileSettings ReportSettings { get; }

      public string Bezeichnung
      {
        get { return Report.Bezeichnung; }
      }

      /// <summary>
      /// Prüft auf der Original (standardmässige) Einstellungen übereinstimmen.
      /// </summary>
      public bool IsChangedToTheOriginal()
      {
        // Both sides are compared as serialized base-settings strings. The default side is a fresh
        // object for the same year, allowed types and arguments, parsed from an empty string.
        string current = ReportSettings.CreateBaseSettings();
        ReportFileSettings original = new ReportFileSettings(wirtschaftsjahr, Report.AllowedTypes, estArgs);
        original.ParseBaseSettings(string.Empty);
        string onfile = original.CreateBaseSettings();
        return current != onfile;
      }
    }


    /// <summary>
    /// Gibt die ausgewählte Berichtzeile zurück.
    /// </summary>
    [Browsable(false)]
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    SelectableReport SelectedDisplay
    {
      get
      {
        // A negative row index means nothing is selected.
        if (grid.Row < 0) { return null; }
        // The fixed header row carries no SelectableReport, so selecting it also yields null.
        return grid.Rows[grid.Row].UserData as SelectableReport;
      }
    }

    /// <summary>
    /// Gibt der ausgewählte Ablageordner zurück.
    /// </summary>
    [Browsable(false)]
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    public ReportFileSimple SelectedReport
    {
      get { return SelectedDisplay?.Report; }
    }

    /// <summary>
    /// Gibt die Einstellungen der ausgewählten Auswertung zurück.
    /// </summary>
    [Browsable(false)]
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    public ReportFileSettings SelectedReportSettings
    {
      get { return SelectedDisplay?.ReportSettings; }
    }

    /// <summary>
    /// Gibt alle Berichte der Liste zurück.
    /// </summary>
    [Browsable(false)]
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    ReadOnlyCollection<(ReportFileSimple Report, ReportFileSettings ReportSettings)> AllReports
    {
      get
      {
        // Builds a new snapshot on each call, so changes to the grid made later do not show up in
        // a list already returned.
        List<(ReportFileSimple Report, ReportFileSettings ReportSettings)> ret = new List<(ReportFileSimple Report, ReportFileSettings ReportSettings)>();
        foreach (Row r in grid.Rows)
        {
          if (r.UserData is SelectableReport sr)
          {
            ret.Add((sr.Report, sr.ReportSettings));
          }
        }
        return ret.AsReadOnly();
      }
    }

    /// <summary>
    /// Gruppenrichtlinie für die Auswertung
    /// </summary>
    [Browsable(false)]
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    public ReportSettingsGroup SettingsGroup
    {
      get { return settingsGroup; }
      set
      {
        // Group settings are only applied again when a different group object is assigned.
        if (settingsGroup != value)
        {
          settingsGroup = value;
          AdjustGroupSettings();
        }
      }
    }

    /// <summary>
    /// Listet die Auswertungen die unter den Ablageordner hinterlegt sind
    /// </summary>
    /// <param name="archive">Ablageordner(s) ohne Doppelten</param>
    /// <param name="mandant">Mandant</param>
    public void LoadAndDisplay(IEnumerable<ArchivKennzeichnen> archive, Mandant mandant, Wirtschaftsjahr wirtschaftsjahr, ReportArgumentsAfaESt estArgs)
    {
      #region Argumentenprüfung

      if (archive == null) { throw new ArgumentNullException(nameof(archive)); }
      if (mandant == null) { throw new ArgumentNullException(nameof(mandant)); }

      #endregion

      List<ArchivKennzeichnen> archToLoad = new List<ArchivKennzeichnen>();
      foreach (ArchivKennzeichnen arch in archive)
      {
        // Drops None markers and duplicates, so each archive is loaded only once. For example, [A,
        // None, A, B] gives [A, B].
        if (arch != ArchivKennzeichnen.None && !archToLoad.Contains(arch))
        {
          archToLoad.Add(arch);
        }
      }

      // Count check...
      if (archToLoad.Count == 0)
      {
        // With no archive left, the grid is cut back to its header row and the settings list is
        // emptied without events. SelectionChanged is still raised so listeners see that nothing
        // is selected.
        displayingList = true;
        grid.Rows.Count = grid.Rows.Fixed;
        displayingList = false;
        settingsList.RaiseListChangedEvents = false;
        settingsList.Clear();
        settingsList.RaiseListChangedEvents = true;
        OnSelectionChanged(EventArgs.Empty);
        return;
      }

      // Liste
      List<ReportFileSimple> display = new List<ReportFileSimple>();
      using (IAuswertungRepository repo = DataFactoryRegistrar.ResolveRepository<IAuswertungRepository>(null))
      {
        foreach (ArchivKennzeichnen arch in archToLoad)
        {
          // Reports from all archives are gathered first, then sorted ordinally by Bezeichnung, so
          // uppercase names sort before lowercase ones.
          display.AddRange(repo.LoadReportFilesSimple(arch).Values);
        }
      }
      // Sortieren
      display.Sort((x, y) => { return string.CompareOrdinal(x.Bezeichnung, y.Bezeichnung); });

      // The Id is remembered because every row is recreated; -1 means there is nothing to restore.
      long selectedId = SelectedReport?.Id ?? -1;

      // UI
      displayingList = true;
      grid.Redraw = false;
      try
      {
        grid.Rows.Count = grid.Rows.Fixed;
        // Clears the selection before the rows go away; the flag set above keeps this from raising
        // SelectionChanged.
        grid.Select(-1, grid.Col);
        foreach (ReportFileSimple r in display)
        {
          // Every report gets a fresh settings object. The row is added only if those settings
          // allow at least one value-origin type, so some reports are never listed.
          SelectableReport item = new SelectableReport(r, new ReportFileSettings(wirtschaftsjahr, r.AllowedTypes, estArgs), wirtschaftsjahr, estArgs);

          // Hier wird geprüft, ob Auswertung aufgelistet werden darf:
          // - kein Typ vorhanden
          if (item.ReportSettings.WertHerkunftAllowedTypes.Length > 0)
          {
            Row nr = grid.Rows.Add();
            nr.IsNode = true;
            nr.Node.Level = 0;
            nr.UserData = item;
            nr[colBezeichnung.Index] = r.Bezeichnung;
          }

        }

      }
      finally
      {
        grid.Redraw = true;

        // Auswahl wieder richtig machen
        if (selectedId > -1)
        {
          // Finds the row whose report has the remembered Id. If that report was filtered out or
          // no longer exists, nothing is selected.
          foreach (Row r in grid.Rows)
          {
            if (r.UserData is SelectableReport sr && sr.Report.Id == selectedId)
            {
              grid.Row = r.Index;
              if (r.IsNode)
              {
                r.Node.EnsureVisible();
              }
              break;
            }
          }
        }
        displayingList = false;
        // Runs only after the flag is cleared. Group settings are applied to the new rows first,
        // then the results are written back into the group.
        AdjustGroupSettings();
        AdjustValues();

        // Change settingsList
        settingsList.RaiseListChangedEvents = false;
        // The list is rebuilt from the grid rows, so it holds exactly the listed reports' settings
        // and raises no ListChanged while filling.
        settingsList.Clear();
        foreach (Row r in grid.Rows)
        {
          if (r.UserData is SelectableReport sr)
          {
            settingsList.Add(sr.ReportSettings);
          }
        }
        settingsList.RaiseListChangedEvents = true;
      }

      // Get event....
      OnSelectionChanged(EventArgs.Empty);
    }

    /// <summary>
    /// Prüft, ob noch Auswertungszeilen auf der Grid vorhanden ist
    /// </summary>
    public bool ReportsVisible()
    {
      foreach (Row r in grid.Rows)
      {
        // Rows below Rows.Fixed are header rows and do not count.
        if (r.Index >= grid.Rows.Fixed && r.Visible)
        {
          return true;
        }
      }
      return false;
    }

    /// <summary>
    /// Alle Auswertungen sichtbar machen.
    /// </summary>
    /// <param name="onlyChangedSettings">Nur die geänderte Einstellungen aufzeigen</param>
    public void ReportsVisibility(bool onlyChangedSettings)
    {
      // Keeps the caller's redraw state, so calling this while redraw is already off does not
      // switch it back on.
      bool oldval = grid.Redraw;
      if (grid.Redraw) { grid.Redraw = false; }
      try
      {
        foreach (Row r in grid.Rows)
        {
          if (r.Index >= grid.Rows.Fixed)
          {
            r.Visible = IsRowViewable(r, onlyChangedSettings);
          }
        }
      }
      finally
      {
        if (grid.Redraw != oldval) { grid.Redraw = oldval; }
      }
    }

    /// <summary>
    /// Prüft, ob die Auswertungszeile im Grid sichtbar ist
    /// </summary>
    /// <param name="r">Grid-Zeile</param>
    /// <param name="onlyChangedSettings">Nur die geänderten Einstellungen vorhanden ist</param>
    bool IsRowViewable(Row r, bool onlyChangedSettings)
    {
      // If the flag is off, every row is shown. If it is on, only rows whose settings differ from
      // the defaults are shown; header rows never are.
      if (onlyChangedSettings == false) { return true; }
      if (r.UserData is SelectableReport sr)
      {
        if (onlyChangedSettings && sr.IsChangedToTheOriginal())
        {
          return true;
        }
        return false;
      }
      return false;
    }

    void SettingsList_ListChanged(object sender, ListChangedEventArgs e)
    {
      // We don't react to the own adjusting group settings...
      if (adjustingGroupSettings) { return; }

      AdjustValues();
    }

    /// <summary>
    /// Ereignis wenn eine Auswertung ausgewählt/abgewählt wird
    /// </summary>
    [Description("Das Ereignis wird eine Auswertung ausgewählt/abgewählt wurde")]
    public event EventHandler SelectionChanged;

    /// <summary>
    /// Löst das Ereignis
    /// <see cref="SelectionChanged"/> aus.
    /// </summary>
    /// <param name="e"><see cref="EventArgs"/>, welche die
    /// Parameter des Ereignis enthält.</param>
    protected virtual void OnSelectionChanged(EventArgs e)
    {
      if (SelectionChanged != null)
      {
        SelectionChanged(this, e);
      }
    }

    /// <summary>
    /// Übernimmt die Einstellungen der Gruppenrichtlinie für alle Berichte.
    /// </summary>
    void AdjustGroupSettings()
    {
      // We don't react to the own adjusting group settings...
      if (adjustingGroupSettings) { return; }

      // Without a group there is nothing to apply. Reports that have no entry in the group keep
      // their current settings.
      if (settingsGroup == null) { return; }
      adjustingGroupSettings = true;
      foreach ((ReportFileSimple Report, ReportFileSettings ReportSettings) in AllReports)
      {
        ReportSettingsGroupItem item = settingsGroup.FindItem(Report, ReportSettings);
        if (item != null)
        {
          // Overwrites the report's settings with the base settings stored in the group.
          ReportSettings.ParseBaseSettings(item.BaseSettings);
        }
      }
      adjustingGroupSettings = false;
      // Writes the parsed settings back and updates each entry's changed flag; this also creates
      // entries for reports the group lacked.
      AdjustValues();
    }

    /// <summary>
    /// Einstellungen auf Datenrichtlinien übergeben
    /// </summary>
    void AdjustValues()
    {
      // We iterate through all rows
      foreach (Row r in grid.Rows)
      {
        // If we find the correct row...
        if (r.UserData is SelectableReport sr && settingsGroup != null)
        {
          // we try to find the entry from the policy
          ReportSettingsGroupItem item = settingsGroup.FindItem(sr.Report, sr.ReportSettings);

          // if there is no entry yet...
          if (item == null)
          {
            // A new entry is created from the report and its current settings; only the changed
            // flag is set on it here.
            item = settingsGroup.CreateItem(sr.Report, sr.ReportSettings);
            item.IsChangedToTheOriginal = sr.IsChangedToTheOriginal();
          }
          else
          {
            // Existing entries take over the settings as serialized now, so edits made in the grid
            // reach the group.
            item.BaseSettings = sr.ReportSettings.CreateBaseSettings();
            item.IsChangedToTheOriginal = sr.IsChangedToTheOriginal();
          }
        }

      }
    }

    private void Grid_AfterEdit(object sender, RowColEventArgs e)
    {
      if (displayingList)
      {
        return;
      }

      // Syncs the group after each cell edit, except while rows are being rebuilt.
      AdjustValues();
    }

    private void Grid_AfterSelChange(object sender, RangeEventArgs e)
    {
      if (displayingList)
      {
        return;
      }

      OnSelectionChanged(EventArgs.Empty);
    }

    private void Grid_DoubleClick(object sender, EventArgs e)
    {
      // Passes the grid's double-click on as the control's own DoubleClick event.
      OnDoubleClick(EventArgs.Empty);
    }

    protected override void Dispose(bool disposing)
    {
      if (disposing)
      {
        // Drops the group reference so the disposed control no longer holds on to it.
        settingsGroup = null;
      }
      if (disposing && (components != null))
      {
        components.Dispose();
      }
      base.Dispose(disposing);
    }

    /// <summary>
    /// Defines one fixed header row and a single non-editable column "Bezeichnung" that also serves
    /// as the tree column. Selection works by whole rows, and the three grid events are wired to
    /// the handlers above.
    /// </summary>
    private void InitializeComponent()
    {
      ComponentResourceManager resources = new ComponentResourceManager(typeof(FileReportListViewControl));
      grid = new ProfessionalFlexGrid();
      ((ISupportInitialize)grid).BeginInit();
      SuspendLayout();
      // 
      // grid
      // 
      grid.AllowDragging = AllowDraggingEnum.None;
      grid.AllowMerging = AllowMergingEnum.Nodes;
      grid.AllowResizing = AllowResizingEnum.None;
      grid.AllowSorting = AllowSortingEnum.None;
      grid.AutoGenerateColumns = false;
      grid.AutoResize = false;
      grid.ColumnInfo = "1,0,0,0,0,85,Columns:0{Name:\"Bezeichnung\";Caption:\"Bezeichnung\";AllowEditing:False;}\t";
      grid.Dock = DockStyle.Fill;
      grid.DrawMode = DrawModeEnum.OwnerDraw;
      grid.ExtendLastCol = true;
      grid.KeyActionEnter = KeyActionEnum.None;
      grid.Location = new Point(0, 0);
      grid.Name = "grid";
      grid.ReselectWithRightMouse = true;
      grid.Rows.Count = 1;
      grid.Rows.DefaultSize = 17;
      grid.Rows.MinSize = 20;
      grid.SelectionMode = SelectionModeEnum.Row;
      grid.ShowButtons = ShowButtonsEnum.Always;
      grid.Size = new Size(537, 345);
      grid.StyleInfo = resources.GetString("grid.StyleInfo");
      grid.TabIndex = 2;
      grid.Tree.Column = 0;
      grid.AfterSelChange += new RangeEventHandler(Grid_AfterSelChange);
      grid.AfterEdit += new RowColEventHandler(Grid_AfterEdit);
      grid.DoubleClick += new EventHandler(Grid_DoubleClick);
      // 
      // FileReportListViewControl
      // 
      AutoScaleDimensions = new SizeF(6F, 13F);
      AutoScaleMode = AutoScaleMode.Font;
      Controls.Add(grid);
      Name = "FileReportListViewControl";
      Size = new Size(537, 345);
      ((ISupportInitialize)grid).EndInit();
      ResumeLayout(false);
    }
  }
}
