/*
 * Loads and updates tax assessment records (Bescheide) in the Postbuch database, together with
 * their advance payments, change history, correspondence and objections, plus the per-client
 * return status kept in Berechnungen. An instance holds one Postbuch connection, either supplied
 * or opened on first use, and four lookup commands that are prepared lazily and have their
 * parameters rewritten on every call; Dispose releases the commands, and the connection only if
 * this instance opened it. The static LoadBescheide overloads all lead into one core method. That
 * method builds a SQL WHERE clause from the filters, maps each row of stdQuery through
 * LoadFromReader by column position, and can then attach Vorauszahlungen with a second query
 * ordered by assessment ID. LoadEreignisse chains these loaders into per-client event collections,
 * and the remaining methods each write a single change.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Data.Common;
using System.Linq;
using System.Runtime.InteropServices;
using Vallalia.Common;
using Vallalia.COM.Interop;
using Vallalia.Data;
using Vallalia.Kanzlei.Postbuch;
using Vallalia.Stamm;
using Vallalia.Stamm.Kanzlei;
using Vallalia.Stamm.Sachbearbeiter;
using Postbuecher = Vallalia.Kanzlei.Postbuch.Postbuecher;

namespace Vallalia.Kanzlei.Bescheide {
    /// <summary>
    /// Exposed to COM only through IComBescheidManager, because ClassInterfaceType.None generates
    /// no class interface, and StandardOleMarshalObject makes COM calls use standard OLE
    /// marshaling. Instance state is one connection and four cached commands, so an instance should
    /// be disposed after its lookups to release them.
    /// </summary>
    [ClassInterface (ClassInterfaceType.None)]
    [ComDefaultInterface (typeof (IComBescheidManager))]
    [Guid ("39DD3BBF-10C0-427D-B606-D8B103D05E05")]
    [ProgId ("VallaliaKanzlei.BescheidManager")]
    [ComVisible (true)]
    public class BescheidManager : StandardOleMarshalObject, IComBescheidManager, IDisposable {
        /// <summary>
        /// Connection used by the four Find commands. It is set from the constructor or, if that
        /// passed null, created by the PbConn getter on first use.
        /// </summary>
        VallaliaDbConnection pbConn;
        /// <summary>
        /// True only when PbConn opened pbConn itself. Dispose closes the connection only in that
        /// case, so a connection handed to the constructor stays open and remains the caller's to
        /// dispose.
        /// </summary>
        bool ownPbConnection;
        /// <summary>
        /// Each command field is filled on first access of its property and reused afterwards, with
        /// its parameter values overwritten on every Find call. Dispose(true) disposes them and
        /// sets them back to null.
        /// </summary>
        DbCommand findBescheidArtenCommand;
        DbCommand findZerlegungCommand;
        DbCommand findMessbescheidCommand;
        DbCommand findVorherigeCommand;

        /// <summary>
        /// Every reader of this query addresses columns by ordinal. Column 1 (Typ) picks the
        /// definition before LoadFromReader maps the rest, so inserting or reordering a column
        /// means updating every index there; NachtrVZ.Jahr sits at 38, between FristIntern and
        /// Ablauf. The LEFT JOINs keep assessments that have no NachzErst or NachtrVZ row, and the
        /// columns from those tables then come back null.
        /// </summary>
        const string stdQuery = "SELECT Bescheide.Art, Bescheide.Typ, Bescheide.ID, Bescheide.Adresscode, Bescheide.Bescheiddatum, Bescheide.BereichNr, Bescheide.VZR, Bescheide.Betriebsstaette, Bescheide.GemeindeNr, Bescheide.Flurnummer, Bescheide.Lastschrift, Bescheide.MdNr, Bescheide.Erledigung, Bescheide.Kassenzeichen, Bescheide.StorniertAm, Bescheide.StorniertVon, Bescheide.SB, NachzErst.Faellig, NachzErst.Steuer, NachzErst.KiSt, NachzErst.Soli, NachzErst.Zinsen, NachzErst.VerspZuschl, NachzErst.Sparzulage, NachzErst.EigHZulage, NachzErst.InvZulage, NachtrVZ.Faellig, NachtrVZ.Steuer, NachtrVZ.KiSt, NachtrVZ.Soli, Bescheide.Auftrag, Bescheide.FinaNr, Bescheide.SteuerNr, Bescheide.Steuerart, Bescheide.LaufzettelVorgId, Bescheide.ErfVon, Bescheide.ErfDatum, Bescheide.FristIntern, NachtrVZ.Jahr, Bescheide.Ablauf, Bescheide.RechtsbehelfAm, Bescheide.Behelfsart, Bescheide.PbID, Bescheide.PbNr, Bescheide.BLZ, Bescheide.BIC, Bescheide.Bankname, Bescheide.Konto, Bescheide.IBAN, Bescheide.FristBeginn, Bescheide.Vorbehalt, Bescheide.Vorbehalt2, Bescheide.Eingangsdatum, Bescheide.Versandart, Bescheide.Pruefung, Bescheide.VonWem\r\nFROM (Bescheide LEFT JOIN NachzErst ON Bescheide.ID = NachzErst.BescheidID) LEFT JOIN NachtrVZ ON Bescheide.ID = NachtrVZ.BescheidID";
        /// <summary>
        /// BescheidID is column 0 because the private LoadVorauszahlungen groups rows by it. Every
        /// caller appends a WHERE or join followed by ORDER BY Vorauszahlungen.BescheidID, and that
        /// ordering is what makes the grouping correct.
        /// </summary>
        const string vzQuery = "SELECT Vorauszahlungen.BescheidID, Vorauszahlungen.Jahr, Vorauszahlungen.Quartal, Vorauszahlungen.Faellig, Vorauszahlungen.Steuer, Vorauszahlungen.KiSt, Vorauszahlungen.Soli, Vorauszahlungen.Stundung FROM Vorauszahlungen";

        /// <summary>
        /// Parameterless constructor for COM activation, hidden from editor completion. It leaves
        /// Laufwerk null and sets no connection; the COM entry LoadBescheide takes its own laufwerk
        /// and does not use either.
        /// </summary>
        [EditorBrowsable (EditorBrowsableState.Never)]
        public BescheidManager () { }

        /// <summary>
        /// The laufwerk is checked and kept for opening a connection later. A non-null pbConn is
        /// used as it is and is not owned, so Dispose leaves it open.
        /// </summary>
        public BescheidManager (string laufwerk, VallaliaDbConnection pbConn = null) {
            ArgChecker.CheckLaufwerk (laufwerk);
            this.Laufwerk = laufwerk;
            this.pbConn = pbConn;
        }

        public string Laufwerk {get;}

        /// <summary>
        /// Returns the Art values of other, non-cancelled assessments with the same Adresscode, VZR
        /// and type, made distinct by the SQL. Because this is an iterator, nothing runs, not even
        /// the null check on bescheidTyp, until the result is enumerated; the parameters of the
        /// shared command are written at that moment. A null Art comes back as 0.
        /// </summary>
        public IEnumerable<BescheidArten> FindBescheidArten (string adresscode, MonatJahr vzr, BescheidDefinition bescheidTyp, int ignoreBescheidId, int betriebsStaette = 0, string flurNummer = null) {
            var command = FindBescheidArtenCommand;
            var p = command.Parameters;
            p[0].Value = adresscode;
            // VZR is bound as a Single. The column holds a year-and-month number, as the range
            // filters in the core loader compare it with values like 2023 and 2023.12.
            p[1].Value = vzr.ToFloat;
            p[2].Value = bescheidTyp?.Id ?? throw new ArgumentNullException ("bescheidTyp");
            // p[4] is skipped because it holds the NullDate.Value set when the command was built,
            // which together with IS NULL defines not cancelled.
            p[3].Value = ignoreBescheidId;

            // Each "(? OR column = ?)" pair in the SQL acts as a switch: true makes the condition
            // hold for every row, and false enforces the comparison. Types with a Gemeinde compare
            // Betriebsstaette; other types send true and a dummy 0.
            if (bescheidTyp.HasGemeinde) {
                p[5].Value = false;
                p[6].Value = betriebsStaette;
            } else {
                p[5].Value = true;
                p[6].Value = 0;
            }

            // Same switch for Flurnummer. The dummy value "" keeps the parameter non-null while
            // the filter is off.
            if (bescheidTyp.HasFlurnummer) {
                p[7].Value = false;
                p[8].Value = flurNummer;
            } else {
                p[7].Value = true;
                p[8].Value = "";
            }

            // SequentialAccess works here because only column 0 is read, and it is read in order.
            using (var reader = command.ExecuteReader (CommandBehavior.SingleResult | CommandBehavior.SequentialAccess)) {
                while (reader.Read ()) {
                    yield return (BescheidArten) (reader.IsDBNull (0) ? 0 : reader.GetInt32 (0));
                }
            }
        }

        /// <summary>
        /// Returns the ID of the newest (by Bescheiddatum) non-cancelled assessment of Typ 6 for
        /// the Adresscode and VZR, and also considers Typ 75 when includeWrongTyp is true.
        /// ExecuteScalar yields the first column of the first row, so with two matches the
        /// later-dated one wins; no match gives 0.
        /// </summary>
        public int FindZerlegungsbescheid (string adresscode, MonatJahr vzr, bool includeWrongTyp = false) {
            var command = FindZerlegungCommand;
            var p = command.Parameters;
            p[0].Value = adresscode;
            p[1].Value = vzr.ToFloat;
            p[2].Value = includeWrongTyp;

            var ret = command.ExecuteScalar ();
            // Any result that is not a boxed Int32, including null when no row matched and DBNull,
            // is reported as 0.
            return ret is int ? (int) ret : 0;
        }

        /// <summary>
        /// Same lookup as FindZerlegungsbescheid, but for Typ 4, or Typ 71 when includeWrongTyp is
        /// true. A result of 0 means none was found.
        /// </summary>
        public int FindMessbescheid (string adresscode, MonatJahr vzr, bool includeWrongTyp = false) {
            var command = FindMessbescheidCommand;
            var p = command.Parameters;
            p[0].Value = adresscode;
            p[1].Value = vzr.ToFloat;
            p[2].Value = includeWrongTyp;

            var ret = command.ExecuteScalar ();
            return ret is int ? (int) ret : 0;
        }

        /// <summary>
        /// Yields ID and Erledigung of earlier assessments for the same type, client number and
        /// VZR. They must be dated before the calendar day of currentBescheiddatum, not cancelled,
        /// not Gesperrt, and not currentBescheidId itself. The location filter depends on the type
        /// and is chosen by the branches below. As an iterator it does no work, including the null
        /// check, until enumerated.
        /// </summary>
        public IEnumerable<(int BescheidId, BescheidErledigungsArten Erledigung)> FindVorherigeBescheide (BescheidDefinition bescheidTyp, int mdNummer, MonatJahr vzr, DateTime currentBescheiddatum, int betriebsStaette = 0, string flurnummer = null, int currentBescheidId = 0) {
            // Evaluated with null propagation, so a null type yields false here; the
            // ArgumentNullException is raised when p[0] is assigned.
            bool hasFlur = (bescheidTyp?.HasFlurnummer) == true;
            bool hasBsNr = (bescheidTyp?.HasGemeinde) == true;

            var command = FindVorherigeCommand;
            var p = command.Parameters;
            p[0].Value = bescheidTyp?.Id ?? throw new ArgumentNullException ("bescheidTyp");
            // The client number is bound as Double to match the parameter type declared in
            // FindVorherigeCommand.
            p[1].Value = (double) mdNummer;
            // Only the date part is used, so the test becomes Bescheiddatum before midnight of
            // that day. An assessment stored with the same day at midnight does not count as
            // earlier.
            p[2].Value = currentBescheiddatum.Date;
            // p[3] is left alone; it keeps the NullDate.Value set at creation for the cancellation
            // test.
            p[4].Value = vzr.ToFloat;

            // Gemeinde types: Betriebsstaette must match, and both Flurnummer conditions are
            // switched off (p[7] and p[9] true).
            if (hasBsNr) {
                p[5].Value = false;
                p[6].Value = betriebsStaette;
                p[7].Value = true;
                p[8].Value = string.Empty;
                p[9].Value = true;
            } else if (hasFlur) {
                p[5].Value = true;
                p[6].Value = 0;
                if (string.IsNullOrEmpty (flurnummer)) {
                    p[7].Value = true;
                    p[8].Value = string.Empty;
                    p[9].Value = false;
                } else {
                    p[7].Value = false;
                    p[8].Value = flurnummer;
                    p[9].Value = true;
                }
            } else {
                p[5].Value = true;
                p[6].Value = 0;
                p[7].Value = true;
                p[8].Value = string.Empty;
                p[9].Value = true;
            }

            // The row with this ID is excluded. With the default 0, only a row whose ID is 0 would
            // be excluded.
            p[10].Value = currentBescheidId;

            // A null ID or Erledigung is yielded as 0.
            using (var reader = command.ExecuteReader (CommandBehavior.SingleResult | CommandBehavior.SequentialAccess)) {
                while (reader.Read ()) {
                    yield return (
                        reader.IsDBNull (0) ? 0 : reader.GetInt32 (0),
                        (BescheidErledigungsArten) (reader.IsDBNull (1) ? 0 : reader.GetInt32 (1))
                    );
                }
            }

        }

        #region findCommands
        /// <summary>
        /// Builds the FindBescheidArten command once. The placeholders are positional, so
        /// parameters are added in the order the "?" marks appear, and FindBescheidArten sets them
        /// by that index: 0 Adresscode, 1 VZR, 2 Typ, 3 excluded ID, 4 fixed null date, 5 and 6 the
        /// Betriebsstaette switch and value, 7 and 8 the Flurnummer switch and value.
        /// </summary>
        DbCommand FindBescheidArtenCommand {
            get {
                if (findBescheidArtenCommand != null)
                    return findBescheidArtenCommand;

                var c = PbConn.CreateCommand ("SELECT DISTINCT Art FROM Bescheide WHERE Adresscode = ? AND VZR = ? AND Typ = ? AND ID <> ? AND (StorniertAm IS NULL OR StorniertAm = ?) AND (? OR Betriebsstaette = ?) AND (? OR Flurnummer = ?)", CommandType.Text);
                c.AddParameter (DbType.String, (string) null, ParameterDirection.Input).Size = 15;
                c.AddParameter (DbType.Single, (string) null, ParameterDirection.Input);
                c.AddParameter (DbType.Int32, (string) null, ParameterDirection.Input);
                c.AddParameter (DbType.Int32, (string) null, ParameterDirection.Input);
                // Fixed for the command's lifetime: a cancellation date equal to NullDate.Value
                // counts as not cancelled, just like a null one.
                c.AddParameter (DbType.DateTime, (string) null, ParameterDirection.Input).Value = NullDate.Value;
                c.AddParameter (DbType.Boolean, (string) null, ParameterDirection.Input);
                c.AddParameter (DbType.Int32, (string) null, ParameterDirection.Input);
                c.AddParameter (DbType.Boolean, (string) null, ParameterDirection.Input);
                c.AddParameter (DbType.String, (string) null, ParameterDirection.Input).Size = 50;

                c.Prepare ();
                return findBescheidArtenCommand = c;
            }
        }

        DbCommand FindZerlegungCommand {
            get {
                if (findZerlegungCommand != null)
                    return findZerlegungCommand;

                // Typ 6 always matches, and Typ 75 only when the third parameter is true. ORDER BY
                // Bescheiddatum DESC puts the newest first, so ExecuteScalar returns it.
                var c = PbConn.CreateCommand ("SELECT ID FROM Bescheide WHERE Adresscode = ? AND VZR = ? AND (Typ = 6 OR (? AND Typ = 75)) AND (StorniertAm IS NULL OR StorniertAm = ?) ORDER BY Bescheiddatum DESC", CommandType.Text);
                c.AddParameter (DbType.String, (string) null, ParameterDirection.Input).Size = 15;
                c.AddParameter (DbType.Single, (string) null, ParameterDirection.Input);
                c.AddParameter (DbType.Boolean, (string) null, ParameterDirection.Input);
                c.AddParameter (DbType.DateTime, (string) null, ParameterDirection.Input).Value = NullDate.Value;

                c.Prepare ();
                return findZerlegungCommand = c;
            }
        }

        DbCommand FindMessbescheidCommand {
            get {
                if (findMessbescheidCommand != null)
                    return findMessbescheidCommand;

                // Same shape as the Zerlegung command, with Typ 4 and, on request, Typ 71.
                var c = PbConn.CreateCommand ("SELECT ID FROM Bescheide WHERE Adresscode = ? AND VZR = ? AND (Typ = 4 OR (? AND Typ = 71)) AND (StorniertAm IS NULL OR StorniertAm = ?) ORDER BY Bescheiddatum DESC", CommandType.Text);
                c.AddParameter (DbType.String, (string) null, ParameterDirection.Input).Size = 15;
                c.AddParameter (DbType.Single, (string) null, ParameterDirection.Input);
                c.AddParameter (DbType.Boolean, (string) null, ParameterDirection.Input);
                c.AddParameter (DbType.DateTime, (string) null, ParameterDirection.Input).Value = NullDate.Value;

                c.Prepare ();
                return findMessbescheidCommand = c;
            }
        }

        DbCommand FindVorherigeCommand {
            get {
                if (findVorherigeCommand != null)
                    return findVorherigeCommand;

                // The first three markers are named and the rest are "?". Parameters are added in
                // the textual order of all eleven, which is the order FindVorherigeBescheide
                // indexes. The Gesperrt code is written into the SQL as a literal when the command
                // is built. The last switch, "(? OR (Flurnummer = '' OR Flurnummer IS NULL))",
                // limits the result to rows without a Flurnummer when it is set to false.
                var c = PbConn.CreateCommand ("SELECT ID, Erledigung FROM Bescheide WHERE Typ = @Typ AND MdNr = @MdNr AND Bescheiddatum < @BD AND " +
                          string.Format ("(StorniertAm IS NULL OR StorniertAm = ?) AND VZR = ? AND Erledigung <> {0} AND ", (int) BescheidErledigungsArten.Gesperrt) +
                          "(? OR Betriebsstaette = ?) AND (? OR Flurnummer = ?) AND (? OR (Flurnummer = '' OR Flurnummer IS NULL)) AND ID <> ?",
                          CommandType.Text);
                c.AddParameter (DbType.Int32, "@Typ", ParameterDirection.Input);
                c.AddParameter (DbType.Double, "@MdNr", ParameterDirection.Input);
                c.AddParameter (DbType.DateTime, "@BD", ParameterDirection.Input);
                // Index 3 holds the fixed NullDate.Value for the cancellation test.
                c.AddParameter (DbType.DateTime, (string) null, ParameterDirection.Input).Value = NullDate.Value;
                c.AddParameter (DbType.Single, (string) null, ParameterDirection.Input);
                // The switches start as false, but every call sets them again before executing.
                c.AddParameter (DbType.Boolean, (string) null, ParameterDirection.Input).Value = false;
                c.AddParameter (DbType.Int32, (string) null, ParameterDirection.Input);
                c.AddParameter (DbType.Boolean, (string) null, ParameterDirection.Input).Value = false;
                c.AddParameter (DbType.String, (string) null, ParameterDirection.Input).Size = 50;
                c.AddParameter (DbType.Boolean, (string) null, ParameterDirection.Input).Value = false;
                c.AddParameter (DbType.Int32, (string) null, ParameterDirection.Input);

                c.Prepare ();
                return findVorherigeCommand = c;
            }
        }
        #endregion

        /// <summary>
        /// Dispose(false) does nothing, because all cleanup sits inside the disposing branch; the
        /// finalizer itself releases nothing.
        /// </summary>
        ~BescheidManager () {
            Dispose (false);
        }

        /// <summary>
        /// Returns the given connection, or on first use opens a Postbuch connection for Laufwerk
        /// and records that this instance owns it. After an owned connection has been disposed the
        /// field is null again, and a later call opens a new one.
        /// </summary>
        VallaliaDbConnection PbConn {
            get {
                if (pbConn != null)
                    return pbConn;
                pbConn = new VallaliaDbConnection (Laufwerk, VallaliaDbTypEnum.Postbuch, true);
                ownPbConnection = true;
                return pbConn;
            }
        }

        /// <summary>
        /// Disposes and nulls each cached command, so calling Dispose twice is harmless and any
        /// later use rebuilds the commands through the property getters. The connection is disposed
        /// only if this instance created it.
        /// </summary>
        protected virtual void Dispose (bool disposing) {
            if (disposing) {
                if (findBescheidArtenCommand != null) {
                    findBescheidArtenCommand.Dispose ();
                    findBescheidArtenCommand = null;
                }

                if (findZerlegungCommand != null) {
                    findZerlegungCommand.Dispose ();
                    findZerlegungCommand = null;
                }

                if (findMessbescheidCommand != null) {
                    findMessbescheidCommand.Dispose ();
                    findMessbescheidCommand = null;
                }

                if (findVorherigeCommand != null) {
                    findVorherigeCommand.Dispose ();
                    findVorherigeCommand = null;
                }

                if (ownPbConnection && pbConn != null) {
                    pbConn.Dispose ();
                    pbConn = null;
                    ownPbConnection = false;
                }
            }
        }

        /// <summary>
        /// Standard dispose pattern. SuppressFinalize skips the finalizer, which would do nothing
        /// more anyway.
        /// </summary>
        public void Dispose () {
            Dispose (true);
            GC.SuppressFinalize (this);
        }

        /// <summary>
        /// COM entry point. Client numbers arrive as doubles and are cast to uint, dropping any
        /// fraction, and a null array means no client filter. The laufwerk argument is used, not
        /// the instance's Laufwerk. The chain ends in the core overload with unknown types accepted
        /// and Vorauszahlungen loaded.
        /// </summary>
        IComBescheidCollection IComBescheidManager.LoadBescheide (string laufwerk, ref int[] onlyBescheidTypen, ref double[] onlyMandanten, bool includeStornierte, bool includeGesperrte) {
            IEnumerable<uint> nums = onlyMandanten?.Select (nr => (uint) nr);
            return LoadBescheide<BescheidBase> (laufwerk, includeStornierte, includeGesperrte, onlyBescheidTypen, nums);
        }

        #region tmp
        /// <summary>
        /// Loads one assessment without Vorauszahlungen and without a cancellation token.
        /// </summary>
        public static T LoadBescheid<T> (string laufwerk, VallaliaDbConnection pbuch, int bescheidId) where T : BescheidBase, new () {
            return LoadBescheid<T> (laufwerk, pbuch, bescheidId, false, default);
        }

        /// <summary>
        /// Loads one assessment by ID through stdQuery, or returns null if no row exists. An
        /// unknown Typ gets a placeholder definition from GetUnknown instead of failing.
        /// Cancellation is checked before the query, after mapping, and during the optional
        /// Vorauszahlung load.
        /// </summary>
        public static T LoadBescheid<T> (string laufwerk, VallaliaDbConnection pbuch, int bescheidId, bool loadVorauszahlunen = false, System.Threading.CancellationToken cancellationToken = default) where T : BescheidBase, new () {
            if (pbuch == null)
                throw new ArgumentNullException ("pbuch");

            ArgChecker.CheckLaufwerk (laufwerk);

            var definitionManager = BescheidDefinitionManager.GetDefinition (laufwerk);
            cancellationToken.ThrowIfCancellationRequested ();
            var query = stdQuery + "\r\nWHERE ID = @ID";

            T ret;
            using (var reader = pbuch.ExecuteReader (CommandBehavior.SingleRow, query, bescheidId)) {
                if (reader.Read ()) {
                    // Column 1 of stdQuery is Bescheide.Typ.
                    var data = reader.GetInt (1);
                    BescheidDefinition def;
                    if (!definitionManager.TryGetDefinition (data, out def))
                        def = BescheidDefinition.GetUnknown (data);

                    // Typ must be assigned before LoadFromReader, which checks Typ.HasGemeinde and
                    // Typ.HasFlurnummer to decide which columns to read.
                    ret = new T () { Typ = def };
                    LoadFromReader (reader, ret);
                    cancellationToken.ThrowIfCancellationRequested ();
                } else {
                    return null;
                }
            }

            // This second query runs only after the row reader above has been disposed.
            if (loadVorauszahlunen) {
                LoadVorauszahlungen (pbuch, new [] { ret }, cancellationToken);
            }

            return ret;
        }

        /// <summary>
        /// Years of 0 mean no VZR bounds.
        /// </summary>
        [CLSCompliant (false)]
        public static BescheidCollection<T> LoadBescheide<T> (string laufwerk, bool includeStornierte, bool includeGesperrte, IEnumerable<int> onlyBescheidTypen, IEnumerable<uint> onlyMandanten) where T : BescheidBase, new () {
            return LoadBescheide<T> (laufwerk, includeStornierte, includeGesperrte, onlyBescheidTypen, onlyMandanten, 0, 0);
        }

        [CLSCompliant (false)]
        public static BescheidCollection<T> LoadBescheide<T> (string laufwerk, bool includeStornierte, bool includeGesperrte, IEnumerable<int> onlyBescheidTypen, IEnumerable<uint> onlyMandanten, int vonJahr, int bisJahr) where T : BescheidBase, new () {
            // A remote Postbuch connection is used when GetRemoteConnection returns one; otherwise
            // a local one is opened. A using block accepts null, so exactly one of the two is
            // live. Both are disposed on return, after the collection has been fully read.
            using (var remote = VallaliaConnection.GetRemoteConnection (laufwerk, VallaliaDbTypEnum.Postbuch))
            using (var postbuch = remote == null ? new VallaliaDbConnection (laufwerk, VallaliaDbTypEnum.Postbuch, true) : null) {
                return LoadBescheide<T> (laufwerk, postbuch, remote, includeStornierte, includeGesperrte, onlyBescheidTypen, onlyMandanten, null, null, null, DateTime.MinValue, DateTime.MaxValue, vonJahr, bisJahr, null, null);
            }
        }

        /// <summary>
        /// Loads assessments for the given Adresscodes only, with no type, client or year filter.
        /// </summary>
        public static BescheidCollection<T> LoadBescheide<T> (string laufwerk, bool includeStornierte, bool includeGesperrte, IEnumerable<string> onlyAdresscodes) where T : BescheidBase, new () {
            using (var remote = VallaliaConnection.GetRemoteConnection (laufwerk, VallaliaDbTypEnum.Postbuch))
            using (var postbuch = remote == null ? new VallaliaDbConnection (laufwerk, VallaliaDbTypEnum.Postbuch, true) : null) {
                return LoadBescheide<T> (laufwerk, postbuch, remote, includeStornierte, includeGesperrte,
                    null, null, onlyAdresscodes, null, null, DateTime.MinValue, DateTime.MaxValue, 0, 0, null, null);
            }
        }

        /// <summary>
        /// True only when exactly one row was updated, so an unknown ID gives false.
        /// </summary>
        public static bool ChangeTyp (VallaliaDbConnection pbuch, int bescheidId, int typ) {
            return VallaliaDataConnector.ExecuteNonQuery (pbuch ?? throw new ArgumentNullException ("pbuch"), "UPDATE Bescheide SET Typ = ? WHERE ID = ?", typ, bescheidId) == 1;
        }

        /// <summary>
        /// Same pattern for Erledigung; the enum is stored as its int value.
        /// </summary>
        public static bool ChangeErledigung (VallaliaDbConnection pbuch, int bescheidId, BescheidErledigungsArten status) {
            return VallaliaDataConnector.ExecuteNonQuery (pbuch ?? throw new ArgumentNullException ("pbuch"), "UPDATE Bescheide SET Erledigung = ? WHERE ID = ?", (int) status, bescheidId) == 1;
        }

        /// <summary>
        /// This and the following overloads only fill in defaults and pass the call on. Apart from
        /// the CancellationToken overload below, every LoadBescheide overload ends in the core call
        /// with enforceValidTypen false and loadVorauszahlungen true.
        /// </summary>
        [CLSCompliant (false)]
        public static BescheidCollection<T> LoadBescheide<T> (string laufwerk, VallaliaDbConnection postbuch, bool includeStornierte, bool includeGesperrte, IEnumerable<int> onlyBescheidTypen, IEnumerable<uint> onlyMandanten, IEnumerable<string> onlyAdresscodes, int vonJahr, int bisJahr) where T : BescheidBase, new () {
            return LoadBescheide<T> (laufwerk, postbuch, includeStornierte, includeGesperrte, onlyBescheidTypen, onlyMandanten, onlyAdresscodes, null, null, DateTime.MinValue, DateTime.MaxValue, vonJahr, bisJahr);
        }

        [CLSCompliant (false)]
        public static BescheidCollection<T> LoadBescheide<T> (string laufwerk, VallaliaDbConnection postbuch, bool includeStornierte, bool includeGesperrte, IEnumerable<int> onlyBescheidTypen, IEnumerable<uint> onlyMandanten, IEnumerable<string> onlyAdresscodes, IEnumerable<int> onlyForSb, IEnumerable<BescheidStatus> onlyStatus, DateTime fristablaufVon, DateTime fristablaufBis, int vonJahr, int bisJahr) where T : BescheidBase, new () {
            return LoadBescheide<T> (laufwerk, postbuch, includeStornierte, includeGesperrte, onlyBescheidTypen, onlyMandanten, onlyAdresscodes, onlyForSb, onlyStatus, fristablaufVon, fristablaufBis, vonJahr, bisJahr, null, null);
        }

        [CLSCompliant (false)]
        public static BescheidCollection<T> LoadBescheide<T> (string laufwerk, VallaliaDbConnection postbuch, bool includeStornierte, bool includeGesperrte, IEnumerable<int> onlyBescheidTypen, IEnumerable<uint> onlyMandanten, IEnumerable<string> onlyAdresscodes, IEnumerable<int> onlyForSb, IEnumerable<BescheidStatus> onlyStatus, DateTime fristablaufVon, DateTime fristablaufBis, int vonJahr, int bisJahr, InstanceCreatedDelegate<T> instanceCreated, CancelDelegate cancel) where T : BescheidBase, new () {
            return LoadBescheide<T> (laufwerk, postbuch, includeStornierte, includeGesperrte, onlyBescheidTypen, onlyMandanten, onlyAdresscodes, onlyForSb, false, onlyStatus, fristablaufVon, fristablaufBis, vonJahr, bisJahr, instanceCreated, cancel);
        }

        [CLSCompliant (false)]
        public static BescheidCollection<T> LoadBescheide<T> (string laufwerk, VallaliaDbConnection postbuch, bool includeStornierte, bool includeGesperrte, IEnumerable<int> onlyBescheidTypen, IEnumerable<uint> onlyMandanten, IEnumerable<string> onlyAdresscodes, IEnumerable<int> onlyForSb, bool mergeMandAndSb, IEnumerable<BescheidStatus> onlyStatus, DateTime fristablaufVon, DateTime fristablaufBis, int vonJahr, int bisJahr, InstanceCreatedDelegate<T> instanceCreated, CancelDelegate cancel) where T : BescheidBase, new () {
            return LoadBescheide (laufwerk, postbuch, null, includeStornierte, includeGesperrte, onlyBescheidTypen, onlyMandanten, onlyAdresscodes, onlyForSb, mergeMandAndSb, onlyStatus, fristablaufVon, fristablaufBis, vonJahr, bisJahr, null, 0, instanceCreated, cancel);
        }

        /// <summary>
        /// The only overload that passes enforceValidTypen and loadVorauszahlungen through. The
        /// token is wrapped in a CancelDelegate that throws OperationCanceledException instead of
        /// returning true, so cancellation ends the load with an exception rather than a partial
        /// collection.
        /// </summary>
        [CLSCompliant (false)]
        public static BescheidCollection<T> LoadBescheide<T> (string laufwerk, VallaliaDbConnection postbuch, bool includeStornierte, bool includeGesperrte, IEnumerable<int> onlyBescheidTypen, bool enforceValidTypen, IEnumerable<uint> onlyMandanten, IEnumerable<string> onlyAdresscodes, IEnumerable<int> onlyForSb, IEnumerable<BescheidStatus> onlyStatus, DateTime fristablaufVon, DateTime fristablaufBis, bool loadVorauszahlungen, int vonJahr = 0, int bisJahr = 0, string onlyAuftrag = null, int bereichNr = 0, InstanceCreatedDelegate<T> instanceCreated = null, System.Threading.CancellationToken cancellationToken=default) where T : BescheidBase, new () {
            return LoadBescheide (laufwerk, postbuch, null, includeStornierte, includeGesperrte, onlyBescheidTypen, enforceValidTypen, onlyMandanten, onlyAdresscodes, onlyForSb, false, onlyStatus, fristablaufVon, fristablaufBis, loadVorauszahlungen, vonJahr, bisJahr, onlyAuftrag, bereichNr, instanceCreated, () => {
                cancellationToken.ThrowIfCancellationRequested ();
                return false;
            });
        }

        [CLSCompliant (false)]
        public static BescheidCollection<T> LoadBescheide<T> (string laufwerk, VallaliaDbConnection postbuch, bool includeStornierte, bool includeGesperrte, IEnumerable<int> onlyBescheidTypen, IEnumerable<uint> onlyMandanten, IEnumerable<string> onlyAdresscodes, IEnumerable<int> onlyForSb, IEnumerable<BescheidStatus> onlyStatus, DateTime fristablaufVon, DateTime fristablaufBis, int vonJahr = 0, int bisJahr = 0, string onlyAuftrag = null, int bereichNr = 0, InstanceCreatedDelegate<T> instanceCreated = null, CancelDelegate cancel = null) where T : BescheidBase, new () {
            return LoadBescheide<T> (laufwerk, postbuch, null, includeStornierte, includeGesperrte, onlyBescheidTypen, onlyMandanten, onlyAdresscodes, onlyForSb, onlyStatus, fristablaufVon, fristablaufBis, vonJahr, bisJahr, onlyAuftrag, bereichNr, instanceCreated, cancel);
        }

        /// <summary>
        /// Same load through a RemoteConnection; the local connection argument is null.
        /// </summary>
        [CLSCompliant (false)]
        public static BescheidCollection<T> LoadBescheide<T> (string laufwerk, RemoteConnection postbuch, bool includeStornierte, bool includeGesperrte, IEnumerable<int> onlyBescheidTypen, IEnumerable<uint> onlyMandanten, IEnumerable<string> onlyAdresscodes, int vonJahr, int bisJahr) where T : BescheidBase, new () {
            return LoadBescheide<T> (laufwerk, null, postbuch, includeStornierte, includeGesperrte, onlyBescheidTypen, onlyMandanten, onlyAdresscodes, null, null, DateTime.MinValue, DateTime.MaxValue, vonJahr, bisJahr, null, null);
        }

        [CLSCompliant (false)]
        protected static BescheidCollection<T> LoadBescheide<T> (string laufwerk, VallaliaDbConnection lPostbuch, RemoteConnection rPostbuch, bool includeStornierte, bool includeGesperrte, IEnumerable<int> onlyBescheidTypen, IEnumerable<uint> onlyMandanten, IEnumerable<string> onlyAdresscodes, IEnumerable<int> onlyForSb, IEnumerable<BescheidStatus> onlyWithStatus, DateTime fristablaufVon, DateTime fristablaufBis, int vonJahr, int bisJahr, InstanceCreatedDelegate<T> instanceCreated, CancelDelegate cancel) where T : BescheidBase, new () {
            return LoadBescheide<T> (laufwerk, lPostbuch, rPostbuch, includeStornierte, includeGesperrte, onlyBescheidTypen, onlyMandanten, onlyAdresscodes, onlyForSb, onlyWithStatus, fristablaufVon, fristablaufBis, vonJahr, bisJahr, null, 0, instanceCreated, cancel);
        }

        [CLSCompliant (false)]
        protected static BescheidCollection<T> LoadBescheide<T> (string laufwerk, VallaliaDbConnection lPostbuch, RemoteConnection rPostbuch, bool includeStornierte, bool includeGesperrte, IEnumerable<int> onlyBescheidTypen, IEnumerable<uint> onlyMandanten, IEnumerable<string> onlyAdresscodes, IEnumerable<int> onlyForSb, IEnumerable<BescheidStatus> onlyWithStatus, DateTime fristablaufVon, DateTime fristablaufBis, int vonJahr = 0, int bisJahr = 0, string onlyAuftrag = null, int bereichNr = 0, InstanceCreatedDelegate<T> instanceCreated = null, CancelDelegate cancel = null) where T : BescheidBase, new () {
            return LoadBescheide<T> (laufwerk, lPostbuch, rPostbuch, includeStornierte, includeGesperrte, onlyBescheidTypen, onlyMandanten, onlyAdresscodes, onlyForSb, false, onlyWithStatus, fristablaufVon, fristablaufBis, vonJahr, bisJahr, onlyAuftrag, bereichNr, instanceCreated, cancel);
        }

        [CLSCompliant (false)]
        protected static BescheidCollection<T> LoadBescheide<T> (string laufwerk, VallaliaDbConnection lPostbuch, RemoteConnection rPostbuch, bool includeStornierte, bool includeGesperrte, IEnumerable<int> onlyBescheidTypen, IEnumerable<uint> onlyMandanten, IEnumerable<string> onlyAdresscodes, IEnumerable<int> onlyForSb, bool mergeMandAndSb, IEnumerable<BescheidStatus> onlyWithStatus, DateTime fristablaufVon, DateTime fristablaufBis, int vonJahr = 0, int bisJahr = 0, string onlyAuftrag = null, int bereichNr = 0, InstanceCreatedDelegate<T> instanceCreated = null, CancelDelegate cancel = null) where T : BescheidBase, new () {
            // Fixes enforceValidTypen to false and loadVorauszahlungen to true for every caller of
            // this chain.
            return LoadBescheide<T> (laufwerk, lPostbuch, rPostbuch, includeStornierte, includeGesperrte, onlyBescheidTypen, false, onlyMandanten, onlyAdresscodes, onlyForSb, mergeMandAndSb, onlyWithStatus, fristablaufVon, fristablaufBis, true, vonJahr, bisJahr, onlyAuftrag, bereichNr, instanceCreated, cancel);
        }

        /// <summary>
        /// Core loader. Each active filter appends "condition AND " to the WHERE text, and the
        /// result goes through Strings.CutWhereAnd before use. Rows are mapped with LoadFromReader
        /// into a BescheidCollection, and cancel is polled every 20 rows. If loadVorauszahlungen is
        /// set, a second query reusing the same WHERE fills in the advance payments. lPostbuch must
        /// be non-null whenever rPostbuch is null.
        /// </summary>
        [CLSCompliant (false)]
        protected static BescheidCollection<T> LoadBescheide<T> (string laufwerk, VallaliaDbConnection lPostbuch, RemoteConnection rPostbuch, bool includeStornierte, bool includeGesperrte, IEnumerable<int> onlyBescheidTypen, bool enforceValidTypen, IEnumerable<uint> onlyMandanten, IEnumerable<string> onlyAdresscodes, IEnumerable<int> onlyForSb, bool mergeMandAndSb, IEnumerable<BescheidStatus> onlyWithStatus, DateTime fristablaufVon, DateTime fristablaufBis, bool loadVorauszahlungen, int vonJahr = 0, int bisJahr = 0, string onlyAuftrag = null, int bereichNr = 0, InstanceCreatedDelegate<T> instanceCreated = null, CancelDelegate cancel = null) where T : BescheidBase, new () {
            var definitionManager = BescheidDefinitionManager.GetDefinition (laufwerk);

            var where = " WHERE ";

            // Gesperrt assessments are dropped unless includeGesperrte is set.
            if (!includeGesperrte)
                where += string.Format ("Bescheide.Erledigung <> {0} AND ", (int) BescheidErledigungsArten.Gesperrt);

            // The year bounds compare against the year-and-month VZR. vonJahr 2020 gives VZR >=
            // 2020, which includes 2020.01; bisJahr 2023 gives VZR <= 2023.12, which still
            // includes month 12 of 2023. A value of 0 leaves the bound off.
            if (vonJahr > 0)
                where += "Bescheide.VZR >= " + vonJahr + " AND ";

            if (bisJahr > 0) {
                where += "Bescheide.VZR <= " + bisJahr + ".12" + " AND ";
            }

            // Builds the type list without duplicates. An ID without a definition is skipped only
            // when enforceValidTypen is true, and for a known type every ID in its
            // VorauszahlungOverrideIn is added too. If the list ends up empty, no Typ clause is
            // added at all.
            if (onlyBescheidTypen != null) {
                var listTypes = new List<int> ();
                foreach (var t in onlyBescheidTypen) {
                    BescheidDefinition def;
                    if (listTypes.Contains (t) || (!definitionManager.TryGetDefinition (t, out def) && enforceValidTypen))
                        continue;

                    listTypes.Add (t);
                    // def is read only after TryGetDefinition has run for this t, because the
                    // duplicate case continues before reaching it.
                    if (def != null) {
                        foreach (var overrideTarget in def.VorauszahlungOverrideIn) {
                            if (!listTypes.Contains (overrideTarget)) {
                                listTypes.Add (overrideTarget);
                            }
                        }
                    }
                }
                if (listTypes.Count > 0)
                    where += "Bescheide.Typ IN (" + VallaliaDbUtils.JoinCollection (listTypes, ServerTypes.IbmDb2) + ") AND ";
            }

            // Literal formatting depends on the server: a remote connection is treated as IBM DB2,
            // and a local one reports its own type.
            var serverType = rPostbuch != null ? ServerTypes.IbmDb2 : lPostbuch.ServerType;

            // code duplication aus FullBescheidCollection.CreateLinq - sbnum + mdnr + adresscode
            ICollection<int> sbList = onlyForSb as ICollection<int>;
            if (sbList == null && onlyForSb != null)
                sbList = onlyForSb.ToArray ();

            if (sbList != null && sbList.Count == 0)
                sbList = null;

            // Client-number and Adresscode conditions are collected separately so that they can be
            // OR-combined with the SB filter.
            string whereMdSb = string.Empty;

            if (onlyMandanten != null) {
                var listMdNum = new List<uint> (onlyMandanten);
                if (listMdNum.Count > 0)
                    whereMdSb += "Bescheide.MdNr IN (" + VallaliaDbUtils.JoinCollection (listMdNum, ServerTypes.IbmDb2) + ") AND ";
            }

            if (onlyAdresscodes != null) {
                var listAdcodes = new List<string> (onlyAdresscodes);
                if (listAdcodes.Count > 0)
                    whereMdSb += "Bescheide.Adresscode IN (" + VallaliaDbUtils.JoinCollection (listAdcodes, serverType) + ") AND ";
            }

            // With both SB numbers and client conditions, mergeMandAndSb gives "((MdNr IN (5,7))
            // OR SB IN (3))" for clients 5 and 7 and SB 3; otherwise all must hold, as in "MdNr IN
            // (5,7) AND SB IN (3)". Without client conditions only the SB test applies, and
            // without SB numbers the client conditions are appended unchanged.
            if (sbList != null) {
                if (whereMdSb.Length > 0) {
                    if (mergeMandAndSb) {
                        where += "((" + Strings.CutWhereAnd (whereMdSb) + ") OR Bescheide.SB IN (" + string.Join (",", sbList) + ")) AND ";
                    } else {
                        where += whereMdSb + "Bescheide.SB IN (" + string.Join (",", sbList) + ") AND ";
                    }
                } else {
                    where += "Bescheide.SB IN (" + string.Join (",", sbList) + ") AND ";
                }
            } else {
                where += whereMdSb;
            }

            // DateTime.MinValue and MaxValue mean no bound on Ablauf.
            if (fristablaufVon > DateTime.MinValue)
                where += "Bescheide.Ablauf >= " + VallaliaDbUtils.DateToSQL (fristablaufVon, serverType) + " AND ";

            if (fristablaufBis < DateTime.MaxValue)
                where += "Bescheide.Ablauf <= " + VallaliaDbUtils.DateToSQL (fristablaufBis, serverType) + " AND ";

            // Statuses from EAnHzNv to EAnAntrag are kinds of Rechtsbehelf stored in Behelfsart,
            // so they become "Erledigung = Rechtsbehelf AND Behelfsart IN (...)"; all other
            // statuses are compared with Erledigung. The two groups are OR-ed, matching how
            // GetBescheidStatus derives Status on load.
            if (onlyWithStatus != null) {
                var listStatus = onlyWithStatus as ICollection;
                if (listStatus == null)
                    listStatus = new List<BescheidStatus> (onlyWithStatus);

                if (listStatus.Count > 0) {
                    var whereData = string.Empty;
                    var whereBehelfsart = string.Empty;
                    foreach (BescheidStatus s in listStatus) {
                        if (s >= BescheidStatus.EAnHzNv && s <= BescheidStatus.EAnAntrag)
                            whereBehelfsart += (int) s + ",";
                        else
                            whereData += (int) s + ",";
                    }

                    // Drops the trailing comma left by the loop.
                    if (whereData.Length > 0)
                        whereData = "(Bescheide.Erledigung IN (" + whereData.Remove (whereData.Length - 1) + "))";

                    if (whereBehelfsart.Length > 0)
                        whereBehelfsart = "(Bescheide.Erledigung = " + ((int) BescheidErledigungsArten.Rechtsbehelf).ToString () + " AND Bescheide.Behelfsart IN (" + whereBehelfsart.Remove (whereBehelfsart.Length - 1) + "))";

                    if (whereData.Length > 0) {
                        if (whereBehelfsart.Length > 0)
                            where += "(" + whereData + " OR " + whereBehelfsart + ") AND ";
                        else
                            where += whereData + " AND ";
                    } else if (whereBehelfsart.Length > 0)
                        where += whereBehelfsart + " AND ";
                }
            }

            // The Auftrag value goes in as a string literal formatted by StringToSQL for the
            // server type.
            if (!string.IsNullOrEmpty (onlyAuftrag))
                where += "Bescheide.Auftrag = " + VallaliaDbUtils.StringToSQL (onlyAuftrag, serverType) + " AND ";

            if (bereichNr > 0)
                where += "Bescheide.BereichNr = " + bereichNr + " AND ";

            var commandString = stdQuery;

            var coll = new BescheidCollection<T> ();
            // Keeps only rows whose StorniertAm is null or equals the NullDate.Value literal,
            // which is how not cancelled is defined throughout.
            if (!includeStornierte)
                where += string.Format ("(Bescheide.StorniertAm IS NULL OR Bescheide.StorniertAm = {0}) AND ", VallaliaDbUtils.DateToSQL (NullDate.Value, serverType));

            where = Strings.CutWhereAnd (where);


            var hasInstanceCreated = instanceCreated != null;
            var hasCancel = cancel != null;
            int counter = 0;

            // The remote result is turned into a reader with CreateDataReader so that both sources
            // go through the same mapping.
            using (var mainReader = rPostbuch?.ExecuteQuery (commandString + where).CreateDataReader () ?? lPostbuch.ExecuteReader (commandString + where)) {
                while (mainReader.Read ()) {
                    var data = mainReader.GetInt (1);
                    BescheidDefinition def;
                    // With enforceValidTypen, rows whose Typ has no definition are skipped;
                    // otherwise they get a definition from GetUnknown.
                    if (definitionManager.TryGetDefinition (data, out def) || !enforceValidTypen) {
                        T bescheid = new T ();

                        // The callback receives the new instance before Typ and the row data are
                        // set.
                        if (hasInstanceCreated)
                            instanceCreated (bescheid);
                        
                        bescheid.Typ = def ?? BescheidDefinition.GetUnknown (data);
                        LoadFromReader (mainReader, bescheid);
                        coll.Add (bescheid);
                        // cancel is polled after every 20th added assessment, so with 45 rows it
                        // is asked after 20 and after 40. If it returns true, the collection read
                        // so far is returned without Vorauszahlungen.
                        if (hasCancel && ((++counter) % 20) == 0) {
                            if (cancel ()) {
                                return coll;
                            }
                        }
                    }
                }
            }

            // With no assessments, no Vorauszahlung query is run.
            if (coll.Count == 0)
                return coll;

            if (hasCancel && cancel ()) {
                return coll;
            }

            if (loadVorauszahlungen) {
                // Joining Bescheide with the same WHERE fetches advance payments for exactly the
                // filtered assessments. Rows belonging to assessments that are not in the
                // collection, such as skipped unknown types, find no target and are ignored.
                commandString = vzQuery + " INNER JOIN Bescheide ON Vorauszahlungen.BescheidID = Bescheide.ID " + where + " ORDER BY Vorauszahlungen.BescheidID";
                using (var vzReader = rPostbuch?.ExecuteQuery (commandString).CreateDataReader () ?? lPostbuch.ExecuteReader (commandString))
                    LoadVorauszahlungen (vzReader, id => coll.TryGetBescheid (id, out var res) ? res : null, () => cancel == null ? false : cancel ());
            }

            return coll;
        }

        /// <summary>
        /// Loads advance payments for the given assessments with one query on their IDs.
        /// ToDictionary throws if two assessments share an Id, and an empty sequence returns
        /// without querying.
        /// </summary>
        public static void LoadVorauszahlungen<T> (VallaliaDbConnection pbConn, IEnumerable<T> bescheide, System.Threading.CancellationToken cancellationToken = default) where T : BescheidBase {
            var dict = (bescheide ?? throw new ArgumentNullException ("bescheide")).ToDictionary (x => x.Id);
            if (dict.Count == 0) return;

            using (var vzReader = (pbConn ?? throw new ArgumentNullException (nameof (pbConn))).ExecuteReader (CommandBehavior.SingleResult | CommandBehavior.SequentialAccess,
                vzQuery + " WHERE Vorauszahlungen.BescheidID IN (" + string.Join (",", dict.Keys.ToArray ()) + ") ORDER BY Vorauszahlungen.BescheidID"))
                LoadVorauszahlungen (vzReader, id => dict.TryGetValue (id, out var res) ? res : null, null, cancellationToken);
            // Throws if cancellation was requested after the last 20-row check.
            cancellationToken.ThrowIfCancellationRequested ();
        }

        /// <summary>
        /// Reads rows ordered by BescheidID and attaches each to its assessment, looking the
        /// assessment up only when the ID changes. Assessments with no rows are not marked
        /// VorauszahlungenLoaded. After every 20 attached rows it asks cancel if one is given and
        /// otherwise checks the token; the token is also checked once at the start.
        /// </summary>
        static void LoadVorauszahlungen (DbDataReader reader, Func<int, BescheidBase> getBescheid, Func<bool> cancel = null, System.Threading.CancellationToken ct=default) {
            ct.ThrowIfCancellationRequested ();
            var count = 0;
            BescheidBase bescheid = null;
            // The value -1 makes the first row always trigger a lookup.
            var last = -1;
            while (reader.Read ()) {
                var bescheidId = reader.GetInt (0);
                // A row whose ID is not found yields a null bescheid, and rows are skipped until
                // the ID changes.
                if (bescheidId != last) {
                    bescheid = getBescheid (bescheidId);
                    last = bescheidId;
                    if (bescheid != null)
                        bescheid.VorauszahlungenLoaded = true;
                }

                if (bescheid != null) {
                    Vorauszahlung vz = new Vorauszahlung (bescheid) {
                        Quartal = new Quartal (reader.GetInt (1), (byte) VallaliaSQLValues.GetShort (reader, 2)),
                        FaelligAm = reader.GetDateTime (3),
                        Steuer = reader.GetDecimal (4),
                        KiSteuer = reader.GetDecimal (5),
                        SoliZuschlag = reader.GetDecimal (6),
                        GestundetBis = reader.GetDateTime (7),
                    };
                    bescheid.AddVorauszahlung (vz);
                    if (((++count) % 20) == 0) {
                        if (cancel != null) {
                            if (cancel ()) {
                                return;
                            }
                        } else {
                            ct.ThrowIfCancellationRequested ();
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Maps one stdQuery row by ordinal into the assessment, whose Typ must already be set.
        /// Columns are not read in ascending order (41 comes before 13, and 17 after 55), so the
        /// reader must not be opened with CommandBehavior.SequentialAccess.
        /// </summary>
        static void LoadFromReader (DbDataReader reader, BescheidBase bescheid) {
            // _bescheid.Typ wird im Reader im untypisierten Aufruf beigestellt
            bescheid.Art = (BescheidArten) reader.GetInt (0);
            bescheid.Id = reader.GetInt (2);
            bescheid.Adresscode = reader.GetString (3);
            bescheid.BescheidDatum = reader.GetDateTime (4);
            bescheid.BereichNr = reader.GetInt (5);
            bescheid.VZR = MonatJahr.FromDecimal (reader.GetDecimal (6));
            // Betriebsstaette and Flurnummer are read only for types that use them; other
            // assessments keep the default values.
            if (bescheid.Typ.HasGemeinde)
                bescheid.Betriebsstaette = reader.GetInt (7);
            bescheid.GemeindeNr = reader.GetInt (8);
            if (bescheid.Typ.HasFlurnummer)
                bescheid.Flurnummer = reader.GetString (9);
            bescheid.Lastschrift = reader.GetBoolean (10);
            bescheid.MdNummer = VallaliaSQLValues.GetUInt (reader, 11);
            // Status combines Erledigung (column 12) and Behelfsart (column 41); see
            // GetBescheidStatus.
            bescheid.Status = GetBescheidStatus (reader.GetInt (12), reader.GetInt (41));
            bescheid.Kassenzeichen = reader.GetString (13);
            bescheid.StornoDatum = reader.GetDateTime (14);
            bescheid.StorniertVon = reader.GetInt (15);
            bescheid.ZustSbNum = reader.GetInt (16);

            bescheid.Auftragscode = reader.GetString (30);
            bescheid.FinanzamtNr = reader.GetInt (31);
            bescheid.Steuernummer = reader.GetString (32);
            bescheid.Steuerart = reader.GetString (33);
            bescheid.LaufzettelVorgId = reader.GetInt (34);
            bescheid.ErfasstVon = reader.GetInt (35);
            bescheid.ErfasstAm = reader.GetDateTime (36);
            bescheid.FristIntern = reader.GetDateTime (37);
            bescheid.FristAblauf = reader.GetDateTime (39);
            bescheid.RechtsbehelfAm = reader.GetDateTime (40);
            bescheid.BelegId = reader.GetInt (42);
            // The Postbuch book is read only when a Beleg is linked; a BelegId of 0 or less gives
            // Undefined.
            if (bescheid.BelegId > 0)
                bescheid.Postbuch = (Postbuecher) reader.GetInt (43);
            else
                bescheid.Postbuch = Postbuecher.Undefined;

            bescheid.Bankleitzahl = reader.GetInt (44);
            bescheid.BIC = reader.GetString (45);
            bescheid.Bankname = reader.GetString (46);
            bescheid.BankKontoNr = reader.GetString (47);
            bescheid.IBAN = reader.GetString (48);
            bescheid.FristBeginn = reader.GetDateTime (49);
            bescheid.Vorbehalt164 = reader.GetBoolean (50);
            bescheid.Vorbehalt165 = reader.GetBoolean (51);
            bescheid.Eingangsdatum = reader.GetDateTime (52);
            // The stored value is shifted by one: 0 becomes Versandarten value 1, and 2 becomes 3.
            bescheid.Versandart = (Versandarten) reader.GetInt (53) + 1;
            bescheid.GeprueftAm = reader.GetDateTime (54);
            bescheid.EingangVon = (BescheidVersender) reader.GetInt (55);

            var nachzahlungErstattung = bescheid.NachzahlungErstattung;
            nachzahlungErstattung.FaelligAm = reader.GetDateTime (17);
            // NachzErst amounts are stored with the opposite sign and negated on load, so a stored
            // 250 becomes -250. The NachtrVZ amounts below are taken unchanged.
            nachzahlungErstattung.Steuer = -reader.GetDecimal (18);
            nachzahlungErstattung.KiSteuer = -reader.GetDecimal (19);
            nachzahlungErstattung.SoliZuschlag = -reader.GetDecimal (20);
            nachzahlungErstattung.Zinsen = -reader.GetDecimal (21);
            nachzahlungErstattung.Verspaetungszuschlag = -reader.GetDecimal (22);
            nachzahlungErstattung.Sparzulage = -reader.GetDecimal (23);
            nachzahlungErstattung.Eigenheimzulage = -reader.GetDecimal (24);
            nachzahlungErstattung.Investitionszulage = -reader.GetDecimal (25);

            var nachVz = bescheid.NachtraeglicheVorauszahlung;
            nachVz.FaelligAm = reader.GetDateTime (26);
            nachVz.Steuer = reader.GetDecimal (27);
            nachVz.KiSteuer = reader.GetDecimal (28);
            nachVz.SoliZuschlag = reader.GetDecimal (29);
            // Column 38, which sits out of order in stdQuery.
            nachVz.Jahr = reader.GetInt (38);
        }

        /// <summary>
        /// The Behelfsart becomes the status only when Erledigung is Rechtsbehelf and the
        /// Behelfsart lies between EAnHzNv and EAnAntrag. Otherwise the Erledigung number is reused
        /// as the status value. This is the reverse of the status filter in the core loader.
        /// </summary>
        static BescheidStatus GetBescheidStatus (int erledigung, int behelfsart) {
            if (erledigung == (int) BescheidErledigungsArten.Rechtsbehelf && behelfsart >= (int) BescheidStatus.EAnHzNv && behelfsart <= (int) BescheidStatus.EAnAntrag)
                return (BescheidStatus) behelfsart;

            return (BescheidStatus) erledigung;
        }

        /// <summary>
        /// Opens its own Vcfg connection for the enumeration. Because this is an iterator, the
        /// connection is opened when enumeration starts and disposed when it finishes or the
        /// enumerator is disposed.
        /// </summary>
        [CLSCompliant (false)]
        public static IEnumerable<SteuerBerechnung> LoadBerechnungen (string laufwerk, int vonJahr, int bisJahr, IEnumerable<uint> onlyMandanten, IEnumerable<Steuerfaelle> steuerfaelle) {
            ArgChecker.CheckLaufwerk (laufwerk);
            using (var vcfg = new VallaliaDbConnection (laufwerk, VallaliaDbTypEnum.Vcfg, true)) {
                foreach (var sb in LoadBerechnungen (laufwerk, vcfg, vonJahr, bisJahr, onlyMandanten, steuerfaelle))
                    yield return sb;
            }
        }

        /// <summary>
        /// Yields Berechnungen rows whose Jahr lies between vonJahr and bisJahr inclusive,
        /// optionally limited to Steuerfaelle and client numbers, ordered by Mandant. Unlike the
        /// assessment loaders, 0 does not mean an open bound here, because both years are always
        /// bound into BETWEEN. Rows with a Mandant of 0 or less, an unknown Steuerart or an unknown
        /// status are skipped.
        /// </summary>
        [CLSCompliant (false)]
        public static IEnumerable<SteuerBerechnung> LoadBerechnungen (string laufwerk, VallaliaDbConnection vcfg, int vonJahr, int bisJahr, IEnumerable<uint> onlyMandanten, IEnumerable<Steuerfaelle> steuerfaelle) {
            if (vcfg == null)
                throw new ArgumentNullException ("vcfg");

            // If the SachbearbeiterCache is not loaded and has no source, this Laufwerk becomes
            // its auto-load source; a source that is already set is not replaced.
            if (!SachbearbeiterCache.IsLoaded && string.IsNullOrEmpty (SachbearbeiterCache.AutoLoadFrom)) {
                SachbearbeiterCache.AutoLoadFrom = laufwerk;
            }

            var query = "SELECT Steuerart, Jahr, Mandant, BRStatus, Datum, SbNr FROM Berechnungen WHERE Jahr BETWEEN @VonJahr AND @BisJahr";

            // A List<Steuerfaelle> argument is used directly and only read. Other sequences are
            // copied, and null gives an empty list, meaning no filter.
            var sfList = steuerfaelle as List<Steuerfaelle>;
            if (sfList == null) {
                if (steuerfaelle != null)
                    sfList = new List<Steuerfaelle> (steuerfaelle);
                else
                    sfList = new List<Steuerfaelle> ();
            }
            if (sfList.Count > 0) {
                query += " AND Steuerart IN (" + VallaliaDbUtils.JoinCollection (sfList.ConvertAll (stf => (int) stf), ServerTypes.IbmDb2) + ")";
            }

            var mdnList = onlyMandanten as List<uint>;
            if (mdnList == null) {
                if (onlyMandanten != null)
                    mdnList = new List<uint> (onlyMandanten);
                else
                    mdnList = new List<uint> ();
            }
            if (mdnList.Count > 0) {
                query += " AND Mandant IN (" + VallaliaDbUtils.JoinCollection (mdnList, ServerTypes.IbmDb2) + ")";
            }

            // LoadEreignisse groups consecutive rows by Mandant and depends on this order.
            query += " ORDER BY Mandant";

            using (var reader = vcfg.ExecuteReader (query, vonJahr, bisJahr)) {
                while (reader.Read ()) {
                    var st = reader.GetInt (0);
                    // BRStatus is stored zero-based, and ErkStatus is the stored value plus one,
                    // the inverse of SetBerechnungStatus: a stored 0 gives ErkStatus 1.
                    var stat = reader.GetInt (3) + 1;
                    var md = reader.GetInt (2);
                    if (md <= 0 || !Enum.IsDefined (typeof (Steuerfaelle), st) || !Enum.IsDefined (typeof (SteuerBerechnung.ErkStatus), stat))
                        continue;

                    var typ = (Steuerfaelle) st;
                    var status = (SteuerBerechnung.ErkStatus) stat;

                    yield return new SteuerBerechnung (md, reader.GetInt (1), typ, status, reader.GetInt (5), reader.GetDateTime (4));
                }
            }
        }

        /// <summary>
        /// Builds one MandantSteuerFaelle per client from Berechnungen, assessments, their change
        /// history and their correspondence for the year range, then adds planning, and returns the
        /// result ordered by client number. Filters by client, Sachbearbeiter or Kanzleigruppe are
        /// first resolved into one list of client numbers. Every early return, whether on
        /// cancellation or an empty filter result, hands back the collection while it is still
        /// empty, because entries are added only at the end.
        /// </summary>
        [CLSCompliant (false)]
        public static SteuerFallCollection LoadEreignisse (string laufwerk, int vonJahr, int bisJahr, bool includeEmptyMandanten, IEnumerable<uint> onlyMandanten, IEnumerable<int> onlySachbearbeiter, IEnumerable<Steuerfaelle> steuerfaelle, int onlyKanzleigruppe, CancelDelegate cancelCallback, SetStatusTextDelegate statusCallback) {
            // Sorted by client number so that the result comes out ordered.
            var mdDict = new SortedDictionary<int, MandantSteuerFaelle> ();
            // The last client seen in the Mandant-ordered Berechnungen, used to start a new group.
            var lastMdNum = 0;

            if (statusCallback != null)
                statusCallback ("Mandanten werden eingelesen");

            var ret = new SteuerFallCollection (vonJahr, bisJahr);
            //für Mandantendaten hole ich die Mandanten ein und lade sie (rein nach Nr sortiert) ohne Bescheiddaten

            var alleMd = MandantenCache<MandantBase>.GetMandanten (laufwerk);
            MandantSteuerFaelle currentMd = null;
            // cancelled is the local function at the end of the method; a null callback never
            // cancels.
            if (cancelled ())
                return ret;

            var sfList = steuerfaelle as List<Steuerfaelle>;
            if (sfList == null) {
                if (steuerfaelle != null)
                    sfList = new List<Steuerfaelle> (steuerfaelle);
                else
                    sfList = new List<Steuerfaelle> ();
            }

            // A List<uint> argument is used as it is and is extended and pruned below, so the
            // caller's list reflects those changes. Other inputs are copied.
            var mdnList = onlyMandanten as List<uint>;
            if (mdnList == null) {
                if (onlyMandanten != null)
                    mdnList = new List<uint> (onlyMandanten);
                else
                    mdnList = new List<uint> ();
            }
            var sbList = onlySachbearbeiter as List<int>;
            if (sbList == null) {
                if (onlySachbearbeiter != null)
                    sbList = new List<int> (onlySachbearbeiter);
                else
                    sbList = new List<int> ();
            }

            // überprüfen ob nach Sachbearbeiter gefiltert werden soll -> dann Mandanten-DB nötig
            // Mandanten-DB wird auch bei onlyKanzleigruppe benötigt
            List<string> onlyAdresscodes = null;
            // The Kanzleigruppe filter becomes a list of lower-cased Adresscodes from the address
            // database; an empty group ends with an empty result.
            if (onlyKanzleigruppe > 0) {
                if (statusCallback != null)
                    statusCallback ("Adressen werden eingelesen");
                onlyAdresscodes = new List<string> ();
                using (var adr = new VallaliaDbConnection (laufwerk, VallaliaDbTypEnum.Adr, true)) {
                    using (var r = adr.ExecuteReader ("SELECT Adresscode FROM Adressen WHERE Kanzleigruppe = @Kanzleigruppe", onlyKanzleigruppe)) {
                        while (r.Read ()) {
                            var ac = r.GetString (0);
                            if (!string.IsNullOrEmpty (ac))
                                onlyAdresscodes.Add (ac.ToLower ());
                        }
                    }
                }
                if (onlyAdresscodes.Count == 0 || cancelled ())
                    return ret;
            }

            // With a Sachbearbeiter or Kanzleigruppe filter, an empty client list is first filled
            // with every known client. Then clients are removed whose StandardSachbearbeiter is
            // not listed or whose Adresscode lies outside the group. For example, with clients 1
            // to 3, SB filter {7} and only client 2 having SB 7, the list becomes {2}. If nothing
            // remains, the result is empty.
            if (sbList.Count > 0 || onlyAdresscodes != null) {
                if (mdnList.Count == 0) {
                    foreach (var md in alleMd) {
                        mdnList.Add (md.Nummer);
                    }
                }

                if (sbList.Count > 0)
                    mdnList.RemoveAll (invalidSb);

                if (onlyAdresscodes != null)
                    mdnList.RemoveAll (invalidAdresscode);

                if (mdnList.Count == 0) {
                    return ret;
                }
            }

            // Berechnungen einlesen
            if (statusCallback != null)
                statusCallback ("Status der Steuererklärungen werden eingelesen");
            // Berechnungen arrive ordered by Mandant, so a new group starts whenever the number
            // changes; mdDict.Add would throw if a client number came back after another. Numbers
            // missing from the client cache get an InvalidMandant.
            foreach (var br in LoadBerechnungen (laufwerk, vonJahr, bisJahr, mdnList, sfList)) {
                var md = br.Mandant;
                if (md != lastMdNum) {
                    MandantBase m;
                    if (!alleMd.TryGetValue ((uint) md, out m)) {
                        m = new InvalidMandant ((uint) md);
                    }
                    lastMdNum = md;
                    currentMd = new MandantSteuerFaelle (m);
                    mdDict.Add (md, currentMd);
                    if (cancelled ())
                        return ret;
                }

                currentMd.AddBerechnung (br);
            }


            var count = 0;
            if (cancelled ())
                return ret;

            // Bescheiddaten einlesen, nur diese haben MN
            if (statusCallback != null)
                statusCallback ("Bescheide werden eingelesen");
            // Uses a remote Postbuch connection when one is available and otherwise a local one,
            // as the static loaders do.
            using (var rPbConn = VallaliaConnection.GetRemoteConnection (laufwerk, VallaliaDbTypEnum.Postbuch))
            using (var lPbConn = rPbConn == null ? new VallaliaDbConnection (laufwerk, VallaliaDbTypEnum.Postbuch, true) : null) {

                List<int> listTypes = null;

                // The Steuerfall filter is translated into the IDs of all assessment types whose
                // definition belongs to one of the requested Steuerfaelle. If none match, the list
                // is empty and LoadBescheide applies no type filter.
                if (sfList.Count > 0) {
                    listTypes = new List<int> ();
                    foreach (var def in BescheidDefinitionManager.LoadDefinition (laufwerk)) {
                        if (sfList.Contains (def.Steuerfall))
                            listTypes.Add (def.Id);
                    }
                }

                // Cancelled assessments are excluded and Gesperrt ones included. An empty client
                // list adds no client condition, and the same year range applies.
                var dict = LoadBescheide<FullBescheid> (laufwerk, lPbConn, rPbConn, false, true, listTypes, mdnList, null, null, null, DateTime.MinValue, DateTime.MaxValue, vonJahr, bisJahr, null, null);

                foreach (var bescheid in dict) {
                    var md = (int) bescheid.MdNummer;
                    // Clients that have assessments but no Berechnung get their group here.
                    if (!mdDict.TryGetValue (md, out currentMd)) {
                        MandantBase m;
                        if (!alleMd.TryGetValue ((uint) md, out m)) {
                            m = new InvalidMandant ((uint) md);
                        }
                        currentMd = new MandantSteuerFaelle (m);
                        mdDict.Add (md, currentMd);
                    }

                    currentMd.AddEreignis (bescheid);
                    if (((++count) % 20) == 0 && cancelled ())
                        return ret;
                }

                if (statusCallback != null)
                    statusCallback ("Änderungshistorie der Bescheide wird eingelesen");
                count = 0;
                // History is read for the whole year range regardless of client, and an entry is
                // used only if its assessment is in dict. The mdDict lookup cannot miss, because
                // every loaded assessment created its client entry above.
                foreach (var hist in LoadHistory<BescheidAenderung> (lPbConn, rPbConn, vonJahr, bisJahr)) {
                    FullBescheid fb;
                    if (dict.TryGetBescheid (hist.BescheidId, out fb)) {
                        fb.AddAenderung (hist);
                        mdDict[(int) fb.MdNummer].AddEreignis (hist);
                    }

                    if (((++count) % 20) == 0 && cancelled ())
                        return ret;
                }

                if (cancelled ())
                    return ret;

                if (statusCallback != null)
                    statusCallback ("Korrespondenz wird eingelesen");

                // Correspondence is matched to assessments in the same way as the history entries.
                foreach (var korr in LoadKorrespondenz<BescheidBrief> (lPbConn, rPbConn, vonJahr, bisJahr)) {
                    FullBescheid fb;
                    if (dict.TryGetBescheid (korr.BescheidId, out fb)) {
                        fb.AddBrief (korr);
                        mdDict[(int) fb.MdNummer].AddEreignis (korr);
                    }

                    if (((++count) % 20) == 0 && cancelled ())
                        return ret;
                }
            }

            // With includeEmptyMandanten, every client not marked Ausgetreten and inside the
            // filter (or every client when there is no filter) gets an entry and a plan via
            // CreatePlanung over the original steuerfaelle argument, which may be null. Otherwise
            // only the clients found so far get AutoPlanung up to bisJahr.
            if (includeEmptyMandanten) {
                if (statusCallback != null)
                    statusCallback ("Planung wird erstellt...");

                //zum schluss aus der Mandantendb die Mandanten ohne Bescheide nach
                foreach (var md in alleMd) {
                    if (!md.Ausgetreten && (mdnList.Count == 0 || mdnList.Contains (md.Nummer))) {
                        int mdNummer = (int) md.Nummer;
                        MandantSteuerFaelle dataMd;
                        if (!mdDict.TryGetValue (mdNummer, out dataMd)) {
                            dataMd = new MandantSteuerFaelle (md);
                            mdDict.Add (mdNummer, dataMd);
                        }
                        dataMd.CreatePlanung (steuerfaelle, vonJahr, bisJahr);
                    }
                }
            } else {
                foreach (var md in mdDict.Values) {
                    md.AutoPlanung (bisJahr);
                }
            }

            // Entries are added in the key order of the sorted dictionary.
            ret.AddRange (mdDict.Values);

            // Clears the status text once loading is done.
            if (statusCallback != null)
                statusCallback ("");

            return ret;

            // invalidSb and invalidAdresscode serve as RemoveAll predicates, and a client missing
            // from the cache is always removed. Adresscodes are lower-cased on both sides, so the
            // group match ignores case.
            bool cancelled () => cancelCallback == null ? false : cancelCallback ();
            bool invalidSb (uint mdnr) {
                return !alleMd.TryGetValue (mdnr, out var info) || !sbList.Contains ((int) info.StandardSachbearbeiter);
            }
            bool invalidAdresscode (uint mdnr) {
                return !alleMd.TryGetValue (mdnr, out var info) || !onlyAdresscodes.Contains (info.Adresscode.ToLower ());
            }
        }

        /// <summary>
        /// Sets a client's return status for one year and Steuerfall. ErkStatus None deletes the
        /// row; any other status updates the row, and inserts one when no row was updated. BRStatus
        /// is written as the status minus one, matching the plus one in LoadBerechnungen. The year
        /// must lie between 1900 and 2100 inclusive, and the client number must be at least 1.
        /// </summary>
        [CLSCompliant (false)]
        public static void SetBerechnungStatus (VallaliaDbConnection conn, int ownSbNum, uint mandant, int jahr, Steuerfaelle steuerfall, SteuerBerechnung.ErkStatus newStatus) {
            if (conn == null)
                throw new ArgumentNullException ("conn");

            if (mandant < 1)
                throw new ArgumentException (string.Format ("Ungültige Mandantennummer {0}.", mandant), "mandant");

            if (jahr < 1900 || jahr > 2100)
                throw new ArgumentOutOfRangeException ("jahr", jahr, string.Format ("Ungültige Jahreszahl {0}", jahr));

            if (!Enum.IsDefined(typeof(Steuerfaelle), steuerfall))
                throw new ArgumentException (string.Format ("Steuerfall {0} ungültig.", steuerfall));

            if (!Enum.IsDefined(typeof(SteuerBerechnung.ErkStatus), newStatus))
                throw new ArgumentException (string.Format ("Erklärungstatus {0} ungültig.", newStatus));

            if (newStatus == SteuerBerechnung.ErkStatus.None) {
                VallaliaDataConnector.ExecuteNonQuery (conn, "DELETE FROM Berechnungen WHERE Mandant = @Mandant AND Jahr = @Jahr AND Steuerart = @Steuerart", mandant, jahr, (int) steuerfall);
                return;
            }

            // DateTime.Now stamps the change in local time, together with the acting
            // Sachbearbeiter.
            if (VallaliaDataConnector.ExecuteNonQuery (conn, "UPDATE Berechnungen SET BRStatus = @BRStatus, Datum = @Datum, SbNr = @SbNr WHERE Mandant = @Mandant AND Jahr = @Jahr AND Steuerart = @Steuerart"
                , (int) newStatus - 1, DateTime.Now, ownSbNum, mandant, jahr, (int) steuerfall) == 0) {
                VallaliaDataConnector.ExecuteNonQuery (conn, "INSERT INTO Berechnungen (Steuerart, Jahr, Mandant, BRStatus, Datum, SbNr) VALUES (@Steuerart, @Jahr, @Mandant, @BRStatus, @Datum, @SbNr)"
                    , (int) steuerfall, jahr, mandant, (int) newStatus - 1, DateTime.Now, ownSbNum);
            }
        }

        #region Bescheidänderungen
        /// <summary>
        /// Appends a history row with an ID from GetNewID for BescheidHist. Values are bound
        /// positionally in the order of the column list, with Wann set to the current local time.
        /// </summary>
        public static void AddHistoryEntry (VallaliaDbConnection pbuch, int bescheidId, int sbNum, BescheidAenderungen was, string von, string auf, string kommentar) {
            VallaliaDataConnector.ExecuteNonQuery (pbuch, "INSERT INTO BescheidHist (ID, BescheidID, SB, Wann, Was, Von, Auf, Kommentar) VALUES (?, ?, ?, ?, ?, ?, ?, ?)",
                VallaliaDbUtils.GetNewID (pbuch, "BescheidHist"), bescheidId, sbNum, DateTime.Now,
                was, von, auf, kommentar);
        }
        #endregion
        #region Einsprüche
        /// <summary>
        /// Records an objection on an assessment inside one transaction. A plain Rechtsbehelf is
        /// stored with Behelfsart None, kinds from EAnHzNv to EAnAntrag are stored as given, and
        /// anything else is rejected. The assessment must exist and must not be cancelled. Its
        /// Erledigung becomes Rechtsbehelf and RechtsbehelfAm the database's DATE(), and a
        /// BescheidEinspruch row links the objection ID.
        /// </summary>
        public static void AddEinspruch (string laufwerk, VallaliaDbConnection pbuch, int bescheidId, BescheidStatus rechtsbehelfsart, long einspruchsId, EinspruchVerwaltungsakt einspruchsart) {
            ArgChecker.CheckLaufwerk (laufwerk);
            if (pbuch == null)
                throw new ArgumentNullException ("pbuch");

            if (einspruchsId < 1)
                throw new ArgumentException ("EinspruchsId ungütlig.", "einspruchsId");

            BescheidStatus newState;
            if (rechtsbehelfsart == BescheidStatus.Rechtsbehelf)
                newState = BescheidStatus.None;
            else if (rechtsbehelfsart >= BescheidStatus.EAnHzNv && rechtsbehelfsart <= BescheidStatus.EAnAntrag)
                newState = rechtsbehelfsart;
            else
                throw new ArgumentException (string.Format ("Rechtsbehelfsart {0} ungültig.", rechtsbehelfsart), "rechtsbehelfsart");

            if (!Enum.IsDefined (typeof (EinspruchVerwaltungsakt), einspruchsart))
                throw new InvalidEnumArgumentException ("einspruchsart", (int) einspruchsart, typeof (EinspruchVerwaltungsakt));

            if (einspruchsart == EinspruchVerwaltungsakt.None)
                throw new ArgumentException ("Verwaltungsakt ist nicht angegeben.", "einspruchsart");

            // LoadBescheid runs on the same connection inside the transaction. If StartTransaction
            // returns null, the statements run without a transaction and nothing is committed
            // explicitly; an exception before Commit leaves the transaction uncommitted.
            using (var transaction = pbuch.StartTransaction ()) {
                var bescheid = LoadBescheid<BescheidBase> (laufwerk, pbuch, bescheidId);
                if (bescheid == null)
                    throw new ArgumentException (string.Format ("Ein Bescheid mit der Nummer {0} wurde nicht gefunden.", bescheidId), "bescheidId");
                if (bescheid.Storniert)
                    throw new InvalidOperationException ("Für stornierte Bescheide kann kein Einspruch eingelegt werden.");

                using (var command = pbuch.CreateCommand ("UPDATE Bescheide SET Erledigung = ?, Behelfsart = ?, RechtsbehelfAm = DATE() WHERE ID = ?", CommandType.Text)) {
                    command.AddParameter (DbType.Int32, (string) null, ParameterDirection.Input).Value = (int) BescheidErledigungsArten.Rechtsbehelf;
                    command.AddParameter (DbType.Int32, (string) null, ParameterDirection.Input).Value = (int) newState;
                    command.AddParameter (DbType.Int32, (string) null, ParameterDirection.Input).Value = bescheidId;
                    command.ExecuteNonQuery ();
                }
                using (var command = pbuch.CreateCommand ("INSERT INTO BescheidEinspruch (BescheidId, EinspruchId, Beschreibung) VALUES (?, ?, ?)", CommandType.Text)) {
                    command.AddParameter (DbType.Int32, (string) null, ParameterDirection.Input).Value = bescheidId;
                    // The objection ID goes through a Currency parameter, and
                    // LoadEinspruchBescheidIds reads it back with GetDecimal and a cast to long.
                    command.AddParameter (DbType.Currency, (string) null, ParameterDirection.Input).Value = einspruchsId;
                    // The stored description is the text produced by the enum's TypeConverter for
                    // einspruchsart.
                    command.AddParameter (DbType.String, (string) null, ParameterDirection.Input).Value = TypeDescriptor.GetConverter (typeof (EinspruchVerwaltungsakt)).ConvertToString (einspruchsart);
                    try {
                        command.ExecuteNonQuery ();
                    } catch (DbException e) when (VallaliaDbUtils.IsConstraintException (e)) {
                        throw new InvalidOperationException ("Der Einspruch wurde bereits dem Bescheid zugeordnet.", e);
                    }
                }

                if (transaction != null)
                    transaction.Commit ();
            }
        }

        /// <summary>
        /// Maps objection IDs to assessment IDs from BescheidEinspruch, using a Postbuch connection
        /// opened for this call. A null or empty filter loads all links; if one objection ID
        /// appears in several rows, the last one read wins.
        /// </summary>
        public static Dictionary<long, int> LoadEinspruchBescheidIds (string laufwerk, IEnumerable<long> einspruchIds = null) {
            ArgChecker.CheckLaufwerk (laufwerk);
            var query = "SELECT EinspruchId, BescheidId FROM BescheidEinspruch";
            if (einspruchIds != null && einspruchIds.Any ()) {
                query += " WHERE EinspruchId IN (" + VallaliaDbUtils.JoinCollection (einspruchIds) + ")";
            }
            var ret = new Dictionary<long, int> ();

            using (var adr = new VallaliaDbConnection (laufwerk, VallaliaDbTypEnum.Postbuch, true)) {
                using (var cmd = adr.CreateCommand (query, CommandType.Text)) {
                    using (var reader = cmd.ExecuteReader (CommandBehavior.SingleResult | CommandBehavior.SequentialAccess)) {
                        while (reader.Read ()) {
                            // Read as decimal and narrowed to long, matching the Currency
                            // parameter used by AddEinspruch.
                            ret[(long) reader.GetDecimal (0)] = reader.GetInt32 (1);
                        }
                    }
                }
            }

            return ret;
        }
        #endregion
        #endregion

        #region Bescheidanlage, -änderung, Versand
        /// <summary>
        /// Yields history rows for assessments whose VZR lies in the year range, with bounds set as
        /// in LoadBescheide (0 means no bound). Rows whose Was code is not defined in
        /// BescheidAenderungen are skipped. Remote and local sources are handled as in the core
        /// loader, and nothing is read until enumeration starts.
        /// </summary>
        internal static IEnumerable<T> LoadHistory<T> (VallaliaDbConnection lpostbuch, RemoteConnection rpostbuch, int vonJahr, int bisJahr) where T : BescheidAenderung, new () {
            var query = "SELECT BescheidHist.ID, BescheidHist.BescheidID, BescheidHist.SB, BescheidHist.Wann, BescheidHist.Was, BescheidHist.Von, BescheidHist.Auf, BescheidHist.Kommentar FROM BescheidHist INNER JOIN Bescheide ON BescheidHist.BescheidID = Bescheide.ID WHERE ";

            if (vonJahr > 0)
                query += "Bescheide.VZR >= " + vonJahr + " AND ";

            if (bisJahr > 0) {
                query += "Bescheide.VZR <= " + bisJahr + ".12" + " AND ";
            }

            query = Strings.CutWhereAnd (query);

            using (var reader = rpostbuch?.ExecuteQuery (query).CreateDataReader () ?? lpostbuch.ExecuteReader (query)) {
                while (reader.Read ()) {
                    var typ = reader.GetInt (4);
                    if (Enum.IsDefined (typeof (BescheidAenderungen), typ)) {
                        var ret = new T () {
                            Aenderung = (BescheidAenderungen) typ,
                            Id = reader.GetInt (0),
                            BescheidId = reader.GetInt (1),
                            SbNummer = reader.GetInt (2),
                            Datum = reader.GetDateTime (3),
                            OldValue = reader.GetString (5),
                            NewValue = reader.GetString (6),
                            Kommentar = reader.GetString (7)
                        };
                        yield return ret;
                    }
                }
            }
        }

        /// <summary>
        /// Yields letters linked to assessments in the year range. Anlagen and Postbuch are
        /// left-joined, so letters without an attachment are still returned, with null attachment
        /// and Sachbearbeiter columns.
        /// </summary>
        internal static IEnumerable<T> LoadKorrespondenz<T> (VallaliaDbConnection lpostbuch, RemoteConnection rpostbuch, int vonJahr, int bisJahr) where T : BescheidBrief, new () {
            var query = "SELECT BescheidKorr.Datum, BescheidKorr.DocName, BescheidKorr.TemplateName, BescheidKorr.AnAdresscode, BescheidKorr.AnlageID, BescheidKorr.BereichNr, BescheidKorr.BescheidID, BescheidKorr.PbAttID, Postbuch.ID, Postbuch.Pb, Anlagen.Sachbearbeiter FROM ((BescheidKorr INNER JOIN Bescheide ON Bescheide.ID = BescheidKorr.BescheidID) LEFT JOIN Anlagen ON BescheidKorr.PbAttID = Anlagen.ID) LEFT JOIN Postbuch ON Anlagen.Pb = Postbuch.Pb AND Anlagen.BelegID = Postbuch.ID WHERE ";

            if (vonJahr > 0)
                query += "Bescheide.VZR >= " + vonJahr + " AND ";

            if (bisJahr > 0) {
                query += "Bescheide.VZR <= " + bisJahr + ".12" + " AND ";
            }

            query = Strings.CutWhereAnd (query);

            using (var reader = rpostbuch?.ExecuteQuery (query).CreateDataReader () ?? lpostbuch.ExecuteReader (query)) {
                while (reader.Read ()) {
                    var ret = new T () {
                        BescheidId = reader.GetInt (6),
                        Datum = reader.GetDateTime (0),
                        DocName = reader.GetString (1),
                        EmpfaengerAdresscode = reader.GetString (3)
                    };
                    // The argument order differs from the column order: BereichNr (5), AnlageID
                    // (4), PbAttID (7), Postbuch.Pb (9), Postbuch.ID (8).
                    ret.SetAttIDs (reader.GetInt (5), reader.GetInt (4), reader.GetInt (7), (Postbuecher) reader.GetInt (9), reader.GetInt (8));
                    ret.TemplateName = reader.GetString (2);
                    ret.SbNummer = reader.GetInt (10);
                    yield return ret;
                }
            }
        }
        #endregion

        /// <summary>
        /// Placeholder for client numbers that appear in Berechnungen or Bescheide but are missing
        /// from the client cache. Its Name says the client was not found, so the data still shows
        /// up in the result.
        /// </summary>
        class InvalidMandant : MandantBase {
            internal InvalidMandant (uint nummer) {
                Nummer = nummer;
                Name = "Mandant Nummer " + nummer + " nicht gefunden";
            }
        };
    }
}
