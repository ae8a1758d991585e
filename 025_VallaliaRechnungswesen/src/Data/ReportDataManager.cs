/*
 * Builds the result tables of a report for one client and a key date, and keeps per-instance
 * caches, pools and a culture cache that the report calculators can reach. CalculateReport checks
 * its arguments and loads the client and the business year that contains the key date. It then
 * clones the report and settings, resolves a cached culture and creates the ReportTableList. Next
 * it checks the privilege for the report type, picks a calculator class by sub-type, raises
 * BeforeCalculateReport, runs Calculate unless a handler cancelled, raises AfterCalculateReport
 * and disposes the calculator. Every calculator built here receives this instance, so all reports
 * computed through one manager share its dictionaries and pools. CalculateColumnTitles and
 * CalculateColumnTitlesChangeYear rewrite header texts: the first adapts currency words and
 * expands '#' placeholders through a text-module parser, and the second replaces business-year
 * date placeholders using a year value given per cell.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Vallalia.Rechnungswesen.Design;
using Vallalia.BuchhalterschnittstelleTool;
using Vallalia.RechnungswesenResources;
using Vallalia;
using Vallalia.Controls;
using Vallalia.Korrespondenz;
using Vallalia.Korrespondenz.Uebergabe;
using Vallalia.Korrespondenz.Serienbrief;
using Vallalia.Korrespondenz.Mailing;
using Vallalia.Korrespondenz.File;
using Vallalia.Utilities;
using Vallalia.Utilities.KeyGeneration;
using Vallalia.Utilities.Local;
using Vallalia.Korrespondenz.Drucken;
using Vallalia.Windows.Forms;
using Vallalia.Korrespondenz.Bausteine;
using Vallalia.Korrespondenz.Bausteine.DmsAnbindung;
using C1.WinPreviewExport.Schedule;
using Vallalia.Korrespondenz.Bausteine.Events;
using System.Drawing;
using Vallalia.Korrespondenz.Bausteine.Editable;
using Vallalia.Korrespondenz.Bausteine.BausteinRecords;
using SpreadsheetGear;
using SpreadsheetGear.Drawing;
using C1.C1Preview;
using Vallalia.Rechnungswesen.Drucken;
using Vallalia.Rechnungswesen.Ct;
using Vallalia.Elster.Xbrl;
using Vallalia.Rechnungswesen.Migration;
using Vallalia.Rechnungswesen.Migration.Data;
using Vallalia.Rechnungswesen.Cash;
using Vallalia.Rechnungswesen.Uebertragung;
using Vallalia.Rechnungswesen.Ct.Settings;
using Vallalia.Rechnungswesen.Ct.Assistants.Ml;
using DrariRia.Drucken;
using Vallalia.Reporting;
using Vallalia.Information;
using Vallalia.ComponentModel;
using System.Globalization;
using DrariRia;
using Vallalia.Rechnungswesen.Data;
using Vallalia.BusinessObjects;
using Vallalia.Anlag.Lib;
using System.Collections;

namespace Vallalia.Rechnungswesen.Data
{
    public partial class ReportDataManager : IDisposable, INotifyStatusChanged
    {
        #region Felder
        /// <summary>
        /// Set by the first public constructor after an empty check, or copied from the manager
        /// pool's Laufwerk by the second; it is passed to permission checks, culture licensing and
        /// the text-module lookup below.
        /// </summary>
        private readonly string laufwerk;
        /// <summary>
        /// Resolution value given by the caller; here it is only exposed through Dpi.
        /// </summary>
        private readonly float dpi;
        /// <summary>
        /// Either the pool the caller supplied or one created from the drive path when none was
        /// given; ownManagerPool records which.
        /// </summary>
        private ManagerPool managerPool;
        /// <summary>
        /// True only when the four-argument constructor created managerPool itself; the constructor
        /// that requires a pool leaves it false.
        /// </summary>
        private readonly bool ownManagerPool;
        /// <summary>
        /// Connection pool built by this instance unless the four-argument constructor received
        /// one.
        /// </summary>
        private Vallalia.Data.VallaliaConnectionPool connectionPool;
        /// <summary>
        /// True whenever this instance created connectionPool; the pool-only constructor always
        /// creates one, so there it is always true.
        /// </summary>
        private readonly bool ownConnectionPool;
        private Bitmap imageLetterSize;
        /// <summary>
        /// Cultures already resolved, by language name; the OrdinalIgnoreCase comparer makes
        /// "de-DE" and "DE-de" share one entry, so licensing runs once per name whatever its
        /// casing.
        /// </summary>
        private readonly Dictionary<string, CultureInfo> cultures;

        //_Loaded: Dictionarys um schon geladene Objekte zu puffern
        //   _CollectionLoaded: extra Dictionary, in den auch geladen werden wenn es nur Teilinformtion der Objekte sind der z.B. wenn nur der Name benötigt wird
        private readonly Dictionary<long, Mandant> loadedMandanten;
        /// <summary>
        /// Cache keyed by a long id; like the other loaded dictionaries it lives as long as this
        /// instance and CalculateReport never clears it, so later reports find earlier entries.
        /// </summary>
        private readonly Dictionary<long, Sachkonten> loadedSachkonten;
        private readonly Dictionary<long, PersonenkontoSimpleList> loadedDebitoren;
        private readonly Dictionary<long, PersonenkontoSimpleList> loadedKreditoren;
        /// <summary>
        /// Two-level cache: an outer long key maps to an inner dictionary of Kostenstelle by long
        /// key; loadedKostentraeger below has the same shape and element type.
        /// </summary>
        private readonly Dictionary<long, Dictionary<long, Kostenstelle>> loadedKostenstellen;
        private readonly Dictionary<long, Dictionary<long, Kostenstelle>> loadedKostentraeger;
        /// <summary>
        /// Four levels: booking type, then a long key, then a TimeRange, then a long key to the
        /// value; the private constructor seeds the outer level for every enum value, so it can be
        /// indexed by type without a missing-key check.
        /// </summary>
        private readonly Dictionary<BuchungBilanzTypen, Dictionary<long, Dictionary<TimeRange, Dictionary<long, BuchungBilanzKontenwert>>>> loadedKontenwerte;
        /// <summary>
        /// Same nesting as loadedKontenwerte but ending in lists, so one key can hold several
        /// separated bookings; it is also pre-seeded per enum value.
        /// </summary>
        private readonly Dictionary<BuchungBilanzTypen, Dictionary<long, Dictionary<TimeRange, Dictionary<long, List<BuchungBilanzSeperated>>>>> loadedBuchungenSeperated;
        /// <summary>
        /// Keyed first by a bool, then by a long key.
        /// </summary>
        private readonly Dictionary<bool, Dictionary<long, AfaWgPositionCollection>> loadedAfA;
        /// <summary>
        /// Keyed by a long key, then by tax type, then by an int key.
        /// </summary>
        private readonly Dictionary<long, Dictionary<Steuerarten, Dictionary<int, AfaWgPositionCollection>>> loadedAfAESt;
        private readonly Dictionary<long, Dictionary<long, GliedCalc>> loadedGliederungen;

        //die alles saftige wird summiert nach WG und Konto
        private readonly Dictionary<BuchungBilanzTypen, Dictionary<AfaWgKonto, Dictionary<TimeRange, AfaBerichtsbuchung>>> afaVerdichteteBuchungenKonto;
        /// <summary>
        /// Per-asset counterpart of the account aggregation: after type, asset and TimeRange it
        /// splits further by a bool and by the monthly-evaluation enum; it is pre-seeded per
        /// BuchungBilanzTypen like the dictionary above.
        /// </summary>
        private readonly Dictionary<BuchungBilanzTypen, Dictionary<AfaWirtschaftsgut, Dictionary<TimeRange, Dictionary<bool, Dictionary<AuswertungMonatlichEnum, AfaBerichtsbuchung>>>>> afaVerdichteteBuchungenWG;

        //Grafik Grösse für Schriftarten
        private readonly Dictionary<FontKey, SizeF> letterSizes;

        /// <summary>
        /// Die Steuerschlüssel die im 0-Mandanten hinterlegt sind
        /// Key: SchlüsselId
        /// </summary>
        private Dictionary<long, Steuerschluessel> steuerschluessel;

        private IWorkbook workbook;
        #endregion

        #region Events
        #region _BeforeCalculateReport
        /// <summary>
        /// Tritt ein vor fertigstellung der Vorlage
        /// Somit hat man nochmal die Möglichkeit an den Feldern zu lesen etc vor dem rendern und Parsen
        /// </summary>
        public event EventHandler<CalculateReportEventArgs> BeforeCalculateReport;
        #endregion
        #region _AfterCalculateReport
        /// <summary>
        /// Raised after Calculate returns, with a fresh event-args object; CalculateReport never
        /// reads Cancel from it, so setting Cancel here has no effect.
        /// </summary>
        public event EventHandler<CalculateReportEventArgs> AfterCalculateReport;
        #endregion
        #endregion

        /// <summary>
        /// Nur für Zusammenklappung der Felder
        /// </summary>
        private ReportDataManager()
        {
            // Creates every cache; both public constructors chain to this one first, so the
            // readonly dictionaries exist before any drive or pool value is stored.
            cultures = new Dictionary<string, CultureInfo>(StringComparer.OrdinalIgnoreCase);
            loadedMandanten = new Dictionary<long, Mandant>();
            loadedSachkonten = new Dictionary<long, Sachkonten>();
            loadedDebitoren = new Dictionary<long, PersonenkontoSimpleList>();
            loadedKreditoren = new Dictionary<long, PersonenkontoSimpleList>();
            loadedKostenstellen = new Dictionary<long, Dictionary<long, Kostenstelle>>();
            loadedKostentraeger = new Dictionary<long, Dictionary<long, Kostenstelle>>();
            loadedAfA = new Dictionary<bool, Dictionary<long, AfaWgPositionCollection>>();
            loadedAfAESt = new Dictionary<long, Dictionary<Steuerarten, Dictionary<int, AfaWgPositionCollection>>>();
            loadedGliederungen = new Dictionary<long, Dictionary<long, GliedCalc>>();

            loadedKontenwerte = new Dictionary<BuchungBilanzTypen, Dictionary<long, Dictionary<TimeRange, Dictionary<long, BuchungBilanzKontenwert>>>>();
            loadedBuchungenSeperated = new Dictionary<BuchungBilanzTypen, Dictionary<long, Dictionary<TimeRange, Dictionary<long, List<BuchungBilanzSeperated>>>>>();
            afaVerdichteteBuchungenKonto = new Dictionary<BuchungBilanzTypen, Dictionary<AfaWgKonto, Dictionary<TimeRange, AfaBerichtsbuchung>>>();
            afaVerdichteteBuchungenWG = new Dictionary<BuchungBilanzTypen, Dictionary<AfaWirtschaftsgut, Dictionary<TimeRange, Dictionary<bool, Dictionary<AuswertungMonatlichEnum, AfaBerichtsbuchung>>>>>();

            // Seeds the outer level of the four type-keyed dictionaries with one empty inner
            // dictionary per BuchungBilanzTypen value, so later code can use dict[type] directly;
            // a new enum member is covered automatically.
            foreach (BuchungBilanzTypen t in Enum.GetValues(typeof(BuchungBilanzTypen)))
            {
                loadedKontenwerte.Add(t, new Dictionary<long, Dictionary<TimeRange, Dictionary<long, BuchungBilanzKontenwert>>>());
                loadedBuchungenSeperated.Add(t, new Dictionary<long, Dictionary<TimeRange, Dictionary<long, List<BuchungBilanzSeperated>>>>());
                afaVerdichteteBuchungenKonto.Add(t, new Dictionary<AfaWgKonto, Dictionary<TimeRange, AfaBerichtsbuchung>>());
                afaVerdichteteBuchungenWG.Add(t, new Dictionary<AfaWirtschaftsgut, Dictionary<TimeRange, Dictionary<bool, Dictionary<AuswertungMonatlichEnum, AfaBerichtsbuchung>>>>());
            }

            letterSizes = new Dictionary<FontKey, SizeF>();
        }

        /// <summary>
        /// Convenience overload: passing null for both pools makes the chained constructor create
        /// and own a ManagerPool and a connection pool for this drive.
        /// </summary>
        public ReportDataManager(string laufwerk, float dpi) : this(laufwerk, dpi, null, null)
        {
        }

        /// <summary>
        /// Supplied pools are used as given and stay unowned; each missing one is created from the
        /// drive path and flagged as owned.
        /// </summary>
        public ReportDataManager(string laufwerk, float dpi, ManagerPool managerPool, Vallalia.Data.VallaliaConnectionPool connectionPool)
            : this()
        {
            // Rejects a null or empty drive before anything is stored, since every pool created
            // here and every later permission check uses it.
            if (String.IsNullOrEmpty(laufwerk))
                throw new System.ArgumentException("Kein Zentrallaufwerk angegeben.", "laufwerk");

            this.laufwerk = laufwerk;
            this.dpi = dpi;
            this.managerPool = managerPool;
            this.connectionPool = connectionPool;

            //lokal!
            if (this.managerPool == null)
            {
                this.managerPool = new ManagerPool(laufwerk);
                this.ownManagerPool = true;
            }
            //lokal!
            if (this.connectionPool == null)
            {
                this.connectionPool = new Vallalia.Data.VallaliaConnectionPool(laufwerk);
                this.ownConnectionPool = true; //dieser kann nur selber erstellt werden...
            }
        }

        /// <summary>
        /// Takes the drive from the given pool and always builds its own connection pool;
        /// managerPool is required here and ownManagerPool stays false.
        /// </summary>
        public ReportDataManager(float dpi, ManagerPool managerPool)
            : this()
        {
            if (managerPool == null)
                throw new System.ArgumentNullException("managerPool");

            this.dpi = dpi;
            this.managerPool = managerPool;
            this.laufwerk = managerPool.Laufwerk;

            // In applet authentication mode the connection pool is built from a fixed text instead
            // of the drive path; in every other mode it uses the drive.
            if (Vallalia.Security.AuthContext.Mode == Vallalia.Security.AuthenticationMode.Applet)
            {
                this.connectionPool = new Vallalia.Data.VallaliaConnectionPool("WebUser darf nicht");
            }
            else
            {
                this.connectionPool = new Vallalia.Data.VallaliaConnectionPool(laufwerk);
            }
            this.ownConnectionPool = true; //dieser kann nur selber erstellt werden...
        }

        /// <summary>
        /// If Possible generiert die Auswertung in eine Tabelle
        /// </summary>
        public bool IfPossibleGenerateOneTable
        {
            get;
            set;
        }

        public ReportProgramme Programm
        {
            get;
            set;
        }

        /// <summary>
        /// The same drive value that CalculateReport uses for permission checks and culture
        /// licensing.
        /// </summary>
        public string Laufwerk
        {
            get { return this.laufwerk; }
        }

        /// <summary>
        /// Returns the supplied or self-created ManagerPool; which of the two it is shows only in
        /// ownManagerPool.
        /// </summary>
        public ManagerPool Pool
        {
            get { return this.managerPool; }
        }

        public Vallalia.Data.VallaliaConnectionPool PoolVb
        {
            get { return this.connectionPool; }
        }

        public float Dpi
        {
            get { return this.dpi; }
        }

        /// <summary>
        /// Returns null when no business year contains stichtag; otherwise it returns a
        /// ReportTableList with the calculator's tables, or with a single access-denied table.
        /// Example: a Bilanz report with BilanzType Gliederung and ListeGlied.TKonten true passes
        /// the AbschlussAuswertungen check and is computed by BilanzTKonten; with TKonten false,
        /// BilanzGlied runs instead.
        /// </summary>
        public ReportTableList CalculateReport(ReportBaseEx report, ReportSettingsBase settings, long mandantId, DateTime stichtag)
        {

            if (report == null)
                throw new System.ArgumentNullException("report");

            if (settings == null)
                throw new System.ArgumentNullException("settings");

            // Zero counts as no client given; any other id passes here and fails only when no
            // Mandant is found for it.
            if (mandantId == 0)
                throw new System.ArgumentException("Keine Mandanten-Id angegeben.", "mandantId");

            // DateTime.MinValue is the default of a DateTime, so an unset stichtag is rejected
            // here.
            if (stichtag == DateTime.MinValue)
                throw new System.ArgumentException("Keinen Stichtag angegeben.", "stichtag");

            // A null result means no client with this id exists and ends in an ArgumentException
            // that names the id.
            Mandant mandant = this.CheckLoadMandant(mandantId);
            if (mandant == null)
                throw new System.ArgumentException("Einen Mandanten mit der Id " + mandantId + " wurde nicht gefunden", "mandantId");

            // The business year is chosen by the key date; a missing year returns null quietly,
            // while a year without Kontenplan throws with the date in dd.MM.yyyy form.
            Wirtschaftsjahr wj = mandant.FindWirtschaftsjahr(stichtag);

            if (wj == null)
            {
                //Keine Warnung, da andere Leute das Programm bedienen
                return null;
            }

            if (wj.Kontenplan == null)
                throw new System.ArgumentException(String.Format("Bei dem angegebenem Mandanten wurde laut Wirtschaftsjahr des Datums {0:dd.MM.yyyy} kein Kontenplan hinterlegt.", stichtag), "mandantId");

            // alle objekte die im mehrfachen Verlauf gebraucht werden, einmal el., und ensprechend jeweils im Berechenglass entsorgen
            // Settings klonen, da direkt Werte reingeschrieben werden (Gliederungsbezeichnung)
            settings = (ReportSettingsBase)settings.Clone();

            // Report klonen, da direkt Werte reingeschrieben werden (Grafik)
            report = (ReportBaseEx)report.Clone();

            // culture stays null when no language name is set; a cached culture is taken as it is,
            // and only a name not seen before triggers licensing.
            CultureInfo culture = null;
            if ((!String.IsNullOrEmpty(settings.LanguageCultureName)) && (!this.cultures.TryGetValue(settings.LanguageCultureName, out culture)))
            {
                //lizensieren...
                culture = GliederungCalculator.GetCultureLicensed(this.Laufwerk, settings.LanguageCultureName);
                // Whatever GetCultureLicensed returns is stored, so a later call with the same
                // name, in any casing, skips licensing.
                this.cultures.Add(settings.LanguageCultureName, culture);
            }

            // ret carries the cloned report and settings; the branches below read them back
            // through ret.Report and ret.Settings, so calculators work on the clones and the
            // caller's objects stay untouched.
            ReportTableList ret = new ReportTableList(report, settings, mandant, wj, stichtag, culture);

            // Each branch casts ret.Report and ret.Settings to its own types, so a report and
            // settings object of different kinds raises InvalidCastException. The Fibu, Bilanz and
            // AfA branches each run a status text, a privilege check and the casts, then pick one
            // calculator by sub-type.
            switch (report.Type)
            {
                case ReportTypes.Fibu:
                    {
                        OnStatusChanged(new Vallalia.ComponentModel.StatusChangedEventArgs("Berechtigung wird geprüft...", -3));
                        //Wichtig: Nur mit Berechtigung!!
                        if (!Vallalia.Security.AuthContext.CheckPermission(this.Laufwerk, Vallalia.Security.MandantPrivilege.FibuAuswertung, mandantId))
                        {
                            // A denied privilege throws nothing: ret gets one table holding the
                            // text, break leaves the switch, and the status reset and return still
                            // happen.
                            this.SetAccessDenied(ret, "Sie haben keine Berechtigung die Fibu-Auswertungen aufzurufen.");
                            break;
                        }

                        //FibuType
                        ReportFibu reportFibu = (ReportFibu)ret.Report;
                        ReportSettingsFibu settingsFibu = (ReportSettingsFibu)ret.Settings;

                        OnStatusChanged(new Vallalia.ComponentModel.StatusChangedEventArgs("Fibu-Auswertung wird berechnet...", -3));
                        if (reportFibu.FibuType == ReportFibuTypes.Kontenliste)
                        {
                            // Pattern for every calculator below: it is built on this manager and
                            // ret, a BeforeCalculateReport handler may set Cancel to skip both
                            // Calculate and AfterCalculateReport, and the using block disposes the
                            // calculator whether it ran or not.
                            using (FibuKto gc = new FibuKto(this, ret, reportFibu, settingsFibu))
                            {
                                CalculateReportEventArgs en = new CalculateReportEventArgs(gc);
                                this.OnBeforeCalculateReport(en);
                                if (!en.Cancel)
                                {
                                    gc.Calculate();
                                    this.OnAfterCalculateReport(new CalculateReportEventArgs(gc));
                                }
                            }
                        }
                        else if (reportFibu.FibuType == ReportFibuTypes.Erfassungsliste)
                        {
                            using (FibuErf gc = new FibuErf(this, ret, reportFibu, settingsFibu))
                            {
                                CalculateReportEventArgs en = new CalculateReportEventArgs(gc);
                                this.OnBeforeCalculateReport(en);
                                if (!en.Cancel)
                                {
                                    gc.Calculate();
                                    this.OnAfterCalculateReport(new CalculateReportEventArgs(gc));
                                }
                            }
                        }
                        else if (reportFibu.FibuType == ReportFibuTypes.BWA)
                        {
                            using (FibuBwa gc = new FibuBwa(this, ret, reportFibu, settingsFibu))
                            {
                                CalculateReportEventArgs en = new CalculateReportEventArgs(gc);
                                this.OnBeforeCalculateReport(en);
                                if (!en.Cancel)
                                {
                                    gc.Calculate();
                                    this.OnAfterCalculateReport(new CalculateReportEventArgs(gc));
                                }
                            }
                        }
                        else if (reportFibu.FibuType == ReportFibuTypes.Oposliste)
                        {
                            using (FibuOpos gc = new FibuOpos(this, ret, reportFibu, settingsFibu))
                            {
                                CalculateReportEventArgs en = new CalculateReportEventArgs(gc);
                                this.OnBeforeCalculateReport(en);
                                if (!en.Cancel)
                                {
                                    gc.Calculate();
                                    this.OnAfterCalculateReport(new CalculateReportEventArgs(gc));
                                }
                            }
                        }
                        // Reached after any Fibu sub-type, including one that matches none of the
                        // four, in which case ret is returned as constructed.
                        break;
                    }
                case ReportTypes.Bilanz:
                    {
                        OnStatusChanged(new Vallalia.ComponentModel.StatusChangedEventArgs("Berechtigung wird geprüft...", -3));
                        //Wichtig: Nur mit Berechtigung!!
                        if (!Vallalia.Security.AuthContext.CheckPermission(this.Laufwerk, Vallalia.Security.MandantPrivilege.AbschlussAuswertungen, mandantId))
                        {
                            this.SetAccessDenied(ret, "Sie haben keine Berechtigung die Abschluss-Auswertungen aufzurufen.");
                            break;
                        }
                        ReportBilanz reportBilanz = (ReportBilanz)ret.Report;
                        ReportSettingsBilanz settingsBilanz = (ReportSettingsBilanz)ret.Settings;

                        OnStatusChanged(new Vallalia.ComponentModel.StatusChangedEventArgs("Bilanz-Auswertung wird berechnet...", -3));

                        // Sub-types are tested in order; only the first match runs, and a
                        // BilanzType that matches none leaves ret without calculated tables.
                        if (reportBilanz.BilanzType == ReportBilanzTypes.Kontenliste)
                        {
                            using (BilanzKto gc = new BilanzKto(this, ret, reportBilanz, settingsBilanz))
                            {
                                CalculateReportEventArgs en = new CalculateReportEventArgs(gc);
                                this.OnBeforeCalculateReport(en);
                                if (!en.Cancel)
                                {
                                    gc.Calculate();
                                    this.OnAfterCalculateReport(new CalculateReportEventArgs(gc));
                                }
                            }
                        }
                        else if (reportBilanz.BilanzType == ReportBilanzTypes.Umbuchungsliste)
                        {
                            using (BilanzUmb gc = new BilanzUmb(this, ret, reportBilanz, settingsBilanz))
                            {
                                CalculateReportEventArgs en = new CalculateReportEventArgs(gc);
                                this.OnBeforeCalculateReport(en);
                                if (!en.Cancel)
                                {
                                    gc.Calculate();
                                    this.OnAfterCalculateReport(new CalculateReportEventArgs(gc));
                                }
                            }
                        }
                        else if (reportBilanz.BilanzType == ReportBilanzTypes.Hauptabschlussuebersicht)
                        {
                            using (BilanzHue gc = new BilanzHue(this, ret, reportBilanz, settingsBilanz))
                            {
                                CalculateReportEventArgs en = new CalculateReportEventArgs(gc);
                                this.OnBeforeCalculateReport(en);
                                if (!en.Cancel)
                                {
                                    gc.Calculate();
                                    this.OnAfterCalculateReport(new CalculateReportEventArgs(gc));
                                }
                            }
                        }
                        else if (reportBilanz.BilanzType == ReportBilanzTypes.Gliederung)
                        {
                            // Gliederung has two renderings: the TKonten flag in the list settings
                            // selects BilanzTKonten, and otherwise BilanzGlied computes the
                            // layout.
                            if (settingsBilanz.ListeGlied.TKonten)
                            {
                                using (BilanzTKonten gc = new BilanzTKonten(this, ret, reportBilanz, settingsBilanz))
                                {
                                    CalculateReportEventArgs en = new CalculateReportEventArgs(gc);
                                    this.OnBeforeCalculateReport(en);
                                    if (!en.Cancel)
                                    {
                                        gc.Calculate();
                                        this.OnAfterCalculateReport(new CalculateReportEventArgs(gc));
                                    }
                                }
                            }
                            else
                            {
                                using (BilanzGlied gc = new BilanzGlied(this, ret, reportBilanz, settingsBilanz))
                                {
                                    CalculateReportEventArgs en = new CalculateReportEventArgs(gc);
                                    this.OnBeforeCalculateReport(en);
                                    if (!en.Cancel)
                                    {
                                        gc.Calculate();
                                        this.OnAfterCalculateReport(new CalculateReportEventArgs(gc));
                                    }
                                }
                            }
                        }
                        else if (reportBilanz.BilanzType == ReportBilanzTypes.Anlagespiegel)
                        {
                            using (BilanzAnlSpiegel gc = new BilanzAnlSpiegel(this, ret, reportBilanz, settingsBilanz))
                            {
                                CalculateReportEventArgs en = new CalculateReportEventArgs(gc);
                                this.OnBeforeCalculateReport(en);
                                if (!en.Cancel)
                                {
                                    gc.Calculate();
                                    this.OnAfterCalculateReport(new CalculateReportEventArgs(gc));
                                }
                            }
                        }
                        else if (reportBilanz.BilanzType == ReportBilanzTypes.SteuerlicheGewinnermittlung)
                        {
                            // This sub-type needs a second privilege on top of
                            // AbschlussAuswertungen. Without it, the break below leaves the whole
                            // switch, because a break inside an if targets the enclosing switch.
                            if (!Vallalia.Security.AuthContext.CheckPermission(this.Laufwerk, Vallalia.Security.MandantPrivilege.AbschlussStGewErm, mandantId))
                            {
                                this.SetAccessDenied(ret, "Sie haben keine Berechtigung die Steuerliche Gewinnermittlung aufzurufen.");
                                break;
                            }

                            using (BilanzStGew gc = new BilanzStGew(this, ret, reportBilanz, settingsBilanz))
                            {
                                CalculateReportEventArgs en = new CalculateReportEventArgs(gc);
                                this.OnBeforeCalculateReport(en);
                                if (!en.Cancel)
                                {
                                    gc.Calculate();
                                    this.OnAfterCalculateReport(new CalculateReportEventArgs(gc));
                                }
                            }
                        }
                        else if ((reportBilanz.BilanzType == ReportBilanzTypes.Ueberleitungsbilanz) ||
                            (reportBilanz.BilanzType == ReportBilanzTypes.Ueberleitungsrechnung))
                        {
                            // Both transition variants share one calculator, which receives
                            // reportBilanz and with it the exact BilanzType.
                            using (BilanzUeberleitung gc = new BilanzUeberleitung(this, ret, reportBilanz, settingsBilanz))
                            {
                                CalculateReportEventArgs en = new CalculateReportEventArgs(gc);
                                this.OnBeforeCalculateReport(en);
                                if (!en.Cancel)
                                {
                                    gc.Calculate();
                                    this.OnAfterCalculateReport(new CalculateReportEventArgs(gc));
                                }
                            }
                        }
                        else if (reportBilanz.BilanzType == ReportBilanzTypes.Ergebnisverwendung)
                        {
                            using (BilanzErgebnisverwendung gc = new BilanzErgebnisverwendung(this, ret, reportBilanz, settingsBilanz))
                            {
                                CalculateReportEventArgs en = new CalculateReportEventArgs(gc);
                                this.OnBeforeCalculateReport(en);
                                if (!en.Cancel)
                                {
                                    gc.Calculate();
                                    this.OnAfterCalculateReport(new CalculateReportEventArgs(gc));
                                }
                            }
                        }
                        else if (reportBilanz.BilanzType == ReportBilanzTypes.Kapitalkontenentwicklung)
                        {
                            // Last Bilanz sub-type tested; anything after it falls through to the
                            // break with ret unchanged.
                            using (BilanzKke gc = new BilanzKke(this, ret, reportBilanz, settingsBilanz))
                            {
                                CalculateReportEventArgs en = new CalculateReportEventArgs(gc);
                                this.OnBeforeCalculateReport(en);
                                if (!en.Cancel)
                                {
                                    gc.Calculate();
                                    this.OnAfterCalculateReport(new CalculateReportEventArgs(gc));
                                }
                            }
                        }
                        break;
                    }
                case ReportTypes.AfA:
                    {
                        OnStatusChanged(new Vallalia.ComponentModel.StatusChangedEventArgs("Berechtigung wird geprüft...", -3));
                        //Wichtig: Nur mit Berechtigung!!
                        if (!Vallalia.Security.AuthContext.CheckPermission(this.Laufwerk, Vallalia.Security.MandantPrivilege.AnlagAuswertung, mandantId))
                        {
                            this.SetAccessDenied(ret, "Sie haben keine Berechtigung die Anlag-Auswertungen aufzurufen.");
                            break;
                        }
                        ReportAfA reportAfA = (ReportAfA)ret.Report;
                        ReportSettingsAfA settingsAfA = (ReportSettingsAfA)ret.Settings;

                        OnStatusChanged(new Vallalia.ComponentModel.StatusChangedEventArgs("AfA-Auswertung wird berechnet...", -3));
                        // Five AfA sub-types are computed by the same AfAWgListe calculator, which
                        // receives reportAfA and with it the exact AfAType.
                        if ((reportAfA.AfAType == ReportAfATypes.Abschreibungslisten ||
                            reportAfA.AfAType == ReportAfATypes.EntwicklungAnlag ||
                            reportAfA.AfAType == ReportAfATypes.WgListe ||
                            reportAfA.AfAType == ReportAfATypes.SteuerlichesVerzeichnis ||
                            reportAfA.AfAType == ReportAfATypes.Anlagengitter))
                        {
                            using (AfAWgListe gc = new AfAWgListe(this, ret, reportAfA, settingsAfA))
                            {
                                CalculateReportEventArgs en = new CalculateReportEventArgs(gc);
                                this.OnBeforeCalculateReport(en);
                                if (!en.Cancel)
                                {
                                    gc.Calculate();
                                    this.OnAfterCalculateReport(new CalculateReportEventArgs(gc));
                                }
                            }

                        }
                        else if (reportAfA.AfAType == ReportAfATypes.Foerderung)
                        {
                            using (AfAFmListe gc = new AfAFmListe(this, ret, reportAfA, settingsAfA))
                            {
                                CalculateReportEventArgs en = new CalculateReportEventArgs(gc);
                                this.OnBeforeCalculateReport(en);
                                if (!en.Cancel)
                                {
                                    gc.Calculate();
                                    this.OnAfterCalculateReport(new CalculateReportEventArgs(gc));
                                }
                            }

                        }
                        else if (reportAfA.AfAType == ReportAfATypes.Investitionsabzugsbetrag)
                        {
                            using (AfAIab gc = new AfAIab(this, ret, reportAfA, settingsAfA))
                            {
                                CalculateReportEventArgs en = new CalculateReportEventArgs(gc);
                                this.OnBeforeCalculateReport(en);
                                if (!en.Cancel)
                                {
                                    gc.Calculate();
                                    this.OnAfterCalculateReport(new CalculateReportEventArgs(gc));
                                }
                            }

                        }
                        break;
                    }
                // This branch checks no privilege before its casts and goes straight to its status
                // text.
                case ReportTypes.Stamm:
                    {
                        ReportStamm reportStamm = (ReportStamm)ret.Report;
                        ReportSettingsStamm settingsStamm = (ReportSettingsStamm)ret.Settings;

                        OnStatusChanged(new Vallalia.ComponentModel.StatusChangedEventArgs("Stammdaten-Auswertung wird berechnet...", -3));

                        if (reportStamm.StammType == ReportStammTypes.Sachkonten)
                        {
                            using (StammSachkonten gc = new StammSachkonten(this, ret, reportStamm, settingsStamm))
                            {
                                CalculateReportEventArgs en = new CalculateReportEventArgs(gc);
                                this.OnBeforeCalculateReport(en);
                                if (!en.Cancel)
                                {
                                    gc.Calculate();
                                    this.OnAfterCalculateReport(new CalculateReportEventArgs(gc));
                                }
                            }
                        }
                        else if (reportStamm.StammType == ReportStammTypes.Debitoren || reportStamm.StammType == ReportStammTypes.Kreditoren)
                        {
                            // Debitoren and Kreditoren share StammPersonenkonten, which receives
                            // reportStamm with the StammType.
                            using (StammPersonenkonten gc = new StammPersonenkonten(this, ret, reportStamm, settingsStamm))
                            {
                                CalculateReportEventArgs en = new CalculateReportEventArgs(gc);
                                this.OnBeforeCalculateReport(en);
                                if (!en.Cancel)
                                {
                                    gc.Calculate();
                                    this.OnAfterCalculateReport(new CalculateReportEventArgs(gc));
                                }
                            }
                        }
                        break;
                    }
                default:
                    // An unhandled ReportTypes value throws after the cloning and any culture
                    // caching, so a culture added above stays cached and no closing status is
                    // raised.
                    throw new System.ArgumentException(string.Format("Typ {0} noch unbehandelt.", report.Type), "report");
            }
            // Clears the status text once a report type was handled, also after a denied
            // privilege.
            OnStatusChanged(new Vallalia.ComponentModel.StatusChangedEventArgs(string.Empty, -1));
            return ret;
        }

        /// <summary>
        /// Builds the access-denied output: a new table is emptied of rows and columns, then given
        /// one column spanning the page width and one row holding the text, so the report shows
        /// only this message.
        /// </summary>
        private void SetAccessDenied(ReportTableList tableList, string deniedText)
        {
            ReportTable table = tableList.AddTable();
            table.RemoveRows(table.Rows);
            table.ClearColumns();

            ReportTableColumn col = table.InsertColumn(0);
            col.ExpandWidth = ReportExpands.Page;

            ReportTableRow row = table.AddRowEmpty();
            table.GetCell(row, col).Value = deniedText;

            table.AutoSizeExpandablePageColumns();
        }

        #region _CalculateColumnTitles
        /// <summary>
        /// Gibt es einen rechtsbündigen Columnheader so wird die bestehenden clipped Values ausgeblendet
        /// </summary>
        /// <param name="table"></param>
        public void CalculateColumnTitles(ReportTable table)
        {
            if (table == null)
                throw new System.ArgumentNullException("table");

            // Only the RowHeaderCaption row is handled; a table without it is left as it is. The
            // first pass rewrites currency words and notes whether any cell holds '#'. The second
            // pass parses only those cells, so no parser is requested when there is no
            // placeholder.
            bool parse = false;
            ReportTableRow row = table.RowHeaderCaption;
            if (row != null)
            {
                foreach (ReportTableColumn col in table.Columns)
                {
                    ReportTableCell cell = table.GetCell(row, col);
                    if (!String.IsNullOrEmpty(cell.Value))
                    {
                        if (table.ParentList.InTEuro)
                        {
                            string sReplaced = cell.Value;
                            // With InTEuro set, a lowercase "eur" or "euro" standing as a separate
                            // word gets a "t" prefix, so "in eur" becomes "in teur". The groups
                            // keep the surrounding characters, and a word like "neuro" is
                            // untouched because the letter before "eur" is a word character.
                            sReplaced = System.Text.RegularExpressions.Regex.Replace(sReplaced, @"(^|[^\w])(eur[o]?)([^\w]|$)", "$1t$2$3", System.Text.RegularExpressions.RegexOptions.Singleline);
                            // This pass ignores case, so "Betrag in EUR" becomes "Betrag in TEUR"
                            // and "Euro" becomes "TEuro"; text already changed by the first regex
                            // is not hit again, since the "t" before "eur" is a word character.
                            sReplaced = System.Text.RegularExpressions.Regex.Replace(sReplaced, @"(^|[^\w])(EUR[O]?)([^\w]|$)", "$1T$2$3", System.Text.RegularExpressions.RegexOptions.Singleline | System.Text.RegularExpressions.RegexOptions.IgnoreCase);
                            cell.Value = sReplaced;
                        }

                        // '#' marks a placeholder for the text-module parser; the check runs on
                        // the value after any currency rewrite.
                        if (cell.Value.Contains("#"))
                        {
                            parse = true;
                        }
                    }
                }

                if (parse)
                {
                    Beratung.Baustein parser;
                    bool dispose;
                    // GetBausteinParser supplies a parser and, through dispose, whether this
                    // method owns it; a null parser leaves the titles unparsed.
                    this.GetBausteinParser(table.ParentList, out parser, out dispose);

                    if (parser != null)
                    {
                        // A using over null is allowed in C# and disposes nothing, so a parser not
                        // owned here stays alive, while an owned one is disposed after the loop.
                        using (dispose ? parser : null)
                        {
                            foreach (ReportTableColumn col in table.Columns)
                            {
                                ReportTableCell cell = table.GetCell(row, col);
                                if ((!String.IsNullOrEmpty(cell.Value)) && (cell.Value.Contains("#")))
                                {
                                    // Cells without '#' are skipped; the parsed text goes through
                                    // CheckCuttingText together with the cell before it is written
                                    // back.
                                    cell.Value = CheckCuttingText(cell, parser.ParseBausteine(cell.Value, Vallalia.Beratung.TextTyp.Auswertung));
                                }
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Each title cell is mapped to a year value, and only the business-year start, end and
        /// key-date placeholders in it are rewritten, with that value as the year parameter.
        /// </summary>
        private void CalculateColumnTitlesChangeYear(ReportTableList tableList, System.Collections.Generic.IDictionary<ReportTableCell, int> cellsWithYearCounter)
        {
            if (tableList == null)
                throw new System.ArgumentNullException("tableList");
            if (cellsWithYearCounter == null)
                throw new System.ArgumentNullException("cellsWithYearCounter");

            // Early scan: if no cell holds '#', the method returns before the kuerzel collection
            // is loaded.
            bool parse = false;
            foreach (ReportTableCell cell in cellsWithYearCounter.Keys)
            {
                if ((!String.IsNullOrEmpty(cell.Value)) && (cell.Value.Contains("#")))
                {
                    parse = true;
                    break;
                }
            }

            if (!parse)
                return;

            // The kuerzel collection is fetched once for the drive and reused for every cell.
            Vallalia.Beratung.BausteinKuerzelCollection kuerzel = ReportManager.GetKuerzelColumnTitle(this.Laufwerk);

            foreach (KeyValuePair<ReportTableCell, int> item in cellsWithYearCounter)
            {
                if ((!String.IsNullOrEmpty(item.Key.Value)) && (item.Key.Value.Contains("#")))
                {
                    // Splits the cell text into text modules; the filter keeps only those whose
                    // Objekt is non-null and belongs to the Zeitraumsdaten group, so text.Objekt
                    // below cannot be null.
                    List<Vallalia.Beratung.Bausteintext> baustein = Vallalia.Beratung.Baustein.GetBausteine(item.Key.Value, kuerzel, Vallalia.Beratung.TextTyp.Auswertung);
                    baustein = baustein.FindAll(x => x.Objekt?.Gruppe == Vallalia.Beratung.BausteinGruppen.Zeitraumsdaten);

                    if (baustein.Count > 0)
                    {
                        foreach (Vallalia.Beratung.Bausteintext text in baustein)
                        {
                            // Of the period modules, only the start, end and key-date kinds, each
                            // in plain and Fibu form, are rewritten; other placeholders are left
                            // unchanged here.
                            if (text.Objekt.Typ == Vallalia.Beratung.BausteinKuerzelTyp.WJBeginn ||
                                text.Objekt.Typ == Vallalia.Beratung.BausteinKuerzelTyp.WJBeginnFibu ||
                                text.Objekt.Typ == Vallalia.Beratung.BausteinKuerzelTyp.WJEnde ||
                                text.Objekt.Typ == Vallalia.Beratung.BausteinKuerzelTyp.WJEndeFibu ||
                                text.Objekt.Typ == Vallalia.Beratung.BausteinKuerzelTyp.Stichtag ||
                                text.Objekt.Typ == Vallalia.Beratung.BausteinKuerzelTyp.StichtagFibu)
                            {
                                // A null editable leaves that placeholder in the cell as it is.
                                Vallalia.Beratung.Editable.BausteinEditableBase editable = Vallalia.Beratung.Editable.BausteinEditableBase.GetEditableBaustein(text, this.Laufwerk);
                                if (editable != null)
                                {
                                    // Example: a cell mapped to 2 gets ParaJahr 2m. string.Replace
                                    // then swaps every occurrence of the placeholder's complete
                                    // text for the editable's string, so repeated copies of one
                                    // placeholder change together.
                                    editable.ParaJahr = (decimal)item.Value;
                                    item.Key.Value = item.Key.Value.Replace(text.CompleteText, editable.GetBausteinString());
                                }
                            }
                        }
                    }
                }
            }
        }

        #endregion
    }
}
