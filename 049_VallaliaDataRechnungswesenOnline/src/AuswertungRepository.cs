/*
 * Forwards reporting and evaluation requests for accounting data to a remote Fibu web service and
 * turns its answers back into local objects. Each method resolves a FibuServiceClient through the
 * base class and calls one service operation. Structured results are unpacked from the returned
 * TransportBox with TransportCompressor.UnBox, and complex arguments are packed with
 * TransportCompressor.Box. Collection arguments are sent as arrays, and a null collection is sent
 * as null. Any exception raised along the way goes to TranslateException, and the exception it
 * returns is thrown in its place. The class keeps no fields, so nothing is shared between calls
 * apart from what the base class holds.
 */
using Vallalia;
using Vallalia.BusinessObjects;
using Vallalia.Data.Online;
using Vallalia.Data.Online.WebFibu;
using Vallalia.Data.Rechnungswesen.Repositories;
using Vallalia.Rechnungswesen;
using Vallalia.Rechnungswesen.Design;
using Vallalia.Rechnungswesen.Kostenstellen;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;

namespace Vallalia.Data.Rechnungswesen.Online.Repositories
{
  public sealed class AuswertungRepository : OnlineRepositoryBase, IAuswertungRepository
  {
    /// <summary>
    /// The factory is only handed to the base class; this class keeps no reference of its own.
    /// </summary>
    public AuswertungRepository(OnlineDataFactory dataFactory)
      : base(dataFactory)
    {
    }

    // Methods

    public bool HasFibuKostenstellenLizenz(long mandantId)
    {
      try
      {
        // A plain bool comes back from the service directly, so no TransportBox unpacking is
        // involved.
        return this.ResolveWebservice<FibuServiceClient>().HasFibuKostenstellenLizenz(mandantId);
      }
      catch (Exception exception)
      {
        throw this.TranslateException(exception);
      }
    }

    public SortedDictionary<string, CultureInfo> GetCulturesUsable(IEnumerable<string> culturesNames)
    {
      try
      {
        // The null-conditional ToArray sends null instead of throwing when culturesNames is null;
        // the returned string array is checked before use.
        var strArray = this.ResolveWebservice<FibuServiceClient>().GetCulturesUsable(culturesNames?.ToArray());
        // A null or empty answer yields a new empty dictionary rather than null, so callers can
        // always enumerate the result. Otherwise Gliederung.GetCulturesUsable builds the
        // name-to-CultureInfo map from the returned names. For example, if the service returns an
        // empty array, the result is a SortedDictionary with Count 0.
        return (strArray == null || !(strArray).Any()) ? new SortedDictionary<string, CultureInfo>() : Gliederung.GetCulturesUsable(strArray);
      }
      catch (Exception exception)
      {
        throw this.TranslateException(exception);
      }
    }

    public SolmerexBwaSimple LoadSolmerexBwaSimple(long gliederungId, long kontenplanNr, bool loadKonten, DateTime stichtag)
    {
      try
      {
        FibuServiceClient client = this.ResolveWebservice<FibuServiceClient>();
        TransportBox data = client.LoadSolmerexBwaSimple(gliederungId, kontenplanNr, loadKonten, stichtag);
        // A missing box is mapped to null instead of being passed to UnBox, so callers must be
        // ready for a null SolmerexBwaSimple.
        return (data == null) ? null : TransportCompressor.UnBox<SolmerexBwaSimple>(data);
      }
      catch (Exception exception)
      {
        throw this.TranslateException(exception);
      }
    }

    public Dictionary<long, GliederungBase> LoadGliederungListMandant(long mandantId, bool ohneHilfsgliederungen, IEnumerable<Gliederungstyp> typen)
    {
      try
      {
        FibuServiceClient client = this.ResolveWebservice<FibuServiceClient>();
        TransportBox outValue = client.LoadGliederungListMandant(mandantId, ohneHilfsgliederungen, typen?.ToArray());
        // Unlike LoadSolmerexBwaSimple, there is no null check here; the box goes to UnBox exactly
        // as received.
        return TransportCompressor.UnBox<Dictionary<long, GliederungBase>>(outValue);
      }
      catch (Exception exception)
      {
        throw this.TranslateException(exception);
      }
    }

    public Dictionary<long, List<string>> LoadGliederungMultiLingCultures(IEnumerable<long> gliederungIds)
    {
      try
      {
        FibuServiceClient client = this.ResolveWebservice<FibuServiceClient>();
        TransportBox outValue = client.LoadGliederungMultiLingCultures(gliederungIds?.ToArray());
        return TransportCompressor.UnBox<Dictionary<long, List<string>>>(outValue);
      }
      catch (Exception exception)
      {
        throw this.TranslateException(exception);
      }
    }

    public string GenerateReportDokumentName(ReportBaseEx report, ReportSettingsBase settings, long mandantId, long wirtschaftsjahrId, DateTime stichtag, string alternateDokName)
    {
      try
      {
        FibuServiceClient client = this.ResolveWebservice<FibuServiceClient>();
        // Report and settings are boxed independently; either may be null and is then sent as a
        // null box rather than an empty one.
        TransportBox reportBox = (report != null) ? TransportCompressor.Box<ReportBaseEx>(report) : null;
        TransportBox settingBox = (settings != null) ? TransportCompressor.Box<ReportSettingsBase>(settings) : null;
        return client.GenerateReportDokumentName(reportBox, settingBox, mandantId, wirtschaftsjahrId, stichtag, alternateDokName);
      }
      catch (Exception exception)
      {
        throw this.TranslateException(exception);
      }
    }

    public string GenerateReportDokumentName(ReportFileSimple fileReport, ReportFileSettings settings, long mandantId, long wirtschaftsjahrId, DateTime stichtag, string alternateDokName)
    {
      try
      {
        FibuServiceClient client = this.ResolveWebservice<FibuServiceClient>();
        TransportBox fileReportBox = (fileReport != null) ? TransportCompressor.Box<ReportFileSimple>(fileReport) : null;
        TransportBox settingBox = (settings != null) ? TransportCompressor.Box<ReportFileSettings>(settings) : null;
        // This overload calls the separately named operation GenerateReportDokumentName2, because
        // the service client distinguishes the file-report variant by name rather than by
        // parameter types.
        return client.GenerateReportDokumentName2(fileReportBox, settingBox, mandantId, wirtschaftsjahrId, stichtag, alternateDokName);
      }
      catch (Exception exception)
      {
        throw this.TranslateException(exception);
      }
    }

    public Dictionary<long, ReportBaseEx> LoadReports(ArchivKennzeichnen archiv, IEnumerable<ReportTypes> types, ReportLoadParameters parameters)
    {
      try
      {
        FibuServiceClient client = this.ResolveWebservice<FibuServiceClient>();
        // Types are turned into an array, and the load parameters are boxed only when present, so
        // both may reach the service as null.
        TransportBox data = client.LoadReports(archiv, types?.ToArray(), (parameters != null) ? TransportCompressor.Box<ReportLoadParameters>(parameters) : null);
        return TransportCompressor.UnBox<Dictionary<long, ReportBaseEx>>(data);
      }
      catch (Exception exception)
      {
        throw this.TranslateException(exception);
      }
    }

    public Dictionary<long, ReportFileSimple> LoadReportFilesSimple(ArchivKennzeichnen archiv)
    {
      try
      {
        FibuServiceClient client = this.ResolveWebservice<FibuServiceClient>();

        TransportBox data = client.LoadReportFilesSimple(archiv);
        return TransportCompressor.UnBox<Dictionary<long, ReportFileSimple>>(data);
      }
      catch (Exception exception)
      {
        throw this.TranslateException(exception);
      }
    }

    public Dictionary<long, ReportSettingsGroupBase> LoadReportSettingsGroups(ArchivKennzeichnen archivKz, bool fuerESt)
    {
      try
      {
        FibuServiceClient client = this.ResolveWebservice<FibuServiceClient>();
        // This archive-based overload and the mandant-based one below call different service
        // operations, LoadReportSettingsGroupsArchiv and LoadReportSettingsGroupsMandant. Both
        // unpack the same dictionary type keyed by long.
        TransportBox outValue = client.LoadReportSettingsGroupsArchiv(archivKz, fuerESt);
        return TransportCompressor.UnBox<Dictionary<long, ReportSettingsGroupBase>>(outValue);
      }
      catch (Exception exception)
      {
        throw this.TranslateException(exception);
      }
    }

    public Dictionary<long, ReportSettingsGroupBase> LoadReportSettingsGroups(long mandantId, bool fuerESt)
    {
      try
      {
        FibuServiceClient client = this.ResolveWebservice<FibuServiceClient>();
        TransportBox outValue = client.LoadReportSettingsGroupsMandant(mandantId, fuerESt);
        return TransportCompressor.UnBox<Dictionary<long, ReportSettingsGroupBase>>(outValue);
      }
      catch (Exception exception)
      {
        throw this.TranslateException(exception);
      }
    }

    public ReportSettingsGroup LoadReportSettingsGroup(long groupId)
    {
      try
      {
        FibuServiceClient client = this.ResolveWebservice<FibuServiceClient>();
        TransportBox outValue = client.LoadReportSettingsGroup(groupId);
        // As in LoadSolmerexBwaSimple, a null box is returned as null, so the caller must handle a
        // missing group.
        return (outValue == null) ? null : TransportCompressor.UnBox<ReportSettingsGroup>(outValue);
      }
      catch (Exception exception)
      {
        throw this.TranslateException(exception);
      }
    }

    public Dictionary<long, string> LoadHeaders(IEnumerable<ReportTypes> types)
    {
      try
      {
        FibuServiceClient client = this.ResolveWebservice<FibuServiceClient>();
        // Headers come back as text keyed by a long id; a null types argument is sent as a null
        // array.
        TransportBox outValue = client.LoadReportHeaders(types?.ToArray());
        return TransportCompressor.UnBox<Dictionary<long, string>>(outValue);
      }
      catch (Exception exception)
      {
        throw this.TranslateException(exception);
      }
    }

    public Dictionary<long, string> LoadFooters(IEnumerable<ReportTypes> types)
    {
      try
      {
        FibuServiceClient client = this.ResolveWebservice<FibuServiceClient>();
        // Mirrors LoadHeaders but uses the footer operation, so both lookups follow the same null
        // and unpacking rules.
        TransportBox outValue = client.LoadReportFooters(types?.ToArray());
        return TransportCompressor.UnBox<Dictionary<long, string>>(outValue);
      }
      catch (Exception exception)
      {
        throw this.TranslateException(exception);
      }
    }

    public List<int> LoadIABJahre(long mandantId)
    {
      try
      {
        FibuServiceClient client = this.ResolveWebservice<FibuServiceClient>();
        // The service's int array is copied into a new List by ToList. A null answer would make
        // ToList throw ArgumentNullException, which the catch block then passes through
        // TranslateException like any other failure.
        return client.LoadMandantIABJahre(mandantId).ToList();
      }
      catch (Exception exception)
      {
        throw this.TranslateException(exception);
      }
    }


  }
}
