/*
 * Builds a read-only inventory-card view of one asset for one balance view (commercial or tax) and
 * for the accounting period that contains a given key date. Both constructors validate their
 * inputs and resolve that period and the one before it. They then fetch condensed bookings once:
 * for the whole period, its first month, its last month and the previous period. The properties
 * read either from the asset or from these cached bookings, choosing the commercial or tax fields
 * by the view. The two list methods compute fresh data on every call: yearly asset-grid rows from
 * condensed bookings, and journal rows from the depreciation calculator's lines.
 */
using Vallalia.ComponentModel;
using Vallalia.Rechnungswesen;

using System;
using System.Collections.Generic;
using System.Windows.Forms;

namespace Vallalia.Anlag.Lib
{
    [Serializable]
    public class AfaInventarkarte
    {
        /// <summary>
        /// Set only in the constructors, and mand, pos and wg are never null afterwards. konto is
        /// null when the card is built with an income-tax area instead of an account, and
        /// estBereich is null in the opposite case.
        /// </summary>
        private AfaMandant mand;
        private AfaWgPosition pos;
        private AfaWgKonto konto;
        private AfaWirtschaftsgut wg;

        /// <summary>
        /// Condensed bookings cached by the constructor: the whole current period, its first month,
        /// its last month and the whole previous period. Any of them can be null when the asset has
        /// no booking in that range, and each reader below checks for that before using it.
        /// </summary>
        private AfaBerichtsBuchung berichtsBuchung;
        private AfaBerichtsBuchung berichtsBuchungBeginnWJ;
        private AfaBerichtsBuchung berichtsBuchungEndeWj;
        private AfaBerichtsBuchung berichtsBuchungPrevWjEnde;

        /// <summary>
        /// Picks which set of asset fields the properties read. A value that is neither the
        /// commercial nor the tax view makes most of them fall back to zero, null, 0 or an empty
        /// string.
        /// </summary>
        private BetrachtungBilanz betrachtung;
        /// <summary>
        /// The period containing the key date, or the client's current period when no period covers
        /// that date. prevZeitraum is null-checked because an earlier period may not exist.
        /// </summary>
        private AfaZeitraum zeitraum;
        private AfaZeitraum prevZeitraum;

        /// <summary>
        /// Turns the AfaErstesJahr value into the display text returned by ErstesjahrBezeichnung.
        /// </summary>
        private DescriptiveEnumConverter converterErstesJahr;

        private AfaWgEstBereich estBereich;

        /// <summary>
        /// Card keyed by a ledger account. Throws ArgumentNullException for a null client,
        /// position, account or asset, while betrachtung and stichtag are taken as given.
        /// </summary>
        public AfaInventarkarte(AfaMandant mandant, AfaWgPosition position, AfaWgKonto konto, AfaWirtschaftsgut wirtschaftsgut, BetrachtungBilanz betrachtung, DateTime stichtag)
        {
            if (mandant == null)
            {
                throw new ArgumentNullException("mandant");
            }
            if (position == null)
            {
                throw new ArgumentNullException("position");
            }
            if (konto == null)
            {
                throw new ArgumentNullException("konto");
            }
            if (wirtschaftsgut == null)
            {
                throw new ArgumentNullException("wirtschaftsgut");
            }

            mand = mandant;
            pos = position;
            this.konto = konto;
            wg = wirtschaftsgut;
            this.betrachtung = betrachtung;

            // A key date outside every known period falls back to the current period instead of
            // failing, so the fetches below always have a period to work with.
            this.zeitraum = mand.ZeitraumCollection.GetZeitraumByDate(stichtag);
            if (this.zeitraum == null)
            {
                this.zeitraum = mand.AktuellerAfaZeitraum;
            }

            this.prevZeitraum = mand.ZeitraumCollection.GetPreviousZeitraum(this.zeitraum);

            berichtsBuchung = wg.GetVerdichteteBuchung(zeitraum.Beginn, zeitraum.Ende, betrachtung);
            
            // First-month booking, running from the period start to the last day of that month.
            // DaysInMonth makes the range end on day 28, 29, 30 or 31 as the month requires.
            berichtsBuchungBeginnWJ = wg.GetVerdichteteBuchung(zeitraum.Beginn, new DateTime(zeitraum.Beginn.Year, zeitraum.Beginn.Month, DateTime.DaysInMonth(zeitraum.Beginn.Year, zeitraum.Beginn.Month)), betrachtung);

            // When the period start has no first-month booking but depreciation begins later
            // inside the period, the month in which depreciation begins is used instead. An asset
            // acquired mid-period therefore still gets a first-month booking.
            if (berichtsBuchungBeginnWJ == null && wg.BeginnAbschreibung > zeitraum.Beginn && wg.BeginnAbschreibung <= zeitraum.Ende)
            {
                berichtsBuchungBeginnWJ = wg.GetVerdichteteBuchung(wg.BeginnAbschreibung, new DateTime(wg.BeginnAbschreibung.Year, wg.BeginnAbschreibung.Month, DateTime.DaysInMonth(wg.BeginnAbschreibung.Year, wg.BeginnAbschreibung.Month)), betrachtung);
            }

            // Without an earlier period the previous-period booking stays null, and
            // MonateRestnutzungBegWj then falls back to 0 outside the acquisition period.
            if (prevZeitraum != null)
            {
                berichtsBuchungPrevWjEnde = wg.GetVerdichteteBuchung(prevZeitraum.Beginn, prevZeitraum.Ende, betrachtung);
            }
            
            // Last-month booking, running from the first day of the period's final month to the
            // period end.
            berichtsBuchungEndeWj = wg.GetVerdichteteBuchung(new DateTime(zeitraum.Ende.Year, zeitraum.Ende.Month, 1), zeitraum.Ende, betrachtung);

            
            // The converter is created in both constructors, so ErstesjahrBezeichnung always finds
            // it.
            converterErstesJahr = new DescriptiveEnumConverter(typeof(AfaErstesJahr));
        }


        /// <summary>
        /// Same setup as the account-based constructor, but keyed by an income-tax area. konto
        /// stays null here, so KontoNummer returns 0 for such a card.
        /// </summary>
        public AfaInventarkarte(AfaMandant mandant, AfaWgPosition position, AfaWgEstBereich bereich, AfaWirtschaftsgut wirtschaftsgut, BetrachtungBilanz betrachtung, DateTime stichtag)
        {
            if (mandant == null)
            {
                throw new ArgumentNullException("mandant");
            }
            if (position == null)
            {
                throw new ArgumentNullException("position");
            }
            if (bereich == null)
            {
                throw new ArgumentNullException("bereich");
            }
            if (wirtschaftsgut == null)
            {
                throw new ArgumentNullException("wirtschaftsgut");
            }

            mand = mandant;
            pos = position;
            estBereich = bereich;
            wg = wirtschaftsgut;
            this.betrachtung = betrachtung;

            this.zeitraum = mand.ZeitraumCollection.GetZeitraumByDate(stichtag);
            if (this.zeitraum == null)
            {
                this.zeitraum = mand.AktuellerAfaZeitraum;
            }

            this.prevZeitraum = mand.ZeitraumCollection.GetPreviousZeitraum(this.zeitraum);

            berichtsBuchung = wg.GetVerdichteteBuchung(zeitraum.Beginn, zeitraum.Ende, betrachtung);

            berichtsBuchungBeginnWJ = wg.GetVerdichteteBuchung(zeitraum.Beginn, new DateTime(zeitraum.Beginn.Year, zeitraum.Beginn.Month, DateTime.DaysInMonth(zeitraum.Beginn.Year, zeitraum.Beginn.Month)), betrachtung);

            if (berichtsBuchungBeginnWJ == null && wg.BeginnAbschreibung > zeitraum.Beginn && wg.BeginnAbschreibung <= zeitraum.Ende)
            {
                berichtsBuchungBeginnWJ = wg.GetVerdichteteBuchung(wg.BeginnAbschreibung, new DateTime(wg.BeginnAbschreibung.Year, wg.BeginnAbschreibung.Month, DateTime.DaysInMonth(wg.BeginnAbschreibung.Year, wg.BeginnAbschreibung.Month)), betrachtung);
            }

            if (prevZeitraum != null)
            {
                berichtsBuchungPrevWjEnde = wg.GetVerdichteteBuchung(prevZeitraum.Beginn, prevZeitraum.Ende, betrachtung);
            }

            berichtsBuchungEndeWj = wg.GetVerdichteteBuchung(new DateTime(zeitraum.Ende.Year, zeitraum.Ende.Month, 1), zeitraum.Ende, betrachtung);


            converterErstesJahr = new DescriptiveEnumConverter(typeof(AfaErstesJahr));
        }

        public AfaWgPosition Position { get { return pos; } }
        public AfaWgKonto Konto { get { return konto; } }
        public AfaWirtschaftsgut Wirtschaftsgut { get { return wg; } }

        public long WirtschaftsgutNummer { get { return wg.Nummer; } }
        public string Bezeichnung { get { return wg.Bezeichnung; } }
        /// <summary>
        /// Returns 0 instead of failing when the card was built without an account.
        /// </summary>
        public long KontoNummer { get { return konto != null ? konto.Kontonummer : 0; } }
        public AfaWgEstBereich EstBereich { get {return estBereich != null ? estBereich : null; } }
        public decimal BeruflicheNutzung { get { return wg.EstAnteil; } }
        public string KontoBezeichnung { get { return konto.Bezeichnung; } }
        public DateTime Anschaffungsdatum { get { return wg.Anschaffungsdatum; } }

        /// <summary>
        /// A Methode1 pool parent takes the acquisition-year amount from the whole-period booking.
        /// Every other asset reads AHK from the acquisition booking of the chosen view. A missing
        /// booking, or a view that is neither commercial nor tax, yields zero.
        /// </summary>
        public decimal AHK
        {
            get
            {
                if (wg.IsParent && wg.GwgBerechnungsMethode == GwgPoolBerechnungsMethode.Methode1)
                {
                    if (berichtsBuchung != null)
                    {
                        return berichtsBuchung.AhkImAnschaffungsjahr;
                    }
                }
                else
                {
                    if (betrachtung == BetrachtungBilanz.Steuerbilanz && wg.AnschaffungsbuchungSb != null)
                    {
                        return wg.AnschaffungsbuchungSb.AHK;
                    }
                    else if (betrachtung == BetrachtungBilanz.Handelsbilanz && wg.AnschaffungsbuchungHb != null)
                    {
                        return wg.AnschaffungsbuchungHb.AHK;
                    }
                }
                return Decimal.Zero;
            }
        }

        public DateTime BeginnWirtschaftsjahr { get { return zeitraum.Beginn; } }
        public DateTime EndeWirtschaftsjahr { get { return zeitraum.Ende; } }

        /// <summary>
        /// Both fall back to zero when the first-month or last-month booking is missing.
        /// </summary>
        public decimal AhkBetragBeginnWj { get { return berichtsBuchungBeginnWJ != null ? berichtsBuchungBeginnWJ.AHK : Decimal.Zero; } }
        public decimal AhkBetragEndeWj { get { return berichtsBuchungEndeWj != null ? berichtsBuchungEndeWj.AHK : Decimal.Zero; } }

        
        
        /// <summary>
        /// The commercial view reads the HGB first-year rule and the tax view the general one. Any
        /// other view returns the enum value 0, cast directly.
        /// </summary>
        public AfaErstesJahr Erstesjahr
        {
            get
            {
                if (betrachtung == BetrachtungBilanz.Handelsbilanz)
                {
                    return wg.ErstesJahrHGB;
                }
                else if (betrachtung == BetrachtungBilanz.Steuerbilanz)
                {
                    return wg.ErstesJahr;
                }
                else
                {
                    return (AfaErstesJahr)0;
                }
            }
        }

        public string ErstesjahrBezeichnung { get { return (converterErstesJahr != null) ? converterErstesJahr.ConvertToString(Erstesjahr) : String.Empty; } }
        
        /// <summary>
        /// Both are zero when the asset has no booking in the current period.
        /// </summary>
        public decimal BuchwertAktuell { get { return berichtsBuchung != null ? berichtsBuchung.BuchwertAktuell : Decimal.Zero; } }

        public int MonateRestnutzung { get { return berichtsBuchung != null ? berichtsBuchung.MonateRestnutzung : 0; } }

        /// <summary>
        /// Remaining useful life in months at the start of the period, and always 0 for a temporary
        /// asset. In the acquisition period it comes from the first-month booking or from the
        /// view's acquisition booking. In every other period, and whenever those sources are
        /// missing, it is the remaining months of the previous period's booking, or 0 when there is
        /// none.
        /// </summary>
        public int MonateRestnutzungBegWj
        {
            get
            {
                if (wg.IsTemporaeresWg)
                {
                    return 0;
                }
                // The acquisition period is recognised by equal start and end dates, not by
                // comparing objects.
                if (zeitraum.Beginn == wg.Anschaffungszeitraum.Beginn && zeitraum.Ende == wg.Anschaffungszeitraum.Ende)
                {
                    // Both operands check the first-month booking for null. With a WgImWj booking
                    // and no first-month booking, the acquisition booking is used instead.
                    if ((wg.CheckHasBuchung(zeitraum.Beginn, zeitraum.Ende, AfaWgBuchungsart.WgImWj) && berichtsBuchungBeginnWJ != null) || (wg.IsParent && wg.GwgBerechnungsMethode == GwgPoolBerechnungsMethode.Methode1 && berichtsBuchungBeginnWJ != null))
                    {
                        return berichtsBuchungBeginnWJ.MonateRestnutzung;
                    }
                    else if (betrachtung == BetrachtungBilanz.Steuerbilanz && wg.AnschaffungsbuchungSb != null)
                    {
                        return wg.AnschaffungsbuchungSb.MonateRestnutzung;
                    }
                    else if (betrachtung == BetrachtungBilanz.Handelsbilanz && wg.AnschaffungsbuchungHb != null)
                    {
                        return wg.AnschaffungsbuchungHb.MonateRestnutzung;
                    }
                }

                if (berichtsBuchungPrevWjEnde != null)
                {
                    return berichtsBuchungPrevWjEnde.MonateRestnutzung;
                }
                return 0;
            }
        }
        
        public DateTime BeginnAbschreibung { get { return wg.BeginnAbschreibung; } }
        
        /// <summary>
        /// AfaMonate, ProzentSatz and AfaArtZusatzBemerkung follow the same pattern: HGB fields for
        /// the commercial view, the general fields for the tax view, and 0, zero or an empty string
        /// for any other view.
        /// </summary>
        public int AfaMonate 
        { 
            get 
            {
                if (betrachtung == BetrachtungBilanz.Handelsbilanz)
                {
                    return wg.AfaMonateHGB;
                }
                else if (betrachtung == BetrachtungBilanz.Steuerbilanz)
                {
                    return wg.AfaMonate;
                }
                return 0;
            } 
        }
        
        public decimal ProzentSatz 
        { 
            get 
            {
                if (betrachtung == BetrachtungBilanz.Handelsbilanz)
                {
                    return wg.AfaArtSatzHb;
                }
                else if (betrachtung == BetrachtungBilanz.Steuerbilanz)
                {
                    return wg.AfaArtSatzSb;
                }
                return Decimal.Zero;
            } 
        }
        
        /// <summary>
        /// Null when the chosen view has no current depreciation type set, or when the view is
        /// neither commercial nor tax.
        /// </summary>
        public AfaArt AfaArt 
        {
            get
            {
                if (betrachtung == BetrachtungBilanz.Handelsbilanz && wg.AktuelleAfaArtHb != null)
                {
                    return wg.AktuelleAfaArtHb;
                }
                else if (betrachtung == BetrachtungBilanz.Steuerbilanz && wg.AktuelleAfaArtSb != null)
                {
                    return wg.AktuelleAfaArtSb;
                }
                else
                {
                    return null;
                }
            }
        }

        /// <summary>
        /// Special depreciation is reported only in the tax view. Every other view returns null,
        /// and that also turns the SAfa amounts below to zero.
        /// </summary>
        public AfaArt SAfaArt
        {
            get
            {
                if (betrachtung == BetrachtungBilanz.Steuerbilanz && wg.AktuelleAfaArtSonder != null)
                {
                    return wg.AktuelleAfaArtSonder;
                }
                return null;
            }
        }

        /// <summary>
        /// The special-depreciation figures need both a special type and a whole-period booking.
        /// Otherwise they are zero, and SAfaEnde returns DateTime.MinValue.
        /// </summary>
        public decimal SAfaVolumen { get { return (SAfaArt != null && berichtsBuchung != null) ? berichtsBuchung.SonderafaGesamt : Decimal.Zero; } }
        public decimal SAfaVerbraucht { get { return (SAfaArt != null && berichtsBuchung != null) ? berichtsBuchung.SonderafaGebucht : Decimal.Zero; } }
        public decimal SAfaRest { get { return (SAfaArt != null && berichtsBuchung != null) ? berichtsBuchung.SonderafaRest : Decimal.Zero; } }
        public DateTime SAfaEnde { get { return (SAfaArt != null && berichtsBuchung != null) ? berichtsBuchung.SonderafaStichtag : DateTime.MinValue; } }
        public decimal Bemessungsgrundlage { get { return berichtsBuchung != null ? berichtsBuchung.Bemessungsgrundlage : Decimal.Zero; } }
        public string Geraetenummer { get { return wg.Seriennummer; } }
        public string Bemerkung { get { return wg.WgBemerkung; } }

        public string AfaArtZusatzBemerkung 
        { 
            get 
            {
                if (betrachtung == BetrachtungBilanz.Handelsbilanz)
                {
                    return wg.AfaArtZusatzBezeichnungHb;
                }
                else if (betrachtung == BetrachtungBilanz.Steuerbilanz)
                {
                    return wg.AfaArtZusatzBezeichnungSb;
                }
                return String.Empty;
            } 
        }

        /// <summary>
        /// Read whatever the view is, unlike SAfaArt.
        /// </summary>
        public string SAfaArtZusatzBemerkung { get { return wg.AfaArtZusatzBezeichnungSonder; } }


        /// <summary>
        /// Builds one asset-grid row per year from the acquisition period onward, using each year's
        /// condensed booking. The number of years is capped at the span up to the last planned
        /// depreciation, stretched to the current period's end when the plan finishes earlier. The
        /// loop also stops as soon as the asset no longer exists in the checked range. A year with
        /// no booking produces no row.
        /// </summary>
        public AnlagegengitterZeileCollection GetAnlagegitterzeilen()
        {
            AnlagegengitterZeileCollection list = new AnlagegengitterZeileCollection();
            AfaBerichtsBuchung vb = null;
            AfaZeitraum vz = null;
            AnlagengitterZeile zeile = null;

            // An asset without an acquisition period has no years to list, so an empty collection
            // is returned.
            if (wg.Anschaffungszeitraum == null)
            {
                return new AnlagegengitterZeileCollection();
            }

            // The walk starts at the acquisition period's bounds.
            DateTime stichtag = wg.Anschaffungszeitraum.Ende, beginn = wg.Anschaffungszeitraum.Beginn;

            // i counts years extrapolated past the last known period, z is the year cap and n the
            // number of years visited so far.
            int i = 1;
            int z = 0;
            int n = 1;
            DateTime stichtagNull = DateTime.MinValue;
            decimal minimalspesenImAbschreibungsjahr = 0;
            DateTime datumLetzterPlan = DateTime.MinValue, datumAnschaffung = DateTime.MinValue;
            // For the chosen view, find three things: the date of the last planned depreciation
            // from the calculator's schedule (the pool-parent variant for Methode1 pools), the
            // value minimalspesenImAbschreibungsjahr (1 when the Erinnerungswert is man1Eur, else
            // 0), and the date from which years are counted.
            if (betrachtung == BetrachtungBilanz.Handelsbilanz)
            {
                if (wg.IsParent && wg.GwgBerechnungsMethode == GwgPoolBerechnungsMethode.Methode1)
                {
                    datumLetzterPlan = wg.DatumLetzteGeplanteAbschreibungHb(AfaCalculator.GetAfaParentWgHB(mand, wg, true, false, false, false));
                }
                else
                {
                    datumLetzterPlan = wg.DatumLetzteGeplanteAbschreibungHb(AfaCalculator.GetAfaHandelsbilanz(mand, wg, true, false));
                }
                minimalspesenImAbschreibungsjahr = ((wg.ErinnerungswertHGB == AfaErinnerungswert.man1Eur) ? 1 : 0);

                if (wg.AnschaffungsbuchungHb.AfaBuchungsart == AfaWgBuchungsart.AHKUmbuchung || wg.AnschaffungsbuchungHb.AfaBuchungsart == AfaWgBuchungsart.AHKGeringwertig)
                {
                    datumAnschaffung = wg.AnschaffungsbuchungHb.Buchungsdatum;
                }
                else
                {
                    datumAnschaffung = wg.BeginnAbschreibung;
                }
            }
            else
            {
                // Every view other than the commercial one takes this branch and uses the tax
                // schedule and the tax acquisition booking, not only the tax view.
                if (wg.IsParent && wg.GwgBerechnungsMethode == GwgPoolBerechnungsMethode.Methode1)
                {
                    datumLetzterPlan = wg.DatumLetzteGeplanteAbschreibungSb(AfaCalculator.GetAfaParentWgEstG(mand, wg, true, false, false, false));
                }
                else
                {
                    datumLetzterPlan = wg.DatumLetzteGeplanteAbschreibungSb(AfaCalculator.GetAfaEstG(mand, wg, true, false));
                }
                minimalspesenImAbschreibungsjahr = ((wg.Erinnerungswert == AfaErinnerungswert.man1Eur) ? 1 : 0);

                if (wg.AnschaffungsbuchungSb.AfaBuchungsart == AfaWgBuchungsart.AHKUmbuchung || wg.AnschaffungsbuchungSb.AfaBuchungsart == AfaWgBuchungsart.AHKGeringwertig)
                {
                    datumAnschaffung = wg.AnschaffungsbuchungSb.Buchungsdatum;
                }
                else
                {
                    datumAnschaffung = wg.BeginnAbschreibung;
                }
            }

            // Inclusive count of calendar years. Acquisition counted from year A with the last
            // planned depreciation in A+4 gives z = 5.
            z = datumLetzterPlan.Year - datumAnschaffung.Year + 1;

            // When the plan ends before the current period does, the years up to that period's end
            // are added. Continuing the example, a current period ending in A+6 adds 2, so z
            // becomes 7.
            if (datumLetzterPlan < mand.AktuellerAfaZeitraum.Ende)
            {
                z += mand.AktuellerAfaZeitraum.Ende.Year - datumLetzterPlan.Year;
            }

            // The existence check uses the range advanced by one year at the end of the previous
            // pass, before it is snapped to a known period's bounds.
            while (wg.IsExisting(beginn, stichtag, betrachtung) && n <= z)
            {
                // A known period supplies exact bounds. Past the last known period, the bounds are
                // that period's own shifted by i years, so the first missing year is the last
                // period plus one year, the next plus two, and so on.
                vz = mand.ZeitraumCollection.GetZeitraumByDate(stichtag);

                if (vz != null)
                {
                    stichtag = vz.Ende;
                    beginn = vz.Beginn;
                }
                else
                {
                    stichtag = mand.ZeitraumCollection.GetLetztenZeitraum().Ende.AddYears(i);
                    beginn = mand.ZeitraumCollection.GetLetztenZeitraum().Beginn.AddYears(i);

                    i++;
                }

                vb = wg.GetVerdichteteBuchung(beginn, stichtag, betrachtung);
                if (vb != null)
                {
                    // The returned booking is stamped with the year's end date. That date becomes
                    // the row's Datum, and the collection drops a later row with the same date.
                    vb.Buchungsdatum = stichtag;
                    if (stichtagNull == System.DateTime.MinValue && vb.MonateRestnutzung == 0 && vb.BuchwertAktuell == minimalspesenImAbschreibungsjahr)
                    {
                        stichtagNull = vb.Buchungsdatum;
                    }
                    zeile = new AnlagengitterZeile(vb);
                    list.Add(zeile);
                }

                n++;
                // Advance one year. The next pass replaces these values with the matching period's
                // bounds when such a period exists.
                beginn = beginn.AddYears(1);
                stichtag = stichtag.AddYears(1);
            }
            return list;
        }

        /// <summary>
        /// Turns the calculator's depreciation lines for the chosen view into journal rows, in the
        /// calculator's order. Methode1 pool parents use the pool calculation grouped for this
        /// asset. Each AHKUmbuchung or AHKGeringwertig line is followed by carry-forward rows for
        /// its positive deduction amount and accumulated depreciation, and in the tax view also for
        /// accumulated special depreciation.
        /// </summary>
        public BuchungsjournalZeileCollection GetbuchungsjournalZeilen()
        {
            BuchungsjournalZeileCollection list = new BuchungsjournalZeileCollection();
            List<AfaAbschreibungsZeile> buchungenHB = null;
            List<AfaAbschreibungsZeileEStG> buchungenSB = null;

            BuchungsjournalZeile zeile = null;
            
            if (betrachtung == BetrachtungBilanz.Handelsbilanz)
            {
                if (wg.IsParent && wg.GwgBerechnungsMethode == GwgPoolBerechnungsMethode.Methode1)
                {
                    buchungenHB = new List<AfaAbschreibungsZeile>(AfaCalculator.GetAfaParentWgHB(mand, wg, true, false, false, true).GetGruppiert(wg));
                }
                else
                {
                buchungenHB = AfaCalculator.GetAfaHandelsbilanz(mand, wg, true, false);
                }

                foreach (AfaAbschreibungsZeile item in buchungenHB)
                {
                    zeile = new BuchungsjournalZeile(item);
                    list.Add(zeile);
                    if (item.AfaBuchungsart == AfaWgBuchungsart.AHKUmbuchung || item.AfaBuchungsart == AfaWgBuchungsart.AHKGeringwertig)
                    {
                        if (item.AHKAbzugsbetrag > Decimal.Zero)
                        {
                            // Carry-forward rows are built from date, amount, type and text only,
                            // so their Erfassungsnummer and BasisbuchungId are 0. The collection
                            // therefore tells them apart by date and type alone.
                            zeile = new BuchungsjournalZeile(item.Buchungsdatum, item.AHKAbzugsbetrag, AfaWgBuchungsart.AHKAbzugsbetragVortrag, "Vortrag");
                            list.Add(zeile);
                        }
                        if (item.AfaKumuliert > Decimal.Zero)
                        {
                            zeile = new BuchungsjournalZeile(item.Buchungsdatum, item.AfaKumuliert, AfaWgBuchungsart.AfaVortrag, "Vortrag");
                            list.Add(zeile);
                        }
                    }
                }
            }
            else
            {
                // Every non-commercial view uses the tax calculation here, as in
                // GetAnlagegitterzeilen.
                if (wg.IsParent && wg.GwgBerechnungsMethode == GwgPoolBerechnungsMethode.Methode1)
                {
                    buchungenSB = new List<AfaAbschreibungsZeileEStG>(AfaCalculator.GetAfaParentWgEstG(mand, wg, true, false, false, true).GetGruppiert(wg));
                }
                else
                {
                    buchungenSB = AfaCalculator.GetAfaEstG(mand, wg, true, false);
                }
                
                foreach (AfaAbschreibungsZeileEStG item in buchungenSB)
                {
                    zeile = new BuchungsjournalZeile(item);
                    list.Add(zeile);
                    if (item.AfaBuchungsart == AfaWgBuchungsart.AHKUmbuchung || item.AfaBuchungsart == AfaWgBuchungsart.AHKGeringwertig)
                    {
                        if (item.AHKAbzugsbetrag > Decimal.Zero)
                        {
                            zeile = new BuchungsjournalZeile(item.Buchungsdatum, item.AHKAbzugsbetrag, AfaWgBuchungsart.AHKAbzugsbetragVortrag, "Vortrag");
                            list.Add(zeile);
                        }
                        if (item.AfaKumuliert > Decimal.Zero)
                        {
                            zeile = new BuchungsjournalZeile(item.Buchungsdatum, item.AfaKumuliert, AfaWgBuchungsart.AfaVortrag, "Vortrag");
                            list.Add(zeile);
                        }
                        // Only the tax lines carry accumulated special depreciation, so this third
                        // carry-forward row appears only in the tax view.
                        if (item.SonderAfaKum > Decimal.Zero)
                        {
                            zeile = new BuchungsjournalZeile(item.Buchungsdatum, item.SonderAfaKum, AfaWgBuchungsart.SonderafaVortrag, "Vortrag");
                            list.Add(zeile);
                        }
                    }
                }
            }
            return list;
        }

    }
}
