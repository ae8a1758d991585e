using System;
using System.ComponentModel;
using System.Collections.Generic;
using System.Collections;
using System.Data.Common;

using Vallalia.Data;
using Vallalia.Config;

namespace Vallalia.Stamm
{

    /// <summary>
    /// Steuerschlüssel aus der Winmenue (nicht einzeln)
    /// </summary>
    [Serializable]
    public class Steuerschluessel
    {
        /// <summary>
        /// Rates keyed by their Stichtag, so one key holds at most one rate per reference date;
        /// AddSatz ignores later rates for a date already present.
        /// </summary>
        private readonly Dictionary<DateTime, SteuerschluesselSatz> dt;

        private readonly uint m_Nummer;
        private readonly SteuerschluesselSteuerart m_Steuerart;
        private readonly string m_Bezeichnung;
        private readonly DateTime m_Erstanlage;
        private readonly string m_SachbearbeiterErstanlage;
        private readonly DateTime m_LetzteAenderung;
        private readonly string m_SachbearbeiterLetzteAenderung;

        public Steuerschluessel()
        {
            dt = new Dictionary<DateTime, SteuerschluesselSatz>();
        }
        /// <summary>
        /// Konstruktor der Steuerschlüssel (soll von Lib nicht verwendet werden).
        /// </summary>
        [CLSCompliant(false)]
        public Steuerschluessel(uint Nummer, string Bezeichnung, SteuerschluesselSteuerart Steuerart, DateTime Erstanlage, string SBErstanlage, DateTime LetzteAenderung, string SBLetzteAenderung)
            : this()
        {
            // Header data only; the dated rates are filled in afterwards through AddSatz.
            m_Nummer = Nummer;
            m_Bezeichnung = Bezeichnung;
            m_Steuerart = Steuerart;
            m_Erstanlage = Erstanlage;
            m_SachbearbeiterErstanlage = SBErstanlage;
            m_LetzteAenderung = LetzteAenderung;
            m_SachbearbeiterLetzteAenderung = SBLetzteAenderung;
        }

        #region Properties
        /// <summary>
        /// Steuerschlüsselnummer.
        /// </summary>
        [CLSCompliant(false)]
        public uint Nummer
        {
            get { return this.m_Nummer; }
        }
        /// <summary>
        /// Bezeichnung des Steuerschlüssels
        /// </summary>
        public string Bezeichnung
        {
            get { return this.m_Bezeichnung; }
        }
        /// <summary>
        /// Steuerart
        /// </summary>
        /// <remarks>
        /// Jeder Steuerschlüssel ist eindeutig einer der folgenden Steuerarten zugeordet.
        /// Der Präfix schränkt die Verwendung im Buchungseintrag nicht ein.
        /// </remarks>
        public SteuerschluesselSteuerart Steuerart
        {
            get { return this.m_Steuerart; }
        }
        /// <summary>
        /// Erstanlage des Steuerschlüssels.
        /// </summary>
        public DateTime Erstanlage
        {
            get { return this.m_Erstanlage; }
        }
        /// <summary>
        /// Sachbearbeiter, der den Steuerschlüssel erstangelegt hat.
        /// </summary>
        public string SachbearbeiterErstanlage
        {
            get { return this.m_SachbearbeiterErstanlage; }
        }
        /// <summary>
        /// Zeitpunkt der letzten Änderung
        /// </summary>
        public DateTime LetzteAenderung
        {
            get { return this.m_LetzteAenderung; }
        }
        /// <summary>
        /// Sachbearbeiter, der die letzte Änderung vorgenommen hat.
        /// </summary>
        public string SachbearbeiterLetzteAenderung
        {
            get { return this.m_SachbearbeiterLetzteAenderung; }
        }
        #endregion

        #region Methods

        /// <summary>
        /// gibt TRUE zurück, wenn der Steuerschlüssel am gegebenen Tag gültig ist.
        /// </summary>
        /// <param name="d">Tag für den der Steuersatz bestimmt werden soll.</param>
        public bool ExistsSatz(DateTime d)
        {
            // Validity means only that some rate has a Stichtag on or before d; there is no end
            // date, so a key stays valid after its last rate.
            return GetSteuerSchluesselsatz(d) != null;
        }
        /// <summary>
        /// gibt TRUE zurück, wenn der Steuerschlüssel am heutigen Tag gültig ist.
        /// </summary>
        public bool ExistsSatz()
        {
            // DateTime.Now includes the time of day; Stichtag values compared against it must be
            // on or before that moment.
            return ExistsSatz(DateTime.Now);
        }
        /// <summary>
        /// Gibt den Stichtag des gültigen Datensatzes zurück. Wenn dieser nicht gefunden
        /// werden kann wird DateTime.MinValue zurückgegeben.
        /// </summary>
        public DateTime GetStichtag()
        {
            return GetStichtag(DateTime.Now);
        }
        /// <summary>
        /// Gibt den Stichtag des gültigen Datensatzes zurück. Wenn dieser nicht gefunden
        /// werden kann wird DateTime.MinValue zurückgegeben.
        /// </summary>
        /// <param name="d">Tag für den der Steuersatz bestimmt werden soll.</param>
        public DateTime GetStichtag(DateTime d)
        {
            SteuerschluesselSatz sss = this.GetSteuerSchluesselsatz(d);
            if (sss != null)
                return sss.Stichtag;
            else
                return DateTime.MinValue;
        }
        /// <summary>
        /// Gibt den Prozentsatz des heutigen Tages zurück.
        /// </summary>
        public decimal GetProzentsatz()
        {
            return GetProzentsatz(DateTime.Now);
        }
        /// <summary>
        /// Gibt den Prozentsatz zurück.
        /// </summary>
        /// <param name="d">Tag für den der Steuersatz bestimmt werden soll.</param>
        public decimal GetProzentsatz(DateTime d)
        {
            // Unlike the other getters, a missing rate throws instead of returning 0, because 0
            // percent would be a valid rate and could not signal absence.
            SteuerschluesselSatz sss = this.GetSteuerSchluesselsatz(d);
            if (sss != null)
                return sss.Prozentsatz;
            else
                throw new KeyNotFoundException(string.Format("Kein Steuersatz für den {0} gefunden.", d));
        }
        /// <summary>
        /// Gibt den Reduzierungssatz zum gegebenen Gültigkeitstag zurück 
        /// </summary>
        /// <param name="d">Tag für den der Steuersatz bestimmt werden soll.</param>
        /// <returns>
        /// der Reduzierungssatz, wenn kein gültiger Reduzierungssatz zum gegebenen Datum vorhanden ist,
        /// wird 0 (Null) zurückgegeben.
        /// </returns>
        public decimal GetReduzierungssatz(DateTime d)
        {
            // Returns 0 when no rate applies, which callers cannot tell apart from a stored
            // reduction rate of 0.
            SteuerschluesselSatz sss = this.GetSteuerSchluesselsatz(d);
            if (sss != null)
                return sss.Reduzierungssatz;
            else
                return 0m;
        }
        /// <summary>
        /// Gibt den Reduzierungssatz zum heutigen Tag zurück
        /// </summary>
        /// <returns>
        /// der Reduzierungssatz, wenn kein gültiger Reduzierungssatz zum Datum vorhanden ist,
        /// wird 0 (Null) zurückgegeben.
        /// </returns>
        public decimal GetReduzierungssatz()
        {
            return this.GetReduzierungssatz(DateTime.Now);
        }
        /// <summary>
        /// Gibt das Skonto-Konto zum gegebenen Tag zurück.
        /// </summary>
        [CLSCompliant(false)]
        public UInt64 GetSkontiKonto(DateTime d)
        {
            // Account getters return 0 when no rate applies; 0 therefore means "no account" to
            // callers.
            SteuerschluesselSatz sss = this.GetSteuerSchluesselsatz(d);
            if (sss != null)
                return sss.SkontiKonto;
            else
                return 0;
        }
        /// <summary>
        /// Gibt das Skonto-Konto des heutigen Tages zurück.
        /// </summary>
        [CLSCompliant(false)]
        public UInt64 GetSkontiKonto()
        {
            return this.GetSkontiKonto(DateTime.Now);
        }
        /// <summary>
        /// Gibt das Steuerkonto fällig zum gegebenen Tag zurück.
        /// </summary>
        [CLSCompliant(false)]
        public UInt64 GetSteuerKontoFaellig(DateTime d)
        {
            SteuerschluesselSatz sss = this.GetSteuerSchluesselsatz(d);
            if (sss != null)
                return sss.SteuerkontoFaellig;
            else
                return 0;
        }
        /// <summary>
        /// Gibt das Steuerkonto fällig des heutigen Tages zurück.
        /// </summary>
        [CLSCompliant(false)]
        public UInt64 GetSteuerKontoFaellig()
        {
            return GetSteuerKontoFaellig(DateTime.Now);
        }

        /// <summary>
        /// Gibt das Steuerkonto nicht fällig zum gegebenen Tag zurück.
        /// </summary>
        [CLSCompliant(false)]
        public UInt64 GetSteuerKontoNichtFaellig(DateTime d)
        {
            SteuerschluesselSatz sss = this.GetSteuerSchluesselsatz(d);
            if (sss != null)
                return sss.SteuerkontoNichtfaellig;
            else
                return 0;
        }
        /// <summary>
        /// Gibt das Steuerkonto nicht fällig des heutigen Tages zurück.
        /// </summary>
        [CLSCompliant(false)]
        public UInt64 GetSteuerKontoNichtFaellig()
        {
            return this.GetSteuerKontoNichtFaellig(DateTime.Now);
        }
        /// <summary>
        /// Gibt das Umsatzsteuerkonto EG zum gegebenen Tag zurück.
        /// </summary>
        [CLSCompliant(false)]
        public ulong GetUmsatzsteuerKontoEG(DateTime d)
        {
            SteuerschluesselSatz sss = this.GetSteuerSchluesselsatz(d);
            if (sss != null)
                return sss.UmsatzsteuerkontoEG;
            else
                return 0;
        }
        /// <summary>
        /// Gibt das Umsatzsteuerkonto EG des heutigen Tages zurück.
        /// </summary>
        [CLSCompliant(false)]
        public UInt64 GetUmsatzsteuerKontoEG()
        {
            return GetUmsatzsteuerKontoEG(DateTime.Now);
        }

        /// <summary>
        /// Gibt das Vorsteuerkonto EG zum gegebenen Tag zurück.
        /// </summary>
        [CLSCompliant(false)]
        public ulong GetVorsteuerKontoEG(DateTime d)
        {
            SteuerschluesselSatz sss = this.GetSteuerSchluesselsatz(d);
            if (sss != null)
                return sss.VorsteuerkontoEG;
            else
                return 0;
        }
        /// <summary>
        /// Gibt den Gültigen Steuerschlüsselsatz von Heute zurück.
        /// </summary>
        [CLSCompliant(false)]
        public SteuerschluesselSatz GetSteuerschluesselsatz()
        {
            return this.GetSteuerSchluesselsatz(DateTime.Now);
        }
        /// <summary>
        /// Gibt den Gültigen Steuerschlüsselsatz zum gegebenen Datum zurück.
        /// </summary>
        [CLSCompliant(false)]
        public SteuerschluesselSatz GetSteuerSchluesselsatz(DateTime d)
        {
            // DateTime.MinValue doubles as "nothing found", so a rate whose Stichtag is exactly
            // MinValue can never be returned.
            DateTime max = DateTime.MinValue;
            foreach (SteuerschluesselSatz v in this.dt.Values)
            {
                // Picks the latest Stichtag not after d. Example: rates from 1 Jan and 1 Jul, d =
                // 15 Mar gives the 1 Jan rate; d before 1 Jan gives null.
                if (v.Stichtag <= d && v.Stichtag > max)
                    max = v.Stichtag;
            }
            // Looking up dt[max] is only valid because max was taken from a key that exists in the
            // dictionary.
            if (max > DateTime.MinValue)
                return dt[max];
            else
                return null;
        }
        // Umwandeln vom Text in Enum
        public static SteuerschluesselSteuerart SteuerartFromString(string sSteuerart)
        {
            // Unknown or unparsable text maps to Undefiniert instead of throwing, so one bad row
            // does not abort loading.
            SteuerschluesselArt steuerart;
            if (SteuerschluesselArt.TryGetSteuerArt(sSteuerart, out steuerart))
                return steuerart.Enum;
            else
                return SteuerschluesselSteuerart.Undefiniert;
        }
        #endregion
        #region Internal Methods

        internal void AddSatz(DateTime Stichtag, decimal Prozentsatz, UInt64 SteuerkontoFaellig, UInt64 SkontiKonto, UInt64 SteuerkontoNichtfaellig, UInt64 VorsteuerkontoEG, UInt64 UmsatzsteuerkontoEG, decimal Reduzierungssatz)
        {
            // The first rate added for a Stichtag wins; duplicates with the same date are silently
            // dropped.
            if (!this.dt.ContainsKey(Stichtag))
            {
                SteuerschluesselSatz satz
                    = new SteuerschluesselSatz(Stichtag,
                        Prozentsatz,
                        SteuerkontoFaellig,
                        SkontiKonto,
                        SteuerkontoNichtfaellig,
                        VorsteuerkontoEG,
                        UmsatzsteuerkontoEG,
                        Reduzierungssatz);
                this.dt.Add(Stichtag, satz);
            }
        }

        #endregion
    }

    /// <summary>
    /// Listet die über das Property Item verfügbaren Steuerschlüssel auf.
    /// </summary>
    [Serializable, CLSCompliant(false)]
    public class Steuerschluessels : IEnumerable<Steuerschluessel>
    {
        private readonly Dictionary<uint, Steuerschluessel> dt;

        private readonly uint m_Kontenplan;

        /// <summary>
        /// Veraltet, die Überladung mit Laufwerk verwenden.
        /// </summary>
        [Obsolete("Überladung mit Laufwerk verwenden.", true)]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public Steuerschluessels(uint kontenplan)
            : this(kontenplan, null)
        {
        }

        /// <summary>
        /// Dieser Konstruktor öffnet eine eigene Verbindung und
        /// liest die Steuerschlüssel ein.
        /// Liefert der Rechner keinen eindeutigen Laufwerksbuchstaben an welchem das
        /// ZLSG eingebunden ist, 
        /// muss dieser über den Konstruktor angegeben werden.
        /// </summary>
        /// <param name="kontenplan">Kontenplan des zugehörigkeitskreises egal bei Kostenrechnung oder Gelber Hahn</param>
        /// <param name="wmDrive">Laufwerksbuchstabe des ZLSG-Laufwerks</param>
        public Steuerschluessels(uint kontenplan, string wmDrive)
            : this(kontenplan, wmDrive, null)
        {
        }

        /// <summary>
        /// Dieser Konstruktor soll verwendet werden wenn in einem Statement
        /// auf mehrere Funktionen / Objekte zugegriffen wird um die Anzahl 
        /// der Verbindungen zu reduzieren.
        /// Liefert der Rechner keinen eindeutigen Laufwerksbuchstaben an welchem das
        /// ZLSG eingebunden ist, 
        /// muss dieser über den Konstruktor angegeben werden.
        /// </summary>
        public Steuerschluessels(uint kontenplan, string wmDrive, VallaliaDbConnection rewCon)
        {
            // Zero is rejected as a chart of accounts number before any database access.
            if (kontenplan == 0)
                throw new ArgumentException("Kontenplan mit Nummer 0 nicht möglich.");
            this.dt = new Dictionary<uint, Steuerschluessel>();
            this.m_Kontenplan = kontenplan;
            // Wenn kein Laufwerk angegeben ist immer das zentrale laufwerk verwenden.
            if (string.IsNullOrEmpty(wmDrive))
                wmDrive = Winmenue.ZentralesLaufwerk;

            // A passed connection is used but not disposed here; the caller keeps ownership.
            // Without one, a connection is opened and disposed around Init.
            if (rewCon != null)
                this.Init(rewCon);
            else
            {
                using (VallaliaDbConnection conn = new VallaliaDbConnection(wmDrive, VallaliaDbTypEnum.ZLSG, true))
                    this.Init(conn);
            }
        }

        #region Indexer
        /// <summary>
        /// Gibt die Instanz des Steuerschlüssels in der gegebenen Nummer zurück.
        /// </summary>
        /// <param name="steuerschluesselNr">Steuerschlüsselnummer</param>
        /// <remarks>Der Zugriff über den Indexer ist der schnellste Zugriff aufselektierte Steuerschlüssel.</remarks>
        public Steuerschluessel this[uint steuerschluesselNr]
        {
            get
            {
                return GetSteuerschluessel(steuerschluesselNr);
            }
        }
        /// <summary>
        /// Gibt die Instanz des Steuerschlüssels in der gegebenen Nummer zurück.
        /// </summary>
        /// <param name="steuerschluesselNr">Steuerschlüsselnummer</param>
        /// <remarks>Der Zugriff über den Indexer ist der schnellste Zugriff aufselektierte Steuerschlüssel.</remarks>
        public Steuerschluessel GetSteuerschluessel(uint steuerschluesselNr)
        {
            // Returns null instead of throwing for an unknown number; callers must check.
            if (this.dt.ContainsKey(steuerschluesselNr))
                return this.dt[steuerschluesselNr];
            else
                // für dieses Konto existieren keine Steuerschlüssel
                return null;
        }
        #endregion

        #region Properties
        /// <summary>
        /// Gibt die Anzahl der gefundenen Steuerschlüssel zurück.
        /// </summary>
        public int Count
        {
            get { return this.dt.Count; }
        }
        #endregion

        #region weitere Methoden
        /// <summary>
        /// Prüft, ob der Steuerschlüssel mit der gegebenen Nummer existiert.
        /// </summary>
        /// <param name="SteuerschluesselNr">Steuerschlüsselnummer</param>
        public bool Exists(uint SteuerschluesselNr)
        {
            return dt.ContainsKey(SteuerschluesselNr);
        }
        #endregion

        #region Private Methods
        /// <summary>
        /// Initialisiert die lokale Liste auf den aktuellen Stand des ZLSG.
        /// </summary>
        private void Init(VallaliaDbConnection rewCon)
        {
            Steuerschluessel s;
            // Rows come ordered by key number; the parameter @ktpl receives the chart of accounts
            // number.
            const string SQL = @"SELECT * FROM Steuerschluessel WHERE Kontenplan=@ktpl ORDER BY Steuerschluessel";

            // The uint chart number is cast to int for the query parameter; values above
            // int.MaxValue would turn negative.
            using (DbDataReader reader = VallaliaDataConnector.ExecuteReader(rewCon, SQL, (int)this.m_Kontenplan))
            {
                while (reader.Read())
                {
                    s = new Steuerschluessel(
                            VallaliaSQLValues.GetUInt(reader, "Steuerschluessel"),
                            VallaliaSQLValues.GetString(reader, "Suchname"),
                            Steuerschluessel.SteuerartFromString(VallaliaSQLValues.GetString(reader, "Steuerart")),
                            VallaliaSQLValues.GetDateTime(reader, "Erstanlage"),
                            VallaliaSQLValues.GetString(reader, "SachbearbeiterErstanlage"),
                            VallaliaSQLValues.GetDateTime(reader, "Aenderung"),
                            VallaliaSQLValues.GetString(reader, "SachbearbeiterAenderung")
                        );
                    // Dictionary.Add throws on a duplicate key number in the result set, aborting
                    // the whole load.
                    this.dt.Add(s.Nummer, s);

                    // The first rate is always added, using NullDate.Value when Stichtag1 is
                    // empty, while slots 2 to 7 are only added when their date is set.
                    s.AddSatz(
                        VallaliaSQLValues.GetDateTime(reader, "Stichtag1", NullDate.Value),
                        VallaliaSQLValues.GetDecimal(reader, "Prozentsatz1"),
                        VallaliaSQLValues.GetULong(reader, "Steuerkontofaellig1"),
                        VallaliaSQLValues.GetULong(reader, "SkontiKonto1"),
                        VallaliaSQLValues.GetULong(reader, "SteuerkontoNichtfaellig1"),
                        VallaliaSQLValues.GetULong(reader, "VorsteuerEG1"),
                        VallaliaSQLValues.GetULong(reader, "UmsatzsteuerEG1"),
                        VallaliaSQLValues.GetDecimal(reader, "Reduzierungssatz1"));

                    // an bisher 7 hinterlegte Stichtage denken.
                    for (int j = 2; j < 8; j++)
                    {
                        string sIndex = j.ToString();
                        // Slots 2 to 7 are skipped when their Stichtag is not after
                        // DateTime.MinValue, so unused columns add no rates.
                        if (VallaliaSQLValues.GetDateTime(reader, "Stichtag" + sIndex) > DateTime.MinValue)
                        {
                            s.AddSatz(
                                VallaliaSQLValues.GetDateTime(reader, "Stichtag" + sIndex),
                                VallaliaSQLValues.GetDecimal(reader, "Prozentsatz" + sIndex),
                                VallaliaSQLValues.GetULong(reader, "Steuerkontofaellig" + sIndex),
                                VallaliaSQLValues.GetULong(reader, "SkontiKonto" + sIndex),
                                VallaliaSQLValues.GetULong(reader, "SteuerkontoNichtfaellig" + sIndex),
                                VallaliaSQLValues.GetULong(reader, "VorsteuerEG" + sIndex),
                                VallaliaSQLValues.GetULong(reader, "UmsatzsteuerEG" + sIndex),
                                VallaliaSQLValues.GetDecimal(reader, "Reduzierungssatz" + sIndex));
                        }
                    }
                }
            }
        }
        #endregion

        #region IEnumerable<Steuerschluessel> Member

        public IEnumerator<Steuerschluessel> GetEnumerator()
        {
            return this.dt.Values.GetEnumerator();
        }
        #endregion
        
        #region IEnumerable Member
        IEnumerator IEnumerable.GetEnumerator()
        {
            return this.dt.Values.GetEnumerator();
        }
        #endregion
    }

    /// <summary>
    /// Enthält den jeweils zum Stichtag gültigen Steuersatz.
    /// </summary>
    /// <remarks>Diese Instanz gibt es immer nur mit Hilfe eines übergeordneten Steuerschlüssels.
    /// Anstatt sich alle Instanzen zu merken, muss nur auf den Kontenplan und die Nummer 
    /// des eingesetzten Steuerschlüssels geachtet werden.</remarks>
    [Serializable, CLSCompliant(false)]
    public class SteuerschluesselSatz
    {
        #region private Felder
        /// <summary>
        /// Holds the values valid from Stichtag until the next later Stichtag of the same key.
        /// </summary>
        private DateTime m_Stichtag;
        private decimal m_Prozentsatz;
        private UInt64 m_SteuerkontoFaellig;
        private UInt64 m_SkontiKonto;
        private UInt64 m_SteuerkontoNichtfaellig;
        private UInt64 m_VorsteuerkontoEG;
        private decimal m_Reduzierungssatz;
        private UInt64 m_UmsatzsteuerkontoEG;
        #endregion

        #region Constructors
        internal SteuerschluesselSatz(DateTime Stichtag, decimal Prozentsatz, UInt64 SteuerkontoFaellig, UInt64 SkontiKonto, UInt64 SteuerkontoNichtfaellig, UInt64 VorsteuerkontoEG, UInt64 UmsatzsteuerkontoEG, decimal Reduzierungssatz)
        {
            this.m_Stichtag = Stichtag;
            this.m_Prozentsatz = Prozentsatz;
            this.m_SteuerkontoFaellig = SteuerkontoFaellig;
            this.m_SkontiKonto = SkontiKonto;
            this.m_SteuerkontoNichtfaellig = SteuerkontoNichtfaellig;
            this.m_VorsteuerkontoEG = VorsteuerkontoEG;
            this.m_UmsatzsteuerkontoEG = UmsatzsteuerkontoEG;
            this.m_Reduzierungssatz = Reduzierungssatz;
        }
        #endregion

        #region Properties
        /// <summary>
        /// Stichtag ab wann der Satz gilt
        /// </summary>
        public DateTime Stichtag
        {
            get { return this.m_Stichtag; }
        }
        /// <summary>
        /// Prozentsatz lt. diesem Stichtag
        /// </summary>
        public decimal Prozentsatz
        {
            get { return this.m_Prozentsatz; }
        }
        /// <summary>
        /// Steuerkonto fällig
        /// </summary>
        public UInt64 SteuerkontoFaellig
        {
            get { return this.m_SteuerkontoFaellig; }
        }
        public UInt64 SkontiKonto
        {
            get { return this.m_SkontiKonto; }
        }
        /// <summary>
        /// Steuerkonto nicht fällig
        /// </summary>
        public UInt64 SteuerkontoNichtfaellig
        {
            get { return this.m_SteuerkontoNichtfaellig; }
        }
        public UInt64 VorsteuerkontoEG
        {
            get { return this.m_VorsteuerkontoEG; }
        }
        /// <summary>
        /// Steuerkonto aus der EG
        /// </summary>
        public ulong UmsatzsteuerkontoEG
        {
            get { return this.m_UmsatzsteuerkontoEG; }
        }
        /// <summary>
        /// ist der Prozentualer Satz nach dem noch skontiert werden darf
        /// </summary>
        public decimal Reduzierungssatz
        {
            get { return this.m_Reduzierungssatz; }
        }
        #endregion
    }
}
