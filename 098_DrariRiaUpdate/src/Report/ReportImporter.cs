/*
 * Writes an exported ReportFileDatas into the database under one transaction, reports first and
 * then report files. Each report has its creator id cleared and every header/footer id rewritten
 * from the exporting side's id to the local one. The id goes to a Guid through the container's
 * HeaderFooters map, and the Guid goes to a local id through a query cached in headerFooterIds.
 * After saving, basis-archive reports and report files that were not part of the import are
 * removed. The cache is emptied at the start of each StartImport call.
 */
using System;
using System.Collections.Generic;
using System.Data.Common;
using Vallalia;
using Vallalia.Data;
using Vallalia.Rechnungswesen;
using Vallalia.Rechnungswesen.Design;
using DrariRia;

namespace DrariRia.Update.Report
{
  sealed class ReportImporter : ReportManager
  {
    /// <summary>
    /// Maps a header/footer Kenner to its local id, or to 0 when no row matched; filled by
    /// LoadHeaderFooterId.
    /// </summary>
    readonly Dictionary<Guid, long> headerFooterIds;

    internal ReportImporter(ManagerPool pool)
      : base(pool)
    {
      this.headerFooterIds = new Dictionary<Guid, long>();
    }

    public void StartImport(ReportFileDatas reportDatas)
    {
      if(reportDatas == null)
        throw new ArgumentNullException("reportDatas");

      // Clearing here stops ids resolved in an earlier import, possibly against other data, from
      // being reused.
      headerFooterIds.Clear();

      using (DbTransaction tac = Pool.StartTransaction())
      {
        ImportReports(reportDatas);
        ImportReportFiles(reportDatas);

        // Disposing an uncommitted DbTransaction rolls it back, so an exception in either import
        // leaves both unsaved; when tac is null nothing is committed here.
        if (tac != null)
          tac.Commit();
      }
    }

    void ImportReports(ReportFileDatas reportDatas)
    {
      List<long> updatedIds = new List<long>();

      // Berichte
      foreach (ReportBaseEx eReport in reportDatas.Reports)
      {
        eReport.ErstelltVonFirmaId = 0L;

        // An id is kept only if the export listed it. For example, DefaultHeaderId 17 with
        // HeaderFooters[17] = G and a local row with kenner G and id 42 becomes 42. An id missing
        // from the map, or a G with no local row, becomes 0, meaning no header.
        if(eReport.DefaultHeaderId > 0L && reportDatas.HeaderFooters.ContainsKey(eReport.DefaultHeaderId))
        {
          eReport.DefaultHeaderId = LoadHeaderFooterId(reportDatas.HeaderFooters[eReport.DefaultHeaderId]);
        }
        else
        {
          eReport.DefaultHeaderId = 0L;
        }
        if (eReport.DefaultFooterId > 0L && reportDatas.HeaderFooters.ContainsKey(eReport.DefaultFooterId))
        {
          eReport.DefaultFooterId = LoadHeaderFooterId(reportDatas.HeaderFooters[eReport.DefaultFooterId]);
        }
        else
        {
          eReport.DefaultFooterId = 0L;
        }

        ReportBilanz repBil = eReport as ReportBilanz;
        if(repBil != null)
        {
          if(repBil.BilanzType == ReportBilanzTypes.Gliederung || 
            repBil.BilanzType == ReportBilanzTypes.Kapitalkontenentwicklung)
          {
            // The same remapping runs for the eight header/footer ids in the Bilanz settings of
            // Gliederung and Kapitalkontenentwicklung reports.
            ReportSettingsBilanz settings = ReportUtils.CreateSettings(repBil, true) as ReportSettingsBilanz;
            if(settings != null)
            {
              if(settings.ListeGlied.HeaderBilId > 0L && reportDatas.HeaderFooters.ContainsKey(settings.ListeGlied.HeaderBilId))
                settings.ListeGlied.HeaderBilId = LoadHeaderFooterId(reportDatas.HeaderFooters[settings.ListeGlied.HeaderBilId]);
              else
                settings.ListeGlied.HeaderBilId = 0L;

              if(settings.ListeGlied.FooterBilId > 0L && reportDatas.HeaderFooters.ContainsKey(settings.ListeGlied.FooterBilId))
                settings.ListeGlied.FooterBilId = LoadHeaderFooterId(reportDatas.HeaderFooters[settings.ListeGlied.FooterBilId]);
              else
                settings.ListeGlied.FooterBilId = 0L;

              if(settings.ListeGlied.HeaderGuvId > 0L && reportDatas.HeaderFooters.ContainsKey(settings.ListeGlied.HeaderGuvId))
                settings.ListeGlied.HeaderGuvId = LoadHeaderFooterId(reportDatas.HeaderFooters[settings.ListeGlied.HeaderGuvId]);
              else
                settings.ListeGlied.HeaderGuvId = 0L;

              if(settings.ListeGlied.FooterGuvId > 0L && reportDatas.HeaderFooters.ContainsKey(settings.ListeGlied.FooterGuvId))
                settings.ListeGlied.FooterGuvId = LoadHeaderFooterId(reportDatas.HeaderFooters[settings.ListeGlied.FooterGuvId]);
              else
                settings.ListeGlied.FooterGuvId = 0L;

              if(settings.ListeKapitalkonten.HeaderEigenkapitalId > 0L && reportDatas.HeaderFooters.ContainsKey(settings.ListeKapitalkonten.HeaderEigenkapitalId))
                settings.ListeKapitalkonten.HeaderEigenkapitalId = LoadHeaderFooterId(reportDatas.HeaderFooters[settings.ListeKapitalkonten.HeaderEigenkapitalId]);
              else
                settings.ListeKapitalkonten.HeaderEigenkapitalId = 0L;

              if(settings.ListeKapitalkonten.FooterEigenkapitalId > 0L && reportDatas.HeaderFooters.ContainsKey(settings.ListeKapitalkonten.FooterEigenkapitalId))
                settings.ListeKapitalkonten.FooterEigenkapitalId = LoadHeaderFooterId(reportDatas.HeaderFooters[settings.ListeKapitalkonten.FooterEigenkapitalId]);
              else
                settings.ListeKapitalkonten.FooterEigenkapitalId = 0L;

              if(settings.ListeKapitalkonten.HeaderFremdkapitalId > 0L && reportDatas.HeaderFooters.ContainsKey(settings.ListeKapitalkonten.HeaderFremdkapitalId))
                settings.ListeKapitalkonten.HeaderFremdkapitalId = LoadHeaderFooterId(reportDatas.HeaderFooters[settings.ListeKapitalkonten.HeaderFremdkapitalId]);
              else
                settings.ListeKapitalkonten.HeaderFremdkapitalId = 0L;

              if(settings.ListeKapitalkonten.FooterFremdkapitalId > 0L && reportDatas.HeaderFooters.ContainsKey(settings.ListeKapitalkonten.FooterFremdkapitalId))
                settings.ListeKapitalkonten.FooterFremdkapitalId = LoadHeaderFooterId(reportDatas.HeaderFooters[settings.ListeKapitalkonten.FooterFremdkapitalId]);
              else
                settings.ListeKapitalkonten.FooterFremdkapitalId = 0L;

              // Writes the remapped settings back onto repBil before the report is saved below.
              repBil.DefaultInheritedSettings = settings.CreateInheritedSettings();
            }
          }
        }

        base.SaveReport(eReport);

        // Only basis-archive reports count toward what is kept; the id is read after SaveReport
        // has run.
        if (eReport.ArchivKz == ArchivKennzeichnen.Basis)
        {
          updatedIds.Add(eReport.Id);
        }
      }

      // jetzt noch die vorhandenen Berichte löschen, die nicht in der Liste enthalten sind
      if (updatedIds.Count > 0)
      {
        // Runs only when at least one basis report was imported, so an empty import deletes
        // nothing. For example, existing basis ids 1, 2 and 3 with imported ids 1 and 3 leave only
        // 2 to be removed.
        Dictionary<long, ReportBaseEx> currentReports = LoadReports(ArchivKennzeichnen.Basis, new ReportTypes[0]);

        foreach (long id in updatedIds)
        {
          currentReports.Remove(id);
        }

        foreach (ReportBaseEx eRepo in currentReports.Values)
        {
          base.RemoveReport(eRepo);
        }
      }
    }

    void ImportReportFiles(ReportFileDatas reportDatas)
    {
      List<long> updatedIds = new List<long>();

      foreach (Vallalia.Rechnungswesen.Design.ReportFile eRepFile in reportDatas.ReportFiles)
      {
        eRepFile.ErstelltVonFirmaId = 0L;

        base.SaveReportFile(eRepFile);

        if (eRepFile.ArchivKz == ArchivKennzeichnen.Basis)
        {
          updatedIds.Add(eRepFile.Id);
        }
      }

      // jetzt noch die vorhandenen Berichte löschen, die nicht in der Liste enthalten sind
      if (updatedIds.Count > 0)
      {
        // Same rule as for reports: basis report files whose id was not saved in this import are
        // removed, and nothing is removed when no basis file came in.
        Dictionary<long, ReportFileSimple> currentReports = LoadReportFilesSimple(ArchivKennzeichnen.Basis);

        foreach (long id in updatedIds)
        {
          currentReports.Remove(id);
        }

        foreach (ReportFileSimple eRepo in currentReports.Values)
        {
          base.RemoveReportFile(eRepo.Id);
        }
      }
    }

    /// <summary>
    /// Returns 0 for Guid.Empty without a query. Otherwise the result is cached per Kenner for the
    /// rest of this import, including 0 when the query returns no row.
    /// </summary>
    long LoadHeaderFooterId(Guid kennung)
    {
      if(kennung == Guid.Empty)
        return 0L;

      long id;
      if(headerFooterIds.TryGetValue(kennung, out id))
      {
        return id;
      }

      // Only non-deleted rows of the Vallalia archive match. The Guid is passed as the value for
      // @kenner, not placed into the SQL text.
      string stmt = "SELECT id FROM headerfooterbase" +
        " WHERE geloescht = FALSE AND archivkz = " + (int)ArchivKennzeichnen.Vallalia + " AND kenner = @kenner";
      using (DbDataReader reader = VallaliaDataConnector.ExecuteReader(Pool.Connection, stmt, kennung))
      {
        if (reader.Read())
        {
          // If no row is read, id keeps the 0 that the failed TryGetValue left in it.
          id = VallaliaSQLValues.GetLong(reader, 0);
        }
      }

      headerFooterIds.Add(kennung, id);

      return id;
    }
  }
}
