/*
 * Holds AfaAfaIabBuchung bookings in memory, loads them from the database and writes them back.
 * AfaAfaIabBuchungCollection keeps a private list and silently drops a second booking with an
 * already-present non-zero Id. It sorts itself in place by date and booking type the first time it
 * is enumerated after an Add. Its filter methods either walk that sorted enumeration or search the
 * raw list in its current order. AfaAfaIabBuchungManager fills a collection from rows matching a
 * set of Wg_IabId values and then loads linked balance bookings. When saving, it deletes, inserts
 * or updates each booking according to its Id, Changed and Geloescht flags.
 */
using System;
using System.Collections.Generic;
using Vallalia.Rechnungswesen;
using Vallalia.Data;
using System.Data.Common;
using System.Threading;
using Vallalia.Common;

namespace Vallalia.Anlag.Lib
{
  [Serializable]
  public class AfaAfaIabBuchungCollection : IEnumerable<AfaAfaIabBuchung>
  {
    /// <summary>
    /// Backing store, in insertion order until Sort runs and in date and type order afterwards.
    /// </summary>
    readonly List<AfaAfaIabBuchung> lst;
    /// <summary>
    /// Add clears this flag and Sort sets it; GetEnumerator sorts only while it is false.
    /// </summary>
    bool isSorted = false;

    public AfaAfaIabBuchungCollection()
    {
      this.lst = new List<AfaAfaIabBuchung>();
    }
    public void Add(AfaAfaIabBuchung buch)
    {
      // Exist never reports a booking with Id 0 as present, so unsaved bookings are always added,
      // even repeatedly, while a second booking with a saved Id is dropped without notice.
      if (this.Exist(buch) == false)
      {
        this.isSorted = false;
        this.lst.Add(buch);
      }
    }
    /// <summary>
    /// Liefert die interne Liste (nicht Read-Only)
    /// </summary>
    public List<AfaAfaIabBuchung> List
    {
      get
      {
        return this.lst;
      }
    }
    public int Count
    {
      get
      {
        return this.lst.Count;
      }
    }

    /// <summary>
    /// Sucht alle Buchungen deren Wg_IabId dem Parameter entspricht.
    /// </summary>
    public IEnumerable<AfaAfaIabBuchung> FindWgIabBuchungen(long wgIabId)
    {
      // Searches the raw list, so the result keeps the list's current order, which may not be
      // sorted.
      return this.lst.FindAll(find => find.Wg_IabId == wgIabId);
    }
    public void AddRange(IEnumerable<AfaAfaIabBuchung> buchungen)
    {
      foreach (AfaAfaIabBuchung buch in buchungen)
      {
        this.Add(buch);
      }
    }

    public bool Exist(AfaAfaIabBuchung buch)
    {
      if (buch.Id == 0L)
        return false;

      return this.lst.Exists(find => find.Id == buch.Id);
    }

    public bool ExistBuchungsart(AfaIabBuchungsart buchungsart)
    {
      // Counts only bookings that are not deleted and have a positive manual amount; a zero or
      // negative BetragManuell does not make the type exist.
      return this.lst.Exists(find => find.IabBuchungsart == buchungsart && !find.Geloescht && find.BetragManuell > 0.0m);
    }

    public IEnumerable<AfaAfaIabBuchung> FindAllPerBuchungsart(AfaIabBuchungsart buchungsart)
    {
      // Iterating this instead of lst sorts the collection first, so results arrive in date and
      // type order.
      foreach (AfaAfaIabBuchung buch in this)
      {
        if (buch.IabBuchungsart == buchungsart)
          yield return buch;
      }
    }

    public IEnumerable<AfaAfaIabBuchung> FindAllPerBuchungsarten(IEnumerable<AfaIabBuchungsart> buchungsarten)
    {
      foreach (AfaAfaIabBuchung buch in this)
      {
        // A type listed twice in buchungsarten yields each matching booking twice.
        foreach (AfaIabBuchungsart b in buchungsarten)
        {
          if (buch.IabBuchungsart == b)
            yield return buch;
        }
      }
    }
    public IEnumerable<AfaAfaIabBuchung> FindAllPerBuchungsartImZeitraum(AfaIabBuchungsart buchungsart, DateTime von, DateTime bis)
    {
      foreach (AfaAfaIabBuchung buch in this)
      {
        // Both bounds are inclusive, and deleted bookings are skipped before the type is tested.
        if (!(!buch.Geloescht && buch.Buchungsdatum >= von && buch.Buchungsdatum <= bis))
          continue;

        if (buch.IabBuchungsart == buchungsart)
          yield return buch;
      }
    }

    public IEnumerable<AfaAfaIabBuchung> FindAllPerBuchungsartenImZeitraum(IEnumerable<AfaIabBuchungsart> buchungsarten, DateTime von, DateTime bis)
    {
      foreach (AfaAfaIabBuchung buch in this)
      {
        // Unlike the single-type variant, deleted bookings are not excluded here; both bounds are
        // inclusive.
        if (!(buch.Buchungsdatum >= von && buch.Buchungsdatum <= bis))
          continue;

        foreach (AfaIabBuchungsart b in buchungsarten)
        {
          if (buch.IabBuchungsart == b)
            yield return buch;
        }
      }
    }

    public AfaAfaIabBuchung FindFirstPerBuchungsart(AfaIabBuchungsart buchungsart)
    {
      // Searches the raw list, so the first match is in date order only if an enumeration or Sort
      // has already run.
      return this.lst.Find(find => find.IabBuchungsart == buchungsart);
    }

    public AfaAfaIabBuchung FindPerBuchungsartImZeitraum(AfaIabBuchungsart buchungsart, DateTime von, DateTime bis)
    {
      return this.lst.Find(find => find.IabBuchungsart == buchungsart && find.Buchungsdatum >= von && find.Buchungsdatum <= bis);
    }

    public bool ExistsBuchungBilanzVerknuepfung(long buchungBilanzId)
    {
      // Id 0 returns false before searching, so bookings with no balance link (BilanzBuchungId 0)
      // never match.
      if (buchungBilanzId == 0L)
        return false;

      return this.lst.Exists(find => find.BilanzBuchungId == buchungBilanzId);
    }
    
    internal void Sort()
    {
      if (this.lst == null)
      {
        return;
      }
      // Orders by Buchungsdatum and breaks ties with the GetSortIndex rank. For example, an Afa
      // and a Zugang on the same date end up as Zugang (1) before Afa (2). List.Sort is not
      // stable, so bookings equal on both keys may swap places.
      this.lst.Sort((x, y) =>
      {
        int result = x.Buchungsdatum.CompareTo(y.Buchungsdatum);
        if (result == 0)
        {
          result = this.GetSortIndex(x.IabBuchungsart).CompareTo(this.GetSortIndex(y.IabBuchungsart));
        }
        return result;
      });
      this.isSorted = true;
    }

    private int GetSortIndex(AfaIabBuchungsart buchart)
    {
      // Unlisted types get 99 and sort after all named ones on the same date; Ertrag and
      // SoEinnahme share rank 5.
      switch (buchart)
      {
        case AfaIabBuchungsart.Anschaffung:
          return 0;
        case AfaIabBuchungsart.Zugang:
          return 1;
        case AfaIabBuchungsart.Afa:
          return 2;
        case AfaIabBuchungsart.Abgang:
          return 3;
        case AfaIabBuchungsart.Kosten:
          return 4;
        case AfaIabBuchungsart.Ertrag:
        case AfaIabBuchungsart.SoEinnahme:
          return 5;
        default:
          return 99;
      }
    }

    public IEnumerator<AfaAfaIabBuchung> GetEnumerator()
    {
      // Sorting here rearranges lst in place, which also changes what List returns and the order
      // the Find methods search.
      if (this.isSorted == false)
      {
        this.Sort();
      }
      foreach (AfaAfaIabBuchung buch in this.lst)
      {
        yield return buch;
      }
    }

    System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
    {
      return this.GetEnumerator();
    }
  }

  /// <summary>
  /// Controller für die DB Manipulation der Table: AfaBuchung
  /// </summary>
  public class AfaAfaIabBuchungManager : AfaIabBuchungManager
  {
    public AfaAfaIabBuchungManager(string laufwerk) : base(laufwerk) {}
    public AfaAfaIabBuchungManager(ManagerPool pool) : base(pool) {}

    public AfaAfaIabBuchungCollection GetIabBuchungCollection(IEnumerable<long> iabWgIds, bool geloescht)
    {
      return this.GetIabBuchungCollection(iabWgIds, geloescht, CancellationToken.None);
    }

    public AfaAfaIabBuchungCollection GetIabBuchungCollection(IEnumerable<long> iabWgIds, bool geloescht, CancellationToken cancellationToken)
    {
      try
      {
        AfaAfaIabBuchungCollection result = new AfaAfaIabBuchungCollection();
        // A null id set yields an empty collection without any query.
        if (iabWgIds == null)
        {
          return result;
        }
        string strQry = "Select " + StandardFieldList + " FROM " + StandardFromList + " WHERE Wg_IabId in (" + VallaliaDbUtils.JoinCollection(iabWgIds, ServerType) + ")";
        if (!geloescht)
        {
          // With geloescht false only undeleted rows are read; with true, deleted and undeleted
          // rows both come back.
          strQry += " AND geloescht = false";
        }
        AfaAfaIabBuchung buch = null;
        using (DbCommand cmd = this.CreateCommand(strQry, cancellationToken))
        {
          using (DbDataReader rdr = cmd.ExecuteReader())
          {
            while (rdr.Read())
            {
              buch = new AfaAfaIabBuchung();
              buch.BeginInit();
              LoadFromReader(rdr, buch, 0);
              buch.EndInit();
              // Add drops a row whose non-zero Id is already in the collection.
              result.Add(buch);
            }
          }
        }
        // Runs after the reader is disposed; enumerating sorts the collection, and cancellation is
        // checked once per booking before its balance booking is loaded.
        foreach (AfaAfaIabBuchung item in result)
        {
          cancellationToken.ThrowIfCancellationRequested();
          if ((long)item.BilanzBuchungId != 0L)
          {
            this.LoadBilanzBuchung(item, true, cancellationToken);
          }
        }
        return result;
      }
      catch (Exception)
      {
        // Any failure while cancellation is requested is reported as OperationCanceledException;
        // other exceptions are rethrown with their original stack.
        if (cancellationToken.IsCancellationRequested)
          throw new OperationCanceledException(cancellationToken);
        else
          throw;
      }
    }

    public bool SaveBuchungen(AfaAfaIabBuchungCollection buchungen, ProgressChangedDelegate progressChanged = null, CancelDelegate cancel = null)
    {
      // Wraps the optional callback so pc can be called without null checks.
      ProgressChangedDelegate pc = delegate(string statusText, int percentComplete)
      {
        if (progressChanged != null)
        {
          progressChanged(statusText, percentComplete);
        }
      };
      pc("Buchungen werden gespeichert...", -3);
      // Enumerating sorts the collection, so bookings are written in date and type order.
      foreach (AfaIabBuchung item in buchungen)
      {
        // Cancelling returns false after earlier bookings have already been written; nothing is
        // undone here.
        if (cancel != null && cancel())
          return false;

        // Unchanged saved bookings are skipped, while new ones (Id 0) are always handled.
        if (item.Changed == false && item.Id != 0L)
          continue;

        if (item.Geloescht)
        {
          // A deleted booking that was never saved needs no database action.
          if (item.Id != 0L)
          {
            this.RemoveExisting(item);
          }
        }
        else if (item.Id == 0L)
        {
          this.InsertNew(item);
        }
        else
        {
          this.UpdateExisting(item);
        }
      }
      pc("Buchungen gespeichert...", -3);
      return true;
    }
  }
}
