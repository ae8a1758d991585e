using System;
using System.Collections.Generic;
using System.ComponentModel;
using Vallalia.BusinessObjects.Baustein;
using Vallalia.Data;

namespace Vallalia.Kanzlei.Laufzettel
{
  /// <summary>
  /// Eine Laufzettel-Tabelle. Sie enthält neben
  /// der Maskendefinition auch die LaufzettelId zu der sie gehört.
  /// </summary>
  [Serializable]
  public class LaufzettelTable : Table<LaufzettelRow, LaufzettelColumn, LaufzettelCell>, ILaufzettelTable
  {
    private LaufzettelTableBase laufzettel = null;

    /// <summary>
    /// Every table starts with its own LaufzettelTableBase that points back to it, so Laufzettel is
    /// never null after construction.
    /// </summary>
    public LaufzettelTable() : base()
    {
      laufzettel = new LaufzettelTableBase();
      laufzettel.Tabelle = this;
    }

    #region ILaufzettelTable Members

    long ILaufzettelTable.TableId
    {
      get { return Id; }
    }

    /// <summary>
    /// Die ID des Laufzettels, zu dem diese Tabelle gehört.
    /// </summary>
    [Browsable(false)]
    public long LaufzettelId
    {
      get { return laufzettel.Id; }
    }


    /// <summary>
    /// Der Laufzettel
    /// </summary>
    public LaufzettelTableBase Laufzettel
    {
      get { return laufzettel; }
      // The back-reference is reset so the assigned Laufzettel always points to this table.
      internal set
      {
        laufzettel = value;
        laufzettel.Tabelle = this;
      }
    }
    #endregion

    /// <summary>
    /// Gibt an, ob das Objekt geändert ist und gespeichert werden muss.
    /// Diese Eigenschaft wird überschrieben, weil die Zeilen und Zellen für die
    /// Tabelle auf geänderte Gruppenzuordnung und Einstellungen (das Interface
    /// ILaufzettelSettings) geprüft werden müssen.
    /// </summary>
    public override Boolean ChangedTable
    {
      get
      {
        // Beyond the base check, each cell's and row's settings and the row's group assignment are
        // checked; the first change found returns true.
        if (base.ChangedTable)
          return true;

        foreach (LaufzettelCell cell in Cells)
        {
          LaufzettelRow row = (LaufzettelRow) cell.Zeile;

          if (cell.Settings.Changed || row.Settings.Changed || row.ChangedSbGruppen)
            return true;
        }

        return false;
      }
    }

    /// <summary>
    /// Fügt eine neue Zeile hinzu.
    /// </summary>
    /// <returns>Gibt die neu hinzugefügte Zeile zurück.</returns>
    public override LaufzettelRow AddRow()
    {
      LaufzettelRow row = base.AddRow();

      // New rows are linked to this table's Laufzettel; replacing Laufzettel later does not relink
      // rows already added.
      row.Settings.Laufzettel = laufzettel;
      row.Settings.Zeile = row;

      return row;
    }

    /// <summary>
    /// Fügt der Tabelle eine neue Zelle hinzu.
    /// </summary>
    protected override LaufzettelCell AddCell(LaufzettelRow r, LaufzettelColumn c)
    {
      LaufzettelCell cell = base.AddCell(r, c);

      // Same linking as for rows, so cell settings reach the Laufzettel and their own cell.
      cell.Settings.Laufzettel = laufzettel;
      cell.Settings.Zelle = cell;

      return cell;
    }

    /// <summary>
    /// Gibt <c>true</c> zurück, wenn das angegebene
    /// <see cref="LaufzettelDataDesc"/> als Datenbeschreibung einer Zelle verwendet wird.
    /// </summary>
    public bool ContainsDataDesc(LaufzettelDataDesc dataDesc)
    {
      if (dataDesc == null)
      {
        throw new ArgumentNullException(nameof(dataDesc));
      }

      foreach (LaufzettelCell cell in Cells)
      {
        // Matched by Id only, not by reference.
        if (cell.Settings.DataDescId == dataDesc.Id)
          return true;
      }

      return false;
    }

    internal Dictionary<long, LaufzettelDataDescription> GetAllDataDescriptions()
    {
      var datadescs = new Dictionary<long, LaufzettelDataDescription>();
      foreach (LaufzettelCell cell in Cells)
      {
        // Several cells may share one description; the first cell with a given Id wins and cells
        // without a description are skipped.
        if (cell.DataDesc != null && !datadescs.ContainsKey(cell.DataDesc.Id))
          datadescs.Add(cell.DataDesc.Id, cell.DataDesc);
      }

      return datadescs;
    }

    internal void RaiseRowColChanged()
    {
      OnRowColChanged(EventArgs.Empty);
    }
  }
}
