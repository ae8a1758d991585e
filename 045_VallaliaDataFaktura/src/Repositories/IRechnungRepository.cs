using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using Vallalia.Data.Faktura.Models;
using DrariRia;
using Vallalia.Web;

namespace Vallalia.Data.Faktura.Repositories
{
    /// <summary>
    /// Repository zum Zugriff auf Rechnungen
    /// </summary>
    public interface IRechnungRepository : IRepository, IDisposable
    {
        /// <summary>
        /// Erstellt eine neue leere Rechnung.
        /// </summary>
        /// <param name="mandantId"></param>
        /// <param name="kunde"></param>
        /// <param name="wirtschaftsjahr"></param>
        /// <returns></returns>
        RechnungBase CreateNewRechnung(long mandantId, Kunde kunde, Wirtschaftsjahr wirtschaftsjahr);

        /// <summary>
        /// Erstellt eine neue Rechnung, die die Daten von der übergebenen Rechnung als Kopie erhält.
        /// </summary>
        /// <param name="mandantId"></param>
        /// <param name="kunde"></param>
        /// <param name="wirtschaftsjahr"></param>
        /// <param name="origRechnungBase"></param>
        /// <returns></returns>
        RechnungBase CreateCopyNewRechnung(long mandantId, Kunde kunde, Wirtschaftsjahr wirtschaftsjahr, RechnungBase origRechnungBase);

        /// <summary>
        /// Setzt die übergebene Rechnung auf endgültig.
        /// </summary>
        /// <param name="rechnung"></param>
        /// <param name="wirtschaftsjahr"></param>
        /// <param name="allgemeineEinstellungen"></param>
        /// <returns></returns>
        RechnungBase SetRechnungEndgueltig(RechnungBase rechnung, Wirtschaftsjahr wirtschaftsjahr, AllgemeineEinstellungen allgemeineEinstellungen);

        /// <summary>
        /// Speichert eine Rechnung ab.
        /// </summary>
        /// <param name="rechnungBase"></param>
        /// <param name="wirtschaftsjahr"></param>
        /// <returns></returns>
        RechnungBase SaveRechnung(RechnungBase rechnungBase, Wirtschaftsjahr wirtschaftsjahr);

        /// <summary>
        /// Lädt eine Liste an Rechnungen zu dem Mandanten ohne zusätzliche Eigenschaften
        /// </summary>
        /// <param name="mandantId"></param>
        /// <returns></returns>
        IList<RechnungBase> LoadRechnungen(long mandantId);

        /// <summary>
        /// For each nullable filter, null means no restriction and true or false filters on that
        /// state. The date range applies to the invoice date.
        /// </summary>
        IList<RechnungBase> LoadRechnungen(long mandantId, bool loadRechnungspositionen, bool loadDokument, DateTime rechnungsdatumVon, DateTime rechnungsdatumBis, bool? bereitsVerbucht, bool? onlyEndgueltig, bool? bereitsTorderelExportiert);

        /// <summary>
        /// Lädt ausserdem die Rechnungspositionen zu der Rechnung.
        /// </summary>
        /// <param name="rechnungBase"></param>
        /// <returns></returns>
        RechnungBase LoadRechnungspositionen(RechnungBase rechnungBase);

        /// <summary>
        /// Call this before the TORDEREL export so that the fields it needs are filled in.
        /// </summary>
        IEnumerable<RechnungBase> LoadPropertiesForTorderelTransfer(IEnumerable<RechnungBase> rechnungen);

        /// <summary>
        /// The caller must dispose the returned stream.
        /// </summary>
        Stream LoadDokumentContent(long mandantId, long dokumentId);

        /// <summary>
        /// Untergeordnete IDs sind NULL
        /// </summary>
        /// <param name="rechnungBase"></param>
        /// <param name="wirtschaftsjahr"></param>
        /// <exception cref="Exception"></exception>
        /// <exception cref="ObjectNotFoundException"></exception>
        RechnungBase RemoveRechnung(RechnungBase rechnungBase, Wirtschaftsjahr wirtschaftsjahr);

        /// <summary>
        /// The caller owns the zip stream. The belegdatum range and the invoices passed in must
        /// belong to the given wirtschaftsjahr.
        /// </summary>
        Stream CreateTorderelExtfZip(Mandant mandant, int datevberaternummer, int datevmandantennummer, DateTime belegdatumVon, DateTime belegdatumBis, Wirtschaftsjahr wirtschaftsjahr, IEnumerable<RechnungBase> rechnungen);

        /// <summary>
        /// The returned errors are keyed by an int per invoice. An empty dictionary means every
        /// invoice passed validation.
        /// </summary>
        Dictionary<int, Rechnungsfehler> ValidateRechnungenFuerExport(IEnumerable<RechnungBase> rechnungen);

        /// <summary>
        /// Invoices listed in the result were not posted; the others may already be posted.
        /// </summary>
        Dictionary<int, Rechnungsfehler> VerbucheRechnungen(Mandant mandant, IEnumerable<RechnungBase> rechnungen, Wirtschaftsjahr wirtschaftsjahr);

        /// <summary>
        /// Passing null for rechnungBaseId returns the protocols of the whole mandant.
        /// </summary>
        IList<ExportEntry> LoadExportprotokolle(long mandantId, long? rechnungBaseId);

        Dxso UpdateDxso(Dxso dxso);

        IList<FibuUebergabeprotokoll> LoadFibuUebergabeprotokolle(long mandantId, long? rechnungBaseId);

        /// <summary>
        /// Call this only after the export has succeeded, so that no invoice is marked before it is
        /// written.
        /// </summary>
        void MarkAsExported(IEnumerable<RechnungBase> rechnungen);

        /// <summary>
        /// Takes the same period and TORDEREL numbers as the export it records.
        /// </summary>
        void CreateProtokoll(Mandant mandant, int datevberaternummer, int datevmandantennummer, DateTime belegdatumVon, DateTime belegdatumBis, Wirtschaftsjahr wirtschaftsjahr, FakturaExportart exportart, IEnumerable<RechnungBase> rechnungen, Dxso dxso);
    }
}
