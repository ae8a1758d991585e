/*
 * Loads asset positions and their ids for a client. The instance LoadPositionen fetches positions
 * for given ids through managers from its pool. It skips deleted positions and fills each one with
 * its asset accounts and income-tax areas, including their asset lists. The static id lookups
 * check their arguments, open and dispose a connection when given a drive path, and query the
 * WgPosition table. They filter by client number or client id, optionally narrowed to income-tax
 * positions, to one position guid, or to positions containing a given account number. Client
 * number or id 0 is always rejected, and single-id lookups return 0 when nothing matches.
 */
using System;
using System.Collections.Generic;
using System.Data.Common;
using Vallalia.Data;
using Vallalia.Kanzlei;
using Vallalia.Rechnungswesen;

namespace Vallalia.Anlag.Lib {
    public sealed class AfaWirtschaftsgutPositionManager : WgPositionManager {

        /// <summary>
        /// Every static lookup below rejects this value as client number or client id with an
        /// ArgumentException.
        /// </summary>
        private const long MANDANTENNr = 0;

        public static System.Guid AnlageNGuid = new Guid("256B485C-7474-400c-9A97-CD18ACE85AF9");

        public static System.Guid AnlageVVGuid = new Guid("27A28773-70B7-4d6c-B051-C336A8F9B184");

        public static System.Guid Steuerpflichtiger = new Guid("0F8E2DB3-24FF-48e3-B7F0-C1A6F5EB97CC");

        public static System.Guid Ehepartner = new Guid("99A37290-51BB-4d91-AAF6-86B688F7F17F");

        public AfaWirtschaftsgutPositionManager(string laufwerk)
            : base(laufwerk) {
        }

        [Obsolete("Überladung mit laufwerk oder ManagerPool verewenden")]
        public AfaWirtschaftsgutPositionManager(string laufwerk, VallaliaDbConnection con)
            : base(laufwerk,con) { }

        public AfaWirtschaftsgutPositionManager(ManagerPool pool) : base(pool) {
        }

        /// <summary>
        /// A null or empty drive throws ArgumentNullException. Otherwise it creates a manager for
        /// the drive and disposes it after loading.
        /// </summary>
        public static List<WgPosition> LoadPositionen(string laufwerk) {
            if (string.IsNullOrEmpty(laufwerk)) {
                throw new ArgumentNullException("laufwerk");
            }
            using (AfaWirtschaftsgutPositionManager manager = new AfaWirtschaftsgutPositionManager(laufwerk)) {
                return manager.LoadPositionen();
            }
        }

        /// <summary>
        /// Passes an empty id array, so this overload always returns an empty list without querying
        /// anything.
        /// </summary>
        public List<WgPosition> LoadPositionen() {
            return this.LoadPositionen(new long[0]);
        }

        /// <summary>
        /// The ids are copied first so the count check works on any sequence. A null sequence
        /// throws, and an empty one yields an empty list.
        /// </summary>
        public List<WgPosition> LoadPositionen(IEnumerable<long> posIds) {
            if (posIds == null) {
                throw new ArgumentNullException("posIds");
            }
            List<WgPosition> list = new List<WgPosition>();
            List<long> ids = new List<long>(posIds);
            if (ids.Count > 0) {

                // All three managers come from this instance's pool, so the loads below share it.
                WgPositionManager pm = base.Pool.GetManager<WgPositionManager>();
                WgKontoManager wgkm = base.Pool.GetManager<WgKontoManager>();
                WgEstBereichManager wgem = base.Pool.GetManager<WgEstBereichManager>();
                IEnumerable<WgPosition> posen = pm.LoadList(posIds).Values;
                foreach (WgPosition pos in posen) {
                    // Deleted positions are left out of the result, and their details are never
                    // loaded.
                    if (pos.Geloescht == false) {
                        // Loads the position's asset accounts first, then each account's asset
                        // list. The returned positions therefore carry their accounts with
                        // content.
                        pm.LoadWgKonten(pos, true);
                        if (pos.WgKonten.Count > 0) {
                            foreach (StichtagZuordnung<WgKonto> szkonto in pos.WgKonten) {
                                wgkm.LoadWgListe(szkonto.Eigenschaft, true);
                            }
                        }
                        // ab 20070103 - EstBereiche laden
                        pm.LoadWgEstBereiche(pos, true);
                        // The income-tax areas of the position get the same two-step load: first
                        // the areas, then each area's list.
                        if (pos.WgEstBereiche.Count > 0) {
                            foreach (StichtagZuordnung<WgEstBereich> szEstBereich in pos.WgEstBereiche) {
                                wgem.LoadWgEstListe(szEstBereich.Eigenschaft, true);
                            }
                        }
                        list.Add(pos);
                    }
                }
            }
            return list;
        }



        /// <summary>
        /// Wraps a loaded position so it is available as Basisposition.
        /// </summary>
        private AfaWirtschaftsgutPosition FromPosDb(WgPosition pos) {
            return new AfaWirtschaftsgutPosition(pos);
        }

        /// <summary>
        /// Läd alle Ids aller WgPositionen des Mandanten
        /// </summary>
        /// <param name="laufwerk">das Laufwerkk der Datenbank</param>
        /// <param name="mandNr">Nummer des Mandanten</param>
        /// <returns></returns>
        public static List<long> LoadMandantenPositionenIds(string laufwerk, long mandNr) {
            // Checks drive and client number before opening a connection. It then delegates to the
            // connection overload and disposes the connection afterwards.
            if (string.IsNullOrEmpty(laufwerk)) {
                throw new ArgumentNullException("laufwerk");
            }
            if (mandNr == MANDANTENNr) {
                throw new ArgumentException("Ein Mandant mit der Nummer 0 kann nicht geladen werden");
            }
            List<long> ids = new List<long>();
            using (VallaliaDbConnection con = MainManager.GetConnection(laufwerk)) {
                return LoadMandantenPositionenIds(con, mandNr);
            }
        }

        /// <summary>
        /// Läd alle Ids aller WgPositionen des Mandanten
        /// </summary>
        /// <param name="con">die Verbindung zur Datenbank</param>
        /// <param name="mandNr">Nummer des Mandanten</param>
        /// <returns></returns>
        public static List<long> LoadMandantenPositionenIds(VallaliaDbConnection con, long mandNr) {
            if (con == null) {
                throw new ArgumentNullException("con");
            }
            if (mandNr == MANDANTENNr) {
                throw new ArgumentException("Ein Mandant mit der Nummer 0 kann nicht geladen werden");
            }
            List<long> ids = new List<long>();
            // Reads ids of the client's positions not flagged as deleted, in reader order. A
            // client without positions yields an empty list.
            using (DbDataReader reader = VallaliaDataConnector.ExecuteReader(con, "SELECT id FROM WgPosition WHERE geloescht=FALSE AND MandantenNummer=@MandantenNummer", mandNr)) {
                while (reader.Read()) {
                    ids.Add(VallaliaSQLValues.GetLong(reader, 0));
                }
                return ids;
            }

        }


        /// <summary>
        /// Läd alle Ids aller WgPositionen des Mandanten
        /// </summary>
        /// <param name="con">die Verbindung zur Datenbank</param>
        /// <param name="mandID">Id des Mandanten</param>
        /// <returns></returns>
        public static List<long> LoadMandantenPositionenIdsPerMandId(VallaliaDbConnection con, long mandID) {
            // Same query as the client-number variant, but filtered on the MandantId column. The
            // zero check applies to that id.
            if (con == null) {
                throw new ArgumentNullException("con");
            }
            if (mandID == MANDANTENNr) {
                throw new ArgumentException("Ein Mandant mit der Nummer 0 kann nicht geladen werden");
            }
            List<long> ids = new List<long>();
            using (DbDataReader reader = VallaliaDataConnector.ExecuteReader(con, "SELECT id FROM WgPosition WHERE geloescht=FALSE AND MandantId=@MandantenId", mandID)) {
                while (reader.Read()) {
                    ids.Add(VallaliaSQLValues.GetLong(reader, 0));
                }
                return ids;
            }

        }


        /// <summary>
        /// Läd die Id der WgPosition des Mandanten mit der angegebenen Guid
        /// </summary>
        /// <param name="con">die Verbindung zur Datenbank</param>
        /// <param name="mandNr">Nummer des Mandanten</param>
        /// <param name="guid">Guid der gesuchten WgPosition</param>
        /// <returns></returns>
        public static long LoadMandantenPositionenIdPerGuid(VallaliaDbConnection con, long mandNr, System.Guid guid) {
            if (con == null) {
                throw new ArgumentNullException("con");
            }
            if (mandNr == MANDANTENNr) {
                throw new ArgumentException("Ein Mandant mit der Nummer 0 kann nicht geladen werden");
            }
            // An empty guid is rejected before any query runs.
            if (guid == System.Guid.Empty) {
                throw new ArgumentException("guid");
            }
            long id = 0;

            // The guid is passed in its default string form, hyphenated hex digits.
            object o = VallaliaDataConnector.ExecuteScalar(con, "SELECT id FROM WgPosition WHERE geloescht=FALSE AND MandantenNummer=@MandantenNummer and PosGuid=@PosGuid", mandNr, guid.ToString());
            // With no row the id stays 0. A value that does not parse also ends as 0, since
            // TryParse sets its out value to 0 on failure.
            if (o != null) {
                long.TryParse(o.ToString(), out id);
            }
            return id;


        }

        /// <summary>
        /// Same guid lookup as above, but matching the client by MandantId instead of client
        /// number.
        /// </summary>
        public static long LoadMandantenPositionenIdPerGuidPerMandantId(VallaliaDbConnection con, long mandId, System.Guid guid) {
            if (con == null) {
                throw new ArgumentNullException("con");
            }
            if (mandId == MANDANTENNr) {
                throw new ArgumentException("Ein Mandant mit der Nummer 0 kann nicht geladen werden");
            }
            if (guid == System.Guid.Empty) {
                throw new ArgumentException("guid");
            }
            long id = 0;

            object o = VallaliaDataConnector.ExecuteScalar(con, "SELECT id FROM WgPosition WHERE geloescht=FALSE AND MandantId=@MandantId and PosGuid=@PosGuid", mandId, guid.ToString());
            if (o != null) {
                long.TryParse(o.ToString(), out id);
            }
            return id;


        }


        /// <summary>
        /// Läd alle Ids aller WgPositionen des Mandanten
        /// </summary>
        /// <param name="laufwerk">das Laufwerkk der Datenbank</param>
        /// <param name="mandNr">Nummer des Mandanten</param>
        /// <returns></returns>
        public static List<long> LoadMandantenPositionenIdsEStG(string laufwerk, long mandNr) {
            // Drive overload of the income-tax lookup. All validation happens here before the
            // connection is opened, and the connection is disposed after the query.
            if (string.IsNullOrEmpty(laufwerk)) {
                throw new ArgumentNullException("laufwerk");
            }
            if (mandNr == MANDANTENNr) {
                throw new ArgumentException("Ein Mandant mit der Nummer 0 kann nicht geladen werden");
            }
            List<long> ids = new List<long>();
            using (VallaliaDbConnection con = MainManager.GetConnection(laufwerk)) {
                return LoadMandantenPositionenIdsEStG(con, mandNr);
            }
        }

        /// <summary>
        /// Client-id variant of the drive overload. It checks the same arguments and delegates to
        /// the connection overload filtering on MandantId.
        /// </summary>
        public static List<long> LoadMandantenPositionenIdsEStGPerMandantID(string laufwerk, long mandID) {
            if (string.IsNullOrEmpty(laufwerk)) {
                throw new ArgumentNullException("laufwerk");
            }
            if (mandID == MANDANTENNr) {
                throw new ArgumentException("Ein Mandant mit der Nummer 0 kann nicht geladen werden");
            }
            List<long> ids = new List<long>();
            using (VallaliaDbConnection con = MainManager.GetConnection(laufwerk)) {
                return LoadMandantenPositionenIdsEStGPerMandantId(con, mandID);
            }
        }

        /// <summary>
        /// Läd alle Ids aller WgPositionen des Mandanten
        /// </summary>
        /// <param name="con">die Verbindung zur Datenbank</param>
        /// <param name="mandNr">Nummer des Mandanten</param>
        /// <returns></returns>
        public static List<long> LoadMandantenPositionenIdsEStG(VallaliaDbConnection con, long mandNr) {
            if (con == null) {
                throw new ArgumentNullException("con");
            }
            if (mandNr == MANDANTENNr) {
                throw new ArgumentException("Ein Mandant mit der Nummer 0 kann nicht geladen werden");
            }
            List<long> ids = new List<long>();
            // Adds the iseinkommensteuer condition, so only non-deleted income-tax positions of
            // the client are returned.
            using (DbDataReader reader = VallaliaDataConnector.ExecuteReader(con, "SELECT id FROM WgPosition WHERE geloescht=FALSE AND MandantenNummer=@MandantenNummer And iseinkommensteuer=True", mandNr)) {
                while (reader.Read()) {
                    ids.Add(VallaliaSQLValues.GetLong(reader, 0));
                }
                return ids;
            }
        }

        public static List<long> LoadMandantenPositionenIdsEStGPerMandantId(VallaliaDbConnection con, long mandId) {
            if (con == null) {
                throw new ArgumentNullException("con");
            }
            if (mandId == MANDANTENNr) {
                throw new ArgumentException("Ein Mandant mit der Nummer 0 kann nicht geladen werden");
            }
            List<long> ids = new List<long>();
            // Income-tax filter as above, but selecting the client through MandantId.
            using (DbDataReader reader = VallaliaDataConnector.ExecuteReader(con, "SELECT id FROM WgPosition WHERE geloescht=FALSE AND MandantId=@MandantId And iseinkommensteuer=True", mandId)) {
                while (reader.Read()) {
                    ids.Add(VallaliaSQLValues.GetLong(reader, 0));
                }
                return ids;
            }
        }

        /// <summary>
        /// Läd die Id der WgPosition des Kontos beim Mandanten
        /// </summary>
        /// <param name="laufwerk">das Laufwerkk der Datenbank</param>
        /// <param name="kontoNummer">Nummer des Kontos</param>
        /// <param name="mandNr">Nummer des Mandanten</param>
        /// <returns></returns>
        public static long LoadKontoPositionenId(string laufwerk, long kontoNummer, long mandNr) {
            // Rejects an empty drive, account number 0 and client number 0 before any connection
            // is opened.
            if (String.IsNullOrEmpty(laufwerk)) {
                throw new ArgumentNullException("laufwerk");
            }
            if (kontoNummer == 0L) {
                throw new ArgumentException("Ein Konto mit der Nummer 0 kann nicht geladen werden");
            }
            if (mandNr == MANDANTENNr) {
                throw new ArgumentException("Ein Mandant mit der Nummer 0 kann nicht geladen werden");
            }
            // The manager created here is not used for the query. The connection opened below is
            // disposed after the query.
            using (var m = new AfaWirtschaftsgutPositionManager(laufwerk))
            using (VallaliaDbConnection con = MainManager.GetConnection(laufwerk)) {
                return LoadKontoPositionenId(con, kontoNummer, mandNr);
            }
        }

        /// <summary>
        /// Läd die Id der WgPosition des Kontos beim Mandanten
        /// </summary>
        /// <param name="con">die Verbindung zur Datenbank</param>
        /// <param name="kontoNummer">Nummer des Kontos</param>
        /// <param name="mandNr">Nummer des Mandanten</param>
        /// <returns></returns>
        public static long LoadKontoPositionenId(VallaliaDbConnection con, long kontoNummer, long mandNr) {
            if (con == null) {
                throw new ArgumentNullException("con");
            }
            if (kontoNummer == 0L) {
                throw new ArgumentException("Ein Konto mit der Nummer 0 kann nicht geladen werden");
            }
            if (mandNr == MANDANTENNr) {
                throw new ArgumentException("Ein Mandant mit der Nummer 0 kann nicht geladen werden");
            }
            long id = 0;
            // Finds a non-deleted position of the client that contains an asset account with this
            // account number, going through the link table wgpositionwgkonten.
            object o = VallaliaDataConnector.ExecuteScalar(con, "SELECT id FROM WgPosition WHERE geloescht=FALSE AND MandantenNummer=@MandNr and id in (Select wgpositionid from wgpositionwgkonten where wgkontenid in (Select id from wgkonto where kontonummer = @KontoNr))", mandNr, kontoNummer);
            // When no position contains the account, the id stays 0. A non-numeric result also
            // yields 0 through TryParse.
            if (o != null) {
                long.TryParse(o.ToString(), out id);
            }
            return id;

        }



    }
}
