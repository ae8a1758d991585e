/*
 * Loads Laufzettel groups of Sachbearbeiter and saves a group together with its Sachbearbeiter
 * assignments. LoadGruppen reads the groups through LoadList and drops those marked Geloescht. It
 * then queries the LaufzettelSb link table and refills each group from the Sachbearbeiter list.
 * SaveGruppe writes the group row inside a transaction, then SaveSachbearbeiterZuordnung brings
 * the LaufzettelSb rows in line with the group's current Sachbearbeiter. The base insert, update
 * and LoadFull members are redeclared as obsolete errors so that callers use SaveGruppe and
 * LoadGruppen.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data.Common;
using Vallalia.Data;
using Vallalia.Kanzlei.Laufzettel;
using DrariRia;

namespace Vallalia.Kanzlei.Laufzettel
{
  public class LaufzettelSbGruppeManager : LaufzettelSbGroupManager
  {
    public LaufzettelSbGruppeManager(String laufwerk) : base(laufwerk)
    {
    }

    public LaufzettelSbGruppeManager(ManagerPool pool) : base(pool)
    {
    }


    [Obsolete("Wenn möglich, den Konstruktor mit ManagerPool oder Laufwerk verwenden.")]
    [EditorBrowsable(EditorBrowsableState.Advanced)]
    public LaufzettelSbGruppeManager(String laufwerk, VallaliaDbConnection connection) : base(laufwerk, connection)
    {
    }

    /// <summary>
    /// Lädt alle Gruppen und die zugeordneten Sachbearbeiter
    /// </summary>
    public Dictionary<long, T> LoadGruppen<T>() where T : LaufzettelSbGruppe, new()
    {
      return LoadGruppen<T>(new long[0]);
    }

    /// <summary>
    /// Lädt die Gruppen mit den angegebenen IDs
    /// und die zugeordneten Sachbearbeiter
    /// </summary>
    public Dictionary<long, T> LoadGruppen<T>(IEnumerable<long> ids) where T : LaufzettelSbGruppe, new()
    {
      if (ids == null)
      {
        throw new ArgumentNullException(nameof(ids));
      }

      var sbGruppen = new Dictionary<long, T>();
      // Groups marked Geloescht are left out, and the kept ones are keyed by Id; Add throws if two
      // loaded groups share an Id.
      foreach (var sbGruppe in GetManager<LaufzettelSbGruppeManager>().LoadList<T>(ids))
      {
        if (!sbGruppe.Value.Geloescht)
        {
          sbGruppen.Add(sbGruppe.Value.Id, sbGruppe.Value);
        }
      }

      // Returning here avoids building an IN() clause with no values when no undeleted group was
      // loaded.
      if (sbGruppen.Keys.Count == 0)
      {
        return sbGruppen;
      }

      List<long> sbIds = new List<long>();
      Dictionary<long, List<long>> gruppensb = new Dictionary<long, List<long>>();

      // Only link rows that are not deleted and whose Sachbearbeiter is not deleted in sbbase are
      // read, so a group without such rows gets no entry in gruppensb.
      String sql =
        "SELECT lsb.sbgruppeid, lsb.sachbearbeiterid FROM LaufzettelSb AS lsb INNER JOIN " +
        "sbbase as sb ON sb.geloescht = FALSE AND lsb.sachbearbeiterid = sb.id WHERE lsb.geloescht = FALSE AND lsb.sbgruppeid IN(" +
        VallaliaDbUtils.JoinCollection(sbGruppen.Keys, Connection.ServerType) + ")";

      using (DbDataReader reader = VallaliaDataConnector.ExecuteReader(Connection, sql))
      {
        while (reader.Read())
        {
          long gruppeId = VallaliaSQLValues.GetLong(reader, 0);
          long sbId = VallaliaSQLValues.GetLong(reader, 1);
          List<long> sbuser;
          // Example: rows (5,10), (5,11), (7,10) give gruppensb {5: [10, 11], 7: [10]} and sbIds
          // [10, 11, 10]; sbIds may hold duplicates, and only its count is used below.
          if (!gruppensb.TryGetValue(gruppeId, out sbuser))
          {
            sbuser = new List<long>();
            gruppensb.Add(gruppeId, sbuser);
          }

          sbuser.Add(sbId);
          sbIds.Add(sbId);
        }
      }

      /*
       * Hier müssen wir keine Seriennummern prüfen, weil keine zugeordneten Kürzel
       * wiederverwendet werden.
       */
      if (sbIds.Count > 0)
      {
        // The Sachbearbeiter list is read once. A group with no entry in gruppensb keeps its
        // current Sachbearbeiter, because ResetSachbearbeiter is only called for groups that have
        // link rows.
        var sachbearbeiter = Sachbearbeiter;
        foreach (T gruppe in sbGruppen.Values)
        {
          {
            List<long> sbs;
            if (gruppensb.TryGetValue(gruppe.Id, out sbs))
              gruppe.ResetSachbearbeiter(sachbearbeiter.FindAll(item => sbs.Contains(item.Id)));
          }
        }
      }

      return sbGruppen;
    }

    public void SaveGruppe(LaufzettelSbGruppe gruppe)
    {
      if (gruppe == null)
      {
        throw new ArgumentNullException(nameof(gruppe));
      }

      // The group row and its link rows are saved in one transaction. The group is written first
      // because the link queries filter by gruppe.Id. An existing group that is not Changed skips
      // the update, but its links are still reconciled. The null check before Commit lets this run
      // without a transaction.
      using (DbTransaction transaction = Connection.StartTransaction())
      {
        if (gruppe.Id == 0)
        {
          base.InsertNew(gruppe);
        }
        else if (gruppe.Changed)
        {
          base.UpdateExisting(gruppe);
        }

        SaveSachbearbeiterZuordnung(gruppe);

        if (transaction != null)
          transaction.Commit();
      }
    }

    private void SaveSachbearbeiterZuordnung(LaufzettelSbGruppe gruppe)
    {
      // Maps sachbearbeiterid to (link row id, geloescht), deleted rows included; Add throws if
      // one Sachbearbeiter has two rows in this group.
      var existingSb = new Dictionary<long, KeyValuePair<long, bool>>();
      using (var reader = VallaliaDataConnector.ExecuteReader(Connection, "SELECT sachbearbeiterid, id, geloescht " +
                                                   "FROM LaufzettelSb WHERE sbgruppeid = " + gruppe.Id))
      {
        while (reader.Read())
        {
          existingSb.Add(VallaliaSQLValues.GetLong(reader, 0), new KeyValuePair<long, bool>(VallaliaSQLValues.GetLong(reader, 1), reader.GetBoolean(2)));
        }
      }

      List<long> seriennummern = new List<long>();
      LaufzettelSbManager lsbm = GetManager<LaufzettelSbManager>();
      // An existing link row is revived if it was deleted. A missing one is inserted. Either way,
      // its id is kept in seriennummern.
      foreach (SbBase sb in gruppe.Sachbearbeiter)
      {
        KeyValuePair<long, bool> data;
        if (existingSb.TryGetValue(sb.Id, out data))
        {
          if (data.Value)
          {
            lsbm.Undelete(data.Key);
          }

          seriennummern.Add(data.Key);
          continue;
        }

        var lbsn = new LaufzettelSb();
        lbsn.SbGruppe = gruppe;
        lbsn.Sachbearbeiter = sb;

        lsbm.InsertNew(lbsn);
        // Recording the new row means a Sachbearbeiter listed twice in the group reuses it instead
        // of being inserted again.
        existingSb[sb.Id] = new KeyValuePair<long, bool>(lbsn.Id, false);
        seriennummern.Add(lbsn.Id);
      }

      var deleteList = new List<long>();
      // Example: kept ids [3, 8] select the group's other active rows, such as 9, for removal;
      // with no kept ids, the filter is empty and every active link row of the group is removed.
      String filter = seriennummern.Count > 0
        ? " AND id NOT IN(" + VallaliaDbUtils.JoinCollection(seriennummern) + ") "
        : string.Empty;

      using (var reader = VallaliaDataConnector.ExecuteReader(Connection, "SELECT id FROM LaufzettelSb WHERE geloescht = FALSE " +
                                                   filter + " and sbgruppeid = " + gruppe.Id))
      {
        while (reader.Read())
        {
          deleteList.Add(VallaliaSQLValues.GetLong(reader, 0));
        }
      }

      // Removal runs only after the reader is disposed.
      foreach (long id in deleteList)
      {
        lsbm.RemoveExisting(id);
      }
    }

    /// <summary>
    /// Marking this Obsolete with error set to true makes any call fail to compile. It only
    /// forwards to the base.
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    [Obsolete("SaveGruppe verwenden", true)]
    public void InsertNew(LaufzettelSbGroup laufzettelSbGroup)
    {
      base.InsertNew(laufzettelSbGroup);
    }

    [EditorBrowsable(EditorBrowsableState.Never)]
    [Obsolete("SaveGruppe verwenden", true)]
    public void UpdateExisting(LaufzettelSbGroup laufzettelSbGroup)
    {
      base.UpdateExisting(laufzettelSbGroup);
    }

    [EditorBrowsable(EditorBrowsableState.Never)]
    [Obsolete("LoadGruppen verwenden", true)]
    public override T LoadFull<T>(long id)
    {
      return base.LoadFull<T>(id);
    }

    [EditorBrowsable(EditorBrowsableState.Never)]
    [Obsolete("LoadGruppen verwenden", true)]
    public override T LoadFull<T>(long id, DateTime stichtag)
    {
      return base.LoadFull<T>(id, stichtag);
    }
  }
}
