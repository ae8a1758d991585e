using System;
using Vallalia.Rechnungswesen;

namespace Vallalia.Anlag.Lib
{
    /// <summary>
    /// One posting of financial accounting as the asset calculation sees it (Fibu-Buchung): the kind of
    /// asset posting, date, amounts and accounts, the period it falls in and, for transfers, the source
    /// asset. The depreciation (Abschreibung) turns it into HB and SB postings of the asset; a blank
    /// instance (kind Undefiniert) is passed when only the schedule is calculated.
    /// </summary>
    [Serializable]
    public class AfaAccessFibuBuchung
    {
        public AfaAccessFibuBuchung()
        {
            this.Konto = new AfaWgKonto();
            this.Gegenkonto = new AfaWgKonto();
        }

        #region Art und Herkunft

        /// <summary>Kind of asset posting; selects how Abschreibung creates the asset postings.</summary>
        public AfaWgBuchungsart AfaWgBuchungsart { get; set; }

        /// <summary>Origin of the posting in financial accounting (Erfassung, Zahlungsreihe, ...).</summary>
        public Buchungsarten BuchungsArt { get; set; }

        /// <summary>Whether the posting is for the commercial (HB) or the tax balance sheet (SB).</summary>
        public BetrachtungBilanz BuchungHbSb { get; set; }

        public long Erfassungsnummer { get; set; }

        public string ErfText { get; set; }

        public string Belegnummer { get; set; }

        public DateTime Datum { get; set; }

        /// <summary>Number of the accounting period (Zeitraum) the posting falls in.</summary>
        public uint ZrNr { get; set; }

        /// <summary>Number of the income-tax period, for postings of the tax side.</summary>
        public int EstZrNr { get; set; }

        public int KzHerkunft { get; set; }

        public string KzSollHaben { get; set; }

        public long KontenplanId { get; set; }

        #endregion

        #region Beträge

        public decimal Betrag { get; set; }

        public decimal NettoBetrag { get; set; }

        public decimal KontoBetrag { get; set; }

        public decimal GegenkontoBetrag { get; set; }

        public decimal AfaGebucht { get; set; }

        public decimal AfaKumuliert { get; set; }

        public decimal SonderAfaKumuliert { get; set; }

        public decimal SonderAfaGesamt { get; set; }

        public decimal SonderAfaRest { get; set; }

        public DateTime SonderAfaStichtag { get; set; }

        public decimal AhkAbzugsbetrag { get; set; }

        public decimal IabMinderungAhk { get; set; }

        public decimal AbgangRestbuchwert { get; set; }

        public decimal BuchwertBeginn { get; set; }

        public decimal Restbuchwert { get; set; }

        public decimal LfdAfaKorrektur { get; set; }

        public decimal LfdManAbschreibungVorjahr { get; set; }

        public decimal Bemessungsgrundlage { get; set; }

        /// <summary>Depreciation basis that differs from the cost (AHKAlternativ of the asset posting).</summary>
        public decimal AlternativeBemessungsgrundlage { get; set; }

        /// <summary>Basis of special depreciation when it differs from the cost.</summary>
        public decimal AbweichendeBmgSonderafa { get; set; }

        public decimal Gesamtleistung { get; set; }

        public decimal Jahresleistung { get; set; }

        public decimal Restleistung { get; set; }

        public int Restnutzungsdauer { get; set; }

        public int AbgeschriebeneJahre { get; set; }

        public int AnzahlKorrekturen { get; set; }

        public AfaGrundAhkAbzug GrundAhkAbzug { get; set; }

        #endregion

        #region Konten

        public long KontoNummer { get; set; }

        public long GegenKontoNummer { get; set; }

        public string StrKontoNummer { get; set; }

        public string StrGegenKontoNummer { get; set; }

        public AfaWgKonto Konto { get; set; }

        public AfaWgKonto Gegenkonto { get; set; }

        public bool HasAnlageKonto { get; set; }

        public bool AnlageKontoImGegenkonto { get; set; }

        public bool AnlagenKontoWechsel { get; set; }

        public bool AllowAnlagenKontoWechsel { get; set; }

        public long KostenstellenNummer { get; set; }

        public long KostentraegerNummer { get; set; }

        public int Steuerschluessel { get; set; }

        /// <summary>Kostenstelle der Buchung (aus der Bilanzbuchung).</summary>
        public AfaKostenstelle AfaKostenstelle { get; set; }

        /// <summary>Kostenträger der Buchung (aus der Bilanzbuchung).</summary>
        public AfaKostenstelle AfaKostentraeger { get; set; }

        /// <summary>Die Zusatzbeträge der Bilanzbuchung nach ihrer Art; null ohne.</summary>
        public System.Collections.Generic.Dictionary<BuchungBilZusatzBetraege, BuchungBilanzZusatzBetr> BuchungBilanzZusatzBetraege { get; private set; }

        public void SetBuchungBilanzZusatzBetraege(System.Collections.Generic.Dictionary<BuchungBilZusatzBetraege, BuchungBilanzZusatzBetr> zusatzbetraege)
        {
            this.BuchungBilanzZusatzBetraege = zusatzbetraege;
        }

        #endregion

        #region Verknüpfungen

        /// <summary>The balance posting of financial accounting; null for postings made here (dummy).</summary>
        public AfaBuchungBilanzBase BilanzBuchung { get; set; }

        public bool IsVallaliaFibuDummy { get; set; }

        /// <summary>Asset posting (HB) that this posting belongs to, when it is already stored.</summary>
        public AfaBuchung BuchHb { get; set; }

        /// <summary>Asset posting (SB) that this posting belongs to, when it is already stored.</summary>
        public AfaBuchungEStG BuchSb { get; set; }

        public long BuchungsId { get; set; }

        public long BuchungsSbId { get; set; }

        public long AfaWgNr { get; set; }

        public long WgNummer { get; set; }

        public long WgId { get; set; }

        public AfaWirtschaftsgut Wirtschaftsgut { get; set; }

        /// <summary>Source asset of a transfer (Umbuchung).</summary>
        public AfaWirtschaftsgut UmbuchungQuellWirtschaftsgut { get; set; }

        /// <summary>Posting (HB) of the source asset that the transfer starts from; a new one when null.</summary>
        public AfaBuchung UmbuchungQuellbuchungHb { get; set; }

        /// <summary>Posting (SB) of the source asset that the transfer starts from; a new one when null.</summary>
        public AfaBuchungEStG UmbuchungQuellbuchungSb { get; set; }

        /// <summary>Remaining useful life in months that the source asset hands to the target (HB).</summary>
        public int UmbuchungQuellWirtschaftsgutMonateRestnutzungHb { get; set; }

        /// <summary>Remaining useful life in months that the source asset hands to the target (SB).</summary>
        public int UmbuchungQuellWirtschaftsgutMonateRestnutzungSb { get; set; }

        public long AusUebernahmeWgNummer { get; set; }

        /// <summary>IAB-Zuordnung, deren Berechnung eine Änderung der AHK anpasst; null für alle des Wirtschaftsguts.</summary>
        public AfaAfaWirtschaftsgutAfaIab WgIabToChange { get; set; }

        #endregion

        #region Kennzeichen

        public bool InFibuGeloescht { get; set; }

        public bool IsKorrektur { get; set; }

        public bool IsKorrekturBilmog { get; set; }

        public bool IsEinkommensteuer { get; set; }

        public bool IsGwgPool { get; set; }

        public bool IsPoolParentWg { get; set; }

        public bool IsIAB { get; set; }

        public bool IsUmbuchung { get; set; }

        public bool IsKontoUmbuchung { get; set; }

        public bool IsUebertragungWg { get; set; }

        public bool IsAnlagenAbgang { get; set; }

        public bool IsErloes { get; set; }

        public bool IsLeistungsAfa { get; set; }

        public bool IsTempAusUebernahme { get; set; }

        public bool UmbuchungsQuelleModus { get; set; }

        public bool KeineAnlagVerknuepfung { get; set; }

        public bool GebuchtHb { get; set; }

        public bool GebuchtSb { get; set; }

        /// <summary>The disposal month is depreciated too (TeilwertAktMonat of the asset posting).</summary>
        public bool InclusiveAbgangsMonat { get; set; }

        public bool BeginnAbschreibungVorverlegt { get; set; }

        /// <summary>A reduction of cost in the year of acquisition is booked with the acquisition.</summary>
        public bool BuchenZugangAhkMinderung { get; set; }

        public bool WgInVergangenheit { get; set; }

        /// <summary>Das Anschaffungsdatum der JVZ-Buchung wurde geändert.</summary>
        public bool JvzAnschaffungsdatumChanged { get; set; }

        #endregion
    }
}
