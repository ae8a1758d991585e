/*
 * Holds the changeable per-report settings of one row of a ReportTable. Visible, header status,
 * IgnoreRaster and the index-cached marker are bits in one byte. Index finds the row in the
 * table's Rows on first read and caches it until ResetIndex. Font name and size are not kept in
 * the row; they are read and written through the table's ParentList, and reads fall back to the
 * list's Settings when the row has no value of its own.
 */
using System;

namespace Vallalia.Rechnungswesen.Data
{
  /// <summary>
  /// Reihen-Design.
  /// hier stehen alle Einstellungen die veränderbar sind in einer Auswertung
  /// Nachträgliche Änderungen an der Index-Eigenschaft ist fataler FEHLER, da für eine interne Berechnung verwendet!
  /// </summary>
  [Serializable]
  public class ReportTableRow
  {
    [Serializable, Flags]
    private enum RepRowBooleanProperties : byte
    {
      None = 0,
      IsHeaderCaption = 1 << 0,
      Visible = 1 << 1,
      IgnoreRaster = 1 << 2,
      IsDefinedIndex = 1 << 3,
    }

    private ReportTableRow.RepRowBooleanProperties booleanProperty;
#pragma warning disable 169
#pragma warning disable 649
    [Obsolete("Nicht direkt verwenden, über Eigenschaft gehen")]
    private int index;

    private readonly ReportTable table;

    /// <summary>
    /// Rows start visible, with header and IgnoreRaster cleared.
    /// </summary>
    internal ReportTableRow(ReportTable table)
    {
      if (table == null)
        throw new ArgumentNullException(nameof (table));
      this.table = table;
      this.Visible = true;
    }

    /// <summary>Ermittelt den Zeilenindex.</summary>
    public int Index
    {
      get
      {
        // Same lazy lookup as for columns: IndexOf on table.Rows, cached until ResetIndex clears
        // the flag.
        if ((this.booleanProperty & ReportTableRow.RepRowBooleanProperties.IsDefinedIndex) == ReportTableRow.RepRowBooleanProperties.None)
        {
          this.index = this.table.Rows.IndexOf(this);
          this.booleanProperty |= ReportTableRow.RepRowBooleanProperties.IsDefinedIndex;
        }
        return this.index;
      }
    }

    /// <summary>Ein Verweis auf die Tabelle die diese Zeile verwendet.</summary>
    public ReportTable Table => this.table;

    /// <summary>
    /// True wenn diese Spalte eine Kopfspalte ist.
    /// </summary>
    public bool IsHeaderCaption
    {
      get
      {
        // A row counts as a header only while the flag is set and table.RowHeaders also contains
        // it; if either condition fails, the result is false.
        if ((this.booleanProperty & ReportTableRow.RepRowBooleanProperties.IsHeaderCaption) != ReportTableRow.RepRowBooleanProperties.None)
          return this.table.RowHeaders.Contains(this);
        return false;
      }
      // Sets only the flag; without membership in RowHeaders the getter still reports false.
      internal set
      {
        if (value)
          this.booleanProperty |= ReportTableRow.RepRowBooleanProperties.IsHeaderCaption;
        else
          this.booleanProperty &= ~ReportTableRow.RepRowBooleanProperties.IsHeaderCaption;
      }
    }

    /// <summary>
    /// Sichtbarkeit der Zeile.
    /// </summary>
    public bool Visible
    {
      get
      {
        return (this.booleanProperty & ReportTableRow.RepRowBooleanProperties.Visible) != 0;
      }
      set
      {
        if (value)
          this.booleanProperty |= ReportTableRow.RepRowBooleanProperties.Visible;
        else
          this.booleanProperty &= ~ReportTableRow.RepRowBooleanProperties.Visible;
      }
    }

    /// <summary>
    /// Schriftart der Zeile.
    /// </summary>
    public string FontName
    {
      get
      {
        string fontName;
        // When ParentList reports no row-specific font name, the list-wide default from Settings
        // is returned.
        if (!((ReportTable) this.Table).ParentList.GetFontName(this, out fontName))
          fontName = ((ReportTable) this.Table).ParentList.Settings.FontName;
        return fontName;
      }
      set
      {
        ((ReportTable) this.Table).ParentList.SetFontName(this, value);
      }
    }

    /// <summary>
    /// Schriftgröße der Zeile.
    /// </summary>
    public float FontSize
    {
      get
      {
        float fontSize;
        // Same fallback for the size: the list default applies when GetFontSize returns false.
        if (!((ReportTable) this.Table).ParentList.GetFontSize(this, out fontSize))
          fontSize = ((ReportTable) this.Table).ParentList.Settings.FontSize;
        return fontSize;
      }
      set
      {
        ((ReportTable) this.Table).ParentList.SetFontSize(this, value);
      }
    }

    /// <summary>
    /// Zeile bei der Rasterformatierung ignorieren.
    /// </summary>
    public bool IgnoreRaster
    {
      get
      {
        return (this.booleanProperty & ReportTableRow.RepRowBooleanProperties.IgnoreRaster) != 0;
      }
      set
      {
        if (value)
          this.booleanProperty |= ReportTableRow.RepRowBooleanProperties.IgnoreRaster;
        else
          this.booleanProperty &= ~ReportTableRow.RepRowBooleanProperties.IgnoreRaster;
      }
    }

    /// <summary>
    /// Must be called after rows move, since Index otherwise returns the cached old position.
    /// </summary>
    internal void ResetIndex()
    {
      this.index = 0;
      this.booleanProperty &= ~ReportTableRow.RepRowBooleanProperties.IsDefinedIndex;
    }

    /// <summary>
    /// Copies visibility and the effective font name and size, which may be the list defaults, and
    /// passes them to ParentList for this row. Header status, IgnoreRaster and the cached index
    /// stay unchanged.
    /// </summary>
    internal void Assign(ReportTableRow row)
    {
      if (row == null)
        throw new ArgumentNullException(nameof (row));
      this.Visible = row.Visible;
      this.FontName = row.FontName;
      this.FontSize = row.FontSize;
    }
  }
}
