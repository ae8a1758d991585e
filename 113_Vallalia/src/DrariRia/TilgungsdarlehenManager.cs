/*
 * Builds repayment schedules for a loan of type ZinsTilgung and renders them as landscape A4 print
 * documents. One path reads the real bookings on the loan account and the interest account within
 * the loan term from the accounting database. It sorts them by date and classifies each one as
 * disbursement, Disagio, interest, regular repayment or special repayment, while keeping a running
 * balance. A second path computes a planned monthly schedule from the loan sum, the interest
 * intervals and the repayment percentage, and CalcComplete can extend an existing schedule the
 * same way. CheckLoadablePropertys must run before the fiscal year and account numbers are read.
 * Both print methods share the ColIndex column layout, CreateHeader, FillTableHeader and
 * FillYearRow.
 */
using C1.C1Preview;
using Vallalia;
using Vallalia.Common;
using Vallalia.Data;
using Vallalia.Rechnungswesen;
using DrariRia;
using DrariRia.Kreditorenstamm;
using Vallalia.Util;
using System;
using System.Collections.Generic;
using System.Drawing;
using static DrariRia.TilgungsdarlehenManager;

namespace DrariRia
{
    using TableRow = C1.C1Preview.TableRow;
    /// <summary>
    /// Holds no state: every method is static, so callers pass the loan, the collection or a drive
    /// path into each call.
    /// </summary>
    public class TilgungsdarlehenManager
    {
        /// <summary>
        /// Opens a ManagerPool on the drive path only for the length of the load and disposes it
        /// afterwards. Throws ArgumentNullException for a null or empty laufwerk before any pool is
        /// created.
        /// </summary>
        public static TilgungsdarlehenCollection LoadTilgungsdarlehenCollection(MdBestandDarlehen darlehen, String laufwerk)
        {
            if (String.IsNullOrEmpty(laufwerk)) throw new ArgumentNullException(nameof(laufwerk));

            using (var pool = new ManagerPool(laufwerk))
            {
                return LoadTilgungsdarlehenCollection(darlehen, pool);
            }
        }

        /// <summary>
        /// The numeric value of each member is the column index in both printed tables. Reordering
        /// members therefore moves the column in the header, the item rows and the year rows at
        /// once. Restbetrag1 holds the balance shown on Darlehen, Disagio and Zins rows, and
        /// Restbetrag2 holds the balance shown on Tilgung and Sondertilgung rows.
        /// </summary>
        enum ColIndex
        {
            Datum,
            Darlehen,
            Disagio,
            Sondertilgung,
            Restbetrag1,
            Zinssatz,
            Zins,
            TilgungProzent,
            Tilgung,
            Restbetrag2,
            ErfNr,
            Gegenkonto,
            Konto,
            ErfText
        }

        /// <summary>
        /// Checks the loan for null, then its Art, then the pool. When either account is missing,
        /// or an account number does not parse to a positive value, it returns an empty collection
        /// rather than null.
        /// </summary>
        public static TilgungsdarlehenCollection LoadTilgungsdarlehenCollection(MdBestandDarlehen darlehen, ManagerPool pool)
        {
            if (darlehen == null) throw new ArgumentNullException(nameof(darlehen));

            if (darlehen.Art != MdBestandDarlehenart.ZinsTilgung)
                throw new InvalidOperationException("Das Darlehen ist keine Tilgungsdarlehen.");

            if (pool == null) throw new ArgumentNullException(nameof(pool));

            TilgungsdarlehenCollection collection = null;

            MandantManager mdManager = pool.GetManager<MandantManager>();
            // The collection is created with the Mandant found by FindVbMandant, before the loan's
            // own lazy properties are loaded.
            collection = new TilgungsdarlehenCollection(darlehen, mdManager.FindVbMandant(darlehen.MandantId));
            // Must come before the fiscal-year check and the GetKontonummer calls, because those
            // read the Mandant, its fiscal years, the chart of accounts and the account
            // assignments that this call loads.
            CheckLoadablePropertys(darlehen, pool);

            if (darlehen.Mandant.AktuellesWirtschaftsjahrFiBu == null)
                throw new InvalidOperationException("Der Mandant verfügt über kein aktuelles Wirtschaftsjahr.");

            if ((darlehen.Darlehenskonto == null) || (darlehen.Zinskonto == null))
            {
                return collection;
            }

            ulong darlehenskto;
            // The TryParse result is ignored. On failure the out value is 0, so the check below
            // rejects both an unparsable number and a literal zero. Because the type is ulong, "<=
            // 0" can only mean "== 0".
            ulong.TryParse(darlehen.Darlehenskonto.GetKontonummer(darlehen.Mandant.AktuellesWirtschaftsjahrFiBu.Kontenplan.Nummer), out darlehenskto);

            if (darlehenskto <= 0)
            {
                return collection;
            }

            ulong zinskto;
            ulong.TryParse(darlehen.Zinskonto.GetKontonummer(darlehen.Mandant.AktuellesWirtschaftsjahrFiBu.Kontenplan.Nummer), out zinskto);

            if (zinskto <= 0)
            {
                return collection;
            }

            Dictionary<ulong, IErfassungen> erfassungenDict = null;
            // When Laufzeitart is neither Monate nor Jahre, the window runs from the start date
            // with no upper limit.
            DateTime von = darlehen.Beginndatum.Date, bis = DateTime.MaxValue;
            if (darlehen.Laufzeitart == MdBestandLaufzeitart.Monate)
            {
                von = darlehen.Beginndatum.Date;
                // The window covers the term plus one extra month. For example, a start of
                // 15.03.2020 with Laufzeit 24 gives bis = 15.04.2022.
                bis = von.AddMonths(darlehen.Laufzeit + 1);
            }
            else if (darlehen.Laufzeitart == MdBestandLaufzeitart.Jahre)
            {
                von = darlehen.Beginndatum.Date;
                // Years are converted the same way, with one extra month added. For example, 10
                // years from 15.03.2020 gives 15.04.2030.
                bis = von.AddYears((int)darlehen.Laufzeit).AddMonths(1);
            }

            // The connection is opened for the Mandant number on the Rechnungswesen database and
            // disposed right after the fetch. Everything below works only on the in-memory
            // dictionary keyed by account number.
            using (var sgdb = new VallaliaDbConnection(pool.Laufwerk, VallaliaDbTypEnum.Rechnungswesen, (uint)darlehen.Mandant.Nummer))
            {
                erfassungenDict = ErfassungsManager.GetErfassungen(sgdb, (uint)darlehen.Mandant.Nummer
                    , new List<ulong>() { darlehenskto, zinskto }, von, bis, false);
            }

            IErfassungen erfassungen;
            // If the loan account has no bookings, the collection stays empty even when interest
            // bookings exist. Interest bookings are only picked up when they pair with a
            // loan-account booking on the same day.
            if (erfassungenDict.TryGetValue(darlehenskto, out erfassungen))
            {
                List<Erfassung> erfassungList = new List<Erfassung>();
                foreach (Erfassung item in erfassungen)
                {
                    erfassungList.Add(item);
                }

                // Sorting by date makes the running balance fall in time order. List.Sort is not
                // stable, so bookings on the same day may keep any relative order.
                SortErfassungen(erfassungList);

                // The running balance starts at the loan sum and only Tilgung and Sondertilgung
                // reduce it. The Darlehen item always gets the full sum, and a Disagio item gets
                // whatever the balance is at that point.
                decimal restbetrag = darlehen.Darlehensumme;
                foreach (Erfassung erfassung in erfassungList)
                {
                    // Bookings against a Mehrfachkonto counter-account are skipped entirely.
                    // GetStichtagsTilgungsSumme skips them too, so both views of the repayments
                    // agree.
                    if (erfassung.Gegenkontenart != VallaliaKontenArt.Mehrfachkonto)
                    {
                        decimal betrag = 0;
                        // BetragHaben is taken when it is non-zero, otherwise BetragSoll. The
                        // amount is compared as stored, without sign handling.
                        if (erfassung.BetragHaben != 0) betrag = erfassung.BetragHaben;
                        else betrag = erfassung.BetragSoll;

                        // Classification is by exact amount. A booking equal to the loan sum is
                        // the disbursement, one equal to Disagio is the Disagio, and any other
                        // amount is treated as a repayment.
                        if (betrag == darlehen.Darlehensumme)
                        {
                            collection.Add(TilgungsdarlehenItem.CreateDarlehen(darlehen, (long)darlehenskto, erfassung, darlehen.Darlehensumme));
                        }
                        else if (betrag == darlehen.Disagio)
                        {
                            collection.Add(TilgungsdarlehenItem.CreateDisagio(darlehen, (long)darlehenskto, erfassung, restbetrag));
                        }
                        else
                        {
                            bool addedZinsbuchung = false;

                            DateTime sameDay = erfassung.Datum;

                            // The balance for the expected interest comes from the repayments
                            // dated up to the day before this booking, so repayments on the same
                            // day do not lower it.
                            decimal summierteTilgungsSumme = GetStichtagsTilgungsSumme(sameDay.AddDays(-1), darlehen, erfassungList);

                            decimal betragZins = darlehen.Darlehensumme - summierteTilgungsSumme;
                            MdBestandZinsintervall intervall = darlehen.Zinsintervall.GetZinsintervall(erfassung.Datum);
                            decimal zinssatz = intervall != null ? intervall.Prozentsatz : 0;

                            // This is a 30/360 monthly interest amount. For example, a base of
                            // 100,000 at 3 % gives 100000 / 360 × 0.03 × 30 = 250.00.
                            decimal zinsbetragErwartet
                                    = Math.Round(betragZins / 360 * (zinssatz / 100) * 30, 2, MidpointRounding.AwayFromZero);

                            // With no interest interval, or a rate of 0, the expected amount is 0.
                            // No interest booking is then searched for, and the booking falls
                            // through to Sondertilgung.
                            if (zinsbetragErwartet > 0)
                            {
                                // The erfassungen variable is reused here for the interest-account
                                // bookings. That list is scanned again for every non-special
                                // loan-account booking.
                                if (erfassungenDict.TryGetValue(zinskto, out erfassungen))
                                {
                                    List<Erfassung> numberItems = new List<Erfassung>();
                                    foreach (Erfassung item in erfassungen)
                                    {
                                        // A candidate must fall on the same calendar day and carry
                                        // exactly the expected amount, again preferring
                                        // BetragHaben over BetragSoll.
                                        if (item.Datum.Date == erfassung.Datum.Date)
                                        {
                                            decimal betragZinsZahlung = 0;
                                            if (item.BetragHaben != 0) betragZinsZahlung = item.BetragHaben;
                                            else betragZinsZahlung = item.BetragSoll;

                                            if (betragZinsZahlung == zinsbetragErwartet)
                                                numberItems.Add(item);
                                        }
                                    }

                                    // A single match is taken directly. When there are several,
                                    // the one whose text contains the loan number wins, and
                                    // otherwise the first one is used.
                                    if (numberItems.Count == 1)
                                    {
                                        addedZinsbuchung = true;

                                        collection.Add(TilgungsdarlehenItem.CreateZins(darlehen, (long)zinskto, numberItems[0], restbetrag));
                                    }
                                    else if (numberItems.Count > 1)
                                    {
                                        addedZinsbuchung = true;

                                        var bestimmteErfassung = FindDarlehenserfassung(darlehen.Nummer, numberItems);
                                        if (bestimmteErfassung != null)
                                        {
                                            collection.Add(TilgungsdarlehenItem.CreateZins(darlehen, (long)zinskto, bestimmteErfassung, restbetrag));
                                        }
                                        else
                                        {
                                            collection.Add(TilgungsdarlehenItem.CreateZins(darlehen, (long)zinskto, numberItems[0], restbetrag));
                                        }
                                    }
                                }

                            }

                            // Finding a matching interest booking is the only thing that separates
                            // a regular repayment from a special one. Both branches lower the
                            // balance by the same amount.
                            if (addedZinsbuchung == false)
                            {
                                //es handelt sich um Sondertilgung
                                restbetrag -= betrag;
                                collection.Add(TilgungsdarlehenItem.CreateSondertilgung(darlehen, (long)darlehenskto, erfassung, restbetrag));
                            }
                            else
                            {
                                //es handelt sich um Tilgung
                                restbetrag -= betrag;
                                collection.Add(TilgungsdarlehenItem.CreateTilgung(darlehen, (long)darlehenskto, erfassung, restbetrag));
                            }
                        }
                    }
                }
            }

            return collection;
        }

        /// <summary>
        /// Returns the first booking whose Text contains searchTxt, using string.Contains, which is
        /// ordinal and case-sensitive. Returns null when none matches.
        /// </summary>
        private static Erfassung FindDarlehenserfassung(string searchTxt, List<Erfassung> erfassungen)
        {
            foreach (var erf in erfassungen)
            {
                if (erf.Text.Contains(searchTxt))
                {
                    return erf;
                }
            }

            return null;
        }

        /// <summary>
        /// Sums the repayment amounts dated on or before stichtag. It uses the same exclusions as
        /// the main loop: Mehrfachkonto, amounts equal to the loan sum, and amounts equal to
        /// Disagio. For example, with a loan of 100,000, a Disagio of 2,000 and bookings 100,000
        /// and 2,000 on 01.01, 500 on 01.02 and 500 on 01.03, a stichtag of 28.02 returns 500.
        /// </summary>
        private static decimal GetStichtagsTilgungsSumme(DateTime stichtag, MdBestandDarlehen darlehen, List<Erfassung> erfassungen)
        {
            decimal summe = 0;
            foreach (var item in erfassungen)
            {
                if (item.Gegenkontenart == VallaliaKontenArt.Mehrfachkonto)
                    continue;

                if (item.Datum <= stichtag)
                {
                    decimal betrag = 0;
                    // Unlike the main loop, BetragSoll is read first here and BetragHaben only
                    // when Soll is zero.
                    if (item.BetragSoll != 0) betrag = item.BetragSoll;
                    else betrag = item.BetragHaben;

                    if (betrag == darlehen.Darlehensumme)
                        continue;
                    if (betrag == darlehen.Disagio)
                        continue;

                    summe += betrag;
                }
            }

            return summe;
        }

        private static void SortErfassungen(List<Erfassung> erfassungen)
        {
            // Sorts ascending by Datum, date and time, using DateTime.CompareTo.
            erfassungen.Sort(delegate (Erfassung x, Erfassung y)
            {
                return x.Datum.CompareTo(y.Datum);
            });
        }

        /// <summary>
        /// Each step loads only when its Loaded flag is false, so repeated calls do not reload. The
        /// order matters: the Mandant comes first, then its person and fiscal years, and only then
        /// is AktuellesWirtschaftsjahrFiBu read for the chart of accounts. A null Mandant skips
        /// every dependent step.
        /// </summary>
        private static void CheckLoadablePropertys(MdBestandDarlehen darlehen, ManagerPool pool)
        {
            if (pool == null)
                throw new ArgumentNullException(nameof(pool));

            if (darlehen.MandantLoaded == false)
                pool.GetManager<MdBestandDarlehenManager>().LoadMandant(darlehen);
            if ((darlehen.Mandant != null) && (darlehen.Mandant.PersonLoaded == false))
                pool.GetManager<MandantManager>().LoadPerson(darlehen.Mandant);
            if ((darlehen.Mandant != null) && (darlehen.Mandant.WirtschaftsjahreLoaded == false))
                pool.GetManager<MandantManager>().LoadWirtschaftsjahre(darlehen.Mandant);
            if ((darlehen.Mandant != null) && (darlehen.Mandant.AktuellesWirtschaftsjahrFiBu != null)
                && (darlehen.Mandant.AktuellesWirtschaftsjahrFiBu.KontenplanLoaded == false))
                pool.GetManager<WirtschaftsjahrManager>().LoadKontenplan(darlehen.Mandant.AktuellesWirtschaftsjahrFiBu);
            // Account assignments are loaded one account per call, and each call gets a
            // one-element list.
            if ((darlehen.Darlehenskonto != null) && (darlehen.Darlehenskonto.KontenzuordnungLoaded == false))
                pool.GetManager<SachkontenManager>().LoadKontenzuordnungen(new List<Sachkonto>() { darlehen.Darlehenskonto });
            if ((darlehen.Zinskonto != null) && (darlehen.Zinskonto.KontenzuordnungLoaded == false))
                pool.GetManager<SachkontenManager>().LoadKontenzuordnungen(new List<Sachkonto>() { darlehen.Zinskonto });
        }


        /// <summary>
        /// Builds one table row per item. When inclYearSum is set, a bold year-summary row from
        /// FillYearRow goes before the first item and before each item where
        /// YearChangedOnPreviousItem reports a new year. Unlike the year overview, laufwerk is not
        /// checked here and is passed straight to CreateHeader.
        /// </summary>
        public static C1PrintDocument CreateMonthsOverviewPrintDocument(bool inclYearSum, TilgungsdarlehenCollection collection, String laufwerk)
        {
            if (collection == null) throw new ArgumentNullException(nameof(collection));

            C1PrintDocument doc = new C1PrintDocument();
            C1PageSettings settings = new C1PageSettings();
            settings.Landscape = true;
            settings.TopMargin = new Unit(5, UnitTypeEnum.Mm);
            settings.BottomMargin = new Unit(5, UnitTypeEnum.Mm);
            settings.LeftMargin = new Unit(5, UnitTypeEnum.Mm);
            settings.RightMargin = new Unit(5, UnitTypeEnum.Mm);
            settings.PaperKind = System.Drawing.Printing.PaperKind.A4;

            doc.PageLayout = new PageLayout(settings);
            // The property is static, so it affects every C1PrintDocument created afterwards in
            // the process, not just this one.
            C1PrintDocument.UsePrinterForDefaultPageSettings = false;

            doc.PageLayout.PageHeader = CreateHeader(collection, laufwerk);

            var tbl = new RenderTable();
            tbl.CellStyle.Padding = new Offsets(new Unit(1, UnitTypeEnum.Mm));
            tbl.Style.Font = new Font(@"Arial", 8f);

            // Marks the first row as a table header so it repeats on every page.
            tbl.RowGroups[0, 1].PageHeader = true;

            tbl.Cols[(int)ColIndex.Darlehen].Style.TextAlignHorz = AlignHorzEnum.Left;
            tbl.Cols[(int)ColIndex.Darlehen].Style.TextAlignHorz = AlignHorzEnum.Right;
            tbl.Cols[(int)ColIndex.Disagio].Style.TextAlignHorz = AlignHorzEnum.Right;
            tbl.Cols[(int)ColIndex.Sondertilgung].Style.TextAlignHorz = AlignHorzEnum.Right;
            tbl.Cols[(int)ColIndex.Restbetrag1].Style.TextAlignHorz = AlignHorzEnum.Right;
            tbl.Cols[(int)ColIndex.Zinssatz].Style.TextAlignHorz = AlignHorzEnum.Right;
            tbl.Cols[(int)ColIndex.Zins].Style.TextAlignHorz = AlignHorzEnum.Right;
            tbl.Cols[(int)ColIndex.TilgungProzent].Style.TextAlignHorz = AlignHorzEnum.Right;
            tbl.Cols[(int)ColIndex.Tilgung].Style.TextAlignHorz = AlignHorzEnum.Right;
            tbl.Cols[(int)ColIndex.Restbetrag2].Style.TextAlignHorz = AlignHorzEnum.Right;

            // The Erf.Nr. column is right-aligned only for collections built from real bookings.
            if (collection.CollectionTyp != DarlehenCollectionTyp.Planung)
                tbl.Cols[(int)ColIndex.ErfNr].Style.TextAlignHorz = AlignHorzEnum.Right;

            int rowNum = 0;
            // Passing false always prints the Erf.Nr. heading here, even for planning collections.
            FillTableHeader(tbl.Rows[rowNum], false);

            for (int i = 0; i < collection.Count; i++)
            {
                TilgungsdarlehenItem item = collection[i];

                if (inclYearSum)
                {
                    if ((i == 0) || (collection.YearChangedOnPreviousItem(item)))
                    {
                        // Rows are created by indexing. The header is row 0 and rowNum is
                        // pre-incremented, so even-numbered rows are shaded and the shading
                        // alternates over year rows and item rows together.
                        var row = tbl.Rows[++rowNum];
                        row.Style.FontBold = true;
                        if (rowNum % 2 == 0) row.Style.BackColor = Color.WhiteSmoke;
                        FillYearRow(item.Datum.Year, collection, row);
                    }
                }

                var mainRow = tbl.Rows[++rowNum];
                if (rowNum % 2 == 0) mainRow.Style.BackColor = Color.WhiteSmoke;
                // Each item shows its Betrag in exactly one column chosen by Typ. For example, a
                // Zins item fills Zinssatz, Zins and Restbetrag1, while a Tilgung item fills
                // Tilgung %, Tilgung and Restbetrag2.
                mainRow[(int)ColIndex.Datum].Text = item.Datum.ToString("dd.MM.yyyy");
                if (item.Typ == DarlehenItemTyp.Darlehen)
                    mainRow[(int)ColIndex.Darlehen].Text = item.Betrag.ToString("N2");
                if (item.Typ == DarlehenItemTyp.Disagio)
                    mainRow[(int)ColIndex.Disagio].Text = item.Betrag.ToString("N2");
                if (item.Typ == DarlehenItemTyp.Sondertilgung)
                    mainRow[(int)ColIndex.Sondertilgung].Text = item.Betrag.ToString("N2");
                if ((item.Typ == DarlehenItemTyp.Darlehen)
                    || (item.Typ == DarlehenItemTyp.Disagio)
                    || (item.Typ == DarlehenItemTyp.Zins))
                    mainRow[(int)ColIndex.Restbetrag1].Text = item.Restbetrag.ToString("N2");
                if (item.Typ == DarlehenItemTyp.Zins)
                    mainRow[(int)ColIndex.Zinssatz].Text = item.Zinssatz.ToString("N2");
                if (item.Typ == DarlehenItemTyp.Zins)
                    mainRow[(int)ColIndex.Zins].Text = item.Betrag.ToString("N2");
                if (item.Typ == DarlehenItemTyp.Tilgung)
                    mainRow[(int)ColIndex.TilgungProzent].Text = item.Tilgungsprozentsatz.ToString("N2");
                if (item.Typ == DarlehenItemTyp.Tilgung)
                    mainRow[(int)ColIndex.Tilgung].Text = item.Betrag.ToString("N2");
                if ((item.Typ == DarlehenItemTyp.Tilgung)
                    || (item.Typ == DarlehenItemTyp.Sondertilgung))
                    mainRow[(int)ColIndex.Restbetrag2].Text = item.Restbetrag.ToString("N2");

                // Only items from real bookings show their booking number; planning items leave
                // the column blank.
                if (item.IsPlanungsitem == false)
                    mainRow[(int)ColIndex.ErfNr].Text = item.Erfassungsnummer.ToString();
            }

            doc.Body.Children.Add(tbl);

            return doc;
        }

        /// <summary>
        /// Prints one summary row per year returned by GetYears and no single items. It requires a
        /// non-empty laufwerk for the header.
        /// </summary>
        public static C1PrintDocument CreateYearsOverviewPrintDocument(TilgungsdarlehenCollection collection, String laufwerk)
        {
            if (collection == null) throw new ArgumentNullException(nameof(collection));

            if (String.IsNullOrEmpty(laufwerk)) throw new ArgumentNullException(nameof(laufwerk));

            C1PrintDocument doc = new C1PrintDocument();
            C1PageSettings settings = new C1PageSettings();
            settings.Landscape = true;
            settings.TopMargin = new Unit(5, UnitTypeEnum.Mm);
            settings.BottomMargin = new Unit(5, UnitTypeEnum.Mm);
            settings.LeftMargin = new Unit(5, UnitTypeEnum.Mm);
            settings.RightMargin = new Unit(5, UnitTypeEnum.Mm);
            settings.PaperKind = System.Drawing.Printing.PaperKind.A4;

            doc.PageLayout = new PageLayout(settings);
            C1PrintDocument.UsePrinterForDefaultPageSettings = false;

            doc.PageLayout.PageHeader = CreateHeader(collection, laufwerk);

            var tbl = new RenderTable();
            tbl.CellStyle.Padding = new Offsets(new Unit(1, UnitTypeEnum.Mm));
            tbl.Style.Font = new Font(@"Arial", 8f);

            tbl.RowGroups[0, 1].PageHeader = true;

            tbl.Cols[(int)ColIndex.Darlehen].Style.TextAlignHorz = AlignHorzEnum.Left;
            tbl.Cols[(int)ColIndex.Darlehen].Style.TextAlignHorz = AlignHorzEnum.Right;
            tbl.Cols[(int)ColIndex.Disagio].Style.TextAlignHorz = AlignHorzEnum.Right;
            tbl.Cols[(int)ColIndex.Sondertilgung].Style.TextAlignHorz = AlignHorzEnum.Right;
            tbl.Cols[(int)ColIndex.Restbetrag1].Style.TextAlignHorz = AlignHorzEnum.Right;
            tbl.Cols[(int)ColIndex.Zinssatz].Style.TextAlignHorz = AlignHorzEnum.Right;
            tbl.Cols[(int)ColIndex.Zins].Style.TextAlignHorz = AlignHorzEnum.Right;
            tbl.Cols[(int)ColIndex.TilgungProzent].Style.TextAlignHorz = AlignHorzEnum.Right;
            tbl.Cols[(int)ColIndex.Tilgung].Style.TextAlignHorz = AlignHorzEnum.Right;
            tbl.Cols[(int)ColIndex.Restbetrag2].Style.TextAlignHorz = AlignHorzEnum.Right;

            if (collection.CollectionTyp != DarlehenCollectionTyp.Planung)
                tbl.Cols[(int)ColIndex.ErfNr].Style.TextAlignHorz = AlignHorzEnum.Right;

            int rowNum = 0;
            // A planning collection gets no Erf.Nr. heading, because its rows have no booking
            // numbers.
            FillTableHeader(tbl.Rows[rowNum], collection.CollectionTyp == DarlehenCollectionTyp.Planung);

            foreach (var year in collection.GetYears())
            {
                var yearsRow = tbl.Rows[++rowNum];
                FillYearRow(year, collection, yearsRow);
                // Shading is applied after the row is filled, using the same even-row rule as the
                // monthly table.
                if (rowNum % 2 == 0) yearsRow.Style.BackColor = Color.WhiteSmoke;
            }

            doc.Body.Children.Add(tbl);

            return doc;
        }

        private static void FillTableHeader(TableRow tableHeaderRow, bool yearOverviewOnly)
        {
            tableHeaderRow.Style.Borders.Top = new LineDef(0.01, Color.Black);
            tableHeaderRow.Style.Borders.Bottom = new LineDef(0.01, Color.Black);
            tableHeaderRow.Style.WordWrap = false;

            tableHeaderRow.Style.FontBold = true;
            tableHeaderRow.Style.Font = new Font(@"Arial", 10, FontStyle.Bold);
            tableHeaderRow[(int)ColIndex.Datum].Text = "Datum";
            tableHeaderRow[(int)ColIndex.Darlehen].Text = "Darlehen";
            tableHeaderRow[(int)ColIndex.Disagio].Text = "Disagio";
            tableHeaderRow[(int)ColIndex.Sondertilgung].Text = "Sondertilgung";
            tableHeaderRow[(int)ColIndex.Restbetrag1].Text = "Restbetrag";
            tableHeaderRow[(int)ColIndex.Zinssatz].Text = "Zinssatz";
            tableHeaderRow[(int)ColIndex.Zins].Text = "Zins";
            tableHeaderRow[(int)ColIndex.TilgungProzent].Text = "Tilgung %";
            tableHeaderRow[(int)ColIndex.Tilgung].Text = "Tilgung";
            tableHeaderRow[(int)ColIndex.Restbetrag2].Text = "Restbetrag";

            if (yearOverviewOnly == false)
                tableHeaderRow[(int)ColIndex.ErfNr].Text = "Erf.Nr.";
        }

        /// <summary>
        /// Zins, Tilgung and Sondertilgung cover only the given year. The balance, however, uses
        /// repayments summed over all years up to 31 December of that year, starting from the
        /// loan sum.
        /// </summary>
        private static void FillYearRow(int year, TilgungsdarlehenCollection collection, TableRow row)
        {
            DateTime dtVon = new DateTime(year, 1, 1);
            DateTime dtBis = new DateTime(year, 12, 31);

            decimal sondertilgung = 0, zinsen = 0, tilgung = 0, tilgungKumuliert = 0, restbetrag = 0;
            foreach (var item in collection)
            {
                // Cumulative repayment counts every Tilgung and Sondertilgung up to the end of the
                // year, from all earlier years too, whatever the collection order.
                if (item.Datum <= dtBis)
                {
                    if ((item.Typ == DarlehenItemTyp.Tilgung) || (item.Typ == DarlehenItemTyp.Sondertilgung))
                        tilgungKumuliert += item.Betrag;
                }

                // Interest, repayment and special repayment are counted only for items dated
                // between 1 January and 31 December of the year.
                if ((item.Datum >= dtVon) && (item.Datum <= dtBis))
                {
                    if (item.Typ == DarlehenItemTyp.Zins)
                        zinsen += item.Betrag;
                    else if (item.Typ == DarlehenItemTyp.Tilgung)
                        tilgung += item.Betrag;
                    else if (item.Typ == DarlehenItemTyp.Sondertilgung)
                        sondertilgung += item.Betrag;
                }
            }

            // For example, with a loan of 100,000, a 2019 Tilgung total of 12,000, and a 2020
            // Tilgung total of 12,000 plus a 5,000 Sondertilgung, the 2020 row shows Tilgung
            // 12,000, Sondertilgung 5,000 and Restbetrag 100,000 − 29,000 = 71,000.
            restbetrag = collection.Darlehen.Darlehensumme - tilgungKumuliert;

            row[(int)ColIndex.Datum].Text = dtVon.Year.ToString();
            // The Darlehen and Disagio columns repeat the loan's full values on every year row,
            // whichever year it is.
            row[(int)ColIndex.Darlehen].Text = collection.Darlehen.Darlehensumme.ToString("N2");
            row[(int)ColIndex.Disagio].Text = collection.Darlehen.Disagio.ToString("N2");
            row[(int)ColIndex.Sondertilgung].Text = sondertilgung.ToString("N2");
            row[(int)ColIndex.Restbetrag1].Text = "";
            row[(int)ColIndex.Zinssatz].Text = "";
            row[(int)ColIndex.Zins].Text = zinsen.ToString("N2");
            row[(int)ColIndex.TilgungProzent].Text = "";
            row[(int)ColIndex.Tilgung].Text = tilgung.ToString("N2");
            row[(int)ColIndex.Restbetrag2].Text = restbetrag.ToString("N2");
        }

        /// <summary>
        /// Builds a four-column header table: a title row spanning all columns, then creator and
        /// date, Mandant and page, the loan number, and a spacer row.
        /// </summary>
        private static RenderObject CreateHeader(TilgungsdarlehenCollection collection, String laufwerk)
        {
            int rowNum = 0;

            var table = new RenderTable();
            table.Cols[0].Width = "3.2cm";
            table.Cols[2].Width = "2cm";
            table.Cols[3].Width = "2cm";

            var row = table.Rows[rowNum];
            row.Style.TextAlignHorz = AlignHorzEnum.Center;
            // Planning collections get a "Planung" prefix in the title, and the loan's Bezeichnung
            // goes on a second line.
            if (collection.CollectionTyp == DarlehenCollectionTyp.Planung)
                row[0].Text = "Planung - Tilgungsdarlehen" + Environment.NewLine + collection.Darlehen.Bezeichnung;
            else
                row[0].Text = "Tilgungsdarlehen" + Environment.NewLine + collection.Darlehen.Bezeichnung;
            row[0].SpanCols = 4;
            row[0].Style.Font = new Font(@"Arial", 12f, FontStyle.Bold);

            VallaliaLizenz.AnzahlLizenznehmer();
            short hLizenz = 1;
            // The string returned for this drive is printed after "Erstellt durch:".
            String vallaliaLizenz = VallaliaLizenz.Lizenznehmer(laufwerk, hLizenz);

            var rowErstellDt = table.Rows[++rowNum];
            rowErstellDt.Style.TextAlignHorz = AlignHorzEnum.Left;
            rowErstellDt[0].Text = "Erstellt durch:";
            rowErstellDt[0].Style.Font = new Font(@"Arial", 10f, FontStyle.Bold);
            rowErstellDt[1].Text = vallaliaLizenz;
            rowErstellDt[1].Style.Font = new Font(@"Arial", 10f);
            rowErstellDt[2].Text = "Datum:";
            rowErstellDt[2].Style.Font = new Font(@"Arial", 10f, FontStyle.Bold);
            // The date shown is the moment the header is built, not a date stored with the loan.
            rowErstellDt[3].Text = DateTime.Now.ToString("dd.MM.yyyy");
            rowErstellDt[3].Style.Font = new Font(@"Arial", 10f);

            var rowMD = table.Rows[++rowNum];
            rowMD.Style.TextAlignHorz = AlignHorzEnum.Left;
            rowMD[0].Text = "Mandant:";
            rowMD[0].Style.Font = new Font(@"Arial", 10f, FontStyle.Bold);
            // Uses the person's full name when a Person is loaded, and otherwise the Mandant's
            // Bezeichnung. It relies on CheckLoadablePropertys having run for this loan.
            rowMD[1].Text = collection.Darlehen.Mandant.Person != null ? collection.Darlehen.Mandant.Person.GetFullName() : collection.Darlehen.Mandant.Bezeichnung;
            rowMD[1].Style.Font = new Font(@"Arial", 10f);
            rowMD[2].Text = "Seite:";
            rowMD[2].Style.Font = new Font(@"Arial", 10f, FontStyle.Bold);
            rowMD[3].Text = "[PageNo] / [pagecount]";
            rowMD[3].Style.Font = new Font(@"Arial", 10f);

            var rowDarlehen = table.Rows[++rowNum];
            rowDarlehen.Style.TextAlignHorz = AlignHorzEnum.Left;
            rowDarlehen[0].Text = "Darlehensnummer:";
            rowDarlehen[0].Style.Font = new Font(@"Arial", 10f, FontStyle.Bold);
            rowDarlehen[1].Text = collection.Darlehen.Nummer;

            // A spacer row spanning all four columns keeps the header apart from the table below
            // it.
            var emptyRow = table.Rows[++rowNum];
            emptyRow[0].Text = " ";
            emptyRow[0].SpanCols = 4;

            return table;
        }

        /// <summary>
        /// Computes a planned schedule without reading any bookings. The pool is used only to load
        /// the loan's lazy properties and is disposed before the calculation starts. Returns an
        /// empty collection when Beginndatum is DateTime.MinValue.
        /// </summary>
        public static TilgungsdarlehenCollection LoadPlanungTilgungsdarlehenCollection(MdBestandDarlehen darlehen, String laufwerk)
        {
            if (darlehen == null) throw new ArgumentNullException(nameof(darlehen));

            if (darlehen.Art != MdBestandDarlehenart.ZinsTilgung)
                throw new InvalidOperationException("Das Darlehen ist keine Tilgungsdarlehen.");

            TilgungsdarlehenCollection collection = null;

            using (var pool = new ManagerPool(laufwerk))
            {
                // This collection is created without a Mandant argument, unlike the one built from
                // real bookings.
                collection = new TilgungsdarlehenCollection(darlehen);
                CheckLoadablePropertys(darlehen, pool);
            }

            if (darlehen.Beginndatum == DateTime.MinValue.Date) return collection;

            collection.Add(TilgungsdarlehenItem.CreatePlanungDarlehen(collection.Darlehen));
            // A Disagio item is planned only when Disagio is positive.
            if (collection.Darlehen.Disagio > 0)
                collection.Add(TilgungsdarlehenItem.CreatePlanungDisagio(collection.Darlehen));

            AddCalculation(collection);

            return collection;
        }

        /// <summary>
        /// Each month adds one interest item, then one regular repayment, then any planned
        /// Sondertilgungen in that month's window. It stops early once the balance is fully
        /// repaid.
        /// </summary>
        private static void AddCalculation(TilgungsdarlehenCollection collection)
        {
            decimal restbetrag = collection.Darlehen.Darlehensumme;
            DateTime tilgungsStart = collection.Darlehen.Beginndatum;
            // Due dates fall on the 1st of a month. A start on any other day moves to the 1st of
            // the following month, so 15.03.2020 becomes 01.04.2020, while 01.03.2020 stays as it
            // is.
            if (collection.Darlehen.Beginndatum.Day != 1)
            {
                tilgungsStart = new DateTime(collection.Darlehen.Beginndatum.Year
                    , collection.Darlehen.Beginndatum.Month, 1).AddMonths(1);
            }

            // For any other Laufzeitart, monate stays 0 and no monthly items are planned.
            int monate = 0;
            if (collection.Darlehen.Laufzeitart == MdBestandLaufzeitart.Jahre)
            {
                monate = collection.Darlehen.Laufzeit * 12;
            }
            else if (collection.Darlehen.Laufzeitart == MdBestandLaufzeitart.Monate)
            {
                monate = collection.Darlehen.Laufzeit;
            }

            for (int i = 0; i < monate; i++)
            {
                // The loop stops once the balance is fully repaid.
                if (restbetrag <= 0) return;

                DateTime dtFalligkeit = tilgungsStart.AddMonths(i);

                // dtTilgungVon is actually the next due date, and dtTilgungBis is the day before
                // it. For example, a due date of 01.04.2020 gives a special-repayment window up to
                // 30.04.2020.
                DateTime dtTilgungVon = tilgungsStart.AddMonths(i).AddMonths(1);
                DateTime dtTilgungBis = dtTilgungVon.AddDays(-1);

                decimal zinssatz = 0, zinsbetrag = 0;
                MdBestandZinsintervall intervall = collection.Darlehen.Zinsintervall.FindZinsintervall(dtFalligkeit);
                if (intervall != null)
                {
                    zinssatz = intervall.Prozentsatz;
                    // Monthly interest is charged on the balance before this month's repayment.
                    // For example, 100,000 at 3 % gives 100000 / 12 × 0.03 = 250.00. With no
                    // interval found, a zero interest item is still added.
                    zinsbetrag = Math.Round(restbetrag / 12 * (zinssatz / 100), 2, MidpointRounding.AwayFromZero);
                }
                collection.Add(TilgungsdarlehenItem.CreatePlanungZins(collection.Darlehen, dtFalligkeit, zinsbetrag, restbetrag));


                decimal tilgungsbetrag = 0;
                // The regular repayment is a fixed percentage of the original loan sum each month,
                // capped at the balance. For example, 1 % of 100,000 is 1,000 every month, and the
                // last month takes only what is left.
                tilgungsbetrag = collection.Darlehen.Darlehensumme * (collection.Darlehen.Tilgungsprozentsatz / 100);
                tilgungsbetrag = Math.Min(tilgungsbetrag, restbetrag);
                restbetrag -= tilgungsbetrag;
                collection.Add(TilgungsdarlehenItem.CreatePlanungTilgung(collection.Darlehen, dtFalligkeit, tilgungsbetrag, restbetrag));

                if (collection.Darlehen.SondertilgungMoeglich)
                {
                    // Each special repayment due in the window is booked on its own Stichtag and
                    // capped at the balance. The loop stops once the loan is fully repaid.
                    foreach (var sondertilgung in collection.Darlehen.Sondertilgung.FindAllSondertilgungen(dtFalligkeit, dtTilgungBis))
                    {
                        if (restbetrag <= 0) break;
                        decimal sonderBetrag = Math.Min(sondertilgung.Betrag, restbetrag);
                        restbetrag -= sonderBetrag;
                        collection.Add(TilgungsdarlehenItem.CreatePlanungSondertilgung(collection.Darlehen, sondertilgung.Stichtag, sonderBetrag, restbetrag));
                    }
                }
            }
        }

        /// <summary>
        /// Extends an existing collection with planned interest and repayment items. It continues
        /// from the Restbetrag of the last non-interest item, and plans no Sondertilgungen. Without
        /// such an item, it starts at month index 0 from the full loan sum.
        /// </summary>
        public static void CalcComplete(TilgungsdarlehenCollection collection)
        {

            TilgungsdarlehenItem lastItem = collection.GetLastItemNichtZins();

            int monate = 0;
            if (collection.Darlehen.Laufzeitart == MdBestandLaufzeitart.Jahre)
            {
                monate = collection.Darlehen.Laufzeit * 12;
            }
            else if (collection.Darlehen.Laufzeitart == MdBestandLaufzeitart.Monate)
            {
                monate = collection.Darlehen.Laufzeit;
            }

            // Uses the same first-of-month rule for due dates as AddCalculation.
            DateTime dtStart = collection.Darlehen.Beginndatum;
            if (collection.Darlehen.Beginndatum.Day != 1)
            {
                dtStart = new DateTime(collection.Darlehen.Beginndatum.Year
                    , collection.Darlehen.Beginndatum.Month, 1).AddMonths(1);
            }

            decimal restbetrag = 0;
            int startMonat = 0;
            if (lastItem != null)
            {
                restbetrag = lastItem.Restbetrag;

                DateTime dtLastItem = lastItem.Datum;
                if (dtLastItem < dtStart) startMonat = -1;

                for (int i = 0; i < monate; i++)
                {
                    DateTime dt = dtStart.AddMonths(i);
                    // A last item dated before the first due date resumes at month index 0.
                    // Otherwise, if no month in the term matches the last item's month,
                    // startMonat stays 0 and the increment below resumes at month index 1.
                    if ((dt.Month == dtLastItem.Month) && (dt.Year == dtLastItem.Year))
                    {
                        startMonat = i;
                        break;
                    }
                }

                // The increment skips the month that already holds the last item. For example,
                // with dtStart 01.04.2020 and a last item in June 2020, the match is at i = 2 and
                // planning resumes at i = 3, which is 01.07.2020.
                startMonat++;
            }
            else
            {
                restbetrag = collection.Darlehen.Darlehensumme;
            }

            // Each remaining month adds one interest item and one repayment item, using the same
            // formulas as AddCalculation. It stops early once the balance reaches zero.
            for (int i = startMonat; i < monate; i++)
            {
                if (restbetrag <= 0) return;

                DateTime dtFalligkeit = dtStart.AddMonths(i);

                decimal zinssatz = 0, zinsbetrag = 0;
                MdBestandZinsintervall intervall = collection.Darlehen.Zinsintervall.FindZinsintervall(dtFalligkeit);
                if (intervall != null)
                {
                    zinssatz = intervall.Prozentsatz;
                    // Interest is again charged on the balance before this month's repayment,
                    // rounded to cents with midpoints rounded away from zero.
                    zinsbetrag = Math.Round(restbetrag / 12 * (zinssatz / 100), 2, MidpointRounding.AwayFromZero);
                }
                collection.Add(TilgungsdarlehenItem.CreatePlanungZins(collection.Darlehen, dtFalligkeit, zinsbetrag, restbetrag));


                decimal tilgungsbetrag = 0;
                tilgungsbetrag = collection.Darlehen.Darlehensumme * (collection.Darlehen.Tilgungsprozentsatz / 100);
                tilgungsbetrag = Math.Min(tilgungsbetrag, restbetrag);
                restbetrag -= tilgungsbetrag;
                collection.Add(TilgungsdarlehenItem.CreatePlanungTilgung(collection.Darlehen, dtFalligkeit, tilgungsbetrag, restbetrag));
            }
        }
    }
}
