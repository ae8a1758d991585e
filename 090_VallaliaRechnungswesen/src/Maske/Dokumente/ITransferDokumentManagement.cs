using Vallalia.BusinessObjects.History;
using Vallalia.BusinessObjects.Kanzlei;
using Vallalia.BusinessObjects.Lizenz;
using Vallalia.BusinessObjects.Stammdaten;
using Vallalia.Data;
using Vallalia.Torderel.Model;
using Vallalia.ExtractZugFerd;
using Vallalia.Kanzlei;
using System.Collections.Generic;
using System.Threading;
using System.Windows;
using System.Windows.Documents;
using DrariRia;
using System.Windows.Documents.Serialization;
using System.Windows.Forms;
using Vallalia.Rechnungswesen.Maske.Dokumente.Utils;

namespace Vallalia.Rechnungswesen.Maske.Dokumente
{
    /// <summary>
    /// Kinds of action a transfer document can be used for. The values are explicit, so they may be
    /// stored or compared as numbers; keep existing numbers unchanged when adding entries.
    /// </summary>
    public enum TransferDocumentUseableTypes
    {
        Default = 0,

        DoSkyMasterKostenbeleg = 1,
        DeleteDocuments = 2,
        MoveDocumentToPostbuch = 3,
        DoSkyMasterVerifizieren = 4,
        ShowDokumentDaten = 5,
        DirectSaveDokumentToBuchung = 6,
        Bookingable = 7,
        ExternAssignSelectedDocuments = 8,
        ExternDeleteSelectedAssignedDocuments = 9,
    }

    /// <summary>
    /// Contract between the document intake screens and the data layer for one Mandant and
    /// Wirtschaftsjahr.
    /// </summary>
    public interface ITransferDokumentManagement
    {
        Mandant Mandant { get; }

        Wirtschaftsjahr Wirtschaftsjahr { get; }

        bool CanDocumentsMoveToPostbuch { get; }

        IDataFactory DataFactory { get; }

        bool CanShowHelp { get; }

        TransferExternalKAMBaseManagement ExternalKAM { get; }

        /// <summary>
        /// Tries to lock each given document. The result maps document id to success, and
        /// whatsProblems carries a message for the ids that could not be locked.
        /// </summary>
        Dictionary<long, bool> SetLock(IEnumerable<TransferDokument> transferDokuments, out Dictionary<long, string> whatsProblems);

        /// <summary>
        /// Releases only the locks for the given ids; ReleaseLocks releases all of them.
        /// </summary>
        void ReleaseLock(IEnumerable<long> transferDokumentIds);

        void ReleaseLocks();

        /// <summary>
        /// Returns false with a message in whatsProblem when the current Mandant cannot be used.
        /// </summary>
        bool IsValidMandant(out string whatsProblem);

        bool HasAutomaticImportableFiles();

        /// <summary>
        /// The flags choose whether processed and deleted documents count as well. The token lets a
        /// caller stop a slow check.
        /// </summary>
        bool HasDokumente(bool verarbeitete, bool geloeschte, CancellationToken cancellationToken = default(CancellationToken));

        bool HasSkyMasterWithoutBetrag(bool onlyKostenBelege);

        /// <summary>
        /// Ids of the documents that HasSkyMasterWithoutBetrag reports on, with the same filter.
        /// </summary>
        List<long> GetSkyMasterWithoutBetrag(bool onlyKostenBelege);

        List<TransferDokument> LoadDokumente();

        /// <summary>
        /// Deleted documents that are not yet processed, each mapped to a string kept with it.
        /// </summary>
        Dictionary<TransferDokument, string> LoadGeloeschteUnverarbeitete();

        List<BuchungVorschlag> LoadBuchungvorschlaege(long kontoId, BuchungVorschlagPrograms programm);

        /// <summary>
        /// The comment applies to every id in the call.
        /// </summary>
        void DeleteDokument(IEnumerable<long> transferDokumentIds, string deleteKommentar);

        /// <summary>
        /// The tuple names a booking and program to link when marking documents processed.
        /// </summary>
        void SetVerarbeitet(IEnumerable<long> transferDokumentIds, bool verarbeitet,
            (long buchungId, BuchungVorschlagPrograms programm) optionalBuchungVorschlag);

        /// <summary>
        /// Each document gets its own BooleanDefaultable, so it can also be left at its default
        /// instead of true or false.
        /// </summary>
        void SetIsZUGFeRD(IEnumerable<(long dokId, BooleanDefaultable isZuGFerD)> isZugFerd);

        void SetStatistik(int featureNr);

        /// <summary>
        /// Wird benutzt beim rufen aus der Buchung heraus
        /// </summary>
        /// <param name="buchungBilanz"></param>
        /// <param name="dokumente"></param>
        /// <returns></returns>
        List<TransferDokument> SaveDokumentsToBooking(BuchungBilanz buchungBilanz, IEnumerable<TransferDokument> dokumente);

        /// <summary>
        /// Aktion zum Lernen einer SkyMaster verifizieren
        /// </summary>
        /// <param name="dokument"></param>
        /// <param name="bildId"></param>
        /// <returns></returns>
        bool DoSkyMasterVerifizieren(TransferDokument dokument, string bildId, out string error);

        /// <summary>
        /// Aktion zum Lernen einer SkyMaster löschen
        /// </summary>
        /// <param name="transferDokumentIds"></param>
        void DoSkyMasterLernenLoeschen(IEnumerable<long> transferDokumentIds, CancellationToken cancellationToken = default(CancellationToken));

        /// <summary>
        /// Aktion zum Erstellen einer Kostenbelegs 
        /// </summary>
        /// <param name="transferDokumentId"></param>
        /// <param name="betrag"></param>
        /// <returns></returns>
        TransferDokument DoSkyMasterKostenbeleg(long transferDokumentId, decimal betrag, out string error, CancellationToken cancellationToken = default(CancellationToken));

        /// <summary>
        /// Erstellt die TransferDokumente
        /// </summary>
        /// <param name="files"></param>
        /// <returns></returns>
        Dictionary<(
            (string file, string displayName)? transfer,
            long? dokBaseId,
            TransferDokumentTyp typ
        ), TransferDokument> CreateDokuments(IEnumerable<((string file, string displayName)? transfer, long? dokBaseId, TransferDokumentTyp typ)> files);

        /// <summary>
        /// Öffnet die Dokumentdatei in der Datenbank
        /// </summary>
        /// <param name="readOnly"></param>
        /// <param name="dokumentId"></param>
        /// <param name="historyId"></param>
        void OpenDokument(bool readOnly, long dokumentId, long historyId);

        /// <summary>
        /// Schreibt das geforderte Dokument in den Dokumentpool
        /// </summary>
        /// <param name="dokbaseId"></param>
        /// <param name="removeFromBuchungId"></param>
        /// <returns>
        /// Liste von Dokumenten welche dem Dokumentpool hinzugefügt worden sind.
        /// </returns>
        List<TransferDokument> GiveDokumentsToPool(long[] dokbaseId, TransferDokumentTyp[] types, long removeFromBuchungId);

        /// <summary>
        /// Sucht Buchungssätze mit dem entsprechende CRC32-Werten
        /// </summary>
        /// <param name="crc32"></param>
        /// <returns></returns>
        Dictionary<int, List<string>> CheckBuchungDokumentCRC32(IEnumerable<int> crc32);

        /// <summary>
        /// Bittet die Einstellungen der Druckbelege und übergibt danach die PDF-Datei an die Postbhandlung
        /// </summary>
        /// <param name="dokumentIds"></param>
        /// <returns></returns>
        bool MoveDocumentToPostbuchDialog(IEnumerable<long> dokumentIds);

        bool CheckZugFerdPdf(string file, out Rechnungsdaten zugferdDaten);

        List<TransferDokumentFeld> LoadDokumentFelder(long transferdokumentId);

        /// <summary>
        /// Takes several parameter sets for each document id and returns the hits per id.
        /// </summary>
        Dictionary<long, List<PersonenkontoSearchResult>> SearchKonto(Dictionary<long, PersonenkontoSearchParameters[]> parameters);
        Personenkonto LoadPersonenkonto(long kontoId);
        Personenkonto SavePersonenkonto(Personenkonto konto);
        /// <summary>
        /// Lets a caller check a number is free before SavePersonenkonto.
        /// </summary>
        bool ExistsKontonummer(string nummer);

        /// <summary>
        /// History of KAM info, grouped by transfer document id.
        /// </summary>
        Dictionary<long, List<TransferDokumentKAMInfo>> LoadKAMInfoHistoryList(IEnumerable<long> transferDocumentIds);

        List<Land> LoadLaender();

        List<Bank> LoadBanken();
        /// <summary>
        /// Read App-Config des Maskenrechners
        /// </summary>
        /// <param name="schluessel"></param>
        /// <returns></returns>
        string ReadConfig(string schluessel);

        /// <summary>
        /// Schreibe App-Config des Maskenrechners
        /// </summary>
        /// <param name="schluessel"></param>
        /// <param name="wert"></param>
        void WriteConfig(string schluessel, string wert);

        /// <summary>
        /// Erstellt dir temporären Dateien
        /// </summary>
        /// <param name="dokumentIds"></param>
        /// <returns></returns>
        Dictionary<long, string> CreateTempFiles(IEnumerable<long> dokumentIds);

        /// <summary>
        /// Counterpart to CreateTempFiles.
        /// </summary>
        void RemoveTempFiles();

        /// <summary>
        /// Maps database user ids to display names.
        /// </summary>
        Dictionary<string, string> GetUserNamesFromUserIds(IEnumerable<string> dbUserIds);

        void ShowHelp();
    }
}
