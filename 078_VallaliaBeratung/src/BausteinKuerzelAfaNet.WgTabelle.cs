/*
 * Builds an RTF table of fixed assets from the asset module for a text building block. Arguments
 * pick the table name, the asset origin, the balance view and consolidation, and the block's
 * filter event shapes which positions are loaded. A main period is found from the balance date,
 * then each column of the table definition receives one cell per asset and then one per IAB entry,
 * stored by column and row index. Rows line up across columns because every column restarts at -1
 * and its matching branch increments once per item. The shared static period flag on Baustein is
 * switched on for the whole run and restored in finally.
 */
using System;
using System.Collections.Generic;
using System.Linq;


using Vallalia.Anlag.Lib;
using Vallalia.BusinessObjects;
using Vallalia.DALC;
using Vallalia.DALC.Adapter;
using Vallalia.ComponentModel;
using Vallalia.Rechnungswesen;
using Vallalia.Stamm;
using C1.C1Preview;
using Vallalia.Beratung.Tabellarisch;
using Vallalia.Beratung.Objects;
using Vallalia.Beratung.Filter;
using DrariRia;
using Vallalia.Stand;
using System.Drawing;

namespace Vallalia.Beratung
{
    #region BausteinKuerzelAfaNet

    /// <summary>
    /// Erstellt eine Tabelle mit WGs aus dem Anlagemodul.
    /// </summary>
    partial class BausteinKuerzelAfaNet : BausteinKuerzelBase
    {
        /// <summary>
        /// Returns the finished RTF table text, or an empty string when no period contains the
        /// balance date or when no row index was produced for any column. Missing arguments fall
        /// back to an empty table name and to 0 for every numeric choice. That 0 is converted to
        /// int and cast to the respective enum, so an absent argument means the enum member with
        /// value 0, not an error.
        /// </summary>
        private string GetWgTabelleValue(Baustein baustein, ArgumentNameCollection arguments)
        {
            // Tabellenname
            string tabellenName = arguments[ArgumentenNamen.Tabelle] != null ? arguments[ArgumentenNamen.Tabelle].Text : string.Empty;
            // Starting value type for the balance view. The explicit selection handled in the
            // switch below can replace it, and the final value decides which HB or SB fields the
            // columns read and which booking view is loaded.
            KontenwertArt kontenwert = baustein.Kontenwert;
            // Default for value types other than Bilanz and BilanzST. With such a type the booking
            // lookups run against the commercial balance, while the HB/SB columns that branch on
            // kontenwert fall to their empty or zero defaults.
            BetrachtungBilanz bilanz = BetrachtungBilanz.Handelsbilanz;
            // Zahl1 carries the asset origin. It goes to both list loaders, to IsValidIabValue in
            // several IAB and date columns, and to the pool GWG check in the AHK column.
            AfaNetWgHerkunft herkunft = (AfaNetWgHerkunft)(int)(arguments[ArgumentenNamen.Zahl1] != null ? arguments[ArgumentenNamen.Zahl1].Zahl : 0);
            // Zahl5 carries the requested balance selection. It is not used directly:
            // CheckKontenwertAuswahl receives it together with the block and returns the selection
            // that actually applies.
            KontenwertAuswahl kwAuswahl = (KontenwertAuswahl)(int)(arguments[ArgumentenNamen.Zahl5] != null ? arguments[ArgumentenNamen.Zahl5].Zahl : 0);
            // Zahl6 is read as a three-state value. Only True or False change the filter below;
            // Default leaves whatever the filter already holds.
            BooleanDefaultable konsolidiert = (BooleanDefaultable)(int)(arguments[ArgumentenNamen.Zahl6] != null ? arguments[ArgumentenNamen.Zahl6].Zahl : 0);
            // Only the two explicit selections replace the value type. Every other result of
            // CheckKontenwertAuswahl keeps baustein.Kontenwert unchanged. Example: selection
            // Steuerbilanz sets BilanzST even when the block itself is configured for Bilanz.
            switch (CheckKontenwertAuswahl(baustein, kwAuswahl))
            {
                case KontenwertAuswahl.Handelsbilanz:
                    // Commercial selection forces the HB fields in all HB/SB columns below.
                    kontenwert = KontenwertArt.Bilanz;
                    break;

                case KontenwertAuswahl.Steuerbilanz:
                    // Tax selection forces the SB fields and, through the next switch, the tax
                    // booking view.
                    kontenwert = KontenwertArt.BilanzST;
                    break;
            }
            // Derives the booking view from the final value type. For example, a Steuerbilanz
            // selection gives BilanzST and then Steuerbilanz. The resulting bilanz value is passed
            // to every booking load and to the pool GWG check, so it must be settled before the
            // loops start.
            switch (kontenwert)
            {
                case KontenwertArt.Bilanz:
                    bilanz = BetrachtungBilanz.Handelsbilanz;
                    break;

                case KontenwertArt.BilanzST:
                    bilanz = BetrachtungBilanz.Steuerbilanz;
                    break;
            }

            // The filter is built for this shortcut's Typ and handed to the block's subscribers.
            // They may set the properties read later, such as IsEinkommensteuer, Steuerart,
            // EstVeranlagungsjahr and LoadKonsolidiert.
            BausteinFilterAfaNet filter = new BausteinFilterAfaNet(Typ);

            // Runs before the consolidation override and before IsEinkommensteuer is first read.
            // Handlers must therefore finish their changes here, and the explicit argument can
            // still overrule them.
            baustein.OnBausteinFilter(new BausteinFilterEventArgs(filter));

            // An explicit True or False argument overrides what the handlers set. Default keeps
            // the filter's current consolidation flag.
            if (konsolidiert != BooleanDefaultable.Default)
                filter.LoadKonsolidiert = konsolidiert == BooleanDefaultable.True;

            // GetZeitraeumeAdd12Month is static and therefore shared by every Baustein. Its
            // previous value is kept here so that the finally block can put it back, whichever way
            // the method ends.
            bool bOrg = Baustein.GetZeitraeumeAdd12Month;
            // Set before the first GetZeitraeume call, so every period lookup in this method runs
            // with the flag on. That includes the main period, the per-column lookups and the
            // creation of plan periods.
            Baustein.GetZeitraeumeAdd12Month = true;

            try
            {
                // ermitteltes Geschaeftsjahr
                DateTime stichtag = baustein.StichTagBilanz;

                // Main period of the report. It bounds all IAB sums in both loops, it is the
                // period given to IsValidIabValue, and it serves as the reference for every column
                // without its own period offset.
                BausteinZeitraum zeitraum = null;

                // Income-tax mode ignores the stored periods and uses the calendar year containing
                // the balance date, from 1 January to 31 December of that year. Otherwise the
                // stored period containing the balance date is taken. If none contains it,
                // zeitraum stays null and the method ends with an empty string.
                if (filter.IsEinkommensteuer)
                {
                    zeitraum = new BausteinZeitraum(new Zeitraum(0, new DateTime(stichtag.Year, 1, 1), new DateTime(stichtag.Year, 12, 31)));
                }
                else
                    zeitraum = GetZeitraeume(baustein).GetZeitraumByDate(stichtag);

                // Stichtag gefunden
                if (zeitraum != null)
                {
                    // Tabellenobjekt
                    TabelleAfaNetWGs tabelleWGs = new TabelleAfaNetWGs();

                    // Init prepares the column definitions iterated below, based on the block's
                    // current text type and the table name from the argument. The set and order of
                    // columns therefore come from the table definition, not from this method.
                    tabelleWGs.Init(baustein.CurrentTextTyp(), tabellenName);
                    // The positions are read by the account, account-label and income-tax-area
                    // lookups for each asset. They are also handed to both list loaders and to
                    // every booking load.
                    AfaWgPositionCollection positionen = null;

                    // Income-tax mode loads positions by the filter's tax type and assessment
                    // year. All other cases pass the whole filter to the loader.
                    if (filter.IsEinkommensteuer)
                        positionen = CheckLoadEinkommensteuerAfaPosCollection(baustein, baustein.BausteinAdresse, filter.Steuerart, filter.EstVeranlagungsjahr);
                    else
                        positionen = CheckLoadAfaPosCollection(baustein, baustein.BausteinAdresse, filter);

                    // Assets and IAB entries are both drawn from the same arguments, positions,
                    // value type, origin, balance date and filter. In every column the assets are
                    // written first and the IAB entries after them, so IAB rows always follow the
                    // asset rows.
                    List<AfaWirtschaftsgut> lWgs = GetWirtschaftsgueter(baustein, arguments, positionen, kontenwert, herkunft, stichtag, filter);
                    // Entries of this list are handled by the second loop. That loop knows only
                    // the number, label and IAB columns.
                    List<AfaAfaWirtschaftsgutAfaIab> lXWgs = GetIabXWg(baustein, arguments, positionen, kontenwert, herkunft, stichtag, filter);

                    // Zeilenkollektion verwenden!!!!
                    List<long> keys = new List<long>();

                    // ZeilenKollektion anhand der Spalten verwalten diese beinhaltet die Werte für die jeweiligen Spalten
                    // also eine Zeile pro Wg also letztlich eine Liste von Wgs
                    Dictionary<SpaltenDefinition, Dictionary<long, Zellenwert>> werte = new Dictionary<SpaltenDefinition, Dictionary<long, Zellenwert>>();

                    // Initialiseriung der Spalten == also die Spaltenkollektion
                    foreach (SpaltenDefinition spalte in tabelleWGs.Spalten)
                    {
                        // The row index restarts for every column, and each matching branch below
                        // writes exactly one cell through ++row. As a result, row n holds the same
                        // asset or IAB entry in every column. A branch that wrote no cell, or
                        // wrote two, would shift every later row of that column.
                        int row = -1;

                        // The column entry is added before the period check. A column skipped by
                        // the continue below therefore still appears in werte, just without any
                        // cells.
                        werte.Add(spalte, new Dictionary<long, Zellenwert>());

                        // Zeitraumreferenz
                        BausteinZeitraum bzr = zeitraum;
                        // End date for the booking loads of this column. It defaults to the main
                        // balance date and only the booking-based columns use it; the IAB sums
                        // always use the main period.
                        DateTime bzrStichtag = stichtag;
                        // Start date for the booking loads of this column. A balance start date
                        // set on the block (anything above DateTime.MinValue) replaces the period
                        // start, unless a column with its own period overrides both further down.
                        DateTime bzrStart = zeitraum.Beginn;
                        if (baustein.StichTagBilanzBeginn > DateTime.MinValue)
                            bzrStart = baustein.StichTagBilanzBeginn;

                        // kuerzel x Zeitraum
                        SpaltenDefinitionWert spalteWert = spalte as SpaltenDefinitionWert;
                        // kuerzel mit spezifischem Zeitraum
                        if (spalteWert != null && spalteWert.Zeitraum != 0)
                        {
                            // Column with a period offset. The target date is derived from the
                            // balance date, this shortcut's Typ and the column's Zeitraum count.
                            // The negated BisStichtag flag is passed as the last argument, so the
                            // same count can yield different dates depending on that flag.
                            bzrStichtag = baustein.GetZeitraumDateTimeEx(baustein.BausteinAdresse, Typ, stichtag, spalteWert.Zeitraum, 0, !spalteWert.BisStichtag);
                            // Outside income-tax mode the target date is matched against the
                            // stored periods. If none matches, a plan period is created, but only
                            // when the column is not marked BisStichtag and its count is positive;
                            // with a negative count or BisStichtag set, bzr stays null. In
                            // income-tax mode the block supplies the period for the date through
                            // GetEStZeitraum.
                            if (!filter.IsEinkommensteuer)
                            {
                                // zeitraum bestimmen
                                bzr = GetZeitraeume(baustein).GetZeitraumByDate(bzrStichtag);
                                // fehlender Zeitraum muss hinzugefuegt werden!!
                                if (bzr == null)
                                {
                                    // nicht bis stichtag => zeitraum hinzufuegen wenn anzahl!=0
                                    if (!spalteWert.BisStichtag && spalteWert.Zeitraum > 0)
                                        bzr = GetZeitraeume(baustein).CheckCreatePlanZeitraum(stichtag, spalteWert.Zeitraum);
                                }
                            }
                            else
                                bzr = baustein.GetEStZeitraum(bzrStichtag);

                            // A resolved column period replaces the start date, overriding both
                            // the main period start and StichTagBilanzBeginn. If bzr is still
                            // null, the continue below skips the column, leaving it with no cells
                            // and no effect on keys.
                            if (bzr != null)
                                bzrStart = bzr.Beginn;
                        }

                        // Referenzobjekt ohne kuerzel
                        if (bzr == null)
                            continue;

                        // Counts the items of this column across both loops. The funding columns
                        // pass it as the funding index. The counter is reset per column but
                        // continues from the assets into the IAB entries.
                        int nr = 0;
                        #region Wirtschaftsgueter
                        // Each asset produces one cell in this column. The column type is compared
                        // with each constant in turn until one matches, so the chain's order
                        // matters only for readability; each type appears in exactly one branch of
                        // this loop.
                        foreach (AfaWirtschaftsgut actWg in lWgs)
                        {
                            // Nummer
                            if (spalte.Typ == TabellenSpaltenTypen.SpalteNummer)
                                werte[spalte][++row] = new Zellenwert(actWg.IsVerdichtetGwg ? string.Empty : actWg.Nummer.ToString());
                            // Bezeichnung
                            else if (spalte.Typ == TabellenSpaltenTypen.SpalteBezeichnung)
                                werte[spalte][++row] = new Zellenwert(actWg.Bezeichnung);
                            // Afa-Konto
                            else if (spalte.Typ == TabelleAfaNetWGs.SpalteAfaKonto)
                            {
                                // Account number from the asset's account position. Compressed GWG
                                // rows show an empty cell even when a position exists.
                                AfaWgKonto pos = positionen.FindWirtschaftsgutKonto(actWg.Id);
                                if (pos != null)
                                    werte[spalte][++row] = new Zellenwert(actWg.IsVerdichtetGwg ? string.Empty : pos.Kontonummer.ToString());
                                else
                                {
                                    // Without an account position, the asset's general position is
                                    // looked up and its label fills the number column.
                                    AfaWgPosition posEst = positionen.FindPosition(actWg);
                                    // die Bezeichnung wird als Info in die Spalte geschrieben!
                                    werte[spalte][++row] = new Zellenwert(posEst.Bezeichnung);
                                }
                            }
                            // Afa-Konto Bezeichnung
                            else if (spalte.Typ == TabelleAfaNetWGs.SpalteAfaKontoBezeichnung)
                            {
                                // Label path: account position, then the block's chart account
                                // with that number, then its label. A chart account that cannot be
                                // found yields an empty cell, not an error text.
                                AfaWgKonto pos = positionen.FindWirtschaftsgutKonto(actWg.Id);
                                if (pos != null)
                                {
                                    // Kontonummer is converted to a string because the block's
                                    // account lookup for its address searches by number text.
                                    BausteinKonto konto = baustein.GetSachkonten(baustein.BausteinAdresse).FindKontoByNummer(pos.Kontonummer.ToString());
                                    if (konto != null)
                                    {
                                        // For compressed GWG rows the position type selects one of
                                        // the fixed texts, "GWG Pool" or "GWG", instead of the
                                        // account label.
                                        AfaWgPosition posAfa = positionen.FindPosition(actWg);
                                        // Other assets receive the chart account's label. The
                                        // block's Kontenfremdbezeichnung setting is passed to
                                        // GetBezeichnung together with false.
                                        if (actWg.IsVerdichtetGwg)
                                        {
                                            if (posAfa.PositionsTyp == AfaPositionsTyp.GWGPool)
                                                werte[spalte][++row] = new Zellenwert("GWG Pool");
                                            else
                                                werte[spalte][++row] = new Zellenwert("GWG");
                                        }
                                        else
                                            werte[spalte][++row] = new Zellenwert(konto.GetBezeichnung(false, baustein.Kontenfremdbezeichnung));
                                    }
                                    else
                                        werte[spalte][++row] = new Zellenwert(string.Empty);
                                }
                                else
                                {
                                    // With no account position, the label of the asset's
                                    // income-tax area is used instead, mirroring the fallback in
                                    // the account-number column.
                                    AfaWgEstBereich bereich = positionen.FindWirtschaftsgutEStBereich(actWg.Id);
                                    werte[spalte][++row] = new Zellenwert(bereich.BereichsBezeichnung);
                                }
                            }
                            // Afa-Datum
                            else if (spalte.Typ == TabelleAfaNetWGs.SpalteAfaAnschaffungsdatum)
                            {
                                // The date is written only for assets that are neither compressed
                                // GWGs nor temporary and whose IAB value IsValidIabValue accepts
                                // for the origin and the main period. All others get an empty
                                // cell. The format is fixed as dd.MM.yyyy, independent of culture.
                                if (!actWg.IsVerdichtetGwg && !actWg.IsTemporaeresWg && IsValidIabValue(herkunft, actWg, zeitraum))
                                    werte[spalte][++row] = new Zellenwert(actWg.Anschaffungsdatum.ToString("dd.MM.yyyy"));
                                else
                                    werte[spalte][++row] = new Zellenwert(string.Empty);
                            }
                            // Afa-Art
                            else if (spalte.Typ == TabelleAfaNetWGs.SpalteAfaArt)
                            {
                                // Commercial view takes the HB short code and tax view the SB one.
                                // Any other value type, and every compressed GWG, leaves the cell
                                // empty.
                                string wert = string.Empty;
                                if (!actWg.IsVerdichtetGwg)
                                {
                                    if (kontenwert == KontenwertArt.Bilanz) wert = actWg.AfaArtKuerzelHb;
                                    else if (kontenwert == KontenwertArt.BilanzST) wert = actWg.AfaArtKuerzelSb;
                                }

                                werte[spalte][++row] = new Zellenwert(wert);
                            }
                            // Sonder-AfA
                            else if (spalte.Typ == TabelleAfaNetWGs.SpalteAfaSAfAArt)
                            {
                                // Empty when the asset has no special-depreciation type or is a
                                // compressed GWG; otherwise the type's label.
                                werte[spalte][++row] = new Zellenwert(actWg.AfaArtSonder != null && !actWg.IsVerdichtetGwg ? actWg.AfaArtSonder.Bezeichnung : string.Empty);
                            }
                            // Erstes Jahr
                            else if (spalte.Typ == TabelleAfaNetWGs.SpalteAfaErstesjahr)
                            {
                                // Commercial view reads ErstesJahrHGB and tax view reads
                                // ErstesJahr. With any other value type the value stays Unbekannt,
                                // and the cell is empty.
                                AfaErstesJahr wert = AfaErstesJahr.Unbekannt;

                                if (kontenwert == KontenwertArt.Bilanz)
                                    wert = actWg.ErstesJahrHGB;
                                else if (kontenwert == KontenwertArt.BilanzST)
                                    wert = actWg.ErstesJahr;

                                // Unbekannt means no first-year rule, so the cell stays empty. Any
                                // other value is shown with the enum's description text.
                                if (actWg.IsVerdichtetGwg || wert == AfaErstesJahr.Unbekannt)
                                    werte[spalte][++row] = new Zellenwert(string.Empty);
                                else
                                {
                                    // A new converter is created for each cell and turns the enum
                                    // member into its descriptive display text.
                                    DescriptiveEnumConverter conv = new DescriptiveEnumConverter(typeof(AfaErstesJahr));
                                    werte[spalte][++row] = new Zellenwert(conv.ConvertToString(wert));
                                }
                            }
                            // AfA-Monate
                            else if (spalte.Typ == TabelleAfaNetWGs.SpalteAfaMonate)
                            {
                                // Months come from the HGB field in the commercial view and from
                                // the tax field in the tax view. Any other value type leaves 0,
                                // which is still written as "0". Compressed GWGs get an empty
                                // cell.
                                int afaMonate = 0;

                                if (kontenwert == KontenwertArt.Bilanz)
                                    afaMonate = actWg.AfaMonateHGB;
                                else if (kontenwert == KontenwertArt.BilanzST)
                                    afaMonate = actWg.AfaMonate;

                                if (!actWg.IsVerdichtetGwg)
                                    werte[spalte][++row] = new Zellenwert(afaMonate.ToString());
                                else
                                    werte[spalte][++row] = new Zellenwert(string.Empty);
                            }
                            // AfA-Beginn
                            else if (spalte.Typ == TabelleAfaNetWGs.SpalteAfaAbschreibungsbeginn)
                            {
                                // DateTime.MinValue marks a missing start of depreciation. That
                                // case and compressed GWGs give an empty cell; otherwise the date
                                // is written as dd.MM.yyyy.
                                if (!actWg.IsVerdichtetGwg && actWg.BeginnAbschreibung > DateTime.MinValue)
                                    werte[spalte][++row] = new Zellenwert(actWg.BeginnAbschreibung.ToString("dd.MM.yyyy"));
                                else
                                    werte[spalte][++row] = new Zellenwert(string.Empty);
                            }
                            // AfA-Erinnerungswert
                            else if (spalte.Typ == TabelleAfaNetWGs.SpalteAfaErinnerungswert)
                            {
                                // Same pattern as the first-year column: the HGB field for the
                                // commercial view, the tax field for the tax view, and Unbekannt
                                // for any other value type.
                                AfaErinnerungswert wert = AfaErinnerungswert.Unbekannt;

                                if (kontenwert == KontenwertArt.Bilanz)
                                    wert = actWg.ErinnerungswertHGB;
                                else if (kontenwert == KontenwertArt.BilanzST)
                                    wert = actWg.Erinnerungswert;

                                // Unbekannt and compressed GWGs give an empty cell; any other
                                // member is shown through the descriptive converter.
                                if (actWg.IsVerdichtetGwg || wert == AfaErinnerungswert.Unbekannt)
                                    werte[spalte][++row] = new Zellenwert(string.Empty);
                                else
                                {
                                    DescriptiveEnumConverter conv = new DescriptiveEnumConverter(typeof(AfaErinnerungswert));
                                    werte[spalte][++row] = new Zellenwert(conv.ConvertToString(wert));
                                }
                            }
                            // AfA-Prozent
                            else if (spalte.Typ == TabelleAfaNetWGs.SpalteAfaAfaProz)
                            {
                                // The rate is formatted with N2 under the current culture, while
                                // the override below uses the literal "0,00". Both spellings agree
                                // only under a culture with a comma decimal separator.
                                string wert = string.Empty;
                                if (!actWg.IsVerdichtetGwg)
                                {
                                    // Rate by value type. For example, an SB rate of 20 becomes
                                    // "20,00" under a German culture. Any other value type keeps
                                    // the empty string here.
                                    if (kontenwert == KontenwertArt.Bilanz) wert = actWg.AfaArtSatzHb.ToString("N2");
                                    else if (kontenwert == KontenwertArt.BilanzST) wert = actWg.AfaArtSatzSb.ToString("N2");

                                    // AfaLaufend abchecken - wenn 0 dann wird kein AfA-% markiert
                                    AfaBerichtsBuchung letztBuchung = CheckLoadWgAfaBerichtsBuchung(bzrStart, bzrStichtag, actWg, bilanz, filter, positionen);
                                    // The booking for this column's window, from bzrStart to
                                    // bzrStichtag, decides whether the rate is shown at all. With
                                    // no booking, or with zero running depreciation, the cell
                                    // becomes "0,00". An asset with a rate of 10 but no running
                                    // depreciation in the window therefore shows 0,00.
                                    if (letztBuchung == null || letztBuchung.AfaLaufend == decimal.Zero)
                                        wert = "0,00";
                                }

                                // With a value type other than Bilanz or BilanzST, the cell is
                                // still "0,00" when the booking check fires, and empty otherwise.
                                werte[spalte][++row] = new Zellenwert(wert);
                            }
                            // AfA-GrundlageBezeichnung
                            else if (spalte.Typ == TabelleAfaNetWGs.SpalteAfaGesetzlicheGrundlage)
                            {
                                // Supplementary label of the depreciation type, HB or SB by value
                                // type. It is empty for compressed GWGs and for other value types.
                                string wert = string.Empty;
                                if (!actWg.IsVerdichtetGwg)
                                {
                                    if (kontenwert == KontenwertArt.Bilanz) wert = actWg.AfaArtZusatzBezeichnungHb;
                                    else if (kontenwert == KontenwertArt.BilanzST) wert = actWg.AfaArtZusatzBezeichnungSb;
                                }

                                werte[spalte][++row] = new Zellenwert(wert);
                            }
                            // AfA-GrundlageBezeichnung
                            else if (spalte.Typ == TabelleAfaNetWGs.SpalteAfaGesetzlicheGrundlageSAfA)
                            {
                                // The special-depreciation supplementary label is written without
                                // the compressed-GWG check that the neighbouring columns apply.
                                werte[spalte][++row] = new Zellenwert(actWg.AfaArtZusatzBezeichnungSonder);
                            }
                            // Foerderer
                            else if (spalte.Typ == TabelleAfaNetWGs.SpalteFoerdererBezeichnung)
                            {
                                // Looks up the funding entry at position nr of this asset's own
                                // funding list. nr is the asset's position in this column, so the
                                // first asset asks for index 0 and the fifth for index 4. A
                                // missing entry gives an empty label.
                                AfaAfaWgFoerdermittel foerderer = actWg.GetFoerdermittelOfIndex(nr);
                                if (foerderer != null) werte[spalte][++row] = new Zellenwert(foerderer.Bezeichnung);
                                else werte[spalte][++row] = new Zellenwert(string.Empty);
                            }
                            // Foerderer
                            else if (spalte.Typ == TabelleAfaNetWGs.SpalteFoerdererBetrag)
                            {
                                AfaAfaWgFoerdermittel foerderer = actWg.GetFoerdermittelOfIndex(nr);
                                // The amount is formatted with N, using the culture's default
                                // digits. A missing entry gives the literal "0,00".
                                if (foerderer != null) werte[spalte][++row] = new Zellenwert(foerderer.Betrag.ToString("N"));
                                else werte[spalte][++row] = new Zellenwert("0,00");
                            }
                            // Foerderer
                            else if (spalte.Typ == TabelleAfaNetWGs.SpalteFoerdererBetragProzent)
                            {
                                AfaAfaWgFoerdermittel foerderer = actWg.GetFoerdermittelOfIndex(nr);
                                // Percentage uses the same N format and the same "0,00" fallback
                                // as the amount column.
                                if (foerderer != null) werte[spalte][++row] = new Zellenwert(foerderer.Prozent.ToString("N"));
                                else werte[spalte][++row] = new Zellenwert("0,00");
                            }
                            // Foerderer
                            else if (spalte.Typ == TabelleAfaNetWGs.SpalteFoerdererVeraeusserungSperre)
                            {
                                AfaAfaWgFoerdermittel foerderer = actWg.GetFoerdermittelOfIndex(nr);
                                if (foerderer != null)
                                {
                                    // DateTime.MinValue marks a missing sale lock and yields an
                                    // empty cell; a set date is shown as dd.MM.yyyy.
                                    if (foerderer.Veraeusserungssperre == DateTime.MinValue)
                                        werte[spalte][++row] = new Zellenwert(string.Empty);
                                    else
                                        werte[spalte][++row] = new Zellenwert(foerderer.Veraeusserungssperre.ToString("dd.MM.yyyy"));
                                }
                                else werte[spalte][++row] = new Zellenwert(string.Empty);
                            }
                            // Foerderer
                            else if (spalte.Typ == TabelleAfaNetWGs.SpalteFoerdererBemerkung)
                            {
                                AfaAfaWgFoerdermittel foerderer = actWg.GetFoerdermittelOfIndex(nr);
                                // The remark of the funding entry at index nr, or empty when there
                                // is no such entry.
                                if (foerderer != null) werte[spalte][++row] = new Zellenwert(foerderer.Bemerkung);
                                else werte[spalte][++row] = new Zellenwert(string.Empty);
                            }
                            #region IAB
                            // IAB-voraussichtliche AHK
                            else if (spalte.Typ == TabelleAfaNetWGs.SpalteAfaIABVoraussichtlichAHK)
                            {
                                // Assets linked to IAB entries sum the planned AHK of their linked
                                // entries within the main period, not the column period. Plain IAB
                                // assets show their own IAB amount; all other assets show 0,00.
                                if (actWg.IsWgXiab)
                                {
                                    werte[spalte][++row] = new Zellenwert(actWg.IabXwgCollection.GetSummeGeplanteAhkImZeitraum(zeitraum.Beginn, zeitraum.Ende).ToString("N2"));
                                }
                                else
                                {
                                    if (actWg.IAB)
                                        werte[spalte][++row] = new Zellenwert(actWg.IABBetrag.ToString("N2"));
                                    else
                                        werte[spalte][++row] = new Zellenwert("0,00");
                                }
                            }
                            // IAB-gebildet Jahr
                            else if (spalte.Typ == TabelleAfaNetWGs.SpalteAfaIABGebildetFuerJahr)
                            {
                                // Linked assets show the year in which the formation period of
                                // their first linked IAB ends, or "0" when there is none. Plain
                                // IAB assets need a set IAB date for their year; otherwise they
                                // also show "0".
                                if (actWg.IsWgXiab)
                                {
                                    werte[spalte][++row] = new Zellenwert(actWg.FirstIabXwg != null ? actWg.FirstIabXwg.AfaIab.GebildetInZeitraum.Ende.Year.ToString() : "0");
                                }
                                else
                                {
                                    if (actWg.IAB && actWg.IABDatum > DateTime.MinValue)
                                        werte[spalte][++row] = new Zellenwert(actWg.IABDatum.Year.ToString());
                                    else
                                        werte[spalte][++row] = new Zellenwert("0");
                                }
                            }
                            // IAB-Prozent
                            else if (spalte.Typ == TabelleAfaNetWGs.SpalteAfaIABProzent)
                            {
                                // Linked assets show the summed percentage of the first linked
                                // IAB. Their fallback text is "0", while the plain fallback is
                                // "0,00".
                                if (actWg.IsWgXiab)
                                {
                                    werte[spalte][++row] = new Zellenwert(actWg.FirstIabXwg != null ? actWg.FirstIabXwg.SummeProzent.ToString("N2") : "0");
                                }
                                else
                                {
                                    if (actWg.IAB)
                                        werte[spalte][++row] = new Zellenwert(actWg.IAPProzent.ToString("N2"));
                                    else
                                        werte[spalte][++row] = new Zellenwert("0,00");
                                }
                            }
                            // IAB-Abzugsbetrag manuell
                            else if (spalte.Typ == TabelleAfaNetWGs.SpalteAfaIABAbzugsbetrag)
                            {
                                // Linked assets sum deductions from DateTime.MinValue up to the
                                // end of the main period, so deductions of earlier years are
                                // included, unlike in the fiscal-year deduction column.
                                if (actWg.IsWgXiab)
                                {
                                    werte[spalte][++row] = new Zellenwert(actWg.IabXwgCollection.GetSummeAbzusgsbetragImZeitraum(DateTime.MinValue, zeitraum.Ende).ToString("N2"));
                                }
                                else
                                {
                                    if (actWg.IAB)
                                    {
                                        // Plain IAB assets use the manual amount when it is
                                        // flagged. Otherwise the amount is IABBetrag divided by
                                        // 100 and then multiplied by IAPProzent, in decimal
                                        // arithmetic. Example: 10000 and 40 give 100 × 40 = 4000,
                                        // shown as 4.000,00 under a German culture.
                                        if (actWg.IsIabAbzugsbetragManuell)
                                            werte[spalte][++row] = new Zellenwert(actWg.IABAbzugsBetragManuell.ToString("N2"));
                                        else
                                            werte[spalte][++row] = new Zellenwert(((actWg.IABBetrag / 100m) * actWg.IAPProzent).ToString("N2"));
                                    }
                                    else
                                        werte[spalte][++row] = new Zellenwert("0,00");
                                }
                            }
                            // IAB-Funktion
                            else if (spalte.Typ == TabelleAfaNetWGs.SpalteAfaIABFunktion)
                            {
                                // Only plain IAB assets show their function text. Linked assets
                                // and non-IAB assets leave the cell empty; IAB entries fill it in
                                // the second loop.
                                if (actWg.IsWgXiab)
                                    werte[spalte][++row] = new Zellenwert(string.Empty);
                                else
                                {
                                    if (actWg.IAB)
                                        werte[spalte][++row] = new Zellenwert(actWg.IABFunktion);
                                    else
                                        werte[spalte][++row] = new Zellenwert(string.Empty);
                                }
                            }
                            // IAB-Hinzurechnungsbetrag
                            else if (spalte.Typ == TabelleAfaNetWGs.SpalteAfaIABHinzurechnungsbetrag)
                            {
                                // Linked assets sum add-back amounts over all time, from MinValue
                                // to MaxValue. Plain IAB assets show their own amount only when
                                // IsValidIabValue accepts the origin and the main period.
                                if (actWg.IsWgXiab)
                                {
                                    werte[spalte][++row] = new Zellenwert(actWg.IabXwgCollection.GetSummeHinzurechnungsbetragImZeitraum(DateTime.MinValue, DateTime.MaxValue).ToString("N2"));
                                }
                                else
                                {
                                    if (actWg.IAB && IsValidIabValue(herkunft, actWg, zeitraum))
                                        werte[spalte][++row] = new Zellenwert(actWg.IabHinzurechnungsbetrag.ToString("N2"));
                                    else
                                        werte[spalte][++row] = new Zellenwert("0,00");
                                }
                            }
                            // IAB-Abzugsbetrag WJ
                            else if (spalte.Typ == TabelleAfaNetWGs.SpalteAfaIABAbzugsbetragWj)
                            {
                                // Only linked assets have a fiscal-year deduction here; every
                                // other asset shows 0,00.
                                if (actWg.IsWgXiab)
                                {
                                    // The fiscal-year deduction column is filled from the deduction
                                    // sum of linked entries within the main period.
                                    werte[spalte][++row] = new Zellenwert(actWg.IabXwgCollection.GetSummeAbzusgsbetragImZeitraum(zeitraum.Beginn, zeitraum.Ende).ToString("N2"));
                                }
                                else
                                    werte[spalte][++row] = new Zellenwert("0,00");
                            }
                            // IAB-Aufstockung AHK WJ
                            else if (spalte.Typ == TabelleAfaNetWGs.SpalteAfaIABAhkAufstockungsbetragWj)
                            {
                                // AHK raise sum of the linked entries within the main period; 0,00
                                // for every other asset.
                                if (actWg.IsWgXiab)
                                {
                                    werte[spalte][++row] = new Zellenwert(actWg.IabXwgCollection.GetSummeAufstockungInZeitraum(zeitraum.Beginn, zeitraum.Ende).ToString("N2"));
                                }
                                else
                                    werte[spalte][++row] = new Zellenwert("0,00");
                            }
                            // IAB-Aufstockung Prozent WJ
                            else if (spalte.Typ == TabelleAfaNetWGs.SpalteAfaIABAufstockungsprozentWj)
                            {
                                // Raise percentage sum of the linked entries within the main
                                // period; 0,00 otherwise.
                                if (actWg.IsWgXiab)
                                {
                                    werte[spalte][++row] = new Zellenwert(actWg.IabXwgCollection.GetSummeAufstockungProzentInZeitraum(zeitraum.Beginn, zeitraum.Ende).ToString("N2"));
                                }
                                else
                                    werte[spalte][++row] = new Zellenwert("0,00");
                            }
                            // IAB-Aufstockung Datum
                            else if (spalte.Typ == TabelleAfaNetWGs.SpalteAfaIABAufstockungsDatum)
                            {
                                // Both branches write an empty cell, so asset rows never show a
                                // raise date. IAB entries get theirs from the second loop.
                                if (actWg.IsWgXiab)
                                    werte[spalte][++row] = new Zellenwert(string.Empty);
                                else
                                    werte[spalte][++row] = new Zellenwert(string.Empty);
                            }
                            // IAB gemindert akt. zeitraum
                            else if (spalte.Typ == TabelleAfaNetWGs.SpalteAfaIABGeminderteAHKAktuellerZeitraum)
                            {
                                // Linked assets sum reduced AHK within the main period. Plain IAB
                                // assets accepted by IsValidIabValue show their own reduced AHK.
                                if (actWg.IsWgXiab)
                                {
                                    werte[spalte][++row] = new Zellenwert(actWg.IabXwgCollection.GetSummeIabGeminderteAhkImZeitraum(zeitraum.Beginn, zeitraum.Ende).ToString("N2"));

                                }
                                else
                                {
                                    if (actWg.IAB && IsValidIabValue(herkunft, actWg, zeitraum)) // VALLALIA-1033
                                        werte[spalte][++row] = new Zellenwert(actWg.IabGeminderteAHK.ToString("N2"));
                                    else
                                    {
                                        // AHK-Abzugsbetrag
                                        if (actWg.AnschaffungsbuchungSb != null &&
                                            actWg.AnschaffungsbuchungSb.AfaBuchungsart == AfaWgBuchungsart.AhkAbschreibung &&
                                            actWg.AnschaffungsbuchungSb.AHKAbzugsbetrag > decimal.Zero)
                                        {
                                            // Fallback for all other assets: a tax acquisition
                                            // booking of type AhkAbschreibung with a positive
                                            // deduction gives AHK minus deduction, otherwise 0,00.
                                            // Example: AHK 50000 with deduction 20000 shows
                                            // 30.000,00 under a German culture.
                                            werte[spalte][++row] = new Zellenwert((actWg.AnschaffungsbuchungSb.AHK - actWg.AnschaffungsbuchungSb.AHKAbzugsbetrag).ToString("N2"));
                                        }
                                        else
                                            werte[spalte][++row] = new Zellenwert("0,00");
                                    }
                                }
                            }
                            // IAB gemindert akt. gesamt
                            else if (spalte.Typ == TabelleAfaNetWGs.SpalteAfaIABGeminderteAHKGesamt)
                            {
                                // Same as the current-period column, except that linked assets sum
                                // over all time.
                                if (actWg.IsWgXiab)
                                {
                                    werte[spalte][++row] = new Zellenwert(actWg.IabXwgCollection.GetSummeIabGeminderteAhkImZeitraum(DateTime.MinValue, DateTime.MaxValue).ToString("N2"));

                                }
                                else
                                {
                                    if (actWg.IAB && IsValidIabValue(herkunft, actWg, zeitraum)) // VALLALIA-1033
                                        werte[spalte][++row] = new Zellenwert(actWg.IabGeminderteAHK.ToString("N2"));
                                    else
                                    {
                                        // AHK-Abzugsbetrag
                                        if (actWg.AnschaffungsbuchungSb != null &&
                                            actWg.AnschaffungsbuchungSb.AfaBuchungsart == AfaWgBuchungsart.AhkAbschreibung &&
                                            actWg.AnschaffungsbuchungSb.AHKAbzugsbetrag > decimal.Zero)
                                        {
                                            // Same acquisition-booking fallback as in the
                                            // current-period column, so both columns agree for
                                            // plain assets.
                                            werte[spalte][++row] = new Zellenwert((actWg.AnschaffungsbuchungSb.AHK - actWg.AnschaffungsbuchungSb.AHKAbzugsbetrag).ToString("N2"));
                                        }
                                        else
                                            werte[spalte][++row] = new Zellenwert("0,00");
                                    }
                                }
                            }
                            // IAB Abzugsbetrag im Jahr der Bildung
                            else if (spalte.Typ == TabelleAfaNetWGs.SpalteAfaIABAbzugsbetragImJahrDerBildung)
                            {
                                // Formation-year values exist only for IAB entries in the second
                                // loop. Linked assets show an empty cell and every other asset
                                // shows 0,00.
                                if (actWg.IsWgXiab)
                                {
                                    werte[spalte][++row] = new Zellenwert(string.Empty);
                                }
                                else
                                    werte[spalte][++row] = new Zellenwert("0,00");
                            }
                            // IAB Prozentuale HÜhe des Abzugsbetrages im Jahr der Bildung
                            else if (spalte.Typ == TabelleAfaNetWGs.SpalteAfaIABProzentImJahrDerBildung)
                            {
                                // Formation-year percentage follows the same rule: empty for
                                // linked assets, 0,00 for all others.
                                if (actWg.IsWgXiab)
                                {
                                    werte[spalte][++row] = new Zellenwert(string.Empty);
                                }
                                else
                                    werte[spalte][++row] = new Zellenwert("0,00");
                            }
                            // IAB Aufstockung der AHK im 1. Folgejahr nach Bildung
                            else if (spalte.Typ == TabelleAfaNetWGs.SpalteAfaIABAufstockungAhkFolgejahr1)
                            {
                                // The follow-year raise and deduction columns below are constant
                                // 0,00 for every asset row, whichever branch is taken. Only IAB
                                // entries in the second loop carry real values.
                                if (actWg.IsWgXiab)
                                {
                                    werte[spalte][++row] = new Zellenwert("0,00");
                                }
                                else
                                    werte[spalte][++row] = new Zellenwert("0,00");
                            }
                            //Prozentuale Aufstockung im 1.Folgejahr
                            else if (spalte.Typ == TabelleAfaNetWGs.SpalteAfaIABAufstockungProzentFolgejahr1)
                            {
                                if (actWg.IsWgXiab)
                                {
                                    werte[spalte][++row] = new Zellenwert("0,00");
                                }
                                else
                                    werte[spalte][++row] = new Zellenwert("0,00");
                            }
                            //Abzugsbetrag auf Aufstockung 1. Folgejahr
                            else if (spalte.Typ == TabelleAfaNetWGs.SpalteAfaAbzugsbetragAufstockungFolgejahr1)
                            {
                                if (actWg.IsWgXiab)
                                {
                                    werte[spalte][++row] = new Zellenwert("0,00");
                                }
                                else
                                    werte[spalte][++row] = new Zellenwert("0,00");
                            }
                            //IAB-Aufstockung AHK 2.Folgejahrjahr
                            else if (spalte.Typ == TabelleAfaNetWGs.SpalteAfaIABAufstockungAhkFolgejahr2)
                            {
                                // Second follow year: constant 0,00 on asset rows as well.
                                if (actWg.IsWgXiab)
                                {
                                    werte[spalte][++row] = new Zellenwert("0,00");
                                }
                                else
                                    werte[spalte][++row] = new Zellenwert("0,00");
                            }
                            //IAB-Aufstockung Prozent 2.Folgejahrjahr
                            else if (spalte.Typ == TabelleAfaNetWGs.SpalteAfaIABAufstockungProzentFolgejahr2)
                            {
                                if (actWg.IsWgXiab)
                                {
                                    werte[spalte][++row] = new Zellenwert("0,00");
                                }
                                else
                                    werte[spalte][++row] = new Zellenwert("0,00");
                            }
                            //IAB-Abzugsbetrag Aufstockung 2.Folgejahrjahr
                            else if (spalte.Typ == TabelleAfaNetWGs.SpalteAfaAbzugsbetragAufstockungFolgejahr2)
                            {
                                if (actWg.IsWgXiab)
                                {
                                    werte[spalte][++row] = new Zellenwert("0,00");
                                }
                                else
                                    werte[spalte][++row] = new Zellenwert("0,00");
                            }
                            //IAB-Summe AHK
                            else if (spalte.Typ == TabelleAfaNetWGs.SpalteAfaIABSummeAhk)
                            {
                                if (actWg.IsWgXiab)
                                {
                                    werte[spalte][++row] = new Zellenwert(actWg.IabXwgCollection.GetSummeAhkImZeitraum(zeitraum.Beginn, zeitraum.Ende).ToString("N2"));
                                }
                                else
                                    werte[spalte][++row] = new Zellenwert("0,00");
                            }
                            // IAB-Realisationsminderung im Jahr der Bildung
                            else if (spalte.Typ == TabelleAfaNetWGs.SpalteAfaIABRgmImJahrDerBildung)
                            {
                                // The reversal-reduction columns, both the before and the real
                                // variants, are constant 0,00 on asset rows. IAB entries fill them
                                // from their own amounts.
                                werte[spalte][++row] = new Zellenwert("0,00");
                            }
                            // IAB-Realisationsminderung im 1.Folgejahr
                            else if (spalte.Typ == TabelleAfaNetWGs.SpalteAfaIABRgmAufstFolgejahr1)
                            {
                                werte[spalte][++row] = new Zellenwert("0,00");
                            }
                            // IAB-Realisationsminderung im 2.Folgejahr
                            else if (spalte.Typ == TabelleAfaNetWGs.SpalteAfaIABRgmAufstFolgejahr2)
                            {
                                werte[spalte][++row] = new Zellenwert("0,00");
                            }
                            // IAB-Realer Realisationsminderung im Jahr der Bildung
                            else if (spalte.Typ == TabelleAfaNetWGs.SpalteAfaIABRealRgmImJahrDerBildung)
                            {
                                werte[spalte][++row] = new Zellenwert("0,00");
                            }
                            // IAB-Realer Realisationsminderung im 1.Folgejahr
                            else if (spalte.Typ == TabelleAfaNetWGs.SpalteAfaIABRealRgmAufstFolgejahr1)
                            {
                                werte[spalte][++row] = new Zellenwert("0,00");
                            }
                            // IAB-Realer Realisationsminderung im 2.Folgejahr
                            else if (spalte.Typ == TabelleAfaNetWGs.SpalteAfaIABRealRgmAufstFolgejahr2)
                            {
                                werte[spalte][++row] = new Zellenwert("0,00");
                            }
                            // IAB-Nummer
                            else if (spalte.Typ == TabelleAfaNetWGs.SpalteAfaIABNummer)
                            {
                                // IAB number and label stay empty on asset rows. The second loop
                                // has no branch for these columns, so IAB rows get no cell here
                                // either.
                                werte[spalte][++row] = new Zellenwert(string.Empty);
                            }
                            // IAB-Bezeichnung
                            else if (spalte.Typ == TabelleAfaNetWGs.SpalteAfaIABBezeichung)
                            {
                                werte[spalte][++row] = new Zellenwert(string.Empty);
                            }
                            // IAB-Betrag der Rueckgaengigmachung
                            else if (spalte.Typ == TabelleAfaNetWGs.SpalteAfaIABBetragRueckgaengigmachung)
                            {
                                // A positive partial reversal amount takes precedence over the
                                // full one. This requires an IAB asset accepted by
                                // IsValidIabValue. Example: partial 0 and full 3000 show 3.000,00
                                // under a German culture.
                                if (actWg.IAB && IsValidIabValue(herkunft, actWg, zeitraum))
                                    werte[spalte][++row] = new Zellenwert((actWg.IABBetragTeilRGM > 0 ? actWg.IABBetragTeilRGM : actWg.IABBetragVollRGM).ToString("N2"));
                                else
                                    werte[spalte][++row] = new Zellenwert("0,00");
                            }
                            // IAB-Jahr der Rueckgaengigmachung
                            else if (spalte.Typ == TabelleAfaNetWGs.SpalteAfaIABJahrRueckgaengigmachung)
                            {
                                // The year follows the same partial-before-full rule. Unlike the
                                // amount, it is not checked with IsValidIabValue; non-IAB assets
                                // show "0".
                                if (actWg.IAB)
                                    werte[spalte][++row] = new Zellenwert((actWg.IABJahrTeilwRGM > 0 ? actWg.IABJahrTeilwRGM : actWg.IABJahrVollRGM).ToString());
                                else
                                    werte[spalte][++row] = new Zellenwert("0");
                            }
                            #endregion IAB
                            // LfdBerichtsjahrAHKHist
                            else if (spalte.Typ == TabelleAfaNetWGs.SpalteAfaLBAHKHist)
                            {
                                // The report-year columns from here on each build a LetztBuchung
                                // from the asset, the column period bzr and the booking loaded for
                                // bzrStart to bzrStichtag, then write one of its properties. Each
                                // such column makes its own load call for every asset.
                                LetztBuchung buchung = new LetztBuchung(actWg, bzr, CheckLoadWgAfaBerichtsBuchung(bzrStart, bzrStichtag, actWg, bilanz, filter, positionen));
                                werte[spalte][++row] = new Zellenwert(buchung.AHKHist);
                            }
                            // LfdBerichtsjahrAHK
                            else if (spalte.Typ == TabelleAfaNetWGs.SpalteAfaLBAHK)
                            {
                                // für Poolwgs und ATl
                                if (herkunft == AfaNetWgHerkunft.ZugewiesenAktuellesWJ && actWg.IAB && actWg.CheckIsPoolGwg(bilanz) && actWg.HasParent)
                                {
                                    // Pool GWG case: with origin ZugewiesenAktuellesWJ, an IAB
                                    // asset that CheckIsPoolGwg confirms for the current balance
                                    // view and that HasParent shows its actual AHK instead of
                                    // booking values.
                                    werte[spalte][++row] = new Zellenwert(actWg.TatsaechlicheAHK.ToString("N2"));
                                }
                                else
                                {
                                    // All other assets take the AHK from the booking window of
                                    // this column.
                                    LetztBuchung buchung = new LetztBuchung(actWg, bzr, CheckLoadWgAfaBerichtsBuchung(bzrStart, bzrStichtag, actWg, bilanz, filter, positionen));

                                    // sofern mgl auch Zugaenge ueberbruecken!!
                                    if (actWg.Anschaffungszeitraum != null &&
                                        AfaZeitraum.IsDatuminZeitraum(actWg.Anschaffungszeitraum, stichtag) &&
                                        !actWg.AusVorprogramm &&
                                        !actWg.Altbestand)
                                    {
                                        // If the acquisition period contains the main balance date
                                        // (not the column date), and the asset is neither
                                        // AusVorprogramm nor Altbestand, the window's addition is
                                        // shown instead of the AHK.
                                        werte[spalte][++row] = new Zellenwert(buchung.Zugang);
                                    }
                                    else
                                        werte[spalte][++row] = new Zellenwert(buchung.AHK);
                                }
                            }
                            // LfdBerichtsjahrAHKAbzug
                            else if (spalte.Typ == TabelleAfaNetWGs.SpalteAfaLBAHKAbzug)
                            {
                                // AHK deduction taken from the booking window.
                                LetztBuchung buchung = new LetztBuchung(actWg, bzr, CheckLoadWgAfaBerichtsBuchung(bzrStart, bzrStichtag, actWg, bilanz, filter, positionen));
                                werte[spalte][++row] = new Zellenwert(buchung.AHKAbzug);
                            }
                            // Bw zu Beginn des Wj
                            else if (spalte.Typ == TabelleAfaNetWGs.SpalteAfaLBBwBeginn)
                            {
                                // Book value at the start of the column window, taken from the
                                // booking object.
                                LetztBuchung buchung = new LetztBuchung(actWg, bzr, CheckLoadWgAfaBerichtsBuchung(bzrStart, bzrStichtag, actWg, bilanz, filter, positionen));
                                werte[spalte][++row] = new Zellenwert(buchung.BwBeginn);
                            }
                            // LfdBerichtsjahrZugaenge
                            else if (spalte.Typ == TabelleAfaNetWGs.SpalteAfaLBZugang)
                            {
                                // Additions within the window, the same value the AHK column uses
                                // for newly acquired assets.
                                LetztBuchung buchung = new LetztBuchung(actWg, bzr, CheckLoadWgAfaBerichtsBuchung(bzrStart, bzrStichtag, actWg, bilanz, filter, positionen));
                                werte[spalte][++row] = new Zellenwert(buchung.Zugang);
                            }
                            // LfdBerichtsjahrAbgaenge
                            else if (spalte.Typ == TabelleAfaNetWGs.SpalteAfaLBAbgang)
                            {
                                // Disposals within the window.
                                LetztBuchung buchung = new LetztBuchung(actWg, bzr, CheckLoadWgAfaBerichtsBuchung(bzrStart, bzrStichtag, actWg, bilanz, filter, positionen));
                                werte[spalte][++row] = new Zellenwert(buchung.Abgang);
                            }
                            // LfdBerichtsjahrAbgaengeZeitwert
                            else if (spalte.Typ == TabelleAfaNetWGs.SpalteAfaLBAbgangRBW)
                            {
                                // Residual book value of disposals within the window.
                                LetztBuchung buchung = new LetztBuchung(actWg, bzr, CheckLoadWgAfaBerichtsBuchung(bzrStart, bzrStichtag, actWg, bilanz, filter, positionen));
                                werte[spalte][++row] = new Zellenwert(buchung.AbgangRBW);
                            }
                            // LfdBerichtsjahrAfa (Lfd)
                            else if (spalte.Typ == TabelleAfaNetWGs.SpalteAfaLBAfaLfd)
                            {
                                // Running depreciation of the window. The next column shows the
                                // cumulative value from the same booking.
                                LetztBuchung buchung = new LetztBuchung(actWg, bzr, CheckLoadWgAfaBerichtsBuchung(bzrStart, bzrStichtag, actWg, bilanz, filter, positionen));
                                werte[spalte][++row] = new Zellenwert(buchung.AfaLfd);
                            }
                            // LfdBerichtsjahrAfaNet (Kum)
                            else if (spalte.Typ == TabelleAfaNetWGs.SpalteAfaLBAfaKum)
                            {
                                LetztBuchung buchung = new LetztBuchung(actWg, bzr, CheckLoadWgAfaBerichtsBuchung(bzrStart, bzrStichtag, actWg, bilanz, filter, positionen));
                                werte[spalte][++row] = new Zellenwert(buchung.AfaKum);
                            }
                            // LfdBerichtsjahrZuschreibung
                            else if (spalte.Typ == TabelleAfaNetWGs.SpalteAfaLBZuschWj)
                            {
                                // Write-ups within the window.
                                LetztBuchung buchung = new LetztBuchung(actWg, bzr, CheckLoadWgAfaBerichtsBuchung(bzrStart, bzrStichtag, actWg, bilanz, filter, positionen));
                                werte[spalte][++row] = new Zellenwert(buchung.Zuschreibung);
                            }
                            // LfdBerichtsjahrRBW
                            else if (spalte.Typ == TabelleAfaNetWGs.SpalteAfaLBRBW)
                            {
                                // Residual book value at the window end.
                                LetztBuchung buchung = new LetztBuchung(actWg, bzr, CheckLoadWgAfaBerichtsBuchung(bzrStart, bzrStichtag, actWg, bilanz, filter, positionen));
                                werte[spalte][++row] = new Zellenwert(buchung.RBW);
                            }
                            // LfdBerichtsjahrRestND
                            else if (spalte.Typ == TabelleAfaNetWGs.SpalteAfaLBRestND)
                            {
                                // Remaining useful life as provided by the booking object.
                                LetztBuchung buchung = new LetztBuchung(actWg, bzr, CheckLoadWgAfaBerichtsBuchung(bzrStart, bzrStichtag, actWg, bilanz, filter, positionen));
                                werte[spalte][++row] = new Zellenwert(buchung.RestND);
                            }
                            // LfdBerichtsjahrSAfaOffen
                            else if (spalte.Typ == TabelleAfaNetWGs.SpalteAfaLBSAfaVol)
                            {
                                // The special-depreciation columns from here on read the
                                // respective SAfa values of the same booking: open, booked,
                                // running, cumulative, remaining and end.
                                LetztBuchung buchung = new LetztBuchung(actWg, bzr, CheckLoadWgAfaBerichtsBuchung(bzrStart, bzrStichtag, actWg, bilanz, filter, positionen));
                                werte[spalte][++row] = new Zellenwert(buchung.SAfaVol);
                            }
                            // LfdBerichtsjahrSAfaGeb
                            else if (spalte.Typ == TabelleAfaNetWGs.SpalteAfaLBSAfaGeb)
                            {
                                LetztBuchung buchung = new LetztBuchung(actWg, bzr, CheckLoadWgAfaBerichtsBuchung(bzrStart, bzrStichtag, actWg, bilanz, filter, positionen));
                                werte[spalte][++row] = new Zellenwert(buchung.SAfaGeb);
                            }
                            // LfdBerichtsjahrSAfaLfd
                            else if (spalte.Typ == TabelleAfaNetWGs.SpalteAfaLBSAfaLfd)
                            {
                                LetztBuchung buchung = new LetztBuchung(actWg, bzr, CheckLoadWgAfaBerichtsBuchung(bzrStart, bzrStichtag, actWg, bilanz, filter, positionen));
                                werte[spalte][++row] = new Zellenwert(buchung.SAfaLfd);
                            }
                            // LfdBerichtsjahrSAfaKum
                            else if (spalte.Typ == TabelleAfaNetWGs.SpalteAfaLBSAfaKum)
                            {
                                LetztBuchung buchung = new LetztBuchung(actWg, bzr, CheckLoadWgAfaBerichtsBuchung(bzrStart, bzrStichtag, actWg, bilanz, filter, positionen));
                                werte[spalte][++row] = new Zellenwert(buchung.SAfaKum);
                            }
                            // LfdBerichtsjahrSAfaRest
                            else if (spalte.Typ == TabelleAfaNetWGs.SpalteAfaLBSAfaRest)
                            {
                                LetztBuchung buchung = new LetztBuchung(actWg, bzr, CheckLoadWgAfaBerichtsBuchung(bzrStart, bzrStichtag, actWg, bilanz, filter, positionen));
                                werte[spalte][++row] = new Zellenwert(buchung.SAfaRest);
                            }
                            // LfdBerichtsjahrSAfaEnde
                            else if (spalte.Typ == TabelleAfaNetWGs.SpalteAfaLBSAfaEnde)
                            {
                                LetztBuchung buchung = new LetztBuchung(actWg, bzr, CheckLoadWgAfaBerichtsBuchung(bzrStart, bzrStichtag, actWg, bilanz, filter, positionen));
                                werte[spalte][++row] = new Zellenwert(buchung.SAfaEnde);
                            }
                            // LfdBerichtsjahrUmb
                            else if (spalte.Typ == TabelleAfaNetWGs.SpalteAfaLBUmb)
                            {
                                // Transfers within the window.
                                LetztBuchung buchung = new LetztBuchung(actWg, bzr, CheckLoadWgAfaBerichtsBuchung(bzrStart, bzrStichtag, actWg, bilanz, filter, positionen));
                                werte[spalte][++row] = new Zellenwert(buchung.Umbuchung);
                            }
                            // LfdBerichtsjahrLfdAfaPlusSAfa
                            else if (spalte.Typ == TabelleAfaNetWGs.SpalteAfaLBLfdAfASAfA)
                            {
                                // Running depreciation plus special depreciation as one value; the
                                // next column shows the cumulative counterpart.
                                LetztBuchung buchung = new LetztBuchung(actWg, bzr, CheckLoadWgAfaBerichtsBuchung(bzrStart, bzrStichtag, actWg, bilanz, filter, positionen));
                                werte[spalte][++row] = new Zellenwert(buchung.LfdAfaPlusSAfa);
                            }
                            // LfdBerichtsjahrKumAfaPlusSAfa
                            else if (spalte.Typ == TabelleAfaNetWGs.SpalteAfaLBKumAfASAfA)
                            {
                                LetztBuchung buchung = new LetztBuchung(actWg, bzr, CheckLoadWgAfaBerichtsBuchung(bzrStart, bzrStichtag, actWg, bilanz, filter, positionen));
                                werte[spalte][++row] = new Zellenwert(buchung.KumAfaPlusSAfa);
                            }
                            // LfdBerichtsjahr (Zugang + Zuschreibung)
                            else if (spalte.Typ == TabelleAfaNetWGs.SpalteAfaLBZugaengeZuschreibung)
                            {
                                // Additions plus write-ups as one value.
                                LetztBuchung buchung = new LetztBuchung(actWg, bzr, CheckLoadWgAfaBerichtsBuchung(bzrStart, bzrStichtag, actWg, bilanz, filter, positionen));
                                werte[spalte][++row] = new Zellenwert(buchung.ZugaengePlusZuschreibung);
                            }
                            // LfdBerichtsjahrAHKHistZugang
                            else if (spalte.Typ == TabelleAfaNetWGs.SpalteAfaLBAHKHistZugang)
                            {
                                LetztBuchung buchung = new LetztBuchung(actWg, bzr, CheckLoadWgAfaBerichtsBuchung(bzrStart, bzrStichtag, actWg, bilanz, filter, positionen));
                                werte[spalte][++row] = new Zellenwert(buchung.AHKHistZugang);
                            }
                            // LfdBerichtsjahr
                            else if (spalte.Typ == TabelleAfaNetWGs.SpalteAfaLBAHKZugangUmbuchung)
                            {
                                // AHK of additions and transfers combined.
                                LetztBuchung buchung = new LetztBuchung(actWg, bzr, CheckLoadWgAfaBerichtsBuchung(bzrStart, bzrStichtag, actWg, bilanz, filter, positionen));
                                werte[spalte][++row] = new Zellenwert(buchung.AHKZugangUmbuchungen);
                            }
                            else if (spalte.Typ == TabelleAfaNetWGs.SpalteAfaLBAusserPlanAfA)
                            {
                                // Unscheduled depreciation of the window.
                                LetztBuchung buchung = new LetztBuchung(actWg, bzr, CheckLoadWgAfaBerichtsBuchung(bzrStart, bzrStichtag, actWg, bilanz, filter, positionen));
                                werte[spalte][++row] = new Zellenwert(buchung.AusserPlanAfA);
                            }
                            else if (spalte.Typ == TabelleAfaNetWGs.SpalteAfaLBAfaKumMinusAfaAbgaengeWj)
                            {
                                // Cumulative depreciation less the depreciation of disposals in
                                // the fiscal year.
                                LetztBuchung buchung = new LetztBuchung(actWg, bzr, CheckLoadWgAfaBerichtsBuchung(bzrStart, bzrStichtag, actWg, bilanz, filter, positionen));
                                werte[spalte][++row] = new Zellenwert(buchung.AfaKumMinusAfaAbgaengeWj);
                            }
                            else if (spalte.Typ == TabelleAfaNetWGs.SpalteAfaLBLfdAfaPlusSAfaPlusAusserplAfaPlusAhkAbzug)
                            {
                                // Running plus special plus unscheduled depreciation plus AHK
                                // deduction, as one value.
                                LetztBuchung buchung = new LetztBuchung(actWg, bzr, CheckLoadWgAfaBerichtsBuchung(bzrStart, bzrStichtag, actWg, bilanz, filter, positionen));
                                werte[spalte][++row] = new Zellenwert(buchung.LfdAfaPlusSAfaPlusAusserplAfaPlusAhkAbzug);
                            }
                            else if (spalte.Typ == TabelleAfaNetWGs.SpalteAfaLBSAfaGebPlusAhkAbzug)
                            {
                                // This column is filled from the SAfaKumPlusAhkAbzug property, so
                                // the cumulative special depreciation is what is added to the
                                // deduction.
                                LetztBuchung buchung = new LetztBuchung(actWg, bzr, CheckLoadWgAfaBerichtsBuchung(bzrStart, bzrStichtag, actWg, bilanz, filter, positionen));
                                werte[spalte][++row] = new Zellenwert(buchung.SAfaKumPlusAhkAbzug);
                            }
                            else if (spalte.Typ == TabelleAfaNetWGs.SpalteAfaLBLfdAfaPlusAusserplAfa)
                            {
                                // Running plus unscheduled depreciation. SpalteAfaLBAfaAAfa
                                // further down reads the same property.
                                LetztBuchung buchung = new LetztBuchung(actWg, bzr, CheckLoadWgAfaBerichtsBuchung(bzrStart, bzrStichtag, actWg, bilanz, filter, positionen));
                                werte[spalte][++row] = new Zellenwert(buchung.LfdAfaPlusAusserplAfa);
                            }
                            // Est-Anteil (%)
                            else if (spalte.Typ == TabelleAfaNetWGs.SpalteEstAnteilProzent)
                            {
                                // Income-tax share, first as a percentage and then, in the next
                                // column, as an amount, both from the booking object.
                                LetztBuchung buchung = new LetztBuchung(actWg, bzr, CheckLoadWgAfaBerichtsBuchung(bzrStart, bzrStichtag, actWg, bilanz, filter, positionen));
                                werte[spalte][++row] = new Zellenwert(buchung.EstAnteilProzent);
                            }
                            // Est-Anteil (Euro)
                            else if (spalte.Typ == TabelleAfaNetWGs.SpalteEstAnteilBetrag)
                            {
                                LetztBuchung buchung = new LetztBuchung(actWg, bzr, CheckLoadWgAfaBerichtsBuchung(bzrStart, bzrStichtag, actWg, bilanz, filter, positionen));
                                werte[spalte][++row] = new Zellenwert(buchung.EstAnteilBetrag);
                            }
                            #region Gewinn/Verlust
                            // Aufwand/Ertrag
                            else if (spalte.Typ == TabelleAfaNetWGs.SpalteAfaLBAufwandErloes)
                            {
                                // The three expense/income columns read separate properties of the
                                // booking object; the last of them is its date.
                                LetztBuchung buchung = new LetztBuchung(actWg, bzr, CheckLoadWgAfaBerichtsBuchung(bzrStart, bzrStichtag, actWg, bilanz, filter, positionen));
                                werte[spalte][++row] = new Zellenwert(buchung.LfdSpalteAfaLBAufwandErloes);
                            }
                            // Aufwand/Ertrag
                            else if (spalte.Typ == TabelleAfaNetWGs.SpalteAfaLBAufwandErtrag)
                            {
                                LetztBuchung buchung = new LetztBuchung(actWg, bzr, CheckLoadWgAfaBerichtsBuchung(bzrStart, bzrStichtag, actWg, bilanz, filter, positionen));
                                werte[spalte][++row] = new Zellenwert(buchung.LfdSpalteAfaLBAufwandErtrag);
                            }
                            // Aufwand/Ertrag
                            else if (spalte.Typ == TabelleAfaNetWGs.SpalteAfaLBAufwandErtragDatum)
                            {
                                LetztBuchung buchung = new LetztBuchung(actWg, bzr, CheckLoadWgAfaBerichtsBuchung(bzrStart, bzrStichtag, actWg, bilanz, filter, positionen));
                                werte[spalte][++row] = new Zellenwert(buchung.LfdSpalteAfaLBAufwandErtragDatum);
                            }
                            // AfA + außerplanmäßige AfA
                            else if (spalte.Typ == TabelleAfaNetWGs.SpalteAfaLBAfaAAfa)
                            {
                                // Filled from the same LfdAfaPlusAusserplAfa property as
                                // SpalteAfaLBLfdAfaPlusAusserplAfa.
                                LetztBuchung buchung = new LetztBuchung(actWg, bzr, CheckLoadWgAfaBerichtsBuchung(bzrStart, bzrStichtag, actWg, bilanz, filter, positionen));
                                werte[spalte][++row] = new Zellenwert(buchung.LfdAfaPlusAusserplAfa);
                            }
                            #endregion Gewinn/Verlust
                            #region Erlaeuterungen
                            // SAfA(lfd) + AHK-Abzugsbetrag
                            else if (spalte.Typ == TabelleAfaNetWGs.SpalteSAfaLfdPlusAhkAbzug)
                            {
                                // Running special depreciation plus AHK deduction.
                                LetztBuchung buchung = new LetztBuchung(actWg, bzr, CheckLoadWgAfaBerichtsBuchung(bzrStart, bzrStichtag, actWg, bilanz, filter, positionen));
                                werte[spalte][++row] = new Zellenwert(buchung.SAfaLfdPlusAhkAbzug);
                            }
                            // Grund-AHK-Abgang
                            else if (spalte.Typ == TabelleAfaNetWGs.SpalteGrundAhkAbzug)
                            {
                                // Basic AHK disposal from the booking object.
                                LetztBuchung buchung = new LetztBuchung(actWg, bzr, CheckLoadWgAfaBerichtsBuchung(bzrStart, bzrStichtag, actWg, bilanz, filter, positionen));
                                werte[spalte][++row] = new Zellenwert(buchung.GrundAhkAbgang);
                            }
                            // AHK (zum 31.12...) Summe geminderter AHK
                            else if (spalte.Typ == TabelleAfaNetWGs.SpalteAHKSummeGeminderteAHK)
                            {
                                // Sum of reduced AHK, then in the next column the reduced AHK
                                // carried into the asset.
                                LetztBuchung buchung = new LetztBuchung(actWg, bzr, CheckLoadWgAfaBerichtsBuchung(bzrStart, bzrStichtag, actWg, bilanz, filter, positionen));
                                werte[spalte][++row] = new Zellenwert(buchung.LfdSumGemAHK);
                            }
                            // AHK (zum 31.12...) Geminderte AHK Uebertragung in das WG (- SoPo)
                            else if (spalte.Typ == TabelleAfaNetWGs.SpalteAHKGeminderteAHK)
                            {
                                LetztBuchung buchung = new LetztBuchung(actWg, bzr, CheckLoadWgAfaBerichtsBuchung(bzrStart, bzrStichtag, actWg, bilanz, filter, positionen));
                                werte[spalte][++row] = new Zellenwert(buchung.LfdGemAHKUebertragWg);
                            }
                            // Summe der AHK-Abzugsbeträge, die im WG geführt werden, falls keine anderweitigen AHK-Abzugsbeträge im Bilanzierungsobjekt geführt werden
                            else if (spalte.Typ == TabelleAfaNetWGs.SpalteSummeAHKAbzugsbetraege)
                            {
                                // Deduction sums kept on the asset; the next column adds booked
                                // special depreciation to them.
                                LetztBuchung buchung = new LetztBuchung(actWg, bzr, CheckLoadWgAfaBerichtsBuchung(bzrStart, bzrStichtag, actWg, bilanz, filter, positionen));
                                werte[spalte][++row] = new Zellenwert(buchung.SummeAbzugsbetraegeWg);
                            }
                            // Summe der SAfA, die im WG geführt werden, falls keine anderweitigen SAfA im Bilanzierungsobjekt geführt werden + AHK-Abzugsbeträge
                            else if (spalte.Typ == TabelleAfaNetWGs.SpalteSummeSAfaPlusAHKAbzugsbetraege)
                            {
                                LetztBuchung buchung = new LetztBuchung(actWg, bzr, CheckLoadWgAfaBerichtsBuchung(bzrStart, bzrStichtag, actWg, bilanz, filter, positionen));
                                werte[spalte][++row] = new Zellenwert(buchung.SummeSafaGebuchtPlusAbzugsbetraegeWg);
                            }
                            // Abgang RBW + Umbuchung
                            else if (spalte.Typ == TabelleAfaNetWGs.SpalteAbgangRbwUmbuchung)
                            {
                                // Disposal residual book value plus transfers.
                                // SpalteKumAfaUmbuchung below is filled from this same property.
                                LetztBuchung buchung = new LetztBuchung(actWg, bzr, CheckLoadWgAfaBerichtsBuchung(bzrStart, bzrStichtag, actWg, bilanz, filter, positionen));
                                werte[spalte][++row] = new Zellenwert(buchung.AbgangRbwPlusUmbuchung);
                            }
                            // Kum. AfA Umbuchung
                            else if (spalte.Typ == TabelleAfaNetWGs.SpalteKumAfaUmbuchung)
                            {
                                LetztBuchung buchung = new LetztBuchung(actWg, bzr, CheckLoadWgAfaBerichtsBuchung(bzrStart, bzrStichtag, actWg, bilanz, filter, positionen));
                                werte[spalte][++row] = new Zellenwert(buchung.AbgangRbwPlusUmbuchung);
                            }
                            // aktuell bei Wg
                            else if (spalte.Typ == TabelleAfaNetWGs.SpalteAHKHistListeAktWg)
                            {
                                // Current-asset list values: AHK in this column, cumulative
                                // depreciation in the next.
                                LetztBuchung buchung = new LetztBuchung(actWg, bzr, CheckLoadWgAfaBerichtsBuchung(bzrStart, bzrStichtag, actWg, bilanz, filter, positionen));
                                werte[spalte][++row] = new Zellenwert(buchung.AhkListeAktWg);
                            }
                            // aktuell bei Wg
                            else if (spalte.Typ == TabelleAfaNetWGs.SpalteAfaKumListeAktWg)
                            {
                                LetztBuchung buchung = new LetztBuchung(actWg, bzr, CheckLoadWgAfaBerichtsBuchung(bzrStart, bzrStichtag, actWg, bilanz, filter, positionen));
                                werte[spalte][++row] = new Zellenwert(buchung.AfaKumListeAktWg);
                            }
                            #endregion Erlaeuterungen
                            // Schlüssel sichern
                            if (!keys.Contains((long)row))
                                keys.Add(row);

                            // nr advances after every asset, including those whose cell is empty,
                            // so the funding index always equals the row position within the
                            // column. The row just written is stored in keys as a long only if it
                            // is not yet present, so keys ends up holding the distinct row
                            // indices.
                            nr++;
                        }
                        #endregion Wirtschaftsgueter

                        #region XIAB
                        // IAB entries continue the row numbering after the assets. With 3 assets,
                        // for example, the first entry lands on row 3. Columns without a branch
                        // here, such as the account, date and booking columns, write no cell for
                        // these rows.
                        foreach (AfaAfaWirtschaftsgutAfaIab xIab in lXWgs)
                        {
                            // Nummer
                            if (spalte.Typ == TabellenSpaltenTypen.SpalteNummer)
                                werte[spalte][++row] = new Zellenwert(xIab.Nummer.ToString());
                            // Bezeichnung
                            else if (spalte.Typ == TabellenSpaltenTypen.SpalteBezeichnung)
                                werte[spalte][++row] = new Zellenwert(xIab.Bezeichnung);
                            // IAB-voraussichtliche AHK
                            else if (spalte.Typ == TabelleAfaNetWGs.SpalteAfaIABVoraussichtlichAHK)
                            {
                                // Expected AHK of the entry, formatted with N2.
                                werte[spalte][++row] = new Zellenwert(xIab.VorraussichtlicheAhk.ToString("N2"));
                            }
                            // IAB-gebildet Jahr
                            else if (spalte.Typ == TabelleAfaNetWGs.SpalteAfaIABGebildetFuerJahr)
                            {
                                // Year in which the entry's formation period ends.
                                werte[spalte][++row] = new Zellenwert(xIab.AfaIab.GebildetInZeitraum.Ende.Year.ToString());
                            }
                            // IAB-Prozent
                            else if (spalte.Typ == TabelleAfaNetWGs.SpalteAfaIABProzent)
                            {
                                // Summed percentage of the entry.
                                werte[spalte][++row] = new Zellenwert(xIab.SummeProzent.ToString("N2"));
                            }
                            // IAB-Abzugsbetrag manuell
                            else if (spalte.Typ == TabelleAfaNetWGs.SpalteAfaIABAbzugsbetrag)
                            {
                                // In this loop the deduction column shows the manual deduction sum
                                // of the entry, not a period-limited sum.
                                werte[spalte][++row] = new Zellenwert(xIab.SummeAbzugsbetragManuell.ToString("N2"));
                            }
                            // IAB-Abzugsbetrag WJ
                            else if (spalte.Typ == TabelleAfaNetWGs.SpalteAfaIABAbzugsbetragWj)
                            {
                                // Deduction, AHK raise and raise percentage are each limited to
                                // the main period here and in the next two columns.
                                werte[spalte][++row] = new Zellenwert(xIab.GetAbzugsbetragImZeitraum(zeitraum.Beginn, zeitraum.Ende).ToString("N2"));
                            }
                            // IAB-Aufstockung AHK WJ
                            else if (spalte.Typ == TabelleAfaNetWGs.SpalteAfaIABAhkAufstockungsbetragWj)
                            {
                                werte[spalte][++row] = new Zellenwert(xIab.GetAufstockungsbetragImZeitraum(zeitraum.Beginn, zeitraum.Ende).ToString("N2"));
                            }
                            // IAB-Aufstockung Prozent WJ
                            else if (spalte.Typ == TabelleAfaNetWGs.SpalteAfaIABAufstockungsprozentWj)
                            {
                                werte[spalte][++row] = new Zellenwert(xIab.GetAufstockungsProzentImZeitraum(zeitraum.Beginn, zeitraum.Ende).ToString("N2"));
                            }
                            // IAB-Aufstockung Datum
                            else if (spalte.Typ == TabelleAfaNetWGs.SpalteAfaIABAufstockungsDatum)
                            {
                                // Only the year of the raise end within the main period is shown.
                                // GetAufstockungEndeZeitraum is called once for the check and
                                // again for the value; without a value the cell is empty.
                                if (xIab.GetAufstockungEndeZeitraum(zeitraum.Beginn, zeitraum.Ende).HasValue)
                                    werte[spalte][++row] = new Zellenwert(xIab.GetAufstockungEndeZeitraum(zeitraum.Beginn, zeitraum.Ende).Value.ToString("yyyy"));
                                else
                                    werte[spalte][++row] = new Zellenwert(string.Empty);
                            }
                            // IAB-Funktion
                            else if (spalte.Typ == TabelleAfaNetWGs.SpalteAfaIABFunktion)
                            {
                                // Function text of the entry.
                                werte[spalte][++row] = new Zellenwert(xIab.Funktion);
                            }
                            // IAB-Hinzurechnungsbetrag
                            else if (spalte.Typ == TabelleAfaNetWGs.SpalteAfaIABHinzurechnungsbetrag)
                            {
                                // Unlike linked assets, which sum over all time, an entry's
                                // add-back amount is limited to the main period.
                                werte[spalte][++row] = new Zellenwert(xIab.GetHinzurechnungsbetragImZeitraum(zeitraum.Beginn, zeitraum.Ende).ToString("N2"));
                            }
                            // IAB gemindert akt. zeitraum
                            else if (spalte.Typ == TabelleAfaNetWGs.SpalteAfaIABGeminderteAHKAktuellerZeitraum)
                            {
                                // Reduced AHK for the current period; the all-time value follows
                                // in the next branch.
                                werte[spalte][++row] = new Zellenwert(xIab.GeminderteAhkImAktuellenZeitraum.ToString("N2"));
                            }
                            // IAB gemindert akt. gesamt
                            else if (spalte.Typ == TabelleAfaNetWGs.SpalteAfaIABGeminderteAHKGesamt)
                                werte[spalte][++row] = new Zellenwert(xIab.GeminderteAhkGesamt.ToString("N2"));
                            // IAB Abzugsbetrag im Jahr der Bildung
                            else if (spalte.Typ == TabelleAfaNetWGs.SpalteAfaIABAbzugsbetragImJahrDerBildung)
                            {
                                // Deduction within the entry's own formation period, regardless of
                                // the main period.
                                werte[spalte][++row] = new Zellenwert(xIab.GetAbzugsbetragImZeitraum(xIab.AfaIab.GebildetInZeitraum.Beginn, xIab.AfaIab.GebildetInZeitraum.Ende).ToString("N2"));
                            }
                            // IAB Prozentuale HÜhe des Abzugsbetrages im Jahr der Bildung
                            else if (spalte.Typ == TabelleAfaNetWGs.SpalteAfaIABProzentImJahrDerBildung)
                                werte[spalte][++row] = new Zellenwert(xIab.Prozent.ToString("N2"));
                            // IAB Aufstockung der AHK im 1. Folgejahr nach Bildung
                            else if (spalte.Typ == TabelleAfaNetWGs.SpalteAfaIABAufstockungAhkFolgejahr1)
                                werte[spalte][++row] = new Zellenwert(xIab.AufstockungAhkFolgejahr1.ToString("N2"));
                            //Prozentuale Aufstockung im 1.Folgejahr
                            else if (spalte.Typ == TabelleAfaNetWGs.SpalteAfaIABAufstockungProzentFolgejahr1)
                                werte[spalte][++row] = new Zellenwert(xIab.AufstockungProzFolgejahr1.ToString("N2"));
                            //Abzugsbetrag auf Aufstockung 1. Folgejahr
                            else if (spalte.Typ == TabelleAfaNetWGs.SpalteAfaAbzugsbetragAufstockungFolgejahr1)
                            {
                                // First follow-up period after formation. When it does not exist,
                                // the deduction is shown as 0,00.
                                var zr = xIab.AfaIab.GetFolgeZeitraum(1);
                                if (zr != null)
                                    werte[spalte][++row] = new Zellenwert(xIab.GetAbzugsbetragImZeitraum(zr.Beginn, zr.Ende).ToString("N2"));
                                else
                                    werte[spalte][++row] = new Zellenwert("0,00");
                            }
                            //IAB-Aufstockung AHK 2.Folgejahrjahr
                            else if (spalte.Typ == TabelleAfaNetWGs.SpalteAfaIABAufstockungAhkFolgejahr2)
                                werte[spalte][++row] = new Zellenwert(xIab.AufstockungAhkFolgejahr2.ToString("N2"));
                            //IAB-Aufstockung Prozent 2.Folgejahrjahr
                            else if (spalte.Typ == TabelleAfaNetWGs.SpalteAfaIABAufstockungProzentFolgejahr2)
                                werte[spalte][++row] = new Zellenwert(xIab.AufstockungProzFolgejahr2.ToString("N2"));
                            //IAB-Abzugsbetrag Aufstockung 2.Folgejahrjahr
                            else if (spalte.Typ == TabelleAfaNetWGs.SpalteAfaAbzugsbetragAufstockungFolgejahr2)
                            {
                                // Second follow-up period, with the same null fallback to 0,00.
                                var zr = xIab.AfaIab.GetFolgeZeitraum(2);
                                if (zr != null)
                                    werte[spalte][++row] = new Zellenwert(xIab.GetAbzugsbetragImZeitraum(zr.Beginn, zr.Ende).ToString("N2"));
                                else
                                    werte[spalte][++row] = new Zellenwert("0,00");
                            }
                            //IAB-Summe AHK
                            else if (spalte.Typ == TabelleAfaNetWGs.SpalteAfaIABSummeAhk)
                                werte[spalte][++row] = new Zellenwert(xIab.SummeAhk.ToString("N2"));
                            // IAB-Realisationsminderung im Jahr der Bildung
                            else if (spalte.Typ == TabelleAfaNetWGs.SpalteAfaIABRgmImJahrDerBildung)
                            {
                                // The "before" reduction amounts for the formation year and the
                                // two follow years are followed by the real reduction amounts in
                                // the next three branches.
                                werte[spalte][++row] = new Zellenwert(xIab.BetragVorRgmWjBildung.ToString("N2"));
                            }
                            // IAB-Realisationsminderung im 1.Folgejahr
                            else if (spalte.Typ == TabelleAfaNetWGs.SpalteAfaIABRgmAufstFolgejahr1)
                            {
                                werte[spalte][++row] = new Zellenwert(xIab.BetragVorRgmFolgejahr1.ToString("N2"));
                            }
                            // IAB-Realisationsminderung im 2.Folgejahr
                            else if (spalte.Typ == TabelleAfaNetWGs.SpalteAfaIABRgmAufstFolgejahr2)
                            {
                                werte[spalte][++row] = new Zellenwert(xIab.BetragVorRgmFolgejahr2.ToString("N2"));
                            }
                            // IAB-Realer Realisationsminderung im Jahr der Bildung
                            else if (spalte.Typ == TabelleAfaNetWGs.SpalteAfaIABRealRgmImJahrDerBildung)
                            {
                                // Real reduction amount in the formation year.
                                werte[spalte][++row] = new Zellenwert(xIab.BetragRgmWjBildung.ToString("N2"));
                            }
                            // IAB-Realer Realisationsminderung im 1.Folgejahr
                            else if (spalte.Typ == TabelleAfaNetWGs.SpalteAfaIABRealRgmAufstFolgejahr1)
                            {
                                werte[spalte][++row] = new Zellenwert(xIab.BetragRgmFolgejahr1.ToString("N2"));
                            }
                            // IAB-Realer Realisationsminderung im 2.Folgejahr
                            else if (spalte.Typ == TabelleAfaNetWGs.SpalteAfaIABRealRgmAufstFolgejahr2)
                            {
                                werte[spalte][++row] = new Zellenwert(xIab.BetragRgmFolgejahr2.ToString("N2"));
                            }
                            // Schlüssel sichern
                            if (!keys.Contains((long)row))
                                keys.Add(row);

                            // nr continues from the asset count. It is not read in this loop, but
                            // it keeps counting items per column.
                            nr++;
                        }
                        #endregion XIAB
                    }

                    // If no column wrote any row, keys is empty; no table is rendered, and the
                    // method returns an empty string after the finally block.
                    if (keys.Count > 0)
                    {
                        // The font is requested from the block's subscribers. When none sets one,
                        // the shared default font is used.
                        FontNeededEventArgs fe = new FontNeededEventArgs();

                        baustein.OnFontNeeded(fe);

                        if (fe.Font == null)
                            fe.Font = FontNeededEventArgs.DefaultFont;

                        // The creator receives the table definition, the row keys in the order
                        // they were first added, and the column-to-row-to-cell map built above.
                        RtfTabellenCreator tb = new RtfTabellenCreator(baustein, fe.Font, (TabellenDefinition)tabelleWGs, keys, werte, false);

                        // Returning inside try still runs finally, so the static flag is restored
                        // before the caller receives the text.
                        return tb.GetTabelle();
                    }
                }
            }
            finally
            {
                // Restores the shared flag on every exit path: normal return, empty result or
                // exception. Without it, later period lookups elsewhere would keep the 12-month
                // behaviour.
                Baustein.GetZeitraeumeAdd12Month = bOrg;
            }
            // Reached when no period contained the balance date or when no row was produced.
            return string.Empty;
        }
    }
    #endregion BausteinKuerzelAfaNet
}
