/*
 * Declares data access for UStVA and ZM reporting. It covers activation checks, loading bookings
 * and reports per period, and computing period totals from lists of accounts. It also covers
 * saving and resetting reports, SVZ settings and reports, UStId checks and per-user settings.
 * Periods are passed either as year and month or as VaMeldezeitraum values, and account selections
 * are passed as tuple lists with flags for including minus and Bmg-minus entries. Several save and
 * reset members return a bool together with an out List<string> fehler. The interface extends
 * IRepository and IDisposable.
 */
using System;
using System.Collections.Generic;
using Vallalia.Rechnungswesen;
using DrariRia;

using Vallalia.Data.Rechnungswesen.DataProviders;
using Vallalia.Fibu.Voranmeldung.Models;
using Vallalia.Fibu.Voranmeldung.Models.SVZ;

namespace Vallalia.Data.Rechnungswesen.Repositories
{
    public interface IUStVARepository : IRepository, IDisposable
    {
        /// <summary>
        /// year is a short here, while most other year parameters in this interface are int.
        /// </summary>
        bool IsActiveUStVASecond(long mandantId, short year);

        /// <summary>
        /// Besides the bool, a text is returned through the out parameter.
        /// </summary>
        bool IsUStVASecondActivationRunning(long mandantid, out string text);

        /// <summary>
        /// IsBuchungZM is overloaded for a UStVASecondBuchung and for a BuchungBilanzBase.
        /// </summary>
        bool IsBuchungZM(UStVASecondBuchung buchung);
        bool IsBuchungZM(BuchungBilanzBase buchung);

        Dictionary<long, List<UStVASecondBuchung>> UStVASecond_LoadUStVABuchungen(IEnumerable<long> buchungIds);

        /// <summary>
        /// Unlike the loader above, which maps each id to a list, this one returns a single
        /// UStVASecondBuchung per key.
        /// </summary>
        Dictionary<long, UStVASecondBuchung> UStVASecond_LoadLastUStVABuchungen(IEnumerable<long> buchungIds);

        (short jahr, short monat) UStVASecond_IdentifyMonatJahr(long mandantId, bool isUStVAWithZM, DateTime datum, bool naechsteZeitraum, long buchungId, UStVAFormularArt formular);

        /// <summary>
        /// This pool check works by booking ids; the overload below checks by year and month
        /// instead.
        /// </summary>
        bool UStVASecond_IsUStVAInPool(long mandantId, IEnumerable<long> buchungIds);

        bool UStVASecond_IsUStVAInPool(long mandantId, int jahr, int monat);

        (UStVASecondMeldung korrektur, UStVASecondMeldung korrektur_Aenderung)? UStVASecond_LoadUStVAInPool(long mandantId, int jahr, int monat);

        /// <summary>
        /// checkHauptmandant is passed along with year and month, and the answer is a bool.
        /// </summary>
        bool UStVASecond_CheckVAIsSent(long mandantId, int jahr, int monat, bool checkHauptmandant);

        bool UStVASecond_ResetMeldungMitStornoBuchung(IEnumerable<long> meldungIds, out List<string> fehler);

        List<UStVASecondMeldung> UStVASecond_LoadListMeldungen(long mandantId, int year, UStVAFormularArt formular);

        void UStVAFirst_RemoveUstvaKorrekturenByBuchungIds(IEnumerable<long> buchungIds);

        DateTime GetLetzteUStVAAbgabeDateTime(long mandantId, int year);

        /// <summary>
        /// load is a tuple of two flags, konsolidiere and meldeErgebnis, and the call accepts a
        /// CancellationToken.
        /// </summary>
        List<UStVAKonslidierung> LoadUStVaKonsolidierung(long mandantId, bool isHauptmandant, (bool konsolidiere, bool meldeErgebnis) load, System.Threading.CancellationToken cancellationToken);

        /// <summary>
        /// kontoIds is nested: each entry has an isHauptmandant flag and its own list of account
        /// tuples. Each result tuple carries two amounts, the report, its VaElsterStatus and two
        /// nullable amounts.
        /// </summary>
        List<(decimal umsatz, decimal steuer, UStVASecondMeldung meldung, VaElsterStatus status, decimal? abzuege, decimal? negativeSteuer)> UStVaSecond_LoadMeldezeitraumsWerte(long mandantid,
            List<(bool isHauptmandant, List<(bool isMandantenkonto, long kontoId, bool includeMinus, bool includeBmgMinus)> kontoIds)> kontoIds, VaMeldezeitraum meldezeitraum, bool checkBmgKonten, VaMeldezeitraum lastMzImJahr);

        /// <summary>
        /// Takes the same nested account list as above; withKontoId, onlyNichtGemeldete and
        /// checkBmgKonten are independent flags, and each result tuple includes a kontoId.
        /// </summary>
        List<(decimal umsatz, decimal steuer, long kontoId)> UStVaSecond_LoadUStVaZeitraumswerte(long mandantid,
            List<(bool isHauptmandant, List<(bool isMandantenkonto, long kontoId, bool includeMinus, bool includeBmgMinus)> kontoIds)> kontoIds, VaMeldezeitraum meldezeitraum, bool withKontoId, bool onlyNichtGemeldete, bool checkBmgKonten);

        List<(VaMeldezeitraum meldezeitraum, long buchungBilanzId, DateTime buchungsDatum, string ustid, short? zm)> UStVaSecond_LoadMeldezeitraumKontoWerte(long mandantid, IEnumerable<(bool isMandantenkonto, long kontoId, bool includeMinus, bool includeBmgMinus)> kontoIds, int jahr, VaMeldezeitraum meldezeitraum);

        /// <summary>
        /// Returns month and year pairs, and zeitpunkt is passed as an int alongside the rhythm.
        /// </summary>
        List<(int monat, int jahr)> UStVaSecond_HasChangedKz13b(long mandantid, int jahr, int zeitpunkt, UStVARhythmus uStVARhythmus);

        UStVASecondMeldung UStVASecond_LoadLastMeldung(long mandantId, int year, UStVAFormularArt formular);

        /// <summary>
        /// UStVASecond_LoadLastMeldung has overloads that select by year alone, by year with rhythm
        /// and period, or by booking id.
        /// </summary>
        UStVASecondMeldung UStVASecond_LoadLastMeldung(long mandantId, int year, UStVARhythmus rhythmus, int zeitraum, UStVAFormularArt formular);

        (UStVASecondMeldung korrektur, UStVASecondMeldung korrektur_Aendeung)? UStVASecond_LoadLastMeldung(long buchungId, UStVAFormularArt formular);

        List<(UStVARhythmus rhythmus, DateTime datum)> LoadUStVARhytmen(long mandantId, int year);

        /// <summary>
        /// Returns a two-level dictionary from long to long to bool, scoped by mandant, year and
        /// kontenplanId.
        /// </summary>
        Dictionary<long, Dictionary<long, bool>> LoadUStVaKontenzuordnung(long mandantId, int jahr, long kontenplanId);

        /// <summary>
        /// Buchungen ohne sttr
        /// </summary>
        HashSet<long> LoadUStVABuchungIds(long mandantid,
            IEnumerable<(long konto, bool includeMinus, bool includeBmgMinus)> konten, int jahr, IEnumerable<int> monate);

        /// <summary>
        /// Buchungen ohne sttr
        /// </summary>
        List<UStVASecondBuchung> LoadUStVABuchungen(long mandantid,
            IEnumerable<(long konto, bool includeMinus, bool includeBmgMinus)> konten, int jahr, IEnumerable<int> monate);

        /// <summary>
        /// Takes the whole Mandant object rather than its id, and returns a bool plus a list of
        /// error texts through fehler.
        /// </summary>
        bool UStVaSecond_SaveMeldungen(Mandant mandant, IEnumerable<UStVaMeldung> meldungen,
            UStVAKonten uStVAKonten, out List<string> fehler);

        bool UStVaSecond_SaveZMMeldungen(Mandant mandant, IEnumerable<ZMMeldung> meldungen);

        bool UStVaSecond_ResetMeldung(long meldungId, bool voranmeldungDelete, out List<string> fehler);

        /// <summary>
        /// This is the same reset with a CancellationToken added; the overload above takes none.
        /// </summary>
        bool UStVaSecond_ResetMeldung(long meldungId, bool voranmeldungDelete, out List<string> fehler, System.Threading.CancellationToken cancellationToken);

        bool CheckKonten(long mandantId);

        UStVAKonten LoadUStVAKonten(long mandantId, ArchivKennzeichnen archivKz);

        List<(UStVASecondSVZ setting, string name, decimal? steuer)> UStVaSecond_LoadMandantenSVZs(long mandantId, int year);

        bool UStVaSecond_SaveSVZSetting(UStVASecondSVZ uStVASecondSVZ);

        bool UStVaSecond_SaveSVZMeldung(Mandant mandant, SVZMeldung meldungen);

        bool UStVaSecond_ResetSVZMeldung(long svzSettingId, long meldungId, out List<string> fehler);

        (decimal betrag, int anzahlKonten) GetBetragBemessungsgrundlageSVZ(long mandantId, VaJahr jahr, bool addLastAbgabezeitraumFromPool);

        string LoadElsterStatus(long elsterPoolId);

        /// <summary>
        /// Takes several mandants, each with its own account ids, and returns sets of ids keyed by
        /// long.
        /// </summary>
        Dictionary<long, HashSet<long>> UStVaSecond_GetNichtZugeordneteKontoIds(IEnumerable<(long mandantId, IEnumerable<long> kontoIds)> mandantenkonten, int year);

        List<(UStVARhythmus rhythmus, DateTime datum)> LoadZMRhytmen(long mandantId, int year);

        /// <summary>
        /// ZM period values come in two overloads, with and without a CancellationToken;
        /// elsterStatus is a string here, not the VaElsterStatus used for the UStVA values above.
        /// </summary>
        List<(decimal brutto, decimal steuer, UStVASecondMeldung meldung, string elsterStatus, decimal? abzug)> UStVaSecond_LoadZMMeldezeitraumsWerte(long mandantid,
            IEnumerable<(bool isMandantenkonto, long kontoId)> kontoIds, int jahr, VaMeldezeitraum meldezeitraum, System.Threading.CancellationToken cancellationToken);

        List<(decimal brutto, decimal steuer, UStVASecondMeldung meldung, string elsterStatus, decimal? abzug)> UStVaSecond_LoadZMMeldezeitraumsWerte(long mandantid,
            IEnumerable<(bool isMandantenkonto, long kontoId)> kontoIds, int jahr, VaMeldezeitraum meldezeitraum);

        ZmSettings UStVaSecond_LoadZmSettings(long mandantId, string anwender);

        void UStVaSecond_SaveZmSettings(ZmSettings zmSettings);

        UStVaSettings UStVaSecond_LoadUStVaSettings(long mandantId, string anwender);

        void UStVaSecond_SaveUStVaSettings(UStVaSettings zmSettings);

        void UStVaSecond_SaveUStVaSecondBuchung(UStVASecondBuchung buchung);

        void UStVaSecond_RemoveUStVaSecondManuelleKorrektur(long ustvaSecondBuchungId);

        /// <summary>
        /// Checks a batch of id strings against mandantenUStid in one call and returns a code and a
        /// text keyed by each checked string.
        /// </summary>
        Dictionary<string, (int code, string text)> CheckUStIdNummern(string mandantenUStid, IEnumerable<string> uStIdsToCheck);

        Dictionary<int, string> GetUStIdNrFehlerCodes();

        /// <summary>
        /// Takes booking ids and person-account pairs, each pair with an int, together with the new
        /// and the old id strings.
        /// </summary>
        void UStVaSecond_UpdateUStIdNummer(IEnumerable<long> buchungsBilanzIdsToUpdate, List<(long persKontoId, int manueSttrId)> persKontoIdsToUpdate, string newUStId, string alteUstId);

        ZMIntervall UStVaSecond_LoadZMRhythmusDetail(long mandantId, VaMeldezeitraum abMeldeZeitraum);

        /// <summary>
        /// Besides saving, returns a savedForMeldung string through the out parameter.
        /// </summary>
        void UStVaSecond_SaveZmRhythmus(long mandantId, UStVARhythmus rhythmus, int abMeldeZeitraum, bool freiwillig, out string savedForMeldung);

        List<short> UStVaSecond_LoadGemeldeteUStVAMonate(long mandantId, int jahr, IEnumerable<short> monate);

        /// <summary>
        /// The results pair a VaMeldezeitraum with a UStVaKontenzuordnungZeilen value.
        /// </summary>
        List<(VaMeldezeitraum meldezeitraum, UStVaKontenzuordnungZeilen zeilenzuordnung)> GetUStVaKontenzuordnungZeilen(long mandantId, int jahr, IEnumerable<VaMeldezeitraum> vaMeldezeitraeume);
    }
}
