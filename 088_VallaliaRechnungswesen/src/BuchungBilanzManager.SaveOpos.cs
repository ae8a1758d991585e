/*
 * Writes the data attached to saved balance bookings: OSS special reports, linked documents and
 * open items (Opos). The OSS and Opos paths both sort bookings and their sub-bookings into buckets
 * by client, fiscal year and a removal flag. Each bucket then goes to a per-bucket overload, which
 * loads the stored rows for all of its booking ids in one call and compares them with the
 * booking's current state. A changed OSS report is not updated in place: the stored row is
 * re-inserted as a negated cancellation, and a correction row follows it. Open items are gathered
 * into a save list and a delete list and written in one batch per bucket, with the manager's
 * delete-if-no-values event forwarded while the batch runs.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using Vallalia;
using Vallalia.BaseData.Persistence.Common.SP;
using Vallalia.BaseData.Persistence.Sql.SP;
using Vallalia.BaseObjects;
using Vallalia.Common;
using Vallalia.ComponentModel;
using Vallalia.ComponentModel.BLL;
using Vallalia.DataAccess.Sql;
using Vallalia.DAO;
using Vallalia.Data.Base;
using Vallalia.Kanzlei;
using Vallalia.Portal.Communicator;
using DrariRia;

namespace Vallalia.Rechnungswesen
{
  public partial class BuchungBilanzManager : BuchungBilanzBaseManager, INotifyStatusChanged
  {
    /// <summary>
    /// Groups Finanzbuchhaltung bookings by client, fiscal year and a removal flag, so each group is handled
    /// against one set of stored OSS reports. Bookings of any other type are ignored.
    /// </summary>
    private void SaveBuchungSondermeldungenOSS(IEnumerable<BuchungBilanz> buchungen, bool removingBuchungen, HashSet<BuchungBilanzBase> newBuchungen)
    {
      // A null sequence throws; an empty one falls through to the count check below and returns
      // without touching storage.
      if (buchungen == null)
      {
        throw new ArgumentNullException(nameof(buchungen));
      }

      // The key is (MandantId, WirtschaftsjahrId, removal flag) and the value maps booking id to
      // booking. A sub-booking can land in a different bucket than its parent when its client or
      // fiscal year differs, or when it is flagged deleted.
      Dictionary<Tuple<long, long, bool>, Dictionary<long, BuchungBilanzBase>> buchungenDict = new Dictionary<Tuple<long, long, bool>, Dictionary<long, BuchungBilanzBase>>();

      foreach (var buchung in buchungen)
      {
        if (buchung.Typ == BuchungBilanzTypen.Finanzbuchhaltung)
        {
          Dictionary<long, BuchungBilanzBase> buchungenDictMand;
          if (!buchungenDict.TryGetValue(Tuple.Create(buchung.MandantId, buchung.WirtschaftsjahrId, removingBuchungen), out buchungenDictMand))
          {
            buchungenDict.Add(Tuple.Create(buchung.MandantId, buchung.WirtschaftsjahrId, removingBuchungen), buchungenDictMand = new Dictionary<long, BuchungBilanzBase>());
          }

          // Dictionary.Add throws on a duplicate id, so the same booking appearing twice in one
          // bucket aborts the whole save.
          buchungenDictMand.Add(buchung.Id, buchung);

          foreach (var teilbuchung in buchung.TeilbuchungenAll)
          {
            // Sub-bookings with Id 0 cannot have a stored report to look up, so they are not
            // bucketed.
            if (teilbuchung.Id != 0)
            {
              Dictionary<long, BuchungBilanzBase> teilbuchungenDictMand;
              // A deleted sub-booking goes to the removal bucket even while its parent is being
              // saved. For example, with client 5, year 12 and saving, live parts go to
              // (5,12,false) and a deleted part goes to (5,12,true), where its stored report is
              // cancelled.
              if (!buchungenDict.TryGetValue(Tuple.Create(teilbuchung.MandantId, teilbuchung.WirtschaftsjahrId, removingBuchungen || teilbuchung.Geloescht), out teilbuchungenDictMand))
              {
                buchungenDict.Add(Tuple.Create(teilbuchung.MandantId, teilbuchung.WirtschaftsjahrId, removingBuchungen || teilbuchung.Geloescht), teilbuchungenDictMand = new Dictionary<long, BuchungBilanzBase>());
              }

              teilbuchungenDictMand.Add(teilbuchung.Id, teilbuchung);
            }
          }
        }
      }

      if (buchungenDict.Count == 0)
      {
        return;
      }

      foreach (var mandWjBuchungKvp in buchungenDict.Keys)
      {
        // Each bucket is handled on its own, with the removal flag taken from its key, so one call
        // can both cancel and create reports.
        this.SaveBuchungSondermeldungenOSS(buchungenDict[mandWjBuchungKvp], mandWjBuchungKvp.Item3, newBuchungen);
      }
    }

    /// <summary>
    /// Loads the latest stored report of each affected booking. For each booking it then cancels
    /// that report, leaves it unchanged, or writes a cancellation and correction pair, and it
    /// refreshes the booking's in-memory report summary.
    /// </summary>
    private void SaveBuchungSondermeldungenOSS(Dictionary<long, BuchungBilanzBase> buchungen, bool removingBuchungen, HashSet<BuchungBilanzBase> newBuchungen)
    {
      if (buchungen == null)
      {
        throw new ArgumentNullException(nameof(buchungen));
      }

      if (buchungen.Count == 0)
      {
        return;
      }

      BuchungSondermeldungOSSManager ossManager = this.GetManager<BuchungSondermeldungOSSManager>();
      // A per-call country cache, because building one summary looks up each country three times.
      Dictionary<long, Land> lands = new Dictionary<long, Land>();

      // Only bookings flagged as having a report and not created in this same save are queried.
      // The query is lazy, so it is enumerated once by Any and again by the load.
      IEnumerable<long> buchungenIdsToCheck = buchungen.Values.Where(x =>
      {
        var ibu = x as IBuchung;
        return x != null && newBuchungen?.Contains(x) != true && ibu?.ZusatzInfo?.HatSondermeldungOSS == true;
      }).Select(x => x.Id);

      // A country that CacheLoadLand returns as null is cached as null too; the callers then fall
      // back to empty strings and Kennung 0.
      Land _getLand(long landId)
      {
        Land land;
        if (!lands.TryGetValue(landId, out land))
        {
          land = this.CacheLoadLand(landId);
          lands.Add(landId, land);
        }

        return land;
      }

      // Turns the loaded report object into its cancellation row, in place. The Id is reset to 0
      // before InsertNew, and all six amounts are negated so that the original and the
      // cancellation sum to zero (net 100 becomes -100). The row is marked unreported and its
      // counter goes up by one. After this call, existingOss describes the cancellation, not the
      // original.
      void _setStorno(BuchungSondermeldungOSS existing)
      {
        existing.Id = 0;
        existing.Korrekturstatus = SondermeldungOSSKorrekturstatuse.Storno;
        existing.IstGemeldet = false;
        existing.UmsatzNetto *= -1;
        existing.UrsprungslandSteuerbetrag *= -1;
        existing.UrsprungslandSkontobetrag *= -1;
        existing.UrsrpungslandSkontosteuerbetrag *= -1;
        existing.BestimmungslandSteuerbetrag *= -1;
        existing.BestimmungslandSkontobetrag *= -1;
        existing.BestimmungslandSkontosteuerbetrag *= -1;
        existing.Zaehler++;
      }

      // Starts empty so that lookups simply find nothing when no booking needs checking, and no
      // load call is made with an empty id list.
      Dictionary<long, BuchungSondermeldungOSS> existingOssDict = new Dictionary<long, BuchungSondermeldungOSS>();
      if (buchungenIdsToCheck.Any())
      {
        existingOssDict = ossManager.LoadLastSondermeldungOSS(buchungenIdsToCheck);
      }

      // Entries that are not IBuchung are skipped here, although they still counted toward the
      // bucket's empty check.
      foreach (var buchung in buchungen.Values.OfType<IBuchung>())
      {
        BuchungSondermeldungOSS existingOss;
        // existingOss stays null when no stored report was loaded for this booking.
        existingOssDict.TryGetValue(buchung.Id, out existingOss);

        // Removal path: either the whole bucket is being removed, or a stored report exists but
        // the booking no longer carries report data.
        if (removingBuchungen || (existingOss != null && buchung.ZusatzInfo.SondermeldungOSS == null))
        {
          if (existingOss != null)
          {
            // A report already at Storno is left alone, so repeating a removal does not stack
            // further cancellations.
            if (existingOss.Korrekturstatus != SondermeldungOSSKorrekturstatuse.Storno)
            {
              _setStorno(existingOss);

              ossManager.InsertNew(existingOss);

              // The summary is built from the cancellation row, so its final Storno flag is always
              // true here.
              buchung.SondermeldungOSS = new BuchungSondermeldungOSSSimple(existingOss.Umsatzart, _getLand(existingOss.UrsprungslandId)?.ISOCode2 ?? string.Empty, _getLand(existingOss.UrsprungslandId)?.Name ?? string.Empty, (KnownLand)(_getLand(existingOss.UrsprungslandId)?.Kennung ?? 0),
                _getLand(existingOss.BestimmungslandId)?.ISOCode2 ?? string.Empty, _getLand(existingOss.BestimmungslandId)?.Name ?? string.Empty, (KnownLand)(_getLand(existingOss.BestimmungslandId)?.Kennung ?? 0), existingOss.Korrekturstatus == SondermeldungOSSKorrekturstatuse.Storno);
              buchung.SondermeldungOSSLoaded = true;
            }
          }
        }
        else if (buchung.ZusatzInfo.SondermeldungOSS != null)
        {
          // The candidate row is built from the booking's current report data, with missing rates
          // and calculated amounts defaulting to zero. The counter, status and reported flag are
          // copied from the stored row, if any, before the comparison below.
          BuchungSondermeldungOSS newOss = new BuchungSondermeldungOSS()
          {
            MandantId = buchung.MandantId,
            BuchungId = buchung.Id,
            Datum = BuchungBilanz.GetDatumBuchungSteuer(buchung),
            UmsatzNetto = buchung.ZusatzInfo.SondermeldungOSS.CalcUmsatzNetto,
            FuerLand = buchung.ZusatzInfo.SondermeldungOSS.FuerLand,

            BestimmungslandId = buchung.ZusatzInfo.SondermeldungOSS.BestimmungslandId,
            BestimmungslandSteuersatz = buchung.ZusatzInfo.SondermeldungOSS.BestimmungslandSteuersatzEx ?? decimal.Zero,
            BestimmungslandSteuerbetrag = buchung.ZusatzInfo.SondermeldungOSS.CalcBestimmungsland?.Steuerbetrag ?? decimal.Zero,
            BestimmungslandSkontobetrag = buchung.ZusatzInfo.SondermeldungOSS.CalcBestimmungsland?.Skontobetrag ?? decimal.Zero,
            BestimmungslandSkontosteuerbetrag = buchung.ZusatzInfo.SondermeldungOSS.CalcBestimmungsland?.Skontosteuerbetrag ?? decimal.Zero,

            UrsprungslandId = buchung.ZusatzInfo.SondermeldungOSS.UrsprungslandId,
            UrsprungslandSteuersatz = buchung.ZusatzInfo.SondermeldungOSS.UrsprungslandSteuersatzEx ?? decimal.Zero,
            UrsprungslandSteuerbetrag = buchung.ZusatzInfo.SondermeldungOSS.CalcUrsprungsland?.Steuerbetrag ?? decimal.Zero,
            UrsprungslandSkontobetrag = buchung.ZusatzInfo.SondermeldungOSS.CalcUrsprungsland?.Skontobetrag ?? decimal.Zero,
            UrsrpungslandSkontosteuerbetrag = buchung.ZusatzInfo.SondermeldungOSS.CalcUrsprungsland?.Skontosteuerbetrag ?? decimal.Zero,

            Umsatzart = buchung.ZusatzInfo.SondermeldungOSS.Umsatzart,

            NiederlWarenl = buchung.ZusatzInfo.SondermeldungOSS.NiederlWarenl_Old ?? string.Empty,
            NiederWarenlObjId = buchung.ZusatzInfo.SondermeldungOSS.NiederWarenlObjId,

            Zaehler = existingOss?.Zaehler ?? 0,
            Korrekturstatus = existingOss?.Korrekturstatus ?? SondermeldungOSSKorrekturstatuse.None,
            IstGemeldet = existingOss?.IstGemeldet ?? false,
          };

          //we need also to check null (removed/changed to null)
          if (existingOss == null || existingOss.Korrekturstatus == SondermeldungOSSKorrekturstatuse.Storno || !BuchungSondermeldungOSS.BaseObjectEquals(newOss, existingOss))
          {
            // This block runs when there is no stored report, when the stored one is already a
            // cancellation, or when the compared values differ; an unchanged report causes no
            // insert. If a stored report exists, it is cancelled first unless it already is a
            // cancellation.
            if (existingOss != null)
            {
              if (existingOss.Korrekturstatus != SondermeldungOSSKorrekturstatuse.Storno)
              {
                _setStorno(existingOss);

                ossManager.InsertNew(existingOss);
              }
              // Example: a stored counter of 2 becomes 3 on the cancellation row, so the
              // correction gets 4. A stored cancellation with counter 3 also gives the correction
              // 4. Corrections always start unreported.
              newOss.Zaehler = existingOss.Zaehler + 1;
              newOss.Korrekturstatus = SondermeldungOSSKorrekturstatuse.Korrektur;
              newOss.IstGemeldet = false;
            }

            // For a first report, counter 0, status None and unreported remain as set from the
            // initializer.
            ossManager.InsertNew(newOss);

            // The booking's summary is replaced and marked loaded, so it reflects the row just
            // written without a reload.
            buchung.SondermeldungOSS = new BuchungSondermeldungOSSSimple(newOss.Umsatzart, _getLand(newOss.UrsprungslandId)?.ISOCode2 ?? string.Empty, _getLand(newOss.UrsprungslandId)?.Name ?? string.Empty, (KnownLand)(_getLand(newOss.UrsprungslandId)?.Kennung ?? 0),
              _getLand(newOss.BestimmungslandId)?.ISOCode2 ?? string.Empty, _getLand(newOss.BestimmungslandId)?.Name ?? string.Empty, (KnownLand)(_getLand(newOss.BestimmungslandId)?.Kennung ?? 0), newOss.Korrekturstatus == SondermeldungOSSKorrekturstatuse.Storno);
            buchung.SondermeldungOSSLoaded = true;
          }
        }
      }
    }

    /// <summary>
    /// Documents with an id are linked directly. A document with only a file name is first created
    /// as a manual document for the booking's client and fiscal year, then linked.
    /// </summary>
    private void SaveBuchungDokumente(IEnumerable<BuchungBilanz> buchungen, CancellationToken cancellationToken)
    {
      if (buchungen == null)
      {
        throw new ArgumentNullException(nameof(buchungen));
      }

      // Documents of sub-bookings are collected under their parent, so they are stored against the
      // parent's client and fiscal year. Add throws if the same booking appears twice in the
      // input.
      var buchungToDocs = new Dictionary<BuchungBilanz, List<BuchungZusatzinfoDokument>>();
      foreach (var b in buchungen)
      {
        buchungToDocs.Add(b, new List<BuchungZusatzinfoDokument>(b.ZusatzInfo.Dokumente));
        foreach (var tb in b.Teilbuchungen)
        {
          buchungToDocs[b].AddRange(tb.ZusatzInfo.Dokumente);
        }
      }
      foreach (var bkv in buchungToDocs.Keys)
      {
        foreach (BuchungZusatzinfoDokument doc in buchungToDocs[bkv])
        {
          // Cancellation is checked per document, so documents linked before the token fired stay
          // linked.
          cancellationToken.ThrowIfCancellationRequested();

          if (doc.DokumentId > 0)
          {
            SaveBuchungBilanzDokument(bkv, doc.DokumentId);
          }
          else if (!string.IsNullOrEmpty(doc.FileName))
          {
            var dokMgr = base.Pool.GetManager<DokumentManager>();
            Dokument d;
            // In-memory content takes precedence. The file is opened from disk only when Inhalt is
            // null, and then its last write time becomes the document date instead of the current
            // time.
            using (Stream s = doc.Inhalt == null ? (Stream)new FileStream(doc.FileName, FileMode.Open, FileAccess.Read) : new MemoryStream(doc.Inhalt))
            {
              // The title falls back to the file name without its extension: rechnung.pdf is
              // stored under that name with the title rechnung.
              d = dokMgr.CreateDokument(s, Path.GetFileName(doc.FileName), Guid.Empty, doc.Inhalt != null ? DateTime.Now : File.GetLastWriteTime(doc.FileName), DokumentHerkunft.Manuell,
                0, bkv.MandantId, bkv.WirtschaftsjahrId, 0, !string.IsNullOrEmpty(doc.Bezeichnung) ? doc.Bezeichnung : Path.GetFileNameWithoutExtension(doc.FileName), false, null, null);

              s.Close();
            }

            SaveBuchungBilanzDokument(bkv, d.Id);
          }
          // This runs after every document in the loop, including one with neither an id nor a
          // file name, so any booking with at least one entry ends with HasDokumente true.
          if (!bkv.HasDokumente)
          {
            bkv.HasDokumente = true;
          }
        }
      }
    }
    /// <summary>
    /// Bookings are bucketed as in the OSS path, but the filter is the booking code: the listed
    /// depreciation and asset codes are skipped entirely, together with their sub-bookings.
    /// </summary>
    protected virtual void SaveBuchungOpos(IEnumerable<BuchungBilanz> buchungen, bool removingBuchungen, HashSet<BuchungBilanzBase> newBuchungen, CancellationToken cancellationToken)
    {
      if (buchungen == null)
      {
        throw new ArgumentNullException(nameof(buchungen));
      }

      var buchungenDict = new Dictionary<Tuple<long, long, bool>, Dictionary<long, BuchungBilanzBase>>();

      foreach (var buchung in buchungen)
      {
        switch (buchung.Buchungscode)
        {
          case Buchungscodes.Abschreibung:
          case Buchungscodes.NullabschreibungSonderposten:
          case Buchungscodes.Zuschreibung:
          case Buchungscodes.VerkaufsabrechnungAnlagegut:
          case Buchungscodes.SonderAfaAbgang:
          case Buchungscodes.SonderAfaAbschaffung:
          case Buchungscodes.NullabschreibungAbgang:
          case Buchungscodes.Teilwertabschreibung:
            continue;
        }

         // The parent's bucket is created before the IgnoreOpos check, so it can stay empty; such
         // buckets are skipped when dispatching.
         Dictionary<long, BuchungBilanzBase> buchungenDictMand;
        if (!buchungenDict.TryGetValue(Tuple.Create(buchung.MandantId, buchung.WirtschaftsjahrId, removingBuchungen), out buchungenDictMand))
        {
          buchungenDict.Add(Tuple.Create(buchung.MandantId, buchung.WirtschaftsjahrId, removingBuchungen), buchungenDictMand = new Dictionary<long, BuchungBilanzBase>());
        }

        // A parent that opts out of open items is left out, but its sub-bookings are still
        // considered on their own.
        if (!buchung.ZusatzInfo.IgnoreOpos)
        {
          buchungenDictMand.Add(buchung.Id, buchung);
        }

        foreach (var teilbuchung in buchung.TeilbuchungenAll)
        {
          // Sub-bookings with Id 0 and those that opt out of open items are not bucketed.
          if (teilbuchung.ZusatzInfo.IgnoreOpos || teilbuchung.Id == 0)
            continue;

          Dictionary<long, BuchungBilanzBase> teilbuchungenDictMand;
          // As in the OSS path, a deleted sub-booking goes to the removal bucket, where its stored
          // items are deleted.
          if (!buchungenDict.TryGetValue(Tuple.Create(teilbuchung.MandantId, teilbuchung.WirtschaftsjahrId, removingBuchungen || teilbuchung.Geloescht), out teilbuchungenDictMand))
          {
            buchungenDict.Add(Tuple.Create(teilbuchung.MandantId, teilbuchung.WirtschaftsjahrId, removingBuchungen || teilbuchung.Geloescht), teilbuchungenDictMand = new Dictionary<long, BuchungBilanzBase>());
          }

          teilbuchungenDictMand.Add(teilbuchung.Id, teilbuchung);
        }
      }

      if (buchungenDict.Count == 0)
      {
        return;
      }

      foreach (var mandWjBuchungKvp in buchungenDict.Keys)
      {
        if (buchungenDict[mandWjBuchungKvp].Count > 0)
        {
          // oposEb is always false from here, so the per-bucket worker takes the account
          // assignment from the Haben side.
          this.SaveBuchungOpos(mandWjBuchungKvp.Item1, mandWjBuchungKvp.Item2, buchungenDict[mandWjBuchungKvp], false, mandWjBuchungKvp.Item3, newBuchungen, cancellationToken);
        }
      }
    }

    /// <summary>
    /// Reconciles the stored open items of one bucket with its bookings. It collects the items to
    /// save and the items to delete, then writes saves before deletes in one batch.
    /// </summary>
    private void SaveBuchungOpos(long mandId, long wjId, Dictionary<long, BuchungBilanzBase> buchungen, bool oposEb, bool removingBuchungen, HashSet<BuchungBilanzBase> newBuchungen, CancellationToken cancellationToken)
    {
      if (buchungen == null)
      {
        throw new ArgumentNullException(nameof(buchungen));
      }

      if (buchungen.Count == 0)
      {
        return;
      }

      // An account cache shared by the invoice and payment builders for the whole bucket.
      var konten = new Dictionary<long, Konto>();
      
      var wj = base.CacheLoadWirtschaftsjahr(wjId);
      // When the module is not active for this fiscal year, no items are built. Stored items of
      // deleted or unassigned bookings are still queued for deletion, because that check runs
      // first.
      bool oposManagerActiv = VallaliaFibuAktivChecker.IsActive(base.Pool, wj);

      OposBuchungManager opManager = this.GetManager<OposBuchungManager>();

      // A single load for every booking id of the bucket, grouped by booking id.
      Dictionary<long, List<OposBuchungBeleg>> existingBuchungOposDict = opManager.LoadBuchungBelegeByBuchungBilanzIds(mandId, buchungen.Keys, cancellationToken);

      var allBuchungBelegeToDelete = new List<OposBuchungBeleg>();
      var allBuchungBelegeToSave = new List<OposBuchungBeleg>();
      // Removal bucket: every stored item of these bookings is deleted and the method returns.
      // Entries with Id 0 are dropped before the delete call.
      if (removingBuchungen)
      {
        foreach (var buchungBelege in existingBuchungOposDict.Values)
        {
          allBuchungBelegeToDelete.AddRange(buchungBelege);
        }

        allBuchungBelegeToDelete.RemoveAll(x => x.Id == 0);

        if (allBuchungBelegeToDelete.Count > 0)
        {
          opManager.DeleteOposBuchungBelege(allBuchungBelegeToDelete);
        }

        return;
      }

      foreach (BuchungBilanzBase b in buchungen.Values)
      {
        cancellationToken.ThrowIfCancellationRequested();

        List<OposBuchungBeleg> existingBuchungOpose;
        // A booking with no stored items gets a fresh empty list, which the invoice builder can
        // still append to.
        if (!existingBuchungOposDict.TryGetValue(b.Id, out existingBuchungOpose))
        {
          existingBuchungOpose = new List<OposBuchungBeleg>();
        }

        //verfügbare Zuweisungen ermitteln
        var kontoZuwSpalteSoll = this.GetKontenZuweisungOpos(b, true);
        var kontoZuwSpalteHaben = this.GetKontenZuweisungOpos(b, false);

        // A deleted booking, or one whose accounts allow open items on neither side, loses all of
        // its stored items.
        if (b.Geloescht || (kontoZuwSpalteHaben == BuchungKontenzuweisungen.None && kontoZuwSpalteSoll == BuchungKontenzuweisungen.None))
        {
          if (existingBuchungOpose.Count > 0)
          {
            allBuchungBelegeToDelete.AddRange(existingBuchungOpose);
          }

          continue;
        }

        if (oposManagerActiv)
        {
          // With oposEb false, only the Haben-side assignment is used; the Soll side matters only
          // for the None check above.
          var kontoZuw = oposEb ? kontoZuwSpalteSoll : kontoZuwSpalteHaben;
          
          if (kontoZuw != BuchungKontenzuweisungen.None)
          {
            var iBuchung = b as IBuchung;
            if (iBuchung != null)
            {
              // When the booking carries its own open-item list, the invoice flags of the account
              // and the contra account are swapped for the variants that revert the original values.
              if (iBuchung.ZusatzInfo.OposListCount > 0)
              {
                // Example: an assignment holding both GKontoRechnung and KontoRechnung ends up
                // holding Haben8000_CastBuchungRevertOrigWerte and
                // Soll80000_CastBuchungRevertOrigWerte in their place, with any other flags kept.
                if ((kontoZuw & BuchungKontenzuweisungen.GKontoRechnung) == BuchungKontenzuweisungen.GKontoRechnung)
                {
                  kontoZuw &= ~BuchungKontenzuweisungen.GKontoRechnung;
                  kontoZuw |= BuchungKontenzuweisungen.Haben8000_CastBuchungRevertOrigWerte;
                }
                if ((kontoZuw & BuchungKontenzuweisungen.KontoRechnung) == BuchungKontenzuweisungen.KontoRechnung)
                {
                  kontoZuw &= ~BuchungKontenzuweisungen.KontoRechnung;
                  kontoZuw |= BuchungKontenzuweisungen.Soll80000_CastBuchungRevertOrigWerte;
                }
              }
            }
            // The invoice builder removes each stored item it reuses from existingBuchungOpose and
            // adds back stored items whose amounts are all zero. Whatever is left in that list
            // afterwards is queued for deletion.
            allBuchungBelegeToSave.AddRange(this.SaveBuchungOposRechnung(kontoZuw, b, existingBuchungOpose, konten, newBuchungen));
            allBuchungBelegeToSave.AddRange(this.SaveBuchungOposZahlung(kontoZuw, b, existingBuchungOpose, konten, newBuchungen));

            //bestehende/alte opos sind wieder zu löschen:
            if (existingBuchungOpose.Count > 0)
            {
              allBuchungBelegeToDelete.AddRange(existingBuchungOpose);
            }
          }
        }
      }

      // Forwards the manager's delete-if-no-values event only while the batch runs; the finally
      // block detaches it even when saving throws. Detaching with a new delegate works because
      // delegates for the same method and target compare equal.
      opManager.OposDeleteIfNoValues += new EventHandler<OposDeleteIfNoValuesEventArgs>(oposDeleteIf);
      try
      {
        // Saves run before deletes, and each call is skipped when its list is empty.
        if (allBuchungBelegeToSave.Count > 0)
        {
          opManager.SaveOposBuchungBelege(allBuchungBelegeToSave, true, false);
        }
        if (allBuchungBelegeToDelete.Count > 0)
        {
          opManager.DeleteOposBuchungBelege(allBuchungBelegeToDelete);
        }
      }
      finally
      {
        opManager.OposDeleteIfNoValues -= new EventHandler<OposDeleteIfNoValuesEventArgs>(oposDeleteIf);
      }

      void oposDeleteIf(object sender, OposDeleteIfNoValuesEventArgs odinv)
      {
        OnOposDeleteIfNoValues(odinv);
      }
    }

    /// <summary>
    /// Builds the invoice item for the account, the contra account, or both. It reuses an
    /// existing item with the same account and a case-insensitive match on document number and a
    /// non-zero invoice amount, or else it creates a new one.
    /// </summary>
    private List<OposBuchungBeleg> SaveBuchungOposRechnung(BuchungKontenzuweisungen useZuw, BuchungBilanzBase buchung, List<OposBuchungBeleg> existingBuchungOpose, Dictionary<long, Konto> konten, HashSet<BuchungBilanzBase> newBuchungen)
    {
      // Returns only the items to save. A reused item that did not change is in neither this list
      // nor the delete list, so it stays as stored.
      var rval = new List<OposBuchungBeleg>();
      var iBuchung = buchung as IBuchung;
      bool isZssOnNewBuchung = false;
      string bem = null;
      // A new booking with a payment block yields blocked items. If it came from a workflow, the
      // items also get a fixed remark.
      if (newBuchungen?.Contains(buchung) == true && iBuchung != null && iBuchung.ZusatzInfo?.Zahlungsperre == true)
      {
        isZssOnNewBuchung = true;
        if (buchung.Quelle == Buchungsquellen.NeueBuchungFromWorkflow_OCR || buchung.Quelle == Buchungsquellen.NeueBuchungFromWorkflow)
        {
          bem = "Im Workflow-Dokument als bezahlt gekennzeichnet.";
        }
      }
      var selektion = iBuchung?.ZusatzInfo?.SelektionOpos;

      OposBuchungBeleg oposSollBuchung = null;
      OposBuchungBeleg oposHabenBuchung = null;
      if ((useZuw & BuchungKontenzuweisungen.KontoRechnung) == BuchungKontenzuweisungen.KontoRechnung)
      {
        // Matches on account, document number (ignoring case) and a non-zero invoice amount.
        // Removing the match from the shared list keeps the caller from deleting it.
        oposSollBuchung = existingBuchungOpose.Find(x => x.KontoId == buchung.KontoId && string.Equals(x.Belegnummer, buchung.Belegnummer, StringComparison.OrdinalIgnoreCase) && x.Rechnungsbetrag != decimal.Zero);
        if (oposSollBuchung != null)
        {
          existingBuchungOpose.Remove(oposSollBuchung);
        }
        else
        {
          oposSollBuchung = new OposBuchungBeleg()
          {
            KontoId = buchung.KontoId,
            Belegnummer = buchung.Belegnummer,
            Quelle = buchung.Quelle,
            Buchung = buchung,
            Bemerkung = bem,
            IsZahlungssperre = isZssOnNewBuchung,
            Selektion = selektion,
          };
        }

        // The account loaded with the booking is cached so the type lookup below needs no load.
        if (buchung.Konto != null && !konten.ContainsKey(buchung.Konto.Id))
        {
          konten.Add(buchung.Konto.Id, buchung.Konto);
        }
      }

      if ((useZuw & BuchungKontenzuweisungen.GKontoRechnung) == BuchungKontenzuweisungen.GKontoRechnung)
      {
        oposHabenBuchung = existingBuchungOpose.Find(x => x.KontoId == buchung.GKontoId && string.Equals(x.Belegnummer, buchung.Belegnummer, StringComparison.OrdinalIgnoreCase) && x.Rechnungsbetrag != decimal.Zero);
        if (oposHabenBuchung != null)
        {
          existingBuchungOpose.Remove(oposHabenBuchung);
        }
        else
        {
          oposHabenBuchung = new OposBuchungBeleg()
          {
            KontoId = buchung.GKontoId,
            Belegnummer = buchung.Belegnummer,
            Quelle = buchung.Quelle,
            Buchung = buchung,
            Bemerkung = bem,
            IsZahlungssperre = isZssOnNewBuchung,
            Selektion = selektion,
          };
        }

        if (buchung.GKonto != null && !konten.ContainsKey(buchung.GKonto.Id))
        {
          konten.Add(buchung.GKonto.Id, buchung.GKonto);
        }
      }
      // Each built item, account side first and then the contra side, gets its amounts, dates and
      // terms from the booking.
      foreach (var opos in new OposBuchungBeleg[] { oposSollBuchung, oposHabenBuchung })
      {
        if (opos != null)
        {
          var teilbuchungSummeSeperat = default(decimal);

          // The invoice amount is the signed sum of the separated booking lines on the item's
          // account, where Soll adds and Haben subtracts. For example, Soll 119 and Haben 19 on
          // the same account give 100.
          foreach (var tb in BuchungBilanzSeperatedHelper.CreateBuchungenSeparat(buchung, false))
          {
            if (tb.KontoId == opos.KontoId)
            {
              teilbuchungSummeSeperat += (tb.SollHaben == SollHabenKennzeichen.Soll ? tb.Betrag : -tb.Betrag);
            }
          }

          Konto konto;
          if (!konten.TryGetValue(opos.KontoId, out konto))
          {
            konto = this.CacheLoadKonto(opos.KontoId);
            konten.Add(opos.KontoId, konto);
          }

          // An unknown account id throws out of the whole bucket before any save or delete is
          // issued.
          if (konto == null)
          {
            throw new InvalidOperationException("Konto mit der Id " + opos.KontoId + " unbekannt");
          }

          opos.MandantId = buchung.MandantId;

          opos.Belegnummer = buchung.Belegnummer;
          opos.Belegdatum = buchung.Belegdatum;
          opos.Rechnungsdatum = buchung.Belegdatum;
          opos.Faelligkeitsdatum = buchung.Faelligdatum;

          if (iBuchung != null)
          {
            // Booking values override only when they are set; null keeps the item's current value.
            opos.IsMahnsperre = iBuchung.ZusatzInfo.Mahnsperre ?? opos.IsMahnsperre;
            opos.AbwBankverbindungId = iBuchung.ZusatzInfo.AbwBankverbindungId ?? opos.AbwBankverbindungId;
            opos.AbwSepaMandatId = iBuchung.ZusatzInfo.AbwSepaMandatid ?? opos.AbwSepaMandatId;
            opos.Lastschriftart = iBuchung.ZusatzInfo.Lastschriftart ?? opos.Lastschriftart;
            opos.Selektion = iBuchung.ZusatzInfo.SelektionOpos ?? opos.Selektion;
          }

          // Explicit discount data on the booking wins when it has a date after MinValue and
          // either a rate or an amount. A null date makes the lifted comparison false.
          if (iBuchung?.ZusatzInfo.MaxSkontodatum > DateTime.MinValue && (iBuchung.ZusatzInfo.MaxSkontoInProzent != null || iBuchung.ZusatzInfo.MaxSkontobetrag != null))
          {
            opos.SkontoZiel = iBuchung.ZusatzInfo.MaxSkontodatum.Value;
            opos.SkontoInProzent = iBuchung.ZusatzInfo.MaxSkontoInProzent ?? default;
            opos.SkontoMaxBetrag = iBuchung.ZusatzInfo.MaxSkontobetrag ?? default;
          }
          else
          {
            // Otherwise the personal account's terms apply: 14 days and 2 percent on a document
            // dated the 1st give a discount deadline on the 15th. Other accounts leave both values
            // at zero and nothing is set.
            int skontoZeitspanne = 0;
            decimal skontoInProzent = 0;
            (konto as Personenkonto)?.GetSkontodaten(buchung.Belegdatum, out skontoZeitspanne, out skontoInProzent);

            if (skontoZeitspanne > 0 && skontoInProzent > decimal.Zero)
            {
              opos.SkontoZiel = opos.Belegdatum.AddDays(skontoZeitspanne);
              opos.SkontoInProzent = skontoInProzent;
            }
          }

          // The sign follows the account type. Creditor accounts flip it so the invoice amount is
          // positive. Any other type is rejected.
          if (konto.Typ == KontenTypen.Sachkonto || konto.Typ == KontenTypen.Debitor)
          {
            opos.Rechnungsbetrag = teilbuchungSummeSeperat;
          }
          else if (konto.Typ == KontenTypen.Kreditor)
          {
            opos.Rechnungsbetrag = teilbuchungSummeSeperat * -1;
          }
          else
          {
            throw new InvalidOperationException("Unbekannter Kontentyp für das Konto mit der Id " + opos.KontoId);
          }

          // Only new items, changed items, or items whose payment plan changed are considered for
          // saving.
          if (opos.Id == 0 || opos.Changed || opos.HasChangedZahlungsplan)
          {
            // Such an item is saved when any of its amounts is non-zero and it has a document
            // number or a payment plan.
            if (opos.Rechnungsbetrag != decimal.Zero || opos.Zahlungsbetrag != decimal.Zero || opos.Skontobetrag != decimal.Zero)
            {
              if (!string.IsNullOrEmpty(opos.Belegnummer) || opos.OposZahlungsplanId > 0 || opos.OposZahlungsplan != null )
              {
                rval.Add(opos);
              }
            }
            else if (opos.Id > 0)
            {
              // A stored item whose amounts are all zero is put back into the stored list, so the
              // caller deletes it.
              existingBuchungOpose.Add(opos);
            }
          }
        }
      }

      // Items that failed the document-number or payment-plan test are neither saved nor deleted.
      return rval;
    }
  }
}
