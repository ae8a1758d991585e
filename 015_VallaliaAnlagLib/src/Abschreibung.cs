/*
 * Builds the commercial-balance (HB) depreciation bookings of one fixed asset from a single ledger
 * booking. The constructor binds the client, the asset, the tax and commercial calculation
 * settings and the ledger booking. CreateAfaBuchung then switches on that booking's type and calls
 * a handler for it. CreateAussplanAfaHB, CreateManuelleAbschreibungHB and CreateUmbuchungHB each
 * copy the booking they extend into a new AfaBuchung, adjust its cost, book value, accumulated
 * depreciation and remaining months, and append it with wg.AddAfaBuchungHb. The fields
 * artAbschreibung and abgeschriebeneMonate are shared state: the depreciation strategies write
 * them by reference and the handlers read them right after each call.
 */
using System;
using System.Collections.Generic;
using Vallalia.Rechnungswesen;
using Vallalia.BusinessObjects;

namespace Vallalia.Anlag.Lib
{
    internal partial class Abschreibung
    {
        #region Variablen

        /// <summary>
        /// The asset whose HB bookings are read and extended; the constructor clears its temporary
        /// base bookings before any calculation runs.
        /// </summary>
        private readonly AfaWirtschaftsgut wg;
        /// <summary>
        /// Tax-law calculation; its Folgejahre picks which depreciation strategy runs in the manual
        /// and reclassification handlers, although hgb is the calculation handed to that strategy.
        /// </summary>
        private readonly Vallalia.Rechnungswesen.AfaBerechnungEStG estg;
        /// <summary>
        /// Commercial-law calculation; both public getters return null without it, and it supplies
        /// the first-year and reminder-value defaults when the asset leaves them as Unbekannt.
        /// </summary>
        private readonly Vallalia.Rechnungswesen.AfaBerechnungHGB hgb;
        /// <summary>
        /// Optional special-depreciation settings; when null, CreateUmbuchungHB leaves the
        /// special-depreciation fields of the new booking unset.
        /// </summary>
        private Vallalia.Rechnungswesen.AfaBerechnungEStG sonderafa;
        /// <summary>
        /// Client whose period collection the constructor requires to be non-empty, because the
        /// handlers look up previous periods and compare dates against it.
        /// </summary>
        private readonly AfaMandant afaMandant;
        /// <summary>
        /// The single ledger booking this instance turns into HB bookings; its AfaWgBuchungsart
        /// selects the handler, and its amount, text, entry number and correction count are copied
        /// into each new booking.
        /// </summary>
        private readonly AfaAccessFibuBuchung fibuBuchung;
        /// <summary>
        /// Depreciation method reported by the last strategy call through a ref parameter; it
        /// starts as SofortAufwand and keeps the value of an earlier call whenever no strategy
        /// matches.
        /// </summary>
        private ArtenAfa artAbschreibung = ArtenAfa.SofortAufwand;
        /// <summary>
        /// Months consumed by the last strategy call, written by reference and subtracted from the
        /// remaining useful life in CreateManuelleAbschreibungHB.
        /// </summary>
        private int abgeschriebeneMonate;
        private decimal bemessungsgrundlage;
        private decimal bemessungsgrundlageLin;
        private readonly Vallalia.Rechnungswesen.Steuerschluessel sts99;
        #endregion

        #region Constructor

        /// <summary>
        /// Validates and stores the collaborators. At least one of estg and hgb must be given, the
        /// client must have periods, and the asset and ledger booking must not be null; sonderAfa
        /// and sts99 are stored without a check.
        /// </summary>
        internal Abschreibung(AfaMandant afaMandant, AfaWirtschaftsgut wg, AfaBerechnungEStG estg, AfaBerechnungHGB hgb,
                                        AfaBerechnungEStG sonderAfa, AfaAccessFibuBuchung fibuBuchung, Vallalia.Rechnungswesen.Steuerschluessel sts99)
        {
            // Throws only when both calculations are null, so either one on its own is accepted
            // here.
            if (estg == null && hgb == null)
                throw new ArgumentNullException("estg, hgg", "Estg-Berechnung und Hgb-Berechnung darf nicht null sein");

            this.afaMandant = afaMandant ?? throw new ArgumentNullException("afaMandant");
            if (this.afaMandant.ZeitraumCollection == null || this.afaMandant.ZeitraumCollection.Count == 0)
                throw new ArgumentException("Zeiträume des Mandanten konnten nicht geladen werden");
            this.wg = wg ?? throw new ArgumentNullException("wg", "Das Wirtschaftsgut darf nicht null sein");
            // Both temporary base bookings of the asset are reset, so values left there by an
            // earlier run do not leak into this calculation.
            this.wg.TemporaereBasisbuchungHb = null;
            this.wg.TemporaereBasisbuchungSb = null;
            this.estg = estg;
            this.hgb = hgb;
            this.sonderafa = sonderAfa;
            this.fibuBuchung = fibuBuchung ?? throw new ArgumentNullException("fibuBuchung", "Die Fibu-Buchung darf nicht null sein");
            this.sts99 = sts99;
        }
        #endregion
        #region Public-Methoden

        /// <summary>
        /// Returns null when there is no commercial calculation or its Folgejahre holds the enum's
        /// zero value; otherwise it returns the rows from BerechneHB, which receives both flags
        /// unchanged.
        /// </summary>
        public List<AfaAbschreibungsZeile> GetHBAfa(bool mitPrognose, bool monatlich)
        {
            if (hgb != null && hgb.Folgejahre != 0)
                return this.BerechneHB(mitPrognose, monatlich);
            return null;
        }

        /// <summary>
        /// Same null rule as GetHBAfa; otherwise the rows are computed with the given bookings left
        /// out.
        /// </summary>
        public List<AfaAbschreibungsZeile> GetHBAfaExcludingBuchungen(List<AfaBuchung> excludingBuchungen)
        {
            if (hgb != null && hgb.Folgejahre != 0)
                return this.BerechneHBExcludingBuchungen(excludingBuchungen);
            return null;
        }
        #endregion

        #region Private-Methoden

        /// <summary>
        /// Hands the excluded bookings straight to the monthly HB calculation and returns its rows.
        /// </summary>
        private List<AfaAbschreibungsZeile> BerechneHBExcludingBuchungen(List<AfaBuchung> excludingBuchungen)
        {
            return BerechneHbMonatlich(excludingBuchungen);
        }

        /// <summary>
        /// Dispatches the ledger booking to the HB handler for its AfaWgBuchungsart. The two
        /// Zuschreibung types share one handler, as do Abgang and Buchgewinn. Booking types not
        /// listed fall through and add nothing.
        /// </summary>
        private AfaAbschreibungsZeile CreateAfaBuchung(AfaBuchung afaBuchung, AfaZeitraum zr, AfaZeitraum anschaffungZr, AfaBuchung afaBuchungAnschaffung)
        {
            var zeile = default(AfaAbschreibungsZeile);
            // The asset's own setting wins; only when it is Unbekannt is the commercial
            // calculation's default used. For example, ErstesJahrHGB Unbekannt yields
            // hgb.ErstesJahr.
            var erstesJahr = wg.ErstesJahrHGB == AfaErstesJahr.Unbekannt ? hgb.ErstesJahr : wg.ErstesJahrHGB;
            var erinnerung = wg.ErinnerungswertHGB == AfaErinnerungswert.Unbekannt ? hgb.LetztesJahr : wg.ErinnerungswertHGB;
            // Without an acquisition booking, a placeholder carrying only the current period's
            // number is passed on, so the handlers below never receive null for it.
            if (afaBuchungAnschaffung == null)
                afaBuchungAnschaffung = new AfaBuchung { ZeitraumNummer = (int)zr.Nummer };
            switch (fibuBuchung.AfaWgBuchungsart)
            {
                case AfaWgBuchungsart.Teilabgang:
                    CreateTeilabgangHB(afaBuchung, fibuBuchung, zr, anschaffungZr, afaBuchungAnschaffung, erstesJahr, erinnerung);
                    break;
                case AfaWgBuchungsart.AnschaffungOhneAfa:
                    // AnschaffungOhneAfa, Einlage and NeuUmbuchung are called with null in place
                    // of afaBuchung.
                    CreateNeuHB(null, fibuBuchung, zr, anschaffungZr, afaBuchungAnschaffung, erstesJahr, erinnerung);
                    break;
                case AfaWgBuchungsart.Einlage:
                    CreateEinlageHb(null, fibuBuchung, zr, anschaffungZr, afaBuchungAnschaffung, erstesJahr, erinnerung);
                    break;
                case AfaWgBuchungsart.NeuUmbuchung:
                    CreateNeuUmbuchungHB(null, fibuBuchung, zr, anschaffungZr, afaBuchungAnschaffung, erstesJahr, erinnerung);
                    break;
                case AfaWgBuchungsart.Zugang:
                    CreateZugangHB(afaBuchung, fibuBuchung, zr, anschaffungZr, afaBuchungAnschaffung, erstesJahr, erinnerung);
                    break;
                case AfaWgBuchungsart.Zuschreibung:
                case AfaWgBuchungsart.ZuschreibungBetrieblichesVermoegen:
                    CreateZuschreibungHB(afaBuchung, fibuBuchung, zr, anschaffungZr, afaBuchungAnschaffung, erstesJahr, erinnerung);
                    break;
                case AfaWgBuchungsart.Abgang:
                case AfaWgBuchungsart.Buchgewinn:
                    CreateVollabgangHB(afaBuchung, fibuBuchung, zr, anschaffungZr, afaBuchungAnschaffung, erstesJahr, erinnerung);
                    break;
                case AfaWgBuchungsart.Abschreibung:
                    CreateAbschreibungHB(afaBuchung, fibuBuchung, zr, anschaffungZr, afaBuchungAnschaffung, erstesJahr, erinnerung);
                    break;
                case AfaWgBuchungsart.KalkulatorischeAfa:
                    CreateKalkAbschreibungHB(afaBuchung, fibuBuchung, zr, anschaffungZr, afaBuchungAnschaffung, erstesJahr, erinnerung);
                    break;
                case AfaWgBuchungsart.AHKMinderung:
                    CreateAHKMinderungHB(afaBuchung, fibuBuchung, zr, anschaffungZr, afaBuchungAnschaffung, erstesJahr, erinnerung);
                    break;
                case AfaWgBuchungsart.KorrekturBilmog:
                    CreateKorrekturBilmogHB(afaBuchung, fibuBuchung, zr, anschaffungZr, afaBuchungAnschaffung, erstesJahr, erinnerung);
                    break;
                case AfaWgBuchungsart.Umbuchung:
                    CreateUmbuchungHB(afaBuchung, fibuBuchung, zr, anschaffungZr, afaBuchungAnschaffung, erstesJahr, erinnerung);
                    break;
                case AfaWgBuchungsart.ManuelleAbschreibung:
                    CreateManuelleAbschreibungHB(afaBuchung, fibuBuchung, zr, anschaffungZr, afaBuchungAnschaffung, erstesJahr, erinnerung);
                    break;
                case AfaWgBuchungsart.AussplanAbschreibung:
                    // AussplanAbschreibung and AenderungBp take a shorter argument list, without
                    // the acquisition booking and the first-year and reminder settings.
                    CreateAussplanAfaHB(afaBuchung, fibuBuchung, zr, anschaffungZr);
                    break;
                case AfaWgBuchungsart.Uebertrag:
                    CreateUebertragAufWgHB(afaBuchung, fibuBuchung, zr, anschaffungZr, afaBuchungAnschaffung, erstesJahr, erinnerung);
                    break;
                case AfaWgBuchungsart.AenderungBp:
                    CreateAenderungBpHB(afaBuchung, fibuBuchung, zr);
                    break;
                case AfaWgBuchungsart.ManuelleAfaAnpassung:
                    CreateManuelleAfaAnpassungHB(afaBuchung, fibuBuchung, zr, anschaffungZr, afaBuchungAnschaffung, erstesJahr, erinnerung);
                    break;
            }
            return zeile;
        }

        /// <summary>
        /// Aussererordentliche Afa, Gebäude 6b-Vergünstigung
        /// </summary>
        /// <param name="afaBuchung"></param>
        /// <param name="fibuBuchung"></param>
        /// <param name="zr"></param>
        /// <param name="anschaffungZr"></param>
        private void CreateAussplanAfaHB(AfaBuchung afaBuchung, AfaAccessFibuBuchung fibuBuchung, AfaZeitraum zr, AfaZeitraum anschaffungZr)
        {
            // Looks up the asset's HB depreciation booking at the period end to decide whether
            // this call may book the extraordinary amount.
            var afaBuchungZr = wg.AbschreibungHb(zr.Ende);
            // With no period booking, only an immediate-expense asset goes on; for every other
            // method the call books nothing.
            if (afaBuchungZr == null && wg.AfaArtKurzHb != ArtenAfa.SofortAufwand)
                return;
            // When a period booking exists, the call proceeds only if afaBuchung is that same
            // booking by Id; any other booking of the period is skipped.
            if (afaBuchungZr != null && afaBuchung.Id != afaBuchungZr.Id)
                return;

            // The booking type and Jahresleistung come from the ledger booking; cost, output and
            // current book value are carried over from afaBuchung, which therefore must not be
            // null on this path.
            var b = new AfaBuchung
            {
                Abgang = decimal.Zero,
                AendBetriebsprueferAHK = decimal.Zero,
                AendBetriebsprueferRN = 0,
                AfaAbgaengeWj = decimal.Zero,
                AfaBeginnWj = afaBuchung.AfaBeginnWj,
                AfaBuchungsart = fibuBuchung.AfaWgBuchungsart,
                AfaEndeWj = afaBuchung.AfaEndeWj,
                Jahresleistung = fibuBuchung.Jahresleistung,
                AHK = afaBuchung.AHK,
                AHKAlternativ = afaBuchung.AHKAlternativ,
                Restleistung = afaBuchung.Restleistung,
                Gesamtleistung = afaBuchung.Gesamtleistung,
                BuchwertAktuell = afaBuchung.BuchwertAktuell
            };

            // Immediate-expense assets are dated at the period end, and others keep the date of
            // the booking they extend; the period number below is derived from this date.
            if (wg.AfaArtKurzHb == ArtenAfa.SofortAufwand)
            {
                b.Buchungsdatum = zr.Ende;
            }
            else
            {
                b.Buchungsdatum = afaBuchung.Buchungsdatum;
            }

            b.ZeitraumNummer = (int)wg.StammMandant.ZeitraumCollection.GetZrNrByDate(b.Buchungsdatum);
            // If the new date falls in a different period than the previous booking, the previous
            // AHK becomes the new original AHK; within the same period the original value is
            // carried over.
            if (!AfaZeitraum.IsSameZeitraum(wg.StammMandant.ZeitraumCollection, b.Buchungsdatum, afaBuchung.Buchungsdatum))
            {
                b.AHKUrspruenglich = afaBuchung.AHK;
            }
            else
            {
                b.AHKUrspruenglich = afaBuchung.AHKUrspruenglich;
            }
            b.AnzahlKorrektur = fibuBuchung.AnzahlKorrekturen;
            b.Erfassungsnummer = (int)fibuBuchung.Erfassungsnummer;
            b.Buchungsherkunft = fibuBuchung.BuchungsArt;
            b.Buchungstext = fibuBuchung.ErfText;
            b.IAB = afaBuchung.IAB;

            // Opening book value of the year: within the same period it comes from the acquisition
            // booking when the date lies in the acquisition period, and from the previous booking
            // otherwise. Across periods, the previous current book value becomes the opening
            // value.
            if (AfaZeitraum.IsSameZeitraum(afaMandant.ZeitraumCollection, b.Buchungsdatum, afaBuchung.Buchungsdatum))
            {
                if (AfaZeitraum.IsDatuminZeitraum(anschaffungZr, b.Buchungsdatum))
                {
                    b.RestbuchwertBeginnWj = wg.AnschaffungsbuchungHb.RestbuchwertBeginnWj;
                }
                else
                {
                    b.RestbuchwertBeginnWj = afaBuchung.RestbuchwertBeginnWj;
                }
            }
            else
            {
                b.RestbuchwertBeginnWj = afaBuchung.BuchwertAktuell;
            }
            b.MonateRestnutzung = afaBuchung.MonateRestnutzung;
            // Regular depreciation is zero here and the whole net amount of the ledger booking
            // goes into AusserPlanAfA. With AfaKum 4000, BuchwertAktuell 6000 and NettoBetrag
            // 1000, the result is AfaKum 5000 and a current and year-end book value of 5000.
            b.AfaLaufend = decimal.Zero;
            b.AfaGebucht = decimal.Zero;
            b.AusserPlanAfA = fibuBuchung.NettoBetrag;
            b.Abschreibungsart = afaBuchung.Abschreibungsart;
            b.AfaKum = afaBuchung.AfaKum + b.AfaLaufend + b.AusserPlanAfA;
            b.BuchwertAktuell = afaBuchung.BuchwertAktuell - b.AfaLaufend - b.AusserPlanAfA;
            b.RestbuchwertEndeW = afaBuchung.BuchwertAktuell - b.AfaLaufend - b.AusserPlanAfA;
            // For building depreciation, the remaining useful life is recomputed only after the
            // reduced book value is already on b.
            if (wg.AktuelleAfaArtHb.GebaeudeAfa)
                this.SetNeuRestnutzungsdauerHb(b);
            // Special-depreciation values pass through unchanged, while reclassification,
            // additions and write-ups of the year are zeroed.
            b.SonderafaGebucht = afaBuchung.SonderafaGebucht;
            b.SonderafaGesamt = afaBuchung.SonderafaGesamt;
            b.SonderafaRest = afaBuchung.SonderafaRest;
            b.SonderafaStichtag = afaBuchung.SonderafaStichtag;
            b.Umbuchung = decimal.Zero;
            b.Wirtschaftsgut = wg;

            b.Zugang = decimal.Zero;
            b.ZuschreibungenWj = decimal.Zero;
            b.BilanzBuchung = fibuBuchung.BilanzBuchung;
            // Appending to the asset is the method's only output; nothing is returned.
            wg.AddAfaBuchungHb(b);
        }

        /// <summary>
        /// 301 Manuelle Abschreibung
        /// </summary>
        /// <param name="afaBuchung"></param>
        /// <param name="fibuBuchung"></param>
        /// <param name="zr"></param>
        /// <param name="anschaffungZr"></param>
        /// <param name="afaBuchungAnschaffung"></param>
        /// <param name="erstesJahr"></param>
        /// <param name="erinnerung"></param>
        private void CreateManuelleAbschreibungHB(AfaBuchung afaBuchung, AfaAccessFibuBuchung fibuBuchung, AfaZeitraum zr, AfaZeitraum anschaffungZr, AfaBuchung afaBuchungAnschaffung, AfaErstesJahr erstesJahr, AfaErinnerungswert erinnerung)
        {
            // A manual depreciation must build on an existing booking; with null, the else branch
            // throws.
            if (afaBuchung != null)
            {
                // Outside the acquisition period, and for any method other than immediate expense,
                // a missing HB depreciation booking for the previous period is created first.
                // afaBuchung is then replaced by the booking CheckCreateAbschreibungVorjahr
                // returns, so the new booking builds on it.
                if (!AfaZeitraum.IsDatuminZeitraum(anschaffungZr, zr.Beginn)
                    && hgb.Folgejahre != ArtenAfa.SofortAufwand
                    && wg.AbschreibungHb(afaMandant.ZeitraumCollection.GetPreviousZeitraum(zr)) == null)
                {
                    //kein Vergleich mit hgb.ErstesJahr == AfaErstesJahr.AnteiligUnterjaehrig etc. nötig, da dieser Fehler schon vorher auftritt... (== Abschreibung im AnschaffungsJahr, nicht AnschaffungsZR)
                    afaBuchung = CheckCreateAbschreibungVorjahr(afaBuchung, zr, anschaffungZr, afaBuchungAnschaffung, erstesJahr, erinnerung);
                }
                // Dated at the period end. Restleistung drops by the ledger's Jahresleistung, so
                // 50000 remaining and 8000 this year leave 42000; cost values and the original AHK
                // are carried over.
                var b = new AfaBuchung
                {

                    Abgang = decimal.Zero,
                    AendBetriebsprueferAHK = decimal.Zero,
                    AendBetriebsprueferRN = 0,
                    AfaAbgaengeWj = decimal.Zero,
                    AfaBeginnWj = afaBuchung.AfaBeginnWj,
                    AfaBuchungsart = AfaWgBuchungsart.ManuelleAbschreibung,
                    AfaEndeWj = afaBuchung.AfaEndeWj,
                    Restleistung = afaBuchung.Restleistung - fibuBuchung.Jahresleistung,
                    Gesamtleistung = afaBuchung.Gesamtleistung,
                    Jahresleistung = fibuBuchung.Jahresleistung,
                    AHK = afaBuchung.AHK,
                    AHKAlternativ = afaBuchung.AHKAlternativ,
                    BuchwertAktuell = afaBuchung.BuchwertAktuell,
                    AHKUrspruenglich = afaBuchung.AHKUrspruenglich,
                    AnzahlKorrektur = fibuBuchung.AnzahlKorrekturen,
                    Buchungsdatum = zr.Ende,
                    Erfassungsnummer = (int)fibuBuchung.Erfassungsnummer,
                    Buchungsherkunft = fibuBuchung.BuchungsArt,
                    Buchungstext = fibuBuchung.ErfText,
                    IAB = afaBuchung.IAB
                };

                b.ZeitraumNummer = (int)wg.StammMandant.ZeitraumCollection.GetZrNrByDate(b.Buchungsdatum);
                // Same opening-value rule as in CreateAussplanAfaHB: the acquisition booking
                // within the acquisition period, the previous booking elsewhere in the same
                // period, and the previous current book value across periods.
                if (AfaZeitraum.IsSameZeitraum(afaMandant.ZeitraumCollection, b.Buchungsdatum, afaBuchung.Buchungsdatum))
                {
                    if (AfaZeitraum.IsDatuminZeitraum(anschaffungZr, b.Buchungsdatum))
                    {
                        b.RestbuchwertBeginnWj = wg.AnschaffungsbuchungHb.RestbuchwertBeginnWj;
                    }
                    else
                    {
                        b.RestbuchwertBeginnWj = afaBuchung.RestbuchwertBeginnWj;
                    }
                }
                else
                {
                    b.RestbuchwertBeginnWj = afaBuchung.BuchwertAktuell;
                }
                b.MonateRestnutzung = afaBuchung.MonateRestnutzung;

                //erstellt die AfA zum BA-Fibu Datum-Zeitraum

                if (estg.Folgejahre == ArtenAfa.Degressiv)
                    b.AfaLaufend = Degressiv.GetAbschreibung(afaBuchung, b, wg, hgb, zr.Beginn, zr.Ende, anschaffungZr, ref artAbschreibung, ref abgeschriebeneMonate);
                else if (estg.Folgejahre == ArtenAfa.Linear)
                    b.AfaLaufend = Linear.GetAbschreibung(afaBuchung, b, wg, hgb, zr.Beginn, zr.Ende, anschaffungZr, ref artAbschreibung, ref abgeschriebeneMonate);
                else if (estg.Folgejahre == ArtenAfa.WechselDegLin)
                    b.AfaLaufend = DegressivLinear.GetAbschreibung(afaBuchung, b, wg, hgb, zr.Beginn, zr.Ende, anschaffungZr, ref artAbschreibung, ref abgeschriebeneMonate);
                else if (estg.Folgejahre == ArtenAfa.Leistung)
                    b.AfaLaufend = Leistung.GetAbschreibung(afaBuchung, b, wg, hgb, zr.Beginn, zr.Ende, anschaffungZr, ref artAbschreibung, ref abgeschriebeneMonate);

                // The strategy selected above by estg.Folgejahre runs for its side effects on
                // artAbschreibung and abgeschriebeneMonate; its returned amount is overwritten by
                // the ledger amount just below. If Folgejahre matches none of the four, both
                // fields keep their values from an earlier call.
                b.Abschreibungsart = artAbschreibung;

                //einmal Restnutzungsdauer abziehen und fügt die AFA dann dazu, ohne ein zweites Mal von der Res-Nutzungsdauer abzuziehen
                b.AfaLaufend = fibuBuchung.NettoBetrag;
                // The remaining life is cut once, by the strategy's months, while the amount
                // booked is the ledger's net amount. For example, 60 remaining months with 12
                // consumed leave 48.
                b.MonateRestnutzung -= abgeschriebeneMonate;

                // With AfaKum 3000, BuchwertAktuell 10000, NettoBetrag 1500 and AusserPlanAfA 0,
                // the result is AfaKum 4500 and a current and year-end book value of 8500.
                b.AfaKum = afaBuchung.AfaKum + b.AfaLaufend + b.AusserPlanAfA;
                b.RestbuchwertEndeW = afaBuchung.BuchwertAktuell - b.AfaLaufend - b.AusserPlanAfA;
                b.BuchwertAktuell = afaBuchung.BuchwertAktuell - b.AfaLaufend - b.AusserPlanAfA;

                // Special-depreciation values, reclassification and additions are carried over
                // from the previous booking, and write-ups of the year are reset to zero.
                b.SonderafaGebucht = afaBuchung.SonderafaGebucht;
                b.SonderafaGesamt = afaBuchung.SonderafaGesamt;
                b.SonderafaRest = afaBuchung.SonderafaRest;
                b.SonderafaStichtag = afaBuchung.SonderafaStichtag;
                b.Umbuchung = afaBuchung.Umbuchung;
                b.Wirtschaftsgut = wg;
                b.ZeitraumNummer = (int)wg.StammMandant.ZeitraumCollection.GetZrNrByDate(b.Buchungsdatum);
                b.Zugang = afaBuchung.Zugang;
                b.ZuschreibungenWj = decimal.Zero;

                b.BilanzBuchung = fibuBuchung.BilanzBuchung;
                wg.AddAfaBuchungHb(b);
            }
            else
            {
                // Raised when no earlier HB booking exists to build the manual depreciation on.
                throw new Exception("Bisher keine Afa-Buchung vorhanden");
            }
        }


        /// <summary>
        /// Books a reclassification from the source asset named in fibuBuchung. The amount is added
        /// to acquisition cost and book value, no depreciation is booked, and the value returned
        /// for the source side is stored as UmbuchungId. Throws when the source asset, its HB
        /// validity or its HGB calculation is missing.
        /// </summary>
        private void CreateUmbuchungHB(AfaBuchung afaBuchung, AfaAccessFibuBuchung fibuBuchung, AfaZeitraum zr, AfaZeitraum anschaffungZr, AfaBuchung afaBuchungAnschaffung, AfaErstesJahr erstesJahr, AfaErinnerungswert erinnerung)
        {
            //Erstbuchung verhindert alle Buchungen
            if (afaBuchung == null)
                return;
            if (fibuBuchung.UmbuchungQuellWirtschaftsgut == null)
                throw new Exception("Kein Quellwirtschaftsgut vorhanden");
            var gueltigkeitHb = fibuBuchung.UmbuchungQuellWirtschaftsgut.GetGueltigkeitHB();
            if (gueltigkeitHb == null)
                throw new Exception("Keine Gültigkeit der AfA des Quellwirtschaftsguts gefunden");
            var berechnungHgb = gueltigkeitHb.BerechnungHGB;
            if (berechnungHgb == null)
                throw new Exception("Keine handelsbilanzielle Berechnung der AfA des Quellwirtschaftsguts gefunden");

            // Same catch-up rule as for manual depreciation: a missing previous-period
            // depreciation booking is created first and becomes the base.
            if (!AfaZeitraum.IsDatuminZeitraum(anschaffungZr, zr.Beginn)
                && hgb.Folgejahre != ArtenAfa.SofortAufwand
                && wg.AbschreibungHb(afaMandant.ZeitraumCollection.GetPreviousZeitraum(zr)) == null)
            {
                afaBuchung = CheckCreateAbschreibungVorjahr(afaBuchung, zr, anschaffungZr, afaBuchungAnschaffung, erstesJahr, erinnerung);
            }

            // Unless the current base is itself a reclassification, the last addition or cost
            // reduction of the period, if any, is used below as the base instead of afaBuchung.
            AfaBuchung lastZugangHbMinderungAHK = null;
            if (afaBuchung.AfaBuchungsart != AfaWgBuchungsart.Umbuchung)
            {
                lastZugangHbMinderungAHK = wg.GetLastZugangHbMinderungAHK(zr.Beginn, zr.Ende);
            }

            var b = new AfaBuchung();
            // If the source is depreciated over time, the amount is the source's condensed HB book
            // value from the period start to the ledger date, or zero when there is none. For an
            // immediate-expense source it is the absolute ledger amount, so -800 gives 800.
            if (berechnungHgb.Folgejahre != ArtenAfa.SofortAufwand)
            {
                var buchungImZeitraum =
                    fibuBuchung.UmbuchungQuellWirtschaftsgut.GetVerdichteteBuchung(
                                                                                    zr.Beginn,
                                                                                    fibuBuchung.Datum,
                                                                                    BetrachtungBilanz.Handelsbilanz,
                                                                                    true,
                                                                                    AuswertungMonatlichEnum.Bis);
                b.Umbuchung = buchungImZeitraum != null ? buchungImZeitraum.BuchwertAktuell : decimal.Zero;
            }
            else
            {
                b.Umbuchung = fibuBuchung.NettoBetrag < 0 ? Math.Abs(fibuBuchung.NettoBetrag) : fibuBuchung.NettoBetrag;
            }

            // With AHK 12000, BuchwertAktuell 9000 and Umbuchung 2000, the result is AHK 14000 and
            // book value 11000; alternative cost is updated only when the asset carries it.
            if (lastZugangHbMinderungAHK == null)
            {
                b.AHK = afaBuchung.AHK + b.Umbuchung;
                if (wg.HasAlternativeAhkHb)
                    b.AHKAlternativ = afaBuchung.AHKAlternativ + b.Umbuchung;
                b.BuchwertAktuell = afaBuchung.BuchwertAktuell + b.Umbuchung;
            }
            else
            {
                b.AHK = lastZugangHbMinderungAHK.AHK + b.Umbuchung;
                if (wg.HasAlternativeAhkHb)
                    b.AHKAlternativ = lastZugangHbMinderungAHK.AHKAlternativ + b.Umbuchung;
                b.BuchwertAktuell = lastZugangHbMinderungAHK.BuchwertAktuell + b.Umbuchung;
            }
            b.Buchungsdatum = fibuBuchung.Datum;
            // Checked after the addition, so a negative result from the chosen base aborts the
            // booking with the asset's number and name.
            if (b.AHK < 0)
                throw new Exception($"AHK dürfen nicht negativ sein! Wirtschaftsgut: {wg.Nummer}-{wg.Bezeichnung}");
            // The period number comes from the ledger booking rather than from the date.
            b.ZeitraumNummer = (int)fibuBuchung.ZrNr;
            // Same original-AHK rule as the other handlers: a period change turns the previous AHK
            // into the original value.
            if (!AfaZeitraum.IsSameZeitraum(wg.StammMandant.ZeitraumCollection, b.Buchungsdatum, afaBuchung.Buchungsdatum))
            {
                b.AHKUrspruenglich = afaBuchung.AHK;
            }
            else
            {
                b.AHKUrspruenglich = afaBuchung.AHKUrspruenglich;
            }
            // The year-end residual book value is set to the new book value.
            b.RestbuchwertEndeW = b.BuchwertAktuell;
            b.MonateRestnutzung = afaBuchung.MonateRestnutzung;

            // Opening book value follows the same three-way rule as in the other handlers.
            if (AfaZeitraum.IsSameZeitraum(afaMandant.ZeitraumCollection, b.Buchungsdatum, afaBuchung.Buchungsdatum))
            {
                if (AfaZeitraum.IsDatuminZeitraum(anschaffungZr, b.Buchungsdatum))
                {
                    b.RestbuchwertBeginnWj = wg.AnschaffungsbuchungHb.RestbuchwertBeginnWj;
                }
                else
                {
                    b.RestbuchwertBeginnWj = afaBuchung.RestbuchwertBeginnWj;
                }
            }
            else
            {
                b.RestbuchwertBeginnWj = afaBuchung.BuchwertAktuell;
            }
            // The special-depreciation total is recomputed from the new cost. With AHK 14000 and
            // DegAfaMaxProzent 20, it becomes 2800; the booked and remaining amounts and the key
            // date are carried over.
            if (sonderafa != null)
            {
                b.SonderafaGebucht = afaBuchung.SonderafaGebucht;
                b.SonderafaGesamt = b.AHK * this.sonderafa.DegAfaMaxProzent / 100;
                b.SonderafaRest = afaBuchung.SonderafaRest;
                b.SonderafaStichtag = afaBuchung.SonderafaStichtag;
            }

            if (estg.Folgejahre == ArtenAfa.Degressiv)
                b.AfaLaufend = Degressiv.GetAbschreibung(afaBuchung, b, wg, hgb, zr.Beginn, zr.Ende, anschaffungZr, ref artAbschreibung, ref abgeschriebeneMonate);
            else if (estg.Folgejahre == ArtenAfa.Linear)
                b.AfaLaufend = Linear.GetAbschreibung(afaBuchung, b, wg, hgb, zr.Beginn, zr.Ende, anschaffungZr, ref artAbschreibung, ref abgeschriebeneMonate);
            else if (estg.Folgejahre == ArtenAfa.WechselDegLin)
                b.AfaLaufend = DegressivLinear.GetAbschreibung(afaBuchung, b, wg, hgb, zr.Beginn, zr.Ende, anschaffungZr, ref artAbschreibung, ref abgeschriebeneMonate);

            // The strategy run above only updates artAbschreibung and abgeschriebeneMonate, and
            // performance-based depreciation is not among the options here. AfaLaufend is then
            // reset to zero, so AfaKum stays as before.
            b.Abschreibungsart = artAbschreibung;
            b.AfaLaufend = decimal.Zero;
            b.AfaKum = afaBuchung.AfaKum;
            b.Buchungsherkunft = fibuBuchung.BuchungsArt;
            b.Erfassungsnummer = (int)fibuBuchung.Erfassungsnummer;
            b.Buchungstext = fibuBuchung.ErfText;
            // IAB is zeroed here, whereas the other handlers copy it from the previous booking.
            b.IAB = decimal.Zero;
            b.Wirtschaftsgut = wg;
            b.ZeitraumNummer = (int)fibuBuchung.ZrNr;
            b.AfaBuchungsart = fibuBuchung.AfaWgBuchungsart;
            b.AnzahlKorrektur = fibuBuchung.AnzahlKorrekturen;
            //liest die Werte des Quellwirtschaftsguts
            b.UmbuchungId = CreateUmbuchungQuellWirtschaftsgutHB(fibuBuchung, zr, b);
            b.BilanzBuchung = fibuBuchung.BilanzBuchung;
            // The booking is appended only after UmbuchungId and BilanzBuchung are set.
            wg.AddAfaBuchungHb(b);
        }
        #endregion
    }
}
