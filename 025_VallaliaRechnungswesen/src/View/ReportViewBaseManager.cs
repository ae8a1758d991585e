/*
 * Builds per-report header and footer texts for the accounting print preview and manages the
 * resources this takes. A subclass gets a header/footer through LoadHeaderFooter, which loads each
 * id at most once per instance and keeps it in a cache. It then passes the result through
 * CheckConsistentFont and CheckDruckdatumAndTitle, which take it by ref and hand back an edited
 * clone. Along the way, placeholder tokens in the left, middle and right RTF boxes are replaced
 * with the print date, report name, category and state texts taken from the ReportTableList.
 * GetHeaderFooterParser sets up a Baustein for the same list so that the remaining tokens can be
 * resolved. Dispose releases the ManagerPool only if this instance created it.
 */
using System;
using System.Collections.Generic;
using System.Text.RegularExpressions;


using Vallalia.Rechnungswesen.Data;
using Vallalia.Rechnungswesen.Design;
using DrariRia;
using Vallalia.Beratung;

using Vallalia.Windows.Library.C1PreviewPane;

using C1.C1Preview;
using Vallalia.Beratung.Editable;
using Vallalia.Languages;
using Vallalia.Filter;


namespace Vallalia.Rechnungswesen.View
{
    /// <summary>
    /// Abstract base: subclasses supply the report-specific output and call the protected helpers
    /// below, all of which reach the database through Pool.
    /// </summary>
    public abstract class ReportViewBaseManager : IDisposable
    {
        private readonly String laufwerk;
        private ManagerPool managerPool;
        private readonly bool ownManagerPool;
        private DateTime druckdatum;
        /// <summary>
        /// Cache keyed by header/footer id; a null value records an id that was missing or deleted,
        /// so it is not queried again.
        /// </summary>
        private readonly Dictionary<long, HeaderFooter> headerFooters;

        /// <summary>
        /// Shared by both public constructors, so the cache always exists and the print date starts
        /// as today's date.
        /// </summary>
        private ReportViewBaseManager()
        {
            headerFooters = new Dictionary<long, HeaderFooter>();
            druckdatum = DateTime.Today;
        }

        /// <summary>
        /// Creates and owns its own ManagerPool for the given drive; an empty or null drive throws
        /// before any pool is created, and Dispose later disposes that pool.
        /// </summary>
        internal ReportViewBaseManager(String laufwerk) : this()
        {
            if (String.IsNullOrEmpty(laufwerk))
                throw new ArgumentException("Kein Zentrallaufwerk angegeben.", "laufwerk");

            this.laufwerk = laufwerk;

            this.managerPool = new ManagerPool(laufwerk);
            this.ownManagerPool = true;
        }

        /// <summary>
        /// Borrows an existing pool and takes the drive from it; the pool stays owned by the caller
        /// and is not disposed here.
        /// </summary>
        internal ReportViewBaseManager(ManagerPool managerPool) : this()
        {
            if (managerPool == null)
                throw new ArgumentNullException("managerPool");

            this.laufwerk = managerPool.Laufwerk;

            this.managerPool = managerPool;
            this.ownManagerPool = false;
        }

        public String Laufwerk
        {
            get { return this.laufwerk; }
        }

        public ManagerPool Pool
        {
            get { return this.managerPool; }
        }

        /// <summary>
        /// Only a value other than today's date (and above DateTime.MinValue) changes the output:
        /// CheckDruckdatumAndTitle then writes it into Today tokens, otherwise those tokens are
        /// left in the text.
        /// </summary>
        public DateTime Druckdatum
        {
            get { return this.druckdatum; }
            set { this.druckdatum = value; }
        }

        /// <summary>
        /// Returns the cached header/footer for the id, or null if it does not exist or is flagged
        /// Geloescht; callers must handle null before calling the Check methods, which throw on
        /// null.
        /// </summary>
        protected HeaderFooter LoadHeaderFooter(ReportTableList tableList, long headerFooterId)
        {
            HeaderFooter hf;
            // Only the first request per id reaches HeaderFooterManager; later calls, including
            // those for ids that produced null, are answered from the dictionary.
            if (!this.headerFooters.TryGetValue(headerFooterId, out hf))
            {
                hf = this.Pool.GetManager<HeaderFooterManager>().LoadHeaderFooter(headerFooterId);
                // A deleted entry is treated like a missing one and cached as null.
                if(hf != null && hf.Geloescht)
                {
                    hf = null;
                }
                // Add instead of an indexer is fine here because TryGetValue just reported the key
                // as absent.
                this.headerFooters.Add(headerFooterId, hf);
            }

            if (hf == null)
                return null;

            // Language texts are loaded only when the report asks for a culture and only once;
            // this changes the cached instance, so later requests for the same id skip this load.
            if (tableList.LanguageCulture != null && !hf.LanguagesLoaded)
            {
                this.Pool.GetManager<HeaderFooterManager>().LoadHeaderFooterLanguages(
                    new HeaderFooter[] { hf }, false);
            }

            return hf;
        }

        /// <summary>
        /// Convenience overload for callers that do not need the disposeOnFinish flag; it is
        /// discarded.
        /// </summary>
        protected void GetHeaderFooterParser<T>(ReportTableList tableList, out T baustein) where T : Baustein, new()
        {
            bool disposeOnFinish;
            GetHeaderFooterParser<T>(tableList, out baustein, out disposeOnFinish);
        }

        /// <summary>
        /// Builds a Baustein of type T for the report's Mandant and Stichtag (used as both dates),
        /// with the header/footer token set from the central drive, and copies the culture and
        /// cost-centre and cost-unit filters from tableList.
        /// </summary>
        protected void GetHeaderFooterParser<T>(ReportTableList tableList, out T baustein, out bool disposeOnFinish) 
            where T : Baustein, new()
        {
            if (tableList == null)
                throw new ArgumentNullException("tableList");

            BausteinKuerzelCollection kuerzel = Kanzlei.HeaderFooterManagement.GetKuerzelHeaderFooter(this.Laufwerk);

            // Set to true on every path, so the caller is told to dispose the returned baustein
            // when done.
            disposeOnFinish = true;
            baustein = Baustein.GetBausteinPg<T>(null, this.Pool, 
                tableList.Mandant, tableList.Stichtag, tableList.Stichtag, true, kuerzel);
            baustein.Programm = BausteinProgramme.Rechnungswesen;

            baustein.LanguageCulture = tableList.LanguageCulture;

            // ConvertAll casts each number to int before adding, because the Baustein lists hold
            // ints.
            baustein.Kostenstellen.AddRange(tableList.KostenstellenNrs.ConvertAll(nr => (int)nr));
            baustein.Kostentraeger.AddRange(tableList.KostentraegerNrs.ConvertAll(nr => (int)nr));
        }

        /// <summary>
        /// Applies the report's font name and/or size to the header/footer for the report's culture
        /// when the settings ask for it; if neither flag is set, hf is returned unchanged.
        /// </summary>
        protected void CheckConsistentFont(ReportTableList tableList, ref HeaderFooter hf)
        {
            if (tableList == null)
                throw new ArgumentNullException("tableList");
            if (hf == null)
                throw new ArgumentNullException("hf");

            if (tableList.Settings.HeaderFooterSameFontName)
            {
                // Edits go to a clone, and the ref parameter hands that clone back, so the object
                // passed in (for example the cached one) is not the one edited.
                hf = (HeaderFooter)hf.Clone();
                Kanzlei.HeaderFooterManagement.SetConsistentFont(hf.GetHeaderFooter(tableList.LanguageCulture), tableList.Settings.FontName);
            }

            if (tableList.Settings.HeaderFooterSameFontSize)
            {
                hf = (HeaderFooter)hf.Clone();
                Kanzlei.HeaderFooterManagement.SetConsistentFont(hf.GetHeaderFooter(tableList.LanguageCulture), tableList.Settings.FontSize);
            }
        }

        /// <summary>
        /// Clones hf unconditionally and then rewrites each of the three RTF boxes of the
        /// culture-specific header/footer in turn; all three arguments must be non-null.
        /// </summary>
        protected void CheckDruckdatumAndTitle(ReportTableList tableList, ref HeaderFooter hf, Baustein baustein)
        {
            if (tableList == null)
                throw new ArgumentNullException("tableList");
            if (hf == null)
                throw new ArgumentNullException("hf");
            if (baustein == null)
                throw new ArgumentNullException("baustein");

            // Working on a clone keeps the cached header/footer free of values that belong to one
            // report, such as a print date or title.
            hf = (HeaderFooter)hf.Clone();
            IHeaderFooter headerFooter = hf.GetHeaderFooter(tableList.LanguageCulture);

            headerFooter.RtfLeft = CheckDruckdatumAndTitle(headerFooter.RtfLeft, tableList, baustein);
            headerFooter.RtfMiddle = CheckDruckdatumAndTitle(headerFooter.RtfMiddle, tableList, baustein);
            headerFooter.RtfRight = CheckDruckdatumAndTitle(headerFooter.RtfRight, tableList, baustein);
        }

        /// <summary>
        /// Rewrites one box: first marks Euro amounts as thousands if needed, then replaces the
        /// tokens it recognises with report-specific text. Any token it leaves alone stays in the
        /// text unchanged. Null or empty input is returned as is.
        /// </summary>
        private string CheckDruckdatumAndTitle(string boxText, ReportTableList tableList, Baustein baustein)
        {
            if (String.IsNullOrEmpty(boxText))
                return boxText;

            // When values are shown in thousands, a standalone currency word gets a T prefix, for
            // example "Werte in EUR" becomes "Werte in TEUR" and "euro" becomes "teuro".
            if (tableList.InTEuro)
            {
                // The groups before and after require a non-word character or a text boundary, so
                // "eur" inside a longer word such as "europa" is not matched; the lowercase form
                // gets a lowercase t.
                boxText = Regex.Replace(boxText, @"(^|[^\w])(eur[o]?)([^\w]|$)", "$1t$2$3", RegexOptions.Singleline);
                // Matches case-insensitively, which covers mixed forms like "Eur" (giving "TEur");
                // text already turned into "teur" by the step above is skipped because "t" is a
                // word character.
                boxText = Regex.Replace(boxText, @"(^|[^\w])(EUR[O]?)([^\w]|$)", "$1T$2$3", RegexOptions.Singleline | RegexOptions.IgnoreCase);
            }

            // The token list comes from the text after the currency step; each token is replaced
            // through string.Replace, so all identical occurrences of a token are replaced in one
            // go.
            List<Bausteintext> bausteine = Baustein.GetBausteine(boxText, baustein.Kuerzel, TextTyp.HeaderFooter);
            foreach (Bausteintext bt in bausteine)
            {
                // A Today token is replaced only when a print date other than today has been set;
                // otherwise it is kept for the Baustein to fill in later.
                if (bt.Objekt.Typ == BausteinKuerzelTyp.Today)
                {
                    // Example: if Druckdatum is set to an earlier day, each Today token is
                    // formatted with that date using the token's own arguments.
                    if (this.Druckdatum > DateTime.MinValue && this.Druckdatum.Date != DateTime.Today)
                    {
                        boxText = boxText.Replace(bt.CompleteText,
                            Baustein.FormattedValue(bt.GetArguments(TextTyp.HeaderFooter), Druckdatum));
                    }
                }

                else if (bt.Objekt.Typ == BausteinKuerzelTyp.SonstUeberschrift)
                {
                    // The heading variant is read from the token itself; only the four Art values
                    // handled below cause a replacement.
                    BausteinEditableUeberschrift beu = new BausteinEditableUeberschrift(bt, this.Laufwerk);
                    if (beu.Art == UeberschriftArten.Auswertungsbezeichnung)
                    {
                        boxText = boxText.Replace(bt.CompleteText, tableList.Report.GetBezeichnung(tableList.LanguageCulture));
                    }

                    else if (beu.Art == UeberschriftArten.Auswertungsbuchungsbereich)
                    {
                        boxText = boxText.Replace(bt.CompleteText, tableList.Report.GetKategorie(tableList.LanguageCulture));
                    }

                    else if (beu.Art == UeberschriftArten.Auswertungsdatum)
                    {
                        // Settings are cast to the type that matches Settings.Type, so the
                        // settings object must be of that class or an InvalidCastException
                        // follows. For Umsatzbericht and unlisted report types the token is left
                        // unchanged.
                        switch (tableList.Settings.Type)
                        {
                            case ReportTypes.Umsatzbericht :
                                break;

                            case ReportTypes.Bilanz_oder_GuV:
                                // For a balance sheet, EB data picks text 3 or 2 depending on
                                // whether the fiscal year's Abschlussart is Endgueltig, and JVZ
                                // data always picks text 3; any other WertHerkunft leaves the
                                // token.
                                ReportSettingsBilanz sBilanz = (ReportSettingsBilanz)tableList.Settings;

                                if (sBilanz.WertHerkunft == BuchungBilanzTypen.EBenthalteneBuchungen)
                                {
                                    if (tableList.Wirtschaftsjahr.Abschlussart == Abschlussarten.Endgueltig)
                                    {
                                        boxText = boxText.Replace(bt.CompleteText, LTexte.GetText(3, tableList.LanguageCulture));
                                    }
                                    else
                                    {
                                        boxText = boxText.Replace(bt.CompleteText, LTexte.GetText(2, tableList.LanguageCulture));
                                    }
                                }
                                else if (sBilanz.WertHerkunft == BuchungBilanzTypen.JVZenthalteneBuchungen)
                                {
                                    boxText = boxText.Replace(bt.CompleteText, LTexte.GetText(3, tableList.LanguageCulture));
                                }

                                break;

                            case ReportTypes.AfA :
                                // AfA reports use text 2 for EB data and text 3 for JVZ data, with
                                // no check of the fiscal year.
                                ReportSettingsAfA sAnlagen = (ReportSettingsAfA)tableList.Settings;
                                if (sAnlagen.WertHerkunft == BuchungBilanzTypen.EBenthalteneBuchungen)
                                {
                                    boxText = boxText.Replace(bt.CompleteText, LTexte.GetText(2, tableList.LanguageCulture));
                                }
                                else if (sAnlagen.WertHerkunft == BuchungBilanzTypen.JVZenthalteneBuchungen)
                                {
                                    boxText = boxText.Replace(bt.CompleteText, LTexte.GetText(3, tableList.LanguageCulture));
                                }

                                break;

                            default:
                                break;
                        }
                    }

                    else if (beu.Art == UeberschriftArten.Auswertungskategorie)
                    {
                        // Fills the report-category heading; as above, Umsatzbericht and unlisted
                        // types leave the token in place.
                        switch (tableList.Settings.Type)
                        {
                            case ReportTypes.Umsatzbericht:
                                break;

                            case ReportTypes.Fibu :
                                ReportSettingsFibu sFibu = (ReportSettingsFibu)tableList.Settings;
                                // Account and open-item lists map Sachkonten, Debitoren and
                                // Kreditoren to texts 4, 5 and 6; other account types and other
                                // Fibu list types leave the token.
                                if (sFibu.TypeFibu == ReportFibuTypes.Kontenliste)
                                {
                                    if (sFibu.ListeKto.Kontentyp == ReportKontenTypenExtended.Sachkonten)
                                    {
                                        boxText = boxText.Replace(bt.CompleteText, LTexte.GetText(4, tableList.LanguageCulture));
                                    }
                                    else if (sFibu.ListeKto.Kontentyp == ReportKontenTypenExtended.Debitoren)
                                    {
                                        boxText = boxText.Replace(bt.CompleteText, LTexte.GetText(5, tableList.LanguageCulture));
                                    }
                                    else if (sFibu.ListeKto.Kontentyp == ReportKontenTypenExtended.Kreditoren)
                                    {
                                        boxText = boxText.Replace(bt.CompleteText, LTexte.GetText(6, tableList.LanguageCulture));
                                    }
                                }
                                else if (sFibu.TypeFibu == ReportFibuTypes.Oposliste)
                                {
                                    if (sFibu.ListeOpos.Kontentyp == ReportKontenTypenExtended.Sachkonten)
                                    {
                                        boxText = boxText.Replace(bt.CompleteText, LTexte.GetText(4, tableList.LanguageCulture));
                                    }
                                    else if (sFibu.ListeOpos.Kontentyp == ReportKontenTypenExtended.Debitoren)
                                    {
                                        boxText = boxText.Replace(bt.CompleteText, LTexte.GetText(5, tableList.LanguageCulture));
                                    }
                                    else if (sFibu.ListeOpos.Kontentyp == ReportKontenTypenExtended.Kreditoren)
                                    {
                                        boxText = boxText.Replace(bt.CompleteText, LTexte.GetText(6, tableList.LanguageCulture));
                                    }
                                }
                                break;

                            case ReportTypes.Bilanz_oder_GuV :
                                // Holds the state suffix worked out below; it stays empty if
                                // WertHerkunft is neither EB nor JVZ, in which case some branches
                                // replace the token with only their prefix or with nothing.
                                string hinweisAbgeschlossen = "";
                                ReportSettingsBilanz sBilanz = (ReportSettingsBilanz)tableList.Settings;
                                if (sBilanz.WertHerkunft == BuchungBilanzTypen.EBenthalteneBuchungen)
                                {
                                    if (tableList.Wirtschaftsjahr.Abschlussart == Abschlussarten.Endgueltig)
                                    {
                                        hinweisAbgeschlossen = LTexte.GetText(3, tableList.LanguageCulture);
                                    }
                                    else
                                    {
                                        hinweisAbgeschlossen = LTexte.GetText(2, tableList.LanguageCulture);
                                    }
                                }
                                else if (sBilanz.WertHerkunft == BuchungBilanzTypen.JVZenthalteneBuchungen)
                                {
                                    hinweisAbgeschlossen = LTexte.GetText(3, tableList.LanguageCulture);
                                }

                                // Account lists prefix the suffix with one of texts 7 to 11 chosen
                                // by account type, for example Debitoren gives text 8 followed by
                                // the suffix.
                                if (sBilanz.TypeBilanz == ReportBilanzTypes.Kontenliste)
                                {
                                    if (sBilanz.ListeKto.Kontentyp == ReportKontenTypenExtended.Sachkonten)
                                    {
                                        boxText = boxText.Replace(bt.CompleteText, LTexte.GetText(7, tableList.LanguageCulture) + hinweisAbgeschlossen);
                                    }

                                    else if (sBilanz.ListeKto.Kontentyp == ReportKontenTypenExtended.Debitoren)
                                    {
                                        boxText = boxText.Replace(bt.CompleteText, LTexte.GetText(8, tableList.LanguageCulture) + hinweisAbgeschlossen);
                                    }

                                    else if (sBilanz.ListeKto.Kontentyp == ReportKontenTypenExtended.Kreditoren)
                                    {
                                        boxText = boxText.Replace(bt.CompleteText, LTexte.GetText(9, tableList.LanguageCulture) + hinweisAbgeschlossen);
                                    }

                                    else if (sBilanz.ListeKto.Kontentyp == ReportKontenTypenExtended.KreditorischeDebitoren)
                                    {
                                        boxText = boxText.Replace(bt.CompleteText, LTexte.GetText(10, tableList.LanguageCulture) + hinweisAbgeschlossen);
                                    }

                                    else if (sBilanz.ListeKto.Kontentyp == ReportKontenTypenExtended.DebitorischeKreditoren)
                                    {
                                        boxText = boxText.Replace(bt.CompleteText, LTexte.GetText(11, tableList.LanguageCulture) + hinweisAbgeschlossen);
                                    }
                                }
                                else if (sBilanz.TypeBilanz == ReportBilanzTypes.Gliederung)
                                {
                                    // Flag test on the selected areas: "Bilanz nach" only when
                                    // Aktiva or Passiva is chosen and neither Aufwand nor Ertrag
                                    // is. Example: Aktiva|Passiva gives the balance title,
                                    // Aufwand|Ertrag gives the profit-and-loss title.
                                    // Aktiva|Aufwand, or no area at all, matches neither, and the
                                    // token stays.
                                    if ((sBilanz.ListeGlied.Bereiche & (ReportSettingsBilanz.BilanzBereiche.Aktiva | ReportSettingsBilanz.BilanzBereiche.Passiva)) != ((ReportSettingsBilanz.BilanzBereiche)0) &&
                                        (sBilanz.ListeGlied.Bereiche & (ReportSettingsBilanz.BilanzBereiche.Aufwand | ReportSettingsBilanz.BilanzBereiche.Ertrag)) == ((ReportSettingsBilanz.BilanzBereiche)0))
                                    {
                                        boxText = boxText.Replace(bt.CompleteText, "Bilanz nach " + hinweisAbgeschlossen);
                                    }
                                    else if ((sBilanz.ListeGlied.Bereiche & (ReportSettingsBilanz.BilanzBereiche.Aktiva | ReportSettingsBilanz.BilanzBereiche.Passiva)) == ((ReportSettingsBilanz.BilanzBereiche)0) &&
                                        (sBilanz.ListeGlied.Bereiche & (ReportSettingsBilanz.BilanzBereiche.Aufwand | ReportSettingsBilanz.BilanzBereiche.Ertrag)) != ((ReportSettingsBilanz.BilanzBereiche)0))
                                    {
                                        // Mirror case of the test above: only income-statement
                                        // areas are selected.
                                        boxText = boxText.Replace(bt.CompleteText, "Gewinn- und Verlustrechnung nach " + hinweisAbgeschlossen);
                                    }
                                }
                                else if (sBilanz.TypeBilanz == ReportBilanzTypes.Umbuchungsliste)
                                {
                                    // Adds the booking kind to the suffix; example: JVZ data with
                                    // Buchungsart BP gives text 3 followed by " (BP)", while plain
                                    // Umbuchungen add nothing.
                                    switch (sBilanz.ListeUmb.Buchungsart)
                                    {
                                        case ReportSettingsBilanz.UmbListeBuchungsarten.EbJvz:
                                            hinweisAbgeschlossen += " (EB/JVZ)";
                                            break;

                                        case ReportSettingsBilanz.UmbListeBuchungsarten.BP:
                                            hinweisAbgeschlossen += " (BP)";
                                            break;

                                        case ReportSettingsBilanz.UmbListeBuchungsarten.Umbuchungen:
                                        default:
                                            break;
                                    }
                                    // Replaced even when the suffix is empty, which removes the
                                    // token from the box.
                                    boxText = boxText.Replace(bt.CompleteText, hinweisAbgeschlossen);
                                }

                                else
                                {
                                    // Other balance report types show only the suffix, which may
                                    // be empty.
                                    boxText = boxText.Replace(bt.CompleteText, hinweisAbgeschlossen);
                                }
                                break;

                            case ReportTypes.AfA :
                                ReportSettingsAfA sAnlagen = (ReportSettingsAfA) tableList.Settings;
                                if (sAnlagen.WertHerkunft == BuchungBilanzTypen.EBenthalteneBuchungen)
                                {
                                    boxText = boxText.Replace(bt.CompleteText, LTexte.GetText(2, tableList.LanguageCulture));
                                }
                                else if (sAnlagen.WertHerkunft == BuchungBilanzTypen.JVZenthalteneBuchungen)
                                {
                                    boxText = boxText.Replace(bt.CompleteText, LTexte.GetText(3, tableList.LanguageCulture));
                                }

                                break;

                            default:
                                break;
                        }
                    }
                }
            }

            return boxText;
        }

        #region IDisposable Member

        /// <summary>
        /// Standard dispose pattern; SuppressFinalize is harmless here because the class declares
        /// no finalizer.
        /// </summary>
        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Does the work only on an explicit Dispose call; subclasses overriding this should call
        /// the base method so the pool and cache are released.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (disposing)
            {
                // A borrowed pool belongs to the caller and is left open; the null check keeps a
                // second Dispose call from failing.
                if (this.ownManagerPool && this.managerPool != null)
                    this.managerPool.Dispose();

                // Clearing the reference means Pool returns null afterwards, so the helpers that
                // use it cannot be called after disposal.
                this.managerPool = null;

                this.headerFooters.Clear();
            }
        }

        #endregion
    }
}
