/*
 * Collects the basis-archive reports and report files from the report store into one
 * ReportFileDatas for transfer. StartExport first copies every report and records, for each
 * report, every positive header or footer id it refers to as an id-to-Kenner pair. It then copies
 * every report file after compressing it. Header and footer lookups go through a dictionary that
 * lives for one ExportReports call, so each id is loaded from HeaderFooterManager at most once,
 * even when many reports share it. Every copy has ErstelltVonFirmaId set to 0.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using Vallalia.Rechnungswesen.Design;
using DrariRia;
using Vallalia.Rechnungswesen;
using Vallalia;

namespace DrariRia.Update.Report
{
  [EditorBrowsable(EditorBrowsableState.Never), CLSCompliant(false)]
  public sealed class ReportExporter : ReportManager
  {
    public ReportExporter(String laufwerk)
      : base(laufwerk)
    {
    }

    /// <summary>
    /// Returns a new container on each call; nothing is kept on the exporter between exports.
    /// </summary>
    public ReportFileDatas StartExport()
    {
      ReportFileDatas reportDatas = new ReportFileDatas();
      ExportReports(reportDatas);
      ExportReportFiles(reportDatas);

      return reportDatas;
    }

    void ExportReports(ReportFileDatas rd)
    {
      Dictionary<long, HeaderFooterBase> headerFooters = new Dictionary<long, HeaderFooterBase>();

      // Berichte exportieren
      foreach (ReportBaseEx eRep in base.LoadReports(ArchivKennzeichnen.Basis, new ReportTypes[0]).Values)
      {
        // The zeroed creator id is set on the clone, so eRep as loaded keeps its own value.
        ReportBaseEx cloneRep = (ReportBaseEx)eRep.Clone(true);
        cloneRep.ErstelltVonFirmaId = 0;

        rd.Reports.Add(cloneRep);

        CheckHeaderFooter(rd, cloneRep, headerFooters);
      }
    }

    /// <summary>
    /// Gathers distinct positive ids in kz1: the default header and footer, plus the eight
    /// header/footer ids in the Bilanz settings of balance reports of type Gliederung or
    /// Kapitalkontenentwicklung. Zero or a negative value means none and is skipped. Contains stops
    /// an id used twice, for example 5 as both the Bil and the Guv header, from being looked up
    /// twice.
    /// </summary>
    void CheckHeaderFooter(ReportFileDatas rd, ReportBase r, Dictionary<long, HeaderFooterBase> hfs)
    {
      List<long> kz1 = new List<long>();

      if(r.DefaultHeaderId > 0L && !kz1.Contains(r.DefaultHeaderId))
        kz1.Add(r.DefaultHeaderId);

      if(r.DefaultFooterId > 0L && !kz1.Contains(r.DefaultFooterId))
        kz1.Add(r.DefaultFooterId);

      ReportBilanz repBil = r as ReportBilanz;
      if(repBil != null)
      {
        if (repBil.BilanzType == ReportBilanzTypes.Gliederung ||
          repBil.BilanzType == ReportBilanzTypes.Kapitalkontenentwicklung)
        {
          ReportSettingsBilanz settings = ReportUtils.CreateSettings(repBil, true) as ReportSettingsBilanz;
          if (settings != null)
          {
            if(settings.ListeGlied.HeaderBilId > 0L && !kz1.Contains(settings.ListeGlied.HeaderBilId))
              kz1.Add(settings.ListeGlied.HeaderBilId);
            if(settings.ListeGlied.FooterBilId > 0L && !kz1.Contains(settings.ListeGlied.FooterBilId))
              kz1.Add(settings.ListeGlied.FooterBilId);
            if(settings.ListeGlied.HeaderGuvId > 0L && !kz1.Contains(settings.ListeGlied.HeaderGuvId))
              kz1.Add(settings.ListeGlied.HeaderGuvId);
            if(settings.ListeGlied.FooterGuvId > 0L && !kz1.Contains(settings.ListeGlied.FooterGuvId))
              kz1.Add(settings.ListeGlied.FooterGuvId);
            if(settings.ListeKapitalkonten.HeaderEigenkapitalId > 0L && !kz1.Contains(settings.ListeKapitalkonten.HeaderEigenkapitalId))
              kz1.Add(settings.ListeKapitalkonten.HeaderEigenkapitalId);
            if(settings.ListeKapitalkonten.FooterEigenkapitalId > 0L && !kz1.Contains(settings.ListeKapitalkonten.FooterEigenkapitalId))
              kz1.Add(settings.ListeKapitalkonten.FooterEigenkapitalId);
            if(settings.ListeKapitalkonten.HeaderFremdkapitalId > 0L && !kz1.Contains(settings.ListeKapitalkonten.HeaderFremdkapitalId))
              kz1.Add(settings.ListeKapitalkonten.HeaderFremdkapitalId);
            if(settings.ListeKapitalkonten.FooterFremdkapitalId > 0L && !kz1.Contains(settings.ListeKapitalkonten.FooterFremdkapitalId))
              kz1.Add(settings.ListeKapitalkonten.FooterFremdkapitalId);
          }
        }
      }

      // Ids already in rd are skipped, so Add does not throw on a key shared by two reports. A
      // null load result is cached in hfs too, so a missing id is loaded once and then left out of
      // rd.
      foreach (var id in kz1)
      {
        if(!rd.HeaderFooters.ContainsKey(id))
        {
          HeaderFooterBase test = null;
          if(!hfs.TryGetValue(id, out test))
          {
            test = Pool.GetManager<HeaderFooterManager>().LoadHeaderFooter(id);
            hfs.Add(id, test);
          }
          if(test != null)
          {
            rd.HeaderFooters.Add(test.Id, test.Kenner);
          }
        }
      }
    }

    void ExportReportFiles(ReportFileDatas rd)
    {
      foreach (ReportFileSimple eSimpleRepFile in base.LoadReportFilesSimple(ArchivKennzeichnen.Basis).Values)
      {
        // The simple list only supplies the ids; each full file is loaded one at a time.
        Vallalia.Rechnungswesen.Design.ReportFile eRepFile = base.LoadReportFile(eSimpleRepFile.Id);

        // Compression runs on the loaded file before cloning, so the clone is taken from the
        // compressed state.
        ReportManager.CompressReportFile(eRepFile);

        eRepFile = (Vallalia.Rechnungswesen.Design.ReportFile)eRepFile.Clone(true);
        eRepFile.ErstelltVonFirmaId = 0;
        rd.ReportFiles.Add(eRepFile);
      }
    }
  }
}
