/*
 * Produces the text for OPOS placeholders in a Baustein: open-item tables, an aging report,
 * open-item sums, and values taken from dunning runs (Mahnungen), returned as a list of strings
 * holding RTF tables, formatted amounts or one entry per document. GetKuerzelValue chooses the
 * branch by Typ. It first resolves the personal account numbers through PersKontoNummer into the
 * shared perskontoNummern and belegnummern fields, then fetches open items or dunnings, and clears
 * perskontoNummern again before it returns. Dunning parameters, dunnings per cut-off date and
 * booking details are cached in fields until ClearOnDispose. GetMahnParameter has to run before
 * GetMahnungen, because GetMahnungen reads the cached mahnParameter field. Only VbMandant
 * addresses, and PgMandant addresses with an active Fibu mask, yield values; any other address
 * yields a single empty string.
 */
namespace Vallalia.Beratung
{
    using System;
    using System.Collections.Generic;
    using System.Diagnostics;

    using Vallalia.Beratung.Filter;
    using Vallalia.Beratung.Tabellarisch;
    using Vallalia.Fibu;
    using Vallalia.Fibu.OPOS;
    using Vallalia.Rechnungswesen;
    using Vallalia.Security;
    using Vallalia.Stamm;
    using Vallalia.Rechnungswesen.Mahnwesen;
    using Vallalia.Rechnungswesen.Opos;
    using Objects;
    using Util;

    [Serializable]
    internal class BausteinKuerzelOPOS : BausteinKuerzelBase
    {
        /// <summary>
        /// Account numbers for the current GetKuerzelValue call. They are filled lazily by
        /// PersKontoNummer only while this is null, and reset to null at the end of each value
        /// request, so each call resolves the accounts afresh.
        /// </summary>
        private List<string> perskontoNummern;
        /// <summary>
        /// Document numbers that limit the open-item and dunning lookups. PersKontoNummer resets
        /// this to an empty list, and only the host event path fills it.
        /// </summary>
        private List<string> belegnummern;
        /// <summary>
        /// Dunning data for VbMandant addresses, cached per cut-off date. A null result is stored
        /// as well, so a date that yielded nothing is not loaded again until ClearOnDispose.
        /// </summary>
        private readonly Dictionary<DateTime, Fibu.Mahnungen> mahnungenVb;
        /// <summary>
        /// Dunning parameters, loaded on the first GetMahnParameter call and reused until
        /// ClearOnDispose. GetMahnungen dereferences it, so it must be loaded first.
        /// </summary>
        private BausteinMahnParameter mahnParameter;
        /// <summary>
        /// Booking details cached by account number and then by document number, both compared
        /// case-insensitively. Misses are cached as null entries, so a failed lookup runs only
        /// once.
        /// </summary>
        private readonly Dictionary<string, Dictionary<string, BausteinBuchung>> oposErfassungen;

        /// <summary>
        /// Both caches are created here and live as long as the instance. The account-number
        /// dictionary ignores case, which matches the inner dictionaries built in GetOPOSErfassung.
        /// </summary>
        internal BausteinKuerzelOPOS(BausteinKuerzelTyp typ)
            : base(typ)
        {
            mahnungenVb = new Dictionary<DateTime, Fibu.Mahnungen>();
            oposErfassungen = new Dictionary<string, Dictionary<string, BausteinBuchung>>(StringComparer.OrdinalIgnoreCase);
        }

        public override BausteinGruppen Gruppe
        {
            get
            { return BausteinGruppen.OPOS; }
        }

        /// <summary>
        /// Returns exactly one argument combination for the current Typ. The mahnung table takes
        /// Jahr, Nummer and Tabelle; the aging report takes KontenFindung, KontenDefinition and
        /// Tabelle; the open-item table takes Nummer and Tabelle; the sum takes Jahr and Nummer;
        /// every other type accepts only Nummer.
        /// </summary>
        public override List<List<ArgumentenNamen>> GetAllowedArguments()
        {
            var allowedArgs = new List<List<ArgumentenNamen>>();
            if (Typ == BausteinKuerzelTyp.OPOSMhngTabelle)
            {
                allowedArgs.Add(new List<ArgumentenNamen>
                                {
                                    ArgumentenNamen.Jahr,
                                    ArgumentenNamen.Nummer,
                                    ArgumentenNamen.Tabelle
                                });
            }
            else if (Typ == BausteinKuerzelTyp.OPOSAltersreport)
            {
                allowedArgs.Add(new List<ArgumentenNamen>
                                                {
                                                    ArgumentenNamen.KontenFindung,
                                                    ArgumentenNamen.KontenDefinition,
                                                    ArgumentenNamen.Tabelle
                                                });
            }
            else if (Typ == BausteinKuerzelTyp.OPOSTabelle)
            {
                allowedArgs.Add(new List<ArgumentenNamen>
                                {
                                    ArgumentenNamen.Nummer,
                                    ArgumentenNamen.Tabelle
                                });
            }
            else if (Typ == BausteinKuerzelTyp.OPOSSumme)
            {
                allowedArgs.Add(new List<ArgumentenNamen>
                                {
                                    ArgumentenNamen.Jahr,
                                    ArgumentenNamen.Nummer
                                });
            }
            else
            {
                allowedArgs.Add(new List<ArgumentenNamen>
                                {
                                    ArgumentenNamen.Nummer
                                });
            }
            return allowedArgs;
        }

        /// <summary>
        /// Dispatches on Typ and returns the rendered values. Table types give one RTF string, or
        /// an empty string when there are no rows. Sum types give one formatted amount. An unknown
        /// OPOS type gives an error text that contains its Nummer.
        /// </summary>
        public override List<string> GetKuerzelValue(Baustein baustein, ArgumentNameCollection arguments)
        {
            List<string> result = new List<string>();
            // These are all the types served by GetKuerzelValueMahnungen, which reads dunning runs
            // rather than current open items.
            bool mahnungen = Typ == BausteinKuerzelTyp.OPOSMhngTabelle || Typ == BausteinKuerzelTyp.OPOSMhngSumBetrag
                             || Typ == BausteinKuerzelTyp.OPOSMhngSumZinsen || Typ == BausteinKuerzelTyp.OPOSMhngZinsen
                             || Typ == BausteinKuerzelTyp.OPOSMhngSumGebuehr || Typ == BausteinKuerzelTyp.OPOSMhngGesZhlgBetrag
                             || Typ == BausteinKuerzelTyp.OPOSMhngBelegNr || Typ == BausteinKuerzelTyp.OPOSMhngDatum
                             || Typ == BausteinKuerzelTyp.OPOSMhngFaellig || Typ == BausteinKuerzelTyp.OPOSMhngBetrag
                             || Typ == BausteinKuerzelTyp.OPOSMhngRest || Typ == BausteinKuerzelTyp.OPOSMhngMZ
                             || Typ == BausteinKuerzelTyp.OPOSMhngBelegNr2 || Typ == BausteinKuerzelTyp.OPOSMhngBuchText;
            // The PgMandant case counts only while its Fibu mask is active; otherwise control
            // falls through to the single empty string at the end.
            if ((baustein.BausteinAdresse.Typ == BausteinAdresse.BausteinAdresseTyp.VbMandant)
                || (baustein.BausteinAdresse.Typ == BausteinAdresse.BausteinAdresseTyp.PgMandant
                    && baustein.BausteinAdresse.IsPgFibuMaskeActive))
            {
                if (mahnungen)
                {
                    result = GetKuerzelValueMahnungen(baustein, arguments);
                    // Resets the account list on the early return as well, so the next request
                    // resolves accounts again instead of reusing this call's list.
                    perskontoNummern = null;
                    return result;
                }
                if (Typ == BausteinKuerzelTyp.OPOSAltersreport)
                {
                    // A missing Tabelle argument passes an empty definition to Init, which then
                    // builds the report with whatever columns it derives from that.
                    string tabellenZellenDef = arguments[ArgumentenNamen.Tabelle] != null ? arguments[ArgumentenNamen.Tabelle].Text : string.Empty;
                    TabelleOPOSAltersreport altersReport = new TabelleOPOSAltersreport();
                    altersReport.Init(baustein.CurrentTextTyp(), tabellenZellenDef);
                    PersKontoNummer(baustein, arguments);
                    // The list is copied so that the numeric conversion below leaves the shared
                    // field untouched.
                    List<string> lstNr = new List<string>(perskontoNummern);

                    // Account numbers that do not parse as unsigned integers become 0 and are
                    // removed. For example, ["10001", "abc"] turns into [10001]. This list only
                    // decides whether any numeric account exists; the lookups still get the
                    // original string list.
                    List<UInt64> uPersKontoNummern = new List<ulong>(Array.ConvertAll(lstNr.ToArray(),
                        x =>
                        {
                            ulong res;
                            if (UInt64.TryParse(x, out res))
                                return res;
                            return (UInt64)0;
                        }));
                    uPersKontoNummern.RemoveAll(x => x == 0);

                    if (uPersKontoNummern.Count > 0)
                    {
                        SortedDictionary<OPOSKey, Dictionary<int, BausteinOpos>> oposSpaltenWerte = new SortedDictionary<OPOSKey, Dictionary<int, BausteinOpos>>(new OPOSKEyComparer());
                        bool succeeded = false;
                        // Each amount column has its own Zeitraum. Its cut-off date is derived
                        // from StichTagFibu with offset 0, and the open items valid at that date
                        // are collected under that Zeitraum.
                        foreach (SpaltenDefinition spalte in altersReport.Spalten)
                        {
                            if (spalte.Typ == TabellenSpaltenTypen.SpalteBetrag)
                            {
                                SpaltenDefinitionWert wertSpalte = (SpaltenDefinitionWert)spalte;
                                DateTime curStichtag = baustein.GetZeitraumDateTimeEx(baustein.BausteinAdresse, Typ, baustein.StichTagFibu, wertSpalte.Zeitraum, 0,
                                                                                     !wertSpalte.BisStichtag);

                                var bausteinOpose = baustein.GetObjectManager().GetOpose(baustein.BausteinAdresse, curStichtag, true, perskontoNummern,
                                                                  belegnummern);
                                List<BausteinOpos> tmp = new List<BausteinOpos>(bausteinOpose);
                                // Drops settled items (Rest 0) and items whose due date is at or
                                // before DateTime.FromOADate(0), 30 December 1899, so only items
                                // still open with a real due date reach the report.
                                tmp.RemoveAll(x => x.Rest == 0 || x.Faelligkeitsdatum <= DateTime.FromOADate(0));

                                SetAltersreportValues(oposSpaltenWerte, tmp, wertSpalte.Zeitraum);
                                succeeded = true;
                            }
                        }
                        // Without any amount column the items are fetched once at StichTagFibu and
                        // filed under Zeitraum 0. The report then still lists rows, but no amount
                        // cell is filled.
                        if (!succeeded)
                        {
                            var bausteinOpose = baustein.GetObjectManager().GetOpose(baustein.BausteinAdresse, baustein.StichTagFibu, true, perskontoNummern,
                                                                      belegnummern);
                            List<BausteinOpos> tmp = new List<BausteinOpos>(bausteinOpose);
                            tmp.RemoveAll(x => x.Rest == 0 || x.Faelligkeitsdatum <= DateTime.FromOADate(0));
                            SetAltersreportValues(oposSpaltenWerte, tmp, 0);
                        }

                        List<long> zeilen = new List<long>();
                        Dictionary<SpaltenDefinition, Dictionary<long, Zellenwert>> tabellenWerte = new Dictionary<SpaltenDefinition, Dictionary<long, Zellenwert>>();
                        // Rows come out in the comparer's order, and each one gets the next index
                        // starting at 0. That index serves as the row key in every column's
                        // dictionary.
                        foreach (OPOSKey spalte in oposSpaltenWerte.Keys)
                        {
                            Dictionary<int, BausteinOpos> curDic = oposSpaltenWerte[spalte];
                            int zeile = zeilen.Count;
                            zeilen.Add(zeile);
                            foreach (SpaltenDefinition sp in altersReport.Spalten)
                            {
                                // Each column's cell dictionary is created on the first row that
                                // reaches it.
                                if (!tabellenWerte.ContainsKey(sp))
                                    tabellenWerte.Add(sp, new Dictionary<long, Zellenwert>());

                                if (sp.Typ == TabellenSpaltenTypen.SpalteNummer)
                                {
                                    tabellenWerte[sp][zeile] = new Zellenwert(spalte.Kontonummer);
                                }
                                else if (sp.Typ == TabellenSpaltenTypen.SpalteBezeichnung)
                                {
                                    tabellenWerte[sp][zeile] = new Zellenwert(spalte.Kontobezeichnung);
                                }
                                else if (sp.Typ == TabellenSpaltenTypen.SpalteBelegNr)
                                {
                                    tabellenWerte[sp][zeile] = new Zellenwert(spalte.Belegnummer);
                                }
                                else if (sp.Typ == TabellenSpaltenTypen.SpalteDatum)
                                {
                                    tabellenWerte[sp][zeile] = new Zellenwert(spalte.Belegdatum.ToString("dd.MM.yyyy"));
                                }
                                else if (sp.Typ == TabellenSpaltenTypen.SpalteFaelligkeitsdatum)
                                {
                                    tabellenWerte[sp][zeile] = new Zellenwert(spalte.Faelligkeitsdatum.ToString("dd.MM.yyyy"));
                                }
                                else if (sp.Typ == TabellenSpaltenTypen.SpalteBetrag)
                                {
                                    SpaltenDefinitionWert wertSpalte = (SpaltenDefinitionWert)sp;
                                    BausteinOpos x;
                                    // An item that was not open at this column's cut-off date has
                                    // no entry for the Zeitraum, so the cell stays empty. For
                                    // example, a row holding {1, 2} leaves the column with
                                    // Zeitraum 3 blank.
                                    if (curDic.TryGetValue(wertSpalte.Zeitraum, out x))
                                        tabellenWerte[sp][zeile] = new Zellenwert(x.Rest.ToString());
                                }
                            }
                        }
                        // The RTF table is built only when at least one row was collected;
                        // otherwise the placeholder becomes an empty string.
                        if (oposSpaltenWerte.Count > 0)
                        {
                            // The host supplies the font through the FontNeeded event, and
                            // DefaultFont is used when no handler sets one.
                            FontNeededEventArgs e = new FontNeededEventArgs();
                            baustein.OnFontNeeded(e);
                            if (e.Font == null)
                                e.Font = FontNeededEventArgs.DefaultFont;

                            RtfTabellenCreator tabCreator = new RtfTabellenCreator(baustein, e.Font, altersReport, zeilen, tabellenWerte, false);
                            result.Add(tabCreator.GetTabelle());
                        }
                        else
                            result.Add(String.Empty);
                    }
                    else
                        result.Add(String.Empty);
                }
                else if (Typ == BausteinKuerzelTyp.OPOSTabelle)
                {
                    // Becomes true as soon as any column meets any open item, whatever the column
                    // type, so an empty item list or an empty column set produces an empty string.
                    bool erzeugt = false;
                    string tabellenZellenDef = arguments[ArgumentenNamen.Tabelle] != null ? arguments[ArgumentenNamen.Tabelle].Text : string.Empty;
                    TabelleOPOSTabelle tabelle = new TabelleOPOSTabelle();
                    tabelle.Init(baustein.CurrentTextTyp(), tabellenZellenDef);
                    PersKontoNummer(baustein, arguments);

                    // Open items are read at StichTagFibu, filtered by the resolved accounts and
                    // document numbers.
                    var bausteinOpose = baustein.GetObjectManager().GetOpose(baustein.BausteinAdresse, baustein.StichTagFibu, false, perskontoNummern,
                                                                      belegnummern);
                    Dictionary<SpaltenDefinition, Dictionary<long, Zellenwert>> tabellenWerte = new Dictionary<SpaltenDefinition, Dictionary<long, Zellenwert>>();
                    foreach (SpaltenDefinition spalte in tabelle.Spalten)
                    {
                        // Columns form the outer loop and items the inner loop. Each column keeps
                        // its own counter, so row i in every column belongs to the i-th item of
                        // the same enumeration.
                        long zeilenIdx = -1;
                        tabellenWerte.Add(spalte, new Dictionary<long, Zellenwert>());
                        foreach (BausteinOpos opos in bausteinOpose)
                        {
                            if (spalte.Typ == TabellenSpaltenTypen.SpalteBelegNr)
                                tabellenWerte[spalte][++zeilenIdx] = new Zellenwert(opos.Belegnummer);
                            else if (spalte.Typ == TabellenSpaltenTypen.SpalteBelegNr2)
                            {
                                // The second document number and the booking text come from the
                                // cached booking lookup. If no booking is found, or it lacks the
                                // value, the cell holds an empty string.
                                BausteinBuchung buchung = GetOPOSErfassung(baustein, opos);
                                tabellenWerte[spalte][++zeilenIdx] = new Zellenwert(buchung != null ? (buchung.Belegnummer2 ?? string.Empty) : string.Empty);
                            }
                            else if (spalte.Typ == TabellenSpaltenTypen.SpalteBuchungstext)
                            {
                                BausteinBuchung buchung = GetOPOSErfassung(baustein, opos);
                                tabellenWerte[spalte][++zeilenIdx] = new Zellenwert(buchung != null ? (buchung.Text ?? string.Empty) : string.Empty);
                            }
                            else if (spalte.Typ == TabellenSpaltenTypen.SpalteDatum)
                                tabellenWerte[spalte][++zeilenIdx] = new Zellenwert(opos.Belegdatum.ToString("dd.MM.yyyy"));
                            else if (spalte.Typ == TabellenSpaltenTypen.SpalteFaelligkeitsdatum)
                                tabellenWerte[spalte][++zeilenIdx] = new Zellenwert(opos.Faelligkeitsdatum.ToString("dd.MM.yyyy"));
                            else if (spalte.Typ == TabellenSpaltenTypen.SpalteBetrag)
                                tabellenWerte[spalte][++zeilenIdx] = new Zellenwert(opos.Rechnung.ToString(Baustein.FormatDecimal));
                            else if (spalte.Typ == TabellenSpaltenTypen.SpalteZahlung)
                                tabellenWerte[spalte][++zeilenIdx] = new Zellenwert(opos.Zahlung.ToString(Baustein.FormatDecimal));
                            else if (spalte.Typ == TabellenSpaltenTypen.SpalteSumme)
                                tabellenWerte[spalte][++zeilenIdx] = new Zellenwert(opos.Rest.ToString(Baustein.FormatDecimal));

                            erzeugt = true;
                        }
                    }
                    // One row index per open item, counted in the same enumeration order used for
                    // the cells above.
                    List<long> zeilen = new List<long>();
                    foreach (BausteinOpos opose in bausteinOpose)
                        zeilen.Add(zeilen.Count);

                    if (erzeugt)
                    {
                        FontNeededEventArgs e = new FontNeededEventArgs();
                        baustein.OnFontNeeded(e);
                        if (e.Font == null)
                            e.Font = FontNeededEventArgs.DefaultFont;
                        RtfTabellenCreator tabCreator = new RtfTabellenCreator(baustein, e.Font, tabelle, zeilen, tabellenWerte, false);
                        result.Add(tabCreator.GetTabelle());
                    }
                    else
                        result.Add(String.Empty);
                }
                else if (Typ == BausteinKuerzelTyp.OPOSSumme)
                {
                    // The cut-off date comes from the call's arguments (for example Jahr),
                    // relative to StichTagFibu.
                    DateTime zeitraum = baustein.GetZeitraumDateTimeEx(baustein.BausteinAdresse, Typ, baustein.StichTagFibu, arguments);
                    PersKontoNummer(baustein, arguments);

                    var opose = baustein.GetObjectManager().GetOpose(baustein.BausteinAdresse, zeitraum, false, perskontoNummern,
                                                                      belegnummern);
                    // Adds up the remaining amounts of all matched items, including negative ones.
                    // For example, rests of 100.00 and -20.50 give 79.50, which FormattedValue
                    // then renders according to the arguments.
                    decimal summe = 0;
                    foreach (BausteinOpos opos in opose)
                        summe += opos.Rest;

                    result.Add(Baustein.FormattedValue(arguments, summe));
                }
                else
                    result.Add("Unbekannter OPOS Kürzel " + Typ.Nummer + "!");

                // Clears the account list so that the next placeholder resolves its own accounts.
                perskontoNummern = null;
                return result;
            }

            result.Add(String.Empty);
            return result;
        }

        /// <summary>
        /// Serves the dunning types. It resolves the accounts, loads the parameters and then the
        /// dunnings. That order is required, because GetMahnungen reads the mahnParameter field
        /// that GetMahnParameter fills. If there are no dunnings the result is a single empty
        /// string. The list types add one entry per dunned document, and when nothing matches they
        /// return an empty list.
        /// </summary>
        private List<string> GetKuerzelValueMahnungen(Baustein baustein, ArgumentNameCollection arguments)
        {
            List<string> result = new List<string>();

            PersKontoNummer(baustein, arguments);
            // Must run before GetMahnungen; the returned value is used further down only by the
            // interest-rate branch.
            var param = GetMahnParameter(baustein);

            var mahn = GetMahnungen(baustein, arguments);
            if (mahn == null)
            {
                result.Add(String.Empty);
                return result;
            }

            if (Typ == BausteinKuerzelTyp.OPOSMhngTabelle)
            {
                string tabellenZellenDef = arguments[ArgumentenNamen.Tabelle] != null ? arguments[ArgumentenNamen.Tabelle].Text : string.Empty;
                TabelleOPOSMhngTabelle tabelle = new TabelleOPOSMhngTabelle();
                tabelle.Init(baustein.CurrentTextTyp(), tabellenZellenDef);

                var tableValues =
                    new Dictionary<SpaltenDefinition, Dictionary<long, Zellenwert>>();
                // The loops go column, then account, then document. Each column has its own row
                // counter, so row i lines up across columns in account order and then document
                // order. Accounts without dunning data add no rows.
                foreach (var spalte in tabelle.Spalten)
                {
                    long zeilenIdx = -1;
                    tableValues.Add(spalte, new Dictionary<long, Zellenwert>());
                    foreach (var persKonto in perskontoNummern)
                    {
                        BausteinMahnungKonto konto;
                        if (mahn.TryGetMahnKonto(persKonto, out konto))
                        {
                            foreach (var oposMahnung in konto.Belege)
                            {
                                if (spalte.Typ == TabellenSpaltenTypen.SpalteBelegNr)
                                    tableValues[spalte][++zeilenIdx] = new Zellenwert(oposMahnung.Belegnummer);
                                else if (spalte.Typ == TabellenSpaltenTypen.SpalteBelegNr2)
                                {
                                    BausteinBuchung buchung = GetOPOSErfassung(baustein, oposMahnung);
                                    tableValues[spalte][++zeilenIdx] = new Zellenwert(buchung != null ? (buchung.Belegnummer2 ?? string.Empty) : string.Empty);
                                }
                                else if (spalte.Typ == TabellenSpaltenTypen.SpalteBuchungstext)
                                {
                                    BausteinBuchung buchung = GetOPOSErfassung(baustein, oposMahnung);
                                    tableValues[spalte][++zeilenIdx] = new Zellenwert(buchung != null ? (buchung.Text ?? string.Empty) : string.Empty);
                                }
                                else if (spalte.Typ == TabellenSpaltenTypen.SpalteDatum)
                                    tableValues[spalte][++zeilenIdx] = new Zellenwert(oposMahnung.Belegdatum.ToString("dd.MM.yyyy"));
                                else if (spalte.Typ == TabellenSpaltenTypen.SpalteFaelligkeitsdatum)
                                    tableValues[spalte][++zeilenIdx] = new Zellenwert(oposMahnung.FaelligBelegDatum.ToString("dd.MM.yyyy"));
                                else if (spalte.Typ == TabellenSpaltenTypen.SpalteBetrag)
                                    tableValues[spalte][++zeilenIdx] = new Zellenwert(oposMahnung.Rechnung.ToString(Baustein.FormatDecimal));
                                else if (spalte.Typ == TabellenSpaltenTypen.SpalteZahlung)
                                    tableValues[spalte][++zeilenIdx] = new Zellenwert(oposMahnung.Zahlung.ToString());
                                else if (spalte.Typ == TabellenSpaltenTypen.SpalteZinsen)
                                    tableValues[spalte][++zeilenIdx] = new Zellenwert(oposMahnung.Zinsen.ToString());
                                else if (spalte.Typ == TabellenSpaltenTypen.SpalteSumme)
                                    tableValues[spalte][++zeilenIdx] = new Zellenwert(oposMahnung.Rest.ToString());
                                else if (spalte.Typ == TabelleOPOSMhngTabelle.SpalteSummePlusZinsen)
                                    tableValues[spalte][++zeilenIdx] = new Zellenwert((oposMahnung.Rest + oposMahnung.Zinsen).ToString());
                                else if (spalte.Typ == TabellenSpaltenTypen.SpalteFaelligTage)
                                    tableValues[spalte][++zeilenIdx] = new Zellenwert(oposMahnung.FaelligeTage.ToString());
                                else if (spalte.Typ == TabellenSpaltenTypen.SpalteMahnzaehler)
                                    tableValues[spalte][++zeilenIdx] = new Zellenwert(oposMahnung.Mahnstufe.ToString());
                            }
                        }
                    }
                }
                // Counts one row for each dunned document of each found account, in the same order
                // used to fill the cells.
                List<long> zeilen = new List<long>();
                foreach (var persKonto in perskontoNummern)
                {
                    BausteinMahnungKonto konto;
                    if (mahn.TryGetMahnKonto(persKonto, out konto))
                    {
                        foreach (var oposMahnung in konto.Belege)
                            zeilen.Add(zeilen.Count);
                    }
                }

                // The table is rendered whenever the dunnings contain any account, even one
                // outside the resolved list.
                if (mahn.CountKonten > 0)
                {
                    FontNeededEventArgs e = new FontNeededEventArgs();
                    baustein.OnFontNeeded(e);
                    if (e.Font == null)
                        e.Font = FontNeededEventArgs.DefaultFont;
                    RtfTabellenCreator tabCreator = new RtfTabellenCreator(baustein, e.Font, tabelle, zeilen, tableValues, false);
                    result.Add(tabCreator.GetTabelle());
                }
                else
                    result.Add(String.Empty);
            }
            else if (Typ == BausteinKuerzelTyp.OPOSMhngSumBetrag)
            {
                // Sums the remaining amounts over the resolved accounts that have dunning data.
                // The interest, fee and total branches below follow the same pattern.
                decimal sum = 0;
                foreach (var persKonto in perskontoNummern)
                {
                    BausteinMahnungKonto konto;
                    if (mahn.TryGetMahnKonto(persKonto, out konto))
                        sum += konto.GetSummeRest();
                }
                result.Add(Baustein.FormattedValue(arguments, sum));
            }
            else if (Typ == BausteinKuerzelTyp.OPOSMhngZinsen)
            {
                decimal zins = 0;
                int aktMahnStufe = 0;
                List<int> vergebeneMahnstufen = new List<int>();
                // With interest switched on in the parameters, the general rate applies. Otherwise
                // the rate is derived from the dunning levels that actually occur.
                if (param.GetMitZinsen())
                    zins = param.GetZinssatz();
                else
                {
                    foreach (var persKonto in perskontoNummern)
                    {
                        BausteinMahnungKonto konto;
                        if (!mahn.TryGetMahnKonto(persKonto, out konto))
                            continue;

                        foreach (var oposMahnung in konto.Belege)
                        {
                            // Collects each distinct dunning level once and tracks the highest one
                            // seen.
                            if (!vergebeneMahnstufen.Contains(oposMahnung.Mahnstufe))
                            {
                                vergebeneMahnstufen.Add(oposMahnung.Mahnstufe);
                                if (aktMahnStufe < oposMahnung.Mahnstufe)
                                    aktMahnStufe = oposMahnung.Mahnstufe;
                            }
                        }
                    }

                    // Sort followed by Reverse puts the levels in descending order, for example
                    // {3, 1, 2} becomes [3, 2, 1].
                    vergebeneMahnstufen.Sort();
                    vergebeneMahnstufen.Reverse();

                    if (vergebeneMahnstufen.Count > 0)
                    {
                        // MahnbriefHoechsterStufe takes the rate of the highest level found.
                        if (param.MahnbriefHoechsterStufe)
                            zins = param.GetZinssatz(aktMahnStufe);
                        else
                        {
                            // Each selected level overwrites zins, so the lowest selected level
                            // wins in the end. For example, with levels [3, 2, 1] and levels 3 and
                            // 1 selected, the rate of level 1 remains. If no level is selected,
                            // zins stays 0.
                            foreach (int mahnstufe in vergebeneMahnstufen)
                            {
                                if (param.GetAusgewaehlt(mahnstufe))
                                    zins = param.GetZinssatz(mahnstufe);
                            }
                        }
                    }
                }
                result.Add(Baustein.FormattedValue(arguments, zins));
            }
            else if (Typ == BausteinKuerzelTyp.OPOSMhngSumZinsen)
            {
                decimal zins = 0;
                foreach (var persKonto in perskontoNummern)
                {
                    BausteinMahnungKonto konto;
                    if (mahn.TryGetMahnKonto(persKonto, out konto))
                        zins += konto.GetSummeZinsen();
                }
                result.Add(Baustein.FormattedValue(arguments, zins));
            }
            else if (Typ == BausteinKuerzelTyp.OPOSMhngSumGebuehr)
            {
                decimal gebuehr = 0;
                foreach (var persKonto in perskontoNummern)
                {
                    BausteinMahnungKonto konto;
                    if (mahn.TryGetMahnKonto(persKonto, out konto))
                        gebuehr += konto.GetZhlgMahngebuehr();
                }
                result.Add(Baustein.FormattedValue(arguments, gebuehr));
            }
            else if (Typ == BausteinKuerzelTyp.OPOSMhngGesZhlgBetrag)
            {
                decimal summe = 0;
                foreach (var persKonto in perskontoNummern)
                {
                    BausteinMahnungKonto konto;
                    if (mahn.TryGetMahnKonto(persKonto, out konto))
                        summe += konto.GetSummeRest() + konto.GetSummeZinsen() + konto.GetZhlgMahngebuehr();
                }
                result.Add(Baustein.FormattedValue(arguments, summe));
            }
            else if (Typ == BausteinKuerzelTyp.OPOSMhngBelegNr)
            {
                // Each list type below adds one string per dunned document, walking accounts in
                // list order and then their documents in order.
                foreach (var persKonto in perskontoNummern)
                {
                    BausteinMahnungKonto konto;
                    if (mahn.TryGetMahnKonto(persKonto, out konto))
                    {
                        foreach (var oposMahnung in konto.Belege)
                            result.Add(oposMahnung.Belegnummer);
                    }
                }
            }
            else if (Typ == BausteinKuerzelTyp.OPOSMhngDatum)
            {
                foreach (var persKonto in perskontoNummern)
                {
                    BausteinMahnungKonto konto;
                    if (mahn.TryGetMahnKonto(persKonto, out konto))
                        foreach (var oposMahnung in konto.Belege)
                            result.Add(oposMahnung.Belegdatum.ToString("dd.MM.yyyy"));
                }
            }
            else if (Typ == BausteinKuerzelTyp.OPOSMhngFaellig)
            {
                foreach (var persKonto in perskontoNummern)
                {
                    BausteinMahnungKonto konto;
                    if (mahn.TryGetMahnKonto(persKonto, out konto))
                        foreach (var oposMahnung in konto.Belege)
                            result.Add(oposMahnung.FaelligBelegDatum.ToString("dd.MM.yyyy"));
                }
            }
            else if (Typ == BausteinKuerzelTyp.OPOSMhngBetrag)
            {
                foreach (var persKonto in perskontoNummern)
                {
                    BausteinMahnungKonto konto;
                    if (mahn.TryGetMahnKonto(persKonto, out konto))
                        foreach (var oposMahnung in konto.Belege)
                            result.Add(oposMahnung.Rechnung.ToString(Baustein.FormatDecimal));
                }
            }
            else if (Typ == BausteinKuerzelTyp.OPOSMhngRest)
            {
                foreach (var persKonto in perskontoNummern)
                {
                    BausteinMahnungKonto konto;
                    if (mahn.TryGetMahnKonto(persKonto, out konto))
                        foreach (var oposMahnung in konto.Belege)
                            result.Add(oposMahnung.Rest.ToString(Baustein.FormatDecimal));
                }
            }
            else if (Typ == BausteinKuerzelTyp.OPOSMhngMZ)
            {
                foreach (var persKonto in perskontoNummern)
                {
                    BausteinMahnungKonto konto;
                    if (mahn.TryGetMahnKonto(persKonto, out konto))
                        foreach (var oposMahnung in konto.Belege)
                            result.Add(oposMahnung.Mahnstufe.ToString());
                }
            }
            else if (Typ == BausteinKuerzelTyp.OPOSMhngBelegNr2)
            {
                foreach (var persKonto in perskontoNummern)
                {
                    BausteinMahnungKonto konto;
                    if (mahn.TryGetMahnKonto(persKonto, out konto))
                    {
                        foreach (var oposMahnung in konto.Belege)
                        {
                            // The booking lookup goes through the dunning document's account
                            // number and document number, and for PgMandant also through its
                            // open-item document id.
                            BausteinBuchung buchung = GetOPOSErfassung(baustein, oposMahnung);
                            result.Add(buchung != null ? (buchung.Belegnummer2 ?? string.Empty) : string.Empty);
                        }
                    }
                }
            }
            else if (Typ == BausteinKuerzelTyp.OPOSMhngBuchText)
            {
                foreach (var persKonto in perskontoNummern)
                {
                    BausteinMahnungKonto konto;
                    if (mahn.TryGetMahnKonto(persKonto, out konto))
                    {
                        foreach (var oposMahnung in konto.Belege)
                        {
                            BausteinBuchung buchung = GetOPOSErfassung(baustein, oposMahnung);
                            result.Add(buchung != null ? (buchung.Text ?? string.Empty) : string.Empty);
                        }
                    }
                }
            }

            return result;
        }

        /// <summary>
        /// Merges the items for one Zeitraum into the sorted row map. The key carries account,
        /// document, dates and name, so the same item found under several Zeiträume shares one row.
        /// Within a single Zeitraum the first item for a key is kept and any later duplicate is
        /// ignored.
        /// </summary>
        private void SetAltersreportValues(SortedDictionary<OPOSKey, Dictionary<int, BausteinOpos>> oposSpaltenWerte, List<BausteinOpos> opose, int zeitraum)
        {
            Dictionary<int, BausteinOpos> curDic = null;
            foreach (BausteinOpos opos in opose)
            {
                OPOSKey key = new OPOSKey(opos.Kontonummer, opos.Kontobezeichnung, opos.Belegnummer, opos.Belegdatum, opos.Faelligkeitsdatum);
                // Row identity follows the map's comparer, which is due date, account number and
                // then document number.
                if (!oposSpaltenWerte.TryGetValue(key, out curDic))
                {
                    curDic = new Dictionary<int, BausteinOpos>();
                    oposSpaltenWerte.Add(key, curDic);
                }
                if (!curDic.ContainsKey(zeitraum))
                    curDic.Add(zeitraum, opos);
            }
        }

        /// <summary>
        /// Fills perskontoNummern and belegnummern only when perskontoNummern is null, so within
        /// one request the accounts are resolved once. There are three sources, tried in order: a
        /// positive Nummer argument, which gives one account; a Kontenbereich definition; or the
        /// host's PersKontoNeeded event.
        /// </summary>
        private void PersKontoNummer(Baustein baustein, ArgumentNameCollection arguments)
        {
            if (perskontoNummern == null)
            {
                perskontoNummern = new List<string>();
                belegnummern = new List<string>();

                // A positive Zahl takes priority over every other source and yields exactly one
                // account.
                if (arguments[ArgumentenNamen.Nummer] != null && arguments[ArgumentenNamen.Nummer].Zahl > 0)
                {
                    perskontoNummern.Add(arguments[ArgumentenNamen.Nummer].Zahl.ToString());
                }
                else if (Baustein.GetKontenFindung(arguments) == KontenFindung.Kontenbereich)
                {
                    // Both account sets from GetPersonenkonten are searched, so an entry matches
                    // if it exists in either set.
                    BausteinKonten[] kontenDeb = new BausteinKonten[]
                    {
                        baustein.GetPersonenkonten(baustein.BausteinAdresse, true),
                        baustein.GetPersonenkonten(baustein.BausteinAdresse, false),
                    };
                    string kontendefinition = arguments[ArgumentenNamen.KontenDefinition] != null ? arguments[ArgumentenNamen.KontenDefinition].Text : string.Empty;

                    if (!String.IsNullOrEmpty(kontendefinition))
                    {
                        // The definition is a semicolon-separated list of single numbers and
                        // von-bis ranges. Empty entries, such as one left by a trailing ';', are
                        // skipped.
                        foreach (string temp in kontendefinition.Split(';'))
                        {
                            if (String.IsNullOrEmpty(temp))
                                continue;
                            if (!temp.Contains("-"))
                            {
                                string kto = temp.Trim();
                                foreach (BausteinKonten kontoTmp in kontenDeb)
                                {
                                    // A single entry is added as its trimmed text, only once, and
                                    // only if one of the sets contains it.
                                    if (kontoTmp.FindKontoByNummer(kto) != null && !perskontoNummern.Contains(kto))
                                    {
                                        perskontoNummern.Add(kto);
                                        break;
                                    }
                                }
                            }
                            else
                            {
                                // Only the first two parts of a range are used, and both must
                                // parse as unsigned integers; otherwise the entry is ignored.
                                string[] strKtoFromTo = temp.Split('-');
                                UInt64 kontoVon, kontoBis;
                                if (UInt64.TryParse(strKtoFromTo[0].Trim(), out kontoVon)
                                    && UInt64.TryParse(strKtoFromTo[1].Trim(), out kontoBis))
                                {
                                    // Reversed bounds are swapped, so "10099-10000" covers the
                                    // same accounts as "10000-10099".
                                    if (kontoBis < kontoVon)
                                    {
                                        UInt64 tmp = kontoVon;
                                        kontoVon = kontoBis;
                                        kontoBis = tmp;
                                    }

                                    foreach (BausteinKonten kontenTmp in kontenDeb)
                                    {
                                        foreach (BausteinKonto konto in kontenTmp)
                                        {
                                            UInt64 tempKonto;
                                            // Accounts in range are added as the parsed number's
                                            // text, so an account "010005" is stored as "10005".
                                            // Duplicates are skipped.
                                            if (UInt64.TryParse(konto.Nummer, out tempKonto)
                                                && tempKonto >= kontoVon && tempKonto <= kontoBis
                                                && !perskontoNummern.Contains(tempKonto.ToString()))
                                                perskontoNummern.Add(tempKonto.ToString());
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
                else
                {
                    // Without an explicit number or range, the host supplies the accounts, and
                    // optionally the document numbers, through the PersKontoNeeded event.
                    PersKontoNeededEventArgs e = new PersKontoNeededEventArgs();
                    baustein.OnPersKontoNeeded(e);
                    perskontoNummern.AddRange(e.GetNummern());
                    if (e.Belegnummern != null)
                        belegnummern = new List<string>(e.Belegnummern);
                }
            }
        }

        /// <summary>
        /// Returns the dunning parameters for the address type: the VbMandant path loads them
        /// through Fibu.MahnungManager, and the PgMandant path through MahnParameterManager. Once
        /// loaded they are not reloaded for another address until ClearOnDispose. For other address
        /// types the result is null.
        /// </summary>
        private BausteinMahnParameter GetMahnParameter(Baustein baustein)
        {
            if (baustein.BausteinAdresse.Typ == BausteinAdresse.BausteinAdresseTyp.VbMandant)
            {
                if (mahnParameter == null)
                    mahnParameter = new BausteinMahnParameter(Fibu.MahnungManager.LoadMahnParameter(baustein.GetMand(baustein.BausteinAdresse.VbMandant.Nummer)));

                return mahnParameter;
            }
            else if (baustein.BausteinAdresse.Typ == BausteinAdresse.BausteinAdresseTyp.PgMandant)
            {
                if (mahnParameter == null)
                    mahnParameter = new BausteinMahnParameter(baustein.GetManagerPoolEx().GetManager<MahnParameterManager>().LoadMahnParameter(baustein.BausteinAdresse.PgMandant.Id, true));

                return mahnParameter;

            }
            return null;
        }

        /// <summary>
        /// Loads the dunnings at the cut-off date derived from the arguments, restricted to the
        /// resolved accounts and document numbers. It returns null when no data exists or when the
        /// address type is neither VbMandant nor PgMandant.
        /// </summary>
        private BausteinMahnungKonten GetMahnungen(Baustein baustein, ArgumentNameCollection arguments)
        {
            DateTime stichtag = baustein.GetZeitraumDateTimeEx(baustein.BausteinAdresse, Typ, baustein.StichTagFibu, arguments);

            if (baustein.BausteinAdresse.Typ == BausteinAdresse.BausteinAdresseTyp.VbMandant)
            {
                Fibu.Mahnungen mahn;
                // Dunnings for a VbMandant are cached per cut-off date. On a cache miss the host
                // may supply them through the filter event, and otherwise they are loaded from the
                // Fibu data.
                if (!mahnungenVb.TryGetValue(stichtag, out mahn))
                {
                    BausteinFilterMahnungenVb mahnungen = new BausteinFilterMahnungenVb(Typ, baustein.BausteinAdresse.VbMandant.Nummer, stichtag);
                    baustein.OnBausteinFilter(new BausteinFilterEventArgs(mahnungen));
                    if (mahnungen.FilterEnabled)
                        mahn = mahnungen.Mahnungen;
                    else
                        mahn = Fibu.MahnungManager.LoadMahnungen(baustein.GetCentralOrg(), baustein.GetMand(baustein.BausteinAdresse.VbMandant.Nummer), stichtag, null);

                    mahnungenVb.Add(stichtag, mahn);
                }

                if (mahn != null)
                {
                    // Only numeric account numbers reach the filter: text that does not parse
                    // becomes 0 and is removed, as in the aging report.
                    List<string> lstNr = new List<string>(perskontoNummern);
                    List<UInt64> uPersKontoNummern = new List<ulong>(Array.ConvertAll(lstNr.ToArray(),
                        x =>
                        {
                            ulong res;
                            if (UInt64.TryParse(x, out res))
                                return res;
                            return (UInt64)0;
                        }));
                    uPersKontoNummern.RemoveAll(x => x == 0);
                    // Reads the VbMandant part of the cached parameters.
                    return new BausteinMahnungKonten(mahn.GetMahnungen(mahnParameter.VbMahnParameter, uPersKontoNummern, belegnummern));
                }
            }
            else if (baustein.BausteinAdresse.Typ == BausteinAdresse.BausteinAdresseTyp.PgMandant)
            {
                using (Vallalia.Rechnungswesen.Mahnwesen.MahnungManager man = new Vallalia.Rechnungswesen.Mahnwesen.MahnungManager(baustein.GetManagerPoolEx()))
                {
                    // Maps each account to the full list of requested document numbers. For
                    // example, accounts 10001 and 10002 with documents [R1] give {10001: [R1],
                    // 10002: [R1]}. With no document numbers the lists stay empty.
                    Dictionary<string, List<string>> kontenNummern = new Dictionary<string, List<string>>(StringComparer.OrdinalIgnoreCase);
                    foreach (string str in perskontoNummern ?? new List<string>())
                    {
                        if (!kontenNummern.ContainsKey(str))
                            kontenNummern.Add(str, new List<string>());

                        foreach (string belegnr in belegnummern ?? new List<string>())
                            kontenNummern[str].Add(belegnr);
                    }

                    // The manager is disposed when the using block ends, after the dunnings have
                    // been loaded.
                    return new BausteinMahnungKonten(man.LoadMahnungenByKontenNrs(mahnParameter.PgMahnParameter, stichtag, kontenNummern));
                }
            }

            return null;
        }

        /// <summary>
        /// Dunning documents without a PgBeleg pass id 0, which skips the PgMandant booking lookup.
        /// </summary>
        private BausteinBuchung GetOPOSErfassung(Baustein baustein, BausteinMahnungBeleg beleg)
        {
            return GetOPOSErfassung(baustein, beleg.Konto.Kontonummer, beleg.Belegnummer, beleg.PgBeleg?.OposBelegId ?? 0);
        }

        /// <summary>
        /// Open items without a PgOpos pass id 0, with the same effect.
        /// </summary>
        private BausteinBuchung GetOPOSErfassung(Baustein baustein, BausteinOpos opos)
        {
            return GetOPOSErfassung(baustein, opos.Kontonummer, opos.Belegnummer, opos.PgOpos?.OposBelegId ?? 0);
        }

        /// <summary>
        /// Returns the booking behind an open-item document. Results, including null, are cached
        /// per account and document, and an empty account or document number gives null without
        /// caching.
        /// </summary>
        private BausteinBuchung GetOPOSErfassung(Baustein baustein, string kontonummer, string belegnummer, long pgOposBelegId)
        {
            if (string.IsNullOrEmpty(kontonummer))
                return null;
            if (string.IsNullOrEmpty(belegnummer))
                return null;

            Dictionary<string, BausteinBuchung> buchungen;
            if (!oposErfassungen.TryGetValue(kontonummer, out buchungen))
            {
                buchungen = new Dictionary<string, BausteinBuchung>(StringComparer.OrdinalIgnoreCase);

                oposErfassungen.Add(kontonummer, buchungen);
            }

            BausteinBuchung result;
            if (buchungen.TryGetValue(belegnummer, out result))
                return result;

            if (baustein.BausteinAdresse.Typ == BausteinAdresse.BausteinAdresseTyp.VbMandant)
            {
                if (AuthContext.Mode != AuthenticationMode.MandantDB) // guess: other-version Mandant, the client-database mode
                {
                    IErfassung vallaliaOposErf = null;
                    long kto;
                    // The account number has to parse as a positive long; otherwise nothing is
                    // queried and null is cached.
                    if (long.TryParse(kontonummer, out kto) && kto > 0)
                    {
                        List<OPOSErfassung> erfList = OPOSManager.GetErfassungen<OPOSErfassung>(baustein.VallaliaLw,
                            baustein.GetMand(baustein.BausteinAdresse.VbMandant.Nummer), (ulong)kto, belegnummer, null);
                        // Takes the OPOS entry of the first result that has one.
                        foreach (OPOSErfassung erf in erfList)
                        {
                            if (erf.Erfassungen.TryGetValue(VallaliaErfType.OPOS, out vallaliaOposErf))
                                break;
                        }
                    }

                    result = vallaliaOposErf == null ? null : new BausteinBuchung(vallaliaOposErf);
                }
            }
            else if (baustein.BausteinAdresse.Typ == BausteinAdresse.BausteinAdresseTyp.PgMandant)
            {
                // PgMandant bookings are looked up by open-item document id, and only ids above 0
                // are queried. When several bookings come back, the first one is used.
                if (pgOposBelegId > 0)
                {
                    List<BuchungBilanzBase> pgList;
                    using (var man = new OposManager(baustein.GetManagerPoolEx()))
                    {
                        man.LoadBuchungen(baustein.BausteinAdresse.PgMandant.Id, new[] { pgOposBelegId }).TryGetValue(pgOposBelegId, out pgList);
                    }

                    if (pgList != null && pgList.Count > 0)
                        result = new BausteinBuchung(pgList[0]);
                }
            }

            // The result is stored even when it is null, so a document without a booking is not
            // queried again.
            buchungen.Add(belegnummer, result);
            return result;
        }

        /// <summary>
        /// Empties all caches and nulls both number lists, so that reuse starts from fresh lookups.
        /// </summary>
        protected internal override void ClearOnDispose()
        {
            base.ClearOnDispose();

            mahnParameter = null;
            mahnungenVb.Clear();
            oposErfassungen.Clear();

            perskontoNummern = null;
            belegnummern = null;
        }

        /// <summary>
        /// Orders the aging rows by due date, then by account number and document number, so the
        /// table runs from the earliest to the latest due date.
        /// </summary>
        private class OPOSKEyComparer : IComparer<OPOSKey>
        {
            /// <summary>
            /// The SortedDictionary uses this comparer rather than Equals, so two keys count as one
            /// row only when due date, account number and document number all match.
            /// </summary>
            public int Compare(OPOSKey x, OPOSKey y)
            {
                // An earlier due date sorts first whatever the account, so the table runs by due
                // date.
                int cmp = x.Faelligkeitsdatum.CompareTo(y.Faelligkeitsdatum);
                if (cmp != 0)
                    return cmp;
                // When due dates are equal, the ordinal comparison goes character by character, so
                // "10002" comes before "9000".
                cmp = String.CompareOrdinal(x.Kontonummer, y.Kontonummer);
                if (cmp != 0)
                    return cmp;
                // The document number decides last; two items equal on all three fields share one
                // row.
                return String.CompareOrdinal(x.Belegnummer, y.Belegnummer);
            }
        }

        /// <summary>
        /// Key for one aging-report row. Besides the fields that identify a row, it also carries
        /// the account name and the document date so that they can be displayed.
        /// </summary>
        [DebuggerDisplay("{Kontonummer} - {Belegnummer}")]
        struct OPOSKey : IEquatable<OPOSKey>
        {
            private readonly string kontonummer;
            private readonly string kontobezeichnung;
            private readonly string belegnummer;
            private readonly DateTime belegdatum;
            private readonly DateTime faelligkeitsdatum;
            private readonly int hashCode;

            internal OPOSKey(string kontonummer, string kontobezeichnung, string belegnummer, DateTime belegdatum, DateTime faelligkeitsdatum)
            {
                this.kontonummer = kontonummer;
                this.kontobezeichnung = kontobezeichnung;
                this.belegnummer = belegnummer;
                this.belegdatum = belegdatum;
                this.faelligkeitsdatum = faelligkeitsdatum;
                // The hash is computed once from account and document number, so both must be
                // non-null here, or GetHashCode throws a NullReferenceException.
                hashCode = (kontonummer.GetHashCode() + belegnummer.GetHashCode()).GetHashCode();

            }

            public string Kontonummer
            {
                get
                { return kontonummer; }
            }

            public string Kontobezeichnung
            {
                get
                { return kontobezeichnung; }
            }

            public string Belegnummer
            {
                get
                { return belegnummer; }
            }

            public DateTime Belegdatum
            {
                get
                { return belegdatum; }
            }

            public DateTime Faelligkeitsdatum
            {
                get
                { return faelligkeitsdatum; }
            }

            public override int GetHashCode()
            {
                return hashCode;
            }

            public override bool Equals(object obj)
            {
                if (obj is OPOSKey)
                    return Equals((OPOSKey)obj);
                return false;
            }

            public override string ToString()
            {
                return $"{Kontonummer} - {Belegnummer}";
            }

            #region IEquatable<OPOSKey> Members

            /// <summary>
            /// Equality looks only at account number and document number, both compared by ordinal
            /// string equality.
            /// </summary>
            public bool Equals(OPOSKey other)
            {
                return other.Kontonummer == Kontonummer
                       && String.Equals(other.Belegnummer, Belegnummer);
            }

            #endregion
        }
    }
}
