/*
 * Wraps one income-tax (EStG) depreciation booking of an asset as a list row and works out how
 * much of the current depreciation falls on the booking's added amount. The constructor stores the
 * booking and the asset, flags whether the asset was acquired in a year before the booking, and
 * then calls SetCalcAfaWerte. SetCalcAfaWerte finds the fiscal period and the validity rules and
 * hands the amount to GetDavonLfdAfa. Most properties read and write straight through to the
 * wrapped booking, so changes made on the row land in that booking. A few values live only in the
 * row: the prognosis flag, the period, remaining months at year start, assessment basis, user
 * names and the computed share. The display properties hide or zero amounts depending on the
 * booking kind and the past-year flag.
 */
using Vallalia.ComponentModel;
using Vallalia.Rechnungswesen;
using Vallalia.Stamm;
using System;
using System.Diagnostics;

namespace Vallalia.Anlag.Lib
{
    /// <summary>
    /// Serializable, so the wrapped booking and asset references are serialized along with the row;
    /// the debugger shows booking kind and date.
    /// </summary>
    [Serializable]
    [DebuggerDisplay("{AfaBuchungsart} - {Buchungsdatum}")]
    public class AfaAbschreibungsZeileEStG
    {
        /// <summary>
        /// One converter shared by every row; it turns an AHK-deduction reason into its descriptive
        /// text for GrundAhkAbzug.
        /// </summary>
        private static DescriptiveEnumConverter converter = new DescriptiveEnumConverter(typeof(AfaGrundAhkAbzug));

        private bool isPrognose = false;
        /// <summary>
        /// Set from outside through the Zeitraum property; the constructor leaves it null.
        /// </summary>
        private Zeitraum zeitraum;
        private AfaBuchungEStG basisBuchung;
        /// <summary>
        /// Held in the row rather than the booking, unlike MonateRestnutzung, and only written
        /// through the internal setter.
        /// </summary>
        private int monateRestnutzungBeginnWj = 0;
        /// <summary>
        /// True when the booking is an acquisition, legacy or disposal booking and the asset's
        /// acquisition year is earlier than the booking year; the display properties use it to
        /// decide whether to show 0.
        /// </summary>
        private bool wgInVergangenheit = false;

        [Obsolete("Konstruktor mit AfaWirtschaftsgut verwenden")]
        public AfaAbschreibungsZeileEStG(AfaBuchungEStG buchung) : this(buchung, new AfaWirtschaftsgut()) { }

        public AfaAbschreibungsZeileEStG(AfaBuchungEStG buchung, AfaWirtschaftsgut wirtschaftsgut)
        {
            // Both fields must be assigned before SetCalcAfaWerte, which reads the booking and the
            // asset.
            this.basisBuchung = buchung;
            this.wirtschaftsgut = wirtschaftsgut;

            // The past-year check here uses the booking's own asset, while the Wirtschaftsgut
            // setter repeats it on the row's asset; a booking without an asset leaves the flag
            // false.
            if (buchung.Wirtschaftsgut != null)
            {
                if (this.basisBuchung.AfaBuchungsart == AfaWgBuchungsart.Anschaffung ||
                    this.basisBuchung.AfaBuchungsart == AfaWgBuchungsart.Altbestand ||
                    this.basisBuchung.AfaBuchungsart == AfaWgBuchungsart.Abgang)
                {
                    // Compares years only: an acquisition in December with a booking in the
                    // following January gives true, and two dates in the same year give false.
                    if (this.basisBuchung.Wirtschaftsgut.Anschaffungsdatum.Year < this.basisBuchung.Buchungsdatum.Year)
                    {
                        this.wgInVergangenheit = true;
                    }
                }
            }
            this.SetCalcAfaWerte();

            // Copied after the calculation; the calculation reads the booking's deduction
            // directly, so this order doesn't change the computed share.
            this.ahkAbzugsbetrag = this.basisBuchung.AHKAbzugsbetrag;
        }

        /// <summary>
        /// Fills davonLfdAfaZugang only for booking kinds that add value; for any other kind, or
        /// when the period, the asset's validity or its EStG calculation settings are missing, the
        /// field keeps its previous value.
        /// </summary>
        private void SetCalcAfaWerte()
        {
            AfaZeitraum zr = null;
            // Without a client on the asset no period is found, and the method returns before
            // calculating.
            if (this.wirtschaftsgut.StammMandant != null)
            {
                zr = this.wirtschaftsgut.StammMandant.ZeitraumCollection.GetZeitraumByDate(this.basisBuchung.Buchungsdatum);
            }

            AfaArtGueltigkeit est = this.wirtschaftsgut.GetGueltigkeit();

            if (zr == null) return;
            if (est == null) return;
            if (est.BerechnungEStG == null) return;

            decimal zugang = 0;

            // Acquisition bookings count only when their date lies inside the asset's acquisition
            // period; a later acquisition booking adds nothing here.
            if (this.basisBuchung.AfaBuchungsart == AfaWgBuchungsart.ManuelleAnpassung ||
                this.basisBuchung.AfaBuchungsart == AfaWgBuchungsart.Zugang ||
                (this.basisBuchung.AfaBuchungsart == AfaWgBuchungsart.Anschaffung && AfaZeitraum.IsDatuminZeitraum(this.wirtschaftsgut.Anschaffungszeitraum, this.basisBuchung.Buchungsdatum)))
            {
                zugang = this.basisBuchung.Zugang;
                this.davonLfdAfaZugang = this.GetDavonLfdAfa(zr, est, this.basisBuchung, zugang);
            }

            if (this.basisBuchung.AfaBuchungsart == AfaWgBuchungsart.UmwandlungInBetriebsvermoegen)
            {
                // zugang is still 0 here because the first branch excludes this kind, so the
                // amount passed is the negated deduction: a deduction of 500 becomes -500.
                zugang -= this.basisBuchung.AHKAbzugsbetrag;
                this.davonLfdAfaZugang = this.GetDavonLfdAfa(zr, est, this.basisBuchung, zugang);
            }
        }

        /// <summary>
        /// Returns the part of this year's depreciation that falls on betrag. The formula depends
        /// on the follow-year method (linear, degressive or always degressive) and on whether the
        /// asset uses building depreciation. Any other method, or a building cycle that isn't
        /// found, yields 0.
        /// </summary>
        private decimal GetDavonLfdAfa(AfaZeitraum zr, AfaArtGueltigkeit est, AfaBuchungEStG basisBuchung, decimal betrag)
        {
            decimal wert = 0;

            // An asset-level month count of 0 means the asset doesn't override it, so the duration
            // from the EStG rules is used.
            int abschreibungsdauer = this.wirtschaftsgut.AfaMonate == 0 ? est.BerechnungEStG.Abschreibungsdauer : this.wirtschaftsgut.AfaMonate;

            if (est.BerechnungEStG.Folgejahre == ArtenAfa.Linear)
            {
                if (this.wirtschaftsgut.AktuelleAfaArtSb.GebaeudeAfa)
                {
                    // Buildings under linear depreciation apply the fixed percentage
                    // DegAfaMaxProzent to betrag, scaled by depreciable months over the months in
                    // the fiscal year.
                    return Math.Round(((betrag / 100) * est.BerechnungEStG.DegAfaMaxProzent) * (this.wirtschaftsgut.GetAbzuschreibendeMonateImWjSb(zr, basisBuchung) / zr.MonateImWirtschaftsjahr), 2);
                }
                else
                {
                    // monate Restnutzung gegen 0 Monate prüfen
                    if (basisBuchung.MonateRestnutzung == 0) return betrag;

                    // Spreads betrag evenly over the remaining useful months and takes the months
                    // depreciable this year; this branch also stores the result in the field
                    // before returning it.
                    this.davonLfdAfaZugang = Math.Round(betrag * (this.wirtschaftsgut.GetAbzuschreibendeMonateImWjSb(zr, basisBuchung) / basisBuchung.MonateRestnutzung), 2);
                    // For low-value assets (GWG by month or by year), a reminder value stays on
                    // the books: 1 is subtracted for the one-euro option, or the manual residual
                    // book value for the manual option.
                    if (this.wirtschaftsgut.CheckIsGwgMonat(BetrachtungBilanz.Steuerbilanz) || this.wirtschaftsgut.CheckIsGwgJahrSb(est.BerechnungEStG))
                    {
                        if (this.wirtschaftsgut.Erinnerungswert == AfaErinnerungswert.man1Eur)
                        { this.davonLfdAfaZugang -= 1; }
                        else if (this.wirtschaftsgut.Erinnerungswert == AfaErinnerungswert.Manuell)
                        { this.davonLfdAfaZugang -= this.wirtschaftsgut.ManuellerRestbuchwertSB; }
                    }
                    // Returned after the GWG reduction, so the caller's assignment writes the same
                    // value again.
                    return this.davonLfdAfaZugang;
                }
            }

            if (est.BerechnungEStG.Folgejahre == ArtenAfa.Degressiv_Immer)
            {
                // Rate in percent is 100 divided by the duration in years, times the multiplier
                // Satz; the cast keeps the division in decimal. Example: 120 months is 10 years,
                // 100 / 10 = 10, and Satz 2.5 gives 25 percent.
                wert = 100m / ((decimal)abschreibungsdauer / 12) * est.BerechnungEStG.Satz;
                // The booking's own method decides here. A degressive booking uses the capped
                // rate, and any other booking spreads betrag over the remaining months like the
                // linear path, but without the GWG reduction.
                if (basisBuchung.Abschreibungsart == ArtenAfa.Degressiv)
                {
                    // The rate is capped at DegAfaMaxProzent; the block after this one runs only
                    // when the cap is exceeded, because this one returns.
                    if (wert <= est.BerechnungEStG.DegAfaMaxProzent)
                    { return Math.Round(((betrag / 100) * wert) * (this.wirtschaftsgut.GetAbzuschreibendeMonateImWjSb(zr, basisBuchung) / zr.MonateImWirtschaftsjahr), 2); }
                    { return Math.Round(((betrag / 100) * est.BerechnungEStG.DegAfaMaxProzent) * (this.wirtschaftsgut.GetAbzuschreibendeMonateImWjSb(zr, basisBuchung) / zr.MonateImWirtschaftsjahr), 2); }
                }
                else
                {
                    // monate Restnutzung gegen 0 Monate prüfen
                    if (basisBuchung.MonateRestnutzung == 0) return betrag;

                    return Math.Round(betrag * (this.wirtschaftsgut.GetAbzuschreibendeMonateImWjSb(zr, basisBuchung) / basisBuchung.MonateRestnutzung), 2);
                }
            }

            if (est.BerechnungEStG.Folgejahre == ArtenAfa.Degressiv)
            {
                // Non-buildings use a computed rate, and buildings use the staged cycles from the
                // rules.
                if (!this.wirtschaftsgut.AktuelleAfaArtSb.GebaeudeAfa)
                {
                    // Same rate formula as for Degressiv_Immer, prorated by the depreciable months
                    // of the fiscal year taken from the asset.
                    wert = 100m / ((decimal)abschreibungsdauer / 12) * est.BerechnungEStG.Satz;

                    // Example: betrag 10000, 60 months and Satz 2 give 40 percent, over a cap of
                    // 25. The capped path then yields 10000 / 100 * 25 = 2500, times 6 depreciable
                    // months over a fixed 12, which is 1250.
                    if (wert <= est.BerechnungEStG.DegAfaMaxProzent)
                    { return Math.Round(((betrag / 100) * wert) * ((decimal)this.wirtschaftsgut.GetAbzuschreibendeMonateImWjSb(zr, basisBuchung) / zr.MonateImWirtschaftsjahr), 2); }
                    { return Math.Round(((betrag / 100) * est.BerechnungEStG.DegAfaMaxProzent) * ((decimal)this.wirtschaftsgut.GetAbzuschreibendeMonateImWjSb(zr, basisBuchung) / 12), 2); }
                }
                else
                {
                    // Months already used are the duration minus the remaining months, e.g. 600 -
                    // 540 = 60; this number and the cycle list are used to look up a cycle.
                    int monatNr = abschreibungsdauer - basisBuchung.MonateRestnutzung;

                    AfaBerechnungZyklus zyk = null;
                    zyk = Degressiv.GetZyklus(est.BerechnungEStG.Zyklen, monatNr);

                    if (zyk != null)
                    {
                        // The cycle percentage applies to betrag without rounding or month
                        // proration, e.g. 200000 at 5 percent gives 10000.
                        return (betrag / 100 * zyk.ZyklusProzent);
                    }
                }
            }

            // Reached for other follow-year methods and when no building cycle is found.
            return 0;
        }

        #region Getter und Setter von AfaAbschreibungsZeileEStglist

        /// <summary>
        /// Most properties below pass straight through to this booking, so setting them changes the
        /// booking itself; many of the setters are internal.
        /// </summary>
        public AfaBuchungEStG Basisbuchung { get { return this.basisBuchung; } }


        public DateTime Buchungsdatum
        {
            get { return this.basisBuchung.Buchungsdatum; }
            internal set { this.basisBuchung.Buchungsdatum = value; }
        }
        public decimal AHKUrspruenglich
        {
            get { return this.basisBuchung.AHKUrspruenglich; }
            internal set { this.basisBuchung.AHKUrspruenglich = value; }
        }
        public decimal AHK
        {
            get { return this.basisBuchung.AHK; }
            internal set { this.basisBuchung.AHK = value; }
        }

        private decimal ahkAbzugsbetrag;
        /// <summary>
        /// Reads as the row's own deduction plus the asset's additional tax-balance AHK reductions,
        /// e.g. 1000 + 250 = 1250; the setter changes only the row's part, not the booking.
        /// </summary>
        public decimal AHKAbzugsbetrag
        {
            get { return this.ahkAbzugsbetrag + this.wirtschaftsgut.ZusaetzlicheAhkMinderungen.SummeZusaetzlicheAhkMinderungenBetragSb; }
            set { this.ahkAbzugsbetrag = value; }
        }
        public decimal AHKAlternativ
        {
            get { return this.basisBuchung.AHKAlternativ; }
            set { this.basisBuchung.AHKAlternativ = value; }
        }
        public decimal ZugangWj
        {
            get { return this.basisBuchung.Zugang; }
            internal set { this.basisBuchung.Zugang = value; }
        }
        public decimal AbgangWj
        {
            get { return this.basisBuchung.Abgang; }
            internal set { this.basisBuchung.Abgang = value; }
        }
        public decimal AbgangRBW
        {
            get { return this.basisBuchung.AbgangRestbuchwert; }
            set { this.basisBuchung.AbgangRestbuchwert = value; }
        }
        public decimal UmbuchungWj
        {
            get { return this.basisBuchung.Umbuchung; }
            internal set { this.basisBuchung.Umbuchung = value; }
        }
        public decimal AfaBeginnWj
        {
            get { return this.basisBuchung.AfaBeginnWj; }
            internal set { this.basisBuchung.AfaBeginnWj = value; }
        }
        public decimal AfaLfd
        {
            get { return this.basisBuchung.AfaLaufend; }
            internal set { this.basisBuchung.AfaLaufend = value; }
        }
        public decimal AfaKumuliert
        {
            get { return this.basisBuchung.AfaKum; }
            internal set { this.basisBuchung.AfaKum = value; }
        }
        public decimal AfaAbgaengeWj
        {
            get { return this.basisBuchung.AfaAbgaengeWj; }
            internal set { this.basisBuchung.AfaAbgaengeWj = value; }
        }
        public decimal ZuschreibungWj
        {
            get { return this.basisBuchung.ZuschreibungenWj; }
            internal set { this.basisBuchung.ZuschreibungenWj = value; }
        }
        public decimal AfaEndeWj
        {
            get { return this.basisBuchung.AfaEndeWj; }
            internal set { this.basisBuchung.AfaEndeWj = value; }
        }
        public decimal RestbuchwertBeginnWj
        {
            get { return this.basisBuchung.RestbuchwertBeginnWj; }
            internal set { this.basisBuchung.RestbuchwertBeginnWj = value; }
        }
        public decimal RestbuchwertEndeWj
        {
            get { return this.basisBuchung.RestbuchwertEndeW; }
            internal set { this.basisBuchung.RestbuchwertEndeW = value; }
        }
        public decimal RestbuchwertAktuell
        {
            get { return this.basisBuchung.BuchwertAktuell; }
            set { this.basisBuchung.BuchwertAktuell = value; }
        }
        public bool IsPrognose
        {
            get { return this.isPrognose; }
            internal set { this.isPrognose = value; }
        }
       /// <summary>
        /// Wirtschaftsjahr des Bilanzblattes
        /// </summary>
        public Zeitraum Zeitraum
        {
            get { return this.zeitraum; }
            internal set { this.zeitraum = value; }
        }

        public int ZrNr
        {
            get { return this.basisBuchung.ZeitraumNummer; }
            internal set { this.basisBuchung.ZeitraumNummer = value; }
        }
        public int ZeitraumESt
        {
            get { return this.basisBuchung.ZeitraumEst; }
            internal set { this.basisBuchung.ZeitraumEst = value; }
        }
        public decimal EStAnteilProzent
        {
            // Taken from the booking's asset, and 0 when the booking has none.
            get { if (this.basisBuchung.Wirtschaftsgut != null) return this.basisBuchung.Wirtschaftsgut.EstAnteil; return 0; }
        }
        public decimal EStAnteilValue
        {
            // Uses the row's asset instead: current depreciation times its share, e.g. 1000 * (30
            // / 100) = 300.
            get { if (this.wirtschaftsgut != null) return this.AfaLfd * (this.wirtschaftsgut.EstAnteil / 100); return 0; }
        }
        public int ErfNr
        {
            get
            {
                // A linked balance-sheet booking that isn't deleted takes precedence and its
                // number is cast to int; otherwise the stored entry number is used.
                if (this.basisBuchung != null &&
                    this.basisBuchung.BilanzBuchung != null &&
                    !this.basisBuchung.BilanzBuchung.Geloescht)
                {
                    return (int)this.basisBuchung.BilanzBuchung.Nummer;
                }
                return this.basisBuchung.Erfassungsnummer;
            }
            // Writes only the entry number, which the getter ignores while a balance-sheet booking
            // that isn't deleted is linked.
            internal set { this.basisBuchung.Erfassungsnummer = value; }
        }
        public string ErfNrDisplay
        {
            get
            {
                // Same precedence as ErfNr, but a booking with a main booking shows main and own
                // number, such as "12 / 15".
                if (this.basisBuchung.BilanzBuchung != null && !this.basisBuchung.BilanzBuchung.Geloescht)
                {
                    if (this.basisBuchung.BilanzBuchung.HauptBuchung != null)
                    {
                        return $"{this.basisBuchung.BilanzBuchung.HauptBuchung.Nummer} / {this.basisBuchung.BilanzBuchung.Nummer}";
                    }
                    return this.basisBuchung.BilanzBuchung.Nummer.ToString();
                }
                return this.basisBuchung.Erfassungsnummer.ToString();
            }
        }
        public Buchungsarten Buchungsherkunft
        {
            get { return this.basisBuchung.Buchungsherkunft; }
            internal set { this.basisBuchung.Buchungsherkunft = value; }
        }
        public decimal AenderungBpAHK
        {
            get { return this.basisBuchung.AendBetriebsprueferAHK; }
            internal set { this.basisBuchung.AendBetriebsprueferAHK = value; }
        }
        public int AenderungBpRN
        {
            get { return this.basisBuchung.AendBetriebsprueferRN; }
            internal set { this.basisBuchung.AendBetriebsprueferRN = value; }
        }

        private AfaWirtschaftsgut wirtschaftsgut;
        public AfaWirtschaftsgut Wirtschaftsgut
        {
            get { return this.wirtschaftsgut; }
            // Repeats the past-year check from the constructor against the new asset.
            internal set
            {
                this.wirtschaftsgut = value;
                // Reset first, so an asset acquired in the booking year clears a flag left by the
                // previous asset.
                this.wgInVergangenheit = false;

                if (this.basisBuchung.AfaBuchungsart == AfaWgBuchungsart.Anschaffung ||
                    this.basisBuchung.AfaBuchungsart == AfaWgBuchungsart.Altbestand ||
                    this.basisBuchung.AfaBuchungsart == AfaWgBuchungsart.Abgang)
                {
                    if (this.wirtschaftsgut.Anschaffungsdatum.Year < this.basisBuchung.Buchungsdatum.Year)
                    {
                        this.wgInVergangenheit = true;
                    }
                }
            }
        }
        public decimal Iab
        {
            get { return this.basisBuchung.IAB; }
            internal set { this.basisBuchung.IAB = value; }
        }
        public decimal SonderAfaAbwBmg
        {
            get { return this.basisBuchung.SonderAfaBMG; }
            internal set { this.basisBuchung.SonderAfaBMG = value; }
        }
        public decimal SonderAfaGesamt
        {
            get { return this.basisBuchung.SonderafaGesamt; }
            internal set { this.basisBuchung.SonderafaGesamt = value; }
        }
        public decimal SonderAfaGebucht
        {
            get { return this.basisBuchung.SonderafaGebucht; }
            internal set { this.basisBuchung.SonderafaGebucht = value; }
        }
        public decimal SonderAfaRest
        {
            get { return this.basisBuchung.SonderafaRest; }
            internal set { this.basisBuchung.SonderafaRest = value; }
        }
        public DateTime? SonderAfaStichtag
        {
            get
            {
                // The booking stores DateTime.MinValue when there is no date, and this getter
                // turns it into null.
                if (this.basisBuchung.SonderafaStichtag != DateTime.MinValue)
                { return this.basisBuchung.SonderafaStichtag; }
                return null;
            }
            internal set
            {
                // A null value is ignored, so this setter can't clear an existing date.
                if (value.HasValue)
                { this.basisBuchung.SonderafaStichtag = value.Value; }
            }
        }
        public int MonateRestnutzung
        {
            get { return this.basisBuchung.MonateRestnutzung; }
            internal set { this.basisBuchung.MonateRestnutzung = value; }
        }
        public int MonateRestnutzungBeginnWj
        {
            get { return this.monateRestnutzungBeginnWj; }
            internal set { this.monateRestnutzungBeginnWj = value; }
        }
        public AfaWgBuchungsart AfaBuchungsart
        {
            get { return this.basisBuchung.AfaBuchungsart; }
            internal set { this.basisBuchung.AfaBuchungsart = value; }
        }
        public int AnzahlKorrkturen
        {
            get { return this.basisBuchung.AnzahlKorrektur; }
            internal set { this.basisBuchung.AnzahlKorrektur = value; }
        }
        public ArtenAfa ArtAbschreibung
        {
            get { return this.basisBuchung.Abschreibungsart; }
            internal set { this.basisBuchung.Abschreibungsart = value; }
        }
        public string Buchungstext
        {
            get { return this.basisBuchung.Buchungstext; }
            internal set { this.basisBuchung.Buchungstext = value; }
        }


        public bool TeilwertAktMonat
        {
            get { return this.basisBuchung.TeilwertAktMonat; }
            internal set { this.basisBuchung.TeilwertAktMonat = value; }
        }
        public decimal AusserPlanAfA
        {
            get { return this.basisBuchung.AusserPlanAfA; }
            internal set { this.basisBuchung.AusserPlanAfA = value; }
        }
        public decimal AfaGebucht
        {
            get { return this.basisBuchung.AfaGebucht; }
            internal set { this.basisBuchung.AfaGebucht = value; }
        }
        public decimal AufwandErtrag
        {
            get { return this.basisBuchung.AufwandErtrag; }
            internal set { this.basisBuchung.AufwandErtrag = value; }
        }
        public string GrundAhkAbzug
        {
            // With no deduction reason, an Einlage booking shows the converter's text for that
            // booking kind and every other booking shows an empty string; otherwise the reason's
            // descriptive text is returned.
            get { if (this.basisBuchung.GrundAhkAbzug == AfaGrundAhkAbzug.Kein) { if (this.basisBuchung.AfaBuchungsart == AfaWgBuchungsart.Einlage) { return converter.ConvertToString(AfaWgBuchungsart.Einlage); } return string.Empty; } return converter.ConvertToString(this.basisBuchung.GrundAhkAbzug); }
        }

        /// <summary>
        /// This value and the months and user names below are held only in the row and never
        /// written to the booking.
        /// </summary>
        private decimal bemessungsgrundlage;
        public decimal Bemessungsgrundlage
        {
            get { return this.bemessungsgrundlage; }
            set { this.bemessungsgrundlage = value; }
        }

        private int abzuschreibendeMonate;
        public int AbzuschreibendeMonate
        {
            get { return this.abzuschreibendeMonate; }
            set { this.abzuschreibendeMonate = value; }
        }

        private string erstelltVonSbname;
        public string ErstelltVonSbname
        {
            get { return this.erstelltVonSbname; }
            set { this.erstelltVonSbname = value; }
        }

        private string geaendertVonSbName;
        public string GeaendertVonSbName
        {
            get { return this.geaendertVonSbName; }
            set { this.geaendertVonSbName = value; }
        }

        public bool Geloescht
        {
            get { return this.basisBuchung.Geloescht; }
        }
        public DateTime GeaendertAm
        {
            get { return this.basisBuchung.GeaendertAm; }
        }
        public DateTime ErstelltAm
        {
            get { return this.basisBuchung.ErstelltAm; }
        }

        decimal TageRnd
        {
            // Remaining useful-life days at the booking date, taken from the asset's tax-balance
            // figures.
            get { return this.wirtschaftsgut.GetTageRndAtDateSb(this.Buchungsdatum, false); }
        }

        /// <summary>
        /// Share of this year's depreciation on the booking's addition, set by the constructor's
        /// calculation or through the setter.
        /// </summary>
        private decimal davonLfdAfaZugang;
        public decimal DavonLfdAfaZugang
        {
            get { return this.davonLfdAfaZugang; }
            set { this.davonLfdAfaZugang = value; }
        }
        public decimal AfaKumUmbuchung
        {
            get { return this.basisBuchung.AfaKumUmbuchung; }
        }
        public decimal Gesamtleistung
        {
            get { return this.basisBuchung.Gesamtleistung; }
            set { this.basisBuchung.Gesamtleistung = value; }
        }
        public decimal Jahresleistung
        {
            get { return this.basisBuchung.Jahresleistung; }
            set { this.basisBuchung.Jahresleistung = value; }
        }
        public decimal Restleistung
        {
            get { return this.basisBuchung.Restleistung; }
            set { this.basisBuchung.Restleistung = value; }
        }
        public decimal SonderAfaLaufend
        {
            get { return this.basisBuchung.SAfaLfd; }
            set { this.basisBuchung.SAfaLfd = value; }
        }
        public decimal SonderAfaKum
        {
            get { return this.basisBuchung.SAfaKum; }
            set { this.basisBuchung.SAfaKum = value; }
        }

        #region Display Properties

        /// <summary>
        /// Shows 0 for acquisition, manual adjustment, legacy, disposal and addition bookings of an
        /// asset acquired in the booking year; in every other case, the booking's cumulative
        /// depreciation.
        /// </summary>
        public decimal AfaKumuliertDisplay
        {
            get
            {
                if (this.AfaBuchungsart == AfaWgBuchungsart.Anschaffung ||
                    this.AfaBuchungsart == AfaWgBuchungsart.ManuelleAnpassung ||
                    this.AfaBuchungsart == AfaWgBuchungsart.Altbestand ||
                    this.AfaBuchungsart == AfaWgBuchungsart.Abgang ||
                    this.AfaBuchungsart == AfaWgBuchungsart.Zugang)
                {
                    if (!this.wgInVergangenheit)
                    { return 0; }
                }
                return this.basisBuchung.AfaKum;
            }
        }

        /// <summary>
        /// Zeroes the same kinds except additions, and only when a depreciation method is set; an
        /// asset with method Keine shows its end-of-year book value even in its acquisition year.
        /// </summary>
        public decimal RestbuchwertEndeWjDisplay
        {
            get
            {
                if (this.AfaBuchungsart == AfaWgBuchungsart.Anschaffung ||
                    this.AfaBuchungsart == AfaWgBuchungsart.ManuelleAnpassung ||
                    this.AfaBuchungsart == AfaWgBuchungsart.Altbestand ||
                    this.AfaBuchungsart == AfaWgBuchungsart.Abgang)
                {
                    if (!this.wgInVergangenheit && this.ArtAbschreibung != ArtenAfa.Keine)
                    { return 0; }
                }
                return this.basisBuchung.RestbuchwertEndeW;
            }
        }

        /// <summary>
        /// Marked obsolete as an error, so any code that references it fails to compile.
        /// </summary>
        [Obsolete("Falsch", true)]
        public decimal RestBuchwertBeginnWjDisplay
        {
            get
            {
                if (this.AfaBuchungsart == AfaWgBuchungsart.Anschaffung ||
                    this.AfaBuchungsart == AfaWgBuchungsart.Nachaktivierung ||
                    this.AfaBuchungsart == AfaWgBuchungsart.Altbestand ||
                    this.AfaBuchungsart == AfaWgBuchungsart.Abgang)
                {
                    // For assets carried over from a prior program, a GWG shows its AHK and any
                    // other asset adds the current depreciation back to the start-of-year value.
                    if (this.Wirtschaftsgut.AusVorprogramm)
                    {
                        if (this.Wirtschaftsgut.AfaArt.IsGWG)
                        {
                            return this.basisBuchung.AHK;
                        }
                        return this.basisBuchung.RestbuchwertBeginnWj + this.basisBuchung.AfaLaufend;
                    }
                    if (this.Wirtschaftsgut.AfaArt.IsGWG &&
                        this.AfaBuchungsart != AfaWgBuchungsart.Anschaffung &&
                        this.AfaBuchungsart != AfaWgBuchungsart.Altbestand)
                    {
                        return this.basisBuchung.AHK;
                    }

                    return this.basisBuchung.RestbuchwertBeginnWj;
                }
                return this.basisBuchung.RestbuchwertBeginnWj;
            }
        }

        public decimal AfaLfdDisplay
        {
            get
            {
                // Current depreciation is hidden for these kinds in the acquisition year, as with
                // the cumulative figure.
                if (this.AfaBuchungsart == AfaWgBuchungsart.Anschaffung ||
                    this.AfaBuchungsart == AfaWgBuchungsart.ManuelleAnpassung ||
                    this.AfaBuchungsart == AfaWgBuchungsart.Altbestand ||
                    this.AfaBuchungsart == AfaWgBuchungsart.Abgang)
                {
                    if (!this.wgInVergangenheit)
                    { return 0; }
                }
                return this.basisBuchung.AfaLaufend;
            }
        }

        public decimal ZugangWjDisplay
        {
            get
            {
                // Works the other way round from the other display properties: the addition shows
                // in the acquisition year and is 0 when the asset was acquired earlier.
                if (this.AfaBuchungsart == AfaWgBuchungsart.Anschaffung ||
                    this.AfaBuchungsart == AfaWgBuchungsart.ManuelleAnpassung ||
                    this.AfaBuchungsart == AfaWgBuchungsart.Zugang ||
                    this.AfaBuchungsart == AfaWgBuchungsart.Altbestand ||
                    this.AfaBuchungsart == AfaWgBuchungsart.UmwandlungInBetriebsvermoegen ||
                    this.AfaBuchungsart == AfaWgBuchungsart.Abgang)
                {
                    // Carried-over assets compare the years directly instead of using the flag,
                    // and show 0 when acquisition and booking fall in the same year.
                    if (Wirtschaftsgut != null && this.Wirtschaftsgut.AusVorprogramm)
                    {
                        if (this.Wirtschaftsgut.Anschaffungsdatum.Year == this.basisBuchung.Buchungsdatum.Year)
                        { return 0; }
                        else
                        { return this.basisBuchung.Zugang; }
                    }
                    if (wgInVergangenheit)
                    { return 0; }
                    else
                    { return this.basisBuchung.Zugang; }
                }
                // A transfer of hidden reserves shows its addition only when the asset is mid-year
                // legacy stock in the tax balance; any other kind shows 0.
                if (this.AfaBuchungsart == AfaWgBuchungsart.WertUebernahmeStilleReserven && this.wirtschaftsgut.IsUnterjaehrigerAltbestandSb)
                { return this.basisBuchung.Zugang; }
                return 0;
            }
            // Writes the same booking field as ZugangWj.
            internal set { this.basisBuchung.Zugang = value; }
        }
        #endregion

        #region LeasingInteraktion
        public WirtschaftsgutChanges WirtschaftsgutChange
        {
            get { return this.basisBuchung.WirtschaftsgutChange; }
        }

        public long WirtschaftsgutChangeId
        {
            get { return this.basisBuchung.WirtschaftsgutChangeId; }
        }

        public string WirtschaftsgutChangeString
        {
            get
            {
                // Reading this property refreshes the booking's linked change from the asset when
                // both ids are positive, so the getter modifies the booking.
                if (this.wirtschaftsgut != null && this.wirtschaftsgut.Id > 0 && this.basisBuchung.WirtschaftsgutChangeId > 0)
                {
                    this.basisBuchung.WirtschaftsgutChange = (WirtschaftsgutChanges)this.wirtschaftsgut.GetChangePerId(this.basisBuchung.WirtschaftsgutChangeId);
                }

                if (this.basisBuchung.WirtschaftsgutChange == null)
                { return string.Empty; }

                string sReturn = string.Empty;

                // Starts with the change's effective date in the current culture's short format,
                // then appends a tag for each flag that is set, e.g. the date followed by " RND
                // AfA-Art" when both the RndSb and AfaArt flags are present.
                sReturn += this.basisBuchung.WirtschaftsgutChange.GeaendertAb.ToShortDateString();

                if ((this.basisBuchung.WirtschaftsgutChange.ChangedTyp & AfaWgChangedTyp.RndSb) == AfaWgChangedTyp.RndSb)
                { sReturn += " RND"; }

                if ((this.basisBuchung.WirtschaftsgutChange.ChangedTyp & AfaWgChangedTyp.AfaArt) == AfaWgChangedTyp.AfaArt)
                { sReturn += " AfA-Art"; }

                return sReturn;
            }
        }
        #endregion
        #endregion
    }
}
