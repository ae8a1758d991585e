using System;
using System.Collections.Generic;
using Vallalia.Rechnungswesen.Kommentare;

namespace Vallalia.Rechnungswesen
{
    /// <summary>
    /// Services the booking mask needs from its host: master data lookups, loading, saving and
    /// tax-return correction bookings.
    /// </summary>
    public interface IBuchungBaseManagement : IKommentareManagement
    {
        bool IsFibuMaskeAktiv { get; }
        bool IsSkyMasterInUse { get; }

        bool LizenzCogitax { get; }
        bool LizenzVallalia { get; }

        DrariRia.Mandant Mandant { get; }
        DrariRia.Wirtschaftsjahr Wirtschaftsjahr { get; }
        event EventHandler ZeitraumBisChanged;
        Vallalia.Data.IDataFactory DataFactory { get; }

        BuchungMaskeSettings MaskeSettings { get; }
        DateTime ZeitraumBis { get; set; }

        Vallalia.Rechnungswesen.UStVA.UStVAGenerator CreateUStVAGenerator();
        IBuchungMaskeBaseManagement CreateMaskeManagement(System.Windows.Forms.IWin32Window owner, Maske.BuchungMaskeKeys keys, BuchungBilanzBase buchung);
        void SetStatistik(int featureNr);
        string GetDisplayKonto(long kontoId, bool bezeichnung);
        string GetDisplaySteuerschluessel(long stsId, bool bezeichnung, DateTime stichtag, long kontenplanId);
        string GetDisplayKostenstelleTraeger(long solmerexKtrId, bool bezeichnung);
        string GetDisplayWirtschaftsgut(long wirtschaftsgutId, bool bezeichnung);

        List<KeyValuePair<long, Vallalia.KontenTypen>> SearchKonto(string searchText);
        long FindIdKostenstelleTraeger(long kstktrnr, bool isKostentraeger);
        long FindIdSteuerschluessel(int stsnr);
        long FindIdKonto(string ktonr, bool isIndexnummer);
        /// <summary>
        /// isHauptKonto is returned alongside the found id.
        /// </summary>
        long FindImportableArchivKontoForMandant(DrariRia.Wirtschaftsjahr wirtschaftsjahr, string ktoNr, out bool isHauptKonto);
        bool PruefenUStIdNummerAuslaendisch(string idNummer, long idNummerPersonId, out string ergebnistext, out short ergebnis, out string pdfDatei);

        Sachkonto SaveSachkonto(Sachkonto konto);
        /// <summary>
        /// Speichert ein Personenkonto im Mandant 
        /// </summary>
        /// <returns></returns>
        Personenkonto SavePersonenkonto(Personenkonto konto);
        long CopyArchivKontoToMandant(long mandantId, long archivKontoId);

        /// <summary>
        /// Sucht über alle Mandanten im aktuellen WJ die Buchungen und gibt Dictionary mit key: buchungId, value: KeyValuePair(Split-Verbund-mandantId, Buchungsidenfikator-Kommagetrennt)
        /// </summary>
        /// <param name="mandantId">wird derzeit nicht genutzt</param>
        /// <param name="wirtschaftsjahrId"></param>
        /// <param name="typ"></param>
        /// <param name="betragTyp"></param>
        /// <param name="buchungIds"></param>
        Dictionary<long, KeyValuePair<long, List<long>>> IsSplittVerbund(long mandantId, long wirtschaftsjahrId, Vallalia.BuchungBilanzTypen typ, Vallalia.BuchungswertKennzeichen betragTyp, IEnumerable<long> buchungIds);
        /// <summary>
        /// The returned dictionary maps bookings to a text.
        /// </summary>
        Dictionary<BuchungBilanz, string> IsInAltSpecialBuchung(IEnumerable<BuchungBilanz> buchungen);

        Dictionary<long, Konto> CheckLoadKonten(IEnumerable<long> kontenIds, bool reload);
        /// <summary>
        /// Key: StsId
        /// </summary>
        Dictionary<long, Steuerschluessel> CheckLoadSteuerschluessel(IEnumerable<long> stsIds);
        Buchungdetail LoadBuchungDetail(long buchungId);
        BuchungTKonten LoadBuchungTKonten(long buchungId);
        BuchungBilanz LoadBuchung(long buchungId);

        List<KeyValuePair<DateTime, string>> LoadLastBuchungstexte(DateTime belegDatum, Vallalia.BuchungBilanzTypen typ,
            Vallalia.BuchungswertKennzeichen kennzeichen, long kontoId, uint limit);

        Dictionary<long, KontenAbstimmung> LoadAbstimmungen(long wirtschaftsjahrId, IEnumerable<long> buchungIds);

        /// <summary>
        /// Key: BuchungId
        /// Value: BuchungKorrektur
        /// </summary>
        Dictionary<long, BuchungKorrektur> LoadKorrekturen(long mandantId, Vallalia.BuchungBilanzTypen typ, IEnumerable<long> buchIds, bool mitTeilbuchungen);
        /// <summary>
        /// Key: KontenId
        /// </summary>
        Dictionary<long, Kontowert> LoadKontenwerteKumuliert(IEnumerable<long> kontenIds, long mandantId, long wirtschaftsjahrId, Vallalia.KontenwertArt art);
        /// <summary>
        /// Key: KontenId
        /// </summary>
        Dictionary<long, Sachkonto> LoadSachkonten(IEnumerable<long> kontenIds, bool loadKtoNrZuordnungen);

        /// <summary>
        /// Trennt eine Buchung mit SolmeRex-Betrag u. evtl. Split-Buchungen auf.
        /// </summary>
        /// <param name="hb"></param>
        /// <param name="teilBuchungenMitHauptbuchungen">false: es wird nur die Buchung mit SolmeRex-Betrag, nicht deren evtl. Split-Buchungen als Teil-Buchungen zurückgegeben.</param>
        List<BuchungBilanzSeperated> CreateBuchungenSeparat(BuchungBilanz hb, bool teilBuchungenMitHauptbuchungen);

        BuchungKontenzuweisungen GetKontenZuweisung(BuchungBilanzBase buchung, bool mitEb, bool trueOposFalseSkonto);

        /// <summary>
        /// belegdatumDifferent is passed on to the implementation as a matching option for
        /// belegdatum.
        /// </summary>
        int CountOposBuchungen(long mandantid, long kontoid, string belegnummer, DateTime belegdatum, bool belegdatumDifferent);
        /// <summary>
        /// Überprüft ob eine UStVA-Korrekturbuchung erstellt werden kann. <br />
        /// </summary>
        /// <returns> 0: Buchung komplett änderbar, Buchung muss storniert werden (0 & &lt; 0)<br />
        /// -3: Buchung hat bereits eine UStVA-Korrekturbuchung
        /// -5: Steuerschlüssel schon korrigiert </returns>
        /// <param name="buchung"></param>
        /// <param name="minderungFuer">Minderung ist in diesem Manadnten für die ausgegebene Art (SollMandant oder HabenMandant) möglich, wenn return 1</param>
        int IstUStVAMinderungMoeglich(BuchungBilanzBase buchung, out Vallalia.UStVAMinderungKonten minderungFuer);
        /// <summary>
        /// Prüft ob eine UStVA-Korrekturbuchung für diese Buchung erstllt wurde. 
        /// </summary>
        /// <returns>
        /// 0 : keine korrigiert
        /// -1: Sollmandant oder Sollkonto wurde korrigiert
        /// -2: Habenmandant oder Habenkonto wurde korrigiert
        /// </returns>
        int IstUStVAMinderungGesetzt(long buchungId);

        /// <summary>
        /// Speichert die Ustva-Minderung-Änderungsbuchung
        /// </summary>
        /// <param name="kennziffer">wird dieser Wert gesetzt, wird nur eine Änderungsbuchung erstellt auch wenn eine Kennziffer bereits vorhanden ist (um den ST-Schlüssel zu korrigieren)</param>
        /// <param name="minderungFuer"></param>
        /// <param name="stornierteBuchungId">wird der wert gesetzt (> 0) ist diese buchung storniert</param>
        void SpeichernUStVAMinderung(BuchungBilanzBase buchung, int kennziffer, Vallalia.UStVAMinderungKonten minderungFuer, long stornierteBuchungId);
        /// <summary>
        /// Löschen einer UStVAMinderung, falls die Buchung storniert wird
        /// </summary>
        /// <param name="buchungId"></param>
        void LoeschenUStVAMinderung(long buchungId);

        bool IsRapUrsprungsbuchung(long buchungId);

    }
}
