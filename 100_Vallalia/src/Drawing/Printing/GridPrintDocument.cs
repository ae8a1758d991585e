/*
 * Extends the grid print document with German default headers and an optional footer that lists
 * the grid's active column filters. OnBeginPrint builds that footer and switches the grid's
 * auto-fit off, remembering the original style. OnPrintEnded restores it, so the two overrides
 * share origFitStyle and autoFitStyleChanged and work as a begin/end pair.
 */
using System;
using Infragistics.Win.UltraWinGrid;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Design;
using System.Drawing.Printing;
using System.Text;

namespace Vallalia.Drawing.Printing
{
  [LicenseProvider(typeof(Infragistics.Shared.UltraLicenseProvider))]
  [Designer("Infragistics.Win.UltraWinGrid.Design.UltraGridPrintDocumentDesigner, Infragistics2.Win.v10.1.Design, Version=10.1.20101.1007, Culture=neutral, PublicKeyToken=7dd5c3163f2cd0cb")]
  [ToolboxBitmapAttribute(typeof(GridPrintDocument), "GridPrintDocument.png")]
  [DesignerCategory("Code")]
  public class GridPrintDocument : Infragistics.Win.UltraWinGrid.UltraGridPrintDocument
  {
    private AutoFitStyle origFitStyle;
    /// <summary>
    /// This is set only when OnBeginPrint actually turned auto-fit off, so OnPrintEnded restores
    /// the layout only in that case.
    /// </summary>
    private bool autoFitStyleChanged;
    private bool printFilters;
    /// <summary>
    /// Holds the last filter text written to the footer, so a later print clears the footer only
    /// while it still shows that text and leaves other footer text alone.
    /// </summary>
    private string filterFooterText;

    public GridPrintDocument()
    {
      SetDefaultValues();
    }

    public GridPrintDocument(IContainer container)
      : base(container)
    {
      SetDefaultValues();
    }

    /// <summary>
    /// Both constructors call this method. The values match the DefaultValue attributes, so the
    /// designer treats them as defaults and does not serialize them.
    /// </summary>
    private void SetDefaultValues()
    {
      this.HeaderLeft = "Seite [Page #]";
      this.HeaderRight = "[Date Printed]";
      this.PrintFilters = true;
    }

    [DefaultValue(true)]
    [Category("Behavior")]
    [Description("Gibt an, ob die Filter in der Fußzeile links gedruckt werden sollen.")]
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
    public bool PrintFilters
    {
      get { return printFilters; }
      set { printFilters = value; }
    }

    [Category("Appearance")]
    [Description("Kopfzeile links. Mögliche Kürzel: [Page #], [Date Printed], [User Name] und [Time Printed].")]
    [RefreshProperties(RefreshProperties.All)]
    [DefaultValue("Seite [Page #]")]
    [Editor(typeof(System.ComponentModel.Design.MultilineStringEditor),
      typeof(System.Drawing.Design.UITypeEditor))]
    public string HeaderLeft
    {
      // The value lives in the base Header and not in a field, so changes made directly through
      // Header show up here too.
      get { return this.Header.TextLeft; }
      set { this.Header.TextLeft = value; }
    }
    [Category("Appearance")]
    [Description("Kopfzeile mitte. Mögliche Kürzel: [Page #], [Date Printed], [User Name] und [Time Printed].")]
    [RefreshProperties(RefreshProperties.All)]
    [DefaultValue("")]
    [Editor(typeof(System.ComponentModel.Design.MultilineStringEditor),
      typeof(System.Drawing.Design.UITypeEditor))]
    public string HeaderCenter
    {
      get { return this.Header.TextCenter; }
      set { this.Header.TextCenter = value; }
    }
    [Category("Appearance")]
    [Description("Kopfzeile rechts. Mögliche Kürzel: [Page #], [Date Printed], [User Name] und [Time Printed].")]
    [RefreshProperties(RefreshProperties.All)]
    [DefaultValue("[Date Printed]")]
    [Editor(typeof(System.ComponentModel.Design.MultilineStringEditor),
      typeof(System.Drawing.Design.UITypeEditor))]
    public string HeaderRight
    {
      get { return this.Header.TextRight; }
      set { this.Header.TextRight = value; }
    }
    protected override void OnBeginPrint(PrintEventArgs e)
    {
      // This is reset on every print so that a flag left from an earlier run cannot trigger a
      // restore.
      autoFitStyleChanged = false;
      if (this.Grid != null)
      {
        if (printFilters)
        {
          StringBuilder filters = new StringBuilder();
          foreach (Infragistics.Win.UltraWinGrid.UltraGridBand band in Grid.DisplayLayout.Bands)
          {
            foreach (Infragistics.Win.UltraWinGrid.ColumnFilter colFilter in band.ColumnFilters)
            {
              int n = colFilter.FilterConditions.Count;
              if (n > 0)
              {
                // A column's conditions are joined with its filter operator, so two conditions
                // under And give "A und B". Each column's group ends with "; ".
                string logicalOperator = (colFilter.LogicalOperator == FilterLogicalOperator.And) ? "und" : "oder";
                for (int i = 0; i < n; i++)
                {
                  filters.Append(colFilter.FilterConditions[i].ToString());
                  if (i < n - 1)
                    filters.Append(" " + logicalOperator + " ");
                }
                filters.Append("; ");
              }
            }
          }
          // ToString drops the trailing "; " of the last group, so "A und B; C; " becomes "Filter:
          // A und B; C".
          if (filters.Length > 0)
            Footer.TextLeft = filterFooterText = "Filter: " + filters.ToString(0, filters.Length - 2);
          else if (filterFooterText != null && Footer.TextLeft == filterFooterText)
            Footer.TextLeft = string.Empty;
        }
        // Auto-fit is switched off for the print, and the original style is kept for OnPrintEnded
        // to put back.
        origFitStyle = Grid.DisplayLayout.AutoFitStyle;
        if (origFitStyle != Infragistics.Win.UltraWinGrid.AutoFitStyle.None)
        {
          Grid.DisplayLayout.AutoFitStyle = Infragistics.Win.UltraWinGrid.AutoFitStyle.None;
          autoFitStyleChanged = true;
        }
      }
      base.OnBeginPrint(e);
    }

    protected override void OnPrintEnded()
    {
      // Only the change that OnBeginPrint made is undone here.
      if (autoFitStyleChanged)
        Grid.DisplayLayout.AutoFitStyle = origFitStyle;
      base.OnPrintEnded();
    }
  }
}
