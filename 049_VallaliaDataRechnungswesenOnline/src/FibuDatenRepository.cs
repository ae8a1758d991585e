namespace Vallalia.Data.Rechnungswesen.Online.Repositories;

using System;
using System.Collections.Generic;
using System.Linq;
using Vallalia;
using Vallalia.BusinessObjects.CommonTypes;
using Vallalia.BusinessObjects.Rechnungswesen;
using Vallalia.Data;
using Vallalia.Data.Online;
using Vallalia.Data.Online.WebFibu;
using Vallalia.Data.Rechnungswesen.Repositories;
using Vallalia.Rechnungswesen;
using Vallalia.ServiceModel;
using DrariRia;

/// <summary>
/// Containing methods for fibu handling.
/// </summary>
#if NET_64
    [System.Runtime.InteropServices.ComVisible(false)]
#endif
public sealed class FibuDatenRepository : OnlineRepositoryBase, IFibuDatenRepository
{
    /// <summary>
    /// Initializes a new instance of the <see cref="FibuDatenRepository"/> class.
    /// </summary>
    /// <param name="dataFactory">The factory providing the connections</param>
    public FibuDatenRepository(OnlineDataFactory dataFactory) : base(dataFactory)
    {
    }

    /// <summary>
    /// Saves a list of Buchungen
    /// Includes Validation, Generation of Names, Sets KUNdNr in Teilbuchungen,...
    /// </summary>
    /// <param name="buchungen">List of Buchungs-Objekts to save</param>
    /// <returns>Saved list of Buchungen</returns>
    public IList<BuchungBilanz> SaveBuchungen(IList<BuchungBilanz> buchungen)
    {
        if (buchungen == null)
        {
            throw new ArgumentNullException(nameof(buchungen));
        }

        try
        {
            return TransportCompressor.UnBox<IList<BuchungBilanz>>(ResolveWebservice<FibuServiceClient>().SaveBuchungen(TransportCompressor.Box(buchungen)));
        }
        catch (Exception ex)
        {
            throw TranslateException(ex);
        }
    }

    /// <summary>
    /// Removes the Buchungen
    /// </summary>
    /// <param name="buchungen">List of Buchung to remove</param>
    public void RemoveBuchungen(IList<BuchungBilanz> buchungen)
    {
        if (buchungen == null)
        {
            throw new ArgumentNullException(nameof(buchungen));
        }

        try
        {
            ResolveWebservice<FibuServiceClient>().RemoveBuchungen(TransportCompressor.Box(buchungen), false);
        }
        catch (Exception ex)
        {
            throw TranslateException(ex);
        }
    }

    /// <summary>
    /// Extern Buchen void
    /// </summary>
    /// <param name="mandantId">The Id of the mandant</param>
    /// <param name="quelle">Quelle of buchungen</param>
    /// <param name="buchenArgs">List of buchungen</param>
    /// <param name="onlyCheck">Is only a check if all is correct</param>
    /// <param name="buchenErrors">The found Errors on check the ArgList</param>
    /// <returns>The fibu->Wawi guid references</returns>
    public Dictionary<ExternBuchungArgs, List<ExternBuchung>> ExternBuchen(long mandantId, Buchungsquellen quelle, IEnumerable<ExternBuchungArgs> buchenArgs, bool onlyCheck, out Dictionary<ExternBuchungArgs, List<string>> buchenErrors)
    {
        try
        {
            var dictionary = TransportCompressor.UnBox<Dictionary<ExternBuchungArgs, List<ExternBuchung>>>(ResolveWebservice<FibuServiceClient>().ExternBuchen(out var buchErrorBox, mandantId, quelle, buchenArgs == null ? null : TransportCompressor.Box(buchenArgs.ToArray()), onlyCheck));
            buchenErrors = TransportCompressor.UnBox<Dictionary<ExternBuchungArgs, List<string>>>(buchErrorBox);
            ExternBuchenReferenceModulation(dictionary, buchenErrors, buchenArgs);
            return dictionary;
        }
        catch (Exception ex)
        {
            throw TranslateException(ex);
        }
    }

    /// <summary>
    /// Extern Buchen void
    /// </summary>
    /// <param name="mandantId">The Id of the mandant</param>
    /// <param name="quelle">Quelle of buchungen</param>
    /// <param name="buchenArgs">List of buchungen</param>
    /// <param name="onlyCheck">Is only a check if all is correct</param>
    /// <param name="buchenErrors">The found Errors on check the ArgList</param>
    /// <param name="exceptionTransactionKontenwerte">Exception to SpecialTranskation Kontenwerte fortschreiben</param>
    /// <returns>
    /// The fibu->Wawi guid references.
    /// When <paramref name="exceptionTransactionKontenwerte"/> is not null, the base Buchung-Transaction were rolled back.
    /// </returns>
    public Dictionary<ExternBuchungArgs, List<ExternBuchung>> ExternBuchenWithSpecialTransaction(long mandantId, Buchungsquellen quelle, IEnumerable<ExternBuchungArgs> buchenArgs, bool onlyCheck, out Dictionary<ExternBuchungArgs, List<string>> buchenErrors, out Exception exceptionTransactionKontenwerte)
    {
        try
        {
            var dictionary = TransportCompressor.UnBox<Dictionary<ExternBuchungArgs, List<ExternBuchung>>>(ResolveWebservice<FibuServiceClient>().ExternBuchenWithSpecialTransaction(out var buchErrorBox, mandantId, quelle, buchenArgs == null ? null : TransportCompressor.Box(buchenArgs.ToArray()), onlyCheck));

            var buchenErrorsStringBox = TransportCompressor.UnBox<object[]>(buchErrorBox);
            buchenErrors = (Dictionary<ExternBuchungArgs, List<string>>)buchenErrorsStringBox[0];
            exceptionTransactionKontenwerte = buchenErrorsStringBox[1] == null ? null : (Exception)buchenErrorsStringBox[1];

            ExternBuchenReferenceModulation(dictionary, buchenErrors, buchenArgs);
            return dictionary;
        }
        catch (Exception ex)
        {
            throw TranslateException(ex);
        }
    }

    private static void ExternBuchenReferenceModulation(Dictionary<ExternBuchungArgs, List<ExternBuchung>> buchs, Dictionary<ExternBuchungArgs, List<string>> buchenErrors, IEnumerable<ExternBuchungArgs> buchenArgs)
    {
        if (buchenArgs == null)
        {
            return;
        }

        var buchenArgsGuids = buchenArgs.Union(buchenArgs.Select(x => x.Teilbuchungen).SelectMany(x => x)).GroupBy(x => x.TemporaryGuid, x => x).ToDictionary(x => x.Key, x => x.First());

        foreach (var buch in buchs.Keys.ToList())
        {
            if (buchenArgsGuids.TryGetValue(buch.TemporaryGuid, out var newArgs))
            {
                foreach (var item in buchs[buch])
                {
                    if (buchenArgsGuids.TryGetValue(item.ExternArgs.TemporaryGuid, out var newItemArgs))
                    {
                        item.ExternArgs = newItemArgs;
                    }
                    foreach (var tItem in item.ExternTeilbuchungen.Keys.ToList())
                    {
                        if (buchenArgsGuids.TryGetValue(tItem.TemporaryGuid, out var newTItemArgs))
                        {
                            item.ExternTeilbuchungen.Add(newTItemArgs, item.ExternTeilbuchungen[tItem]);
                            item.ExternTeilbuchungen.Remove(tItem);
                        }
                    }
                }

                buchs.Add(newArgs, buchs[buch]);
                buchs.Remove(buch);
            }
        }

        foreach (var buchError in buchenErrors.Keys.ToList())
        {
            if (buchenArgsGuids.TryGetValue(buchError.TemporaryGuid, out var newBuchErrorArgs))
            {
                buchenErrors.Add(newBuchErrorArgs, buchenErrors[buchError]);
                buchenErrors.Remove(buchError);
            }
        }
    }

    /// <summary>
    /// Rechnet die den Buchungstyp aus
    /// </summary>
    /// <param name="buchung">Buchung, welche Berechnet werden soll</param>
    /// <param name="errors">Liste mit fehlern, welch bei der Berechnung aufgetreten sind </param>
    /// <param name="infoTexte">Liste mit Informationstexte, welch bei der Berechnung aufgetreten sind </param>
    /// <returns>True wenn alle wichtigen Informationstexte berechnet werden konnten</returns>
    public bool CalculateBuchung(ref BuchungBilanzBase buchung, out List<string> errors, out List<(bool, string)> infoTexte)
    {
        if (buchung == null)
        {
            throw new ArgumentNullException(nameof(buchung));
        }

        try
        {
            TransportBox buchTransfer;
            var ergebnis = ResolveWebservice<FibuServiceClient>().CalculateBuchung(out buchTransfer, TransportCompressor.Box(buchung));

            var objectCollBox = TransportCompressor.UnBox<object[]>(buchTransfer);
            buchung = (BuchungBilanzBase)objectCollBox[0];
            errors = (List<string>)objectCollBox[1];
            infoTexte = (List<(bool KorrekturRequired, string InfoText)>)objectCollBox[2];
            return ergebnis;
        }
        catch (Exception ex)
        {
            throw TranslateException(ex);
        }
    }

    /// <summary>
    /// Validates the entered Buchung
    /// </summary>
    /// <param name="buchung">Buchung to validate</param>
    /// <param name="maskeSettings">MaskeSettings create earlier</param>
    /// <param name="faultyField">if one field is non valid, this gives you the field of the first error</param>
    /// <returns>List of String with errortexts</returns>
    public List<string> ValidateBuchung(BuchungBilanz buchung, BuchungMaskeSettings maskeSettings, out BuchungMaskeControlFields? faultyField)
    {
        return this.ValidateBuchung(buchung, maskeSettings, true, true, out faultyField);
    }

    /// <summary>
    /// Validates the entered Buchung
    /// </summary>
    /// <param name="buchung">Buchung to validate</param>
    /// <param name="maskeSettings">MaskeSettings create earlier</param>
    /// <param name="checkUStId">UStId normaly prüfen</param>
    /// <param name="checkUStIdSts">UStId prüfen - Status (wird bei Auswahl eines KontoUstId.init(true) benötigt</param>
    /// <param name="faultyField">if one field is non valid, this gives you the field of the first error</param>
    /// <returns>List of String with errortexts</returns>
    public List<string> ValidateBuchung(BuchungBilanz buchung, BuchungMaskeSettings maskeSettings, bool checkUStId, bool checkUStIdSts, out BuchungMaskeControlFields? faultyField)
    {
        if (buchung == null)
        {
            throw new ArgumentNullException(nameof(buchung));
        }

        try
        {
            var result = ResolveWebservice<FibuServiceClient>().ValidateBuchung(TransportCompressor.Box(buchung), maskeSettings == null ? null : TransportCompressor.Box(maskeSettings), checkUStId, checkUStIdSts);
            var infos = (List<string>)TransportCompressor.UnBox<object[]>(result)[0];
            faultyField = TransportCompressor.UnBox<object[]>(result)[1] as BuchungMaskeControlFields?;
            return infos;
        }
        catch (Exception ex)
        {
            throw TranslateException(ex);
        }
    }

    /// <summary>
    /// Prüft ob zu dem Mandanten zum Stichtag eine Fibu-Maskeversion angelegt ist.
    /// </summary>
    /// <param name="mandantId">Ausgewählter Mandant</param>
    /// <param name="stichtag">Stichtag</param>
    /// <returns>True wenn es eine Maskeversion gibt, false wenn die Standardmaske angezeigt werden soll.</returns>
    public bool IsFibuMaskeAktiv(long mandantId, DateTime stichtag)
    {
        try
        {
            return ResolveWebservice<FibuServiceClient>().IsFibuMaskeAktiv2(mandantId, stichtag);
        }
        catch (Exception ex)
        {
            throw TranslateException(ex);
        }
    }

    /// <summary>
    /// Prüft ob eine aktive Maske einer bestimmten Version für die per Param angegebene Version
    /// komplett vorhanden ist. Methode dient zur Prüfung, ob die Benutzereinstellung zum
    /// persistierten Verhalten der FibuMaske mit der real tatsächlich verfügbaren Maske
    /// übereinstimmt, ggf. ist Rollback/update als Be-/Erinnerung von Nöten.
    /// </summary>
    /// <param name="mandantId">
    /// Id des Mandanten
    /// </param>
    /// <param name="version">
    /// MaskeKonfiguration.Version, welche durch Param MaskeKonfigurationId angegeben ist
    /// </param>
    /// <param name="whyNot">
    /// Grund, WESHALB incl also DefaultMaske genommen wird :) Für Debug/Trace
    /// </param>
    /// <returns>
    /// Wenn <c>true</c>, dann ist die Fibu-Maske in der angegebenen Version aktiv. <c>false</c> bedeutet Default-Maske.
    /// </returns>
    public bool IsFibuMaskeAktivActiveVersion(long mandantId, int version, out string whyNot)
    {
        try
        {
            return ResolveWebservice<FibuServiceClient>().IsFibuMaskeAktivActiveVersion(out whyNot, mandantId, version);
        }
        catch (Exception ex)
        {
            throw TranslateException(ex);
        }
    }

    /// <summary>
    /// Prüft den Zugriff auf die in Lizenzrollen gepflegte Berechtigungen.
    /// </summary>
    /// <param name="mandantId">Id des Mandanten bzgl. der Berechtigung</param>
    /// <param name="permission">Berechtigung</param>
    /// <param name="deniedText">
    /// Text, wenn Berechtigung fehlt, sonst <c>null</c>
    /// </param>
    /// <returns>true, wenn Berechtigung gewährt ist</returns>
    public bool CheckPermissionRewe(long mandantId, RewePermissionTypes permission, out string deniedText)
    {
        try
        {
            return ResolveWebservice<FibuServiceClient>().CheckPermissionRewe(out deniedText, mandantId, permission);
        }
        catch (Exception ex)
        {
            throw TranslateException(ex);
        }
    }

    /// <summary>
    /// Holt die Min-/Maxwerte der Buchungsnummer aus der Datenbank und das die Anzahl der Buchungen im Wj.
    /// </summary>
    /// <param name="mandantId">Id des Mandanten</param>
    /// <param name="wirtschaftsjahrId">The Id of the Wirtschaftsjahr</param>
    /// <param name="typ">Art der Buchungen (Fibu, HB, SB)</param>
    /// <param name="typKzs">
    /// Auflistung der Art einer Buchung.
    /// Von HB können dies Buchungen auf HB / BHB / HB-Zugangslisten / HB->GuV / GuV->HB im WJ sein.
    /// Bei SB kann es sich um SB / InventurBuchung / Steuerbuchungen im WJ handeln.
    /// </param>
    /// <param name="kontenIds">
    /// Auflistung der Konten-Ids. Wenn angegeben, dann werden nur Buchungen vom Mandant/WJ/Typ/Arten gesucht, an welchen die übergebenen Konten beteiligt sind.
    /// </param>
    /// <param name="beginn">Auch bei keiner Angabe holt dieser Datensuchkriterium das gesamte Wj.</param>
    /// <param name="ende">Siehe <paramref name="beginn"/></param>
    /// <param name="filter">Ermöglicht gesonderte Filterung der gesuchten Buchungen, bspw. hin zu offenen Posten.</param>
    /// <param name="min">Out-Parameter für Identnummer Minimum.</param>
    /// <param name="max">Out-Parameter für Identnummer Maximum.</param>
    /// <param name="count">Anzahl der Buchungen im Wj (zu den übergebenen Filterungskriterien).</param>
    public void LoadMinMaxCountBuchungen(long mandantId, long wirtschaftsjahrId, BuchungBilanzTypen typ, IEnumerable<BuchungswertKennzeichen> typKzs, IEnumerable<long> kontenIds, DateTime beginn, DateTime ende, BuchungListFilter filter, out long min, out long max, out long count)
    {
        try
        {
            var box = TransportCompressor.UnBox<long[]>(ResolveWebservice<FibuServiceClient>().LoadMinMaxCountBuchungen(mandantId, wirtschaftsjahrId, typ, typKzs?.ToArray(), kontenIds?.ToArray(), beginn, ende, filter == null ? null : TransportCompressor.Box(filter)));
            min = (long)box[0];
            max = (long)box[1];
            count = (long)box[2];
        }
        catch (Exception ex)
        {
            throw TranslateException(ex);
        }
    }

    /// <summary>
    /// Lädt die Buchungen anhand Ids über den Fibu-Dienst, wahlweise mit den Teilbuchungen der Hauptbuchungen
    /// bzw. den Hauptbuchungen der Teilbuchungen.
    /// </summary>
    public Dictionary<long, BuchungBilanzBase> LoadBuchungenBase(IEnumerable<long> buchungIds, bool loadTeilbuchungenForHauptbuchung, bool loadHauptbuchungForTeilbuchungen)
    {
        try
        {
            return ResolveWebservice<FibuServiceClient>().LoadBuchungen(buchungIds?.ToArray(), loadTeilbuchungenForHauptbuchung, loadHauptbuchungForTeilbuchungen).Read<Dictionary<long, BuchungBilanzBase>>();
        }
        catch (Exception ex)
        {
            throw TranslateException(ex);
        }
    }

    /// <summary>
    /// Lädt die Buchungen anhand Ids aus der Datenbank.
    /// </summary>
    /// <param name="buchungsIds">Auflistung der Ids der Buchungen, welche geladen werden sollen.</param>
    /// <returns>Die Buchungen, sortiert per Id.</returns>
    public Dictionary<long, BuchungBilanz> LoadBuchungen(IEnumerable<long> buchungsIds)
    {
        try
        {
            if (buchungsIds == null)
            {
                throw new ArgumentNullException(nameof(buchungsIds));
            }

            if (!buchungsIds.Any())
            {
                throw new ArgumentException("Leere Auflistung von Buchung-Ids angegeben.", nameof(buchungsIds));
            }

            return TransportCompressor.UnBox<Dictionary<long, BuchungBilanz>>(ResolveWebservice<FibuServiceClient>().LoadBuchungenBilanz(buchungsIds.ToArray()));
        }
        catch (Exception ex)
        {
            throw TranslateException(ex);
        }
    }

    /// <summary>
    /// Gets the Buchungen
    /// </summary>
    /// <param name="mandantId">Id of Mandant</param>
    /// <param name="wirtschaftsjahrId">Id of Wirtschaftsjahr</param>
    /// <param name="typ">Type of Buchungen to load</param>
    /// <param name="buchungsarten">Collection of BuchungBilanzArts</param>
    /// <param name="loadTeilBuchungen">Load Teilbuchungen</param>
    /// <param name="kontenIds">Ids of Konten used optional to search by Konto</param>
    /// <param name="filter">FilterObject</param>
    /// <returns>Collection containing Ids and Buchungen</returns>
    public Dictionary<long, BuchungBilanz> LoadBuchungen(long mandantId, long wirtschaftsjahrId, BuchungBilanzTypen typ, IEnumerable<BuchungswertKennzeichen> buchungsarten, bool loadTeilBuchungen, IEnumerable<long> kontenIds, BuchungListFilter filter)
    {
        try
        {
            return ResolveWebservice<FibuServiceClient>().LoadBuchungenWithWj(mandantId, wirtschaftsjahrId, typ, buchungsarten?.ToArray(), loadTeilBuchungen, kontenIds?.ToArray(), filter == null ? null : TransportCompressor.Box(filter)).Read<Dictionary<long, BuchungBilanz>>();
        }
        catch (Exception ex)
        {
            throw TranslateException(ex);
        }
    }

    /// <summary>
    /// Gets the Buchungen
    /// </summary>
    /// <param name="mandantId">Id of Mandant</param>
    /// <param name="beginn">Datum des Beginn des Zeitraumes</param>
    /// <param name="ende">Datum des Ende des Zeitraumes</param>
    /// <param name="typ">Type of Buchungen to load</param>
    /// <param name="buchungsarten">Collection of BuchungswertKennzeichen</param>
    /// <param name="loadTeilBuchungen">Load Teilbuchungen</param>
    /// <param name="kontenIds">Ids of Konten used optional to search by Konto</param>
    /// <param name="filter">FilterObject</param>
    /// <returns>Collection containing Ids and Buchungen</returns>
    public Dictionary<long, BuchungBilanz> LoadBuchungen(long mandantId, DateTime beginn, DateTime ende, BuchungBilanzTypen typ, IEnumerable<BuchungswertKennzeichen> buchungsarten, bool loadTeilBuchungen, IEnumerable<long> kontenIds, BuchungListFilter filter)
    {
        try
        {
            return ResolveWebservice<FibuServiceClient>().LoadBuchungenWithDates(mandantId, beginn, ende, typ, buchungsarten?.ToArray(), loadTeilBuchungen, kontenIds?.ToArray(), filter == null ? null : TransportCompressor.Box(filter)).Read<Dictionary<long, BuchungBilanz>>();
        }
        catch (Exception ex)
        {
            throw TranslateException(ex);
        }
    }

    /// <summary>
    /// Liefert Benutzer des Buchungserfassungs des Users.
    /// Wird z.B. bei der Verwendung im HB-Zugangsliste zur Auswahl der erstellten Buchungen benutzt.
    /// Letztere Verwendung setzt auch In die Parameter die Art und die BuchungenTypen so, das nur diese zurück gegegeben werden
    /// </summary>
    /// <param name="mandantId">Mandantennummer.</param>
    /// <param name="wirtschaftsjahrId">Wirtschaftsjahrnummer.</param>
    /// <param name="typ">BuchungBilanzTypen (Bildanzbuchhaltung,Sonderbilanz,...).</param>
    /// <param name="arten">Array mit Filtern nach Buchungstyp</param>
    /// <param name="includeDeleted">Marked Buchungen included</param>
    /// <returns>Bentutzer Collection mit einer einzeigartigen Sublogin-Benutzer(ID)-Kombination(Distinct).
    /// Dictionary with list of user.</returns>
    public Dictionary<string, string> LoadBuchungenErstelltVon(long mandantId, long wirtschaftsjahrId, BuchungBilanzTypen typ, IEnumerable<BuchungswertKennzeichen> arten, bool? includeDeleted)
    {
        try
        {
            return TransportCompressor.UnBox<Dictionary<string, string>>(ResolveWebservice<FibuServiceClient>().LoadBuchungenErstelltVon(mandantId, wirtschaftsjahrId, typ, arten?.ToArray(), includeDeleted));
        }
        catch (Exception ex)
        {
            throw TranslateException(ex);
        }
    }

    /// <summary>
    /// Legt die Buchungen, welche als InOrder gesetzt werden sollen, vorne der ersten RsListe nach Buchungsnummer an.
    /// Sind alle Buchungen ident 0 geht Methode eigentlich aus von Fehlaufruf!
    /// </summary>
    /// <param name="mandantId">Id des Mandanten</param>
    /// <param name="typ">BuchungBilanzTyp</param>
    /// <param name="wirtschaftsjahrId">WJ-Id</param>
    /// <param name="betragTyp">Buchungsart eines einzelnen WertElement (RsListe). Aktuell genutzte Verwendungen sind: FibuBuchungBetragTyp, HBBWB ,SBSteuerbuchung</param>
    /// <param name="buchungIds">Auflistung der Ids der Buchungen, welche den Buchungsnummern vorangestellt werden sollen.</param>
    public void ReOrderBuchungenListRange(long mandantId, BuchungBilanzTypen typ, long wirtschaftsjahrId, BuchungswertKennzeichen betragTyp, IEnumerable<long> buchungIds)
    {
        buchungIds = buchungIds?.ToArray();
        try
        {
            ResolveWebservice<FibuServiceClient>().ReOrderBuchungenListRange(mandantId, typ, wirtschaftsjahrId, betragTyp, buchungIds == null ? null : TransportCompressor.Box(buchungIds));
        }
        catch (Exception ex)
        {
            throw TranslateException(ex);
        }
    }

    /// <summary>
    /// Löscht die Buchung basierend auf Id aus der Datenbank.
    /// Zudem entfernt diese Methode Dokumente und/oder UStVa derer Buchungen.
    /// </summary>
    /// <param name="buchungHauptIds">Buchungs-Ids (zu löchende Buchungen) - Bei Teilbuchungen muß immer ihre Haupttranskation mit angegeben sein</param>
    /// <param name="buchungIdsIgnoreOnDeleteDocumentsToPool">Buchung-Ids (die Dokumente nicht löschen wollen bei der Löschung)</param>
    /// <param name="buchungIdsUstVa">Buchungs-Ids, welche in UStVA-Meldungen (welche noch nicht als Gemeldet gekennzeichnet sind) aufgeführt sind inkl Info wie zuboniziert werden soll</param>
    public void RemoveBuchungBilanzByIdsNoticeDocAndUStVa(IEnumerable<long> buchungHauptIds, IEnumerable<long> buchungIdsIgnoreOnDeleteDocumentsToPool, Dictionary<long, UStVAKorrektur> buchungIdsUstVa)
    {
        if (buchungHauptIds == null)
        {
            throw new ArgumentNullException(nameof(buchungHauptIds));
        }

        if (buchungIdsIgnoreOnDeleteDocumentsToPool == null)
        {
            throw new ArgumentNullException(nameof(buchungIdsIgnoreOnDeleteDocumentsToPool));
        }

        if (buchungIdsUstVa == null)
        {
            throw new ArgumentNullException(nameof(buchungIdsUstVa));
        }

        try
        {
            ResolveWebservice<FibuServiceClient>().RemoveBuchungBilanzByIdsNoticeDocAndUStVa(buchungHauptIds.ToArray(), buchungIdsIgnoreOnDeleteDocumentsToPool.ToArray(), TransportCompressor.Box(buchungIdsUstVa));
        }
        catch (Exception ex)
        {
            throw TranslateException(ex);
        }
    }

    /// <summary>
    /// Recalculation nach Betrag für einen kompletten WJ(auch Folge-WJ, abhaengig von Param) oder zwischen Zeitraum.
    /// </summary>
    /// <param name="wirtschaftsjahrId">Id des Wirtschaftsjahres.</param>
    /// <param name="typen">Typen der zu berechneden Buchungen.</param>
    /// <param name="beginn">Beginndatum fuer die Berechnung. Auch wenn Param nicht angegeben ist wird er gesetzt. Letzteres auch wenn bei Param <paramref name="ende"/> Angabe zu weiter/frueheres WJ als der dieses WJ sein soll.</param>
    /// <param name="ende">Ende von Recalc. Ist kein Timestamp angegeben wird egal an welchen Datum der Buchungen Ende real auf Bis Ende des Wjs gesetzt. Beginn kuemmert sich baesha aber das der so weitesgehend wie noetig angepasst ist</param>
    /// <param name="kontenIds">Auflistung der Konten-Ids. Wenn angegeben, dann betreffen die Änderungen nur Buchungen, bei welchen mind. ein Konto der Buchung in der Auflistung enthalten ist.</param>
    /// <param name="listFilter">Filter der in EINGABE verwendet wird. Hier geht es bei MainForm erst mal nur um die Nummer einer Buchung, die Anzeige von Nur offenen Posten usw</param>
    /// <returns>
    /// Resultat des Recalcs der Buchungstypen ueber die Grenzwerte der BuchungIds in der DB der Buchungen des WJ's (Param <paramref name="wirtschaftsjahrId"/>)
    /// oder derer Folge-WJ's im ABschlußWJ Szenario.
    /// Dies wird später verwendet, um ein mögliches Rollback des Recalc bereitstellen zu können.
    /// </returns>
    public RecalculationBuchungResult RecalculationBuchungen(long wirtschaftsjahrId, IEnumerable<BuchungBilanzTypen> typen, DateTime beginn, DateTime ende, IEnumerable<long> kontenIds, BuchungListFilter listFilter)
    {
        var typenArray = typen as BuchungBilanzTypen[] ?? typen.ToArray();
        if (typenArray.Length == 0)
        {
            throw new ArgumentException(@"Keine Angabe ob Fibu, HB und/oder SB", nameof(typen));
        }

        try
        {
            return TransportCompressor.UnBox<RecalculationBuchungResult>(ResolveWebservice<FibuServiceClient>().RecalculationBuchungen(wirtschaftsjahrId, typenArray, beginn, ende, kontenIds?.ToArray(), listFilter == null ? null : TransportCompressor.Box(listFilter)));
        }
        catch (Exception ex)
        {
            throw TranslateException(ex);
        }
    }

    /// <summary>
    /// Extended Checks for the Recalculation of a wirtschaftsjahr
    /// </summary>
    /// <param name="wirtschaftsjahr">The Wirtschaftsjahr</param>
    /// <param name="typ">The Recalculation Typ</param>
    /// <param name="whyNotOrWarning">The Message with information about the Possibility</param>
    /// <returns>if true the Recalculation of given Typ can be done</returns>
    public bool RecalculationBuchungenCanRecalculate(Wirtschaftsjahr wirtschaftsjahr, BuchungBilanzTypen typ, out string whyNotOrWarning)
    {
        if (wirtschaftsjahr == null)
        {
            throw new ArgumentNullException(nameof(wirtschaftsjahr));
        }

        try
        {
            return ResolveWebservice<FibuServiceClient>().RecalculationBuchungenCanRecalculate(out whyNotOrWarning, TransportCompressor.Box(wirtschaftsjahr), typ);
        }
        catch (Exception ex)
        {
            throw TranslateException(ex);
        }
    }

    /// <summary>
    /// Extended Checks for the Recalculation of a wirtschaftsjahr
    /// </summary>
    /// <param name="wirtschaftsjahr">The Wirtschaftsjahr</param>
    /// <param name="typ">The Recalculation Typ</param>
    /// <param name="ab">The default date found</param>
    /// <param name="whyAb">The reason of the date found</param>
    /// <returns>if true the Recalculation of given Typ can be done</returns>
    public bool RecalculationBuchungenCanRecalculateAbDatum(Wirtschaftsjahr wirtschaftsjahr, BuchungBilanzTypen typ, out DateTime ab, out string whyAb)
    {
        if (wirtschaftsjahr == null)
        {
            throw new ArgumentNullException(nameof(wirtschaftsjahr));
        }

        try
        {
            TransportBox box;
            var result = ResolveWebservice<FibuServiceClient>().RecalculationBuchungenCanRecalculateAbDatum(out box, TransportCompressor.Box(wirtschaftsjahr), typ);
            var reBuchValuesBox = TransportCompressor.UnBox<KeyValuePair<DateTime, string>>(box);
            ab = reBuchValuesBox.Key;
            whyAb = reBuchValuesBox.Value;
            return result;
        }
        catch (Exception ex)
        {
            throw TranslateException(ex);
        }
    }

    /// <summary>
    /// Liefert ggf zusammengebaute Listen von Steuerabgrenzungstranskationen.
    /// </summary>
    /// <param name="buchungIds">Auflistung der Ids der Buchungen, welche evtl verbundene haben könnten</param>
    /// <param name="searchOnlyASAusloeser">
    /// Dieser Parameter verwendet kein Haupt-/Unterebende, eher "Steuerabgen-AS".
    /// Wird dieser nicht gesetzt wird auch nach Steuerabgrenzungsrelationen
    /// auf der Ebene der Steuer-Buchungen (Steuerabgrenzung per Steuersatz)
    /// gesucht, eher bei Fine-Tuning auf "Steuerabgen-StrSt".
    /// </param>
    /// <returns>
    /// Key = aufrufende Buchung-Id, Value enthält die verbundene Buchung-Id und deren Nachfolger/Vorgänger-Ids.
    /// Wenn keine Buchung-Ids angegeben wurden, dann wird leeres Dictionary zurück gegeben.
    /// </returns>
    public Dictionary<long, KeyValuePair<long, List<long>>> IsSteuerabgrenzungVerbund(IEnumerable<long> buchungIds, bool searchOnlyASAusloeser)
    {
        var moduleIds = buchungIds as long[] ?? buchungIds.ToArray();
        if (moduleIds.Length == 0)
        {
            return new Dictionary<long, KeyValuePair<long, List<long>>>();
        }

        return TransportCompressor.UnBox<Dictionary<long, KeyValuePair<long, List<long>>>>(ResolveWebservice<FibuServiceClient>().IsSteuerabgrenzungVerbund(TransportCompressor.Box(moduleIds), searchOnlyASAusloeser));
    }

    /// <summary>
    /// Returns the Daten of the IntraUStMeldung
    /// </summary>
    /// <param name="buchungIds">Ids of the Buchungen to check</param>
    /// <returns>List with IntrUstMeldungen</returns>
    public Dictionary<long, BuchungSondermeldungOSS> LoadLastSondermeldungOSS(IEnumerable<long> buchungIds)
    {
        if (buchungIds == null)
        {
            throw new ArgumentNullException(nameof(buchungIds));
        }

        if (!buchungIds.Any())
        {
            throw new ArgumentException("Leere Auflistung von Buchungs-Ids angegeben.", nameof(buchungIds));
        }

        try
        {
            return TransportCompressor.UnBox<Dictionary<long, BuchungSondermeldungOSS>>(ResolveWebservice<FibuServiceClient>().LoadLastSondermeldungOSS(buchungIds.ToArray()));
        }
        catch (Exception ex)
        {
            throw TranslateException(ex);
        }
    }

    /// <summary>
    /// Returns a List of Sondermeldungen of specified Buchungen.
    /// </summary>
    /// <param name="buchungIds">Ids Of Buchungens</param>
    /// <returns> A dictionary with Lists of Sondermeldungen by Buchung</returns>
    public Dictionary<long, List<BuchungSondermeldungOSS>> LoadListSondermeldungOSS(IEnumerable<long> buchungIds)
    {
        if (buchungIds == null)
        {
            throw new ArgumentNullException(nameof(buchungIds));
        }

        if (!buchungIds.Any())
        {
            throw new ArgumentException("Leere Auflistung von Buchungs-Ids angegeben.", nameof(buchungIds));
        }

        try
        {
            return TransportCompressor.UnBox<Dictionary<long, List<BuchungSondermeldungOSS>>>(ResolveWebservice<FibuServiceClient>().LoadListSondermeldungOSS(buchungIds.ToArray()));
        }
        catch (Exception ex)
        {
            throw TranslateException(ex);
        }
    }

    /// <summary>
    /// Liefert die Datenaustauschrelevante Daten der ÖSS wie NiederlWarernl zurück.
    /// </summary>
    /// <param name="mandantid">Mandantid</param>
    /// <param name="art">Art der Sondermeldung</param>
    /// <returns>Liste der Datenaustauschrelevanten Mandantendaten ÖSS</returns>
    public Dictionary<long, OssNiederlWarenl> LoadSondermeldungOSSMandantNiederlWarenl(long mandantid, SonderMeldungOSSArtNiederWarenl art)
    {
        try
        {
            return TransportCompressor.UnBox<Dictionary<long, OssNiederlWarenl>>(ResolveWebservice<FibuServiceClient>().LoadSondermeldungOSSMandantNiederlWarenl(mandantid, art));
        }
        catch (Exception ex)
        {
            throw TranslateException(ex);
        }
    }

    /// <summary>
    /// Lädt die Sondermeldung
    /// </summary>
    /// <param name="ossNiederlWarenIds">Ids Of the Sondermeldung</param>
    /// <returns>A dictionary with Sondermeldungen</returns>
    public Dictionary<long, OssNiederlWarenl> LoadSondermeldungOSSMandantNiederlWarenl(IEnumerable<long> ossNiederlWarenIds)
    {
        if (ossNiederlWarenIds == null)
        {
            throw new ArgumentNullException(nameof(ossNiederlWarenIds));
        }

        try
        {
            return TransportCompressor.UnBox<Dictionary<long, OssNiederlWarenl>>(ResolveWebservice<FibuServiceClient>().LoadSondermeldungOSSMandantNiederlWarenlByIds(ossNiederlWarenIds.ToArray()));
        }
        catch (Exception ex)
        {
            throw TranslateException(ex);
        }
    }

    /// <summary>
    /// Für die folgenden Abfragen bietet der Fibu-Dienst keine Operation an (die Kontenwerte nur je Wirtschaftsjahr).
    /// </summary>
    public Dictionary<long, BuchungBilanz> LoadBuchungenAutoGewinnverbuchung(long mandantId, long wirtschaftsjahrId, BuchungBilanzTypen typ)
    {
        throw new NotSupportedException("Methode wird online nicht unterstützt.");
    }

    public Dictionary<long, BuchungBilanz> LoadBuchungenWithBuchungscode(long mandantId, long wirtschaftsjahrId, BuchungBilanzTypen typ, List<Buchungscodes> buchungcodes)
    {
        throw new NotSupportedException("Methode wird online nicht unterstützt.");
    }

    public bool IsPostgreFibuActive(long wirtschaftsjahrId)
    {
        throw new NotSupportedException("Methode wird online nicht unterstützt.");
    }

    public Dictionary<long, Kontowert> LoadKontenwerteKumuliert(IEnumerable<long> kontenIds, long mandantId, DateTime beginn, DateTime ende, KontenwertArt art)
    {
        throw new NotSupportedException("Methode wird online nicht unterstützt.");
    }

    public Dictionary<long, Kontowert> LoadKontenwerteKumuliert(IEnumerable<long> kontenIds, long mandantId, DateTime beginn, DateTime ende, KontenwertArt art, BuchungSearchDates buchungSearchDates)
    {
        throw new NotSupportedException("Methode wird online nicht unterstützt.");
    }
}
