/*
 * Loads AfaAfaIab records for a mandant by a set of Ids and saves a single record back.
 * GetIabCollection reads the matching rows and links each record to the mandant's periods. For
 * both the formation period and the Rgm period it looks up by Wirtschaftsjahr Id when that is
 * positive, and otherwise by period number. Each loaded record is marked unchanged before it is
 * added. SaveIab chooses delete, insert or update from the record's Id, Changed and Geloescht
 * flags.
 */
using System;
using System.Collections.Generic;
using Vallalia.Rechnungswesen;
using Vallalia.Data;
using System.Data.Common;
using System.Threading;
using Vallalia.Common;
using DrariRia;
using Vallalia.DALC;
using Vallalia.Authentication.Models;

namespace Vallalia.Anlag.Lib
{
  /// <summary>
  /// Controller für die DB Manipulation der Table: AfaIab
  /// </summary>
  public class AfaAfaIabManager : AfaIabManager
  {
    public AfaAfaIabManager(string laufwerk) : base(laufwerk) {}
    public AfaAfaIabManager(ManagerPool pool) : base(pool) {}
   
    public AfaIabCollection GetIabCollection(AfaMandant mandant, IEnumerable<long> iabIds)
    {
      return this.GetIabCollection(mandant, iabIds, CancellationToken.None);
    }

    public AfaIabCollection GetIabCollection(AfaMandant mandant, IEnumerable<long> iabIds, CancellationToken cancellationToken)
    {
      try
      {
        AfaIabCollection result = new AfaIabCollection();
        // A null id set gives an empty collection without querying.
        if (iabIds == null)
        {
          return result;
        }
        // VallaliaDbUtils.JoinCollection places the ids in the IN list; rows are added in the
        // order the reader returns them.
        string strQry = "Select " + StandardFieldList + " FROM " + StandardFromList + " WHERE ID in (" + VallaliaDbUtils.JoinCollection(iabIds, ServerType) + ")";
        AfaAfaIab iab = null;
        AfaZeitraum zeitraum = null;
        AfaZeitraum rgmZeitraum = null;
        WirtschaftsjahrManager wjYearMgr = this.GetManager<WirtschaftsjahrManager>();
        AfaBuchungBilanzBaseManager bilanzBuchungMgr = this.GetManager<AfaBuchungBilanzBaseManager>();
        using (DbCommand cmd = this.CreateCommand(strQry, cancellationToken))
        {
          using (DbDataReader rdr = cmd.ExecuteReader())
          {
            while (rdr.Read())
            {
              iab = new AfaAfaIab(mandant);
              iab.BeginInit();
              AfaIabManager.LoadFromReader(rdr, iab, 0);
              iab.EndInit();
              // With no positive Wirtschaftsjahr Id, the formation period is always looked up by
              // GebildetInVbZeitraumNummer, even when that number is zero.
              if (iab.GebildetInWirtschaftsjahrId > 0L)
              {
                zeitraum = mandant.ZeitraumCollection.Find(iab.GebildetInWirtschaftsjahrId);
                iab.GebildetInZeitraum = zeitraum;
              }
              else
              {
                iab.GebildetInZeitraum = mandant.ZeitraumCollection.GetZeitraumPerNummer(iab.GebildetInVbZeitraumNummer);
              }
              // The Rgm period is looked up by Id if that is positive, else by number if that is
              // positive; when both are zero, RgmZeitraum keeps whatever loading left in it.
              if (iab.RgmInWirtschaftsjahrId > 0L)
              {
                rgmZeitraum = mandant.ZeitraumCollection.Find(iab.RgmInWirtschaftsjahrId);
                iab.RgmZeitraum = rgmZeitraum;
              }
              else if (iab.RgmInVbZeitraumNummer > 0)
              {
                iab.RgmZeitraum = mandant.ZeitraumCollection.GetZeitraumPerNummer(iab.RgmInVbZeitraumNummer);
              }
              // Reset after the period assignments so a freshly loaded record starts with no
              // pending changes.
              iab.Changed = false;
              result.Add(iab);
            }
          }
        }
        return result;
      }
      catch (Exception)
      {
        // While cancellation is requested, any failure becomes OperationCanceledException;
        // otherwise the exception is rethrown unchanged.
        if (cancellationToken.IsCancellationRequested)
          throw new OperationCanceledException(cancellationToken);
        else
          throw;
      }
    }

    public bool SaveIab(AfaAfaIab iab, ProgressChangedDelegate progressChanged, CancelDelegate cancel)
    {
      if (iab == null)
      {
        throw new ArgumentNullException("iab");
      }
      ProgressChangedDelegate pc = delegate(string statusText, int percentComplete)
      {
        if (progressChanged != null)
        {
          progressChanged(statusText, percentComplete);
        }
      };
      pc("IAB wird gespeichert...", -3);
      // Nothing is written unless the record changed or was never saved; in that case no
      // completion message is sent.
      if (iab.Changed || iab.Id == 0L)
      {
        if (iab.Geloescht)
        {
          // A deleted record that was never saved has nothing to remove.
          if (iab.Id != 0L)
          {
            this.RemoveExisting(iab);
          }
        }
        else if (iab.Id == 0L)
        {
          this.InsertNew(iab);
        }
        else
        {
          this.UpdateExisting(iab);
        }
        pc("IAB gespeichert...", -3);
      }
      // Returns true on every path that does not throw, including when nothing was saved.
      return true;
    }
  }
}
