/*
 * Resolves text markers made of "#", a Kuerzel name or number and optional parenthesized
 * arguments, replacing each with the values its BausteinKuerzelBase entry computes through
 * GetKuerzelValue. It also serves as the per-instance data provider and cache those entries call
 * back into. Instances come from the static GetBausteinEmpty, GetBausteinVb and GetBausteinPg
 * factories, which set owner, dates and Kuerzel collection and then fix the BausteinAdresse the
 * text is about. Most data getters branch on BausteinAdresse.Typ: Vb addresses load through a
 * VallaliaConnectionPool and static managers, Pg addresses through a ManagerPool, and in WebUser
 * mode most Vb loads yield empty or null results. Loaded data is kept in dictionaries per key
 * until Dispose releases owned pools, calculators and caches.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Text.RegularExpressions;
using System.Collections.ObjectModel;
using System.Threading;
using System.Threading.Tasks;
using System.ComponentModel;

namespace Vallalia.Beratung
{
    using Vallalia.DALC;
    using Vallalia.BusinessObjects;
    using Vallalia.Connector;
    using Vallalia.Security;
    using Vallalia.Stamm;
    using Vallalia.Rechnungswesen;
    using Vallalia.Rechnungswesen.SachkontoZuordnungen;
    using Vallalia.Steuern;
    using Vallalia.Steuern.Formular;
    using Vallalia.Kanzlei.Bescheide;
    using Vallalia.Anlag.Lib;
    using Vallalia.Interop.Auswertungen;
    using Vallalia.Stamm.Kanzlei;
    using DrariRia;
    using Vallalia.Stamm.Gliederungen;
    using Vallalia.Bilanz.Berechnung;
    using System.Globalization;
    using Vallalia.Beratung.Objects;
    using System.Windows.Forms;
    using System.Reflection;
    using System.Drawing;
    using Vallalia.Data;
    using Mandant = Vallalia.Stamm.Mandant;
    using Land = Vallalia.Stamm.Land;
    using Bank = Vallalia.Stamm.Bank;
    using Bankverbindung = DrariRia.Bankverbindung;

	/// <summary>
	/// Holds connection pools, calculators and large caches for its lifetime, which is why it
	/// implements IDisposable; derived types need a public parameterless constructor because the
	/// factories use the new() constraint.
	/// </summary>
	public class Baustein : IDisposable
	{
		/// <summary>
		/// Raised by GetBausteinValues when computing a marker value throws, except for
		/// AccessDeniedException; OnBausteinException records every reported error in
		/// bausteinExceptions whether or not a handler is attached.
		/// </summary>
		public event EventHandler<BausteinExceptionEventArgs> BausteinException;
		/// <summary>
		/// Raised before each marker value is computed; a handler that sets Cancel makes
		/// GetBausteinValues return the handler's Values list instead of calling the Kuerzel
		/// object.
		/// </summary>
		public event EventHandler<BeforeBausteinValueLoadedEventArgs> BeforeBausteinValueLoaded;
        /// <summary>
        /// Raised after each computed value, including the one-line error text produced when
        /// computing failed, but not after a cancelled BeforeBausteinValueLoaded.
        /// </summary>
        public event EventHandler<AfterBausteinValueLoadedEventArgs> AfterBausteinValueLoaded;
        /// <summary>
        /// Raised by GetStdBilanzGliederung for Pg mandants when the current period supplies no
        /// structure number; the handler's Gliederung becomes the result.
        /// </summary>
        public event EventHandler<BerichtEventArgs> Bericht;
        public event EventHandler<BilanzPositionNummerierungEventArgs> BilanzPositionNummerierung;
        /// <summary>
        /// Consulted by NeedFont; when no handler sets a font, FontNeededEventArgs.DefaultFont is
        /// used.
        /// </summary>
        public event EventHandler<FontNeededEventArgs> FontNeeded;
        /// <summary>
        /// Raised by GetStdBwaGliederung for Pg mandants when the current Fibu period gives no BWA
        /// structure; the handler's Gliederung is returned.
        /// </summary>
        public event EventHandler<BwaNeededEventArgs> BwaNeeded;
        public event EventHandler<PersKontoNeededEventArgs> PersKontoNeeded;
        public event EventHandler<PruefVorjahrEventArgs> PruefVorjahr;
        public event EventHandler<AdresscodeNeededEventArgs> AdresscodeNeeded;
        public event EventHandler<NeedGesellschafterEventArgs> NeedGesellschafter;
        /// <summary>
        /// Lets a handler supply an object for GetBausteinDynamicInstance; the handler's
        /// InstanceSearched flag, not whether Instance was set, becomes that method's boolean
        /// result.
        /// </summary>
        public event EventHandler<BausteinDynamicInstanceEventArgs> BausteinDynamicInstance;
        public event EventHandler<NeedAfaNetWgEventArgs> NeedAfaNetWg;
        public event EventHandler<BausteinFilterEventArgs> BausteinFilter;

        /// <summary>
        /// Pg structure calculator that first asks the owning Baustein for mandant, accounts and
        /// AfA data, so a calculation reuses what the Baustein has already cached and only falls
        /// back to the base loaders when the Baustein has nothing suitable.
        /// </summary>
        private sealed class BausteinPgGliedCalcer : GliederungCalculator
        {
            private Baustein baustein;

            /// <summary>
            /// Every constructor passes the Baustein's drive path vallaliaLw to the base
            /// calculator; the extra mandant or mandant id overloads are chosen by
            /// GetGliederungCalculator depending on the address type.
            /// </summary>
            internal BausteinPgGliedCalcer(Baustein baustein, Gliederung gliederung)
                : base(baustein.vallaliaLw, gliederung)
            {
                this.baustein = baustein;
            }
            internal BausteinPgGliedCalcer(Baustein baustein, Gliederung gliederung, DrariRia.Mandant mandant)
                : base(baustein.vallaliaLw, gliederung, mandant)
            {
                this.baustein = baustein;
            }
            internal BausteinPgGliedCalcer(Baustein baustein, Gliederung gliederung, long mandantId)
                : base(baustein.vallaliaLw, gliederung, mandantId)
            {
                this.baustein = baustein;
            }

            /// <summary>
            /// Returns the Baustein's cached Pg mandant for the id; GetMandant yields null for
            /// unknown ids and a Vb-only address has no PgMandant, and in both cases the base
            /// loader runs.
            /// </summary>
            protected override DrariRia.Mandant LoadMandant(ManagerPool managerPool, long mandantId)
            {
                BausteinAdresse mand = baustein.GetMandant(mandantId);
                if (mand != null && mand.PgMandant != null)
                {
                    return mand.PgMandant;
                }
                else
                {
                    return base.LoadMandant(managerPool, mandantId);
                }
            }

            /// <summary>
            /// Only a Pg mandant whose cached BausteinKonten carry PgSachkonten is served from the
            /// Baustein; any other case lets the base class load the accounts itself.
            /// </summary>
            protected override Sachkonten LoadMandantSachkonten(ManagerPool managerPool, long mandantId)
            {
                BausteinAdresse mand = baustein.GetMandant(mandantId);
                if (mand != null && mand.PgMandant != null)
                {
                    BausteinKonten bausteinKonten = baustein.GetSachkonten(mand);
                    if (bausteinKonten != null && bausteinKonten.PgSachkonten != null)
                    {
                        return bausteinKonten.PgSachkonten;
                    }
                }
                return base.LoadMandantSachkonten(managerPool, mandantId);
            }

            /// <summary>
            /// The Baustein's AfA cache is keyed only by mandant and konsolidiert and is filled for
            /// StichTagBilanz, so it is reused only when the requested stichtag equals that date;
            /// any other date goes to the base loader.
            /// </summary>
            protected override AfaWgPositionCollection LoadMandantAfA(ManagerPool managerPool, long mandantId, bool konsolidiert, DateTime stichtag)
            {
                if (baustein.StichTagBilanz == stichtag)
                {
                    BausteinAdresse mand = baustein.GetMandant(mandantId);
                    if (mand != null && mand.PgMandant != null)
                    {
                        return baustein.GetAfaCollection(mand, konsolidiert);
                    }
                }
                return base.LoadMandantAfA(managerPool, mandantId, konsolidiert, stichtag);
            }

            /// <summary>
            /// Base disposal runs first, then the back reference is dropped; the Baustein disposes
            /// every cached calculator of this type in its own Dispose.
            /// </summary>
            protected override void Dispose(bool disposing)
            {
                base.Dispose(disposing);
                if (disposing)
                {
                    baustein = null;
                }
            }
        }

        #region Variablen
        /// <summary>
        /// Static flag shared by every instance in the process; GetZeitraeume passes it to
        /// Zeitraeume.GetPlanZeitraeume when building periods for Vb mandants.
        /// </summary>
        internal static bool GetZeitraeumeAdd12Month = false;
        /// <summary>
        /// The address the parsed text refers to (for example a Vb mandant, Vb address, Pg mandant
        /// or Pg person); every factory sets it, using an empty BausteinAdresse when nothing could
        /// be loaded, and Dispose sets it to null.
        /// </summary>
        BausteinAdresse bausteinAdresse;
        private IWin32Window owner;
        private string vallaliaLw;
        private DateTime stichTagBilanzBeginn;
        private DateTime stichTagBilanz;
        private DateTime stichTagFibu;
        private DateTime stichTagFibuBeginn;
        /// <summary>
        /// Defaults to KontenwertArt.Bilanz; when set to BilanzST, GetStdBilanzGliederung picks the
        /// tax balance structure unless the caller passes forSteuerbilanz explicitly.
        /// </summary>
        private KontenwertArt kontenwert = KontenwertArt.Bilanz;
        private bool isASP;
        VallaliaConnectionPool connPool;
        /// <summary>
        /// Mandant connections handed out by GetMand, tracked so the whole set can be discarded
        /// once it grows past MaxMandConnections.
        /// </summary>
        List<VallaliaDbConnection> mandPoolConnections = new List<VallaliaDbConnection>();
        ManagerPool managerPool;
        /// <summary>
        /// True when this instance created its ManagerPool, either in GetManagerPool or in a
        /// factory given a drive path; only then does Dispose dispose the pool.
        /// </summary>
        bool ownManagerPool;
        BMManager bmManager;
        AuswertungManager auswManager;
        ObjectManager objectManager;
        /// <summary>
        /// Errors reported through OnBausteinException in reporting order, exposed read-only by
        /// BausteinExceptions and shown by ShowDialogBausteinExceptions.
        /// </summary>
        List<KeyValuePair<BausteinKuerzelTyp, Exception>> bausteinExceptions = new List<KeyValuePair<BausteinKuerzelTyp, Exception>>();
		/// <summary>
		/// Markers must resolve to an entry of this collection; markers whose Kuerzel is not in it
		/// are left in the text unchanged by ParseBausteine.
		/// </summary>
		protected BausteinKuerzelCollection kuerzel;
        List<Beraterdaten> beraterdaten;
        BausteinGeschaeftsfuehrerList geschaeftsfuehrer;
        BausteinGesellschafterList gesellschafter;
        BausteinFinanzaemter finanzaemter;
        BausteinGemeinden gemeinden;
        List<Bank> banken;
        Dictionary<string, Land> laender;
        /// <summary>
        /// Outer key is 0 for the shared address store or a Vb mandant number for mandant-local
        /// addresses; the inner key is the lowercased Adresscode. Lookups that found nothing are
        /// stored as null too, so they are not repeated.
        /// </summary>
        Dictionary<uint, Dictionary<string, BausteinAnschrift>> adressen = new Dictionary<uint, Dictionary<string, BausteinAnschrift>>();
        /// <summary>
        /// Legacy balance calculations by mandant number and structure number; a null value marks a
        /// structure that could not be loaded or calculated.
        /// </summary>
        Dictionary<uint, Dictionary<uint, BilanzBerechnung>> bilanzBerechnungen = new Dictionary<uint, Dictionary<uint, BilanzBerechnung>>();
        BilanzInterfaceManager bilanzInterfaceManager;
        /// <summary>
        /// Pg calculators created by GetGliederungCalculator, one per BausteinGliederung, reused
        /// across calls and disposed in Dispose.
        /// </summary>
        Dictionary<BausteinGliederung, Vallalia.Rechnungswesen.GliederungCalculator> gliederungCalculator = new Dictionary<BausteinGliederung, Vallalia.Rechnungswesen.GliederungCalculator>();
        Dictionary<uint, Dictionary<uint, BWABerechnung>> bwaBerechnungen = new Dictionary<uint, Dictionary<uint, BWABerechnung>>();
        /// <summary>
        /// Per-address cache of structures by number; a null value remembers a failed load so it is
        /// not retried.
        /// </summary>
        Dictionary<BausteinAdresse, Dictionary<int, BausteinGliederung>> gliederungen = new Dictionary<BausteinAdresse, Dictionary<int, BausteinGliederung>>();
        Vallalia.Fibu.Berechnung.BwaInterfaceManager bwaInterfaceManager;
        /// <summary>
        /// Split by the konsolidiert flag; the constructor adds both keys so GetAfaCollection can
        /// index by the flag without checking.
        /// </summary>
        Dictionary<bool, Dictionary<BausteinAdresse, AfaWgPositionCollection>> afaMandCollection = new Dictionary<bool, Dictionary<BausteinAdresse, AfaWgPositionCollection>>();
        /// <summary>
        /// Account caches per address; empty results are cached too, so a mandant without accounts
        /// is not reloaded.
        /// </summary>
        Dictionary<BausteinAdresse, BausteinKonten> debitoren = new Dictionary<BausteinAdresse, BausteinKonten>();
        Dictionary<BausteinAdresse, BausteinKonten> kreditoren = new Dictionary<BausteinAdresse, BausteinKonten>();
        Dictionary<BausteinAdresse, BausteinKonten> sachkonten = new Dictionary<BausteinAdresse, BausteinKonten>();
        /// <summary>
        /// Vb lookups by mandant number, including empty addresses for numbers that were not found.
        /// </summary>
        Dictionary<uint, BausteinAdresse> externMandantenNr = new Dictionary<uint, BausteinAdresse>();
        /// <summary>
        /// Pg lookups by mandant id; only mandants that loaded successfully are stored.
        /// </summary>
        Dictionary<long, BausteinAdresse> externMandantenId = new Dictionary<long, BausteinAdresse>();
        /// <summary>
        /// Report data per Vb mandant number; null results from WebUser mode are stored as well.
        /// </summary>
        Dictionary<uint, Berichtsdaten> mandantenBerichtsdaten = new Dictionary<uint, Berichtsdaten>();
        Dictionary<ulong, PersKonto> personenKonten = new Dictionary<ulong, PersKonto>();
        Dictionary<BausteinAdresse, BausteinPersonFinanzaemter> personFinanzaemter = new Dictionary<BausteinAdresse, BausteinPersonFinanzaemter>();
        Dictionary<BausteinAdresse, List<BausteinBankverbindung>> personBankverbindungen = new Dictionary<BausteinAdresse, List<BausteinBankverbindung>>();
        /// <summary>
        /// Full Vb mandant list, loaded only when a Mandantenbereich argument is processed; once
        /// set, GetMandant(uint) searches it instead of the database.
        /// </summary>
        List<Mandant> mandanten;
        /// <summary>
        /// Mandant numbers reached through a Mandant argument or a range entry in GetMandanten,
        /// each recorded once.
        /// </summary>
        List<uint> allExternMandanten = new List<uint>();
        Dictionary<SteuerArtEnum, Dictionary<DateTime, BausteinSteuerhochrechnung>> hochrechnungen = new Dictionary<SteuerArtEnum, Dictionary<DateTime, BausteinSteuerhochrechnung>>();
        /// <summary>
        /// Postfach choice per Adresscode made in FormPostfachHausanschrift for ordinary addresses;
        /// postfachMandUses holds the choices for person-account addresses.
        /// </summary>
        Dictionary<string, UsePostfachTypes> postfachUses = new Dictionary<string, UsePostfachTypes>();
        Dictionary<string, UsePostfachTypes> postfachMandUses = new Dictionary<string, UsePostfachTypes>();
        /// <summary>
        /// JaAlle or NeinAlle here answers every later UsePostfach call without asking; it is set
        /// when the user picks an all-option or through GlobalPostfachUses.
        /// </summary>
        UsePostfachTypes globalPostfachUses;
        /// <summary>
        /// Tax notices by address or mandant, definition and year; null is stored when none exists
        /// or none was chosen.
        /// </summary>
        private Dictionary<BescheidKey, BescheidBase> bescheide = new Dictionary<BescheidKey, BescheidBase>();
        /// <summary>
        /// Values for SetData and GetData; names use the dictionary's default comparer, so they are
        /// case-sensitive.
        /// </summary>
        Dictionary<string, object> localData = new Dictionary<string, object>();
        /// <summary>
        /// Returned as the live list by Kostenstellen, so callers add numbers to it directly;
        /// kostentraegerNrs works the same way.
        /// </summary>
        private List<int> kostenstellenNrs = new List<int>();
        private List<int> kostentraegerNrs = new List<int>();
        private Dictionary<BausteinAdresse, List<KeyValuePair<long, string>>> kostenstellen = new Dictionary<BausteinAdresse, List<KeyValuePair<long, string>>>();
        private Dictionary<BausteinAdresse, List<KeyValuePair<long, string>>> kostentraeger = new Dictionary<BausteinAdresse, List<KeyValuePair<long, string>>>();
        /// <summary>
        /// Reset to empty before each marker value is computed in GetBausteinValues; its setter is
        /// public, so code computing a value can set it.
        /// </summary>
        string valueSelektionKey;
        /// <summary>
        /// Zero means unset; Veranlagungszeitraum then reports the year of StichTagBilanz.
        /// </summary>
        int veranlagungszeitraum;
        /// <summary>
        /// Instance regex used by ParseBausteine, ParseBaustein and ContainsBaustein; built in the
        /// constructor and disposed in Dispose, while the static helpers create their own.
        /// </summary>
        private readonly BausteinRegex regexKuerzel;
        /// <summary>
        /// Set by ParseBausteine and ParseBaustein before matching; it decides the line break
        /// placed between values and the type stored in each Bausteintext.
        /// </summary>
        TextTyp currentTextTyp = TextTyp.Normal;
        bool useTextbausteineBericht;
        BausteinProgramme programm;
        /// <summary>
        /// A text without this character cannot contain a marker, so ContainsBaustein skips the
        /// regex for it.
        /// </summary>
        public const string Erkennungszeichen = "#";
        /// <summary>
        /// Date format used by FormattedValue when no Format argument is given: two-digit day,
        /// two-digit month and four-digit year separated by dots.
        /// </summary>
        public const string FormatTagMonatJahr = "dd.MM.yyyy";
        private const string pKuerzel = @"(?'Kuerzel'(-?\w{1,}))";
        private const string pInnerText = @"\((?'Arguments'(((""[^""]*"")?[^#""]*)*))\)";
        /// <summary>
        /// Matches '#', optional spaces, the named group Kuerzel (an optional minus and one or more
        /// word characters), optional spaces, then either '(' Arguments ')' with optional spaces
        /// and '#', or just '#'. Inside the parentheses double-quoted parts may contain '#',
        /// unquoted text may contain neither '#' nor a quote. For example '# Abc (1;2) #' gives
        /// Kuerzel 'Abc' and Arguments '1;2', and '#-12#' gives Kuerzel '-12' with no arguments.
        /// </summary>
        private const string pPattern = @"# *(?'Kuerzel'(-?\w{1,})) *((\((?'Arguments'(((""[^""]*"")?[^#""]*)*))\) *#)| *#)";
        /// <summary>
        /// Limit checked in GetMand: once more than this many mandant connections are tracked, a
        /// request for an untracked mandant closes them all first.
        /// </summary>
        private const int MaxMandConnections = 20;
        /// <summary>
        /// Default numeric format for FormattedValue, shared by all instances.
        /// </summary>
        private static string formatDecimal="N2";
        #endregion

		#region Konstruktoren
        /// <summary>
        /// Required by the new() constraint of the factories. The default dates stay at
        /// DateTime.MinValue after truncation; both konsolidiert keys of afaMandCollection are
        /// created here and the instance regex is built without InThread.
        /// </summary>
        [Obsolete("Konstructor nur für abgeleitete Objekte, nicht direkt aufrufen")]
        public Baustein()
        {
            stichTagBilanz = stichTagBilanz.Date;
            stichTagFibu = stichTagFibu.Date;
            afaMandCollection.Add(true, new Dictionary<BausteinAdresse, AfaWgPositionCollection>());
            afaMandCollection.Add(false, new Dictionary<BausteinAdresse, AfaWgPositionCollection>());
            regexKuerzel = GetRegex(false);
        }

        [Obsolete("GetBausteinVb verwenden", true)]
		public Baustein(IWin32Window owner, string vallaliaLw, Mandant mandant, DateTime stichTagBilanz, DateTime stichTagFibu, bool isASP, BausteinKuerzelCollection kuerzel)
            : this(owner, vallaliaLw, mandant, mandant != null ? mandant.Nummer : 0, stichTagBilanz, stichTagFibu, isASP, kuerzel)
		{
		}

        /// <summary>
        /// Reached only from the obsolete public constructor: a null mandant with a number is
        /// looked up through GetMandant, a given mandant is wrapped with the address its Adresscode
        /// resolves to, and any failure leaves an empty BausteinAdresse.
        /// </summary>
        private Baustein(IWin32Window owner, string vallaliaLw, Mandant mandant, uint mandantNr, DateTime stichTagBilanz, DateTime stichTagFibu, bool isASP, BausteinKuerzelCollection kuerzel)
            : this()
        {
            SetDefaultParams(this, owner, vallaliaLw, stichTagBilanz, stichTagFibu, isASP, kuerzel);
            if (mandant == null && mandantNr != 0)
            {
                bausteinAdresse = GetMandant(mandantNr);
            }
            else if(mandant != null)
            {
                BausteinAnschrift svMandant = !string.IsNullOrEmpty(mandant.Adresscode) ? GetAnschrift(mandant.Adresscode) : null;
                bausteinAdresse = new BausteinAdresse(mandant, svMandant != null ? svMandant.VbAdresse : null);
            }
            if (bausteinAdresse == null)
            {
                bausteinAdresse = new BausteinAdresse();
            }
        }

        /// <summary>
        /// Shared by every factory: stores owner, drive path and Kuerzel collection and cuts the
        /// time from both cutoff dates, so later comparisons such as StichTagBilanz == stichtag
        /// compare whole days.
        /// </summary>
        private static void SetDefaultParams(Baustein baustein, IWin32Window owner, string vallaliaLw, DateTime stichTagBilanz, DateTime stichTagFibu, bool isASP, BausteinKuerzelCollection kuerzel)
        {
            baustein.owner = owner;
            baustein.vallaliaLw = vallaliaLw;
            baustein.stichTagBilanz = stichTagBilanz.Date;
            baustein.stichTagFibu = stichTagFibu.Date;
            baustein.isASP = isASP;
            baustein.kuerzel = kuerzel;
        }

        /// <summary>
        /// Creates an instance with no drive path and an empty address, for texts whose markers
        /// need no mandant data.
        /// </summary>
        public static T GetBausteinEmpty<T>(IWin32Window owner, DateTime stichTagBilanz, DateTime stichTagFibu, bool isASP, BausteinKuerzelCollection kuerzel) where T : Baustein, new()
        {
            return GetBausteinEmpty<T>(owner, string.Empty, stichTagBilanz, stichTagFibu, isASP, kuerzel);
        }

        public static T GetBausteinEmpty<T>(IWin32Window owner, string laufwerk, DateTime stichTagBilanz, DateTime stichTagFibu, bool isASP, BausteinKuerzelCollection kuerzel) where T : Baustein, new()
        {
            T rt = new T();
            SetDefaultParams(rt, owner, laufwerk, stichTagBilanz, stichTagFibu, isASP, kuerzel);
            rt.bausteinAdresse = new BausteinAdresse();
            return rt;
        }

        /// <summary>
        /// Looks the Vb mandant up by number; since the own address is still null here, GetMandant
        /// goes to its cache or the central database. An unknown number, or WebUser mode, produces
        /// an empty address instead of an exception.
        /// </summary>
        public static T GetBausteinVb<T>(IWin32Window owner, string vallaliaLw, uint mandant, DateTime stichTagBilanz, DateTime stichTagFibu, bool isASP, BausteinKuerzelCollection kuerzel) where T : Baustein, new()
        {
            if (mandant == 0) throw new ArgumentException("Keine Mandantennummer angegeben");
            T rt = new T();
            SetDefaultParams(rt, owner, vallaliaLw, stichTagBilanz, stichTagFibu, isASP, kuerzel);
            rt.bausteinAdresse = rt.GetMandant(mandant);
            if (rt.bausteinAdresse == null)
            {
                rt.bausteinAdresse = new BausteinAdresse();
            }
            return rt;
		}

        /// <summary>
        /// Wraps an already loaded Vb mandant; its address record is fetched through GetAnschrift
        /// only when an Adresscode is set.
        /// </summary>
        public static T GetBausteinVb<T>(IWin32Window owner, string vallaliaLw, Mandant mandant, DateTime stichTagBilanz, DateTime stichTagFibu, bool isASP, BausteinKuerzelCollection kuerzel) where T : Baustein, new()
        {
            if (mandant == null) throw new ArgumentNullException("mandant");
            T rt = new T();
            SetDefaultParams(rt, owner, vallaliaLw, stichTagBilanz, stichTagFibu, isASP, kuerzel);
            BausteinAnschrift svMandant = !string.IsNullOrEmpty(mandant.Adresscode) ? rt.GetAnschrift(mandant.Adresscode) : null;
            rt.bausteinAdresse = new BausteinAdresse(mandant, svMandant != null ? svMandant.VbAdresse : null);
            return rt;
        }

        /// <summary>
        /// Wraps the given BereichAdresse directly; nothing is loaded here.
        /// </summary>
        public static T GetBausteinVb<T>(IWin32Window owner, string vallaliaLw, BereichAdresse adresse, DateTime stichTagBilanz, DateTime stichTagFibu, bool isASP, BausteinKuerzelCollection kuerzel) where T : Baustein, new()
		{
            if (adresse == null) throw new ArgumentNullException("adresse");
            T rt = new T();
            SetDefaultParams(rt, owner, vallaliaLw, stichTagBilanz, stichTagFibu, isASP, kuerzel);
            rt.bausteinAdresse = new BausteinAdresse(adresse);
            return rt;
		}

		/// <summary>
		/// Creates a ManagerPool for the drive path and marks it owned, so Dispose disposes it; the
		/// overload taking a ManagerPool leaves ownership with the caller.
		/// </summary>
		public static T GetBausteinPg<T>(IWin32Window owner, string vallaliaLw, DrariRia.Person person, DateTime stichTagBilanz, DateTime stichTagFibu, bool isASP, BausteinKuerzelCollection kuerzel) where T : Baustein, new()
		{
			if (person == null) throw new ArgumentNullException("person");
            T rt = GetBausteinPg<T>(owner, new ManagerPool(vallaliaLw), person, stichTagBilanz, stichTagFibu, isASP, kuerzel);
			rt.ownManagerPool = true;
			return rt;
		}

		/// <summary>
		/// The given pool stays with the caller: ownManagerPool remains false and Dispose only
		/// drops the reference. The drive path is taken from the pool.
		/// </summary>
		public static T GetBausteinPg<T>(IWin32Window owner, ManagerPool managerPool, DrariRia.Person person, DateTime stichTagBilanz, DateTime stichTagFibu, bool isASP, BausteinKuerzelCollection kuerzel) where T : Baustein, new()
		{
			if (managerPool == null) throw new ArgumentNullException("managerPool");
			if (person == null) throw new ArgumentNullException("person");
            T rt = new T();
			rt.managerPool = managerPool;
			SetDefaultParams(rt, owner, managerPool.Laufwerk, stichTagBilanz, stichTagFibu, isASP, kuerzel);
            rt.bausteinAdresse = new BausteinAdresse(person);
			return rt;
		}

        public static T GetBausteinPg<T>(IWin32Window owner, string vallaliaLw, DrariRia.Mandant mandant, DateTime stichTagBilanz, DateTime stichTagFibu, bool isASP, BausteinKuerzelCollection kuerzel) where T : Baustein, new()
        {
            if (mandant == null) throw new ArgumentNullException("mandant");
            T rt = GetBausteinPg<T>(owner, new ManagerPool(vallaliaLw), mandant, stichTagBilanz, stichTagFibu, isASP, kuerzel);
            rt.ownManagerPool = true;
            return rt;
        }

        /// <summary>
        /// Completes a Pg mandant before wrapping it: business years, their account plans when
        /// there are any, and the legal form are loaded if missing. The business year is the one
        /// containing StichTagBilanz, else the current one, else the current Fibu one. The Vb
        /// number and the Fibu-active state at StichTagFibu are resolved, then CheckLoadPgPerson
        /// loads the person's contacts and addresses.
        /// </summary>
        public static T GetBausteinPg<T>(IWin32Window owner, ManagerPool managerPool, DrariRia.Mandant mandant, DateTime stichTagBilanz, DateTime stichTagFibu, bool isASP, BausteinKuerzelCollection kuerzel) where T : Baustein, new()
        {
            if (managerPool == null) throw new ArgumentNullException("managerPool");
            if (mandant == null) throw new ArgumentNullException("mandant");
            T rt = new T();
            rt.managerPool = managerPool;
            SetDefaultParams(rt, owner, managerPool.Laufwerk, stichTagBilanz, stichTagFibu, isASP, kuerzel);
            MandantManager mgr = rt.GetManagerPool().GetManager<MandantManager>();
            if (!mandant.WirtschaftsjahreLoaded)
            {
                mgr.LoadWirtschaftsjahre(mandant);
            }

            if (mandant.Wirtschaftsjahre.Count > 0)
            {
                rt.GetManagerPool().GetManager<WirtschaftsjahrManager>().LoadKontenplaene(mandant.Wirtschaftsjahre, false);
            }
            if (!mandant.MandantRechtsformLoaded)
            {
                mgr.LoadRechtsform(mandant);
            }
            Wirtschaftsjahr wj = mandant.FindWirtschaftsjahr(stichTagBilanz.Date) ?? mandant.AktuellesWirtschaftsjahr ?? mandant.AktuellesWirtschaftsjahrFiBu;
            rt.bausteinAdresse = new BausteinAdresse(mandant, mgr.FindVbMandant(mandant.Id), wj, Vallalia.Rechnungswesen.FibuAktivChecker.IsActive(managerPool, mandant.Id, stichTagFibu));
            rt.CheckLoadPgPerson(rt.bausteinAdresse);
            return rt;
        }

        /// <summary>
        /// Loads the Pg mandant by id and always reloads business years and legal form, unlike the
        /// overload taking a mandant object; a null mandant is reported as a possible permission
        /// problem.
        /// </summary>
        public static T GetBausteinPg<T>(IWin32Window owner, string vallaliaLw, long mandantId, DateTime stichTagBilanz, DateTime stichTagFibu, bool isASP, BausteinKuerzelCollection kuerzel) where T : Baustein, new()
        {
            if (mandantId <= 0) throw new ArgumentException(@"Ungültige Mandanten Id", "mandantId");
            T rt = new T();
            SetDefaultParams(rt, owner, vallaliaLw, stichTagBilanz, stichTagFibu, isASP, kuerzel);
            MandantManager mgr = rt.GetManagerPool().GetManager<MandantManager>();
            DrariRia.Mandant mandant = mgr.LoadMandantDict<DrariRia.Mandant>(new long[] { mandantId })[mandantId];
            if (mandant == null) throw new ArgumentException(@"Mandant konnte nicht geladen werden, eventuell haben Sie keine Berechtigungen für diesen Mandanten.", "mandantId");
            mgr.LoadWirtschaftsjahre(mandant);
            mgr.LoadRechtsform(mandant);
            if (mandant.Wirtschaftsjahre.Count > 0)
            {
                rt.GetManagerPool().GetManager<WirtschaftsjahrManager>().LoadKontenplaene(mandant.Wirtschaftsjahre, false);
            }
            Wirtschaftsjahr wj = mandant.FindWirtschaftsjahr(stichTagBilanz.Date) ?? mandant.AktuellesWirtschaftsjahr ?? mandant.AktuellesWirtschaftsjahrFiBu;
            rt.bausteinAdresse = new BausteinAdresse(mandant, mgr.FindVbMandant(mandant.Id), wj, Vallalia.Rechnungswesen.FibuAktivChecker.IsActive(rt.GetManagerPool(), mandantId, stichTagFibu));
            rt.CheckLoadPgPerson(rt.bausteinAdresse);
            return rt;
        }
        #endregion

		#region Properties
        public IWin32Window Owner
        {
            get { return owner; }
        }

        public string VallaliaLw
        {
            get { return vallaliaLw; }
        }

        public BausteinAdresse BausteinAdresse
        {
            get { return bausteinAdresse; }
        }

        public ReadOnlyCollection<KeyValuePair<BausteinKuerzelTyp, Exception>> BausteinExceptions
        {
            get { return bausteinExceptions.AsReadOnly(); }
        }

        [Obsolete("BausteinAdresse verwenden", true)]
		public Mandant Mandant
		{
            get { return bausteinAdresse.VbMandant; }
		}

        [Obsolete("BausteinAdresse verwenden", true)]
        public uint MandantNummer
        {
            get { return bausteinAdresse.VbMandant.Nummer; }
        }

        public bool IsASP
        {
            get { return isASP; }
        }

        [Browsable(false), EditorBrowsable(EditorBrowsableState.Never)]
        public virtual DateTime StichTagBilanzBeginn
        {
            get { return stichTagBilanzBeginn; }
            protected set { stichTagBilanzBeginn = value.Date; }
        }

		public DateTime StichTagBilanz
		{
            get { return stichTagBilanz; }
            // Time is cut off on every set, so period and AfA lookups keyed by this date compare
            // whole days.
            set { stichTagBilanz = value.Date; }
		}

        [Browsable(false), EditorBrowsable(EditorBrowsableState.Never)]
        public virtual DateTime StichTagFibuBeginn
        {
            get { return stichTagFibuBeginn; }
            protected set { stichTagFibuBeginn = value.Date; }
        }

        public DateTime StichTagFibu
        {
            get { return stichTagFibu; }
            set { stichTagFibu = value.Date; }
        }

        /// <summary>
        /// Forwards to the instance regex; the static helpers take their own inThread flag instead.
        /// </summary>
        public bool InThread
        {
            get { return regexKuerzel.InThread; }
            set { regexKuerzel.InThread = value; }
        }

        /// <summary>
        /// Copied onto each Pg calculator by GetGliederungCalculator on every call.
        /// </summary>
        public CultureInfo LanguageCulture
        { get; set; }

        public bool Kontenfremdbezeichnung
        { get; set; }

        /// <summary>
        /// With veranlagungszeitraum 0 and StichTagBilanz on 31 December of year Y the getter
        /// returns Y; any non-zero value that was set wins.
        /// </summary>
        public int Veranlagungszeitraum
        {
            get { return (veranlagungszeitraum == 0) ? StichTagBilanz.Year : veranlagungszeitraum; }
            set { veranlagungszeitraum = value; }
        }

        public virtual KontenwertArt Kontenwert
        {
            get { return kontenwert; }
            set { kontenwert = value; }
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public virtual bool UseTextbausteineBericht
        {
            get { return useTextbausteineBericht;  }
            set { useTextbausteineBericht = value; }
        }

        public List<int> Kostenstellen
        {
            get { return kostenstellenNrs; }
        }

        public List<int> Kostentraeger
        {
            get { return kostentraegerNrs; }
        }

        /// <summary>
        /// Shared by all instances; null or empty resets the format to N2.
        /// </summary>
        public static string FormatDecimal
        {
            get { return formatDecimal; }
            set
            {
                if (string.IsNullOrEmpty(value))
                    value = "N2";
                formatDecimal = value;
            }
        }

        public UsePostfachTypes GlobalPostfachUses
        {
            get { return globalPostfachUses; }
            set { globalPostfachUses = value; }
        }

        public ReadOnlyCollection<uint> AllExternMandanten
        {
            get { return allExternMandanten.AsReadOnly(); }
        }

        public BausteinKuerzelCollection Kuerzel
        {
            get { return kuerzel; }
        }

        public string ValueSelektionKey
        {
            get { return valueSelektionKey; }
            set { valueSelektionKey = value; }
        }
        
        public BausteinProgramme Programm
        {
            get { return programm; }
            set { programm = value; }
        }

        /// <summary>
        /// Only derived types that implement ITxParser have a text control; for all others the
        /// result is null.
        /// </summary>
        public InternalTextControl GetCurrentTextControl()
        {
            if (this is ITxParser)
            {
                return ((ITxParser)this).CurrentTextControl;
            }
            return null;
        }
        #endregion

		#region Globale öffentliche Methoden
        /// <summary>
        /// Prüft, ob der übergebene Text einen Baustein enthält
        /// </summary>
        /// <param name="text">Der zu prüfende Text</param>
        /// <returns>true wenn der Baustein enthalten ist, ansonsten false</returns>
        public bool ContainsBaustein(string text)
        {
            // Checks cheaply for '#' first; then the first regex match whose Kuerzel exists in the
            // collection ends the loop. Matching with withObj false only tests presence, so no
            // Kuerzel object is fetched.
            if (!string.IsNullOrEmpty(text) && text.Contains(Erkennungszeichen))
            {
                foreach (var bt in GetBausteinMatches(text, false))
                {
                    return true;
                }
            }
            return false;
        }

        public static List<Bausteintext> GetBausteine(string text, BausteinKuerzelCollection kuerzel, TextTyp textTyp)
        {
            return GetBausteine(text, kuerzel, textTyp, false);
        }

        /// <summary>
        /// Builds and disposes its own regex, so it needs no instance; every resolvable marker is
        /// returned in text order with its Kuerzel object attached.
        /// </summary>
        public static List<Bausteintext> GetBausteine(string text, BausteinKuerzelCollection kuerzel, TextTyp textTyp, bool inThread)
        {
            List<Bausteintext> rt = new List<Bausteintext>();
            using (BausteinRegex regex = GetRegex(inThread))
            {
                foreach (Bausteintext btt in GetBausteinMatches(regex, kuerzel, textTyp, text, true))
                    rt.Add(btt);
            }
            return rt;
        }

        public static bool TryGetBaustein(string text, BausteinKuerzelCollection kuerzel, TextTyp textTyp, out Bausteintext item)
        {
            return TryGetBaustein(text, kuerzel, textTyp, false, out item);
        }

        /// <summary>
        /// Returns the first marker in text order that resolves to a Kuerzel, skipping earlier
        /// unresolvable ones; on failure item is Bausteintext.InValid.
        /// </summary>
        public static bool TryGetBaustein(string text, BausteinKuerzelCollection kuerzel, TextTyp textTyp, bool inThread, out Bausteintext item)
        {
            if (string.IsNullOrEmpty(text))
            {
                item = Bausteintext.InValid;
                return false;
            }
            else
            {
                using (BausteinRegex regex = GetRegex(inThread))
                {
                    foreach (Match m in regex.Matches(text))
                    {
                        if (TryGetBaustein(m, true, kuerzel, textTyp, out item))
                            return true;
                    }
                    item = Bausteintext.InValid;
                    return false;
                }
            }
        }

        /// <summary>
        /// Ersetzt im übergebenen Text die Bausteindefinition mit dem ermittelten Inhalt(en)
        /// </summary>
        /// <param name="text">Der zu parsende Text</param>
        /// <param name="textTyp">Der Typ des Textes (für Zeilenumbrüche)</param>
        /// <returns>Der modifizierte Text mit ersetzten Bausteininhalten</returns>
        public virtual string ParseBausteine(string text, TextTyp textTyp)
		{
            // Matches are found in the original text while replacements build rt. Each marker's
            // values are joined with the current line break and replace the first remaining
            // occurrence of that marker text, so identical markers are replaced left to right with
            // separately computed values. For example values 'A' and 'B' in a Normal text turn the
            // marker into 'A', a new line, 'B'; an empty value list removes the marker.
            string rt = text;
			// Must be set before matching, because GetBausteinMatches and CurrentZeilenumbruch
			// both read it.
			currentTextTyp = textTyp;
            foreach (Bausteintext bt in GetBausteinMatches(text, true))
            {
                List<string> res = GetBausteinValues(bt);
                string rtTemp = string.Empty;
                for (int i = 0; i < res.Count; i++)
                {
                    rtTemp += res[i];
                    if (i < res.Count - 1) rtTemp += CurrentZeilenumbruch();
                }
                rt = ReplaceFirst(rt, bt.CompleteText, rtTemp);
            }
			return rt;
		}

        /// <summary>
        /// Only the first regex match is tried; if its Kuerzel is unknown an empty list comes back,
        /// even when a later marker in the text would resolve.
        /// </summary>
        public List<string> ParseBaustein(string text, TextTyp textTyp)
        {
            currentTextTyp = textTyp;
            Bausteintext bt;
            if (!string.IsNullOrEmpty(text) && TryGetBaustein(regexKuerzel.Match(text), true, kuerzel, textTyp, out bt))
                return GetBausteinValues(bt);
            else
                return new List<string>();
        }
        #endregion

        #region Private Methoden
        /// <summary>
        /// Computes one marker's values by handing this Baustein and the argument names, parsed
        /// from the raw argument text and current text type, to the Kuerzel object. Failures never
        /// propagate: errors other than AccessDeniedException are reported, and the result becomes
        /// one string of exception type name and message, for example 'InvalidOperationException:
        /// ...', which then lands in the text.
        /// </summary>
        private List<string> GetBausteinValues(Bausteintext bt)
        {
            try
            {
                // Cleared per marker so a key set while computing the previous marker does not
                // carry over.
                ValueSelektionKey = string.Empty;
                BeforeBausteinValueLoadedEventArgs e = new BeforeBausteinValueLoadedEventArgs(bt, false);
                OnBeforeBausteinValueLoaded(e);
                // A cancelling handler's Values are returned as they are, and
                // AfterBausteinValueLoaded is not raised.
                if (e.Cancel) return e.Values;
                List<string> rt = bt.Objekt.GetKuerzelValue(this, bt.Objekt.GetArgumentNamen(new ArgumentCollection(bt.Arguments, CurrentTextTyp())));
                OnAfterBausteinValueLoaded(new AfterBausteinValueLoadedEventArgs(bt, rt));
                return rt;
            }
            catch (Exception ex)
            {
                Exception e = ex;
                // Errors thrown through reflection arrive wrapped in TargetInvocationException;
                // exactly one level is removed.
                if ((e.InnerException != null) && (e is System.Reflection.TargetInvocationException))
                {
                    e = e.InnerException;
                }
                // Access errors still produce the error text but are neither raised as an event
                // nor recorded in bausteinExceptions.
                if (!(e is AccessDeniedException))
                {
                    OnBausteinException(new BausteinExceptionEventArgs(bt.Objekt.Typ, e));
                }
                List<string> res = new List<string>(new string[] { e.GetType().Name + ": " + e.Message });
                OnAfterBausteinValueLoaded(new AfterBausteinValueLoadedEventArgs(bt, res));
                return res;
            }
        }

        /// <summary>
        /// Replaces only the first occurrence of search; a text without it comes back unchanged.
        /// </summary>
        static string ReplaceFirst(string textToReplace, string search, string replace)
        {
            if (textToReplace.Contains(search))
            {
                int pos = textToReplace.IndexOf(search);
                if (pos == 0)
                    return replace + textToReplace.Substring(pos + search.Length);
                else
                    return textToReplace.Substring(0, pos) + replace + textToReplace.Substring(pos + search.Length);
            }
            else
                return textToReplace;
        }

        public TextTyp CurrentTextTyp()
		{
			return currentTextTyp;
		}

		/// <summary>
		/// Separator between multiple values: Environment.NewLine for Normal, the RTF paragraph
		/// control word for RTF, and nothing for any other type, so values there run together.
		/// </summary>
		public string CurrentZeilenumbruch()
		{
			switch (CurrentTextTyp())
			{
				case TextTyp.Normal:
					return Environment.NewLine;
				case TextTyp.RTF:
					return @"\par ";
				default:
					return string.Empty;
			}
		}
        #endregion

		#region Interne Methoden für Bausteine
        /// <summary>
        /// Decides whether an address prints its Postfach. No Vb address, WebUser mode or an empty
        /// Postfach give false. Otherwise a global all-choice wins; failing that, the choice cached
        /// for the Adresscode is used, or the user is asked once and the answer is stored in the
        /// dictionary selected by isPersKto. Picking JaAlle or NeinAlle makes it the global answer.
        /// Ja and JaAlle give true.
        /// </summary>
        internal bool UsePostfach(BausteinAnschrift anschr, bool isPersKto)
        {
            if (anschr.VbAdresse == null) return false;
            if (AuthContext.Mode == AuthenticationMode.WebUser) return false;
            Adresse adr = anschr.VbAdresse;
            if (!string.IsNullOrEmpty(adr.Postfach))
            {
                if (globalPostfachUses == UsePostfachTypes.JaAlle)
                    return true;
                else if (globalPostfachUses == UsePostfachTypes.NeinAlle)
                    return false;
                UsePostfachTypes selected;
                Dictionary<string, UsePostfachTypes> currDict = isPersKto ? postfachMandUses : postfachUses;
                if (!currDict.TryGetValue(adr.Adresscode, out selected))
                {
                    using (FormPostfachHausanschrift frm = new FormPostfachHausanschrift(adr.Name))
                    {
                        // ShowDialog returns Cancel without showing the form on background threads
                        // or inside a Task; frm.Selected is then stored as the form holds it.
                        ShowDialog(frm);
                        currDict.Add(adr.Adresscode, frm.Selected);
                        selected = frm.Selected;
                    }
                }
                if (selected == UsePostfachTypes.JaAlle || selected == UsePostfachTypes.NeinAlle)
                    globalPostfachUses = selected;
                return selected == UsePostfachTypes.Ja || selected == UsePostfachTypes.JaAlle;
            }
            return false;
        }

        public Font NeedFont()
        {
            FontNeededEventArgs e = new FontNeededEventArgs();
            OnFontNeeded(e);
            if (e.Font == null) return FontNeededEventArgs.DefaultFont;
            return e.Font;
        }

        /// <summary>
        /// Only Kuerzel of the Steuern group other than Steuerwerte get a dynamic loader, the
        /// Steuern2 one; every other Kuerzel gets null.
        /// </summary>
        public IBausteinDynamicValueLoader FindDynamicValueLoader(BausteinKuerzelBase kuerzel)
        {
            if(kuerzel.Gruppe == BausteinGruppen.Steuern)
            {
                if (kuerzel.Typ != BausteinKuerzelTyp.Steuerwerte)
                    return BausteinDynamicManager.LoadBausteinDynamicValueLoader(BausteinDynamicTyp.Steuern2, this);
            }
            return null;
        }

        /// <summary>
        /// instance is whatever the handler stored, possibly null, while the return value is the
        /// handler's InstanceSearched flag; without handlers both keep the event args' initial
        /// values.
        /// </summary>
        protected internal virtual bool GetBausteinDynamicInstance(IBausteinDynamicInstanceArguments arguments, out object instance)
        {
            BausteinDynamicInstanceEventArgs e = new BausteinDynamicInstanceEventArgs(arguments);
            OnBausteinDynamicInstance(e);
            instance = e.Instance;
            return e.InstanceSearched;
        }

        /// <summary>
        /// Makes sure a Pg address's person is usable: for a Pg mandant with a PersonId the person
        /// is loaded when missing, then contacts are loaded when missing and addresses are loaded
        /// on every call. Vb addresses, and Pg mandants without a person, return without loading
        /// anything.
        /// </summary>
        internal void CheckLoadPgPerson(BausteinAdresse bausteinAdresse)
        {
            DrariRia.Person p = null;
            if (bausteinAdresse.Typ == BausteinAdresse.BausteinAdresseTyp.PgMandant)
            {
                if (bausteinAdresse.PgMandant.PersonId > 0 && !bausteinAdresse.PgMandant.PersonLoaded)
                {
                    MandantManager mgr = GetManagerPool().GetManager<MandantManager>();
                    mgr.LoadPerson(bausteinAdresse.PgMandant, true);
                }
                p = bausteinAdresse.PgMandant.Person;
            }
            else if (bausteinAdresse.Typ == BausteinAdresse.BausteinAdresseTyp.PgPerson)
                p = bausteinAdresse.PgPerson;
            if (p == null) return;
            if (!p.KontakteLoaded)
            {
                PersonManager mgr = GetManagerPool().GetManager<PersonManager>();
                mgr.LoadKontakte(p, true);
            }
            GetManagerPool().GetManager<PersonManager>().LoadAnschriften(p, true, false);
        }

        /// <summary>
        /// True only for a Vb Bilanzierer, or a Pg mandant whose period at StichTagBilanz has
        /// Abschlussart Bilanz, and in both cases only when that period is marked BilMoG; a missing
        /// period gives false.
        /// </summary>
        internal static bool IsBilMoG(Baustein baustein, BausteinAdresse mandant)
        {
            if(mandant.VbMandant != null)
            {
                if(mandant.VbMandant.Rechnungswesen.Abschluss == MandantAbschluss.Bilanzierer)
                {
                    BausteinZeitraeume zeitraeume = baustein.GetZeitraeume(mandant);
                    BausteinZeitraum aktuellerZeitraum = zeitraeume.GetZeitraumByDate(baustein.StichTagBilanz);
                    if (aktuellerZeitraum != null && aktuellerZeitraum.BilMoG) return true;
                }
            }
            else if(mandant.PgMandant != null)
            {
                BausteinZeitraeume zeitraeume = baustein.GetZeitraeume(mandant);
                BausteinZeitraum aktuellerZeitraum = zeitraeume.GetZeitraumByDate(baustein.StichTagBilanz);
                if (aktuellerZeitraum != null && aktuellerZeitraum.PgZeitraum != null && aktuellerZeitraum.PgZeitraum.Abschlussart == Abschlussarten.Bilanz && aktuellerZeitraum.BilMoG) return true;
            }
            return false;
        }

        /// <summary>
        /// Adds or overwrites the value for a non-empty name.
        /// </summary>
        public void SetData(string name, object data)
        {
            if (string.IsNullOrEmpty(name)) throw new ArgumentException("Keinen Namen für die zu cachenden benutzerdefinierten Daten angegeben.", "name");
            if (!localData.ContainsKey(name))
                localData.Add(name, data);
            else
                localData[name] = data;
        }

        /// <summary>
        /// Unknown names yield null, the same as a stored null value.
        /// </summary>
        public object GetData(string name)
        {
            if (string.IsNullOrEmpty(name)) throw new ArgumentException("Keinen Namen für die angeforderten gecachten benutzerdefinierten Daten angegeben.", "name");
            object data;
            localData.TryGetValue(name, out data);
            return data;
        }

        /// <summary>
        /// Never shows a dialog in WebUser mode, on background threads or inside a Task; Cancel is
        /// returned then, so callers treat Cancel as no answer.
        /// </summary>
        public virtual DialogResult ShowDialog(Form form)
        {
            if (form == null) throw new ArgumentNullException("form");
            if (AuthContext.Mode == AuthenticationMode.WebUser) return DialogResult.Cancel;
            if (Thread.CurrentThread.IsBackground || Task.CurrentId != null) return DialogResult.Cancel;
            return form.ShowDialog(Owner);
        }

        public virtual DialogResult ShowDialogMessageBox(string text, string caption, MessageBoxButtons buttons, MessageBoxIcon icon)
        {
            if (AuthContext.Mode == AuthenticationMode.WebUser) return DialogResult.Cancel;
            if (Thread.CurrentThread.IsBackground || Task.CurrentId != null) return DialogResult.Cancel;
            return MessageBox.Show(Owner, text, caption, buttons, icon);
        }


        /// <summary>
        /// Created on first use with this Baustein and disposed in Dispose; GetAuswManager and
        /// GetObjectManager follow the same pattern.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public BMManager GetBMManager()
        {
            if (bmManager == null)
                bmManager = new BMManager(this);
            return bmManager;
        }

        internal AuswertungManager GetAuswManager()
        {
            if (auswManager == null)
                auswManager = new AuswertungManager(this);
            return auswManager;
        }

        public ObjectManager GetObjectManager()
        {
            if (objectManager == null)
                objectManager = new ObjectManager(this);
            return objectManager;
        }

        /// <summary>
        /// Unlike ShowDialog, this throws in WebUser mode instead of returning quietly.
        /// </summary>
        public void ShowDialogBausteinExceptions()
        {
            if (AuthContext.Mode == AuthenticationMode.WebUser) throw new InvalidOperationException("Als WebUser ist der Aufruf nicht möglich");
            using (FormExceptions frm = new FormExceptions(BausteinExceptions))
            {
                frm.ShowDialog(Owner);
            }
        }

        /// <summary>
        /// Uses the Format argument when present and non-empty, else FormatDecimal, formatted with
        /// the current culture; for example 1234.5 with N2 gives 1,234.50 under an English culture
        /// and 1.234,50 under a German one.
        /// </summary>
        public static string FormattedValue(ArgumentNameCollection arguments, decimal value)
        {
            string format = arguments[ArgumentenNamen.Format] != null ? arguments[ArgumentenNamen.Format].Text : string.Empty;
            if (!string.IsNullOrEmpty(format))
                return value.ToString(format);
            else
                return value.ToString(FormatDecimal);
        }
        /// <summary>
        /// Same rule for dates, with FormatTagMonatJahr as the fallback format.
        /// </summary>
        public static string FormattedValue(ArgumentNameCollection arguments, DateTime value)
        {
            string format = arguments[ArgumentenNamen.Format] != null ? arguments[ArgumentenNamen.Format].Text : string.Empty;
            if (!string.IsNullOrEmpty(format))
                return value.ToString(format);
            else
                return value.ToString(FormatTagMonatJahr);
        }

        private IEnumerable<Bausteintext> GetBausteinMatches(string text, bool withObj)
        {
            return GetBausteinMatches(regexKuerzel, kuerzel, CurrentTextTyp(), text, withObj);
        }

        /// <summary>
        /// Lazy: matching runs as the caller enumerates, and markers whose Kuerzel is unknown are
        /// skipped; a null or empty text yields nothing.
        /// </summary>
        private static IEnumerable<Bausteintext> GetBausteinMatches(BausteinRegex regex, BausteinKuerzelCollection kuerzel, TextTyp texttype, string text, bool withObj)
        {
            if (string.IsNullOrEmpty(text))
                yield break;
            foreach (Match m in regex.Matches(text))
            {
                Bausteintext bt;
                if (TryGetBaustein(m, withObj, kuerzel, texttype, out bt))
                    yield return bt;
            }
        }

        /// <summary>
        /// A numeric Kuerzel is looked up by number first and then by its text, a non-numeric one
        /// only by text; for example '12' tries number 12, then the name '12'. With withObj false
        /// only presence is checked and no Kuerzel object is attached. The full match, trimmed
        /// Kuerzel and trimmed argument text are stored.
        /// </summary>
        private static bool TryGetBaustein(Match m, bool withObj, BausteinKuerzelCollection kuerzel, TextTyp textTyp, out Bausteintext bt)
        {
            if (m.Success && m.Groups["Kuerzel"].Success)
            {
                string kuerzelStr = m.Groups["Kuerzel"].Value.Trim();
                int kNr;
                if (!withObj)
                {
                    if ((int.TryParse(kuerzelStr, out kNr) && kuerzel.Contains(kNr)) || kuerzel.Contains(kuerzelStr))
                    {
                        bt = new Bausteintext(m.Value, kuerzelStr, m.Groups["Arguments"].Value.Trim(), textTyp, null);
                        return true;
                    }
                }
                else
                {
                    BausteinKuerzelBase bkb;
                    if ((int.TryParse(kuerzelStr, out kNr) && kuerzel.TryGetKuerzel(kNr, out bkb)) || kuerzel.TryGetKuerzel(kuerzelStr, out bkb))
                    {
                        bt = new Bausteintext(m.Value, kuerzelStr, m.Groups["Arguments"].Value.Trim(), textTyp, bkb);
                        return true;
                    }
                }
            }
            bt = default(Bausteintext);
            return false;
        }

        /// <summary>
        /// Returns a new compiled regex on each call; the caller owns and disposes it.
        /// </summary>
        private static BausteinRegex GetRegex(bool inThread)
        {
            BausteinRegex rt = new BausteinRegex(pPattern, RegexOptions.Multiline | RegexOptions.Multiline | RegexOptions.Compiled);
            rt.InThread = inThread;
            return rt;
        }

        /// <summary>
        /// Eine Zeitraumberechnung an eine Person/Mandant
        /// </summary>
        /// <param name="adresse">Die Person bzw. der Mandant</param>
        /// <returns>eine BausteinZeitraeume-Klasse mit den entsprechendenen Zeiträumen des Mandanten</returns>
        public BausteinZeitraeume GetZeitraeume(BausteinAdresse adresse)
        {
            // Builds a fresh BausteinZeitraeume on every call, so loops that call it repeat the
            // work. Vb mandants load their periods once through the mandant connection and get
            // plan periods, with none in WebUser mode; Pg mandants use their business years,
            // loaded when needed; any other address type gives an empty set.
            if (adresse == null) throw new ArgumentNullException("adresse");
            if (adresse.Typ == BausteinAdresse.BausteinAdresseTyp.VbMandant)
            {
                if (AuthContext.Mode == AuthenticationMode.WebUser) return new BausteinZeitraeume(new Zeitraum[0]);
                if (!adresse.VbMandant.Rechnungswesen.ZeitraeumeGeladen)
                    MandantenManager.LoadZeitraeume(GetMand(adresse.VbMandant.Nummer), adresse.VbMandant);
                return new BausteinZeitraeume(Zeitraeume.GetPlanZeitraeume(adresse.VbMandant.Rechnungswesen.Wirtschaftsjahre, GetZeitraeumeAdd12Month));
            }
            else if (adresse.Typ == BausteinAdresse.BausteinAdresseTyp.PgMandant)
            {
                if (!adresse.PgMandant.WirtschaftsjahreLoaded)
                {
                    MandantManager mgr = GetManagerPool().GetManager<MandantManager>();
                    mgr.LoadWirtschaftsjahre(adresse.PgMandant);
                }
                return new BausteinZeitraeume(adresse.PgMandant.Wirtschaftsjahre);
            }
            else
                return new BausteinZeitraeume();
        }

        /// <summary>
        /// The calendar year containing the date, as a period with id 0, independent of any
        /// business year.
        /// </summary>
        internal BausteinZeitraum GetEStZeitraum(DateTime stichtagSpalte)
        {
            return new BausteinZeitraum(new Zeitraum(0, new DateTime(stichtagSpalte.Year, 1, 1), new DateTime(stichtagSpalte.Year, 12, 31)));
        }

        /// <summary>
        /// Reads Jahr and Monat offsets, 0 when absent, and MonatFest. A MonatFest between Januar
        /// and Dezember becomes a month offset, its byte value minus the month of dtErmittelt, so
        /// adding it lands on the month with that number. Other MonatFest values, such as WJEnde or
        /// the search modes, are passed on unchanged as monate.
        /// </summary>
        internal DateTime GetZeitraumDateTimeEx(BausteinAdresse adresse, BausteinKuerzelTyp kuerzel, DateTime dtErmittelt, ArgumentNameCollection arguments)
        {
            int jahr = arguments[ArgumentenNamen.Jahr] != null ? (int)arguments[ArgumentenNamen.Jahr].Zahl : 0;
            int monat = arguments[ArgumentenNamen.Monat] != null ? (int)arguments[ArgumentenNamen.Monat].Zahl : 0;
            Monate monate = Monate.None;
            if (arguments[ArgumentenNamen.MonatFest] != null)
            {
                monate = (Monate)(byte)arguments[ArgumentenNamen.MonatFest].Zahl;
                if (monate >= Monate.Januar && monate <= Monate.Dezember)
                {
                    monat = (byte)monate - dtErmittelt.Month;
                }
            }
            return GetZeitraumDateTimeEx(adresse, kuerzel, dtErmittelt, jahr, monat, monate);
        }
        
        /// <summary>
        /// Public form that maps the wjEnde flag to Monate.WJEnde or Monate.None.
        /// </summary>
        public DateTime GetZeitraumDateTimeEx(BausteinAdresse adresse, BausteinKuerzelTyp kuerzel, DateTime dtErmittelt, int jahr, int monat, bool wjEnde)
        {
            return GetZeitraumDateTimeEx(adresse, kuerzel, dtErmittelt, jahr, monat, wjEnde ? Monate.WJEnde : Monate.None);
        }
        
        /// <summary>
        /// Shifts dtErmittelt by jahr business years and monat months. From the period containing
        /// the date it steps forward or back period by period; if the start or any step finds no
        /// period, plain calendar arithmetic is used. Inside the target period the month is placed
        /// from its begin, its end, or by searching back from the end for dtErmittelt's month, then
        /// monat is added. Finally WJEnde or WJBeginn snap to the period bounds, otherwise the day
        /// of dtErmittelt is restored.
        /// </summary>
        internal DateTime GetZeitraumDateTimeEx(BausteinAdresse adresse, BausteinKuerzelTyp kuerzel, DateTime dtErmittelt, int jahr, int monat, Monate monate)
        {
            DateTime dt = dtErmittelt;
            BausteinZeitraum vorhandenerZeitraum = GetZeitraeume(adresse).GetZeitraumByDate(dtErmittelt);
            BausteinZeitraum hilfsZeitraum = vorhandenerZeitraum;
            if (hilfsZeitraum != null)
            {
                if (jahr > 0)
                {
                    for (int i = 0; i < jahr; i++)
                    {
                        // The period after the current one is the one containing the day after its
                        // end.
                        hilfsZeitraum = GetZeitraeume(adresse).GetZeitraumByDate(hilfsZeitraum.Ende.AddDays(1));
                        if (hilfsZeitraum == null)
                        {
                            break;
                        }
                    }
                }
                else if (jahr < 0)
                {
                    for (int i = 0; i > jahr; i--)
                    {
                        hilfsZeitraum = GetZeitraeume(adresse).GetPreviousZeitraum(hilfsZeitraum);
                        if (hilfsZeitraum == null)
                        {
                            break;
                        }
                    }
                }
            }
            // Fallback when no period applies; for example jahr -1 and monat 2 move one calendar
            // year back and two months forward.
            if (hilfsZeitraum == null) dt = dtErmittelt.AddYears(jahr).AddMonths(monat);
            else
            {
                if (monate == Monate.SearchFromWjBegin) dt = hilfsZeitraum.Beginn.AddMonths(monat);
                else if (monate == Monate.SearchFromWjEnd) dt = hilfsZeitraum.Ende.AddMonths(monat);
                else
                {
                    // Walks back month by month from the period end until dtErmittelt's calendar
                    // month is reached or the begin is no longer passed. Example: period 1 July to
                    // 30 June, dtErmittelt 30 September, jahr 1: the walk starts at the next
                    // period's 30 June and reaches 28 September, because AddMonths clamps at
                    // February; the last-day rule below restores 30 September.
                    DateTime search = hilfsZeitraum.Ende;
                    for (; search.Month != dt.Month && search > hilfsZeitraum.Beginn; search = search.AddMonths(-1))
                    {
                    }
                    // If the walk stepped before the period begin without finding the month, the
                    // period end is used instead.
                    if (search < hilfsZeitraum.Beginn)
                        search = hilfsZeitraum.Ende;
                    dt = search;
                    dt = dt.AddMonths(monat);
                }
            }
            // WJEnde as monate or Kuerzel moves to the end of the period containing the result,
            // WJBeginn to its begin; without such a period the date stays.
            if (monate == Monate.WJEnde || kuerzel == BausteinKuerzelTyp.WJEnde || kuerzel == BausteinKuerzelTyp.WJEndeFibu)
            {
                hilfsZeitraum = GetZeitraeume(adresse).GetZeitraumByDate(dt);
                if (hilfsZeitraum != null)
                    dt = hilfsZeitraum.Ende;
            }
            else if (kuerzel == BausteinKuerzelTyp.WJBeginn || kuerzel == BausteinKuerzelTyp.WJBeginnFibu)
            {
                hilfsZeitraum = GetZeitraeume(adresse).GetZeitraumByDate(dt);
                if (hilfsZeitraum != null)
                    dt = hilfsZeitraum.Beginn;
            }
            else
            {
                // A month-end input gives a month-end result, for example 28 February of a
                // non-leap year moved by one month gives 31 March; otherwise the input's day is
                // kept.
                if (dtErmittelt.Day == DateTime.DaysInMonth(dtErmittelt.Year, dtErmittelt.Month))
                    dt = new DateTime(dt.Year, dt.Month, DateTime.DaysInMonth(dt.Year, dt.Month));
                else
                    dt = new DateTime(dt.Year, dt.Month, dtErmittelt.Day);
            }
            return dt;
        }

        /// <summary>
        /// Gives the range a value covers; the date from GetZeitraumDateTimeEx must lie in a known
        /// period. With the Monatswert argument the range is that date's month up to the date;
        /// otherwise it starts at the period begin and ends at the period end when setEndeWj is
        /// set, else at the date. Without a period both outputs are DateTime.MaxValue and false is
        /// returned.
        /// </summary>
        internal bool TryGetZeitraum(ArgumentNameCollection arguments, BausteinAdresse mandant, BausteinKuerzelTyp typ, DateTime stichtag, bool setEndeWj, out DateTime beginn, out DateTime ende)
        {
            DateTime dt = GetZeitraumDateTimeEx(mandant, typ, stichtag, arguments);
            BausteinZeitraum bz = GetZeitraeume(mandant).GetZeitraumByDate(dt);
            if (bz != null)
            {
                bool monatswert = arguments[ArgumentenNamen.Monatswert] != null ? arguments[ArgumentenNamen.Monatswert].Boolean : false;
                if (monatswert)
                {
                    beginn = new DateTime(dt.Year, dt.Month, 1);
                    ende = dt;
                    return true;
                }
                else
                {
                    beginn = bz.Beginn;
                    ende = setEndeWj ? bz.Ende : dt;
                    return true;
                }
            }
            else
            {
                beginn = DateTime.MaxValue;
                ende = DateTime.MaxValue;
                return false;
            }
        }

        /// <summary>
        /// Overridable so derived types can supply accounts; assignments are loaded only for a
        /// non-empty result.
        /// </summary>
        protected internal virtual Sachkonten LoadSachkonten(long mandantId)
        {
            SachkontenManager mgr = GetManagerPool().GetManager<SachkontenManager>();
            Sachkonten sachkonten = mgr.LoadSachkontenMandant(mandantId);
            if (sachkonten.Count > 0)
            {
                mgr.LoadKontenzuordnungen(sachkonten);
            }
            return sachkonten;
        }

        /// <summary>
        /// Cached per address, empty results included. Vb mandants load their accounts into the
        /// mandant object once, with an empty set in WebUser mode; Pg mandants go through
        /// LoadSachkonten, then load assignments and tax keys for non-empty sets and keep the
        /// address's KontenplanNr. Other address types get an empty BausteinKonten.
        /// </summary>
        public BausteinKonten GetSachkonten(BausteinAdresse m)
        {
            BausteinKonten rt;
            if (!sachkonten.TryGetValue(m, out rt))
            {
                if (m.Typ == BausteinAdresse.BausteinAdresseTyp.VbMandant)
                {
                    if (AuthContext.Mode == AuthenticationMode.WebUser)
                        rt = new BausteinKonten(new Konten());
                    else
                    {
                        if (!m.VbMandant.Rechnungswesen.SachkontenGeladen)
                            MandantenManager.LoadSachkonten(vallaliaLw, GetMand(m.VbMandant.Nummer), GetCentralOrg(), GetRew(), m.VbMandant);
                        rt = new BausteinKonten(m.VbMandant.Rechnungswesen.Sachkonten);
                    }
                }
                else if (m.Typ == BausteinAdresse.BausteinAdresseTyp.PgMandant)
                {
                    SachkontenManager mgr = GetManagerPool().GetManager<SachkontenManager>();
                    Sachkonten pgSachkonten = LoadSachkonten(m.PgMandant.Id);
                    if (pgSachkonten.Count > 0)
                    {
                        mgr.LoadKontenzuordnungen(pgSachkonten, false);
                        mgr.LoadSachkontodatenSteuerschluessel(pgSachkonten);
                    }
                    rt = new BausteinKonten(pgSachkonten, m.KontenplanNr);
                }
                if (rt == null) rt = new BausteinKonten();
                sachkonten.Add(m, rt);
            }
            return rt;
        }

        /// <summary>
        /// The four loaders are virtual so derived types can supply debitor and creditor accounts;
        /// GetPersonenkonten calls them only on a cache miss.
        /// </summary>
        protected virtual PersKonten LoadDebitorenVb(uint mandantNr)
        { return PersKontenManager.GetDebitoren(GetMand(mandantNr)); }

        protected virtual Personenkonten<Personenkonto> LoadDebitorenPg(long mandantId)
        { return GetManagerPool().GetManager<PersonenkontenManager>().LoadPersonenkonten<Personenkonten<Personenkonto>, Personenkonto>(mandantId, ArchivKennzeichnen.Alle, KontenTypen.Debitor); }

        protected virtual PersKonten LoadKreditorenVb(uint mandantNr)
        { return PersKontenManager.GetKreditoren(GetMand(mandantNr)); }

        protected virtual Personenkonten<Personenkonto> LoadKreditorenPg(long mandantId)
        { return GetManagerPool().GetManager<PersonenkontenManager>().LoadPersonenkonten<Personenkonten<Personenkonto>, Personenkonto>(mandantId, ArchivKennzeichnen.Alle, KontenTypen.Kreditor); }

        /// <summary>
        /// Debitors and creditors are cached separately per address with the rules of
        /// GetSachkonten: Vb through the Vb loaders unless in WebUser mode, Pg through the Pg
        /// loaders, anything else empty.
        /// </summary>
        public BausteinKonten GetPersonenkonten(BausteinAdresse m, bool getDebitoren)
        {
            BausteinKonten rt;
            if (getDebitoren)
            {
                if (!debitoren.TryGetValue(m, out rt))
                {
                    if (m.Typ == BausteinAdresse.BausteinAdresseTyp.VbMandant)
                    {
                        if (AuthContext.Mode == AuthenticationMode.WebUser)
                            rt = new BausteinKonten(new PersKonten());
                        else
                            rt = new BausteinKonten(LoadDebitorenVb(m.VbMandant.Nummer));
                    }
                    else if (m.Typ == BausteinAdresse.BausteinAdresseTyp.PgMandant)
                    {
                        rt = new BausteinKonten(LoadDebitorenPg(m.PgMandant.Id));
                    }
                    if (rt == null) rt = new BausteinKonten();
                    debitoren.Add(m, rt);
                }
            }
            else
            {
                if (!kreditoren.TryGetValue(m, out rt))
                {
                    if (m.Typ == BausteinAdresse.BausteinAdresseTyp.VbMandant)
                    {
                        if (AuthContext.Mode == AuthenticationMode.WebUser)
                            rt = new BausteinKonten(new PersKonten());
                        else
                            rt = new BausteinKonten(LoadKreditorenVb(m.VbMandant.Nummer));
                    }
                    else if (m.Typ == BausteinAdresse.BausteinAdresseTyp.PgMandant)
                    {
                        rt = new BausteinKonten(LoadKreditorenPg(m.PgMandant.Id));
                    }
                    if (rt == null) rt = new BausteinKonten();
                    kreditoren.Add(m, rt);
                }
            }
            return rt;
        }

        internal static KontenFindung GetKontenFindung(ArgumentNameCollection arguments)
        {
            return GetKontenFindung(arguments[ArgumentenNamen.KontenFindung] != null ? arguments[ArgumentenNamen.KontenFindung].Text : string.Empty);
        }

        /// <summary>
        /// Compares exactly and case-sensitively with each KontenFindung's Erkennung; any other
        /// text, empty included, gives KontenFindung.Empty.
        /// </summary>
        internal static KontenFindung GetKontenFindung(string kontenFindungDef)
        {
            if(!string.IsNullOrEmpty(kontenFindungDef))
            {
                if (string.Equals(kontenFindungDef, KontenFindung.Kontenbereich.Erkennung)) return KontenFindung.Kontenbereich;
                if (string.Equals(kontenFindungDef, KontenFindung.Kontenart.Erkennung)) return KontenFindung.Kontenart;
                if (string.Equals(kontenFindungDef, KontenFindung.BilanzPositionsbereich.Erkennung)) return KontenFindung.BilanzPositionsbereich;
            }
            return KontenFindung.Empty;
        }

        /// <summary>
        /// Dispatches on the account-finding mode; the position-range mode also needs a non-zero
        /// structure number, and unknown modes give an empty list.
        /// </summary>
        internal static List<BausteinKonto> GetKonten(Baustein baustein, BausteinAdresse mandant, string kontenFindungDef, string kontenDefinitionDef, int bilanzAuswNr)
        {
            if (GetKontenFindung(kontenFindungDef) == KontenFindung.Kontenbereich)
                return KontenFromBereich(baustein, mandant, kontenDefinitionDef);
            else if (GetKontenFindung(kontenFindungDef) == KontenFindung.Kontenart)
                return KontenFromArt(baustein, mandant, kontenDefinitionDef);
            else if (bilanzAuswNr != 0 && GetKontenFindung(kontenFindungDef) == KontenFindung.BilanzPositionsbereich)
                return KontenFromBilanzPositionBereich(baustein, mandant, bilanzAuswNr, kontenDefinitionDef);
            else
                return new List<BausteinKonto>();
        }

        /// <summary>
        /// Parses a semicolon list of account numbers and from-to ranges over Sachkonten, debitors
        /// and creditors, in that order. A single number takes the first account found in that
        /// order; a range takes every account whose numeric Nummer lies inside it, with reversed
        /// bounds swapped. Numbers already taken are skipped. The result is sorted by Nummer as
        /// text, so 900 and 1000 come out as 1000 before 900.
        /// </summary>
        internal static List<BausteinKonto> KontenFromBereich(Baustein baustein, BausteinAdresse m, string kontenbereich)
        {
            List<string> kontenNr = new List<string>();
            List<BausteinKonto> retList = new List<BausteinKonto>();
            BausteinKonten[] konten = new BausteinKonten[3] { baustein.GetSachkonten(m), baustein.GetPersonenkonten(m, true), baustein.GetPersonenkonten(m, false) };
            foreach(string kbRaw in kontenbereich.Split(new char[]{';'}))
            {
                if(!string.IsNullOrEmpty(kbRaw))
                {
                    if (!kbRaw.Contains(@"-"))
                    {
                        string na = kbRaw.Trim();
                        if (!kontenNr.Contains(na))
                        {
                            foreach(BausteinKonten bks in konten)
                            {
                                BausteinKonto gefKonto = bks.FindKontoByNummer(na);
                                if (gefKonto != null)
                                {
                                    retList.Add(gefKonto);
                                    kontenNr.Add(na);
                                    break;
                                }
                            }
                        }
                    }
                    else
                    {
                        string[] von_bis = kbRaw.Split('-');
                        long vonLng, bisLng;
                        // A range entry with a bound that is not a number is ignored entirely.
                        if (long.TryParse(von_bis[0].Trim(), out vonLng) && long.TryParse(von_bis[1].Trim(), out bisLng))
                        {
                            if (bisLng < vonLng)
                            {
                                long tmp = vonLng;
                                vonLng = bisLng;
                                bisLng = tmp;
                            }
                            foreach(BausteinKonten bks in konten)
                            {
                                foreach (BausteinKonto bkt in bks)
                                {
                                    long nrLng;
                                    if (long.TryParse(bkt.Nummer, out nrLng) && nrLng >= vonLng && nrLng <= bisLng && !kontenNr.Contains(bkt.Nummer))
                                    {
                                        retList.Add(bkt);
                                        kontenNr.Add(bkt.Nummer);
                                    }
                                }
                            }
                        }
                    }
                }
            }
            retList.Sort((x, y) => x.Nummer.CompareTo(y.Nummer));
            return retList;
        }

        /// <summary>
        /// Only Sachkonten are searched; the KontoArt name is compared case-insensitively and list
        /// order is kept.
        /// </summary>
        internal static List<BausteinKonto> KontenFromArt(Baustein baustein, BausteinAdresse m, string art)
        {
            List<BausteinKonto> retList = new List<BausteinKonto>();
            foreach(BausteinKonto bkn in baustein.GetSachkonten(m))
            {
                if (bkn.KontoArt != null && string.Equals(bkn.KontoArt.Name, art, StringComparison.OrdinalIgnoreCase))
                    retList.Add(bkn);
            }
            return retList;
        }

        /// <summary>
        /// Collects structure positions from a semicolon list of numbers and ranges, then asks the
        /// calculator for each position's accounts from the begin of the period at StichTagBilanz,
        /// or StichTagBilanz itself without a period, up to StichTagBilanz, using Kontenwert.
        /// Accounts are deduplicated by number and kept in collection order; an empty text, missing
        /// structure or missing calculator gives an empty list.
        /// </summary>
        internal static List<BausteinKonto> KontenFromBilanzPositionBereich(Baustein baustein, BausteinAdresse m, int bilanzAuswNr, string bereich)
        {
            List<BausteinGliederungPosition> positionen = new List<BausteinGliederungPosition>();
            List<BausteinKonto> retList = new List<BausteinKonto>();
            BausteinGliederung gliederung;
            if (!string.IsNullOrEmpty(bereich) && (gliederung = baustein.GetGliederung(m, bilanzAuswNr)) != null)
            {
                foreach (string eineNummerOderBereich in bereich.Split(new char[] { ';' }))
                {
                    if (!string.IsNullOrEmpty(eineNummerOderBereich))
                    {
                        if (!eineNummerOderBereich.Contains(@"-"))
                        {
                            uint n;
                            BausteinGliederungPosition pos;
                            if (uint.TryParse(eineNummerOderBereich.Trim(), out n) && (pos = gliederung.FindPosByNummer((int)n)) != null && !positionen.Contains(pos))
                                positionen.Add(pos);
                        }
                        else
                        {
                            string[] von_bis = eineNummerOderBereich.Split(new char[] { '-' });
                            int nr1;
                            int nr2;
                            if (int.TryParse(von_bis[0].Trim(), out nr1) && int.TryParse(von_bis[1].Trim(), out nr2))
                            {
                                if (nr2 < nr1)
                                {
                                    int tmp = nr1;
                                    nr1 = nr2;
                                    nr2 = tmp;
                                }
                                foreach (BausteinGliederungPosition pos in gliederung)
                                {
                                    if (pos.Nummer >= nr1 && pos.Nummer <= nr2 && !positionen.Contains(pos))
                                        positionen.Add(pos);
                                }
                            }
                        }
                    }
                }
                List<string> kontenNr = new List<string>();
                BausteinGliederungCalculator ber = baustein.GetGliederungCalculator(m, gliederung);
                if (ber != null)
                {
                    foreach (BausteinGliederungPosition pos in positionen)
                    {
                        BausteinZeitraum zr = baustein.GetZeitraeume(m).GetZeitraumByDate(baustein.StichTagBilanz);
                        foreach (BausteinKonto bkn in ber.GetKonten(baustein, m, zr != null ? zr.Beginn : baustein.StichTagBilanz, baustein.StichTagBilanz, false, pos, baustein.Kontenwert))
                        {
                            if (!kontenNr.Contains(bkn.Nummer))
                            {
                                retList.Add(bkn);
                                kontenNr.Add(bkn.Nummer);
                            }
                        }
                    }
                }
            }
            return retList;
        }
        
		/// <summary>
		/// Non-mandant addresses get a new empty list that is not cached. Mandant lists are cached
		/// and the cached instance is returned, so a caller's changes are seen by later calls. Vb
		/// mandants read from their mandant database unless in WebUser mode, Pg mandants through
		/// KostenstelleManager; pairs hold number and Bezeichnung.
		/// </summary>
		internal List<KeyValuePair<long,string>> GetKostenstellen(BausteinAdresse adresse)
		{
            if (!adresse.IsMandant) return new List<KeyValuePair<long, string>>();
			List<KeyValuePair<long,string>> tmpts;
			if (!kostenstellen.TryGetValue(adresse, out tmpts))
			{
				tmpts = new List<KeyValuePair<long, string>>();
				if (adresse.VbMandant != null)
				{
					if (AuthContext.Mode != AuthenticationMode.WebUser)
					{
						List<Vallalia.Stamm.Kostenstelle> ks = KostenstellenManager.LoadKostenstellen(GetConnPool().GetMand((uint)adresse.Mandantennummer));
						foreach (Vallalia.Stamm.Kostenstelle k in ks)
							tmpts.Add(new KeyValuePair<long,string>(k.Nummer,k.Bezeichnung));
					}
				}
                else if (adresse.PgMandant != null)
                {
                    var dict = GetManagerPool().GetManager<KostenstelleManager>().LoadKostenstellenMandant(adresse.PgMandant.Id);
                    foreach(var item in dict.Values)
                        tmpts.Add(new KeyValuePair<long, string>(item.Nummer, item.Bezeichnung));
                }
				kostenstellen.Add(adresse, tmpts);
			}
			return tmpts;
		}

        /// <summary>
        /// Same rules as GetKostenstellen for Kostentraeger; the Pg path also goes through
        /// KostenstelleManager.
        /// </summary>
        internal List<KeyValuePair<long,string>> GetKostentraeger(BausteinAdresse adresse)
        {
            if (!adresse.IsMandant) return new List<KeyValuePair<long, string>>();
            List<KeyValuePair<long,string>> tmpts;
            if (!kostentraeger.TryGetValue(adresse, out tmpts))
            {
                tmpts = new List<KeyValuePair<long, string>>();
                if (adresse.VbMandant != null)
                {
                    if (AuthContext.Mode != AuthenticationMode.WebUser)
                    {
                        List<Kostentraeger> ks = KostentraegerManager.LoadKostentraeger(GetConnPool().GetMand((uint)adresse.Mandantennummer));
                        foreach (Kostentraeger k in ks)
                            tmpts.Add(new KeyValuePair<long,string>(k.Kostentraegernummer,k.Bezeichnung));
                    }
                }
                else if (adresse.PgMandant != null)
                {
                    var dict = GetManagerPool().GetManager<KostenstelleManager>().LoadKostentraegerMandant(adresse.PgMandant.Id);
                    foreach (var item in dict.Values)
                        tmpts.Add(new KeyValuePair<long, string>(item.Nummer, item.Bezeichnung));
                }
                kostentraeger.Add(adresse, tmpts);
            }
            return tmpts;
        }
        
        /// <summary>
        /// Loaded once per instance, with the Land of each entry loaded when the list is not empty;
        /// without valid data an empty list is cached.
        /// </summary>
        internal List<Beraterdaten> GetBeraterdaten()
		{
            if (beraterdaten != null) return beraterdaten;
            BeraterdatenManager mgr = GetManagerPool().GetManager<BeraterdatenManager>();
            List<long> ids;
            if (mgr.ValidBeraterdaten(out ids))
                beraterdaten = mgr.LoadBeraterdaten<Beraterdaten>(ids);
            else
                beraterdaten = new List<Beraterdaten>();
            if (beraterdaten.Count > 0)
                mgr.LoadLand<DrariRia.Land>(beraterdaten);
            return beraterdaten;
		}

        /// <summary>
        /// Works on the own address only, not on a parameter, and is cached once. For Pg mandants
        /// the list is reloaded when not loaded or when its first entry holds another property
        /// type, then each person's residence or company address is loaded. Other address types get
        /// a new empty list on each call.
        /// </summary>
        internal BausteinGeschaeftsfuehrerList GetGeschaeftsfuehrer()
        {
            if (bausteinAdresse.Typ == BausteinAdresse.BausteinAdresseTyp.VbMandant)
            {
                if (geschaeftsfuehrer == null)
                {
                    if (AuthContext.Mode == AuthenticationMode.WebUser)
                        geschaeftsfuehrer = new BausteinGeschaeftsfuehrerList(new GeschaeftsfuehrerCollection());
                    else
                        geschaeftsfuehrer = new BausteinGeschaeftsfuehrerList(Vallalia.Stamm.GeschaeftsfuehrerManager.GetGeschaeftsfuehrer(GetCentralOrg(), GetConnPool().GetAdr(0), bausteinAdresse.VbMandant.Nummer));
                }
                return geschaeftsfuehrer;
            }
            else if (bausteinAdresse.Typ == BausteinAdresse.BausteinAdresseTyp.PgMandant)
            {
                if (geschaeftsfuehrer == null)
                {
                    MandantManager mgr = GetManagerPool().GetManager<MandantManager>();
                    if (!bausteinAdresse.PgMandant.GeschaeftsfuehrerLoaded || (bausteinAdresse.PgMandant.Geschaeftsfuehrer.Count > 0 && !(bausteinAdresse.PgMandant.Geschaeftsfuehrer[0].Eigenschaft is DrariRia.Geschaeftsfuehrer)))
                        mgr.LoadGeschaeftsfuehrer(bausteinAdresse.PgMandant);
                    NatuerlichePersonManager nMgr = GetManagerPool().GetManager<NatuerlichePersonManager>();
                    JuristischePersonManager jMgr = GetManagerPool().GetManager<JuristischePersonManager>();
                    foreach (GeschaeftsfuehrerBase geschFr in (IEnumerable<GeschaeftsfuehrerBase>)bausteinAdresse.PgMandant.Geschaeftsfuehrer)
                    {
                        NatuerlichePerson natPers = geschFr.Person as NatuerlichePerson;
                        JuristischePerson jurPers = geschFr.Person as JuristischePerson;
                        if (natPers != null && !natPers.AnschriftWohnortLoaded)
                            nMgr.LoadAnschriftWohnort(natPers, false);
                        else if (jurPers != null && !jurPers.AnschriftUnternLoaded)
                            jMgr.LoadAnschriftUntern(jurPers, false);
                    }
                    geschaeftsfuehrer = new BausteinGeschaeftsfuehrerList(bausteinAdresse.PgMandant.Geschaeftsfuehrer);
                }
                return geschaeftsfuehrer;
            }
            else
                return new BausteinGeschaeftsfuehrerList();
        }

		/// <summary>
		/// Like GetGeschaeftsfuehrer, for the own address only. For each Pg shareholder person it
		/// also replaces unloaded tax obligations with all obligations valid at DateTime.Now, loads
		/// the address and its Land when a LandId is set, and loads the tax offices of the
		/// obligations.
		/// </summary>
		public BausteinGesellschafterList GetGesellschafter()
        {
            if (bausteinAdresse.Typ == BausteinAdresse.BausteinAdresseTyp.VbMandant)
            {
                if (gesellschafter == null)
                {
                    if (AuthContext.Mode == AuthenticationMode.WebUser)
                        gesellschafter = new BausteinGesellschafterList(new GesellschafterCollection());
                    else
                        gesellschafter = new BausteinGesellschafterList(Vallalia.Stamm.GesellschafterManager.GetGesellschafter(GetCentralOrg(), GetConnPool().GetAdr(0), bausteinAdresse.VbMandant.Nummer));
                }
                return gesellschafter;
            }
            else if (bausteinAdresse.Typ == BausteinAdresse.BausteinAdresseTyp.PgMandant)
            {
                if (gesellschafter == null)
                {
                    MandantManager mgr = GetManagerPool().GetManager<MandantManager>();
                    if (!bausteinAdresse.PgMandant.GesellschafterLoaded || (bausteinAdresse.PgMandant.Gesellschafter.Count > 0 && !(bausteinAdresse.PgMandant.Gesellschafter[0].Eigenschaft is DrariRia.Gesellschafter)))
                        mgr.LoadGesellschafter(bausteinAdresse.PgMandant);
                    NatuerlichePersonManager nMgr = GetManagerPool().GetManager<NatuerlichePersonManager>();
                    JuristischePersonManager jMgr = GetManagerPool().GetManager<JuristischePersonManager>();
                    StrassenAnschriftManager stAn = GetManagerPool().GetManager<StrassenAnschriftManager>();
                    SteuerpflichtManager sMgr = GetManagerPool().GetManager<SteuerpflichtManager>();
                    foreach (GesellschafterBase gesFr in (IEnumerable<GesellschafterBase>)bausteinAdresse.PgMandant.Gesellschafter)
                    {
                        NatuerlichePerson natPers = gesFr.Person as NatuerlichePerson;
                        JuristischePerson jurPers = gesFr.Person as JuristischePerson;
                        if (natPers != null)
                        {
                            if (!natPers.SteuerpflichtenLoaded)
                            {
                                nMgr.LoadSteuerpflichten(natPers, false);
                                natPers.Steuerpflichten.Clear();
                                natPers.Steuerpflichten.AddRange(nMgr.LoadAllSteuerpflichten(natPers.Id, DateTime.Now));
                            }
                            if (!natPers.AnschriftWohnortLoaded)
                                nMgr.LoadAnschriftWohnort(natPers, false);
                            if (natPers.AnschriftWohnort.Eigenschaft != null && natPers.AnschriftWohnort.Eigenschaft.LandId > 0 && !natPers.AnschriftWohnort.Eigenschaft.LandLoaded)
                                stAn.LoadLand(natPers.AnschriftWohnort.Eigenschaft, false);
                        }
                        else if (jurPers != null)
                        {
                            if (!jurPers.SteuerpflichtenLoaded)
                            {
                                jMgr.LoadSteuerpflichten(jurPers, false);
                                jurPers.Steuerpflichten.Clear();
                                jurPers.Steuerpflichten.AddRange(jMgr.LoadAllSteuerpflichten(jurPers.Id, DateTime.Now));
                            }
                            if (!jurPers.AnschriftUnternLoaded)
                                jMgr.LoadAnschriftUntern(jurPers, false);
                            if (jurPers.AnschriftUntern.Eigenschaft != null && jurPers.AnschriftUntern.Eigenschaft.LandId > 0 && !jurPers.AnschriftUntern.Eigenschaft.LandLoaded)
                                stAn.LoadLand(jurPers.AnschriftUntern.Eigenschaft, false);
                        }
                        if (gesFr.Person != null && gesFr.Person.Steuerpflichten.Count > 0)
                            sMgr.LoadFA<DrariRia.Finanzamt>(new List<Steuerpflicht>(gesFr.Person.Steuerpflichten));
                    }
                    gesellschafter = new BausteinGesellschafterList(bausteinAdresse.PgMandant.Gesellschafter);
                }
                return gesellschafter;
            }
            else
                return new BausteinGesellschafterList();
		}

		/// <summary>
		/// Loaded once. Vb reads all municipalities from the central database, then the bank links
		/// of their address codes, then bank names, with an empty list in WebUser mode; Pg loads
		/// all non-deleted Gemeinden with their bank accounts and banks.
		/// </summary>
		internal BausteinGemeinden GetGemeinden()
		{
            if (gemeinden == null)
            {
                if (this.BausteinAdresse.IsVb)
                {
                    List<GemeindeVb> list = new List<GemeindeVb>();
                    if (AuthContext.Mode != AuthenticationMode.WebUser)
                    {
                        List<string> adresscode = new List<string>();
                        using (System.Data.Common.DbDataReader dtrReader = VallaliaDataConnector.ExecuteReader(GetCentralOrg(), @"SELECT adresscode, amtlichenr, name FROM gemeinden"))
                        {
                            while (dtrReader.Read())
                            {
                                GemeindeVb doc = new GemeindeVb();
                                doc.Adresscode = VallaliaSQLValues.GetString(dtrReader, "adresscode");
                                doc.Nummer = VallaliaSQLValues.GetInt(dtrReader, "amtlichenr");
                                doc.Name = VallaliaSQLValues.GetString(dtrReader, "name");
                                if (!string.IsNullOrEmpty(doc.Adresscode))
                                    adresscode.Add(doc.Adresscode);
                                list.Add(doc);
                            }
                        }

                        // Address codes go into IN lists in batches of 1000, so 2500 codes give
                        // queries for 1000, 1000 and 500. Rows come ordered by kzhauptbank, and a
                        // row is applied only while the municipality's Bankleitzahl is still 0.
                        List<int> bkNrs = new List<int>();
                        while (adresscode.Count > 0)
                        {
                            int iCount = Math.Min(1000, adresscode.Count);
                            List<string> curAdrCodes = adresscode.GetRange(0, iCount);
                            adresscode.RemoveRange(0, iCount);

                            using (System.Data.Common.DbDataReader dtrReader = VallaliaDataConnector.ExecuteReader(GetConnPool().GetAdr(0), @"SELECT adresscode, bankleitzahl, kontonummer FROM bankenverknuepfung WHERE adresscode IN(" + VallaliaDbUtils.JoinCollection(curAdrCodes, GetConnPool().GetAdr(0).ServerType) + ") ORDER BY kzhauptbank"))
                            {
                                while (dtrReader.Read())
                                {
                                    string adresscodeTmp = VallaliaSQLValues.GetString(dtrReader, "adresscode");
                                    GemeindeVb gem = list.Find(item => string.Equals(item.Adresscode, adresscodeTmp, StringComparison.OrdinalIgnoreCase));
                                    if (gem != null && gem.Bankleitzahl == 0)
                                    {
                                        gem.Bankleitzahl = VallaliaSQLValues.GetInt(dtrReader, "bankleitzahl");
                                        gem.Kontonummer = VallaliaSQLValues.GetString(dtrReader, "kontonummer");
                                        if (!bkNrs.Contains(gem.Bankleitzahl))
                                            bkNrs.Add(gem.Bankleitzahl);
                                    }
                                }
                            }
                        }
                        // Distinct bank codes are resolved to names in batches of 2000; each name
                        // is set on every municipality with that code.
                        while (bkNrs.Count > 0)
                        {
                            int iCount = Math.Min(2000, bkNrs.Count);
                            List<int> curBkNrs = bkNrs.GetRange(0, iCount);
                            bkNrs.RemoveRange(0, iCount);
                            using (System.Data.Common.DbDataReader dtrReader = VallaliaDataConnector.ExecuteReader(GetCentralOrg(), @"SELECT bankleitzahl, bankname FROM banken WHERE bankleitzahl IN(" + VallaliaDbUtils.JoinCollection(curBkNrs, GetCentralOrg().ServerType) + ")"))
                            {
                                while (dtrReader.Read())
                                {
                                    int blz = VallaliaSQLValues.GetInt(dtrReader, "bankleitzahl");
                                    string banname = VallaliaSQLValues.GetString(dtrReader, "bankname");
                                    List<GemeindeVb> curGen = list.FindAll(item => item.Bankleitzahl == blz);
                                    foreach (GemeindeVb gm in curGen)
                                        gm.Bankname = banname;
                                }
                            }
                        }
                    }
                    gemeinden = new BausteinGemeinden(list);
                }
                else
                {
                    List<Gemeinde> list = new List<Gemeinde>();
                    GemeindeManager mgr = GetManagerPool().GetManager<GemeindeManager>();
                    // LoadList is called with an empty id list, and returned entries marked
                    // deleted are dropped.
                    Dictionary<long, Gemeinde> gems = mgr.LoadList((IEnumerable<long>)new long[0]);
                    List<OeffEinrichtung> oeLst = new List<OeffEinrichtung>();
                    foreach(Gemeinde g in gems.Values)
                    {
                        if (!g.Geloescht)
                        {
                            list.Add(g);
                            oeLst.Add(g);
                        }
                    }
                    if(list.Count > 0)
                    {
                        // Bank accounts are loaded with DateTime.MaxValue as the date argument;
                        // distinct non-deleted accounts then get their banks in one call.
                        mgr.LoadBankverbindungen(oeLst, DateTime.MaxValue);
                        List<Bankverbindung> bkLst = new List<Bankverbindung>();
                        foreach(Gemeinde g in list)
                        {
                            foreach(StichtagZuordnung<Bankverbindung> v in g.Bankverbindungen)
                            {
                                if (!v.Geloescht && !v.Eigenschaft.Geloescht && !bkLst.Contains(v.Eigenschaft))
                                    bkLst.Add(v.Eigenschaft);
                            }
                        }
                        if(bkLst.Count > 0)
                        {
                            BankverbindungManager bkMgr = GetManagerPool().GetManager<BankverbindungManager>();
                            bkMgr.LoadBank<DrariRia.Bank>(bkLst);
                        }
                    }
                    gemeinden = new BausteinGemeinden(list);
                }
            }
            return gemeinden;
		}

        /// <summary>
        /// Loaded once. Vb uses FinanzaemterManager unless in WebUser mode; Pg loads every
        /// non-deleted Finanzamt with its bank accounts and banks, street addresses and their Land.
        /// </summary>
        internal BausteinFinanzaemter GetFinanzaemter()
        {
            if (finanzaemter != null) return finanzaemter;
            if (this.BausteinAdresse.IsVb)
            {
                if (AuthContext.Mode == AuthenticationMode.WebUser)
                    this.finanzaemter = new BausteinFinanzaemter(new Finanzaemter());
                else
                    this.finanzaemter = new BausteinFinanzaemter(FinanzaemterManager.GetFinanzaemter(GetCentralOrg()));
            }
            else
            {
                List<DrariRia.Finanzamt> list = new List<DrariRia.Finanzamt>();
                DrariRia.FinanzamtManager mgr = GetManagerPool().GetManager<DrariRia.FinanzamtManager>();
                Dictionary<long, DrariRia.Finanzamt> gems = mgr.LoadList((IEnumerable<long>)new long[0]);
                List<OeffEinrichtung> oeLst = new List<OeffEinrichtung>();
                foreach (DrariRia.Finanzamt g in gems.Values)
                {
                    if (!g.Geloescht)
                    {
                        list.Add(g);
                        oeLst.Add(g);
                    }
                }
                if (list.Count > 0)
                {
                    mgr.LoadBankverbindungen(oeLst, DateTime.MaxValue);
                    List<Bankverbindung> bkLst = new List<Bankverbindung>();
                    foreach (DrariRia.Finanzamt g in list)
                    {
                        foreach (StichtagZuordnung<Bankverbindung> v in g.Bankverbindungen)
                        {
                            if (!v.Geloescht && !v.Eigenschaft.Geloescht && !bkLst.Contains(v.Eigenschaft))
                                bkLst.Add(v.Eigenschaft);
                        }
                    }
                    if (bkLst.Count > 0)
                    {
                        BankverbindungManager bkMgr = GetManagerPool().GetManager<BankverbindungManager>();
                        bkMgr.LoadBank<DrariRia.Bank>(bkLst);
                    }
                    mgr.LoadStrAnschrift<StrassenAnschrift>(oeLst);
                    List<Anschrift> strAnLst = new List<Anschrift>();
                    foreach (DrariRia.Finanzamt g in list)
                    {
                        if (g.StrAnschrift != null && !strAnLst.Contains(g.StrAnschrift))
                            strAnLst.Add(g.StrAnschrift);
                    }
                    if (strAnLst.Count > 0)
                    {
                        AnschriftManager anMgr = GetManagerPool().GetManager<AnschriftManager>();
                        anMgr.LoadLand<DrariRia.Land>(strAnLst);
                    }
                }
                this.finanzaemter = new BausteinFinanzaemter(list);
            }
            return this.finanzaemter;
        }

        /// <summary>
        /// Cached per address, empty results included. Vb mandants get MandantenFinanzaemter unless
        /// in WebUser mode; Pg mandants and persons first load the person, replace unloaded tax
        /// obligations with all current ones, keep distinct non-deleted obligations and load their
        /// tax offices.
        /// </summary>
        internal BausteinPersonFinanzaemter GetFinanzaemterMandant(BausteinAdresse bausteinAdresse)
        {
            BausteinPersonFinanzaemter rt;
            if (personFinanzaemter.TryGetValue(bausteinAdresse, out rt)) return rt;
            rt = new BausteinPersonFinanzaemter();
            if (bausteinAdresse.Typ == BausteinAdresse.BausteinAdresseTyp.VbMandant)
            {
                if (AuthContext.Mode != AuthenticationMode.WebUser)
                    rt = new BausteinPersonFinanzaemter(new MandantenFinanzaemter(VallaliaLw, bausteinAdresse.VbMandant));
            }
            else if (bausteinAdresse.Typ == BausteinAdresse.BausteinAdresseTyp.PgMandant || bausteinAdresse.Typ == BausteinAdresse.BausteinAdresseTyp.PgPerson)
            {
                CheckLoadPgPerson(bausteinAdresse);
                DrariRia.Person p = bausteinAdresse.GetPgPerson();
                if (!p.SteuerpflichtenLoaded)
                {
                    PersonManager mgr = GetManagerPool().GetManager<PersonManager>();
                    mgr.LoadSteuerpflichten(p, true);
                    p.Steuerpflichten.Clear();
                    p.Steuerpflichten.AddRange(mgr.LoadAllSteuerpflichten(p.Id, DateTime.Now));
                }
                List<Steuerpflicht> lst = new List<Steuerpflicht>();
                foreach (StichtagZuordnung<Steuerpflicht> sp in p.Steuerpflichten)
                {
                    if (!sp.Geloescht && !sp.Eigenschaft.Geloescht && !lst.Contains(sp.Eigenschaft))
                        lst.Add(sp.Eigenschaft);
                }
                if(lst.Count > 0)
                {
                    SteuerpflichtManager mgr = GetManagerPool().GetManager<SteuerpflichtManager>();
                    mgr.LoadFA<DrariRia.Finanzamt>(lst);
                }
                rt = new BausteinPersonFinanzaemter(lst);
            }
            personFinanzaemter.Add(bausteinAdresse, rt);
            return rt;
        }

        /// <summary>
        /// The country table is loaded once; in WebUser mode an empty table with case-insensitive
        /// keys is used. Unknown codes give null.
        /// </summary>
        internal Land GetLand(string landeskennung)
        {
            if (laender == null)
            {
                if (AuthContext.Mode == AuthenticationMode.WebUser)
                    laender = new Dictionary<string, Land>(StringComparer.OrdinalIgnoreCase);
                else
                    laender = LaenderManager.LoadLaender<Land>(GetCentralOrg());
            }
            Land rt;
            laender.TryGetValue(landeskennung, out rt);
            return rt;
        }

        /// <summary>
        /// Picks the standard balance structure number. Without forSteuerbilanz, Kontenwert
        /// decides, BilanzST meaning tax balance. Vb uses the mandant's standard structure,
        /// possibly switched as below. Pg, outside the Bericht and Auswertungen programs, uses the
        /// commercial or tax structure of the period at StichTagBilanz when set; otherwise the
        /// Bericht event supplies the number. Other address types give 0.
        /// </summary>
        public int GetStdBilanzGliederung(BausteinAdresse mandant, BausteinKuerzelTyp typ, bool? forSteuerbilanz = null)
        {
            if (forSteuerbilanz == null) forSteuerbilanz = Kontenwert == KontenwertArt.BilanzST;
            if (mandant.Typ == BausteinAdresse.BausteinAdresseTyp.VbMandant)
            {
                int st = (int)mandant.VbMandant.Rechnungswesen.StdBilanzgliederung;
                if (mandant.VbMandant.Rechnungswesen.Abschluss == MandantAbschluss.Bilanzierer)
                {
                    BausteinZeitraeume zeitraeume = GetZeitraeume(mandant);
                    BausteinZeitraum aktuellerZeitraum = zeitraeume.GetZeitraumByDate(StichTagBilanz);
                    // Example: standard structure 10, a BilMoG period, structure 10 not BilMoG
                    // with KorrespGliederung 20, and structure 20 loadable: the result is 20. If
                    // 20 cannot be loaded, 10 stays.
                    if (aktuellerZeitraum != null && aktuellerZeitraum.BilMoG && st > 0)
                    {
						BausteinGliederung tmplt = GetGliederung(mandant, st);
                        if (tmplt != null && tmplt.VbGlied != null && !tmplt.VbGlied.BilMoG && tmplt.VbGlied.KorrespGliederung != 0)
                        {
                            if (GetGliederung(mandant, (int)tmplt.VbGlied.KorrespGliederung) != null)
                                st = (int)tmplt.VbGlied.KorrespGliederung;
                        }
                    }
                }
                return st;
            }
            else if (mandant.Typ == BausteinAdresse.BausteinAdresseTyp.PgMandant)
            {
                int gl = 0;
                BausteinZeitraum aktuellerZeitraum;
                if (Programm != BausteinProgramme.Bericht && Programm != BausteinProgramme.Auswertungen && (aktuellerZeitraum = GetZeitraeume(mandant).GetZeitraumByDate(StichTagBilanz)) != null && aktuellerZeitraum.PgZeitraum != null)
                {
                    if (!forSteuerbilanz.Value && aktuellerZeitraum.PgZeitraum.GliederungHBId > 0)
                    {
                        // The structure object is loaded on demand before its Nummer is read; the
                        // same applies to the tax and BWA structures.
                        if (aktuellerZeitraum.PgZeitraum.GliederungHB == null)
                            GetManagerPool().GetManager<WirtschaftsjahrManager>().LoadGliederungHB(aktuellerZeitraum.PgZeitraum, false);
						gl = aktuellerZeitraum.PgZeitraum.GliederungHB.Nummer;
                    }
                    else if (forSteuerbilanz.Value && aktuellerZeitraum.PgZeitraum.GliederungSBId > 0)
                    {
                        if (aktuellerZeitraum.PgZeitraum.GliederungSB == null)
                            GetManagerPool().GetManager<WirtschaftsjahrManager>().LoadGliederungSB(aktuellerZeitraum.PgZeitraum, false);
						gl = aktuellerZeitraum.PgZeitraum.GliederungSB.Nummer;
                    }
                }
                if (gl != 0)
                    return gl;
                else
                {
                    BerichtEventArgs ev = new BerichtEventArgs(typ);
                    OnBericht(ev);
                    return (int)ev.Gliederung;
                }
            }
            else
                return 0;
        }

        /// <summary>
        /// Vb returns the mandant's standard BWA. Pg, outside Auswertungen, uses the BWA structure
        /// of the period at StichTagFibu, loading it when needed; otherwise the BwaNeeded event
        /// decides. Other address types give 0.
        /// </summary>
        public int GetStdBwaGliederung(BausteinAdresse mandant, BausteinKuerzelTyp typ = null)
        {
            if (mandant.Typ == BausteinAdresse.BausteinAdresseTyp.VbMandant)
            {
                return (int)mandant.VbMandant.Rechnungswesen.StdBwaAuswertung;
            }
            else if (mandant.Typ == BausteinAdresse.BausteinAdresseTyp.PgMandant)
            {
                int gl = 0;
                BausteinZeitraum aktuellerZeitraum;
                if (Programm != BausteinProgramme.Auswertungen && (aktuellerZeitraum = GetZeitraeume(mandant).GetZeitraumByDate(StichTagFibu)) != null && aktuellerZeitraum.PgZeitraum != null)
                {
                    if (aktuellerZeitraum.PgZeitraum.GliederungBwaId > 0)
                    {
                        if (aktuellerZeitraum.PgZeitraum.GliederungBwa == null)
                            GetManagerPool().GetManager<WirtschaftsjahrManager>().LoadGliederungBwa(aktuellerZeitraum.PgZeitraum, false);
						gl = aktuellerZeitraum.PgZeitraum.GliederungBwa.Nummer;
                    }
                }
                if (gl != 0)
                    return gl;
                else
                {
                    BwaNeededEventArgs ev = new BwaNeededEventArgs();
                    OnBwaNeeded(ev);
                    return (int)ev.Gliederung;
                }
            }
            else
                return 0;
        }

        /// <summary>
        /// Loads a Pg structure over the mandant's cached accounts and sets its Auswertungsdatum to
        /// the given date; null when the manager finds nothing.
        /// </summary>
        [Obsolete("GetGliederung zum anfordern der Gliederung (für Berechnung) verwenden, Methode für Ableitungen vom Baustein gedacht, falls andere Porgramme selbst schon geladen haben")]
        protected virtual Gliederung LoadGliederungPg(BausteinAdresse mandant, int gliederungNr, DateTime stichtag)
        {
            BausteinKonten konten = GetSachkonten(mandant);
            Gliederung gubr = GetManagerPool().GetManager<GliederungManager>().LoadGliederung(gliederungNr, mandant.PgMandant.Id, konten.PgSachkonten);
            if (gubr != null)
                gubr.Auswertungsdatum = stichtag;
            return gubr;
        }

        /// <summary>
        /// Cached per address and number, null included, so a failed load is not retried. Pg
        /// mandants load through LoadGliederungPg at StichTagBilanz. Vb mandants check the balance
        /// evaluations first and only then the BWA evaluations; WebUser mode caches null.
        /// </summary>
        public virtual BausteinGliederung GetGliederung(BausteinAdresse mandant, int gliederung)
        {
            Dictionary<int, BausteinGliederung> gliederungDicts;
            if (!gliederungen.TryGetValue(mandant, out gliederungDicts))
            {
                gliederungDicts = new Dictionary<int, BausteinGliederung>();
                gliederungen.Add(mandant, gliederungDicts);
            }
            BausteinGliederung bg = null;
            if (gliederungDicts.TryGetValue(gliederung, out bg))
                return bg;
            else
            {
                if (mandant.PgMandant != null)
                {
                    Gliederung g = LoadGliederungPg(mandant, gliederung, StichTagBilanz);
                    if (g != null) bg = new BausteinGliederung(g, mandant);
                }
                else if (mandant.VbMandant != null)
                {
                    if (AuthContext.Mode != AuthenticationMode.WebUser)
                    {
                        List<AuswertungBase> ausw = Vallalia.Stamm.Gliederungen.AuswertungManager.LoadBilanzAuswertungen<AuswertungBase>(GetMand(mandant.VbMandant.Nummer));
                        if (ausw.Exists(item => item.Nummer == gliederung))
                        {
                            AuswertungBilanz gd = GetBilanzGliederung(mandant.VbMandantNummer, (uint)gliederung);
                            if (gd != null) bg = new BausteinGliederung(gd, mandant);
                        }
                        else
                        {
                            ausw = Vallalia.Stamm.Gliederungen.AuswertungManager.LoadBWAAuswertungen<AuswertungBase>(GetMand(mandant.VbMandant.Nummer));
                            if (ausw.Exists(item => item.Nummer == gliederung))
                            {
                                AuswertungBWA gd = GetBWAGliederung(mandant.VbMandantNummer, (uint)gliederung);
                                if (gd != null) bg = new BausteinGliederung(gd, mandant);
                            }
                        }
                    }
                }
                gliederungDicts.Add(gliederung, bg);
                return bg;
            }
        }

        /// <summary>
        /// Returns a new wrapper on each call. Vb balance and BWA structures get interfaces from
        /// managers created on first use, the balance one built with the StichTagBilanz current
        /// then; WebUser mode gives null. Pg structures reuse one underlying calculator per
        /// structure, bound to the mandant id when the address is a Pg mandant.
        /// </summary>
        public virtual BausteinGliederungCalculator GetGliederungCalculator(BausteinAdresse mandant, BausteinGliederung gliederung)
        {
            if (gliederung == null)
                return null;
            if (gliederung.VbGlied != null)
            {
                if (AuthContext.Mode == AuthenticationMode.WebUser)
                    return null;
                if (bilanzInterfaceManager == null)
                    bilanzInterfaceManager = new BilanzInterfaceManager(vallaliaLw, StichTagBilanz, GetConnPool());
                return new BausteinGliederungCalculator(gliederung, StichTagBilanz, GetZeitraeume(mandant), bilanzInterfaceManager.LoadBilanzInterface(mandant.VbMandantNummer, (uint)gliederung.Nummer));
            }
            else if (gliederung.VbGliedBwa != null)
            {
                if (AuthContext.Mode == AuthenticationMode.WebUser)
                    return null;
                if (bwaInterfaceManager == null)
                    bwaInterfaceManager = new Vallalia.Fibu.Berechnung.BwaInterfaceManager(vallaliaLw, GetConnPool());
                return new BausteinGliederungCalculator(gliederung, StichTagBilanz, GetZeitraeume(mandant), bwaInterfaceManager.LoadBwaInterface(mandant.VbMandantNummer, (uint)gliederung.Nummer));
            }
            else if (gliederung.PgGlied != null)
            {
                Vallalia.Rechnungswesen.GliederungCalculator gc;
                if (!gliederungCalculator.TryGetValue(gliederung, out gc))
                {
                    if (mandant.Typ == BausteinAdresse.BausteinAdresseTyp.PgMandant)
                        gc = new BausteinPgGliedCalcer(this, gliederung.PgGlied, mandant.PgMandant.Id);
                    else
                        gc = new BausteinPgGliedCalcer(this, gliederung.PgGlied);
                    gliederungCalculator.Add(gliederung, gc);
                }
                // Refreshed on every call because the calculator is cached while LanguageCulture
                // can change between calls.
                gc.LanguageCulture = LanguageCulture;
                return new BausteinGliederungCalculator(gliederung, StichTagBilanz, GetZeitraeume(mandant), gc);
            }
            else return null;
        }

        /// <summary>
        /// Loads the Vb balance evaluation through the shared interface manager; null in WebUser
        /// mode.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
		[Obsolete("GetGliederung verwenden")]
        public AuswertungBilanz GetBilanzGliederung(uint mandant, uint gliederung)
		{
			if (AuthContext.Mode == AuthenticationMode.WebUser)
			{
				return null;
			}
            if (bilanzInterfaceManager == null)
                bilanzInterfaceManager = new BilanzInterfaceManager(vallaliaLw, StichTagBilanz, GetConnPool());
			return bilanzInterfaceManager.LoadAuswertung(mandant, gliederung);
		}

        /// <summary>
        /// Cached per mandant and structure, null included. The finally block stores tmp even when
        /// the constructor throws, so null is then cached and later calls return null without
        /// retrying.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        [Obsolete("GetGliederungCalculator verwenden")]
        public BilanzBerechnung GetBilanzBerechnung(uint mandant, uint gliederung)
        {
            if (AuthContext.Mode == AuthenticationMode.WebUser)
            {
                return null;
            }
            if (gliederung == 0)
                return null;
            Dictionary<uint, BilanzBerechnung> mandantenBilanzBerechnungen;
            if (!bilanzBerechnungen.TryGetValue(mandant, out mandantenBilanzBerechnungen))
            {
                mandantenBilanzBerechnungen = new Dictionary<uint, BilanzBerechnung>();
                bilanzBerechnungen.Add(mandant, mandantenBilanzBerechnungen);
            }

            BilanzBerechnung tmp;
            if (mandantenBilanzBerechnungen.TryGetValue(gliederung, out tmp))
                return tmp;
            else
            {
                if (GetBilanzGliederung(mandant, gliederung) != null)
                {
                    try
                    {
                        tmp = new BilanzBerechnung(VallaliaLw, mandant, gliederung, StichTagBilanz, 0);
                        return tmp;
                    }
                    finally
                    {
                        mandantenBilanzBerechnungen.Add(gliederung, tmp);
                    }
                }
                else
                {
                    mandantenBilanzBerechnungen.Add(gliederung, null);
                    return null;
                }
            }
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        [Obsolete("GetGliederung verwenden")]
        public AuswertungBWA GetBWAGliederung(uint mandant, uint gliederung)
        {
            if (AuthContext.Mode == AuthenticationMode.WebUser)
            {
                return null;
            }
            if (bwaInterfaceManager == null)
                bwaInterfaceManager = new Vallalia.Fibu.Berechnung.BwaInterfaceManager(vallaliaLw, GetConnPool());
            return bwaInterfaceManager.LoadAuswertung(mandant, gliederung);
        }

        /// <summary>
        /// Same caching as GetBilanzBerechnung, building the BWA calculation with StichTagFibu for
        /// both of its dates.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        [Obsolete("GetBwaInterface verwenden oder noch besser GetGliederungCalculator")]
        public BWABerechnung GetBWABerechnung(uint mandant, uint gliederung)
        {
            if (AuthContext.Mode == AuthenticationMode.WebUser)
            {
                return null;
            }
            if (gliederung == 0)
                return null;
            Dictionary<uint, BWABerechnung> mandantenBWABerechnungen;
            if (!bwaBerechnungen.TryGetValue(mandant, out mandantenBWABerechnungen))
            {
                mandantenBWABerechnungen = new Dictionary<uint, BWABerechnung>();
                bwaBerechnungen.Add(mandant, mandantenBWABerechnungen);
            }

            BWABerechnung tmp;
            if (mandantenBWABerechnungen.TryGetValue(gliederung, out tmp))
                return tmp;
            else
            {
                if (GetBWAGliederung(mandant, gliederung) != null)
                {
                    try
                    {
                        tmp = new BWABerechnung(VallaliaLw, mandant, gliederung, StichTagFibu, StichTagFibu, false);
                        return tmp;
                    }
                    finally
                    {
                        mandantenBWABerechnungen.Add(gliederung, tmp);
                    }
                }
                else
                {
                    mandantenBWABerechnungen.Add(gliederung, null);
                    return null;
                }
            }
        }

        /// <summary>
        /// Not cached here; the interface manager is created on first use and returns the interface
        /// for each call.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        [Obsolete("GetGliederungCalculator verwenden")]
        public Vallalia.Fibu.Berechnung.BwaInterface GetBwaInterface(uint mandant, uint gliederung)
        {
            if (AuthContext.Mode == AuthenticationMode.WebUser)
            {
                return null;
            }
            if (gliederung == 0)
                return null;
            if (bwaInterfaceManager == null)
                bwaInterfaceManager = new Vallalia.Fibu.Berechnung.BwaInterfaceManager(vallaliaLw, GetConnPool());
            return bwaInterfaceManager.LoadBwaInterface(mandant, gliederung);
        }

        /// <summary>
        /// Maps a Vb mandant number to a Pg mandant id through MandantManager; FindVbMandantNr maps
        /// the other way.
        /// </summary>
        public long FindPgMandantId(int mandantNr)
        {
            MandantManager mgr = GetManagerPool().GetManager<MandantManager>();
            return mgr.FindMandant(mandantNr);
        }

        public int FindVbMandantNr(long mandantId)
        {
            MandantManager mgr = GetManagerPool().GetManager<MandantManager>();
            return mgr.FindVbMandant(mandantId);
        }

        /// <summary>
        /// Returns the own address when it is the Pg mandant with this id. Other mandants are
        /// loaded and prepared like in the Pg factory and cached by id; an id that cannot be loaded
        /// is not cached and is looked up again next time. Non-mandant results become null.
        /// </summary>
        public BausteinAdresse GetMandant(long mandantId)
        {
            if (bausteinAdresse != null)
            {
                if (bausteinAdresse.Typ == BausteinAdresse.BausteinAdresseTyp.PgMandant && bausteinAdresse.PgMandant.Id == mandantId)
                    return bausteinAdresse;
            }
            BausteinAdresse rt;
            if (!externMandantenId.TryGetValue(mandantId, out rt))
            {
                MandantManager mandMgr = GetManagerPool().GetManager<MandantManager>();
                DrariRia.Mandant m;
                if (mandMgr.LoadMandantDict<DrariRia.Mandant>(new long[] { mandantId }).TryGetValue(mandantId, out m))
                {
                    if (!m.WirtschaftsjahreLoaded)
                        mandMgr.LoadWirtschaftsjahre(m);
                    if (!m.MandantRechtsformLoaded)
                        mandMgr.LoadRechtsform(m);
                    if (m.Wirtschaftsjahre.Count > 0)
                        GetManagerPool().GetManager<WirtschaftsjahrManager>().LoadKontenplaene(m.Wirtschaftsjahre, false);
                    Wirtschaftsjahr wj = m.FindWirtschaftsjahr(stichTagBilanz.Date) ?? m.AktuellesWirtschaftsjahr ?? m.AktuellesWirtschaftsjahrFiBu;
                    rt = new BausteinAdresse(m, mandMgr.FindVbMandant(m.Id), wj, Vallalia.Rechnungswesen.FibuAktivChecker.IsActive(GetManagerPool(), mandantId, StichTagFibu));
                    CheckLoadPgPerson(rt);
                    externMandantenId.Add(mandantId, rt);
                }
                else
                {
                    rt = new BausteinAdresse();
                }
            }
            if (rt.IsMandant) return rt;
            return null;
        }

        internal BausteinAdresse GetMandant(uint mandantNr)
        {
            return GetMandant(mandantNr, false);
        }

        /// <summary>
        /// The own address matches a Vb mandant by number, or, unless onlyVb, a Pg mandant by its
        /// Vb number or its own Nummer. Other numbers come from the cache, from the full list once
        /// GetMandanten loaded it, or from the central database; numbers not found are cached as
        /// empty and returned as null. onlyVb is not part of the cache key.
        /// </summary>
        public BausteinAdresse GetMandant(uint mandantNr, bool onlyVb)
        {
            if (bausteinAdresse != null)
            {
                if (bausteinAdresse.Typ == BausteinAdresse.BausteinAdresseTyp.VbMandant && bausteinAdresse.VbMandant.Nummer == mandantNr)
                    return bausteinAdresse;
                else if (!onlyVb && bausteinAdresse.Typ == BausteinAdresse.BausteinAdresseTyp.PgMandant && (bausteinAdresse.PgMandantVbNummer == mandantNr || bausteinAdresse.PgMandant.Nummer == mandantNr))
                    return bausteinAdresse;
            }
            BausteinAdresse rt;
            if (!externMandantenNr.TryGetValue(mandantNr, out rt))
            {
                Mandant m;
                // Once the full list exists it is the only source, so a number missing from it is
                // cached as not found without asking the database.
                if (this.mandanten != null)
                {
                    m = mandanten.Find(item => item.Nummer == mandantNr);
                    if (m != null)
                    {
                        BausteinAnschrift svMandant = null;
                        if (!string.IsNullOrEmpty(m.Adresscode))
                            svMandant = GetAnschrift(m.Adresscode);
                        rt = new BausteinAdresse(m, svMandant != null ? svMandant.VbAdresse : null);
                    }
                    else
                        rt = new BausteinAdresse();
                    externMandantenNr.Add(mandantNr, rt);
                }
                else
                {
                    if (AuthContext.Mode == AuthenticationMode.WebUser)
                        m = null;
                    else
                        m = MandantenManager.LoadMandant<Mandant>(GetCentralOrg(), mandantNr);
                    if (m != null)
                    {
						BausteinAnschrift svMandant = null;
						if (!string.IsNullOrEmpty(m.Adresscode))
							svMandant = GetAnschrift(m.Adresscode);
						rt = new BausteinAdresse(m, svMandant != null ? svMandant.VbAdresse : null);
                    }
                    else
                        rt = new BausteinAdresse();
                    externMandantenNr.Add(mandantNr, rt);
                }
            }
            if (rt.IsMandant) return rt;
            return null;
        }

        /// <summary>
        /// Resolves the mandants a value applies to. A positive Mandant argument adds that mandant;
        /// a Mandantenbereich argument adds each single number and each mandant in a from-to range,
        /// so '5;10-12' gives mandant 5 and then every listed mandant numbered 10 to 12 in list
        /// order. When neither argument is present the own address is used if it is a mandant.
        /// Duplicates are kept.
        /// </summary>
        internal List<BausteinAdresse> GetMandanten(ArgumentNameCollection arguments)
        {
            bool mandantFound = false;
            List<BausteinAdresse> mandantenNr = new List<BausteinAdresse>();
            decimal decMand = arguments[ArgumentenNamen.Mandant] != null ? arguments[ArgumentenNamen.Mandant].Zahl : decimal.Zero;
            if (decMand > decimal.Zero)
            {
                BausteinAdresse tmpMandant;
                if ((tmpMandant = GetMandant((uint)decMand)) != null)
                {
                    mandantenNr.Add(tmpMandant);
                    if (!allExternMandanten.Contains((uint)decMand))
                        allExternMandanten.Add((uint)decMand);
                }
                // Set even when the number was not found, so the own address is not added as a
                // fallback.
                mandantFound = true;
            }
            string da = arguments[ArgumentenNamen.Mandantenbereich] != null ? arguments[ArgumentenNamen.Mandantenbereich].Text : string.Empty;
            if (!string.IsNullOrEmpty(da))
            {
                // The full Vb list is loaded only here; it also changes how GetMandant(uint)
                // resolves later numbers.
                if (mandanten == null)
                {
                    if (AuthContext.Mode == AuthenticationMode.WebUser)
                        mandanten = new List<Mandant>();
                    else
                        mandanten = MandantenManager.LoadMandanten<Mandant>(GetConnPool().GetOrg(0));
                }
                BausteinAdresse bausteinMandant;
                string[] tmpMands = da.Split(new string[] { ";" }, StringSplitOptions.RemoveEmptyEntries);
                foreach (string oneMand in tmpMands)
                {
                    if (!oneMand.Contains(@"-"))
                    {
                        uint mNr;
                        if (uint.TryParse(oneMand.Trim(), out mNr) && (bausteinMandant = GetMandant(mNr)) != null)
                            mandantenNr.Add(bausteinMandant);
                    }
                    else
                    {
                        string[] von_bis = oneMand.Trim().Split(new string[] { "-" }, StringSplitOptions.RemoveEmptyEntries);
                        uint nr1;
                        uint nr2;
                        if (uint.TryParse(von_bis[0].Trim(), out nr1) && uint.TryParse(von_bis[1].Trim(), out nr2))
                        {
                            if (nr2 < nr1)
                            {
                                uint tmp = nr2;
                                nr2 = nr1;
                                nr1 = tmp;
                            }
                            foreach (Mandant m in mandanten)
                            {
                                if (m.Nummer >= nr1 && m.Nummer <= nr2)
                                {
                                    if ((bausteinMandant = GetMandant(m.Nummer)) != null)
                                    {
                                        mandantenNr.Add(bausteinMandant);
                                        // Mandants from ranges and from the Mandant argument are
                                        // recorded in allExternMandanten; single numbers in the
                                        // range text are not.
                                        if (!allExternMandanten.Contains(m.Nummer))
                                            allExternMandanten.Add(m.Nummer);
                                    }
                                }
                            }
                        }
                    }
                    mandantFound = true;
                }
            }
            if (!mandantFound)
            {
                if (this.BausteinAdresse.Typ == BausteinAdresse.BausteinAdresseTyp.VbMandant)
                    mandantenNr.Add(this.BausteinAdresse);
                else if (this.BausteinAdresse.Typ == BausteinAdresse.BausteinAdresseTyp.PgMandant)
                    mandantenNr.Add(this.BausteinAdresse);
            }
            return mandantenNr;
        }

        /// <summary>
        /// Sucht die Anschrift eines bestimmten Finanzamtes
        /// </summary>
        /// <param name="finanzamt">Das finanzamt, für das die Adresse gesucht werden soll.</param>
        /// <returns>Die Anschrift des gegebenen Finanzamtes</returns>
        internal Vallalia.Beratung.Objects.BausteinAnschrift GetAnschrift(Vallalia.Beratung.Objects.BausteinFinanzamt finanzamt)
        {
            // Vb tax offices resolve through their Adresscode, Pg ones wrap their address with its
            // Land; any other case gives null.
            if (finanzamt.IsVb)
            {
                if (!string.IsNullOrEmpty(finanzamt.VbAdresscode))
                    return GetAnschrift(finanzamt.VbAdresscode);
            }
            else
            {
                if(finanzamt.PgAnschrift != null)
                    return new Vallalia.Beratung.Objects.BausteinAnschrift(finanzamt.PgAnschrift, finanzamt.PgAnschrift.Land);
            }
            return null;
        }

        /// <summary>
        /// Sucht die Standardanschrift einer Adresse
        /// </summary>
        /// <param name="adresse">Die Adresse</param>
        /// <returns>Das Adressobjekt</returns>
        public Vallalia.Beratung.Objects.BausteinAnschrift GetAnschrift(BausteinAdresse adresse)
        {
            return GetAnschrift(adresse, BausteinAnschriftTypen.Standard);
        }
        
        /// <summary>
        /// Vb addresses are wrapped with their Land whatever typ says; Vb mandants go through their
        /// Adresscode. For Pg addresses the person is loaded first and typ picks the address:
        /// Standard takes a natural person's residence or a legal person's company address,
        /// Unternehmensanschrift the company address of either, and the other kinds the matching
        /// person address. A missing address gives null.
        /// </summary>
        public Vallalia.Beratung.Objects.BausteinAnschrift GetAnschrift(BausteinAdresse adresse, BausteinAnschriftTypen typ)
        {
            if (adresse == null) throw new ArgumentNullException("adresse");
            if (adresse.Typ == BausteinAdresse.BausteinAdresseTyp.VbAdresse)
            {
                return new Vallalia.Beratung.Objects.BausteinAnschrift(adresse.VbAdresse, GetLand(adresse.VbAdresse.Land));
            }
            else if(adresse.Typ == BausteinAdresse.BausteinAdresseTyp.VbMandant)
            {
                if (!string.IsNullOrEmpty(adresse.VbMandant.Adresscode))
                    return GetAnschrift(adresse.VbMandant.Adresscode);
            }
            else if (adresse.Typ == BausteinAdresse.BausteinAdresseTyp.PgMandant || adresse.Typ == BausteinAdresse.BausteinAdresseTyp.PgPerson)
            {
                CheckLoadPgPerson(adresse);
                DrariRia.Person p = adresse.GetPgPerson();
                DrariRia.NatuerlichePerson np = p as DrariRia.NatuerlichePerson;
                DrariRia.JuristischePerson jp = p as DrariRia.JuristischePerson;
                switch (typ)
                {
                    case Vallalia.Beratung.Objects.BausteinAnschriftTypen.Standard:
                        if (np != null && np.AnschriftWohnort.Eigenschaft != null)
                            return new Vallalia.Beratung.Objects.BausteinAnschrift(np.AnschriftWohnort.Eigenschaft, np.AnschriftWohnort.Eigenschaft.Land);
                        if (jp != null && jp.AnschriftUntern.Eigenschaft != null)
                            return new Vallalia.Beratung.Objects.BausteinAnschrift(jp.AnschriftUntern.Eigenschaft, jp.AnschriftUntern.Eigenschaft.Land);
                        break;
                    case Vallalia.Beratung.Objects.BausteinAnschriftTypen.Wohnanschrift:
                        if (np != null && np.AnschriftWohnort.Eigenschaft != null)
                            return new Vallalia.Beratung.Objects.BausteinAnschrift(np.AnschriftWohnort.Eigenschaft, np.AnschriftWohnort.Eigenschaft.Land);
                        break;
                    case Vallalia.Beratung.Objects.BausteinAnschriftTypen.Unternehmensanschrift:
                        if (np != null && np.AnschriftUntern.Eigenschaft != null)
                            return new Vallalia.Beratung.Objects.BausteinAnschrift(np.AnschriftUntern.Eigenschaft, np.AnschriftUntern.Eigenschaft.Land);
                        if (jp != null && jp.AnschriftUntern.Eigenschaft != null)
                            return new Vallalia.Beratung.Objects.BausteinAnschrift(jp.AnschriftUntern.Eigenschaft, jp.AnschriftUntern.Eigenschaft.Land);
                        break;
                    case Vallalia.Beratung.Objects.BausteinAnschriftTypen.Postfachanschrift:
                        if (p.AnschriftPostfach.Eigenschaft != null)
                            return new Vallalia.Beratung.Objects.BausteinAnschrift(p.AnschriftPostfach.Eigenschaft, p.AnschriftPostfach.Eigenschaft.Land);
                        break;
                    case Vallalia.Beratung.Objects.BausteinAnschriftTypen.Lieferanschrift:
                        if (p.AnschriftLieferung.Eigenschaft != null)
                            return new Vallalia.Beratung.Objects.BausteinAnschrift(p.AnschriftLieferung.Eigenschaft, p.AnschriftLieferung.Eigenschaft.Land);
                        break;
                    case Vallalia.Beratung.Objects.BausteinAnschriftTypen.Abholanschrift:
                        if (p.AnschriftAbholung.Eigenschaft != null)
                            return new Vallalia.Beratung.Objects.BausteinAnschrift(p.AnschriftAbholung.Eigenschaft, p.AnschriftAbholung.Eigenschaft.Land);
                        break;
                    case Vallalia.Beratung.Objects.BausteinAnschriftTypen.Zustellanschrift:
                        if (p.AnschriftZustelllung.Eigenschaft != null)
                            return new Vallalia.Beratung.Objects.BausteinAnschrift(p.AnschriftZustelllung.Eigenschaft, p.AnschriftZustelllung.Eigenschaft.Land);
                        break;
                    case Vallalia.Beratung.Objects.BausteinAnschriftTypen.Rechnungsanschrift:
                        if (p.AnschriftRechnung.Eigenschaft != null)
                            return new Vallalia.Beratung.Objects.BausteinAnschrift(p.AnschriftRechnung.Eigenschaft, p.AnschriftRechnung.Eigenschaft.Land);
                        break;
                }
            }
			return null;
        }

        /// <summary>
        /// Ermittelt auf die Adresscode-Basis
        /// </summary>
        /// <returns>Adressdatensatz</returns>
        internal Vallalia.Beratung.Objects.BausteinAnschrift GetAnschrift(string adresscode)
        {
            return GetAnschrift(adresscode, false);
        }

        /// <summary>
        /// For an own Vb mandant without Adressenarchiv and isPersKto true, the mandant's database
        /// is read and results are cached under its number; every other case reads the shared store
        /// under 0. Example: own mandant 17 without archive and isPersKto true loads from mandant
        /// 17's connection. Codes are lowercased for the cache, and misses are cached as null.
        /// </summary>
        internal Vallalia.Beratung.Objects.BausteinAnschrift GetAnschrift(string adresscode, bool isPersKto)
        {
            uint mand = 0;
            if (this.BausteinAdresse != null && this.BausteinAdresse.Typ == BausteinAdresse.BausteinAdresseTyp.VbMandant)
                mand = (uint)(isPersKto && !this.BausteinAdresse.VbMandant.Rechnungswesen.Adressenarchiv ? this.BausteinAdresse.VbMandant.Nummer : 0);
            Dictionary<string, BausteinAnschrift> dict;
            if (!adressen.TryGetValue(mand, out dict))
            {
                dict = new Dictionary<string, BausteinAnschrift>();
                adressen.Add(mand, dict);
            }
            BausteinAnschrift rt;
            if (!dict.TryGetValue(adresscode.ToLower(), out rt))
            {
                Adresse a = null;
                if (AuthContext.Mode != AuthenticationMode.WebUser)
                {
                    if (mand != 0)
                        a = AdressenManager.LoadAdresse<Adresse>(GetMand(mand), adresscode, AdressLoaderFlags.Kommunikationsdaten | AdressLoaderFlags.Bankverbindungen);
                    else
                        a = AdressenManager.LoadAdresse<Adresse>(GetConnPool().GetAdr(0, true), adresscode, AdressLoaderFlags.Kommunikationsdaten | AdressLoaderFlags.Bankverbindungen);
                }
                if (a != null)
                    rt = new BausteinAnschrift(a, GetLand(a.Land));
                dict.Add(adresscode.ToLower(), rt);
            }
            return rt;
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public Adresse GetAnschriftAdresse(string adresscode, bool isPersKto)
        {
            BausteinAnschrift sv = GetAnschrift(adresscode, isPersKto);
            return sv != null ? sv.VbAdresse : null;
        }

        /// <summary>
        /// Cached per address; each call returns a new copy of the list, so callers may change it.
        /// Vb takes the address's bank accounts, each matched by Bankleitzahl against a bank table
        /// loaded once, possibly to null. Pg takes the person's accounts, loaded by the manager for
        /// its runtime type, skipping deleted ones and loading each missing bank.
        /// </summary>
        public List<BausteinBankverbindung> GetBankverbindungen(BausteinAdresse adresse)
        {
            if (adresse == null) throw new ArgumentNullException("adresse");
            List<BausteinBankverbindung> rt;
            if (personBankverbindungen.TryGetValue(adresse, out rt))
                return new List<BausteinBankverbindung>(rt);
            rt = new List<BausteinBankverbindung>();
            if (adresse.IsVb)
            {
                Adresse a = null;
                if (adresse.Typ == BausteinAdresse.BausteinAdresseTyp.VbMandant)
                    a = adresse.VbMandantAdresse;
                else
                    a = adresse.VbAdresse;
                if (a != null)
                {
                    foreach (Vallalia.Stamm.Bankverbindung bv in a.Bankverbindungen)
                    {
                        if (banken == null)
                        {
                            if (AuthContext.Mode == AuthenticationMode.WebUser)
                                banken = new List<Bank>();
                            else
                                banken = BankenManager.LoadAll<Bank>(GetCentralOrg());
                        }
                        Bank b = banken.Find(item => item.Bankleitzahl == bv.Bankleitzahl);
                        rt.Add(new BausteinBankverbindung(adresse, bv, b));
                    }
                }
            }
            else
            {
                DrariRia.Person p = null;
                if (adresse.Typ == BausteinAdresse.BausteinAdresseTyp.PgMandant)
                    p = adresse.PgMandant.Person;
                else
                    p = adresse.PgPerson;
                if (p != null)
                {
                    if (!p.BankverbindungenLoaded)
                    {
                        PersonManager mgr = GetManagerPool().GetManager(p.GetType()) as PersonManager;
                        if (mgr != null)
                            mgr.LoadBankverbindungen(p, false);
                    }
                    BankverbindungManager bvm = GetManagerPool().GetManager<BankverbindungManager>();
                    foreach (StichtagZuordnung<DrariRia.Bankverbindung> bv in p.Bankverbindungen)
                    {
                        if (bv.Geloescht || bv.Eigenschaft.Geloescht)
                            continue;
                        if (!bv.Eigenschaft.BankLoaded && bv.Eigenschaft.BankId > 0)
                            bvm.LoadBank(bv.Eigenschaft, false);
                        rt.Add(new BausteinBankverbindung(adresse, bv.Eigenschaft));
                    }
                }
            }
            personBankverbindungen.Add(adresse, rt);
            return new List<BausteinBankverbindung>(rt);
        }

		/// <summary>
		/// Cached per Vb mandant number; WebUser mode caches null.
		/// </summary>
		internal Berichtsdaten GetBerichtsdaten(uint mandant)
		{
            Berichtsdaten rt;
            if (!mandantenBerichtsdaten.TryGetValue(mandant, out rt))
            {
                if (AuthContext.Mode != AuthenticationMode.WebUser)
                    rt = MandantenManager.GetBerichtsdaten(GetCentralOrg(), mandant);
                mandantenBerichtsdaten.Add(mandant, rt);
                return rt;
            }
            else
                return rt;
		}

        /// <summary>
        /// Needs a Vb mandant number from the own address, directly or as a Pg mandant's Vb number;
        /// without one null is returned. Results are cached per tax kind and end date and built
        /// from DateTime.MinValue; WebUser mode caches null.
        /// </summary>
        internal BausteinSteuerhochrechnung GetHochrechnung(Vallalia.Steuern.Formular.SteuerArtEnum steuerart, DateTime ende)
        {
            uint mand = 0;
            if (this.BausteinAdresse.Typ == BausteinAdresse.BausteinAdresseTyp.VbMandant)
                mand = this.BausteinAdresse.VbMandant.Nummer;
            else if (this.BausteinAdresse.Typ == BausteinAdresse.BausteinAdresseTyp.PgMandant)
                mand = (uint)this.BausteinAdresse.PgMandantVbNummer;
            if (mand == 0) return null;
            Dictionary<DateTime, BausteinSteuerhochrechnung> dict;
            if (!hochrechnungen.TryGetValue(steuerart, out dict))
            {
                dict = new Dictionary<DateTime, BausteinSteuerhochrechnung>();
                hochrechnungen.Add(steuerart, dict);
            }
            BausteinSteuerhochrechnung hrt;
            if (!dict.TryGetValue(ende.Date, out hrt))
            {
                if(AuthContext.Mode != AuthenticationMode.WebUser)
                    hrt = BausteinSteuerhochrechnung.CreateHochrechnung(steuerart, mand, DateTime.MinValue, ende, VallaliaLw);
                dict.Add(ende.Date, hrt);
            }
            return hrt;
        }

        /// <summary>
        /// Cached per konsolidiert flag and mandant and computed at StichTagBilanz; Pg mandants
        /// pass their cached accounts. WebUser mode and addresses without a mandant get new
        /// uncached empty collections.
        /// </summary>
        protected internal virtual AfaWgPositionCollection GetAfaCollection(BausteinAdresse mandant, bool konsolidiert)
        {
            if (mandant == null) throw new ArgumentNullException("mandant");
            AfaWgPositionCollection rt;
            if (afaMandCollection[konsolidiert].TryGetValue(mandant, out rt))
            {
                return rt;
            }
            else
            {
                if (AuthContext.Mode == AuthenticationMode.WebUser)
                    return new AfaWgPositionCollection();
                else if (mandant.PgMandant != null)
                {
                    BausteinKonten konten = GetSachkonten(mandant);
                    using (AfaPositionenManager mgr = new AfaPositionenManager(GetManagerPool()))
                        rt = mgr.GetPositionen(mandant.PgMandant, null, GliederungsdatenEnum.Wirtschaftsgut, konsolidiert, konten != null ? konten.PgSachkonten : null, StichTagBilanz);
                }
                else if (mandant.VbMandant != null)
                {
                    using (AfaPositionenManager mgr = new AfaPositionenManager(GetManagerPool()))
                        rt = mgr.GetPositionen((int)mandant.VbMandant.Nummer, GliederungsdatenEnum.Wirtschaftsgut, konsolidiert, StichTagBilanz);
                }
                else
                    return new AfaWgPositionCollection();
                afaMandCollection[konsolidiert].Add(mandant, rt);
                return rt;
            }
        }

        /// <summary>
        /// Finds the tax notice for an address by its Adresscode, else by a Vb mandant number;
        /// without either, or in WebUser mode, null. Exactly one hit is taken, several let the user
        /// choose with Cancel leaving null, and none gives null. Every outcome, null included, is
        /// cached per key.
        /// </summary>
        internal BescheidBase GetBescheid(BausteinAdresse adresse, BescheidDefinition bescheidDefinition, DateTime stichtag)
        {
            string adrCode = string.Empty;
            int mandNr = 0;
            if (adresse.Typ == BausteinAdresse.BausteinAdresseTyp.VbAdresse)
            {
                adrCode = adresse.VbAdresse.Adresscode;
            }
            else if (adresse.Typ == BausteinAdresse.BausteinAdresseTyp.VbMandant && !string.IsNullOrEmpty(adresse.VbMandant.Adresscode))
            {
                adrCode = adresse.VbMandant.Adresscode;
            }
            else if (adresse.Typ == BausteinAdresse.BausteinAdresseTyp.VbMandant)
            {
                mandNr = (int)adresse.VbMandant.Nummer;
            }
            else if (adresse.Typ == BausteinAdresse.BausteinAdresseTyp.PgMandant && adresse.PgMandantVbNummer > 0)
            {
                mandNr = (int)adresse.PgMandantVbNummer;
            }
            if (string.IsNullOrEmpty(adrCode) && mandNr <= 0) return null;
            if (AuthContext.Mode == AuthenticationMode.WebUser) return null;
            // The year follows WJMethod: stichtag 31 March of year Y+1 in a period 1 July Y to 30
            // June Y+1 gives Y with UseBegin, Y+1 with UseEnd, and Y+1 with any other setting or
            // without a period.
            int jahr = stichtag.Year;
            BausteinZeitraum z = GetZeitraeume(adresse).GetZeitraumByDate(stichtag);
            if(z != null)
            {
                switch (bescheidDefinition.WJMethod)
                {
                    case WJSettings.UseBegin:
                        jahr = z.Beginn.Year;
                        break;
                    case WJSettings.UseEnd:
                        jahr = z.Ende.Year;
                        break;
                }
            }
            BescheidKey key;
            if (!string.IsNullOrEmpty(adrCode))
                key = new BescheidKey(adrCode, bescheidDefinition.Id, jahr);
            else
                key = new BescheidKey(mandNr, bescheidDefinition.Id, jahr);
            BescheidBase rt;
            if (bescheide.TryGetValue(key, out rt))
                return rt;
            BescheidCollection<BescheidBase> bescheides;
            if (!string.IsNullOrEmpty(adrCode))
                bescheides = BescheidManager.LoadBescheide<BescheidBase>(VallaliaLw, GetConnPool().GetPostbuch(), true, true, new int[] { bescheidDefinition.Id }, null, new string[] { adrCode }, jahr, jahr);
            else
                bescheides = BescheidManager.LoadBescheide<BescheidBase>(VallaliaLw, GetConnPool().GetPostbuch(), true, true, new int[] { bescheidDefinition.Id }, new uint[] { (uint)mandNr }, null, jahr, jahr);

            // Iterating a one-item collection takes its single element.
            if (bescheides.Count == 1)
            {
                foreach (BescheidBase b in bescheides) rt = b;
            }
            else if (bescheides.Count > 1)
            {
                using (FormBescheide frm = new FormBescheide(bescheidDefinition, bescheides))
                {
                    if (ShowDialog(frm) == DialogResult.OK)
                        rt = frm.SelectedBescheid;
                }
            }
            bescheide.Add(key, rt);
            return rt;
        }

        /// <summary>
        /// Created on first use for the drive path and disposed in Dispose.
        /// </summary>
        public virtual VallaliaConnectionPool GetConnPool()
        {
            if (connPool == null)
                connPool = new VallaliaConnectionPool(vallaliaLw);
            return connPool;
        }

        /// <summary>
        /// A pool created here is marked owned, so Dispose disposes it.
        /// </summary>
        protected internal virtual ManagerPool GetManagerPool()
        {
            if (managerPool == null)
            {
                managerPool = new ManagerPool(VallaliaLw);
                ownManagerPool = true;
            }
            return managerPool;
        }

        public ManagerPool GetManagerPoolEx()
        {
            return GetManagerPool();
        }

        internal VallaliaDbConnection GetCentralOrg()
        {
            return GetConnPool().GetOrg(0, true);
        }

        internal VallaliaDbConnection GetRew()
        {
            return GetConnPool().GetRew();
        }

        /// <summary>
        /// Keeps the tracked mandant connections bounded: with more than MaxMandConnections tracked
        /// and the requested mandant not among them, all tracked connections are disposed first.
        /// Example: 21 tracked connections and a request for a new mandant dispose all 21 before
        /// the new one is opened and tracked.
        /// </summary>
        internal VallaliaDbConnection GetMand(uint mandant)
		{
            try
            {
                if (mandPoolConnections.Count > MaxMandConnections)
                {
                    if (!mandPoolConnections.Exists(item => item.MandantVorgangsNummer == mandant))
                    {
                        foreach (VallaliaDbConnection c in mandPoolConnections)
                            GetConnPool().DisposeConnection(c);
                        mandPoolConnections.Clear();
                    }
                }
                VallaliaDbConnection rt = GetConnPool().GetMand(mandant, false);
                if (!mandPoolConnections.Contains(rt))
                    mandPoolConnections.Add(rt);
                var state = rt.State;
                return rt;
            }
            catch (InvalidOperationException)
            {
                // On InvalidOperationException the pool's connection for this mandant is disposed
                // and untracked, then a new one is requested and tracked.
                VallaliaDbConnection invalid = GetConnPool().GetMand(mandant, false);
                GetConnPool().DisposeConnection(invalid);
                mandPoolConnections.Remove(invalid);
                VallaliaDbConnection rt = GetConnPool().GetMand(mandant, false);
                mandPoolConnections.Add(rt);
                return rt;
            }
            catch (VallaliaDbException)
            {
                // A VallaliaDbException discards every tracked connection and retries once. A
                // second failure propagates to the caller.
                foreach (VallaliaDbConnection c in mandPoolConnections)
                    GetConnPool().DisposeConnection(c);
                mandPoolConnections.Clear();
                VallaliaDbConnection rt = GetConnPool().GetMand(mandant, false);
                mandPoolConnections.Add(rt);
                return rt;
            }
		}
		#endregion

        #region IDisposable Members

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Frees owned pools, calculators, managers and cached calculations and empties the caches.
        /// A ManagerPool passed in by the caller is released but not disposed. Kuerzel entries are
        /// told to drop their state, the dynamic manager cache is cleared, and a full garbage
        /// collection is forced.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (connPool != null)
                {
                    connPool.Dispose();
                    connPool = null;
                }
                // Only an owned pool is disposed; the reference is dropped either way.
                if (managerPool != null && ownManagerPool)
                    managerPool.Dispose();
                managerPool = null;
                regexKuerzel.Dispose();
                bausteinExceptions.Clear();
                mandPoolConnections.Clear();
                adressen.Clear();
                gliederungen.Clear();
                bescheide.Clear();
                kostenstellen.Clear();
                kostentraeger.Clear();
                if (bmManager != null)
                {
                    bmManager.Dispose();
                    bmManager = null;
                }
                if (auswManager != null)
                {
                    auswManager.Dispose();
                    auswManager = null;
                }
                if (objectManager != null)
                {
                    objectManager.Dispose();
                    objectManager = null;
                }
                foreach (GliederungCalculator glCalc in gliederungCalculator.Values)
                {
                    glCalc.Dispose();
                }
                gliederungCalculator.Clear();
                foreach(uint mandKeys in bilanzBerechnungen.Keys)
                {
                    foreach (BilanzBerechnung berData in bilanzBerechnungen[mandKeys].Values)
                        if (berData != null) berData.Dispose();
                }
                bilanzBerechnungen.Clear();
                if (bilanzInterfaceManager != null)
                {
                    bilanzInterfaceManager.Dispose();
                    bilanzInterfaceManager = null;
                }
                foreach (uint mandKeys in bwaBerechnungen.Keys)
                {
                    foreach (BWABerechnung berData in bwaBerechnungen[mandKeys].Values)
                        if (berData != null) berData.Dispose();
                }
                bwaBerechnungen.Clear();
                if (bwaInterfaceManager != null)
                {
                    bwaInterfaceManager.Dispose();
                    bwaInterfaceManager = null;
                }
                debitoren.Clear();
                kreditoren.Clear();
                sachkonten.Clear();
                beraterdaten = null;
                geschaeftsfuehrer = null;
                gesellschafter = null;
                finanzaemter = null;
                gemeinden = null;
                banken = null;
                if (laender != null)
                {
                    laender.Clear();
                    laender = null;
                }
                externMandantenNr.Clear();
                externMandantenId.Clear();
                mandantenBerichtsdaten.Clear();
                personenKonten.Clear();
                personFinanzaemter.Clear();
                personBankverbindungen.Clear();
                foreach (SteuerArtEnum ddic in hochrechnungen.Keys)
                {
                    foreach (BausteinSteuerhochrechnung bsh in hochrechnungen[ddic].Values)
                        if (bsh != null) bsh.Dispose();
                }
                hochrechnungen.Clear();
                postfachUses.Clear();
                postfachMandUses.Clear();
                localData.Clear();
                bausteinAdresse = null;
                owner = null;
                if (Kuerzel != null)
                {
                    foreach (BausteinKuerzelBase k in Kuerzel)
                        k.ClearOnDispose();
                }
                BausteinDynamicManager.ClearCache();
                GC.Collect();
            }
        }

        #endregion

        #region Events
        /// <summary>
        /// Handlers run first; the error is recorded afterwards even when no handler is attached.
        /// </summary>
        protected virtual void OnBausteinException(BausteinExceptionEventArgs e)
        {
            if (BausteinException != null)
                BausteinException(this, e);
            bausteinExceptions.Add(new KeyValuePair<BausteinKuerzelTyp, Exception>(e.Kuerzel, e.Error));
        }

        protected virtual void OnBeforeBausteinValueLoaded(BeforeBausteinValueLoadedEventArgs e)
        {
            if (BeforeBausteinValueLoaded != null)
                BeforeBausteinValueLoaded(this, e);
        }

        protected virtual void OnAfterBausteinValueLoaded(AfterBausteinValueLoadedEventArgs e)
        {
            if (AfterBausteinValueLoaded != null)
                AfterBausteinValueLoaded(this, e);
        }

        /// <summary>
        /// Like the other On methods, this raises its event only when handlers are attached; being
        /// protected internal, it is reachable from the rest of the assembly and from derived
        /// types.
        /// </summary>
        protected internal virtual void OnBericht(BerichtEventArgs e)
        {
            if (Bericht != null)
                Bericht(this, e);
        }

        protected internal virtual void OnBilanzPositionNummerierung(BilanzPositionNummerierungEventArgs e)
        {
            if (BilanzPositionNummerierung != null)
                BilanzPositionNummerierung(this, e);
        }

        protected internal virtual void OnFontNeeded(FontNeededEventArgs e)
        {
            if (FontNeeded != null)
                FontNeeded(this, e);
        }

        protected internal virtual void OnBwaNeeded(BwaNeededEventArgs e)
        {
            if (BwaNeeded != null)
                BwaNeeded(this, e);
        }

        protected internal virtual void OnPersKontoNeeded(PersKontoNeededEventArgs e)
        {
            if (PersKontoNeeded != null)
                PersKontoNeeded(this, e);
        }

        protected internal virtual void OnPruefVorjahr(PruefVorjahrEventArgs e)
        {
            if (PruefVorjahr != null)
                PruefVorjahr(this, e);
        }

        protected internal virtual void OnAdresscodeNeeded(AdresscodeNeededEventArgs e)
        {
            if (AdresscodeNeeded != null)
                AdresscodeNeeded(this, e);
        }

        protected internal virtual void OnNeedGesellschafter(NeedGesellschafterEventArgs e)
        {
            if (NeedGesellschafter != null)
                NeedGesellschafter(this, e);
        }

        protected virtual void OnBausteinDynamicInstance(BausteinDynamicInstanceEventArgs e)
        {
            if (BausteinDynamicInstance != null)
                BausteinDynamicInstance(this, e);
        }

        protected internal virtual void OnNeedAfaNetWg(NeedAfaNetWgEventArgs e)
        {
            if (NeedAfaNetWg != null)
                NeedAfaNetWg(this, e);
        }

        protected internal virtual void OnBausteinFilter(BausteinFilterEventArgs e)
        {
            if (BausteinFilter != null)
                BausteinFilter(this, e);
        }
        #endregion
    }
}
