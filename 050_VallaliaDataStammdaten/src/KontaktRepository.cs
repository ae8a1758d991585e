using Vallalia.Data.Stammdaten.Enums;
using Vallalia.Rechnungswesen;
using DrariRia;
using System;
using System.Collections.Generic;

namespace Vallalia.Data.Stammdaten
{
    /// <summary>
    /// Flags can be combined. Each Load value occupies one bit, and the composite values are built
    /// from those bits.
    /// </summary>
    [Flags]
    public enum KontaktPropertiesToLoad
    {
        Keines = 0,
        /// <summary>
        /// Alles sets bits 0 through 15, which is the value 65535. It must be extended whenever a
        /// new Load bit is added.
        /// </summary>
        Alles = 1 << 0 | 1 << 1 | 1 << 2 | 1 << 3 | 1 << 4 | 1 << 5 | 1 << 6 |
                1 << 7 | 1 << 8 | 1 << 9 | 1 << 10 | 1 << 11 | 1 << 12 | 1 << 13 | 1 << 14 | 1 << 15,
        /// <summary>
        /// StandardUnternehmen leaves out the spouse bits 3 to 6, the spouse tax obligations (bit
        /// 14) and the children (bit 15).
        /// </summary>
        StandardUnternehmen = 1 << 0 | 1 << 1 | 1 << 2 | 1 << 7 | 1 << 8 | 1 << 9 | 1 << 10 | 1 << 11 | 1 << 12 | 1 << 13,
        /// <summary>
        /// StandardPerson is everything except LoadMandanten (bit 8), so it follows any change to
        /// Alles automatically.
        /// </summary>
        StandardPerson = Alles & ~(1 << 8),
        LoadBankverbindungen = 1 << 0,
        LoadAnschriften = 1 << 1,
        LoadKommunikationsverbindungen = 1 << 2,
        LoadEhegatte = 1 << 3,
        LoadAnschriftenInEhegatte = 1 << 4,
        LoadLoadKommunikationsverbindungenInEhegatte = 1 << 5,
        LoadBankverbindungenInEhegatte = 1 << 6,
        LoadStaatsangehoerig = 1 << 7,
        LoadMandanten = 1 << 8,
        LoadImportinformation = 1 << 9,
        LoadFirmen = 1 << 10,
        LoadVollmachtsdatenbank = 1 << 11,
        LoadKontaktdaten = 1 << 12,
        LoadSteuerpflichten = 1 << 13,
        LoadSteuerpflichtenInEhegatte = 1 << 14,
        LoadKinder = 1 << 15
    }

    [Flags]
    public enum MandantPropertiesToLoad
    {
        /// <summary>
        /// Standard and Alles use bits 1 and 2; bit 0 is not assigned.
        /// </summary>
        Keines = 0,
        Standard = 1 << 1,
        Alles = 1 << 2
    }
}

namespace Vallalia.Data.Stammdaten.Repositories
{
    public interface IAbteilungRepository : IRepository
    {
        /// <summary>
        /// includeDeleted controls whether deleted departments of the company are returned as well.
        /// </summary>
        IEnumerable<Abteilung> LoadAbteilungen(long forFirmaId, bool includeDeleted);

    }

    public interface IAnschriftRepository : IRepository
    {
        long SaveAnschrift(Anschrift anschrift);
    }

    public interface IArtikelRepository : IRepository
    {
        /// <summary>
        /// Lädt den Artikel mit seinen Versionen sowie die Gruppen und Angelegenheiten.
        /// </summary>
        BaseObjectVersionCollection<Kanzlei.OrgaArtikel> LoadArtikel(long id, out List<Kanzlei.OrgaArtikelGruppe> gruppen, out List<Kanzlei.Angelegenheit> angelegenheiten, bool loadHistory, System.Threading.CancellationToken cancellationToken = default(System.Threading.CancellationToken));

        /// <summary>
        /// Sucht Artikel anhand des Suchtextes.
        /// </summary>
        List<Kanzlei.OrgaArtikel> FindArtikel(string searchText, long firmaId, ArtikelArt onlyArt = (ArtikelArt)(-1), long excludeId = 0, int maxResults = 0, System.Threading.CancellationToken cancellationToken = default(System.Threading.CancellationToken));

        /// <summary>
        /// A null onlyArten is the default, meaning no list of kinds is given.
        /// </summary>
        List<Kanzlei.OrgaArtikel> LoadArtikelList(IEnumerable<ArtikelArt> onlyArten = null, bool loadAllProperties = false, System.Threading.CancellationToken cancellationToken = default(System.Threading.CancellationToken));
        bool SaveArtikel(Kanzlei.OrgaArtikel artikel);
        bool DeleteArtikel(long id);
        FirmenArt GetUniqueFirmaArt();
        long GetUniqueFirmenMandantId();
        List<Kanzlei.OrgaArtikelGruppe> LoadGruppen(bool loadAllProperties = false, System.Threading.CancellationToken cancellationToken = default(System.Threading.CancellationToken));
        Kanzlei.OrgaArtikelGruppe LoadGruppe(long id, System.Threading.CancellationToken cancellationToken = default(System.Threading.CancellationToken));
        bool HasGruppeMember(long gruppeId);
        bool SaveGruppe(Kanzlei.OrgaArtikelGruppe gruppe);
        bool DeleteGruppe(long id);
        List<Kanzlei.Angelegenheit> LoadAngelegenheiten(System.Threading.CancellationToken cancellationToken = default(System.Threading.CancellationToken));
        Kanzlei.Angelegenheit LoadAngelegenheit(long id, System.Threading.CancellationToken cancellationToken = default(System.Threading.CancellationToken));
        bool SaveAngelegenheit(Kanzlei.Angelegenheit angelegenheit);
        bool DeleteAngelegenheit(long id);
    }

    public interface IBankRepository : IRepository
    {
        /// <summary>
        /// Gibt die Bankverbindung mit der angegebenen ID aus der Datenbank zurück.
        /// </summary>
        /// <param name="id"></param>
        /// <returns></returns>
        Bankverbindung GetBankverbindung(long id);

        void LoadSepaMandat(Bankverbindung bv);

        /// <summary>
        /// Speichert die angegebene Bankverbindung.
        /// </summary>
        /// <param name="item"></param>
        void SaveBankverbindung(Bankverbindung item);

        /// <summary>
        /// Gibt die Banken der Datenbank zurück.
        /// </summary>
        /// <returns></returns>
        IList<Bank> GetBanken();

        /// <summary>
        /// Gibt die Bank mit der angegebenen ID aus der Datenbank zurück.
        /// </summary>
        /// <param name="id"></param>
        /// <returns></returns>
        Bank GetBank(long id);

        /// <summary>
        /// Gibt die Bank mit der angegebenen BIC.
        /// </summary>
        /// <param name="bic"></param>
        /// <returns></returns>
        IList<Bank> GetBankenByBIC(string bic);

        /// <summary>
        /// Speichert die angegebenen <see cref="SepaMandat"/> in der Datenbank.
        /// </summary>
        /// <param name="mandats"></param>
        void SaveSepaMandat(IEnumerable<SepaMandat> mandats);

        /// <summary>
        /// Sucht <see cref="Bank"/>en anhand der Parameter und gibt eine Ergebnisliste von Elementen der Klasse <see cref="BankSearchResult"/> zurück.
        /// </summary>
        /// <param name="searchText">Der Suchtext.</param>
        /// <param name="maxResult">Die maximale Anzahl von Elementen in der Ergebnisliste.</param>
        /// <param name="parameters">Die genaue Beschreibung der Zieleigenschaft der Suche.</param>
        /// <param name="cancellationToken">Ein CancellationToken</param>
        /// <returns>Ergebnisliste von Elementen der Klasse <see cref="BankSearchResult"/>.</returns>
        IList<BankSearchResult> SearchBanken(string searchText, int maxResult, BankSearchParameters parameters = null, System.Threading.CancellationToken cancellationToken = default(System.Threading.CancellationToken));

        /// <summary>
        /// Gibt die Anzahl der Suchergebnisse zurück.
        /// </summary>
        /// <param name="searchText">Der Suchtext.</param>
        /// <param name="parameters">Die genaue Beschreibung der Zieleigenschaft der Suche.</param>
        /// <param name="cancellationToken">Ein CancellationToken</param>
        /// <returns></returns>
        int GetSearchResultCount(string searchText, BankSearchParameters parameters = null, System.Threading.CancellationToken cancellationToken = default(System.Threading.CancellationToken));

        /// <summary>
        /// Gibt eine Liste von Sepamandaten einer Bankverbindung anhand der Id zurück.
        /// </summary>
        /// <param name="bankverbindungId"></param>
        /// <param name="ignoreDeleted"></param>
        /// <returns></returns>
        IList<SepaMandat> GetSepaMandate(long bankverbindungId, bool ignoreDeleted = true);

        /// <summary>
        /// Results are keyed by id.
        /// </summary>
        IDictionary<long, SepaMandat> GetSepaMandate(IEnumerable<long> ids);

        /// <summary>
        /// Results are keyed by id.
        /// </summary>
        IDictionary<long, Bankverbindung> GetBankverbindungen(IEnumerable<long> ids);

        /// <summary>
        /// Gibt das Sepamandat anhand der Id zurück.
        /// </summary>
        /// <param name="id"></param>
        /// <returns></returns>
        SepaMandat GetSepaMandat(long id, bool loadBankverbindung = false);

        /// <summary>
        /// Entfernt die angegebene Bank im Datenbank
        /// </summary>
        /// <param name="id"></param>
        /// <returns></returns>
        bool RemoveBank(long id);

        /// <summary>
        /// Speichert eine Standardbank in der Datenbank.
        /// </summary>
        /// <param name="standardbank">Die zu speichernde <see cref="Standardbank"/>.</param>
        /// <returns>ID des gespeicherten <see cref="Standardbank"/>.</returns>
        long SaveStandardbank(Standardbank standardbank);
    }

    public interface IBehoerdeRepository : IRepository
    {
        /// <summary>
        /// Gibt die Behörden der Datenbank zurück.
        /// </summary>
        /// <returns></returns>
        IList<Behoerde> GetBehoerden();

        /// <summary>
        /// Gibt die Behörde mit der angegebenen ID aus der Datenbank zurück.
        /// </summary>
        /// <param name="id"></param>
        /// <returns></returns>
        Behoerde GetBehoerde(long id);

        /// <summary>
        /// Entfernt die angegebene Behörde im Datenbank
        /// </summary>
        /// <param name="id"></param>
        /// <returns></returns>
        bool RemoveBehoerde(long id);

        /// <summary>
        /// Gibt die Anzahl der Suchergebnisse zurück.
        /// </summary>
        /// <param name="searchText">Der Suchtext.</param>
        /// <param name="parameters">Die genaue Beschreibung der Zieleigenschaft der Suche.</param>
        /// <param name="cancellationToken">Ein CancellationToken</param>
        /// <returns></returns>
        int GetSearchResultCount(string searchText, BehoerdeSearchParameters parameters = null, System.Threading.CancellationToken cancellationToken = default(System.Threading.CancellationToken));

        /// <summary>
        /// Sucht <see cref="Behoerde"/>en anhand der Parameter und gibt eine Ergebnisliste von Elementen der Klasse <see cref="BehoerdeSearchResult"/> zurück.
        /// </summary>
        /// <param name="searchText">Der Suchtext.</param>
        /// <param name="maxResult">Die maximale Anzahl von Elementen in der Ergebnisliste.</param>
        /// <param name="parameters">Die genaue Beschreibung der Zieleigenschaft der Suche.</param>
        /// <param name="cancellationToken">Ein CancellationToken</param>
        /// <returns>Ergebnisliste von Elementen der Klasse <see cref="BehoerdeSearchResult"/>.</returns>
        IList<BehoerdeSearchResult> SearchBehoerde(string searchText, int maxResult, BehoerdeSearchParameters parameters = null, System.Threading.CancellationToken cancellationToken = default(System.Threading.CancellationToken));
    }

    public interface IBeraterdatenRepository : IRepository
    {
        /// <summary>
        /// Sucht <see cref="Beraterdaten"/>en anhand der Parameter und gibt eine Ergebnisliste von Elementen der Klasse <see cref="BeraterdatenSearchResult"/> zurück.
        /// </summary>
        /// <param name="searchText">Der Suchtext.</param>
        /// <param name="maxResult">Die maximale Anzahl von Elementen in der Ergebnisliste.</param>
        /// <param name="parameters">Die genaue Beschreibung der Zieleigenschaft der Suche.</param>
        /// <param name="cancellationToken">Ein CancellationToken</param>
        /// <returns>Ergebnisliste von Elementen der Klasse <see cref="BeraterdatenSearchResult"/>.</returns>
        IList<BeraterdatenSearchResult> SearchBeraterdaten(string searchText, int maxResult, BeraterdatenSearchParameters parameters = null, System.Threading.CancellationToken cancellationToken = default(System.Threading.CancellationToken));

        /// <summary>
        /// Gibt die Anzahl der Suchergebnisse zurück.
        /// </summary>
        /// <param name="searchText">Der Suchtext.</param>
        /// <param name="parameters">Die genaue Beschreibung der Zieleigenschaft der Suche.</param>
        /// <param name="cancellationToken">Ein CancellationToken</param>
        /// <returns></returns>
        int GetSearchResultCount(string searchText, BeraterdatenSearchParameters parameters = null, System.Threading.CancellationToken cancellationToken = default(System.Threading.CancellationToken));

        /// <summary>
        /// Gibt die auf den Kriterien LegitimationsNummer und LegitimationsRfd unique Beraterdaten zurück.
        /// </summary>
        /// <param name="id"></param>
        /// <returns></returns>
        BeraterdatenBase ReadBeraterdaten(long id);

        /// <summary>
        /// Entfernt ein Elemente aus der Datenbank.
        /// </summary>
        /// <param name="id"></param>
        /// <returns></returns>
        bool RemoveItem(long id);
    }

    public interface IBundeslandRepository : IRepository
    {
        IList<Bundesland> GetBundeslaender(KnownLand kennung);
    }

    public interface IDocumentRepository : IRepository
    {
        /// <summary>
        /// isReadOnly is passed in at creation, so the read-only state is set together with the
        /// document.
        /// </summary>
        Kanzlei.Dokument CreateDocument(string filePath, string fileName, DokumentHerkunft herkunft, long personId, long mandantId, long fachbereichId, string dateiBezeichnung, bool isReadOnly);
        void OpenDocument(long documentId, bool asReadOnly);

        bool RemoveDocument(Kanzlei.DokBase document);

        bool RemoveDocument(long documentId);

        System.IO.Stream LoadDokumentContent(long mandantId, long dokumentId);

        /// <summary>
        /// The content is passed as a byte array and assigned to a fiscal year through
        /// wirtschaftsjahrId.
        /// </summary>
        MandantDokument CreateMandantDokument(long mandantId, byte[] fileContent, string filename, DateTime dateiDatum, 
            DokumentHerkunft herkunft, string dateiBezeichnung, bool readOnly, long wirtschaftsjahrId);

        /// <summary>
        /// doksOhneWj decides whether documents without a fiscal year are included in addition to
        /// the given fiscal-year ids.
        /// </summary>
        List<MandantDokument> LoadMandantDokumente(long mandantId, IEnumerable<long> wirtschaftsjahrIds, bool doksOhneWj, IEnumerable<DokumentHerkunft> herkuenfte, bool loadDokument);

    }

    public interface IFibuStammRepository : IRepository
    {
        /// <summary>
        /// Gibt das aktuelle <see cref="Wirtschaftsjahr"/> eines Mandanten anhand der ID aus der Datenbank zurück.
        /// Gibt null zurück, wenn das Wirtschaftsjahr nicht existiert.
        /// </summary>
        /// <param name="mandantId">ID des Mandanten.</param>
        /// <param name="allowFallback">Angabe, ob aufs letzte gültige WJ zurückgefallen gefallen.</param>
        /// <param name="loadKontenplan">Angabe, ob der <see cref="Kontenplan"/> mitgeladen werden soll.</param>
        /// <returns>Ladeergebnis.</returns>
        Wirtschaftsjahr GetCurrentFibuWirtschaftsjahr(long mandantId, bool allowFallback, bool loadKontenplan);

        Wirtschaftsjahr GetWirtschaftsjahr(long mandantId, long id, bool loadKontenplan);
        /// <summary>
        /// Gibt das <see cref="Wirtschaftsjahr"/> eines Mandanten nach Datum aus der Datenbank zurück.
        /// Gibt null zurück, wenn kein Wirtschaftsjahr zum Datum existiert.
        /// </summary>
        /// <param name="mandantId">ID des Mandanten.</param>
        /// <param name="date"></param>
        /// <param name="loadKontenplan">Angabe, ob der <see cref="Kontenplan"/> mitgeladen werden soll.</param>
        /// <returns>Ladeergebnis.</returns>
        Wirtschaftsjahr GetWirtschaftsjahrByDate(long mandantId, DateTime date, bool loadKontenplan);


        /// <summary>
        /// Prüft ob bei dem angegebenen WJ eine PostgreSQL Fibu aktiv ist.
        /// </summary>
        /// <param name="wirtschaftsjahrId">ID des WJ (MandantID, WJID).</param>
        /// <returns>Gibt "True" zurück wenn PostgreFibu aktiv ist.</returns>
        bool IsActivePostgresFibu(long wirtschaftsjahrId);
        Kontenplan GetKontenplan(long id);
        /// <summary>
        /// Gibt die Kontenpläne der Datenbank zurück.
        /// </summary>
        /// <returns></returns>
        IList<Kontenplan> GetKontenplaene(long? mandantId);
        Dictionary<int, DavonPositionen> GetDavonPositionen();
        /// <summary>
        /// Gibt die Buchungstextbausteine im Archiv.
        /// </summary>
        /// <returns></returns>
        IList<BuchungTextbaustein> GetTextbausteineArchiv(ArchivKennzeichnen archivKz);

        /// <summary>
        /// Gibt die Buchungstextbausteine des Mandanten.
        /// </summary>
        /// <returns></returns>
        IList<BuchungTextbaustein> GetTextbausteineMandant(long mandantId, bool includeArchiv);
        string GetUserDisplayName();
    }

    public interface IFinanzamtRepository : IRepository
    {
        /// <summary>
        /// Gibt die Finanzämter der Datenbank zurück.
        /// </summary>
        /// <returns></returns>
        IList<Finanzamt> GetFinanzaemter();

        /// <summary>
        /// Gibt die Finanzamt mit der angegebenen ID aus der Datenbank zurück.
        /// </summary>
        /// <param name="id"></param>
        /// <returns></returns>
        Finanzamt GetFinanzamt(long id);

        /// <summary>
        /// Entfernt die angegebene Finanzamt im Datenbank
        /// </summary>
        /// <param name="id"></param>
        /// <returns></returns>
        bool RemoveFinanzamt(long id);

        /// <summary>
        /// Gibt die Anzahl der Suchergebnisse zurück.
        /// </summary>
        /// <param name="searchText">Der Suchtext.</param>
        /// <param name="parameters">Die genaue Beschreibung der Zieleigenschaft der Suche.</param>
        /// <param name="cancellationToken">Ein CancellationToken</param>
        /// <returns></returns>
        int GetSearchResultCount(string searchText, FinanzamtSearchParameters parameters = null, System.Threading.CancellationToken cancellationToken = default(System.Threading.CancellationToken));

        /// <summary>
        /// Sucht <see cref="Finanzamt"/>e anhand der Parameter und gibt eine Ergebnisliste von Elementen der Klasse <see cref="FinanzamtSearchResult"/> zurück.
        /// </summary>
        /// <param name="searchText">Der Suchtext.</param>
        /// <param name="maxResult">Die maximale Anzahl von Elementen in der Ergebnisliste.</param>
        /// <param name="parameters">Die genaue Beschreibung der Zieleigenschaft der Suche.</param>
        /// <param name="cancellationToken">Ein CancellationToken</param>
        /// <returns>Ergebnisliste von Elementen der Klasse <see cref="FinanzamtSearchResult"/>.</returns>
        IList<FinanzamtSearchResult> SearchFinanzamt(string searchText, int maxResult, FinanzamtSearchParameters parameters = null, System.Threading.CancellationToken cancellationToken = default(System.Threading.CancellationToken));
    }

    public interface IFirmaRepository : IRepository
    {
        string GetCurrentFirmaName();

        /// <summary>
        /// Lädt von den angegebenen Firmen die Daten-Ressource.
        /// </summary>
        /// <param name="ids"></param>
        /// <param name="loadListBrowsableProperties"></param>
        /// <returns></returns>
        Dictionary<long, Firma> LoadList(IEnumerable<long> ids, bool loadListBrowsableProperties);

        /// <summary>
        /// Lädt die Firmen aus der Datenbank.
        /// </summary>
        /// <returns></returns>
        List<Firma> LoadFirmen(bool includeDeleted, System.Threading.CancellationToken cancellationToken = default(System.Threading.CancellationToken));

        /// <summary>
        /// Lädt die angegebene Firma aus der Datenbank.
        /// </summary>
        /// <param name="id"></param>
        /// <param name="vorlagen"></param>
        /// <param name="cancellationToken"></param>
        /// <returns></returns>
        Firma LoadFirma(long id, out List<Kanzlei.OrgaRgVorlage> vorlagen, System.Threading.CancellationToken cancellationToken = default(System.Threading.CancellationToken));

        /// <summary>
        /// Speichert die angegebene Firma
        /// </summary>
        /// <param name="firma"></param>
        void SaveFirma(Firma firma);

        /// <summary>
        /// Entfernt die Firma anhand der ID aus der Datenbank.
        /// </summary>
        /// <param name="id"></param>
        /// <returns></returns>
        bool DeleteFirma(long id);

        /// <summary>
        /// Gibt die nächste freie Nummer der Firma zurück.
        /// </summary>
        /// <returns></returns>
        short GetNextFreeFirmenNummer();

        /// <summary>
        /// Sucht nach der Firma anhand des Laufwerks und gibt die ID zurück.
        /// </summary>
        /// <param name="laufwerk"></param>
        /// <returns></returns>
        long GetFirmaId(string laufwerk);
        /// <summary>
        /// Gibt die Standardfirma zurück.
        /// </summary>
        /// <returns>ID der Standardfirma.</returns>
        long GetStandardFirmaId();

        /// <summary>
        /// Prüft auf Existenz einer Firma anhand der Firmennummer.
        /// </summary>
        /// <param name="nummer"></param>
        /// <returns></returns>
        bool ExistsNummer(short nummer);

        /// <summary>
        /// Prüft auf Existenz einer Firma anhand der Bezeichnung. 
        /// </summary>
        /// <param name="bezeichnung"></param>
        /// <returns></returns>
        bool ExistsBezeichnung(string bezeichnung);

        /// <summary>
        /// Läd die Fibu-abhängigen Informationen.
        /// </summary>
        /// <param name="items"></param>
        void LoadFibuMandant(System.Collections.IEnumerable items);
    }

    public interface IFusionRepository : IRepository
    {
        Fusion LoadFusioniertePerson(long mandId);

        void InsertNew(Fusion fusion);

        bool RemoveExisting(Fusion fusion);

        void UpdateExisting(Fusion fusion);
    }

    public interface IGemeindeRepository : IRepository
    {
        /// <summary>
        /// Gibt die Gemeinden der Datenbank zurück.
        /// </summary>
        /// <returns></returns>
        IList<Gemeinde> GetGemeinden();

        /// <summary>
        /// Gibt die Gemeinde mit der angegebenen ID aus der Datenbank zurück.
        /// </summary>
        /// <param name="id"></param>
        /// <returns></returns>
        Gemeinde GetGemeinde(long id);

        /// <summary>
        /// Entfernt die angegebene Gemeinde im Datenbank
        /// </summary>
        /// <param name="id"></param>
        /// <returns></returns>
        bool RemoveGemeinde(long id);

        /// <summary>
        /// Gibt die Anzahl der Suchergebnisse zurück.
        /// </summary>
        /// <param name="searchText">Der Suchtext.</param>
        /// <param name="parameters">Die genaue Beschreibung der Zieleigenschaft der Suche.</param>
        /// <param name="cancellationToken">Ein CancellationToken</param>
        /// <returns></returns>
        int GetSearchResultCount(string searchText, GemeindeSearchParameters parameters = null, System.Threading.CancellationToken cancellationToken = default(System.Threading.CancellationToken));

        /// <summary>
        /// Sucht <see cref="Gemeinde"/>en anhand der Parameter und gibt eine Ergebnisliste von Elementen der Klasse <see cref="GemeindeSearchResult"/> zurück.
        /// </summary>
        /// <param name="searchText">Der Suchtext.</param>
        /// <param name="maxResult">Die maximale Anzahl von Elementen in der Ergebnisliste.</param>
        /// <param name="parameters">Die genaue Beschreibung der Zieleigenschaft der Suche.</param>
        /// <param name="cancellationToken">Ein CancellationToken</param>
        /// <returns>Ergebnisliste von Elementen der Klasse <see cref="GemeindeSearchResult"/>.</returns>
        IList<GemeindeSearchResult> SearchGemeinden(string searchText, int maxResult, GemeindeSearchParameters parameters = null, System.Threading.CancellationToken cancellationToken = default(System.Threading.CancellationToken));
    }

    public interface IGesellschafterRepository : IRepository
    {
        void CreateNewBilanzMandant(Bilanzart bilanz, Mandant mandant, Gesellschafter gesellschafter);

        /// <summary>
        /// Lädt von den angegebenen Gesellschaftern die Daten-Ressource.
        /// </summary>
        /// <param name="ids"></param>
        /// <returns></returns>
        Dictionary<long, T> LoadList<T>(IEnumerable<long> ids) where T : GesellschafterBase, new();
    }
    public interface IGliederungRepository : IRepository
    {
        /// <summary>
        /// Gibt die Bewertungsmodelle eines Mandanten aus der Datenbank zurück.
        /// </summary>
        /// <param name="mandantId"></param>
        /// <param name="ohneHilfsgliederungen"></param>
        /// <returns></returns>
        Dictionary<long, GliederungBase> LoadListMandant(long mandantId, bool ohneHilfsgliederungen);
        /// <summary>
        /// Gibt die gültigen Bewertungsmodelle zurück.
        /// </summary>
        /// <param name="mandant">Mandant.</param>
        /// <param name="stichtag">Stichtag.</param>
        /// <param name="list">Liste der Gliederungen</param>
        /// <returns></returns>
        List<GliederungBase> GetValidGliederungen(Mandant mandant, DateTime stichtag, IEnumerable<GliederungBase> list);
        /// <summary>
        /// Gibt die Bewertungsmodelle eines Mandanten aus dem Archiv der Datenbank zurück.
        /// </summary>
        /// <param name="archiv"></param>
        /// <param name="ohneHilfsgliederungen"></param>
        /// <returns></returns>
        Dictionary<long, GliederungBase> LoadListArchiv(ArchivKennzeichnen archiv, bool ohneHilfsgliederungen);

        /// <summary>
        /// Lädt die Gliederungen mit den angegebenen IDs.
        /// </summary>
        /// <param name="ids"></param>
        /// <returns></returns>
        Dictionary<long, GliederungBase> LoadList(IEnumerable<long> ids);
    }

    public interface IKindRepository : IRepository
    {
        long SaveKind(Kind kontakt);
    }
    public interface IKontaktRepository : IRepository
    {
        long SaveKontakt(Kontakt kontakt);
    }

    public interface IKontaktgruppeRepository : IRepository
    {
        Kontaktgruppe LoadKontaktgruppe(long id);
        Dictionary<long, Kontaktgruppe> LoadKontaktgruppen();
        void SaveKontaktgruppen(IEnumerable<Kontaktgruppe> kontaktgruppen);
        void SaveKontaktgruppe(Kontaktgruppe kontaktgruppe);
        /// <summary>
        /// excludeId lets the record being edited skip the check against its own name; 0 is the
        /// default.
        /// </summary>
        bool KontaktgruppeExists(string bezeichnung, long excludeId = 0);
        Dictionary<long, Kontaktgruppe> SearchKontaktgruppenWith(string searchtext);
    }

    public interface IKontenplanRepository : IRepository
    {
        /// <summary>
        /// Gibt die Kontenpläne der Datenbank zurück.
        /// </summary>
        /// <returns></returns>
        IList<Kontenplan> GetKontenplaene();

        /// <summary>
        /// Gibt den Kontenplan mit der angegebenen ID aus der Datenbank zurück.
        /// </summary>
        /// <param name="id"></param>
        /// <returns></returns>
        Kontenplan GetKontenplan(long id);

        /// <summary>
        /// Entfernt den angegebenen Kontenplan aus der Datenbank.
        /// </summary>
        /// <param name="id"></param>
        /// <returns></returns>
        bool RemoveKontenplan(long id);

        /// <summary>
        /// Prüft, ob der angegebene Kontenplan anhand der ID von einem Mandanten genutzt wird.
        /// </summary>
        /// <param name="id"></param>
        /// <returns><see langword="True"/> wenn ja, sonst <see langword="False"/>.</returns>
        bool IsInUse(long id);

        /// <summary>
        /// Gibt die Anzahl der Suchergebnisse zurück.
        /// </summary>
        /// <param name="searchText">Der Suchtext.</param>
        /// <param name="parameters">Die genaue Beschreibung der Zieleigenschaft der Suche.</param>
        /// <param name="cancellationToken">Ein CancellationToken</param>
        /// <returns></returns>
        int GetSearchResultCount(string searchText, KontenplanSearchParameters parameters = null, System.Threading.CancellationToken cancellationToken = default(System.Threading.CancellationToken));

        /// <summary>
        /// Sucht <see cref="Kontenplan"/>e anhand der Parameter und gibt eine Ergebnisliste von Elementen der Klasse <see cref="KontenplanSearchResult"/> zurück.
        /// Die Suche wird anhand der Eigenschaften Nummer, Bezeichnung und Beschreibung durchgeführt.
        /// </summary>
        /// <param name="searchText">Der Suchtext.</param>
        /// <param name="maxResult">Die maximale Anzahl von Elementen in der Ergebnisliste.</param>
        /// <param name="parameters">Die genaue Beschreibung der Zieleigenschaft der Suche.</param>
        /// <param name="cancellationToken">Ein CancellationToken</param>
        /// <returns>Ergebnisliste von Elementen der Klasse <see cref="KontenplanSearchResult"/>.</returns>
        IList<KontenplanSearchResult> SearchKontenplaene(string searchText, int maxResult, KontenplanSearchParameters parameters = null, System.Threading.CancellationToken cancellationToken = default(System.Threading.CancellationToken));
        IList<Kontenplan> GetAllKontenplaene();
        void SaveKontenplan(Kontenplan kontenplan);
        /// <summary>
        /// existsId returns the id of the existing chart of accounts when the number is already
        /// taken.
        /// </summary>
        bool NumberExists(int nummer, out long existsId);
    }
}
