using System;
using System.Diagnostics;
using System.ComponentModel;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Threading;

namespace Vallalia.Stamm.Kanzlei
{
  /// <summary>
  /// Definition aller Bescheide.
  /// </summary>
  [Serializable]
  [DebuggerDisplay("{Count}")]
  [TypeConverter(typeof(ExpandableObjectConverter))]
  public sealed class BescheidDefinitions : IEnumerable<BescheidDefinition>
  {
    /// <summary>
    /// Sorted so enumeration always yields ascending ids.
    /// </summary>
    private readonly SortedDictionary<int, BescheidDefinition> dict; //Sortierung nach ID

    /// <summary>
    /// Row index over all definitions, built on first use and rebuilt after deserialization since
    /// it is not serialized.
    /// </summary>
    [NonSerialized]
    private Dictionary<int, BescheidRow> rowDict;

    internal BescheidDefinitions()
    {
      dict = new SortedDictionary<int, BescheidDefinition>();
    }

    /// <summary>
    /// Anzahl der Definitionen
    /// </summary>
    public int Count
    {
      get
      {
        return this.dict.Count;
      }
    }

    /// <summary>
    /// Liefert die Definiton zu einer Bescheid-ID.
    /// </summary>
    /// <param name="bescheidID">ID des Bescheidtyps</param>
    /// <param name="definition">Rückgabe der Bescheidtyp-Definition</param>
    /// <returns>true, wenn die Definition vorhanden ist</returns>
    public bool TryGetDefinition(int bescheidID, out BescheidDefinition definition)
    {
      return this.dict.TryGetValue(bescheidID, out definition);
    }

    /// <summary>
    /// Findet eine Bescheidzeile anhand ihrer eindeutigen ID.
    /// </summary>
    /// <param name="rowId">ID der Bescheidzeile</param>
    /// <param name="row">Bescheidzeile, soweit gefunden</param>
    /// <returns>true, wenn die Bescheidzeile gefunden wurde</returns>
    public bool TryGetBescheidRow(int rowId, out BescheidRow row)
    {
      var rows = Volatile.Read(ref this.rowDict);
      if (rows == null)
      {
        rows = new Dictionary<int, BescheidRow>();
        foreach (var b in this.dict.Values)
        {
          foreach (var r in b.Rows)
          {
            // Row ids must be unique across all definitions, not only within one; a duplicate
            // throws here.
            rows.Add(r.Id, r);
          }
        }
        Volatile.Write(ref this.rowDict, rows);
      }

      return rows.TryGetValue(rowId, out row);
    }

    /// <summary>
    /// Abfrage aller Bescheide mit Vorauszahlungen. 
    /// </summary>
    public IEnumerable<BescheidDefinition> Vorauszahlungsbescheide
    {
      // Filtered on each enumeration, not cached.
      get { return this.Where(x => x.HasVorauszahlung); }
    }

    internal void Add(BescheidDefinition def)
    {
      this.dict.Add(def.Id, def);
    }

    /// <summary>
    /// Enumerator
    /// </summary>
    /// <returns>IEnumerator&lt;BescheidDefinition&gt;</returns>
    public IEnumerator<BescheidDefinition> GetEnumerator()
    {
      return this.dict.Values.GetEnumerator();
    }

    IEnumerator IEnumerable.GetEnumerator()
    {
      return this.GetEnumerator();
    }
  }
}
