/*
 * Provides tax reference data in three parts. SteuerschluesselArt is a fixed set of ten tax kinds,
 * built once in a static constructor and reachable by enum value, letter code or either of two
 * area enumerations. Steuerschluessels reads all tax keys of one Kontenplan from the central
 * database when it is constructed and then serves them by number; for each row it passes between
 * one and seven rate records to AddSatz. SteuerschluesselSatz is a read-only rate record holding a
 * cut-off date, a percentage, the related account numbers and a reduction rate.
 */
using System;
using System.Collections.Generic;
using System.Data.Common;
using System.Diagnostics;
using System.Text;
using Vallalia.ComponentModel;
using Vallalia.Data;
using System.ComponentModel;

namespace Vallalia.Stamm
{
    #region Steuerschlüsselsart
    /// <summary>
    /// Liste der für den Mandanten anwendbaren Steuerschlüsselsarten.
    /// Enthält die Sprachspezifischen Namen.
    /// </summary>
    [DebuggerDisplay("{Kuerzel}")]
    [Serializable]
    public class SteuerschluesselArt
    {
        #region static declarations
        /// <summary>
        /// These are four indexes over the same ten instances. Because AddToListen uses Add, each
        /// key value must be unique within its dictionary.
        /// </summary>
        private static readonly Dictionary<string, SteuerschluesselArt> kuerzelDict;
        private static readonly Dictionary<SteuerschluesselSteuerart, SteuerschluesselArt> artDict;
        private static readonly Dictionary<Vallalia.Util.Steuerbereich, SteuerschluesselArt> vbBereichDict;
        private static readonly Dictionary<Steuerbereiche, SteuerschluesselArt> pgBereichDict;

        static SteuerschluesselArt()
        {
            // Letter codes are looked up without regard to case, so "U" finds the same entry as
            // "u".
            kuerzelDict = new Dictionary<string, SteuerschluesselArt>(StringComparer.OrdinalIgnoreCase);
            artDict = new Dictionary<SteuerschluesselSteuerart, SteuerschluesselArt>();
            vbBereichDict = new Dictionary<Vallalia.Util.Steuerbereich, SteuerschluesselArt>();
            pgBereichDict = new Dictionary<Steuerbereiche, SteuerschluesselArt>();

            // Each kind's display name is this converter's text for its enum value, not a literal.
            var converter = new DescriptiveEnumConverter(typeof(SteuerschluesselSteuerart));

            // Undefiniert is registered like the other kinds, so lookups by its enum value, its
            // code or its two area values succeed rather than return false.
            var STEUER_UNDEFINIERT = new SteuerschluesselArt(
                    SteuerschluesselSteuerart.Undefiniert,
                    converter.ConvertToString(SteuerschluesselSteuerart.Undefiniert),
                    "kb", // "keine Bemessungsgrundlage"
                    Vallalia.Util.Steuerbereich.None,
                    Steuerbereiche.Undefiniert);

            var STEUER_UMSATZSTEUER = new SteuerschluesselArt(
                    SteuerschluesselSteuerart.Umsatzsteuer,
                    converter.ConvertToString(SteuerschluesselSteuerart.Umsatzsteuer),
                    "u",
                    Vallalia.Util.Steuerbereich.Ust,
                    Steuerbereiche.UST);

            var STEUER_VORSTEUER = new SteuerschluesselArt(
                    SteuerschluesselSteuerart.Vorsteuer,
                    converter.ConvertToString(SteuerschluesselSteuerart.Vorsteuer),
                    "v",
                    Vallalia.Util.Steuerbereich.Vst,
                    Steuerbereiche.VST);

            var STEUER_EG = new SteuerschluesselArt(
                    SteuerschluesselSteuerart.EG,
                    converter.ConvertToString(SteuerschluesselSteuerart.EG),
                    "e",
                    Vallalia.Util.Steuerbereich.EuMitVstAbzug,
                    Steuerbereiche.EUmVST);

            var STEUER_EGoVST = new SteuerschluesselArt(
                    SteuerschluesselSteuerart.EGoVST,
                    converter.ConvertToString(SteuerschluesselSteuerart.EGoVST),
                    "r",
                    Vallalia.Util.Steuerbereich.EuOhneVstAbzug,
                    Steuerbereiche.EUoVST);

            var STEUER_PAR_13B_MIT_VORSTEUERABZUG = new SteuerschluesselArt(
                    SteuerschluesselSteuerart.Par13b_mit_Vorsteuerabzug,
                    converter.ConvertToString(SteuerschluesselSteuerart.Par13b_mit_Vorsteuerabzug),
                    "m",
                    Vallalia.Util.Steuerbereich.MitVstAbzug13b,
                    Steuerbereiche.B13mVST);

            var STEUER_PAR_13B_OHNE_VORSTEUERABZUG = new SteuerschluesselArt(
                    SteuerschluesselSteuerart.Par13b_ohne_Vorsteuerabzug,
                    converter.ConvertToString(SteuerschluesselSteuerart.Par13b_ohne_Vorsteuerabzug),
                    "o",
                    Vallalia.Util.Steuerbereich.OhneVstAbzug13b,
                    Steuerbereiche.B13oVST);

            var STEUER_PAR_13A = new SteuerschluesselArt(
                    SteuerschluesselSteuerart.Par13a,
                    converter.ConvertToString(SteuerschluesselSteuerart.Par13a),
                    "a",
                    Vallalia.Util.Steuerbereich.Vst13a,
                    Steuerbereiche.A13);

            var STEUER_STEUERSPERRE = new SteuerschluesselArt(
                    SteuerschluesselSteuerart.Steuersperre,
                    converter.ConvertToString(SteuerschluesselSteuerart.Steuersperre),
                    "s",
                    Vallalia.Util.Steuerbereich.Steuersperre,
                    Steuerbereiche.Steuersperre);

            var STEUER_SONDERMELDUNG = new SteuerschluesselArt(
                    SteuerschluesselSteuerart.Sondermeldung,
                    converter.ConvertToString(SteuerschluesselSteuerart.Sondermeldung),
                    "z",
                    Vallalia.Util.Steuerbereich.Sondermeldung,
                    Steuerbereiche.Sondermeldung);

            // Each registration writes all four dictionaries. A duplicate in any of them throws
            // during type initialization, and every later use of the type then fails.
            AddToListen(STEUER_UNDEFINIERT);
            AddToListen(STEUER_UMSATZSTEUER);
            AddToListen(STEUER_VORSTEUER);
            AddToListen(STEUER_EG);
            AddToListen(STEUER_EGoVST);
            AddToListen(STEUER_PAR_13B_MIT_VORSTEUERABZUG);
            AddToListen(STEUER_PAR_13B_OHNE_VORSTEUERABZUG);
            AddToListen(STEUER_PAR_13A);
            AddToListen(STEUER_STEUERSPERRE);
            AddToListen(STEUER_SONDERMELDUNG);

        }

        private static void AddToListen(SteuerschluesselArt steuerArt)
        {
            // The four keys of one instance go into their dictionaries one after another. If a
            // later Add throws, the earlier ones for that instance have already been written.
            kuerzelDict.Add(steuerArt.Kuerzel, steuerArt);
            artDict.Add(steuerArt.Enum, steuerArt);
            vbBereichDict.Add(steuerArt.VbSteuerbereich, steuerArt);
            pgBereichDict.Add(steuerArt.PgSteuerbereich, steuerArt);
        }
        #endregion

        #region Constructors and Destructors

        /// <summary>
        /// The constructor is private, so the instances made in the static constructor are the only
        /// ones that exist.
        /// </summary>
        private SteuerschluesselArt(SteuerschluesselSteuerart art,string name, string kuerzel, 
            Vallalia.Util.Steuerbereich vbSteuerbereich,Steuerbereiche pgSteuerbereich)
        {
            this.art = art;
            this.name = name;
            this.kuerzel = kuerzel;
            this.vbSteuerbereich = vbSteuerbereich;
            this.pgSteuerbereich = pgSteuerbereich;
        }

        #endregion

        #region Public Properties
        /// <summary>Gibt die Aufzählung von SteuerschluesselSteuerart zurück.</summary>
        public SteuerschluesselSteuerart Enum { get { return art; } }
        /// <summary>
        /// Gibt das einbuchstabige Kürzel zurück.
        /// </summary>
        public string Kuerzel { get { return kuerzel; } }

        /// <summary>
        /// Gibt den Namen der Steuerschlüsselsart zurück.
        /// </summary>
        public string Name { get { return name; } }

        /// <summary>
        /// Gibt die VB6-Enumeration für den Steuerbereich als Nummer zurück
        /// </summary>
        public Vallalia.Util.Steuerbereich VbSteuerbereich { get { return vbSteuerbereich; } }

        /// <summary>
        /// Gibt die Pg-Enumeration für den Steuerbereich als Nummer zurück
        /// </summary>
        public Steuerbereiche PgSteuerbereich { get { return pgSteuerbereich; } }

        #endregion

        #region Public Methods


        /// <summary>
        /// Gibt die SteuerschluesselArt anhand der SteuerschluesselSteuerart zurück.
        /// </summary>
        /// <paramref name="art">SteuerschluesselSteuerart</paramref>
        /// <paramref name="item">SteuerschluesselArt</paramref>
        /// <returns>True wenn die Aufzählung gefunden wurde.</returns>
        public static bool TryGetSteuerArt(SteuerschluesselSteuerart art, out SteuerschluesselArt item)
        {
            // An unknown enum value returns false and a null item, as TryGetValue does. The two
            // area overloads behave the same way.
            return artDict.TryGetValue(art, out item);
        }

        /// <summary>
        /// Gibt die SteuerschluesselArt anhand des Kürzels zurück.
        /// </summary>
        /// <paramref name="kuerzel">Kürzel</paramref>
        /// <paramref name="item">SteuerschluesselArt</paramref>
        /// <returns>True wenn die Aufzählung gefunden wurde.</returns>
        public static bool TryGetSteuerArt(string kuerzel, out SteuerschluesselArt item)
        {
            // A null or empty code returns false with a null item before the lookup, because
            // Dictionary throws on a null key.
            if (string.IsNullOrEmpty(kuerzel)) { item = null; return false; }
            return kuerzelDict.TryGetValue(kuerzel, out item);

        }

        /// <summary>
        /// Gibt die SteuerschluesselArt anhand Steuerbereich (PGWare) zurück.
        /// </summary>
        /// <paramref name="ber">Steuerbereich</paramref>
        /// <paramref name="item">SteuerschluesselArt</paramref>
        /// <returns>True wenn die Aufzählung gefunden wurde.</returns>
        public static bool TryGetSteuerArt(Steuerbereiche ber, out SteuerschluesselArt item)
        {
            return pgBereichDict.TryGetValue(ber, out item);
        }

        /// <summary>
        /// Gibt die SteuerschluesselArt anhand Steuerbereich (VB) zurück.
        /// </summary>
        /// <paramref name="ber">Steuerbereich</paramref>
        /// <paramref name="item">SteuerschluesselArt</paramref>
        /// <returns>True wenn die Aufzählung gefunden wurde.</returns>
        public static bool TryGetSteuerArt(Vallalia.Util.Steuerbereich ber, out SteuerschluesselArt item)
        {
            return vbBereichDict.TryGetValue(ber, out item);
        }

        #endregion

        private readonly SteuerschluesselSteuerart art;
        private readonly string name;
        private readonly string kuerzel;
        private readonly Steuerbereiche pgSteuerbereich;
        private readonly Vallalia.Util.Steuerbereich vbSteuerbereich;
    }

    #endregion
    #region Steuerschluesselbild aus Path group

    [Serializable]
    [CLSCompliant(false)]
    public class Steuerschluessels : IEnumerable<Steuerschluessel>
    {
        /// <summary>
        /// Erstellt die Steuerschlüssel an Hand der Steuerschlüssel aus PGWare 
        /// über die ZentraleDB
        /// </summary>
        /// <param name="kontenplan">Der Kontenplan für den die Steuerschlüssel bestimmt werden.</param>
        /// <exception cref="ArgumentException">
        /// Wenn der Kontenplan Nummer <c>0</c> ist.
        /// </exception>
        [Obsolete("Überladung mit Laufwerk verwenden.", true)]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public Steuerschluessels(uint kontenplan) : this(kontenplan, null) { }

        /// <summary>
        /// Erstellt die Steuerschlüssel an Hand der Steuerschlüssel aus PGWare 
        /// über die ZentraleDB
        /// </summary>
        /// <param name="kontenplan">Der Kontenplan für den die Steuerschlüssel bestimmt werden.</param>
        /// <param name="wmDrive">das Winmenue Laufwerk.</param>
        /// <exception cref="ArgumentException">
        /// Wenn der Kontenplan Nummer <c>0</c> ist.
        /// </exception>
        public Steuerschluessels(uint kontenplan, string wmDrive) : this(kontenplan, wmDrive, null) { }

        /// <summary>
        /// Erstellt die Steuerschlüssel an Hand der Steuerschlüssel aus PGWare 
        /// über die ZentraleDB
        /// </summary>
        /// <param name="kontenplan">Der Kontenplan für den die Steuerschlüssel bestimmt werden.</param>
        /// <param name="wmDrive">das Winmenue Laufwerk.</param>
        /// <param name="rewCon">Die Datenbankverbindung.</param>
        /// <exception cref="ArgumentException">
        /// Wenn der Kontenplan Nummer <c>0</c> ist.
        /// </exception>
        public Steuerschluessels(uint kontenplan, string wmDrive, VallaliaDbConnection rewCon)
        {
            // Kontenplan 0 is rejected before any field is set or any database is opened.
            if (kontenplan == 0)
            {
                throw new ArgumentException("Kontenplan mit Nummer 0 nicht möglich.");
            }
            this.dt = new Dictionary<uint, Steuerschluessel>();
            this.m_Kontenplan = kontenplan;

            // A missing drive falls back to the configured central drive. The drive is only used
            // when no connection is passed in.
            if (string.IsNullOrEmpty(wmDrive)) { wmDrive = Vallalia.Config.Winmenue.ZentralesLaufwerk; }
            if (rewCon != null)
            {
                // A passed connection is used as it is and is not disposed here. Otherwise a
                // connection to the central database is opened with the drive and disposed as soon
                // as Init returns.
                Init(rewCon);
            }
            else
            {
                using (var connection = new VallaliaDbConnection(wmDrive, VallaliaDbTypEnum.ZentraleDatenbank_V12_1, true))
                {
                    Init(connection);
                }
            }
        }

        /// <summary>
        /// Gibt den Steuerschlüssel zur Nummer zurück
        /// </summary>
        /// <value>Steuerschlüssel oder null</value>
        public Steuerschluessel this[uint steuerschluesselNr] { get { return GetSteuerschluessel(steuerschluesselNr); } }

        public Steuerschluessel GetSteuerschluessel(uint steuerschluesselNr)
        {
            // An unknown number gives null rather than an exception; the indexer also goes through
            // here.
            return dt.ContainsKey(steuerschluesselNr) ? dt[steuerschluesselNr] : null;
        }

        /// <summary>
        /// Schlüsselanzahl
        /// </summary>
        /// <value>Anzahl</value>
        public int Count
        {
            get
            {
                return this.dt.Count;
            }
        }

        /// <summary>
        /// Prüft, ob ein Steuerschlüssel in der Liste enthalten ist
        /// </summary>
        /// <param name="SteuerschluesselNr">Steuerschlüsselnummer</param>
        /// <returns>True wenn Steuerschlüssel in der Liste vorhanden ist.</returns>
        public bool Exists(uint SteuerschluesselNr)
        {
            return this.dt.ContainsKey(SteuerschluesselNr);
        }

        #region Private Methoden
        /// <summary>
        /// Filled only during construction. Count, Exists, the lookups and enumeration read it
        /// afterwards.
        /// </summary>
        private readonly Dictionary<uint, Steuerschluessel> dt;
        private readonly uint m_Kontenplan;

        private void Init(VallaliaDbConnection rewCon)
        {
            Steuerschluessel STKO_ST;

            // The Kontenplan, cast to int, is passed as the @ktpl value, and the rows come sorted
            // by key number.
            using (var readerSTKO_ST = VallaliaDataConnector.ExecuteReader(rewCon,
                @"SELECT * FROM Steuerschluessel WHERE Kontenplan=@ktpl ORDER BY Steuerschluessel", (int)m_Kontenplan))
            {

                while (readerSTKO_ST.Read())
                {
                    // Steuerschluessel
                    STKO_ST = new Steuerschluessel(
                        VallaliaSQLValues.GetUInt(readerSTKO_ST, "Steuerschluessel"),
                        VallaliaSQLValues.GetString(readerSTKO_ST, "Suchname"),
                        Steuerschluessel.SteuerartFromString(
                            VallaliaSQLValues.GetString(readerSTKO_ST, "Steuerart")),
                        VallaliaSQLValues.GetDateTime(readerSTKO_ST, "Erstanlage"),
                        VallaliaSQLValues.GetString(readerSTKO_ST, "SachbearbeiterErstanlage"),
                        VallaliaSQLValues.GetDateTime(readerSTKO_ST, "Aenderung"),
                        VallaliaSQLValues.GetString(readerSTKO_ST, "SachbearbeiterAenderung"));
                    // Dictionary.Add throws if the result holds the same key number twice. Rate 1
                    // is then added for every key whatever its date, with NullDate.Value passed as
                    // the fallback for Stichtag1.
                    this.dt.Add(STKO_ST.Nummer, STKO_ST);
                    // steuerschluesselsatz 1 immer aufnehmen
                    STKO_ST.AddSatz(VallaliaSQLValues.GetDateTime(readerSTKO_ST, "Stichtag1", NullDate.Value),
                        VallaliaSQLValues.GetDecimal(readerSTKO_ST, "Prozentsatz1"),
                        VallaliaSQLValues.GetULong(readerSTKO_ST, "Steuerkontofaellig1"),
                        VallaliaSQLValues.GetULong(readerSTKO_ST, "SkontiKonto1"),
                        VallaliaSQLValues.GetULong(readerSTKO_ST, "SteuerkontoNichtfaellig1"),
                        VallaliaSQLValues.GetULong(readerSTKO_ST, "VorsteuerEG1"),
                        VallaliaSQLValues.GetULong(readerSTKO_ST, "UmsatzsteuerEG1"),
                        VallaliaSQLValues.GetDecimal(readerSTKO_ST, "Reduzierungssatz1"));
                    // Rates 2 to 7 are read by appending the index to the column names; for
                    // example, index 3 reads Stichtag3, Prozentsatz3 and so on. A rate is added
                    // only when its Stichtag is later than DateTime.MinValue, so slots without a
                    // date are skipped.
                    for (int index = 2; index < 8; index++)
                    {
                        string suffix = index.ToString();
                        if (VallaliaSQLValues.GetDateTime(readerSTKO_ST, "Stichtag" + suffix) > DateTime.MinValue)
                        {
                            STKO_ST.AddSatz(VallaliaSQLValues.GetDateTime(readerSTKO_ST, "Stichtag" + suffix),
                                VallaliaSQLValues.GetDecimal(readerSTKO_ST, "Prozentsatz" + suffix),
                                VallaliaSQLValues.GetULong(readerSTKO_ST, "Steuerkontofaellig" + suffix),
                                VallaliaSQLValues.GetULong(readerSTKO_ST, "SkontiKonto" + suffix),
                                VallaliaSQLValues.GetULong(readerSTKO_ST, "SteuerkontoNichtfaellig" + suffix),
                                VallaliaSQLValues.GetULong(readerSTKO_ST, "VorsteuerEG" + suffix),
                                VallaliaSQLValues.GetULong(readerSTKO_ST, "UmsatzsteuerEG" + suffix),
                                VallaliaSQLValues.GetDecimal(readerSTKO_ST, "Reduzierungssatz" + suffix));
                        }
                    }
                }
            }
        }
        #endregion

        #region IEnumerable<Steuerschluessel> Members

        public IEnumerator<Steuerschluessel> GetEnumerator()
        {
            // Keys are yielded in the dictionary's enumeration order, which Dictionary does not
            // promise to match the ORDER BY of the query.
            return dt.Values.GetEnumerator();
        }

        #endregion

        #region IEnumerable Members

        System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
        {
            // The non-generic enumerator returns the same sequence as the generic one.
            return dt.Values.GetEnumerator();
        }

        #endregion
    }

    #endregion

    #region Erweitere Steuerschluessel:SteuerschluesselSatz

    /// <summary>
    /// A rate record whose values are set once by the internal constructor and exposed only through
    /// getters. Only code in the same assembly can create one.
    /// </summary>
    [Serializable]
    [CLSCompliant(false)]
    public class SteuerschluesselSatz
    {
        private DateTime m_Stichtag;
        private decimal m_Prozentsatz;
        private UInt64 m_SteuerkontoFaellig;
        private UInt64 m_SkontiKonto;
        private UInt64 m_SteuerkontoNichtfaellig;
        private UInt64 m_VorsteuerkontoEG;
        private decimal m_Reduzierungssatz;
        private UInt64 m_UmsatzsteuerkontoEG;

        /// <summary>
        /// The parameters take UmsatzsteuerkontoEG before Reduzierungssatz, which is not the order
        /// of the fields, so callers must pass arguments in this parameter order.
        /// </summary>
        internal SteuerschluesselSatz(DateTime Stichtag,
            decimal Prozentsatz,
            UInt64 SteuerkontoFaellig,
            UInt64 SkontiKonto,
            UInt64 SteuerkontoNichtfaellig,
            UInt64 VorsteuerkontoEG,
            UInt64 UmsatzsteuerkontoEG, decimal Reduzierungssatz)
        {
            // Each value is stored as given; no range or consistency check is made, so a zero date
            // or zero account number is kept unchanged.
            this.m_Stichtag = Stichtag;
            this.m_Prozentsatz = Prozentsatz;
            this.m_SteuerkontoFaellig = SteuerkontoFaellig;
            this.m_SkontiKonto = SkontiKonto;
            this.m_SteuerkontoNichtfaellig = SteuerkontoNichtfaellig;
            this.m_VorsteuerkontoEG = VorsteuerkontoEG;
            this.m_UmsatzsteuerkontoEG = UmsatzsteuerkontoEG;
            this.m_Reduzierungssatz = Reduzierungssatz;
        }

        public DateTime Stichtag
        {
            get { return m_Stichtag; }
        }

        public decimal Prozentsatz
        {
            get { return m_Prozentsatz; }
        }

        public UInt64 SteuerkontoFaellig
        {
            get { return m_SteuerkontoFaellig; }
        }

        public UInt64 SkontiKonto
        {
            get { return m_SkontiKonto; }
        }

        public UInt64 SteuerkontoNichtfaellig
        {
            get { return m_SteuerkontoNichtfaellig; }
        }

        public UInt64 VorsteuerkontoEG
        {
            get { return m_VorsteuerkontoEG; }
        }

        public UInt64 UmsatzsteuerkontoEG
        {
            get { return m_UmsatzsteuerkontoEG; }
        }

        public decimal Reduzierungssatz
        {
            get { return m_Reduzierungssatz; }
        }
    }

    #endregion

}
