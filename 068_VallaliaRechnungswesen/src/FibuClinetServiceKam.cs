// Nicht im ersten Commit: FibuClientService.Kam legt diese Klasse an. Die Mitglieder sind aus den Aufrufen
// des KontoauszugsmanagerDataModel geschrieben: je ein Durchreichen an die WCF-Operation des Fibu-Service
// (Vertrag 047 IFibuService); wo der Vertrag die Operation anders nennt oder ordnet, ruft es die des Vertrags.
using System;
using System.IO;
using Vallalia.Data;

namespace Vallalia.Rechnungswesen
{
    /// <summary>
    /// KAM-Teil (Kontoauszugsmanager) des Fibu-Service-Clients.
    /// </summary>
    sealed class FibuClinetServiceKam
    {
        private readonly FibuClientService _service;

        public FibuClinetServiceKam(FibuClientService service)
        {
            _service = service;
        }

        private Vallalia.Data.Online.WebFibu.FibuServiceClient Client => _service.Client;

        public TransportBox LoadKostenstelle(long wirtschaftsjahrId, long kostenstellenId)
        {
            return Client.LoadKostenstelle(wirtschaftsjahrId, kostenstellenId);
        }

        public TransportBox LoadKamData(long wirtschaftsjahrId, DateTime stichtag, long kontoId, bool buchungsStattValutaDatum)
        {
            return Client.LoadKamData(wirtschaftsjahrId, stichtag, kontoId, buchungsStattValutaDatum);
        }

        public TransportBox LoadMandantSettings(long wirtschaftsjahrId)
        {
            return Client.LoadMandantSettings(wirtschaftsjahrId);
        }

        public TransportBox SaveMandantSettings(TransportBox mandantSettings)
        {
            return Client.SaveMandantSettings(mandantSettings);
        }

        public TransportBox SaveUmsatz(long wirtschaftsjahrId, TransportBox umsatzKamBuchung)
        {
            return Client.SaveUmsatz(wirtschaftsjahrId, umsatzKamBuchung);
        }

        /// <summary>
        /// Der Vertrag gibt die ungültigen Dokumente als ersten (out-)Parameter.
        /// </summary>
        public long OffeneKamBuchungen(long wirtschaftsjahrId, DateTime stichtag, out TransportBox invalidKamDts)
        {
            return Client.OffeneKamBuchungen(out invalidKamDts, wirtschaftsjahrId, stichtag);
        }

        public bool LoadConfig(long? mandantId, string userName, string programName, string sectionName, string keyName, bool defaultConfigValue)
        {
            return Client.LoadConfig(mandantId, userName, programName, sectionName, keyName, defaultConfigValue);
        }

        public void SaveConfig(long? mandantId, string userName, string programName, string sectionName, string keyName, bool value)
        {
            Client.SaveConfig(mandantId, userName, programName, sectionName, keyName, value);
        }

        public TransportBox LoadKamSuchen(long wirtschaftsjahrId)
        {
            return Client.LoadKamSuchen(wirtschaftsjahrId);
        }

        public TransportBox SaveKamSuche(long wirtschaftsjahrId, TransportBox kamSuche)
        {
            return Client.SaveKamSuche(wirtschaftsjahrId, kamSuche);
        }

        public void DeleteKamSuche(long wirtschaftsjahrId, TransportBox kamSuche)
        {
            Client.DeleteKamSuche(wirtschaftsjahrId, kamSuche);
        }

        public string LoadMatchScore(long mandantId, bool everyOne, string defaultValue)
        {
            return Client.LoadMatchScore(mandantId, everyOne, defaultValue);
        }

        public void SaveMatchScore(long mandantId, bool everyOne, string value)
        {
            Client.SaveMatchScore(mandantId, everyOne, value);
        }

        public void ClearMandantScoreSettings(long mandantId)
        {
            Client.ClearMandantScoreSettings(mandantId);
        }

        public void DeleteKamBuchung(long wirtschaftsjahrId, TransportBox kamBuchung)
        {
            Client.DeleteKamBuchung(wirtschaftsjahrId, kamBuchung);
        }

        public string LoadBausteine(long mandantId, long loadForMandant, string verwendung)
        {
            return Client.LoadBausteine(mandantId, loadForMandant, verwendung);
        }

        public void SaveBausteine(long mandantId, string bausteine, long loadForMandant, string verwendung)
        {
            Client.SaveBausteine(mandantId, bausteine, loadForMandant, verwendung);
        }

        public void ClearMandantBausteine(long mandantId, string verwendung)
        {
            Client.ClearMandantBausteine(mandantId, verwendung);
        }

        public TransportBox ValidateKamBuchung(TransportBox buchung, DateTime stichtag)
        {
            return Client.ValidateKamBuchung(buchung, stichtag);
        }

        public KamBuchungFinished FinishKamBuchung(long wirtschaftsjahrId, long kamBuchungId, long buchungBilanzId)
        {
            return Client.FinishKamBuchung(wirtschaftsjahrId, kamBuchungId, buchungBilanzId);
        }

        /// <summary>
        /// Der Vertrag gibt die Fehler als ersten (out-)Parameter.
        /// </summary>
        public TransportBox BookKamBuchungen(long mandantId, TransportBox buchungen, out TransportBox fehler)
        {
            return Client.BookKamBuchungen(out fehler, mandantId, buchungen);
        }

        public TransportBox LoadNamedKonten(long wirtschaftsjahrId, TransportBox kontoIds)
        {
            return Client.LoadNamedKonten(wirtschaftsjahrId, kontoIds);
        }

        public Stream LoadAuszuege(long wirtschaftsjahrId, DateTime stichtag, long kamSachKontoId, long kamClearingKontoId, bool buchungsStattValutaDatum)
        {
            return Client.LoadAuszuege(wirtschaftsjahrId, stichtag, kamSachKontoId, kamClearingKontoId, buchungsStattValutaDatum);
        }

        public Stream LoadAuszuegeAndOrdneZu(long wirtschaftsjahrId, DateTime stichtag, long kamSachKontoId, long kamClearingKontoId, bool readOnly, bool buchungsStattValutaDatum)
        {
            return Client.LoadAuszuegeAndOrdneZu(wirtschaftsjahrId, stichtag, kamSachKontoId, kamClearingKontoId, readOnly, buchungsStattValutaDatum);
        }

        /// <summary>
        /// loadAllStati ist im Vertrag inclGeloeschteKamBuchungen.
        /// </summary>
        public Stream LoadAuszug(long wirtschaftsjahrId, long kamAuszugId, bool loadAllStati)
        {
            return Client.LoadAuszug(wirtschaftsjahrId, kamAuszugId, loadAllStati);
        }

        public bool UploadStaFile(long mandantId, string fileName, TransportBox fileContent)
        {
            return Client.UploadStaFile(mandantId, fileName, fileContent);
        }

        public long SachKontoIdFromKamAuszugId(long mandantId, long kontoAuszugId)
        {
            return Client.SachKontoIdFromKamAuszugId(mandantId, kontoAuszugId);
        }

        public TransportBox LoadKamAuszug(long mandantId, long kamAuszugId)
        {
            return Client.LoadKamAuszug(mandantId, kamAuszugId);
        }

        public TransportBox LoadGlobalOptions()
        {
            return Client.LoadGlobalOptions();
        }

        public void SaveGlobalOptions(TransportBox options)
        {
            Client.SaveGlobalOptions(options);
        }

        public void MoveDtsKontoauszuege(long mandantId, TransportBox auszuege, bool remove)
        {
            Client.MoveDtsKontoauszuege(mandantId, auszuege, remove);
        }

        // Die Suchen nach Kostenträger, Kostenstelle und Steuerschlüssel heißen im Vertrag ...1 (Text),
        // ...2 (Id) und ...3 (eindeutiger Name oder Id).

        public TransportBox SearchKostentraeger(long wirtschaftsjahrId, DateTime stichtag, string searchText, int maxResults)
        {
            return Client.SearchKostentraeger1(wirtschaftsjahrId, stichtag, searchText, maxResults);
        }

        public TransportBox SearchKostentraeger(long wirtschaftsjahrId, DateTime stichtag, long id)
        {
            return Client.SearchKostentraeger2(wirtschaftsjahrId, stichtag, id);
        }

        public TransportBox SearchKostentraeger(long wirtschaftsjahrId, DateTime stichtag, string uniqueNameOrId)
        {
            return Client.SearchKostentraeger3(wirtschaftsjahrId, stichtag, uniqueNameOrId);
        }

        public TransportBox SearchKostenstelle(long wirtschaftsjahrId, DateTime stichtag, string searchText, int maxResults)
        {
            return Client.SearchKostenstelle1(wirtschaftsjahrId, stichtag, searchText, maxResults);
        }

        public TransportBox SearchKostenstelle(long wirtschaftsjahrId, DateTime stichtag, long id)
        {
            return Client.SearchKostenstelle2(wirtschaftsjahrId, stichtag, id);
        }

        public TransportBox SearchKostenstelle(long wirtschaftsjahrId, DateTime stichtag, string uniqueNameOrId)
        {
            return Client.SearchKostenstelle3(wirtschaftsjahrId, stichtag, uniqueNameOrId);
        }

        public TransportBox SearchSteuerschluessel(long wirtschaftsjahrId, DateTime stichtag, string searchText, int maxResults)
        {
            return Client.SearchSteuerschluessel1(wirtschaftsjahrId, stichtag, searchText, maxResults);
        }

        public TransportBox SearchSteuerschluessel(long wirtschaftsjahrId, DateTime stichtag, long id)
        {
            return Client.SearchSteuerschluessel2(wirtschaftsjahrId, stichtag, id);
        }

        public TransportBox SearchSteuerschluessel(long wirtschaftsjahrId, DateTime stichtag, string uniqueNameOrId)
        {
            return Client.SearchSteuerschluessel3(wirtschaftsjahrId, stichtag, uniqueNameOrId);
        }

        public TransportBox LoadOposBelegeByZahlungsplanIds(long wirtschaftsjahrId, TransportBox oposZahlungsPlanIds)
        {
            return Client.LoadOposBelegeByZahlungsplanIds(wirtschaftsjahrId, oposZahlungsPlanIds);
        }

        public void SaveImportedData(long wirtschaftsjahrId, TransportBox data, string importedFileName, DateTime importedFileDatum, TransportBox importedFileContent)
        {
            Client.SaveImportedData(wirtschaftsjahrId, data, importedFileName, importedFileDatum, importedFileContent);
        }

        public void SaveBuchungBilanzDumps(long mandantId, TransportBox dumps)
        {
            Client.SaveBuchungBilanzDumps(mandantId, dumps);
        }

        public void DeleteBuchungBilanzDumps(long mandantId, TransportBox kamBuchungIds)
        {
            Client.DeleteBuchungBilanzDumps(mandantId, kamBuchungIds);
        }

        public void SaveUserBuchungPreselect(long mandantId, long kamBuchungId, int filterMode, string filterText)
        {
            Client.SaveUserBuchungPreselect(mandantId, kamBuchungId, filterMode, filterText);
        }

        public TransportBox LoadUserBuchungFilter(long mandantId)
        {
            return Client.LoadUserBuchungFilter(mandantId);
        }

        /// <summary>
        /// Im Vertrag LoadLoadDbtKrdKndNrPattern.
        /// </summary>
        public string LoadDbtKrdKndNrPattern(long mandantId, long loadForMandant)
        {
            return Client.LoadLoadDbtKrdKndNrPattern(mandantId, loadForMandant);
        }

        public void ClearDbtKrdKndNrPattern(long mandantId, bool everyOne)
        {
            Client.ClearDbtKrdKndNrPattern(mandantId, everyOne);
        }

        public void SaveDbtKrdKndNrPattern(long mandantId, string dbtKrdKndNrPattern, long loadForMandant)
        {
            Client.SaveDbtKrdKndNrPattern(mandantId, dbtKrdKndNrPattern, loadForMandant);
        }

        public TransportBox LoadCsvImportSettings(long? mandantId)
        {
            return Client.LoadCsvImportSettings(mandantId);
        }

        public TransportBox SaveCsvImportSettings(TransportBox settings)
        {
            return Client.SaveCsvImportSettings(settings);
        }
    }
}
