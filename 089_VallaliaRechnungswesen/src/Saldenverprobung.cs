using System;
using System.Collections.Generic;
using Vallalia.Interfaces;
using DrariRia;

namespace Vallalia.Rechnungswesen
{
    /// <summary>
    /// Funktionen fuer die Saldenverprobung.
    /// </summary>
    [Serializable]
    public class Saldenverprobung
    {
        /// <summary>
        /// Initialisiert eine neue Instanz der <see cref="Saldenverprobung"/> Klasse.
        /// </summary>
        /// <param name="mandantId">Die Mandant Id.</param>
        /// <param name="mandantNummer">Die Mandantenummer.</param>
        /// <param name="mandantBezeichnung">Die Mandantebezeichnung.</param>
        /// <param name="wirtschaftsjahr">Das Wirtschaftsjahr.</param>
        /// <param name="typ">Der Buchungstypen.</param>
        /// <param name="stichtag">Der Stichtag.</param>
        /// <param name="lautBelegdatum">Gibt an ob laut Belegdatum gesucht werden soll.</param>
        public Saldenverprobung(
            long mandantId, int mandantNummer, string mandantBezeichnung,
            Wirtschaftsjahr wirtschaftsjahr, BuchungBilanzTypen typ, DateTime stichtag, bool lautBelegdatum)
        {
            MandantId = mandantId;
            MandantNummer = mandantNummer;
            MandantBezeichnung = mandantBezeichnung;

            Wirtschaftsjahr = wirtschaftsjahr;
            Typ = typ;
            Stichtag = stichtag;

            LautBelegdatum = lautBelegdatum;
        }

        /// <summary>
        /// Die Mandant Id.
        /// </summary>
        public long MandantId { get; }

        /// <summary>
        /// Die Mandantennummer.
        /// </summary>
        public int MandantNummer { get; }

        /// <summary>
        /// Die Mandantenbezeichnung.
        /// </summary>
        public string MandantBezeichnung { get; }

        /// <summary>
        /// Das Wirtschaftsjahr.
        /// </summary>
        public Wirtschaftsjahr Wirtschaftsjahr { get; }

        /// <summary>
        /// Der Typ.
        /// </summary>
        public BuchungBilanzTypen Typ { get; }

        /// <summary>
        /// Der Stichtag.
        /// </summary>
        public DateTime Stichtag { get; }

        /// <summary>
        /// Das Suchdatum (laut Belegdatum oder Valutadatum).
        /// </summary>
        public BuchungSearchDates SearchDate => LautBelegdatum ? BuchungSearchDates.OnlyBelegdatum : BuchungSearchDates.Default;

        /// <summary>
        /// Die Fehler beim Laden der Berechnung.
        /// </summary>
        public List<KeyValuePair<string, string>> ErrorsLoadingCalculation { get; } = new List<KeyValuePair<string, string>>();

        /// <summary>
        /// Gibt an ob laut Belegdatum oder Valutadatum gesucht wurde.
        /// </summary>
        public bool LautBelegdatum { get; }

        /// <summary>
        /// Der Saldo SCHK.
        /// </summary>
        public decimal? SaldenSachkonten { get; set; }

        /// <summary>
        /// Die Postenanzahl SCHK.
        /// </summary>
        public decimal? OposSachkonten { get; set; }

        /// <summary>
        /// Die SCHK.
        /// </summary>
        public List<SaldenverprobungKonto> KontenSachkonten { get; set; }

        /// <summary>
        /// Der Saldo SCHK-Kasse.
        /// </summary>
        public decimal? SaldenSachkontenKasse { get; set; }

        /// <summary>
        /// Die SCHK-Kasse.
        /// </summary>
        public List<SaldenverprobungKonto> KontenSaldenSachkontenKasse { get; set; }

        /// <summary>
        /// Der Saldo SCHK-Bank.
        /// </summary>
        public decimal? SaldenSachkontenBank { get; set; }

        /// <summary>
        /// Die SCHK-Bank.
        /// </summary>
        public List<SaldenverprobungKonto> KontenSaldenSachkontenBank { get; set; }

        /// <summary>
        /// Der Saldo SCHK-Interim.
        /// </summary>
        public decimal? SaldenSachkontenInterim { get; set; }

        /// <summary>
        /// Die SCHK-Interim.
        /// </summary>
        public List<SaldenverprobungKonto> KontenSaldenSachkontenInterim { get; set; }

        /// <summary>
        /// Die Summe des SCHK-Kasse, -Bank and -Interim.
        /// </summary>
        public decimal? SummeSachkontenGeldkonten
        {
            // Returns null only when all three cash, bank and interim balances are missing; each
            // missing balance is skipped rather than counted as 0. Example: Kasse 100, Bank null,
            // Interim -20 gives 80.
            get
            {
                decimal? result = null;

                if (SaldenSachkontenKasse.HasValue)
                {
                    result = (result ?? 0) + SaldenSachkontenKasse;
                }

                if (SaldenSachkontenBank.HasValue)
                {
                    result = (result ?? 0) + SaldenSachkontenBank;
                }

                if (SaldenSachkontenInterim.HasValue)
                {
                    result = (result ?? 0) + SaldenSachkontenInterim;
                }

                return result;
            }
        }

        /// <summary>
        /// Der Saldo SCHK.Debitoren.
        /// </summary>
        public decimal? SaldenSachkontenSammelkontoDebitoren { get; set; }

        /// <summary>
        /// Die SCHK.Debitoren:
        /// </summary>
        public List<SaldenverprobungKonto> KontenSaldenSachkontenSammelkontoDebitoren { get; set; }

        /// <summary>
        /// Der Saldo PKTO.Debitoren.
        /// </summary>
        public decimal? SaldenPersonenkontenDebitoren { get; set; }

        /// <summary>
        /// Die Differenz zwischen SCHK.Sammelkonto.Debitoren und PKTO.Debitoren.
        /// </summary>
        public decimal? DifferenzKontenDebitoren
        {
            get
            {
                // The difference is only defined when both balances exist; one missing side yields
                // null, not the other value.
                if (SaldenPersonenkontenDebitoren != null && SaldenSachkontenSammelkontoDebitoren != null)
                {
                    // The personal account balance minus the collective ledger balance; e.g. 1500
                    // minus 1400 gives 100, and 0 means both agree.
                    return SaldenPersonenkontenDebitoren.Value - SaldenSachkontenSammelkontoDebitoren.Value;
                }

                return null;
            }
        }

        /// <summary>
        /// Die Postenanzahl PKTO.Debitoren.
        /// </summary>
        public decimal? OposDebitoren { get; set; }

        /// <summary>
        /// Die PKTO.Debitoren.
        /// </summary>
        public List<SaldenverprobungKonto> KontenDebitoren { get; set; }

        /// <summary>
        /// Der Saldo SCHK.Kreditoren.
        /// </summary>
        public decimal? SaldenSachkontenSammelkontoKreditoren { get; set; }

        /// <summary>
        /// Die SCHK.Kreditoren.
        /// </summary>
        public List<SaldenverprobungKonto> KontenSaldenSachkontenSammelkontoKreditoren { get; set; }

        /// <summary>
        /// Der Saldo PKTO.Kreditoren.
        /// </summary>
        public decimal? SaldenPersonenkontenKreditoren { get; set; }

        /// <summary>
        /// Die Differenz zwischen SCHK.Sammelkonto.Kreditoren und PKTO.Kreditoren.
        /// </summary>
        public decimal? DifferenzKontenKreditoren
        {
            get
            {
                // Same rule as for debtors: null unless both the personal and the collective
                // balance are set.
                if (SaldenPersonenkontenKreditoren != null && SaldenSachkontenSammelkontoKreditoren != null)
                {
                    // Example: personal 800 minus collective 850 gives -50.
                    return SaldenPersonenkontenKreditoren.Value - SaldenSachkontenSammelkontoKreditoren.Value;
                }

                return null;
            }
        }

        /// <summary>
        /// Die Postenanzahl PKTO.Kreditoren.
        /// </summary>
        public decimal? OposKreditoren { get; set; }

        /// <summary>
        /// Die PKTO.Kreditoren.
        /// </summary>
        public List<SaldenverprobungKonto> KontenKreditoren { get; set; }

        /// <summary>
        /// Die Buchungsinformationen deren Saldo nicht gleich 0 ist.
        /// </summary>
        public List<SaldenverprobungBuchung> BuchungenUngleich0 { get; set; }
    }

    /// <summary>
    /// Informationen zu einer Buchung.
    /// </summary>
    [Serializable]
    public class SaldenverprobungBuchung
    {
        /// <summary>
        /// Initialisiert eine neue Instanz der <see cref="SaldenverprobungBuchung"/> Klasse.
        /// </summary>
        /// <param name="buchungId">Die Buchungskopf ID.</param>
        /// <param name="buchungTeilId">Die Buchungsteil ID.</param>
        /// <param name="nummer">Die Belegnummer.</param>
        /// <param name="nummerTeil">Der Teilbelegnummer.</param>
        /// <param name="typ">Der Typ.</param>
        /// <param name="typ2">Der Typ2.</param>
        /// <param name="betrag">Der Betrag.</param>
        /// <param name="sollHaben">Gibt an ob Soll oder Haben.</param>
        /// <param name="kontoDisplayNummer">Die Kontonummer.</param>
        /// <param name="gegenkontoDisplayNummer">Die Gegenkontonummer.</param>
        /// <param name="belegdatum">Das Belegdatum.</param>
        public SaldenverprobungBuchung(
            long buchungId, long buchungTeilId, long nummer, long nummerTeil,
            BuchungBilanzTypen typ, BuchungswertKennzeichen typ2,
            decimal betrag, SollHabenKennzeichen sollHaben,
            string kontoDisplayNummer, string gegenkontoDisplayNummer,
            DateTime belegdatum)
        {
            BuchungId = buchungId;
            BuchungTeilId = buchungTeilId;

            Nummer = nummer;
            NummerTeil = nummerTeil;

            Typ = typ;
            Typ2 = typ2;

            Betrag = betrag;
            SollHaben = sollHaben;

            KontoDisplayNummer = kontoDisplayNummer;
            GegenkontoDisplayNummer = gegenkontoDisplayNummer;

            Belegdatum = belegdatum;
        }

        /// <summary>
        /// Die Buchungskopf ID.
        /// </summary>
        public long BuchungId { get; }

        /// <summary>
        /// Die Buchungsteil ID.
        /// </summary>
        public long BuchungTeilId { get; }

        /// <summary>
        /// Die Belegnummer.
        /// </summary>
        public long Nummer { get; }

        /// <summary>
        /// Die Teilbelegnummer.
        /// </summary>
        public long NummerTeil { get; }

        /// <summary>
        /// Die Belegnummer (+ Teilbelegnummer to Anzeigen).
        /// </summary>
        public string NummerDisplay =>
            NummerTeil > 0
                ? $"{Nummer} / {NummerTeil}"
                : $"{Nummer}";

        /// <summary>
        /// Der Typ.
        /// </summary>
        public BuchungBilanzTypen Typ { get; }

        /// <summary>
        /// Der Typ2.
        /// </summary>
        public BuchungswertKennzeichen Typ2 { get; }

        /// <summary>
        /// Der Typ (+ Typ2 to Anzeigen).
        /// </summary>
        public string TypDisplay
        {
            get
            {
                // Fibu bookings show no Typ2 suffix; every other type shows it in parentheses,
                // e.g. "HB (UMB)".
                if (Typ.Equals(BuchungBilanzTypen.Finanzbuchhaltung))
                {
                    return "Fibu";
                }
                else
                {
                    string typStr = string.Empty;

                    switch (Typ)
                    {
                        case BuchungBilanzTypen.Handelsbilanz:
                            typStr = "HB";
                            break;

                        case BuchungBilanzTypen.Steuerbilanz:
                            typStr = "SB";
                            break;

                        default:
                            // Types without a short form fall back to the enum name.
                            typStr = $"{Typ}";
                            break;
                    }

                    typStr += " (";

                    switch (Typ2)
                    {
                        // EB1 and JVZ1 share one label, so both show as "EB/JVZ".
                        case BuchungswertKennzeichen.EB:
                        case BuchungswertKennzeichen.JVZ:
                            typStr += "EB/JVZ";
                            break;

                        case BuchungswertKennzeichen.UMB:
                            typStr += "UMB";
                            break;

                        case BuchungswertKennzeichen.BP:
                            typStr += "BP";
                            break;

                        default:
                            typStr += $"{Typ2}";
                            break;
                    }

                    return typStr + ")";
                }
            }
        }

        /// <summary>
        /// Der Betrag.
        /// </summary>
        public decimal Betrag { get; }

        /// <summary>
        /// Gibt an ob Soll oder Haben.
        /// </summary>
        public SollHabenKennzeichen SollHaben { get; }

        /// <summary>
        /// Der Betrag (+ Soll/Haben to Anzeigen).
        /// </summary>
        public string BetragDisplay => $"{Betrag:N2} {(SollHaben.Equals(SollHabenKennzeichen.Haben) ? "H" : "S")}";

        /// <summary>
        /// Die Kontonummer.
        /// </summary>
        public string KontoDisplayNummer { get; }

        /// <summary>
        /// Die Gegenkontonummer.
        /// </summary>
        public string GegenkontoDisplayNummer { get; }

        /// <summary>
        /// Das Belegdatum.
        /// </summary>
        public DateTime Belegdatum { get; }
    }

    /// <summary>
    /// Informationen zu einem Konto.
    /// </summary>
    [Serializable]
    public class SaldenverprobungKonto
    {
        /// <summary>
        /// Initialisiert eine neue Instanz der <see cref="SaldenverprobungKonto"/> Klasse.
        /// </summary>
        /// <param name="kontoId">Die Konto Id.</param>
        /// <param name="kontoDisplayNummer">Die Kontonummer.</param>
        /// <param name="kontoBezeichnung">Die Kontobezeichnung.</param>
        public SaldenverprobungKonto(long kontoId, string kontoDisplayNummer, string kontoBezeichnung)
        {
            KontoId = kontoId;

            KontoDisplayNummer = kontoDisplayNummer;
            KontoBezeichnung = kontoBezeichnung;
        }

        /// <summary>
        /// Die Konto Id.
        /// </summary>
        public long KontoId { get; }

        /// <summary>
        /// Die Kontonummer.
        /// </summary>
        public string KontoDisplayNummer { get; }

        /// <summary>
        /// Die Kontobezeichnung.
        /// </summary>
        public string KontoBezeichnung { get; }

        /// <summary>
        /// Der Saldo.
        /// </summary>
        public decimal? Saldo { get; set; }

        /// <summary>
        /// Die Postenanzahl.
        /// </summary>
        public decimal? Opos { get; set; }
    }
}
