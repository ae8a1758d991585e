/*
 * Holds depreciation master data: AfaArt rows from the AFAArten table, AfaWG rows from the
 * AfaStammWG table, and the WGArt value type that classifies each AfaWG. AfaWGManager builds
 * SELECT text and runs it through VallaliaDataConnector, either on a connection it is given or on
 * one it opens itself. It copies each AfaStammWG row into a new AfaWG through FromReader, while
 * AfaArt rows are copied by column position. Overloads taking a drive path and client number open
 * a Rewe connection, delegate to the connection overload and dispose the connection after the
 * reader has been fully consumed. AfaWGCollection keeps loaded AfaWG objects in a list and filters
 * them in memory by number, account or WGArt.
 */
using System;
using System.Collections.Generic;
using System.Data.Common;
using Vallalia.Data;
using Vallalia.Messaging.Base;
using Vallalia.Messaging.Stamm;

namespace Vallalia.Stamm.Afa
{
    /// <summary>
    /// Entity-Klasse der AfaArt.
    /// </summary>
    [Serializable]
    public class AfaArt
    {
        private int nummer;
        public int Nummer
        {
            get { return nummer; }
            set { nummer = value; }
        }

        private string bezeichnung;
        public string Bezeichnung
        {
            get { return bezeichnung; }
            set { bezeichnung = value; }
        }

        private string kurzbezeichnung;
        public string Kurzbezeichnung
        {
            get { return kurzbezeichnung; }
            set { kurzbezeichnung = value; }
        }

        private string gruppe;
        public string Gruppe
        {
            get { return gruppe; }
            set { gruppe = value; }
        }

        private string unterteilung;
        public string Unterteilung
        {
            get { return unterteilung; }
            set { unterteilung = value; }
        }

        private string rechtsgrundlage;
        public string Rechtsgrundlage
        {
            get { return rechtsgrundlage; }
            set { rechtsgrundlage = value; }
        }
    }

    /// <summary>
    /// Entity-Klasse der Afa-Wirtschaftsgüterart.
    /// </summary>
    [Serializable]
    public class AfaWG
    {
        private long nummer;
        public long Nummer
        {
            get { return nummer; }
            set { nummer = value; }
        }

        private string bezeichnung;
        public string Bezeichnung
        {
            get { return bezeichnung; }
            set { bezeichnung = value; }
        }

        /// <summary>
        /// Stored as uint, which is why this property and the collection and manager methods that
        /// take a uint account or number carry CLSCompliant(false).
        /// </summary>
        private uint kontoNr;
        [System.CLSCompliant(false)]
        public uint KontoNr
        {
            get { return kontoNr; }
            set { kontoNr = value; }
        }

        /// <summary>
        /// A struct value, so a fresh AfaWG holds default(WGArt), with Nummer 0 and IsValid false,
        /// until FromReader assigns a real value.
        /// </summary>
        private WGArt wgArt;
        public WGArt WGArt
        {
            get { return wgArt; }
            set { wgArt = value; }
        }

        /// <summary>
        /// Filled from column ArtAfa as a raw number; no lookup against AfaArt.Nummer happens here.
        /// </summary>
        private int afaArt;
        public int AfaArt
        {
            get { return afaArt; }
            set { afaArt = value; }
        }

        private int detailAfA;
        public int DetailAfA
        {
            get { return detailAfA; }
            set { detailAfA = value; }
        }

        private int afaCode;
        public int AfaCode
        {
            get { return afaCode; }
            set { afaCode = value; }
        }

        private int monateAfa;
        public int MonateAfa
        {
            get { return monateAfa; }
            set { monateAfa = value; }
        }

        private bool steuerlichRelevant;
        public bool SteuerlichRelevant
        {
            get { return steuerlichRelevant; }
            set { steuerlichRelevant = value; }
        }

        private bool iab;
        public bool IAB
        {
            get { return iab; }
            set { iab = value; }
        }
    }

    /// <summary>
    /// Ein Auflisten-Objekt der Klasse  <see cref="AfaWG"/>.
    /// </summary>
    [Serializable]
    public class AfaWGCollection : IEnumerable<AfaWG>
    {
        #region Privat

        /// <summary>
        /// Keeps insertion order, which for GetAfaWGAll is ascending WGNummer; duplicate numbers or
        /// accounts are not rejected.
        /// </summary>
        private readonly List<AfaWG> arList;

        #endregion

        #region Konstruktoren

        public AfaWGCollection()
        {
            this.arList = new List<AfaWG>();
        }

        #endregion

        #region Eigenschaften

        public int Count
        {
            get { return this.arList.Count; }
        }

        public AfaWG this[int index]
        {
            get { return arList[index]; }
        }

        #endregion

        #region Funktionen

        public void Clear()
        {
            this.arList.Clear();
        }

        public void RemoveAt(int index)
        {
            this.arList.RemoveAt(index);
        }

        public void Add(AfaWG Data)
        {
            this.arList.Add(Data);
        }

        /// <summary>
        /// Appends an empty AfaWG and returns that same instance, so the caller fills it in place;
        /// it is always the last element right after the call.
        /// </summary>
        public AfaWG Add()
        {
            this.arList.Add(new AfaWG());
            return this.arList[this.arList.Count - 1];
        }

        /// <summary>
        /// List.AddRange throws ArgumentNullException for a null array; null elements inside the
        /// array are accepted as they are.
        /// </summary>
        public void AddRange(AfaWG[] Daten)
        {
            this.arList.AddRange(Daten);
        }

        /// <summary>
        /// Nummer is long and the uint argument widens to long, so stored negative numbers can
        /// never match; returns the first match or -1.
        /// </summary>
        [System.CLSCompliant(false)]
        public int GetIndex(uint Nummer)
        {
            return this.arList.FindIndex(delegate(AfaWG item) { return item.Nummer == Nummer; });
        }

        /// <summary>
        /// Returns only the first match; GetAfaWerte(uint) returns every entry for an account,
        /// since several rows can share one account.
        /// </summary>
        [System.CLSCompliant(false)]
        public int GetIndexByKonto(uint KontoNr)
        {
            return this.arList.FindIndex(delegate(AfaWG item) { return item.KontoNr == KontoNr; });
        }

        /// <summary>
        /// FindAll gives an empty list when nothing matches, so the result is an empty array, never
        /// null.
        /// </summary>
        [System.CLSCompliant(false)]
        public AfaWG[] GetAfaWerte(uint KontoNr)
        {
            return this.arList.FindAll(delegate(AfaWG item) { return item.KontoNr == KontoNr; }).ToArray();
        }

        /// <summary>
        /// Uses the WGArt equality rule, which compares Nummer only, so an 'Unbekannt' instance
        /// from GetWGArt matches stored values with the same number.
        /// </summary>
        public AfaWG[] GetAfaWerte(WGArt WGArt)
        {
            return this.arList.FindAll(delegate(AfaWG item) { return item.WGArt == WGArt; }).ToArray();
        }

        [System.CLSCompliant(false)]
        public AfaWG[] GetAfaWerte(WGArt WGArt, uint KontoNr)
        {
            return this.arList.FindAll(delegate(AfaWG item) { return item.WGArt == WGArt && item.KontoNr == KontoNr; }).ToArray();
        }

        #endregion

        #region Interfaces

        public IEnumerator<AfaWG> GetEnumerator()
        {
            return this.arList.GetEnumerator();
        }

        System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
        {
            return this.arList.GetEnumerator();
        }

        #endregion
    }

    /// <summary>
    /// Verwaltet die Zugriffe auf die AFA-Tabellen.
    /// </summary>
    [CLSCompliant(false)]
    public static class AfaWGManager
    {
        /// <summary>
        /// Shared column list for all three AfaStammWG queries; FromReader reads these columns by
        /// name, so every name it uses must stay in this list.
        /// </summary>
        private const string SQLAfaStammColumns = "AfaStammWG.WGNummer, AfaStammWG.WGArt, AfaStammWG.ArtAfa, AfaStammWG.Konto, AfaStammWG.WGBezeichnung, AfaStammWG.SteuerlichRelevant, AfaStammWG.IAB, AfaStammWG.DetailAfA, AfaStammWG.AfaCode, AfaStammWG.MonateAfa ";

        /// <summary>
        /// Übergibt die geladenen Werte auf die Klasse.
        /// </summary>
        private static void FromReader(DbDataReader reader, ref AfaWG afa)
        {
            // The caller must pass an already created instance, because ref is not used here to
            // replace it; a null would fail on the first assignment.
            afa.Nummer = VallaliaSQLValues.GetLong(reader, "WGNummer");
            afa.Bezeichnung = VallaliaSQLValues.GetString(reader, "WGBezeichnung");
            afa.KontoNr = VallaliaSQLValues.GetUInt(reader, "Konto");
            // The stored integer becomes a WGArt; numbers outside 0 to 9 give an 'Unbekannt'
            // instance instead of an error, e.g. 12 yields Nummer 12 with Bezeichnung 'Unbekannt'.
            afa.WGArt = WGArt.GetWGArt(VallaliaSQLValues.GetInt(reader, "WGArt"));
            afa.AfaArt = VallaliaSQLValues.GetInt(reader, "ArtAfa");
            afa.DetailAfA = VallaliaSQLValues.GetInt(reader, "DetailAfA");
            afa.SteuerlichRelevant = VallaliaSQLValues.GetBoolean(reader, "SteuerlichRelevant");
            afa.IAB = VallaliaSQLValues.GetBoolean(reader, "IAB");
            afa.AfaCode = VallaliaSQLValues.GetInt(reader, "AfaCode");
            afa.MonateAfa = VallaliaSQLValues.GetInt(reader, "MonateAfa");
        }

        /// <summary>
        /// Suche einen AfA-Wert aus der AfaStammWG-Tabelle.
        /// </summary>
        /// <param name="mandant">Angabe des Mandanten.</param>
        /// <param name="wgNummer">Angabe der Wirtschaftsgut-Nummer.</param>
        /// <returns>Liefert <c>null</c>, falls die Wirtschaftsgutnummer nicht gefunden wird.</returns>
        [System.Obsolete("Überladung mit vallalia Laufwerk verwenden.", true)]
        public static AfaWG GetAfaWG(uint mandant, uint wgNummer)
        {
            // Obsolete with the error flag set, so any call fails to compile; it only forwards,
            // using Winmenue.ZentralesLaufwerk as the drive.
            return GetAfaWG(Vallalia.Config.Winmenue.ZentralesLaufwerk, mandant, wgNummer);
        }

        /// <summary>
        /// Suche einen AfA-Wert aus der AfaStammWG-Tabelle.
        /// </summary>
        /// <param name="vallaliaLw">Zentrales vallalia-Programmlaufwerk.</param>
        /// <param name="mandant">Angabe des Mandanten.</param>
        /// <param name="wgNummer">Angabe der Wirtschaftsgut-Nummer
        /// (<see cref="AfaWG.Nummer"/>). Die Wirtschaftsgutnummer ist für
        /// das gesamte Wirtschaftsjahr sowie für Mehr-Mandanten-Systeme (ohne
        /// Prüfung des Mandanten) eindeutig.</param>
        /// <returns>Liefert <c>null</c>, falls die Wirtschaftsgutnummer nicht gefunden wird.</returns>
        public static AfaWG GetAfaWG(string vallaliaLw, uint mandant, uint wgNummer)
        {
            // The using block disposes the connection when the nested call returns, and by then
            // the AfaWG has already been copied out of the reader.
            using (VallaliaDbConnection con = new VallaliaDbConnection(vallaliaLw, VallaliaDbTypEnum.Rewe, mandant, true))
            {
                return GetAfaWG(con, wgNummer);
            }
        }

        /// <summary>
        /// Suche einen AfA-Wert aus der AfaStammWG-Tabelle.
        /// </summary>
        /// <param name="con">Datenbank-Verbindung.</param>
        /// <param name="wgNummer">Angabe der Wirtschaftsgut-Nummer
        /// (<see cref="AfaWG.Nummer"/>). Die Wirtschaftsgutnummer ist für
        /// das gesamte Wirtschaftsjahr sowie für Mehr-Mandanten-Systeme (ohne
        /// Prüfung des Mandanten) eindeutig.</param>
        /// <returns>Liefert <c>null</c>, falls die Wirtschaftsgutnummer nicht gefunden wird.</returns>
        public static AfaWG GetAfaWG(VallaliaDbConnection con, uint wgNummer)
        {
            AfaWG afa = null;
            string Sql = "SELECT " + SQLAfaStammColumns + " FROM AfaStammWG";
            // Unlike the list queries there is no WGNummer > 0 filter, so asking for 0 can return
            // a row numbered 0.
            Sql += " WHERE AfaStammWG.WGNummer = " + wgNummer.ToString();
            Sql += " ORDER BY AfaStammWG.WGNummer";

            using (DbDataReader reader = VallaliaDataConnector.ExecuteReader(con, Sql))
            {
                // Only the first row is read; later rows with the same number are ignored, and
                // with no row the method returns null.
                if (reader.Read())
                {
                    afa = new AfaWG();
                    FromReader(reader, ref afa);
                }
            }
            return afa;
        }

        /// <summary>
        /// Suche einen AfA-Wert aus der AfaStammWG-Tabelle.
        /// </summary>
        /// <param name="mandant">Angabe des Mandanten.</param>
        /// <param name="konto">Angabe des Anlagekonto.</param>
        /// <returns>Liefert ein leeres Array, falls keine Werte gefunden werden.</returns>
        [System.Obsolete("Überladung mit vallalia Laufwerk verwenden.", true)]
        public static AfaWG[] GetAfaWGByKonto(uint mandant, uint konto)
        {
            return GetAfaWGByKonto(Vallalia.Config.Winmenue.ZentralesLaufwerk, mandant, konto);
        }

        /// <summary>
        /// Suche einen AfA-Wert aus der AfaStammWG-Tabelle.
        /// </summary>
        /// <param name="vallaliaLw">Zentrales vallalia-Programmlaufwerk.</param>
        /// <param name="mandant">Angabe des Mandanten.</param>
        /// <param name="konto">Angabe des Anlagekonto.</param>
        /// <returns>Liefert ein leeres Array, falls keine Werte gefunden werden.</returns>
        public static AfaWG[] GetAfaWGByKonto(string vallaliaLw, uint mandant, uint konto)
        {
            using (VallaliaDbConnection con = new VallaliaDbConnection(vallaliaLw, VallaliaDbTypEnum.Rewe, mandant, true))
            {
                return GetAfaWGByKonto(con, konto);
            }
        }

        /// <summary>
        /// Suche einen AfA-Wert aus der AfaStammWG-Tabelle.
        /// </summary>
        /// <param name="NetCr">Datenbank-Verbindung.</param>
        /// <param name="konto">Angabe des Anlagekonto.</param>
        /// <returns>Liefert ein leeres Array, falls keine Werte gefunden werden.</returns>
        public static AfaWG[] GetAfaWGByKonto(VallaliaDbConnection NetCr, uint konto)
        {
            List<AfaWG> list = new List<AfaWG>();
            string Sql = "SELECT " + SQLAfaStammColumns + " FROM AfaStammWG";
            // Rows with WGNummer 0 or below are excluded here and in GetAfaWGAll.
            Sql += " WHERE AfaStammWG.WGNummer > 0";
            Sql += " AND AfaStammWG.Konto = " + konto.ToString();
            Sql += " ORDER BY AfaStammWG.WGNummer";

            // The NetCr connection is not disposed here, so the caller keeps ownership and can run
            // further queries on it.
            using (DbDataReader reader = VallaliaDataConnector.ExecuteReader(NetCr, Sql))
            {
                while (reader.Read())
                {
                    AfaWG afa = new AfaWG();
                    FromReader(reader, ref afa);
                    list.Add(afa);
                }
            }
            // Empty array when the account has no goods; elements come sorted by WGNummer because
            // of the ORDER BY.
            return list.ToArray();
        }

        /// <summary>
        /// Suche einen AfA-Wert aus der AfaStammWG-Tabelle.
        /// </summary>
        /// <param name="mandant">Angabe des Mandanten.</param>
        /// <returns>Die geladene Auflistung.</returns>
        [System.Obsolete("Überladung mit vallalia Laufwerk verwenden.", true)]
        public static AfaWGCollection GetAfaWGAll(uint mandant)
        {
            return GetAfaWGAll(Vallalia.Config.Winmenue.ZentralesLaufwerk, mandant);
        }

        /// <summary>
        /// Suche einen AfA-Wert aus der AfaStammWG-Tabelle.
        /// </summary>
        /// <param name="vallaliaLw">Zentrales vallalia-Programmlaufwerk.</param>
        /// <param name="mandant">Angabe des Mandanten.</param>
        /// <returns>Die geladene Auflistung.</returns>
        public static AfaWGCollection GetAfaWGAll(string vallaliaLw, uint mandant)
        {
            using (VallaliaDbConnection con = new VallaliaDbConnection(vallaliaLw, VallaliaDbTypEnum.Rewe, mandant, true))
            {
                return GetAfaWGAll(con);
            }
        }

        /// <summary>
        /// Suche einen AfA-Wert aus der AfaStammWG-Tabelle.
        /// </summary>
        /// <param name="NetCr">Datenbank-Verbindung.</param>
        /// <returns>Die geladene Auflistung.</returns>
        public static AfaWGCollection GetAfaWGAll(VallaliaDbConnection NetCr)
        {
            // Returns an AfaWGCollection rather than an array, so callers can look entries up in
            // memory with GetIndex, GetIndexByKonto and GetAfaWerte.
            AfaWGCollection col = new AfaWGCollection();

            string Sql = "SELECT " + SQLAfaStammColumns + " FROM AfaStammWG";
            Sql += " WHERE AfaStammWG.WGNummer > 0";
            Sql += " ORDER BY AfaStammWG.WGNummer";

            using (DbDataReader reader = VallaliaDataConnector.ExecuteReader(NetCr, Sql))
            {
                while (reader.Read())
                {
                    AfaWG afa = new AfaWG();
                    FromReader(reader, ref afa);
                    col.Add(afa);
                }
            }
            return col;
        }

        /// <summary>
        /// Lädt die Stammdaten der Tabelle <c>AFAArten</c>.
        /// </summary>
        /// <param name="vallaliaRew">Angabe der geöffneten Datenbank.</param>
        /// <returns>Die geladene Liste.</returns>
        public static List<AfaArt> LoadAfaArten(VallaliaDbConnection vallaliaRew)
        {
            List<AfaArt> retList = new List<AfaArt>();
            // No ORDER BY, so the list order is whatever the database returns; columns are read by
            // position below, so their order here must match indices 0 to 5.
            string query = "SELECT Nummer, Bezeichnung,"
                         + " Kurzbezeichnung, Gruppe, Unterteilung,"
                         + " Rechtsgrundlage FROM AFAArten";
            // The connection belongs to the caller and stays open; only the reader is disposed.
            using (DbDataReader reader = VallaliaDataConnector.ExecuteReader(vallaliaRew, query))
            {
                while (reader.Read())
                {
                    AfaArt afaArt = new AfaArt();
                    afaArt.Nummer             = VallaliaSQLValues.GetInt(reader, 0);
                    afaArt.Bezeichnung        = VallaliaSQLValues.GetString(reader, 1);
                    afaArt.Kurzbezeichnung    = VallaliaSQLValues.GetString(reader, 2);
                    afaArt.Gruppe             = VallaliaSQLValues.GetString(reader, 3);
                    afaArt.Unterteilung       = VallaliaSQLValues.GetString(reader, 4);
                    afaArt.Rechtsgrundlage    = VallaliaSQLValues.GetString(reader, 5);
                    retList.Add(afaArt);
                }
            }
            return retList;
        }
    }

    /// <summary>
    /// Enthält Daten zu den Wirtschaftsgutarten der AFA.
    /// </summary>
    [Serializable]
    [System.Diagnostics.DebuggerDisplay("{Bezeichnung}")]
    public struct WGArt: IEquatable<WGArt>, IComparable<WGArt>
    {
        #region Konstruktoren & Co

        /// <summary>
        /// Konstruktor.
        /// </summary>
        private WGArt(int nummer, string bezeichnung)
        {
            // Only this constructor sets IsValid to true; it is called from the static constructor
            // and from GetWGArt, so every instance from those comes back valid, while
            // default(WGArt) does not.
            this.nummer = nummer;
            this.bezeichnung = bezeichnung;
            // Cached because all fields are fixed after construction; int.GetHashCode returns the
            // value itself, so the hash equals Nummer, and default(WGArt) hashes to 0.
            this.hashCode = nummer.GetHashCode();
            this._IsValid = true;
        }
        #endregion

        #region Variblen & Eigenschaften

        /// <summary>
        /// Each field is assigned once in the static constructor; as static readonly struct fields,
        /// every read yields a copy.
        /// </summary>
        public static readonly WGArt Immateriell;
        public static readonly WGArt Grundstuecke;
        public static readonly WGArt Gebaeude;
        public static readonly WGArt Fahrzeuge;
        public static readonly WGArt Maschinen;
        public static readonly WGArt Ausstattung;
        public static readonly WGArt GWG;
        public static readonly WGArt Sonstiges;
        public static readonly WGArt GWGPool;
        public static readonly WGArt Investitionsabzugsbetrag;

        /// <summary>
        /// Filled by the static constructor; keyed by long although Nummer is int, so GetWGArt
        /// widens before the lookup. Unknown numbers are never added.
        /// </summary>
        private static readonly Dictionary<long, WGArt> wgArten;

        private readonly int nummer;
        public int Nummer
        {
            get { return this.nummer; }
        }
        
        private readonly string bezeichnung;
        public string Bezeichnung
        {
            get { return this.bezeichnung; }
        }

        /// <summary>
        /// Not readonly like the other fields, because the private IsValid setter has to be able to
        /// assign it.
        /// </summary>
        private bool _IsValid;

        /// <summary>
        /// Gibt die gültigkeit an.
        /// </summary>
        public bool IsValid
        {
            get { return this._IsValid; }
            private set { this._IsValid = value; }
        }

        private readonly int hashCode;
        #endregion

        #region Funktionen

        public override int GetHashCode() { return this.hashCode; }

        public override bool Equals(object obj)
        {
            // Null and boxed values of other types give false.
            return obj is WGArt && this.Equals((WGArt)obj);
        }
        public bool Equals(WGArt other)
        {
            // Only Nummer is compared, and Bezeichnung and IsValid are ignored, so default(WGArt)
            // with Nummer 0 equals Immateriell, and an 'Unbekannt' instance equals any other with
            // the same number.
            return other.Nummer == this.Nummer;
        }

        public int CompareTo(WGArt other)
        {
            // Orders by Nummer, so sorting runs from Immateriell (0) through
            // Investitionsabzugsbetrag (9), with unknown numbers placed by value.
            return this.Nummer.CompareTo(other.Nummer);
        }
        #endregion

        #region Interfaces

        /// <summary>
        /// Same Nummer-only rule as Equals, which keeps both operators consistent with GetHashCode,
        /// since that also depends only on Nummer.
        /// </summary>
        public static bool operator ==(WGArt a, WGArt b) { return a.Equals(b); }
        public static bool operator !=(WGArt a, WGArt b) { return !a.Equals(b); }
        #endregion

        #region Konstruktor zu Variabeln

        static WGArt()
        {
            // The dictionary must exist before the first Add. Each number 0 to 9 is added once; a
            // repeated number would make Dictionary.Add throw and fail type initialization.
            wgArten = new Dictionary<long, WGArt>();
            Immateriell = new WGArt(0, "Immateriell");
            wgArten.Add(Immateriell.Nummer, Immateriell);

            Grundstuecke = new WGArt(1, "Grundstücke");
            wgArten.Add(Grundstuecke.Nummer, Grundstuecke);

            Gebaeude = new WGArt(2, "Gebäude");
            wgArten.Add(Gebaeude.Nummer, Gebaeude);

            Fahrzeuge = new WGArt(3, "Fahrzeuge");
            wgArten.Add(Fahrzeuge.Nummer, Fahrzeuge);

            Maschinen = new WGArt(4, "Maschinen");
            wgArten.Add(Maschinen.Nummer, Maschinen);

            Ausstattung = new WGArt(5, "B&G-Ausstattung");
            wgArten.Add(Ausstattung.Nummer, Ausstattung);

            GWG = new WGArt(6, "GWG");
            wgArten.Add(GWG.Nummer, GWG);

            Sonstiges = new WGArt(7, "Sonstiges");
            wgArten.Add(Sonstiges.Nummer, Sonstiges);

            GWGPool = new WGArt(8, "GWG-Pool");
            wgArten.Add(GWGPool.Nummer, GWGPool);

            Investitionsabzugsbetrag = new WGArt(9, "Investitionsabzugsbetrag");
            wgArten.Add(Investitionsabzugsbetrag.Nummer, Investitionsabzugsbetrag);
        }
        #endregion

        #region Statische Funktionen

        /// <summary>
        /// Liefert den WGArt passent zur Nummer
        /// </summary>
        public static WGArt GetWGArt(int nummer)
        {
            WGArt wGArt;
            // Example: 3 returns the shared Fahrzeuge value. 12 is not in the table, so it yields
            // a new WGArt(12, 'Unbekannt') with IsValid true; that value is not cached, so each
            // such call builds a new one.
            if (!wgArten.TryGetValue((long)nummer, out wGArt))
            {
                wGArt = new WGArt(nummer, "Unbekannt");
            }
            return wGArt;
        }
        #endregion
    }
}
