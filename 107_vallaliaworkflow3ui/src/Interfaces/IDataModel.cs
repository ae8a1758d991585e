/*
 * Declares the data-access contract the UI works through: loading and caching mandants, supplier
 * and customer account lists, and loading, locking, saving, booking and exporting workflow
 * objects. It also covers process templates and their task positions, reviewer groups, general and
 * per-mandant settings, and checks of document numbers, IBANs and VAT ids. Because it extends
 * IDisposable, an implementation has to be disposed once the UI stops using it. Several methods
 * pair a bool or object result with out or ref error values that the caller reads after the call.
 */
using Vallalia;
using Vallalia.Common.OsTools;
using Vallalia.Data;
using Vallalia.Interfaces;
using Vallalia.Rechnungswesen;
using DrariRia;
using Vallalia.Workflow;
using vallalia.workflow3.ui.Models;
using System;
using System.Collections.Generic;
using System.Windows;
using Kanzlei = Vallalia.Kanzlei;

namespace vallalia.workflow3.ui.Interfaces
{
  interface IDataModel : ICommonDataModel, IDisposable
  {
    void CollectStatistics(int feature, int count);

    bool HasGiroLic { get; }

    bool IsSingleMandant { get; }

    bool CanExecCockpitPro { get; }

    /// <summary>
    /// Returns a function rather than a list, so the list is only produced when the caller invokes
    /// it with the bool argument; the same shape is used for customers below.
    /// </summary>
    Func<bool, List<KontoModel>> GetLieferanten(MandantContainer mandant);

    Func<bool, List<KontoModel>> GetKunden(MandantContainer mandant);

    MandantContainer GetMandant(long mandantId, bool ensureDetails);

    bool HasGebuchteMandanten { get; }

    /// <summary>
    /// The search period is given as a start and an end date.
    /// </summary>
    IList<MandantContainer> LoadMandanten(DateTime suchzeitraumstart, DateTime suchzeitraumende);

    MandantContainer StartupMandantContainer { get; set; }

    string DriveInfo { get; }

    string LicenseInfo { get; }

    string Licensee { get; }

    IAutoSuggestProvider ErfassungsTextAutoSuggestionProvider { get; }

    ICollection<IProzessListItem> LoadProzessListItems(List<ProzessDataModel> prozessVorlagen, bool alleCockpitsAnzeigen);

    bool Cockpitten(WorkflowObjekt workflowObjekt, Kanzlei.DokBase document);

    bool CreateAdresse(Window parentWindow);

    Vallalia.Common.SysInfoLoader GetSysInfoLoader();

    void StartEdLohn(bool forceDemo);

    IList<MandantContainer> GetGebuchteMandanten();

    void ResetGebuchteMandanten(long mandantId);

    bool DoTorderelExport(Window parentWindow, MandantContainer mandant);

    /// <summary>
    /// C# requires the implementation to assign the out error string on every return, so callers
    /// can read it after each call alongside the returned item.
    /// </summary>
    WorkflowItem SaveObjekt(WorkflowItem workflowObjekt, out string error);

    /// <summary>
    /// Asynchronous: the returned task yields a string once the export into destFolder completes.
    /// </summary>
    System.Threading.Tasks.Task<string> TorderelExtfExport(WorkflowItemModel item, string destFolder);

    bool Transfer(WorkflowItemModel item, Konto interimsKonto, bool mitKommentaren, out List<string> error);

    /// <summary>
    /// When maxCount is omitted it is 0; how 0 limits the result is up to the implementation.
    /// </summary>
    List<WorkflowItem> LoadAll(WorkflowStatus status, int maxCount = 0);

    /// <summary>
    /// Omitting the token passes default, a token that never signals cancellation.
    /// </summary>
    WorkflowItem LoadObjekt(long id, System.Threading.CancellationToken cancellationToken = default);

    /// <summary>
    /// Besides the lock object, two out flags named isNewer and isArchived are returned, and the
    /// implementation must set both on every return.
    /// </summary>
    IObjectLock LockObjekt(long workflowObjektId, DateTime timestamp, bool allowArchived, out bool isNewer, out bool isArchived);

    /// <summary>
    /// The first overload, keyed by template and process ids, also returns a host position Guid
    /// through an out parameter; the overload further down takes a list item and a single position
    /// instead.
    /// </summary>
    Dictionary<Kanzlei.ProzAufgabenList, Dictionary<Guid, Kanzlei.ProzAufgabenPos>> LoadAufgabenPositionen(List<ProzessDataModel> prozessPositionen, CockpitMethodenTypen methode, long vorlageId, long prozessId, string zuordnung, out Guid hostPositionGuid);

    Dictionary<long, PrueferGruppe> LoadPrueferGruppen(System.Threading.CancellationToken cancellationToken = default);

    void SavePrueferGruppen(PrueferGruppe[] groups);
    bool Buchen(WorkflowItemModel item, Konto interimsKonto, bool mitKommentaren, out List<string> error);

    /// <summary>
    /// Unlike Transfer and Buchen, the error list is passed by ref, so the caller must assign it
    /// before the call and the method may add to or replace it.
    /// </summary>
    bool Datevven(WorkflowItemModel item, string zipFileName, Konto interimsKonto, string absender, bool bezahlt, ref List<string> error);

    /// <summary>
    /// The generic parameter lets one method read settings of any type, with defaultValue supplying
    /// the value when none is found.
    /// </summary>
    T GetSetting<T>(string section, string key, T defaultValue);

    void SetSetting<T>(string section, string key, T value);

    /// <summary>
    /// The action is handed over to run under the lock, and the bool reports the outcome.
    /// </summary>
    bool LockSettings(Action lockedAction);

    string FreeTextDialog(Window owner, string title, string label);

    List<IProzessListItem> LoadProzessVorlagen();

    List<Kanzlei.ProzPositionBase> LoadProzessVorlagenPositionen(IProzessListItem item);

    Dictionary<Kanzlei.ProzAufgabenList, Dictionary<Guid, Kanzlei.ProzAufgabenPos>> LoadAufgabenPositionen(IProzessListItem item, Kanzlei.ProzPositionBase prozessPosition);

    #region Kundeninfo --> ZisMandat

    List<KundeninfoGruppe> LoadZisHauptGruppen();

    List<KundeninfoWert> LoadZisVorlageWerte(List<long> ids);

    /// <summary>
    /// Takes a list of reviewer group ids together with the process item and returns a list of ids.
    /// </summary>
    List<long> LoadZisPrueferGruppen(IProzessListItem prozessListItem, List<long> zisPrueferGruppenIds);

    #endregion

    bool CheckBelegnummer(long kontoId, string belegNummer);

    bool CheckIban(string iban);

    string CalculateIban(string iban, string ibanRegel, string konto, string land);

    string CheckUstId(string ustId);

    /// <summary>
    /// Unlike GetMandantSettings, this method has no default for standardSettings, so the caller
    /// always supplies it.
    /// </summary>
    MandantSettingsModel ReadMandantSettings(long mandantId, BelegFeldCollection standardSettings);

    /// <summary>
    /// Gets mandant settings for a given mandantId from cache. Settings are read from file at first access or if file has been modified since last read.
    /// If file is missing or standardSettings is not null settings will also be saved for subsequent access. If standardSettings is not null this means
    /// a mandant has been added by a user and all settings are to be reset with standard settings.
    /// </summary>
    /// <param name="mandantId">The mandants id.</param>
    /// <param name="standardSettings">The standard settings or <c>null</c>.</param>
    /// <returns>Mandant settings for given mandantId.</returns>
    MandantSettingsModel GetMandantSettings(long mandantId, BelegFeldCollection standardSettings = null);
    /// <summary>
    /// Empties the cache described for GetMandantSettings, so the next call reads the file again.
    /// </summary>
    void ClearMandantSettingsCache();

    void SaveMandantSettings(MandantSettingsModel settings);

    /// <summary>
    /// The bank code and account number are passed as long values, while all other contact and tax
    /// fields are strings.
    /// </summary>
    Kreditor CreateLieferant(MandantContainer mandant,
                             bool natuerlichePerson,
                             Geschlechter geschlecht,
                             string name,
                             string vorname,
                             string branche,
                             string laenderCode,
                             string plz,
                             string ort,
                             string strasse,
                             string hausnummer,
                             long blz,
                             string telefon,
                             string telefax,
                             string telefonMobil,
                             string eMail,
                             string iban,
                             string bic,
                             long kontonummer,
                             string steuernummer,
                             string ustId);

    /// <summary>
    /// Takes a Kreditor, for example one built by CreateLieferant, and returns the matching
    /// KontoModel for the selected mandant.
    /// </summary>
    KontoModel AddLieferant(MandantContainer selectedMandant, Kreditor kreditor);

    long FindMandantProzess(long mandantId);
  }
}
