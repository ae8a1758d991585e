/*
 * Holds the changeable per-report settings of one column of a ReportTable. The settings are seeded
 * from a ReportColumn design in the constructor and can later be copied from another column via
 * Assign. Visible, CutText and the index-cached marker share one byte of flags. Index looks up the
 * column's position in the owning table's Columns on first read and caches it until ResetIndex
 * clears the flag. After columns are inserted, removed or reordered, ResetIndex has to be called
 * on the affected columns, or Index keeps returning the old position.
 */
using System;
using Vallalia.Rechnungswesen.Design;


namespace Vallalia.Rechnungswesen.Data
{
  /// <summary>
  /// alias Spalten-Design.
  /// hier stehen alle Einstellungen die veränderbar sind in einer Auswertung
  /// NachträglegeÄnderungen an der Index-Eigenschaft ist fataler FEHLER, da für eine interne Berechnung verwendet!
  /// </summary>
  [Serializable]
  public class ReportTableColumn
  {
    /// <summary>
    /// Each member is a separate bit, so a setting is set with |= and cleared with &amp;= ~ without
    /// touching the others; None is used to test that a bit is absent.
    /// </summary>
    [Serializable, Flags]
    private enum RepColBooleanProperties : byte
    {
      None = 0,
      Visible = 1 << 0,
      CutText = 1 << 1,
      IsDefinedIndex = 1 << 2,
    }

    private ReportTableColumn.RepColBooleanProperties booleanProperty;
#pragma warning disable 169
#pragma warning disable 649
    /// <summary>
    /// Cached position in table.Columns, valid only while IsDefinedIndex is set, which is why it is
    /// handled only through Index and ResetIndex.
    /// </summary>
    [Obsolete("Nicht direkt verwenden, über Eigenschaft gehen")]
    private int index;

    private readonly ReportTable table;
    private readonly ReportColumn reportColumn;
    private uint width;
    private ReportAlignmentVert alignmentVert;
    private ReportAlignmentHorz alignmentHorz;
    private ReportExpands expandWidth;

    /// <summary>
    /// Both arguments are required. Visibility is the inverse of the design's Hidden flag, and
    /// CutText, horizontal alignment and expand mode are copied as starting values. Width starts at
    /// 0 and vertical alignment at Top, the zero value of its enum.
    /// </summary>
    internal ReportTableColumn(ReportTable table, ReportColumn reportColumn)
    {
      if (table == null)
        throw new ArgumentNullException(nameof (table));
      if (reportColumn == null)
        throw new ArgumentNullException(nameof (reportColumn));
      this.table = table;
      this.reportColumn = reportColumn;
      this.Visible = !reportColumn.Hidden;
      this.CutText = reportColumn.CutText;
      this.alignmentHorz = reportColumn.AlignmentHorz;
      this.expandWidth = reportColumn.ExpandWidth;
    }

    /// <summary>Ermittelt den Spaltenindex.</summary>
    public int Index
    {
      get
      {
        // On the first read, or the first read after ResetIndex, the position is searched with
        // IndexOf and cached together with the flag, so later reads skip the search.
        if ((this.booleanProperty & ReportTableColumn.RepColBooleanProperties.IsDefinedIndex) == ReportTableColumn.RepColBooleanProperties.None)
        {
          this.index = this.table.Columns.IndexOf(this);
          this.booleanProperty |= ReportTableColumn.RepColBooleanProperties.IsDefinedIndex;
        }
        return this.index;
      }
    }

    /// <summary>Ein Verweis auf die Tabelle die diese Spalte verwendet.</summary>
    public ReportTable Table => this.table;

    /// <summary>Ein Verweis auf den Referenztyp Spaltendesign.</summary>
    public ReportColumn ReportColumn => this.reportColumn;

    /// <summary>Die Breite der Spalte.</summary>
    public uint Width
    {
      get
      {
        return this.width;
      }
      set
      {
        this.width = value;
      }
    }

    /// <summary>
    /// Sichtbar?
    /// </summary>
    public bool Visible
    {
      get
      {
        return (this.booleanProperty & ReportTableColumn.RepColBooleanProperties.Visible) != 0;
      }
      set
      {
        if (value)
          this.booleanProperty |= ReportTableColumn.RepColBooleanProperties.Visible;
        else
          this.booleanProperty &= ~ReportTableColumn.RepColBooleanProperties.Visible;
      }
    }

    /// <summary>
    /// Inhalt trunkieren bei Breitenanpassungen?
    /// </summary>
    public bool CutText
    {
      get
      {
        return (this.booleanProperty & ReportTableColumn.RepColBooleanProperties.CutText) != 0;
      }
      set
      {
        if (value)
          this.booleanProperty |= ReportTableColumn.RepColBooleanProperties.CutText;
        else
          this.booleanProperty &= ~ReportTableColumn.RepColBooleanProperties.CutText;
      }
    }

    /// <summary>
    /// Horizontale Ausrichtung der Spalte.
    /// </summary>
    public ReportAlignmentHorz AlignmentHorz
    {
      get
      {
        return this.alignmentHorz;
      }
      set
      {
        this.alignmentHorz = value;
      }
    }

    /// <summary>
    /// Vertikale Ausrichtung der Spalte.
    /// </summary>
    public ReportAlignmentVert AlignmentVert
    {
      get
      {
        return this.alignmentVert;
      }
      set
      {
        this.alignmentVert = value;
      }
    }

    /// <summary>
    /// Erweitert die Breite der Spalte.
    /// </summary>
    public ReportExpands ExpandWidth
    {
      get
      {
        return this.expandWidth;
      }
      set
      {
        this.expandWidth = value;
      }
    }

    /// <summary>
    /// Clearing the flag is what forces a new lookup; the zeroed field is not read again until
    /// Index has recomputed it.
    /// </summary>
    internal void ResetIndex()
    {
      this.index = 0;
      this.booleanProperty &= ~ReportTableColumn.RepColBooleanProperties.IsDefinedIndex;
    }

    /// <summary>
    /// Copies all six layout settings but keeps this column's table, design column and cached
    /// index, so the target keeps its own position and design link.
    /// </summary>
    internal void Assign(ReportTableColumn column)
    {
      if (column == null)
        throw new ArgumentNullException(nameof (column));
      this.alignmentHorz = column.alignmentHorz;
      this.alignmentVert = column.alignmentVert;
      this.Visible = column.Visible;
      this.CutText = column.CutText;
      this.width = column.width;
      this.expandWidth = column.expandWidth;
    }
  }
}
