/*
 * Presents one row of an asset's depreciation schedule for the commercial balance sheet by
 * wrapping a booking (basisBuchung) and the asset it belongs to. Most properties read and write
 * straight through to the booking, so changing the row changes the booking object itself. The
 * constructor first records whether an acquisition booking falls in a later calendar year than the
 * asset's acquisition date. It then works out the current-year depreciation share of the addition
 * through SetCalcAfaWerte and GetDavonLfdAfa, and finally copies the booking's acquisition-cost
 * deduction. The Display properties use the past-year flag to show zero for acquisition-type rows.
 */
using System;
using System.Diagnostics;
using System.Xml.Serialization;
using Vallalia.ApplicationServices.ErrorHandling;
using Vallalia.BusinessObjects;
using Vallalia.ComponentModel;
using Vallalia.Connector;
using Vallalia.DALC;
using Vallalia.KanzleiLib;
using Vallalia.Messaging;
using Vallalia.Rechnungswesen;
using Vallalia.Rechnungswesen.Buchen.Business;
using Vallalia.Stamm;
using vallalia.rechnungswesen.lib;
using DrariRia;

namespace Vallalia.Anlag.Lib
{
    /// <summary>
    /// Implementation Business-Object "AfAZeile" 
    /// ( Steuerbilanz/Handelsbilanz )
    /// Artefakte anpassbar
    /// </summary>
    [Serializable]
    [DebuggerDisplay("{AfaBuchungsart} - {Buchungsdatum}")]
    public class AfaAbschreibungsZeile 
    {
        private bool isPrognose;
        private Zeitraum zeitraum;
        private AfaBuchung basisBuchung;
        /// <summary>
        /// True only when the booking is of type Anschaffung, Vorkauf or ManuelleAnschaffung and
        /// the asset's acquisition year is earlier than the booking year; it is set in the
        /// constructor and in the Wirtschaftsgut setter.
        /// </summary>
        private bool wgInVergangenheit;
        private AfaWirtschaftsgut wirtschaftsgut;
        private decimal bemessungsgrundlage;
        private int abzuschreibendeMonate;
        private string erstelltVonSbname;
        private string geaendertVonSbName;
        /// <summary>
        /// Holds the booking's own deduction; the AHKAbzugsbetrag getter adds the asset's
        /// additional commercial-balance reductions on top of it.
        /// </summary>
        private decimal ahkAbzugsbetrag;
        /// <summary>
        /// Filled once by the constructor through SetCalcAfaWerte, and stays 0 when no branch there
        /// applies; it can also be overwritten through DavonLfdAfaZugang.
        /// </summary>
        private decimal davonLfdAfaZugang;
        private AfaKostenstelle kostenstelle;

        /// <summary>
        /// A single static converter shared by every row, used only to turn an AfaGrundAhkAbzug
        /// value into its descriptive text.
        /// </summary>
        private static DescriptiveEnumConverter converter = new DescriptiveEnumConverter(typeof (AfaGrundAhkAbzug));

        /// <summary>
        /// Passes a freshly created asset rather than null, so the constructor's asset-dependent
        /// steps run against that empty object.
        /// </summary>
        [Obsolete("Konstruktor mit AfaWirtschaftsgut verwenden")]
        public AfaAbschreibungsZeile(AfaBuchung buchung)
            : this (buchung, new AfaWirtschaftsgut())
        {
        }

        public AfaAbschreibungsZeile(AfaBuchung buchung, AfaWirtschaftsgut wirtschaftsgut)
        {
            this.basisBuchung = buchung;
            this.wirtschaftsgut = wirtschaftsgut;

            // A null asset skips the past-year check, and SetCalcAfaWerte then returns before
            // computing anything.
            if (this.wirtschaftsgut != null)
            {
                if (basisBuchung.AfaBuchungsart == AfaWgBuchungsart.Anschaffung
                    || basisBuchung.AfaBuchungsart == AfaWgBuchungsart.Vorkauf
                    || basisBuchung.AfaBuchungsart == AfaWgBuchungsart.ManuelleAnschaffung)
                {
                    if (this.wirtschaftsgut.Anschaffungsdatum.Year < basisBuchung.Buchungsdatum.Year)
                    {
                        wgInVergangenheit = true;
                    }
                }
            }

            // Must run after the asset is stored, because the calculation reads the asset's fiscal
            // periods, validity and depreciation settings.
            SetCalcAfaWerte();

            // SetCalcAfaWerte reads the deduction from the booking directly, so this copy does not
            // feed the calculation above.
            ahkAbzugsbetrag = basisBuchung.AHKAbzugsbetrag;
        }

        /// <summary>
        /// Picks the amount whose current-year depreciation is wanted and stores the result in
        /// davonLfdAfaZugang. It leaves the field untouched when there is no asset, no fiscal
        /// period containing the booking date, no commercial validity or no calculation settings.
        /// It also leaves the field untouched for booking types other than those named below.
        /// </summary>
        private void SetCalcAfaWerte()
        {
            AfaZeitraum zr = null;
            if (wirtschaftsgut == null)
            {
                return;
            }
            // Without a client master record zr stays null, and the method returns at the next
            // null check.
            if (wirtschaftsgut.StammMandant != null)
            {
                zr = wirtschaftsgut.StammMandant.ZeitraumCollection.GetZeitraumByDate(basisBuchung.Buchungsdatum);    
            }

            AfaArtGueltigkeit hgb = wirtschaftsgut.GetGueltigkeitHB();

            if (zr == null)
            {
                return;
            }

            if (hgb == null)
            {
                return;
            }

            if (hgb.BerechnungHGB == null)
            {
                return;
            }

            decimal betrag = 0;
            // Additions and purchase-price shares always qualify; an acquisition qualifies only
            // when its booking date lies in the asset's acquisition period.
            if ((basisBuchung.AfaBuchungsart == AfaWgBuchungsart.Zugang)  ||
                (basisBuchung.AfaBuchungsart == AfaWgBuchungsart.Kaufpreisanteil) ||
                (basisBuchung.AfaBuchungsart == AfaWgBuchungsart.Anschaffung &&
                 AfaZeitraum.IsDatuminZeitraum(wirtschaftsgut.Anschaffungszeitraum, basisBuchung.Buchungsdatum)))
            {
                betrag = basisBuchung.Zugang;
                davonLfdAfaZugang = GetDavonLfdAfa(zr, hgb, basisBuchung, betrag);
            }

            if (basisBuchung.AfaBuchungsart == AfaWgBuchungsart.AHKKorrektur)
            {
                // betrag is still 0 here, so a correction uses the negated deduction; for example,
                // a deduction of 500 gives betrag = -500 and a negative depreciation share.
                betrag -= basisBuchung.AHKAbzugsbetrag;
                davonLfdAfaZugang = GetDavonLfdAfa(zr, hgb, basisBuchung, betrag);
            }
        }

        /// <summary>
        /// Computes the current fiscal year's depreciation on betrag, choosing the formula by the
        /// follow-up-year method (linear, proportional, degressive) and by whether the asset uses
        /// building depreciation. Results are rounded to two decimals, and any method not handled
        /// below yields 0.
        /// </summary>
        private decimal GetDavonLfdAfa(AfaZeitraum zr, AfaArtGueltigkeit hgb, AfaBuchung basisBuchung, decimal betrag)
        {
            decimal deg = 0;
            // An asset-level month count of 0 falls back to the method's depreciation period. If
            // both are 0, the later decimal divisions by totalMonate / 12 throw
            // DivideByZeroException.
            int totalMonate = wirtschaftsgut.AfaMonateHGB == 0 ? hgb.BerechnungHGB.Abschreibungsdauer : wirtschaftsgut.AfaMonateHGB;
            //die LFd AfA soll nur für die Anschaffung und nicht für den Restwert noch einmal ausgewiesen werden
            if (hgb.BerechnungHGB.Folgejahre == ArtenAfa.Linear)
            {
                if (wirtschaftsgut.AktuelleAfaArtHb.GebaeudeAfa)
                {
                    // Building depreciation applies the method's maximum percentage, scaled by the
                    // months to depreciate in this fiscal year over the months the fiscal year
                    // has.
                    return Math.Round((betrag / 100 * hgb.BerechnungHGB.DegAfaMaxProzent * (wirtschaftsgut.GetAbzuschreibendeMonateImWjHb(zr, basisBuchung) / zr.MonateImWirtschaftsjahr)), 2);
                }
                else
                {
                    // With no remaining useful life left, the whole amount counts as this year's
                    // depreciation.
                    if (basisBuchung.MonateRestnutzung == 0)
                    {
                        return betrag;
                    }

                    // The amount is spread over the remaining useful life in months and weighted
                    // by the months that fall in this fiscal year. The field is written here, as
                    // well as by the caller.
                    davonLfdAfaZugang = Math.Round((betrag * (wirtschaftsgut.GetAbzuschreibendeMonateImWjHb(zr, basisBuchung) / basisBuchung.MonateRestnutzung)), 2);
                    // For low-value assets, the memo value is kept back: 1 for the one-euro
                    // setting, or the manual residual book value for the manual setting.
                    if (wirtschaftsgut.CheckIsGwgMonat(BetrachtungBilanz.Handelsbilanz) || wirtschaftsgut.CheckIsGwgJahrHb(hgb.BerechnungHGB))
                    {
                        if (wirtschaftsgut.ErinnerungswertHGB == AfaErinnerungswert.man1Eur)
                        {
                            davonLfdAfaZugang -= Decimal.One;
                        }
                        else if (wirtschaftsgut.ErinnerungswertHGB == AfaErinnerungswert.Manuell)
                        {
                            davonLfdAfaZugang -= wirtschaftsgut.ManuellerRestbuchwertHB;
                        }
                    }
                    return davonLfdAfaZugang;
                }
            } 
            else if (hgb.BerechnungHGB.Folgejahre == ArtenAfa.Proportional)
            {
                // The rate is 100 divided by the useful life in years, times the method's factor.
                // For example, 120 months gives 10 years and a 10 % base; with a factor of 2 that
                // becomes 20 %.
                deg = (new decimal(100) / ((decimal)totalMonate / 12)) * hgb.BerechnungHGB.Satz;
                // A degressive booking on a proportional method uses the computed rate capped at
                // the maximum; any other booking falls back to the remaining-life spread below.
                if (basisBuchung.Abschreibungsart == ArtenAfa.Degressiv)
                {
                    if (deg <= hgb.BerechnungHGB.DegAfaMaxProzent)
                    {
                        return Math.Round((betrag / 100 * deg * (wirtschaftsgut.GetAbzuschreibendeMonateImWjHb(zr, basisBuchung) / zr.MonateImWirtschaftsjahr)), 2);
                    }
                    return Math.Round((betrag / 100 * hgb.BerechnungHGB.DegAfaMaxProzent *
                                              (wirtschaftsgut.GetAbzuschreibendeMonateImWjHb(zr, basisBuchung) /
                                               (decimal) zr.MonateImWirtschaftsjahr)), 2);
                }
                else
                {
                    if (basisBuchung.MonateRestnutzung == 0)
                    {
                        return betrag;
                    }
                    return Math.Round((betrag * (wirtschaftsgut.GetAbzuschreibendeMonateImWjHb(zr, basisBuchung) / basisBuchung.MonateRestnutzung)), 2);
                }
            }
            else if (hgb.BerechnungHGB.Folgejahre == ArtenAfa.Degressiv)
            {
                // For non-building assets the rate is calculated as in the proportional branch;
                // buildings instead use the staged percentage found for the months already used.
                if (!wirtschaftsgut.AktuelleAfaArtHb.GebaeudeAfa)
                {
                    deg = (new decimal(100) / ((decimal)totalMonate / 12)) * hgb.BerechnungHGB.Satz;

                    // Example: betrag 10000, rate 20 % (at or below a 25 % cap), 6 months in a
                    // 12-month year gives 10000 / 100 × 20 × 0.5 = 1000.00.
                    if (deg <= hgb.BerechnungHGB.DegAfaMaxProzent)
                    {
                        // The share of the year comes from the asset's months to depreciate in the
                        // fiscal year for this booking.
                        return Math.Round((betrag / new decimal(100) * deg * (wirtschaftsgut.GetAbzuschreibendeMonateImWjHb(zr, basisBuchung) / new decimal(zr.MonateImWirtschaftsjahr))), 2);
                    }
                    else
                    {
                        // When the computed rate exceeds the cap, the cap percentage is used,
                        // scaled by the months in this fiscal year over a twelve-month basis.
                        return Math.Round((betrag / new decimal(100) * hgb.BerechnungHGB.DegAfaMaxProzent * (wirtschaftsgut.GetAbzuschreibendeMonateImWjHb(zr, basisBuchung) / new decimal(12))), 2);
                    }
                }
                else
                {
                    // For example, a 600-month life with 540 months left gives 60 months used, and
                    // that value selects the stage.
                    int monateGenutzt = totalMonate - basisBuchung.MonateRestnutzung;
                    AfaBerechnungZyklus zyklus = null;
                    zyklus = Degressiv.GetZyklus(hgb.BerechnungHGB.Zyklen, monateGenutzt);
                    if (zyklus != null)
                    {
                        // The stage percentage applies to the full amount, with no weighting by
                        // months.
                        return Math.Round((betrag / 100 * zyklus.ZyklusProzent), 2);
                    }
                }
            }
            // Reached for methods other than the three handled, and for buildings on the
            // degressive method when no stage matches.
            return Decimal.Zero;
        }

        public AfaBuchung Basisbuchung
        {
            get
            {
                return basisBuchung;
            }
        }

        public DateTime Buchungsdatum
        {
            get { return basisBuchung.Buchungsdatum; }
            internal set { basisBuchung.Buchungsdatum = value; }
        }

        public decimal AHKUrspruenglich
        {
            get { return basisBuchung.AHKUrspruenglich;}
            internal set { basisBuchung.AHKUrspruenglich = value; }
        }

        public decimal AHK
        {
            get { return basisBuchung.AHK; }
            internal set { basisBuchung.AHK = value; }
        }

        public decimal AHKAbzugsbetrag
        {
            get
            {
                // Reading gives the stored deduction plus the asset's additional reductions.
                // Setting stores only the first part, so setting 100 with additional reductions of
                // 50 reads back as 150.
                return ahkAbzugsbetrag + wirtschaftsgut.ZusaetzlicheAhkMinderungen.SummeZusaetzlicheAhkMinderungenBetragHb;
            }
            set
            {
                ahkAbzugsbetrag = value;
            }
        }

        public decimal AHKAlternativ
        {
            get { return basisBuchung.AHKAlternativ; }
            set { basisBuchung.AHKAlternativ= value;}
        }

        public decimal ZugangWj
        {
            get { return basisBuchung.Zugang; }
            internal set { basisBuchung.Zugang = value; }
        }

        public decimal AbgangWj
        {
            get { return basisBuchung.Abgang; }
            internal set { basisBuchung.Abgang = value; }
        }

        public decimal AbgangRBW
        {
            get { return basisBuchung.AbgangRestbuchwert; }
            set { basisBuchung.AbgangRestbuchwert = value; }
        }

        public decimal UmbuchungWj
        {
            get { return basisBuchung.Umbuchung; }
            internal set { basisBuchung.Umbuchung = value; }
        }

        public decimal AfaBeginnWj
        {
            get { return basisBuchung.AfaBeginnWj; }
            internal set { basisBuchung.AfaBeginnWj = value; }
        }

        public decimal AfaLfd
        {
            get { return basisBuchung.AfaLaufend; }
            internal set { basisBuchung.AfaLaufend = value; }
        }

        public decimal AfaKumuliert
        {
            get { return basisBuchung.AfaKum; }
            internal set { basisBuchung.AfaKum = value; }
        }

        public decimal AfaAbgaengeWj
        {
            get { return basisBuchung.AfaAbgaengeWj; }
            internal set { basisBuchung.AfaAbgaengeWj = value; }
        }

        public decimal ZuschreibungWj
        {
            get { return basisBuchung.ZuschreibungenWj; }
            internal set { basisBuchung.ZuschreibungenWj = value; }
        }

        public decimal AfaEndeWj
        {
            get { return basisBuchung.AfaEndeWj; }
            internal set { basisBuchung.AfaEndeWj = value; }
        }

        public decimal RestbuchwertBeginnWj
        {
            get { return basisBuchung.RestbuchwertBeginnWj; }
            internal set { basisBuchung.RestbuchwertBeginnWj = value; }
        }

        public decimal RestbuchwertEndeWj
        {
            get { return basisBuchung.RestbuchwertEndeW; }
            internal set { basisBuchung.RestbuchwertEndeW = value; }
        }

        public decimal RestbuchwertAktuell
        {
            get { return basisBuchung.BuchwertAktuell; }
            set
            {
                basisBuchung.BuchwertAktuell = value;
            }
        }

        public bool IsPrognose
        {
            get { return isPrognose; }
            internal set { isPrognose = value; }
        }

        public Zeitraum Zeitraum
        {
            get { return zeitraum; }
            internal set { zeitraum = value; }
        }

        public int ZrNr
        {
            get { return basisBuchung.ZeitraumNummer; }
            internal set { basisBuchung.ZeitraumNummer = value; }
        }

        /// <summary>
        /// A booking-journal entry that exists and is not deleted takes priority over the booking's
        /// own entry number.
        /// </summary>
        public int ErfNr
        {
            get
            {
                if (basisBuchung !=null && basisBuchung.BilanzBuchung != null && basisBuchung.BilanzBuchung.Geloescht == false)
                {
                    return (int)basisBuchung.BilanzBuchung.Nummer;
                }
                else
                {
                    return basisBuchung.Erfassungsnummer;
                }
            }
            // Writes only the entry number, so the value read back is unchanged while a live
            // journal entry exists.
            internal set { basisBuchung.Erfassungsnummer = value; }
        }

        /// <summary>
        /// Formats as "main / own" when the journal entry has a parent, for example "12 / 3", and
        /// otherwise shows a single number.
        /// </summary>
        public string ErfNrDisplay
        {
            get
            {
                if(basisBuchung.BilanzBuchung != null && basisBuchung.BilanzBuchung.Geloescht == false)
                {
                    if (basisBuchung.BilanzBuchung.HauptBuchung != null)
                    {
                        return string.Format("{0} / {1}", basisBuchung.BilanzBuchung.HauptBuchung.Nummer, basisBuchung.BilanzBuchung.Nummer);
                    }
                    else
                    {
                        return basisBuchung.BilanzBuchung.Nummer.ToString();
                    }
                }
                else
                {
                    return basisBuchung.Erfassungsnummer.ToString();
                }
            }
        }

        public Buchungsarten Buchungsherkunft
        {
            get { return basisBuchung.Buchungsherkunft; }
            internal set { basisBuchung.Buchungsherkunft = value; }
        }

        public decimal AenderungBpAHK
        {
            get { return basisBuchung.AendBetriebsprueferAHK; }
            internal set { basisBuchung.AendBetriebsprueferAHK = value; }
        }

        public int AenderungBpRN
        {
            get { return basisBuchung.AendBetriebsprueferRN; }
            internal set { basisBuchung.AendBetriebsprueferRN = value; }
        }

        public AfaWirtschaftsgut Wirtschaftsgut
        {
            get { return wirtschaftsgut; }
            // Setting a new asset recomputes the past-year flag for that asset.
            internal set
            {
                // Only the flag is updated here; DavonLfdAfaZugang is not recalculated and still
                // reflects the asset the constructor received.
                wirtschaftsgut = value;
                wgInVergangenheit = false;
                if (basisBuchung.AfaBuchungsart == AfaWgBuchungsart.Anschaffung
                    || basisBuchung.AfaBuchungsart == AfaWgBuchungsart.Vorkauf
                    || basisBuchung.AfaBuchungsart == AfaWgBuchungsart.ManuelleAnschaffung)
                {
                    if (wirtschaftsgut.Anschaffungsdatum.Year < basisBuchung.Buchungsdatum.Year)
                    {
                        wgInVergangenheit = true;
                    }
                }
            }
        }

        public decimal Iab
        {
            get { return basisBuchung.IAB; }
            internal set { basisBuchung.IAB = value; }
        }

        public decimal SonderAfaGesamt
        {
            get { return basisBuchung.SonderafaGesamt; }
            internal set { basisBuchung.SonderafaGesamt = value; }
        }

        public decimal SonderAfaGebucht
        {
            get { return basisBuchung.SonderafaGebucht; }
            internal set { basisBuchung.SonderafaGebucht = value; }
        }

        public decimal SonderAfaRest
        {
            get { return basisBuchung.SonderafaRest; }
            internal set { basisBuchung.SonderafaRest = value; }
        }

        public DateTime? SonderAfaStichtag
        {
            get
            {
                // DateTime.MinValue on the booking stands for "no date" and is returned as null.
                if (basisBuchung.SonderafaStichtag != DateTime.MinValue)
                {
                    return basisBuchung.SonderafaStichtag;
                }
                return null;
            }
            internal set
            {
                // Assigning null leaves the stored date as it is, so this setter cannot clear the
                // date.
                if (value.HasValue)
                {
                    basisBuchung.SonderafaStichtag = value.Value;
                }
            }
        }

        public int MonateRestnutzung
        {
            get { return basisBuchung.MonateRestnutzung; }
            internal set { basisBuchung.MonateRestnutzung = value; }
        }

        public AfaWgBuchungsart AfaBuchungsart
        {
            get { return basisBuchung.AfaBuchungsart; }
            internal set { basisBuchung.AfaBuchungsart = value; }
        }

        public int AnzahlKorrkturen
        {
            get { return basisBuchung.AnzahlKorrektur; }
            internal set { basisBuchung.AnzahlKorrektur = value; }
        }
        
        public ArtenAfa ArtAbschreibung
        {
            get { return basisBuchung.Abschreibungsart; }
            internal set { basisBuchung.Abschreibungsart = value; }
        }

        public string Buchungstext
        {
            get { return basisBuchung.Buchungstext; }
            internal set { basisBuchung.Buchungstext = value; }
        }

        public bool TeilwertAktMonat
        {
            get { return basisBuchung.TeilwertAktMonat; }
            internal set { basisBuchung.TeilwertAktMonat = value; }
        }

        public decimal AusserPlanAfA
        {
            get { return basisBuchung.AusserPlanAfA; }
            internal set { basisBuchung.AusserPlanAfA = value; }
        }

        public decimal AfaGebucht
        {
            get { return basisBuchung.AfaGebucht; }
            internal set { basisBuchung.AfaGebucht = value; }
        }

        public decimal AufwandErtrag
        {
            get { return basisBuchung.AufwandErtrag; }
            internal set { basisBuchung.AufwandErtrag = value; }
        }

        public string GrundAhkAbzug
        {
            get 
            {
                // "Kein" gives an empty string; any other reason is shown as the converter's
                // descriptive text.
                if (basisBuchung.GrundAhkAbzug == AfaGrundAhkAbzug.Kein)
                {
                    return string.Empty;
                }
                return converter.ConvertToString(basisBuchung.GrundAhkAbzug);
            }
        }

        public decimal Bemessungsgrundlage
        {
            get
            {
                return bemessungsgrundlage;
            }
            set { bemessungsgrundlage = value; }
        }

        public int AbzuschreibendeMonate { get { return abzuschreibendeMonate; } set { abzuschreibendeMonate = value; } }

        public DateTime ErstelltAm { get { return basisBuchung.ErstelltAm; } }

        public DateTime GeaendertAm { get { return basisBuchung.GeaendertAm; } }

        public string ErstelltVonSbname { get { return erstelltVonSbname; } set { erstelltVonSbname = value; } }

        public string GeaendertVonSbName { get { return geaendertVonSbName; } set { geaendertVonSbName = value; } }

        public bool Geloescht { get { return basisBuchung.Geloescht; } }

        public decimal TageRnd
        {
            get 
            {
                // Delegates to the asset using this row's booking date.
                return wirtschaftsgut.GetTageRndAtDateHb(this.Buchungsdatum, false);
            }
        }

        /// <summary>
        /// Holds the share computed at construction until it is set from outside.
        /// </summary>
        public decimal DavonLfdAfaZugang { get { return davonLfdAfaZugang; } set { davonLfdAfaZugang = value; } }

        public decimal AfaKumUmbuchung { get { return basisBuchung.AfaKumUmbuchung; } }

        public decimal Gesamtleistung { get { return basisBuchung.Gesamtleistung; } set { basisBuchung.Gesamtleistung = value; } }

        public decimal Jahresleistung { get { return basisBuchung.Jahresleistung; } set { basisBuchung.Jahresleistung = value; } }

        public decimal Restleistung { get { return basisBuchung.Restleistung; } set { basisBuchung.Restleistung = value; } }

        public decimal AfaKumuliertDisplay
        {
            get {
                // Acquisition-type rows for an asset acquired in the booking year show 0. The flag
                // is only set for Anschaffung, Vorkauf and ManuelleAnschaffung, so Zugang and
                // Kaufpreisanteil rows show 0 unless their type was changed after the flag was
                // computed.
                if (AfaBuchungsart == AfaWgBuchungsart.Anschaffung ||
                    AfaBuchungsart == AfaWgBuchungsart.Zugang ||
                    AfaBuchungsart == AfaWgBuchungsart.Vorkauf ||
                    AfaBuchungsart == AfaWgBuchungsart.ManuelleAnschaffung ||
                    AfaBuchungsart == AfaWgBuchungsart.Kaufpreisanteil)
                {
                    if (!wgInVergangenheit)
                    {
                        return 0;
                    }
                }

                return AfaKumuliert;
            }
        }

        public decimal RestbuchwertEndeWjDisplay
        {
            get
            {
                // Uses the same rule as AfaKumuliertDisplay, except that Kaufpreisanteil rows
                // always show their real residual value.
                if (AfaBuchungsart == AfaWgBuchungsart.Anschaffung ||
                    AfaBuchungsart == AfaWgBuchungsart.Zugang ||
                    AfaBuchungsart == AfaWgBuchungsart.Vorkauf ||
                    AfaBuchungsart == AfaWgBuchungsart.ManuelleAnschaffung)

                {
                    if (!wgInVergangenheit)
                    {
                        return 0;
                    }
                }

                return RestbuchwertEndeWj;
            }
        }

        public decimal AfaLfdDisplay
        {
            get
            {
                // Uses the same list of booking types as RestbuchwertEndeWjDisplay, so
                // Kaufpreisanteil rows always show their real current depreciation.
                if (AfaBuchungsart == AfaWgBuchungsart.Anschaffung ||
                    AfaBuchungsart == AfaWgBuchungsart.Zugang ||
                    AfaBuchungsart == AfaWgBuchungsart.Vorkauf||
                    AfaBuchungsart == AfaWgBuchungsart.ManuelleAnschaffung)
                {
                    if (!wgInVergangenheit)
                    {
                        return 0;
                    }
                }

                return AfaLfd; ;
            }
        }

        public decimal ZugangWjDisplay
        {
            get
            {
                if (AfaBuchungsart == AfaWgBuchungsart.Anschaffung
                    || AfaBuchungsart == AfaWgBuchungsart.Zugang
                    || AfaBuchungsart == AfaWgBuchungsart.Kaufpreisanteil
                    || AfaBuchungsart == AfaWgBuchungsart.Vorkauf
                    || AfaBuchungsart == AfaWgBuchungsart.AHKKorrektur
                    || AfaBuchungsart == AfaWgBuchungsart.ManuelleAnschaffung)
                {
                    // Assets taken over from a previous program show 0 in their acquisition year,
                    // and their additions in any other year; the past-year flag is not consulted
                    // for them.
                    if (Wirtschaftsgut != null && Wirtschaftsgut.AusVorprogramm)
                    {
                        if (Wirtschaftsgut.Anschaffungsdatum.Year == basisBuchung.Buchungsdatum.Year)
                        {
                            //anschaffungsbuchung im AnschaffungsWj
                            return 0;
                        }
                        else
                        {
                            //zugänge bleiben beim Übertragen ins Vorjahr im Datenimport bestehen!
                            return ZugangWj;
                        }
                    }
                    else if (wgInVergangenheit) //bereits übernommene WG sollen im WJ 0 angezeigt werden, Anschaffung bleibt
                    {
                        return 0;
                    }

                    return ZugangWj;
                }
                else if (AfaBuchungsart == AfaWgBuchungsart.ManuellerAlbestand)
                {
                    if (wirtschaftsgut.IsUnterjaehrigerAltbestandHb == true)
                    {
                        return ZugangWj;
                    }
                }
                
                return 0; //default
            }

            // Writes the same booking field as the ZugangWj setter, whatever the display rule
            // would show.
            internal set { basisBuchung.Zugang = value; }
        }

        public WirtschaftsgutChanges WirtschaftsgutChange
        {
            get { return basisBuchung.WirtschaftsgutChange; }
        }

        public long WirtschaftsgutChangeId
        {
            get { return basisBuchung.WirtschaftsgutChangeId; }
        }

        public string WirtschaftsgutChangeString
        {
            get
            {
                // Reading this property replaces the booking's cached change with the one the
                // asset holds for that id, but only when both the asset id and the change id are
                // positive.
                if (wirtschaftsgut != null && wirtschaftsgut.Id > 0 && basisBuchung.WirtschaftsgutChangeId > 0)
                {
                    basisBuchung.WirtschaftsgutChange = (WirtschaftsgutChanges)wirtschaftsgut.GetChangePerId(basisBuchung.WirtschaftsgutChangeId);
                }

                if (basisBuchung.WirtschaftsgutChange == null)
                    return string.Empty;

                string str = string.Empty;
                // The date uses the current culture's short format, followed by markers for the
                // changed parts, for example "<date> RND AfA-Art" when both remaining useful life
                // and depreciation method changed.
                str += basisBuchung.WirtschaftsgutChange.GeaendertAb.ToShortDateString();
                if ((basisBuchung.WirtschaftsgutChange.ChangedTyp & AfaWgChangedTyp.RndHb) == AfaWgChangedTyp.RndHb)
                {
                    str += " RND";
                }
                if ((basisBuchung.WirtschaftsgutChange.ChangedTyp & AfaWgChangedTyp.AfaArtHgb) == AfaWgChangedTyp.AfaArtHgb)
                {
                    str += " AfA-Art";
                }
                return str;
            }
        }

        public AfaKostenstelle Kostenstelle
        {
            get { return kostenstelle;}
            set { kostenstelle = value; }
        }
    }
}
