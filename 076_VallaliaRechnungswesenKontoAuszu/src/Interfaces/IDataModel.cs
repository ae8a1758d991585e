/*
 * Defines the data layer behind the statement manager. It loads and saves accounts, statements,
 * bookings, settings and searches, and it also manages comments through IKommentareManagement.
 * Long loads take no progress object: they report through setMax/setCurrent-style callbacks and
 * stream each row to an add callback, then return only a list of strings. Many settings come in
 * Load/Save/Clear groups keyed by an everyOne flag, and lookups for cost units, cost centres and
 * tax keys come in matching overload sets. The file also declares an internal keyboard hook
 * interface.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Forms;
using Vallalia.Common.OsTools.Annotations;
using Vallalia.Common.OsTools.Statistics;
using Vallalia.Data;
using Vallalia.Data.Graph;
using Vallalia.Data.Stammdaten;
using Vallalia.Rechnungswesen.Kommentare;
using Vallalia.Rechnungswesen.KontoAuszugManager.Data;
using Vallalia.Rechnungswesen.KontoAuszugManager.Lib.Models;
using Vallalia.Rechnungswesen.Maske.Dokumente;
using DrariRia;

namespace Vallalia.Rechnungswesen.KontoAuszugManager.Lib.Interfaces
{
    [PublicAPI]
    public interface IDataModel : IDisposable, IKommentareManagement
    {
        /// <summary>
        /// Same signature as IApplicationModel.CollectStatistics.
        /// </summary>
        void CollectStatistics(int feature, int count);

        TransferExternalKAMBaseManagement DokumenteManagement { get; }

        IBuchungBaseManagement MaskeManagement { get; }

        INamedKonto Konto(long kontoId);

        /// <summary>
        /// Batch form of Konto: it takes many ids and returns one list.
        /// </summary>
        List<INamedKonto> Konten(IEnumerable<long> kontoIds);

        [PublicAPI]
        Kostenstelle LoadKostenstelle(long kostenstellenId);

        /// <summary>
        /// Progress goes through the four callbacks, so a caller that needs no progress must still
        /// pass delegates. The last flag is the same choice that LoadAuszuege and
        /// LoadAuszuegeAndOrdneZu take as buchungsStattValutaDatum.
        /// </summary>
        List<KamClearingKonto> LoadKamData(
            long kontoId,
            Action<string> setMessage,
            Action<bool> setIndeterminate,
            Action<double> setMaximum,
            Action<double> setValue,
            bool keineBuchungen,
            bool buchungsDatumStattValutaDatum);

        KAMMandantSettings MandantSettings { get; }

        void SaveMandantSettings(KAMMandantSettings mandantSettings);

        void SaveUmsatz(KAMBuchung umsatzKamBuchung);

        Wirtschaftsjahr Wirtschaftsjahr { get; }

        DateTime Stichtag { get; }

        bool IsAdmin { get; }

        bool IsMandantAdmin { get; }

        bool CanImportLocalSta { get; }

        bool HasBankbewegungenLoeschenPrivilege { get; }

        bool HasBankbewegungenBuchenPrivilege { get; }

        bool IsOnline { get; }

        Mandant Mandant { get; }

        /// <summary>
        /// Takes a nullable stichtag while the Stichtag property is a non-nullable DateTime, and
        /// reports the outcome as a bool.
        /// </summary>
        bool DefineZeitraum(Wirtschaftsjahr wirtschaftsjahr, DateTime? stichtag);

        List<KAMSuche> LoadKamSuchen();

        void SaveKamSuche(KAMSuche kamSuche);

        void DeleteKamSuche(KAMSuche verweisKamSuche);

        void ShowKontoblatt(long kontoId, long buchungsId);

        void ShowKontoauszuege(long kontoId, long buchungsId);

        /// <summary>
        /// The everyOne flag is passed the same way to the matching Save call, so a load and a save
        /// must use the same value to reach the same stored entry.
        /// </summary>
        MatchScoreModel LoadMatchScore(bool everyOne);

        void SaveMatchScore(MatchScoreModel matchScoreModel, bool everyOne);

        void ClearMandantScoreSettings();

        string LoadBausteine(bool everyOne, string verwendung);

        void SaveBausteine(string bausteine, bool everyOne, string verwendung);

        void ClearMandantBausteine(string verwendung);

        string LoadDbtKrdKndNrPattern(bool everyOne);

        void ClearDbtKrdKndNrPattern(bool everyOne);

        void SaveDbtKrdKndNrPattern(string dbtKrdKndNrPattern, bool everyOne);

        List<KamCsvImportSettings> LoadCsvImportSettings(bool everyOne);

        /// <summary>
        /// Takes any number of settings through params and returns them as an array.
        /// </summary>
        KamCsvImportSettings[] SaveCsvImportSettings(params KamCsvImportSettings[] settings);

        void DeleteKamBuchung(KAMBuchung buchung);

        /// <summary>
        /// Returns the messages and a bool as one tuple instead of throwing.
        /// </summary>
        Tuple<List<string>, bool> ValidateBuchung(BuchungBilanz buchung);

        /// <summary>
        /// LoadAuszug and LoadAuszuegeAndOrdneZu share the addUmsatz shape (double,
        /// KamClearingUmsatz, bool). LoadAuszuege instead hands each row as (double,
        /// KamClearingAuszug, KamClearingUmsatz), so a caller that switches between these loaders
        /// must change its callback too.
        /// </summary>
        List<string> LoadAuszug(
            long kamAuszugId,
            Action<double> setMax,
            Action<double> setCurrent,
            Action<double, KamClearingUmsatz, bool> addUmsatz);

        List<string> LoadAuszuege(
            long kamSachKontoId,
            long kamClearingKontoId,
            Action<double> setMax,
            Action<double> setCurrent,
            Action<double, KamClearingAuszug, KamClearingUmsatz> addUmsatz,
            bool buchungsStattValutaDatum);

        /// <summary>
        /// Besides the rows, this loader streams accounts, open items, payment plans, searches,
        /// assignments keyed by long, and per-row validation results through separate sinks. Every
        /// sink must be supplied.
        /// </summary>
        List<string> LoadAuszuegeAndOrdneZu(
            long kamSachKontoId,
            long kamClearingKontoId,
            Action<double> setMax,
            Action<double> setCurrent,
            Action<double, KamClearingUmsatz, bool> addUmsatz,
            Action<INamedKonto> addKonto,
            Action<OposBeleg> addOposBeleg,
            Action<OposZahlungsplan> addOposZahlungsplan,
            Action<KAMSuche> addKamSuche,
            Action<long, KamZuordnung> addZuordnung,
            Action<long, int, BuchungBilanzModel, SaveInfoType, List<string>> setValidation,
            bool readOnly,
            bool buchungsStattValutaDatum);

        bool UploadStaFile(string file);

        long SachKontoIdFromKamAuszugId(long kontoAuszugId);

        KAMKontoauszug LoadKamAuszug(long kamAuszugId);

        GlobalKamOptions LoadGlobalOptions();

        void SaveGlobalOptions(GlobalKamOptions options);

        bool OposAusgleichStarterShowDialog(Window owner, BuchungBilanz buchung);

        bool ShowStammdatenKonto(Window owner, long mandantId, long kontoId);

        void UpdateStammdatenPersonenkonto(long personenkontoId, string name, string kdNummer, string iban);

        /// <summary>
        /// Kostentraeger, Kostenstelle and Steuerschluessel each have three lookups: free text
        /// capped by maxResults, a numeric id, and a unique name or id string. SearchKonto has only
        /// the free-text form.
        /// </summary>
        IList<ISearchResult> SearchKostentraeger(string searchText, int maxResults);

        ISearchResult SearchKostentraeger(long id);

        ISearchResult SearchKostentraeger(string uniqueNameOrId);

        IList<ISearchResult> SearchKostenstelle(string searchText, int maxResults);

        ISearchResult SearchKostenstelle(long id);

        ISearchResult SearchKostenstelle(string uniqueNameOrId);

        IList<ISearchResult> SearchSteuerschluessel(string searchText, int maxResults);

        ISearchResult SearchSteuerschluessel(long id);

        ISearchResult SearchSteuerschluessel(string uniqueNameOrId);

        IList<ISearchResult> SearchKonto(string searchText, int maxResults);

        string TranslateBuchungTextbaustein(long buchungTextbausteinId);

        Dictionary<OposBeleg, IList<OposZahlungsplan>> LoadOposBelegeByZahlungsplanIds(
            IEnumerable<long> oposZahlungsPlanIds);

        /// <summary>
        /// The reason for a refused lock comes back through lockMessage. UnlockKonto takes the same
        /// kontoId.
        /// </summary>
        bool LockKonto(long kontoId, out string lockMessage);

        void UnlockKonto(long kontoId);

        string SachbearbeiterFromKuerzel(string sbKuerzel);

        void CallKontoblatt(long kontoId, long buchungId);

        /// <summary>
        /// Batch id lookups that go with the single-id Search overloads.
        /// </summary>
        IList<ISearchResult> Steuerschluessels(IList<long> rest);

        IList<ISearchResult> Kostenstellen(IList<long> rest);

        /// <summary>
        /// LoadConfig and SaveConfig address a value by the same key set of perMandant, user,
        /// program, section and key. On load, defaultValue supplies the type and the fallback.
        /// </summary>
        T LoadConfig<T>(bool perMandant, string userName, string programName, string sectionName, string keyName,
            T defaultValue);

        void SaveConfig<T>(bool perMandant, string userName, string programName, string sectionName, string keyName,
            T value);

        /// <summary>
        /// Dumps are saved as objects but deleted by their kamBuchungIds.
        /// </summary>
        void SaveBuchungBilanzDumps(IEnumerable<BuchungBilanzDump> dumps);

        void DeleteBuchungBilanzDumps(IEnumerable<long> kamBuchungIds);

        void SaveUserBuchungPreselect(long kamBuchungId, FilterMode filterMode, string filterText);

        /// <summary>
        /// Returns only the filter mode and text. The kamBuchungId passed to
        /// SaveUserBuchungPreselect is not part of the result.
        /// </summary>
        Tuple<FilterMode, string> LoadUserBuchungFilter();

        void SaveImportedData(IEnumerable<KamClearingKonto> data, string importedFile);

        void CancelZuordnung();

        KamBuchungFinished FinishKamBuchung(long kamBuchungId, long buchungBilanzId);

        /// <summary>
        /// Input, results and errors are each dictionaries keyed by long. Errors come back through
        /// fehler instead of an exception.
        /// </summary>
        Dictionary<long, List<ExternBuchung>> BookMany(Dictionary<long, BuchungBilanzModel> buchungen,
            Action<string, bool, double?, double?> setStatus,
            out Dictionary<long, List<string>> fehler);

        Dictionary<long, decimal> LoadKontenwerte(IEnumerable<long> kontenIds);

        /// <summary>
        /// Takes a Windows Forms IWin32Window owner, while the other dialog methods take a WPF
        /// Window.
        /// </summary>
        void CheckShowDialogUStVA13b(IWin32Window owner, BuchungBilanzModel buchung);

        IDataFactory RegisterDataFactory();
    }

    [PublicAPI]
    internal interface IDigestKeyboard
    {
        /// <summary>
        /// Fully qualified because System.Windows.Input is not imported. An unqualified
        /// KeyEventArgs would resolve to the one from the imported System.Windows.Forms.
        /// </summary>
        bool DigestCommand(System.Windows.Input.KeyEventArgs keyEventArgs);
    }
}
