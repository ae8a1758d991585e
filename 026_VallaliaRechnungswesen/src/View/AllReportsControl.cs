/*
 * Hosts five report controls, each on its own page of a tab control without tabs, plus an empty
 * page, and shows the page that matches the current report type. Settings such as hotline mode,
 * preview date and the dialog callback are copied to all five children, and their getters read
 * back the Fibu child. Assigning a report or settings through the loader interface gives the
 * object only to the child whose type matches and selects that child's page. Loading is lazy: the
 * children load once per type and are only loaded again after the company and fiscal year are set
 * again through LoadAndDisplay or Display.
 */
namespace Vallalia.Rechnungswesen.View
{
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Windows.Forms;
    using C1.Win.C1FlexGrid;
    using Vallalia.Rechnungswesen.Design;
    using DrariRia;

    public partial class AllReportsControl : System.Windows.Forms.UserControl, DynamicLoaderReportControl.IDynamicControlLoader
    {
      /// <summary>
      /// Company and fiscal year passed to every child's LoadAndDisplay; stored by LoadAndDisplay
      /// and Display and reused by later lazy loads.
      /// </summary>
      private Mandant mandant;
      private Wirtschaftsjahr wirtschaftsjahr;
      /// <summary>
      /// Report types whose child has been loaded since the last LoadAndDisplay or Display; a type
      /// in this set is shown again without reloading.
      /// </summary>
      private readonly HashSet<ReportTypes> loadedAndDisplayedTypes;

      public AllReportsControl()
        : base()
      {
        this.InitializeComponent();
        this.loadedAndDisplayedTypes = new HashSet<ReportTypes>();
        // Copies this control's colors to every page, including the empty one; the color overrides
        // below keep them matched after later changes.
        foreach (TabPage tbpPage in this.tabControl.TabPages)
        {
          tbpPage.ForeColor = this.ForeColor;
          tbpPage.BackColor = this.BackColor;
        }
      }

      /// <summary>
      /// Height of the selected child plus 100, set by DisplayPage; for example a child reporting
      /// 300 gives 400. A type with no page leaves the last value unchanged.
      /// </summary>
      public int HeightSpecial { get; private set; }

      #region Properties

      /// <summary>
      /// Hidden from the designer's property grid and left out of designer-generated code, like the
      /// other forwarding properties here.
      /// </summary>
      [Browsable(false)]
      [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
      public bool VisibleHeaderFooterBil
      {
        // Only the balance-sheet child has this setting, so nothing is forwarded to the other
        // four.
        get { return this.bilanzReportControl.VisibleHeaderFooterBil; }
        set { this.bilanzReportControl.VisibleHeaderFooterBil = value; }
      }

      [Browsable(false)]
      [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
      public bool Hotlinemodus
      {
        // Reads only the Fibu child; this matches the other four as long as the value is set
        // through this property, which writes all five.
        get { return this.fibuReportControl.Hotlinemodus; }
        set
        {
          this.fibuReportControl.Hotlinemodus = value;
          this.bilanzReportControl.Hotlinemodus = value;
          this.afaReportControl.Hotlinemodus = value;
          this.stammReportControl.Hotlinemodus = value;
          this.solmerexReportControl.Hotlinemodus = value;
        }
      }

      [Browsable(false)]
      [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
      public bool VisibleBaseSettings
      {
        get { return this.fibuReportControl.VisibleBaseSettings; }
        set
        {
          this.fibuReportControl.VisibleBaseSettings = value;
          this.bilanzReportControl.VisibleBaseSettings = value;
          this.afaReportControl.VisibleBaseSettings = value;
          this.stammReportControl.VisibleBaseSettings = value;
          this.solmerexReportControl.VisibleBaseSettings = value;
        }
      }

      [Browsable(false)]
      [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
      public bool VisibleExtendedSettings
      {
        get { return this.fibuReportControl.VisibleExtendedSettings; }
        set
        {
          this.fibuReportControl.VisibleExtendedSettings = value;
          this.bilanzReportControl.VisibleExtendedSettings = value;
          this.afaReportControl.VisibleExtendedSettings = value;
          this.stammReportControl.VisibleExtendedSettings = value;
          this.solmerexReportControl.VisibleExtendedSettings = value;
        }
      }

      [Browsable(false)]
      [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
      public bool IsActiveAtRuntimeViewType
      {
        get { return this.fibuReportControl.IsActiveAtRuntimeViewType; }
        set
        {
          this.fibuReportControl.IsActiveAtRuntimeViewType = value;
          this.bilanzReportControl.IsActiveAtRuntimeViewType = value;
          this.afaReportControl.IsActiveAtRuntimeViewType = value;
          this.stammReportControl.IsActiveAtRuntimeViewType = value;
          this.solmerexReportControl.IsActiveAtRuntimeViewType = value;
        }
      }

      [Browsable(false)]
      [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
      public DateTime PreviewStichtag
      {
        get { return this.fibuReportControl.PreviewStichtag; }
        set
        {
          this.fibuReportControl.PreviewStichtag = value;
          this.bilanzReportControl.PreviewStichtag = value;
          this.afaReportControl.PreviewStichtag = value;
          this.stammReportControl.PreviewStichtag = value;
          this.solmerexReportControl.PreviewStichtag = value;
        }
      }

      [Browsable(false)]
      [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
      public ReportDokumentNameControl.CheckShowDialogDokumentNameCallback DokNameInvokeCheckShowDialog
      {
        get { return this.fibuReportControl.DokNameInvokeCheckShowDialog; }
        set
        {
          this.fibuReportControl.DokNameInvokeCheckShowDialog = value;
          this.bilanzReportControl.DokNameInvokeCheckShowDialog = value;
          this.afaReportControl.DokNameInvokeCheckShowDialog = value;
          this.stammReportControl.DokNameInvokeCheckShowDialog = value;
          this.solmerexReportControl.DokNameInvokeCheckShowDialog = value;
        }
      }

      [Browsable(false)]
      [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
      ReportBaseEx DynamicLoaderReportControl.IDynamicControlLoader.Report
      {
        // Returns the first non-null report in the order Fibu, Bilanz, AfA, Stamm, Kostenstellen;
        // after the setter at most one child holds a report, so this is normally that one, or
        // null.
        get { return this.fibuReportControl.Report ?? this.bilanzReportControl.Report ?? this.afaReportControl.Report ?? this.stammReportControl.Report ?? (ReportBaseEx)this.solmerexReportControl.Report; }
        set
        {
          // Each child gets the value only if it has that child's report class; the others are set
          // to null, so only one child keeps a report.
          this.fibuReportControl.Report = value as ReportFibu;
          this.bilanzReportControl.Report = value as ReportBilanz;
          this.afaReportControl.Report = value as ReportAfA;
          this.stammReportControl.Report = value as ReportStamm;
          this.solmerexReportControl.Report = value as ReportSolmerex;
          // A null report gives type 0, which loads nothing and selects the empty page.
          this.CheckLoadAndDisplay(value?.Type ?? 0);
        }
      }

      [Browsable(false)]
      [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
      ReportSettingsBase DynamicLoaderReportControl.IDynamicControlLoader.ReportSettings
      {
        // Same first-non-null order as the Report getter.
        get { return this.fibuReportControl.ReportSettings ?? this.bilanzReportControl.ReportSettings ?? this.afaReportControl.ReportSettings ?? this.stammReportControl.ReportSettings ?? (ReportSettingsBase)this.solmerexReportControl.ReportSettings; }
        set
        {
          this.fibuReportControl.ReportSettings = value as ReportSettingsFibu;
          this.bilanzReportControl.ReportSettings = value as ReportSettingsBilanz;
          this.afaReportControl.ReportSettings = value as ReportSettingsAfA;
          this.stammReportControl.ReportSettings = value as ReportSettingsStamm;
          this.solmerexReportControl.ReportSettings = value as ReportSettingsSolmerex;
          // Settings alone can trigger the lazy load and page switch, just as a report can.
          this.CheckLoadAndDisplay(value?.Type ?? 0);
        }
      }

      #endregion Properties

      /// <summary>
      /// Starts a new load cycle: clearing the set forces the current report's child to load again
      /// with the new company and fiscal year.
      /// </summary>
      void DynamicLoaderReportControl.IDynamicControlLoader.LoadAndDisplay(Mandant mandant, Wirtschaftsjahr wirtschaftsjahr)
      {
        this.mandant = mandant;
        this.wirtschaftsjahr = wirtschaftsjahr;
        this.loadedAndDisplayedTypes.Clear();
        // Uses the type of the report already assigned; without one the type is 0 and the empty
        // page is shown.
        this.CheckLoadAndDisplay(((DynamicLoaderReportControl.IDynamicControlLoader)this).Report?.Type ?? 0);
      }

      private void CheckLoadAndDisplay(ReportTypes type)
      {
        // Type 0 skips loading but still reaches DisplayPage, which selects the empty page.
        if (type != 0 && !this.loadedAndDisplayedTypes.Contains(type))
        {
          // The type is marked before its child loads, so if that load throws, later calls with
          // the same type only switch pages. A non-zero type without a case below is marked too
          // and ends on the empty page.
          this.loadedAndDisplayedTypes.Add(type);
          switch (type)
          {
            case ReportTypes.Fibu:
              this.fibuReportControl.LoadAndDisplay(this.mandant, this.wirtschaftsjahr);
              break;

            case ReportTypes.Bilanz:
              this.bilanzReportControl.LoadAndDisplay(this.mandant, this.wirtschaftsjahr);
              break;

            case ReportTypes.AfA:
              this.afaReportControl.LoadAndDisplay(this.mandant, this.wirtschaftsjahr);
              break;

            case ReportTypes.Stamm:
              this.stammReportControl.LoadAndDisplay(this.mandant, this.wirtschaftsjahr);
              break;

            case ReportTypes.Kostenstellen:
              this.solmerexReportControl.LoadAndDisplay(this.mandant, this.wirtschaftsjahr);
              break;
          }
        }

        // Runs on every call, including already loaded types, so that reassigning a report always
        // selects its page and recomputes HeightSpecial.
        this.DisplayPage(type);
      }

      /// <summary>
      /// Selects the empty page and clears each child, but keeps the set of loaded types and the
      /// stored company and fiscal year.
      /// </summary>
      public void Clear()
      {
        this.tabControl.SelectedTab = this.emptyPage;
        this.fibuReportControl.Clear();
        this.bilanzReportControl.Clear();
        this.afaReportControl.Clear();
        this.stammReportControl.Clear();
        this.solmerexReportControl.Clear();
      }

      /// <summary>
      /// The form 078's wrapper (Vallalia.Beratung.Wrapper.Auswertungen.AllReportsControl) calls: shows or hides the
      /// base settings, then displays as below. The pool is not used: the report controls load through the repositories.
      /// </summary>
      public void Display(ManagerPool managerPool, ReportBaseEx report, ReportSettingsBase settings, bool visibleBaseSettings, Mandant mandant, Wirtschaftsjahr wirtschaftsjahr)
      {
        // Set before Display so all children have the flag before the selected one loads.
        this.VisibleBaseSettings = visibleBaseSettings;
        this.Display(report, settings, mandant, wirtschaftsjahr);
      }

      public void Display(ReportBaseEx report, ReportSettingsBase settings, Mandant mandant, Wirtschaftsjahr wirtschaftsjahr)
      {
        // Both arguments are required and must name the same report type before any state is
        // changed.
        if (report == null)
        {
          throw new ArgumentNullException("report");
        }

        if (settings == null)
        {
          throw new ArgumentNullException("settings");
        }

        if (report.Type != settings.Type)
        {
          throw new ArgumentException("Auswertung und Eisntellung passen nicht zusammen");
        }

        // Clears the loaded set so the child loads with the new company and fiscal year. For a
        // Bilanz report, the call marks Bilanz, loads the balance-sheet child and selects its
        // page. The two assignments that follow then give the report and settings to that child;
        // their own CheckLoadAndDisplay calls find Bilanz already marked and only select the page
        // again. The child's load therefore runs before it receives the new report and settings.
        this.mandant = mandant;
        this.wirtschaftsjahr = wirtschaftsjahr;
        this.loadedAndDisplayedTypes.Clear();
        this.CheckLoadAndDisplay(report.Type);
        ((DynamicLoaderReportControl.IDynamicControlLoader)this).Report = report;
        ((DynamicLoaderReportControl.IDynamicControlLoader)this).ReportSettings = settings;
      }

      /// <summary>
      /// Selects the page for the type and takes its child's height plus 100; any other value,
      /// including 0, shows the empty page.
      /// </summary>
      private void DisplayPage(ReportTypes type)
      {
        switch (type)
        {
          case ReportTypes.Fibu:
            this.tabControl.SelectedTab = this.fibuPage;
            this.HeightSpecial = this.fibuReportControl.HeightSpecial + 100;
            break;

          case ReportTypes.Bilanz:
            this.tabControl.SelectedTab = this.bilanzPage;
            this.HeightSpecial = this.bilanzReportControl.HeightSpecial + 100;
            break;

          case ReportTypes.AfA:
            this.tabControl.SelectedTab = this.afaPage;
            this.HeightSpecial = this.afaReportControl.HeightSpecial + 100;
            break;

          case ReportTypes.Stamm:
            this.tabControl.SelectedTab = this.stammPage;
            this.HeightSpecial = this.stammReportControl.HeightSpecial + 100;
            break;

          case ReportTypes.Kostenstellen:
            this.tabControl.SelectedTab = this.solmerexPage;
            this.HeightSpecial = this.solmerexReportControl.HeightSpecial + 100;
            break;

          default:
            this.tabControl.SelectedTab = this.emptyPage;
            break;
        }
      }

      protected override void OnForeColorChanged(EventArgs e)
      {
        // Base runs first so this control's ForeColor is updated before it is copied to every
        // page.
        base.OnForeColorChanged(e);
        foreach (TabPage tbpPage in this.tabControl.TabPages)
        {
          tbpPage.ForeColor = this.ForeColor;
        }
      }

      protected override void OnBackColorChanged(EventArgs e)
      {
        // Base runs first so this control's BackColor is updated before it is copied to every
        // page.
        base.OnBackColorChanged(e);
        foreach (TabPage tbpPage in this.tabControl.TabPages)
        {
          tbpPage.BackColor = this.BackColor;
        }
      }
    }
}
