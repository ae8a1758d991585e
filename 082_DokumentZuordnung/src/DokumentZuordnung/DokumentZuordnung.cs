/*
 * Moves client documents between a web portal and the local master database and client folders.
 * Init sets up logging, licence flags, the office GUID and the client list. DownloadDocsPhp then
 * takes an exclusive lock, fetches the portal's document list and lets DDExec store each document
 * in MandantenDokumente, or on disk for receipts. SaveKtoAndDTAus next writes statement, import,
 * DTAUS and SEPA files into each client's folder and marks those rows 'F'; rows with 'F' are then
 * deleted on the portal and locally, and BelegMaster receipts can be fetched last. UploadDocsPhp
 * sends local files to the portal and notifies the client by mail. Public calls that run
 * CheckState need a successful Init, which also creates the shared status display St.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Data;
using System.Data.Common;
using System.ComponentModel;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using Vallalia.Kanzlei.Portal;
using Vallalia.Security;
using Vallalia.Common;
using Vallalia.Diagnostics;
using Vallalia.Data;
using VallaliaBasis;
using Microsoft.VisualBasic;
using Microsoft.VisualBasic.Compatibility.VB6;


namespace DokumentZuordnung
{
	/// <summary>
	/// One session object: Init must run before the other public members, and Dispose or the
	/// finalizer closes the log file, drops the client list and shuts down the status display.
	/// </summary>
	public class DokumentZuordnung:IDisposable
	{
		
		/// <summary>
		/// Der Pfad der App
		/// </summary>
		private string mAppDrv;

		/// <summary>
		/// Client list loaded in Init; MdConn reads it to test whether a client's database is
		/// reachable, and CleanUpConns sets it back to null.
		/// </summary>
		private Vallalia.Stamm.Mandanten mands;

		/// <summary>
		/// Set to true only at the end of Init; CheckState throws InvalidOperationException while
		/// it is false, so a failed Init leaves the instance unusable.
		/// </summary>
		private bool Initialized;
		/// <summary>
		/// Static, so it is shared by every instance in the process: while SaveKtoAndDTAus is
		/// running, a second call from any instance logs a message and returns at once without
		/// writing files.
		/// </summary>
		private static bool VerteilungAktiv;
		
		/// <summary>
		/// Office GUID as a string, read in Init and sent with every portal call: list, download,
		/// delete, upload and mail.
		/// </summary>
		private string KdGUID;
		/// <summary>
		/// Form, die die Dokumentenzuordnung aufgerufen hat.
		/// </summary>
		/// <remarks></remarks>
		private IWin32Window mOwner;

		/// <summary>
		/// BelegMaster licence result from Init; DownloadDocsPhp fetches BelegMaster receipts only
		/// when this is true.
		/// </summary>
		private bool BMLizenz;

		/// <summary>
		/// Status display used by all long operations and handed to BelegMasterTransfer; ClearState
		/// shuts it down at the end of each operation, and Class_Terminate_Renamed sets it to null.
		/// </summary>
		private Status St;

		/// <summary>
		/// Main log, created in Init and passed by ref into the portal helpers; while it is null,
		/// LogContent writes to alternateLogFile instead.
		/// </summary>
		private LogFile logfile;
		/// <summary>
		/// Fallback log named after the machine, placed under winhmd\daten\logs\transfers on the
		/// application drive; Init deletes it at the start of each session.
		/// </summary>
		private string alternateLogFile;

		#region IDISposable Support
		/// <summary>
		/// Set by Dispose so that the finalizer does not run Class_Terminate_Renamed a second time.
		/// </summary>
		private bool IsDisposed;

		/// <summary>
		/// The finalizer closes the log only when Dispose has not already cleared it. The closing
		/// message is written before Flush and Close so that it still reaches the file.
		/// </summary>
		~DokumentZuordnung()
		{
			if (logfile != null)
			{
				LogContent(LogEntryType.Info, "DokumentZuordnung wird aufgeräumt...");
				logfile.Flush();
				logfile.Close();
				logfile.Dispose();
				logfile = null;
			}
			if (!this.IsDisposed)
			{
				Class_Terminate_Renamed();
			}
		}

		/// <summary>
		/// Runs the same cleanup as the finalizer. The finalizer still runs later, but it then
		/// finds logfile null and IsDisposed true, so it does nothing.
		/// </summary>
		public void Dispose()
		{
			Class_Terminate_Renamed();
			this.IsDisposed = true;
		}
		#endregion

		/// <summary>
		/// Konvertiert LocalDocTypes nach DokumentenArten
		/// </summary>
		/// <param name="LocalType"></param>
		/// <returns></returns>
		/// <remarks></remarks>
		private DokumentenArten FromLocalType(LocalDocTypes LocalType)
		{
			// Maps a local type to the portal type used for uploads. Any other value, for example
			// dtAlle or dtBelegMaster, throws ArgumentOutOfRangeException, which UploadDocsPhp
			// catches and shows before anything is uploaded.
			DokumentenArten _FromLocalType = DokumentenArten.daNone;
			switch (LocalType)
			{
				case LocalDocTypes.dtBeleg:
					_FromLocalType = DokumentenArten.daRechnungswesen;
					break;
				
				case LocalDocTypes.dtKtoAuszug:
					_FromLocalType = DokumentenArten.daKtoAuszug;
					break;
				
				case LocalDocTypes.dtImportdatei:
					_FromLocalType = DokumentenArten.daFibuImport;
					break;
				case LocalDocTypes.dtDTAUS:
					_FromLocalType = DokumentenArten.daDTAUS;
					break;
				case LocalDocTypes.dtSepaXml:
					_FromLocalType = DokumentenArten.daSepaXml;
					break;
				case LocalDocTypes.dtStBescheide:
					_FromLocalType = DokumentenArten.daStBescheide;
					break;
				case LocalDocTypes.dtKanzlei:
					_FromLocalType = DokumentenArten.daKanzlei;
					break;
				case LocalDocTypes.dtLohnGehalt:
					_FromLocalType = DokumentenArten.daLohnGehalt;
					break;
				case LocalDocTypes.dtStbExport:
					_FromLocalType = DokumentenArten.daStbExport;
					break;
				default:
					throw new ArgumentOutOfRangeException("Dokumententyp " + LocalType + " kann in diesem Zusammenhang nicht verwendet werden.");
			}
			return _FromLocalType;
		}

		/// <summary>
		/// Mandanten-Connection
		/// </summary>
		/// <param name="MdNr"></param>
		/// <returns></returns>
		/// <remarks></remarks>
		private DbConnection MdConn(uint MdNr)
		{
			DbConnection _MdConn = null;
			// The connection is created only after Tools.DbErreichbar approves the client taken
			// from mands; otherwise an ArgumentException is thrown. Because mands is null before
			// Init and after cleanup, this needs an initialized instance.
			if (Tools.DbErreichbar(this.mands.GetMandant(MdNr)))
			{
				_MdConn = new VallaliaDbConnection(mAppDrv, VallaliaDbTypEnum.dtMandDB, MdNr, false);
			}
			else
			{
				throw new ArgumentException("Die Datenbank des Mandanten ist von diesem Arbeitspaltz aus nicht erreichbar.");
			}
			return _MdConn;
		}


		/// <summary>
		/// Abholung vom Zentral-Server aktivieren, lesend alle Dokumente in
		/// die Datenbank des Mandanten laden.
		/// </summary>
		/// <value></value>
		/// <returns></returns>
		/// <remarks></remarks>
		public bool ZentralAbruf
		{
			get
			{
				CheckState();
				// The setting is read from vallalia.cfg on the drive letter of mAppDrv. A missing
				// value defaults to 0, which means no central retrieval.
				return Tools.GetIntFromIniString("Einstellungen", "PortalZentral", Strings.Left(this.mAppDrv, 1) + ":\\winhmd\\programm\\vallalia.cfg", 0) != 0;
			}
			set
			{
				CheckState();
				// The setter checks the state and then always throws NotImplementedException.
				throw new NotImplementedException("ZentralAbruf -> set");
			}
		}

		#region "Wodurch ist diese Instanz zu initialisieren?"
		/// <summary>
		/// Logging is set up first so that every later step can be logged, followed by the owner
		/// window, the licence data and the client list. There is no try block, so an exception
		/// from any step reaches the caller and leaves Initialized false.
		/// </summary>
		public bool Init(string AppDrv, IWin32Window OwnerForm)
		{
			
            this.logfile = new LogFile(AppDrv, "DokumentenZuordnung", 14, 100);
            this.alternateLogFile = System.IO.Path.Combine(AppDrv, "winhmd\\daten\\logs\\transfers\\" + System.Environment.MachineName + ".txt");
            // Deleting the machine's fallback log at each Init means it holds only entries from
            // the current session. A failed delete is ignored, and new entries are then appended
            // to the old content.
            if (System.IO.File.Exists(this.alternateLogFile))
            {
                try
                {
                    System.IO.File.Delete(this.alternateLogFile);
                }
                catch { }
            }

			LogContent(LogEntryType.Info, "Instanz wird erstellt...");
			
			// Without an owner, the currently active form becomes the parent of the status window
			// and message boxes; Form.ActiveForm is null when none of the application's forms is
			// active.
			if (OwnerForm != null)
			{
				this.mOwner = OwnerForm;
			}
			else
			{
				this.mOwner = Form.ActiveForm;
			}
			
			bool _Init = false;
			// Initialized is cleared before setup begins, so a repeated Init that throws part way
			// through leaves CheckState-guarded calls rejected.
			this.Initialized = false;
			CleanUpConns();
			this.mAppDrv = AppDrv;
			St = new Status();
			St.Owner = this.mOwner;
			St.StatusText = "Datenbankverbindungen werden aufgebaut";
			// This GUID identifies the office to the portal in every later list, download, delete,
			// upload and mail call.
			this.KdGUID = Vallalia.Common.VallaliaLizenz.KanzleiGuid(AppDrv).ToString();
			this.BMLizenz = BelegMaster.LizenzOk(AppDrv, 5300, 102);
			this.mands = Vallalia.Stamm.MandantenManager.GetMandanten(AppDrv);
			this.Initialized = true;
			_Init = true;

			
			// The date, assembly version and file version are logged so that each session's log
			// shows which build was running.
			LogContent(LogEntryType.Info, System.DateTime.Now.ToLongDateString());
			System.Reflection.Assembly ass = System.Reflection.Assembly.GetExecutingAssembly();
			if (ass != null)
			{
				string ver = System.Diagnostics.FileVersionInfo.GetVersionInfo(ass.Location).FileVersion;
				System.Reflection.AssemblyName an = ass.GetName();
				if (an != null)
				{
					LogContent(LogEntryType.Info, string.Format("Assembly-Version: {0}, File-Version: {1}", an.Version.ToString(), ver));
				}
			}
			LogContent(LogEntryType.Info, "Instanz wurde erstellt.");
			return _Init;
		}
		#endregion

		/// <summary>
		/// Schreibt einen Eintrag in die Logdatei. Ist diese nicht verfügbar, wird in die alternative Logdatei geschrieben.
		/// </summary>
		/// <param name="typeToLog"></param>
		/// <param name="message"></param>
		/// <param name="appendStackTrace"></param>
		private void LogContent(LogEntryType typeToLog, string message, bool appendStackTrace = false)
		{
			// Each entry is flushed at once. If writing fails, the entry goes to the fallback file
			// together with the exception message, and errors there are swallowed, so logging
			// never throws to its caller.
			if (logfile != null)
			{
				try
				{
					logfile.LogEntry(typeToLog, message, appendStackTrace);
					logfile.Flush();
				}
				catch (Exception ex)
				{
					if (!string.IsNullOrEmpty(alternateLogFile))
					{
						try
						{
							File.AppendAllText(alternateLogFile, string.Format("{0} : {1}\r\nverursachte: {2}", typeToLog.ToString(), message, ex.Message));
						}
						catch { }
					}
				}
			}
			else if (!string.IsNullOrEmpty(alternateLogFile))
			{
				// Reached when logfile is null, for example after cleanup. Before Init,
				// alternateLogFile is also null, so the entry is dropped.
				try
				{
					File.AppendAllText(alternateLogFile, string.Format("{0} : {1}", typeToLog.ToString(), message));
				}
				catch { }
			}
		}

		/// <summary>
		/// dtAlle means no type filter: DocsFoundEx then receives an empty params array and adds no
		/// IN clause to its count.
		/// </summary>
		public bool DocsFound(int MdNr, LocalDocTypes Dokumententyp = LocalDocTypes.dtAlle)
		{
			LogContent(LogEntryType.Info, "Methode DocsFound wird gestartet...");
			bool _DocsFound = false;
			if (Dokumententyp != LocalDocTypes.dtAlle) {
				_DocsFound = this.DocsFoundEx(MdNr, Dokumententyp);
			} else {
				_DocsFound = this.DocsFoundEx(MdNr);
			}
			LogContent(LogEntryType.Info, "Methode DocsFound beendet...");
			return _DocsFound;
		}

		/// <summary>
		/// Ist mind. ein Dokument des angegebenen Mandanten vorhanden?
		/// </summary>
		/// <param name="MdNr"></param>
		/// <param name="Dokumententypen"></param>
		/// <returns></returns>
		public bool DocsFoundEx(int MdNr, params LocalDocTypes[] Dokumententypen)
		{
			// Returns true when at least one row with status 'D' exists for the client, counted
			// after an optional download.
			bool _DocsFound = false;
			bool BelegMaster = false;
			CheckState();
			LogContent(LogEntryType.Info, "Methode DocsFoundEx wird gestartet...");
			// If dtBelegMaster is in the list, the download also fetches BelegMaster receipts. The
			// type still goes into the IN filter below.
			if (Dokumententypen != null)
			{
				foreach (LocalDocTypes t in Dokumententypen)
				{
					if (t == LocalDocTypes.dtBelegMaster)
					{
						BelegMaster = true;
						break;
					}
				}
			}
			// Unless central retrieval is configured, a full download runs first so that the count
			// includes newly fetched documents. That download needs the lock and may show dialogs,
			// and its result is ignored here.
			if (!ZentralAbruf)
			{
				DownloadDocsPhp(MdNr, BelegMaster);
			}
			// The count only covers rows with status 'D', meaning downloaded and not yet
			// processed, for the given client in the master database.
			using (VallaliaDbConnection c = new VallaliaDbConnection(this.mAppDrv, Vallalia.Data.VallaliaDbTypEnum.dtStammDB, true))
			{
				string sql =  "SELECT COUNT(*) FROM MandantenDokumente WHERE status = @status AND mandant = @mandant";
				List<object> paras = new List<object>();
				paras.Add("D");
				paras.Add(MdNr);
				if (Dokumententypen != null && Dokumententypen.Length > 0)
				{
					sql +=  " AND Typ IN (";
					foreach (LocalDocTypes t in Dokumententypen)
					{
						sql = sql + (int)t + ", ";
					}
					// Each type is appended as its integer followed by ", "; Strings.Left then
					// removes the last two characters before ")" is added. For two types a and b,
					// "Typ IN (a, b, " becomes "Typ IN (a, b)".
					sql = Strings.Left(sql, Strings.Len(sql) - 2) + ")";
				}
				using (DbDataReader rs = VallaliaDataConnector.ExecuteReader(c, sql, paras.ToArray()))
				{
					if (rs.Read())
					{
						_DocsFound = (VallaliaSQLValues.GetInt(rs, 0) > 0);
					}
					rs.Close();
				}
			}
			// ClearState closes the status display. If the query throws, this line is skipped and
			// the exception reaches the caller.
			ClearState();
			return _DocsFound;
		}

		/// <summary>
		/// Lädt die Dokumente ohne BelegMaster-Synchronisation herunter.
		/// </summary>
		public int DownloadDocs(int OnlyMd = 0)
		{
			LogContent(LogEntryType.Info, "Methode DownloadDocs wird gestartet...");
			int _DownloadDocs = 0;
			// Passing false skips BelegMaster receipts; the result is the document count, or -1
			// when the run failed.
			_DownloadDocs = this.DownloadDocsPhp(OnlyMd, false);
			return _DownloadDocs;
		}

		/// <summary>
		/// Prüft, ob in einer gegebenen Liste von Mandanten-Nummern ein Mandant mit gegebener Mandanten-Nummer enthalten ist.
		/// </summary>
		/// <param name="MandantenList">Liste der zu prüfenden Mandantennummern</param>
		/// <param name="Mandant">Mandanten Nummer, auf die verglichen wird</param>
		/// <param name="AllowNull">true, wenn die Mandanten-Nummer 0 immer als enthalten gelten soll.</param>
		/// <returns>
		/// true falls der Mandant enthalten ist, ansonsten false.
		/// </returns>
		private bool ContainsMandant(List<int> MandantenList, int Mandant, bool AllowNull)
		{
			bool _ContainsMand = false;
			int IdentWith;
			try
			{
				_ContainsMand = false;
				// When AllowNull is set, client number 0 is accepted without searching the list;
				// the download treats OnlyMd 0 as a run over all clients. Any exception is shown
				// to the user and gives false.
				if ((AllowNull) && (Mandant == 0))
				{
					_ContainsMand = true;
				}
				else
				{
					IdentWith = 0;
					foreach (int i in MandantenList)
					{
						if (i == Mandant) 
						{
							IdentWith = i;
							break;
						}
					}
					_ContainsMand = (IdentWith == Mandant);
				}
			}
			catch (Exception ex)
			{
				ExceptionHandler.Show(this.mOwner, ex);
			}
			return _ContainsMand;
		}

		[Obsolete("nicht mehr verwenden, wird auf DownloadDocsPhp umgeleitet!", false)]
		public int DownloadDocsEx(int OnlyMd = 0, bool BelegMaster = true)
		{
			// Forwards the arguments unchanged and logs a warning, so the log records each
			// remaining use of this entry point.
			LogContent(LogEntryType.Warning, "DownloadDocsEx wurde aufgerufen!");
			return this.DownloadDocsPhp(OnlyMd, BelegMaster);
		}

		/// <summary>
		/// Lädt die Dokumente vom Portal herunter.
		/// Der Parameter BelegMaster teilt der Methode mit, ob zusätzlich die Belege von BelegMaster
		/// heruntergeladen werden sollen.
		/// Die Methode kehrt mit -1 zurück, wenn der Abruf nicht durchgeführt werden konnte, ansonsten
		/// mit der Anzahl der geladenen Dokumente.
		/// </summary>
		[ReadWriteDbAccess]
		[UsesTable(VallaliaDbTypEnum.dtStammDB, "Mandanten")]
		[UsesTable(VallaliaDbTypEnum.dtStammDB, "MandantenDokumente")]
		public int DownloadDocsPhp(int OnlyMd = 0, bool BelegMaster = true)
		{
			// Opens one master database connection for the whole run and disposes it at the end.
			// The private overload closes and reopens it between its stages.
			int _DownloadDocsPhp = 0;
			using (VallaliaDbConnection dbcOrg = new VallaliaDbConnection(mAppDrv,VallaliaDbTypEnum.dtStammDB,false))
			{
				_DownloadDocsPhp = DownloadDocsPhp(dbcOrg, OnlyMd, BelegMaster);
			}

			return _DownloadDocsPhp;
		}

		/// <summary>
		/// Returns 0 when another holder has the lock. It returns -1 when the login data or client
		/// list cannot be obtained, or when an exception is caught. Otherwise it returns the number
		/// of documents handled by DDExec plus the BelegMaster receipts.
		/// </summary>
		private int DownloadDocsPhp(VallaliaDbConnection dbcOrg, int OnlyMd = 0, bool BelegMaster = true)
		{
			int _DownloadDocsPhp = 0;
			// The name passed to the lock is the client number for a single-client run and the
			// signed-in user's name for a run over all clients. GetSachbearbeiterName throws
			// AccessDeniedException when nobody is signed in.
			string sbName = OnlyMd.ToString();
			if (OnlyMd == 0)
			{
				sbName = this.GetSachbearbeiterName();
			}
			WMLock wml = null;
			// A non-null wml means the lock is already held, and the warning names that holder's
			// user and PC. Only a run over all clients shows a dialog; a single-client run only
			// logs the warning.
			using (WMLock.CreateExclusive(this.mAppDrv, "DownloadDocs", "DokumentZuordnung", sbName, out wml))
			{
				if (wml != null)
				{
					string info = string.Format("Methode Dokumente herunterladen kann nicht ausgeführt werden!\r\nEs wird bereits durch {0} an PC {1} ausgeführt.", wml.UserName, wml.PCName);
					LogContent(LogEntryType.Warning, info);
					if (OnlyMd == 0)
					{
						Tools.RtfMsg(info, MessageBoxIcon.Warning, "Zugangskonflikt beim Abrufen der Dokumente, bitte erneut versuchen!", this.mOwner);
					}
				}
				else
				{
					LogContent(LogEntryType.Info, "Methode DownloadDocsPhp wird gestartet...");
					string SQL = null;
					string MsgTxt = null;
					int CountDocs = 0;
					int MdNr = OnlyMd;
					DokumentenArten DocType = DokumentenArten.daNone;
					bool lSonst = false;
					int lPartner = 0;
					List<int> MandantenList = null;
					bool _DemoVersion;

					CheckState();

					try
					{
						// From here on, -1 is the result for every early return.
						_DownloadDocsPhp = -1;

						St.StatusText = "Verbindung zur Portaldatenbank wird aufgebaut...";
						MandantenList = new List<int>();
						// Fills lSonst, lPartner and MandantenList for OnlyMd from the portal
						// login data; if that fails, an error box is shown and -1 is returned.
						if (!PortalConnection.GetLoginDataAndFillMandList(mAppDrv, KdGUID, this.mOwner, OnlyMd, ref lSonst, ref lPartner, ref MandantenList, ref logfile))
						{
							Tools.RtfMsg("Konnte Verbindungsdaten nicht ermitteln!", MessageBoxIcon.Error, "Verbindung Portal", this.mOwner);
							return _DownloadDocsPhp;
						}
						if (MandantenList == null)
						{
							_DownloadDocsPhp = CleanUpDownDocsPhp();
							return _DownloadDocsPhp;
						}
						// A requested client that is missing from the portal's list is added, so
						// DDExec still accepts that client's documents.
						if ((OnlyMd > 0) && (!ContainsMandant(MandantenList, OnlyMd, true)))
						{
							MandantenList.Add(OnlyMd);
						}
						if (!ContainsMandant(MandantenList, OnlyMd, true))
						{
							_DownloadDocsPhp = CleanUpDownDocsPhp();
							return _DownloadDocsPhp;
						}
						St.StatusText = "Herunterladen von neuen Dokumenten ...";
						DtsFibdkManager fibdkManager = new DtsFibdkManager();
						List<DtsFibdkDokument> docs = new List<DtsFibdkDokument>();

						// A run over all clients requests the list with the flag set to true and
						// sorts it. A single-client run passes false and keeps the portal's order.
						if (MdNr == 0)
						{
							LogContent(LogEntryType.Info, "Dateiliste ermitteln...");
							List<DtsFibdkDokument> jsonDocs = fibdkManager.DocList("0", KdGUID, MdNr.ToString(), true, (this.logfile != null) ? this.logfile.PathName : string.Empty
							                                                       , out _DemoVersion);
							if (_DemoVersion)
							{
								LogContent(LogEntryType.Warning, "Es wird ein neues Script getestet!");
							}

							// The SQL text is passed to DDExec by ref, and DDExec reuses the
							// variable for its own queries.
							SQL = "SELECT ID, filename, description, filesize, mdnr, userid, art, status, bin_data, datum FROM binary_data WHERE Status = 0";
							if (OnlyMd > 0)
							{
								SQL += " AND MdNr = " + OnlyMd;
							}
							foreach (DtsFibdkDokument doc in jsonDocs)
							{
								if ((OnlyMd == 0) || (doc.MandNr == OnlyMd))
								{
									docs.Add(doc);
								}
							}
							St.MaxProgress = 0;
							St.StatusText = "Liste geladen, sortieren ...";
							LogContent(LogEntryType.Info, "Liste geladen, sortieren...");
							// Sorting by client number first puts each client's documents
							// together, so DDExec opens a new client connection and folder only
							// when the number changes. Within a client, documents are ordered by
							// type, then document ID, then file size.
							docs.Sort((DtsFibdkDokument x, DtsFibdkDokument y) =>
							{
								//By MandantNumber
								int r = x.MandNr.CompareTo(y.MandNr);
								if (r == 0)
								{
									r = x.Art.CompareTo(y.Art);
								}
								if (r == 0)
								{
									r = x.DokumentID.CompareTo(y.DokumentID);
								}
								if (r == 0)
								{
									r = x.Filesize.CompareTo(y.Filesize);
								}
								return r;
							});
							St.StatusText = "Herunterladen von neuen Dokumenten ...";
							LogContent(LogEntryType.Info, "Herunterladen von neuen Dokumenten...");
						}
						else
						{
							LogContent(LogEntryType.Info, "Dateiliste ermitteln...");
							List<DtsFibdkDokument> jsonDocs = fibdkManager.DocList("0", KdGUID, MdNr.ToString(), false, (this.logfile != null) ? this.logfile.PathName : string.Empty, out _DemoVersion);
							if (_DemoVersion)
							{
								LogContent(LogEntryType.Warning, "Es wird ein neues Script getestet!");
							}
							SQL = "SELECT ID, filename, description, filesize, mdnr, userid, art, status, bin_data, datum FROM binary_data WHERE Status = 0";
							if (OnlyMd > 0)
							{
								SQL += " AND MdNr = " + OnlyMd;
							}
							foreach (DtsFibdkDokument doc in jsonDocs)
							{
								if ((OnlyMd == 0) || (doc.MandNr == OnlyMd))
								{
									docs.Add(doc);
								}
							}
						}
						// MdNr is reset to 0 so that DDExec treats the first document as a change
						// of client and opens that client's connection. After the call, it holds
						// the last client number processed.
						MdNr = 0;
						// DDExec returns false when the user cancels at a duplicate prompt. That
						// result is not checked here, so the later stages still run.
						DDExec(ref dbcOrg, OnlyMd, ref SQL, ref CountDocs, ref MdNr, ref DocType, lPartner, MandantenList, fibdkManager, ref docs);
						dbcOrg.Close();
						dbcOrg.Open();

						LogContent(LogEntryType.Info, "prüfe auf Kontoauszüge und DTAUS-Dateien...");


						// Writes the pending statement, import, DTAUS and SEPA rows out as files
						// and sets them to 'F', which feeds the deletion step below. MsgTxt
						// gathers one block of text per written file.
						SaveKtoAndDTAus(ref dbcOrg, ref MsgTxt, OnlyMd);


						LogContent(LogEntryType.Info, "prüfen auf Kontoauszüge und DTAUS-Dateien beendet...");
						dbcOrg.Close();
						dbcOrg.Open();
						St.StatusText = "Verarbeitete Dokumente werden gelöscht...";
						// Rows with status 'F' have been handed over locally; each one is deleted
						// on the portal and afterwards removed from MandantenDokumente.
						SQL = "SELECT ID,TYP,ReweTyp FROM MandantenDokumente WHERE status=@status AND id>0";
						string strto_del = string.Empty;
						// Keyed by the document ID string, with the local type code as the value.
						// A repeated ID would make Add throw, ending the run in the outer catch
						// with -1.
						Dictionary<string, int> lReweList = new Dictionary<string, int>();
						using (DbDataReader rs = VallaliaDataConnector.ExecuteReader(dbcOrg, SQL, "F"))
						{
							while (rs.Read())
							{
								if (VallaliaSQLValues.GetInt(rs, 2) <= 0) //lösche nur Dokumente, die keine Belege sind, da diese Belege im MandantenDokumente rumflattern und aufgrund der transtaktionierung der Verarbeitung vernichtet würden
								{
									if (!string.IsNullOrEmpty(strto_del))
									{
										strto_del = strto_del + ",";
									}
									// The IDs are collected comma-separated; for example, rows 12
									// and 15 give "12,15", which later becomes "(12,15)".
									strto_del = strto_del + VallaliaSQLValues.GetString(rs, 0);
									lReweList.Add(VallaliaSQLValues.GetString(rs, 0), VallaliaSQLValues.GetInt(rs, 1));
								}
							}
						}

						if (!string.IsNullOrEmpty(strto_del))
						{
							//Alle zu löschenden Dokumente durchlaufen.
							foreach (KeyValuePair<string, int> kvp in lReweList)
							{
								if (!string.IsNullOrEmpty(kvp.Key))
								{
									// The client number for the portal call is read from the row
									// itself. If no row is found, MdNr keeps its value from the
									// previous step.
									SQL = "SELECT Mandant FROM MandantenDokumente WHERE ID = @ID";
									using (DbDataReader rs1 = VallaliaDataConnector.ExecuteReader(dbcOrg, SQL, kvp.Key.Trim()))
									{
										if (rs1.Read())
										{
											MdNr = VallaliaSQLValues.GetInt(rs1, 0);
										}
									}
									//Dokument 
									DtsFibdkDokument doc = new DtsFibdkDokument();
									int docId = 0;
									int.TryParse(kvp.Key.Trim(), out docId);
									doc.DokumentID = docId;
									doc.Art = GetArtForDoc(docs, docId);
									
									doc.Art = kvp.Value;
									// Known local types are translated into the portal types that
									// DeleteDoc expects. Any other value is cast directly, and
									// doc.Art keeps the stored code.
									LocalDocTypes lType = (LocalDocTypes) kvp.Value;
									switch (lType)
									{
										case LocalDocTypes.dtBeleg:
											DocType = DokumentenArten.daRechnungswesen;
											doc.Art = (int)DocType;
											break;
										case LocalDocTypes.dtKtoAuszug:
											DocType = DokumentenArten.daKtoAuszug;
											doc.Art = (int)DocType;
											break;
										case LocalDocTypes.dtImportdatei:
											DocType = DokumentenArten.daFibuImport;
											doc.Art = (int)DocType;
											break;
										case LocalDocTypes.dtDTAUS:
											DocType = DokumentenArten.daDTAUS;
											doc.Art = (int)DocType;
											break;
										case LocalDocTypes.dtSepaXml:
											DocType = DokumentenArten.daSepaXml;
											doc.Art = (int)DocType;
											break;
										default:
											DocType = (DokumentenArten) lType;
											break;
									};
									bool lDemoVersion = false;
									try
									{
										// A failed portal delete is only logged; the local row is
										// still deleted below.
										fibdkManager.DeleteDoc(doc, this.KdGUID, MdNr.ToString(), out lDemoVersion);
										LogContent(LogEntryType.Info, string.Format("Dokument: {0}, Art: {1} wurde gelöscht!", doc.DokumentID, doc.Art));
										if (lDemoVersion)
										{
											LogContent(LogEntryType.Warning, "Es wird ein neues Script getestet!");
										}
									}
									catch (Exception ex)
									{
										LogContent(LogEntryType.Error, string.Format("Fehler beim Löschen: {0} - {1}" + "\r\n" + "{2}" + "\r\n" + "{3}",
										                                             doc.DokumentID, doc.Art, ex.Message, ex.StackTrace));
									}
								}
							}
							// Leading and trailing commas are removed before the list is put in
							// brackets for the IN clause.
							if (strto_del.StartsWith(","))
							{
								strto_del = strto_del.Substring(1);
							}
							if (strto_del.EndsWith(","))
							{
								strto_del = strto_del.Substring(0, strto_del.Length - 1);
							}
							strto_del =  "(" + strto_del + ")";
							// The local delete covers the finished rows (status 'F') in the
							// collected ID list.
							int lDBD = VallaliaDataConnector.ExecuteNonQuery(dbcOrg, "DELETE FROM MandantenDokumente WHERE status=@status AND ID IN " + strto_del, "F");
							if (lDBD != 0)
							{
								LogContent(LogEntryType.Info, string.Format("{0} Datensätze aus MandantenDokumente gelöscht.", lDBD));
							}
						}
						//Belege von Belegmaster herunterladen, falls aktiv!
						if ((BelegMaster) && ((OnlyMd == 0) | (lSonst)) && (BMLizenz))
						{
							CountDocs = CountDocs + DownloadBMDocs(OnlyMd);
						}

						// One information box lists every file written into a client folder during
						// this run.
						if (!string.IsNullOrEmpty(MsgTxt))
						{
							MessageBox.Show("Es wurden folgende Dateien im Mandantenverzeichnis bereitgestellt:" + "\r\n" + "\r\n" + MsgTxt,
							                "Bereitstellung von Kontoauszügen und Importdateien", MessageBoxButtons.OK, MessageBoxIcon.Information);
						}
						fibdkManager = null;
						_DownloadDocsPhp = CountDocs;
						ClearState();
						LogContent(LogEntryType.Info, "Methode DownloadDocsPhp wird beendet...");
						return _DownloadDocsPhp;
					}
					catch (Exception ex)
					{
						LogContent(LogEntryType.Error, ex.Message, true);
						LogContent(LogEntryType.Error, ex.Source);
						Tools.ShowErr(ex, "Dokumente herunterladen:", this.mOwner);
					}
					// Reached only after the catch, because every path through the try returns;
					// CleanUpDownDocsPhp gives -1.
					_DownloadDocsPhp = CleanUpDownDocsPhp();
				}
			}
			return _DownloadDocsPhp;
		}

		private string GetSachbearbeiterName()
		{
			// Throws AccessDeniedException when nobody is signed in; the name is used for the lock
			// owner and for bearbeitetvon in dokprotokoll.
			IAccount u = AuthContext.GetAuthenticatedUser(mAppDrv, true);
			if (u == null)
			{
				throw new AccessDeniedException("Zugriff verweigert.");
			}
			return u.Name;
		}

		/// <summary>
		/// Die Clean-Up-Routine für den Rückgabe-Wert -1
		/// </summary>
		/// <returns></returns>
		/// <remarks></remarks>
		private int CleanUpDownDocsPhp()
		{
			// Shared exit for failed runs: it shuts down the status display, logs the end of the
			// run and returns -1.
			int _DownloadDocsPhp = -1;
			ClearState();
			LogContent(LogEntryType.Info, "Methode DownloadDocsPhp wurde beendet...");
			return _DownloadDocsPhp;
		}

		/// <summary>
		/// Lädt die Dokumente der Liste herunter und legt sie lokal ab.
		/// </summary>
		[Vallalia.Data.ReadWriteDbAccess]
		[Vallalia.Data.UsesTable(VallaliaDbTypEnum.dtMandDB, "dokprotokoll")]
		private bool DDExec(ref VallaliaDbConnection dbcOrg, int OnlyMd, ref string SQL, ref int Count, ref int MdNr, ref DokumentenArten DocType, int Partner, List<int> MandantenList, DtsFibdkManager fibdkManager, ref List<DtsFibdkDokument> docs)
		{
			// Returns false only when the user cancels at a duplicate-ID prompt. Count goes up for
			// every document that reaches the end of the loop and for documents skipped with OK at
			// the first duplicate check. It does not go up when a download throws or returns null.
			string TmpLongname = null;
			int Size = 0;
			string Filename = null;
			int ID = 0;
			string MdIDStr = null;
			bool lSonst = false;
			// Connection to the current client's database. It is replaced whenever the client
			// number changes and is disposed on every return.
			VallaliaDbConnection mandDBC = null;
			string attachmentpath = null;
			byte[] file = null;
			// The fixed seed 1 means every call makes the same sequence of choices between
			// DownloadDocumentSync and DownloadDocumentSyncClient.
			Random r = new Random(1);

			if (docs != null && docs.Count > 0)
			{
				// The progress maximum is the number of listed documents, and IncProgress runs for
				// each counted document.
				St.MaxProgress = docs.Count;
				bool _DemoVersion;
				foreach (DtsFibdkDokument doc in docs)
				{
					string savedFile = null;
					// Entries with a client number below 1 are logged and skipped; they are not
					// counted and not marked on the portal.
					if (doc.MandNr < 1)
					{
						LogContent(LogEntryType.Warning, string.Format("Es wurde ein Dokument für Mandant: {0} gefunden. ID={1}, Art={2}, Name={3}",
						                                             doc.MandNr, doc.DokumentID, doc.Art, doc.Filename));
						continue;
					}

					ID = doc.DokumentID;

					int _FoundByMand;
					// A local row with this ID blocks the download. FindLocalDoc first deletes a
					// row whose image file no longer exists, so such rows do not block. Cancel
					// ends DDExec with false, while OK counts the document and moves on.
					if (FindLocalDoc(ref dbcOrg, ID, out _FoundByMand))
					{
						LogContent(LogEntryType.Warning, "Ein Dokument mit der Nummer " + ID + " ist lokal bereits vorhanden. " + "\r\n" +
						           "Das Dokument '" + ((string.IsNullOrEmpty(TmpLongname)) ? doc.Filename : TmpLongname) + "' des Mandanten " +
						           ((MdNr != 0) ? MdNr: OnlyMd) + " kann nicht heruntergeladen werden." + "\r\n" +
						           "Verarbeiten Sie bitte alle Dokumente des Mandanten " + _FoundByMand + " und rufen Sie die Dokumente erneut ab.");
						
						if (MessageBox.Show("Ein Dokument mit der Nummer " + ID + " ist lokal bereits vorhanden. " + "\r\n" +
						                    "Das Dokument '" + ((string.IsNullOrEmpty(TmpLongname)) ? doc.Filename : TmpLongname) + "' des Mandanten " + ((MdNr != 0) ? MdNr: OnlyMd) + " kann nicht heruntergeladen werden." + "\r\n" +
						                    "Verarbeiten Sie bitte alle Dokumente des Mandanten " + _FoundByMand + " und rufen Sie die Dokumente erneut ab." + "\r\n" + "\r\n" +
						                    "Mit OK nächstes Dokument prüfen oder Abbrechen?", "Warnung", MessageBoxButtons.OKCancel, MessageBoxIcon.Warning) == DialogResult.Cancel)
						{
							if (mandDBC != null)
								mandDBC.Dispose();
							return false;
						}
						else
						{
							St.IncProgress();
							Count = Count + 1;
							continue;
						}
					}

					DtsFibdkDokument CurrentDoc = null;
					{
						//neue Json-Abholung
						try
						{
							// Next(0, 2) returns 0 or 1, so each download method is picked for
							// roughly half of the documents.
							if (r.Next(0, 2) == 0)
							{
								LogContent(LogEntryType.Info, string.Format("Starte download {0}...", doc.DokumentID));
								CurrentDoc = fibdkManager.DownloadDocumentSync(doc, this.KdGUID, doc.MandNr.ToString(), out _DemoVersion);
							}
							else
							{
								LogContent(LogEntryType.Info, string.Format("Starte client download {0}...", doc.DokumentID));
								CurrentDoc = fibdkManager.DownloadDocumentSyncClient(doc, this.KdGUID, doc.MandNr.ToString(), out _DemoVersion);
							}
							if (_DemoVersion)
							{
								LogContent(LogEntryType.Warning, "Es wird ein neues Script getestet!");
							}
							LogContent(LogEntryType.Info, string.Format("Beende download {0}, Größe: {1}...", (CurrentDoc == null) ? "leer" : CurrentDoc.Filename, (CurrentDoc == null) ? "keine Größe" : CurrentDoc.Filesize.ToString()));
						}
						catch(Exception ex)
						{
							LogContent(LogEntryType.Error, string.Format("Mandant: {0}, ID: {1}" + "\r\n" + "{2}",
							                                             doc.MandNr, doc.DokumentID,  ex.Message + "\r\n" + ex.StackTrace));
							// A failed download is logged and skipped, and SetDocumentDownloaded
							// is not called for it.
							continue;
						}

						if (CurrentDoc == null)
						{
							LogContent(LogEntryType.Warning, "Das zurückgegebene Dokument ist null!");
							continue;
						}

						ID = CurrentDoc.DokumentID;
						TmpLongname = CurrentDoc.Filename;
						Filename = TmpLongname;
						Size = CurrentDoc.Filesize;
						LogContent (LogEntryType.Info, string.Format ("Dokument {0} wird verarbeitet...", doc.DokumentID)); 

						// Example with the sorted list of clients 5, 5, 7: the client-5 connection
						// is opened at the first document, reused for the second, and replaced at
						// the third. With Laufwerk "D", client 7's folder is
						// D:\daten\00000007\dokumente, which is created if missing.
						if (MdNr != CurrentDoc.MandNr)
						{
							if (mandDBC != null)
							{
								if (mandDBC.State!=ConnectionState.Closed) 
									mandDBC.Close ();
								mandDBC.Dispose();
							}
							mandDBC = new VallaliaDbConnection(mAppDrv, VallaliaDbTypEnum.dtMandDB, Convert.ToUInt32(CurrentDoc.MandNr), false);
							// If no Mandanten row matches, attachmentpath stays empty and no
							// folder is created.
							attachmentpath = "";
							SQL = "select laufwerk from mandanten where mandantennummer = @mandantennummer";
							using (DbDataReader rs = VallaliaDataConnector.ExecuteReader(dbcOrg, SQL, CurrentDoc.MandNr))
							{
								if (rs.Read())
								{
									attachmentpath =VallaliaSQLValues.GetString(rs, rs.GetOrdinal("laufwerk")) + ":\\daten\\" + 
										Support.Format(CurrentDoc.MandNr, "00000000")
										+ "\\dokumente";
								}
							}
							if (!string.IsNullOrEmpty(attachmentpath))
							{
								if (!Directory.Exists(attachmentpath))
								{
									Directory.CreateDirectory(attachmentpath);
								}
							}
						}

						MdNr = CurrentDoc.MandNr;
						// Size is now taken from the downloaded bytes, so an empty payload leads
						// into the empty-document branch below.
						Size = CurrentDoc.BinaryData.Length;

						MdIDStr = MdNr.ToString();

						DocType = (DokumentenArten) CurrentDoc.Art;
						// Partner 0 sets lSonst, which lets ContainsMandant accept client 0 in the
						// check below.
						lSonst = Partner == 0;

						if ((MdNr > 0) && (!ContainsMandant(MandantenList, OnlyMd, true)))
						{
							MandantenList.Add(OnlyMd);
						}
						// Only documents for listed clients that have content are stored locally.
						if (ContainsMandant(MandantenList, MdNr, lSonst) && (Size > 0))
						{
							// A second duplicate check, this time with the ID returned by the
							// download. Skipping here with OK does not count the document or mark
							// it on the portal.
							if (FindLocalDoc(ref dbcOrg, ID, out _FoundByMand))
							{
								LogContent(LogEntryType.Warning, "Ein Dokument mit der Nummer " + ID + " ist lokal bereits vorhanden. " + "\r\n" +
								           "Das Dokument '" + ((string.IsNullOrEmpty(TmpLongname)) ? doc.Filename : TmpLongname) + "' des Mandanten " +
								           ((MdNr != 0) ? MdNr : OnlyMd) + " kann nicht heruntergeladen werden." + "\r\n" +
								           "Verarbeiten Sie bitte alle Dokumente des Mandanten " + _FoundByMand + " und rufen Sie die Dokumente erneut ab.");
								
								if (MessageBox.Show("Ein Dokument mit der Nummer " + ID + " ist lokal bereits vorhanden. " + "\r\n" +
								                    "Das Dokument '" + ((string.IsNullOrEmpty(TmpLongname)) ? doc.Filename : TmpLongname) + "' des Mandanten " +
								                    ((MdNr != 0) ? MdNr: OnlyMd) + " kann nicht heruntergeladen werden." + "\r\n" +
								                    "Verarbeiten Sie bitte alle Dokumente des Mandanten " + _FoundByMand + " und rufen Sie die Dokumente erneut ab." + "\r\n" + "\r\n" +
								                    "Mit OK nächstes Dokument prüfen oder Abbrechen?", "Warnung", MessageBoxButtons.OKCancel, MessageBoxIcon.Warning) == DialogResult.Cancel)
								{
									if (mandDBC != null)
										mandDBC.Dispose();
									return false;
								}
								else
								{
									continue;
								}
							}
							SQL = "SELECT * FROM MandantenDokumente";
							if (OnlyMd > 0)
							{
								SQL += " WHERE Mandant = " + OnlyMd;
							}
							// The parameter list below is filled in the same order as these
							// placeholder names. File/FileSize or Bilddatei are later appended to
							// both lists and to paras together, so the positions stay aligned.
							string defaultvalues = "ID,Mandant,UserID,Datum,Status,Typ,FileName,Description";
							string defaultnames = "@ID,@Mandant,@UserID,@Datum,@Status,@Typ,@FileName,@Description";
							SQL = "INSERT INTO MandantenDokumente (fields) VALUES (values)";

							List<object> paras = new List<object>();
							// UserID receives the client number as a string, and FileName and
							// Description both receive the downloaded file name.
							paras.Add(ID);
							paras.Add(MdNr);
							paras.Add(MdIDStr);
							paras.Add(CurrentDoc.DateiDatum);
							// Status "D" marks a downloaded, unprocessed row; DocsFoundEx counts
							// exactly these rows.
							paras.Add("D");
							LocalDocTypes lDocType;
							// Portal types are mapped back to local types. For any other value,
							// the portal value is stored unchanged and cast to a local type.
							switch (DocType)
							{
								case DokumentenArten.daRechnungswesen:
									paras.Add(LocalDocTypes.dtBeleg);
									lDocType = LocalDocTypes.dtBeleg;
									break;
								case DokumentenArten.daKtoAuszug:
									paras.Add(LocalDocTypes.dtKtoAuszug);
									lDocType = LocalDocTypes.dtKtoAuszug;
									break;
								case DokumentenArten.daFibuImport:
									paras.Add(LocalDocTypes.dtImportdatei);
									lDocType = LocalDocTypes.dtImportdatei;
									break;
								case DokumentenArten.daDTAUS:
									paras.Add(LocalDocTypes.dtDTAUS);
									lDocType = LocalDocTypes.dtDTAUS;
									break;
								case DokumentenArten.daSepaXml:
									paras.Add(LocalDocTypes.dtSepaXml);
									lDocType = LocalDocTypes.dtSepaXml;
									break;
								default:
									paras.Add(DocType);
									lDocType = (LocalDocTypes) DocType;
									break;
							};
							paras.Add(Filename);
							paras.Add(TmpLongname);
							bool lZugFerd = false;

							// Documents that are not receipts keep their bytes in the File column.
							// savedFile "tmp" serves only as a non-empty marker so that the insert
							// below runs.
							if (lDocType != LocalDocTypes.dtBeleg)
							{
								LogContent(LogEntryType.Info, "Dokument ist kein FIBU-Beleg.");
								defaultvalues = defaultvalues + ",File,FileSize";
								defaultnames = defaultnames + ",@File,@FileSize";
								paras.Add(CurrentDoc.BinaryData);
								paras.Add(Size);
								savedFile = "tmp";
							}
							else
							{
								// Receipts are written under a temporary name into the client's
								// dokumente folder and logged in the client's dokprotokoll, and
								// the saved path is stored in Bilddatei. For "scan.pdf" the
								// extension passed on is "pdf"; without an extension, "tmp" is
								// used.
								LogContent(LogEntryType.Info, "Dokument ist EIN FIBU-Beleg.");
								string extension = Path.GetExtension(Filename);
								if (extension.StartsWith("."))
								{
									extension = extension.Substring(1);
								}
								defaultvalues = defaultvalues + ",Bilddatei";
								defaultnames = defaultnames + ",@Bilddatei";
								file = CurrentDoc.BinaryData;

								LogContent(LogEntryType.Info, "ZugFerd?");
								if (lZugFerd)
								{
									LogContent(LogEntryType.Info, "Verarbeitung ZugFerd abgeschlossen.");
									paras.Add(savedFile);
									if (!string.IsNullOrEmpty(savedFile))
										WriteProtokoll(mandDBC, ref savedFile);
									savedFile = string.Empty;
								}
								else
								{
									LogContent(LogEntryType.Info, "Keine Verarbeitung durch ZugFerd.");

									savedFile = SaveDoc(ref attachmentpath, string.IsNullOrEmpty(extension) ? "tmp" : extension, ref file);
									if (!string.IsNullOrEmpty(savedFile))
										WriteProtokoll(mandDBC, ref savedFile);
									paras.Add(savedFile);
								}
							}

							// A row is inserted only when something was saved. A receipt whose
							// save failed gets no row and ends with Size 0, so the portal is not
							// told that it was downloaded.
							if (!string.IsNullOrEmpty(savedFile))
							{
								SQL = SQL.Replace("(fields)", "(" + defaultvalues + ")");
								SQL = SQL.Replace("(values)", "(" + defaultnames + ")");
								if (VallaliaDataConnector.ExecuteNonQuery(dbcOrg, SQL, paras.ToArray()) == 1)
								{
									LogContent(LogEntryType.Info, string.Format("Datensatz für Dokument: {0}, Mandant: {1} ({2}) wurde eingefügt.",
								                                                ID, MdNr, TmpLongname));
								}
								else
								{
									LogContent(LogEntryType.Error, string.Format("KEINEN Datensatz für Dokument: {0}, Mandant: {1} ({2}) erstellt!",
								                                                ID, MdNr, TmpLongname), true);
								}
								savedFile = null;
							}
							else
							{
								if (!lZugFerd)
								{
									Size = 0;
								}
							}
						}
						else
						{
							// Size 0 means the download contained no bytes: the user is warned and
							// the document is deleted on the portal. A non-empty document for a
							// client that is not accepted is only logged.
							if (Size == 0)
							{
								Interaction.MsgBox("Das Dokument '" + TmpLongname + "' (" + Filename + ") für den Mandanten " + MdIDStr + "/" + doc.MandNr + " ist leer! Dokument wird gelöscht.", MsgBoxStyle.Exclamation, "Warnung");
								DtsFibdkDokument lDoc = new DtsFibdkDokument();
								try
								{
									lDoc.Art = doc.Art;
									lDoc.DokumentID = doc.DokumentID;
									fibdkManager.DeleteDoc(lDoc, this.KdGUID, doc.MandNr.ToString(), out _DemoVersion);
									if (_DemoVersion)
									{
										LogContent(LogEntryType.Warning, "Es wird ein neues Script getestet!");
									}
									LogContent(LogEntryType.Info, string.Format("Dokument: {0}, Art: {1} wurde gelöscht!", lDoc.DokumentID, lDoc.Art));
								}
								catch (Exception ex)
								{
									LogContent(LogEntryType.Error, string.Format("Fehler beim Löschen: {0} - {1}" + "\r\n" + "{2}" + "\r\n" + "{3}",
								                                             lDoc.DokumentID, lDoc.Art, ex.Message, ex.StackTrace));
								}
							}
							else
							{
								LogContent(LogEntryType.Warning, "Das Dokument ist gültig, aber die Angabe zum Mandanten ist ungültig!");
								Size = 0;
							}
						}


						LogContent (LogEntryType.Info, string.Format ("Dokument {0} wurde verarbeitet...", doc.DokumentID)); 

						St.IncProgress ();
						Count = Count + 1;
						// Only documents with Size above 0 get status "1" on the portal through
						// SetDocumentDownloaded; a false result is only logged.
						if (Size > 0)
						{
							if (fibdkManager.SetDocumentDownloaded(doc.DokumentID, this.KdGUID, doc.MandNr.ToString(), "1", out _DemoVersion))
							{
								LogContent(LogEntryType.Info, string.Format("Status des Dokuments {0} wurde auf 1 gesetzt.", doc.DokumentID));
							}
							else
							{
								LogContent(LogEntryType.Warning, string.Format("Status des Dokuments {0} konnte nicht auf 1 gesetzt werden!", doc.DokumentID));
							}
							if (_DemoVersion)
							{
								LogContent(LogEntryType.Warning, "Es wird ein neues Script getestet!");
							}
						}
					}
				}
			}

			// Disposes the last client connection on the normal end of the loop.
			if (mandDBC != null)
				mandDBC.Dispose();
			return true;
		}

		/// <summary>
		/// Prüft ob die gegebene Dokumentenliste ein Dokument enthält, das von seinem Art und seiner Identität mit einem in der Liste befindlichen Dokument gleicht.
		/// </summary>
		/// <param name="docs">Die referenzierte Liste zu prüfender Dokumente</param>
		/// <param name="doc">Das Dokument, das geprüft werden soll</param>
		/// <returns>true falls es identische Dokumente gibt, ansonsten false</returns>
		/// <remarks></remarks>
		private bool DocListContainsDoc(ref List<DtsFibdkDokument> docs, DtsFibdkDokument doc)
		{
			// True when any entry matches the given document in all six fields: type, ID, file
			// name, size, client and status.
			foreach (DtsFibdkDokument lDoc in docs)
			{
				if (lDoc.Art == doc.Art && lDoc.DokumentID == doc.DokumentID 
				    && lDoc.Filename == doc.Filename && lDoc.Filesize == doc.Filesize 
				    && lDoc.MandNr == doc.MandNr && lDoc.Status == doc.Status)
				{
					return true;
				}
			}
			return false;
		}

		/// <summary>
		/// Gibt die Dokumentenart des Dokumentes mit der ID "currId" aus der Liste "docs" zurück
		/// </summary>
		/// <param name="docs"></param>
		/// <param name="currId"></param>
		/// <returns></returns>
		/// <remarks></remarks>
		private int GetArtForDoc(List<DtsFibdkDokument> docs, int currId)
		{
			// Returns the type of the first entry with this ID, or 0 when no entry has it.
			foreach(DtsFibdkDokument lDoc in docs)
			{
				if (lDoc.DokumentID == currId)
				{
					return lDoc.Art;
				}
			}
			return 0;
		}

		/// <summary>
		/// Speichert das Bytearray unter dem angegebenen Dateinamen ab.
		/// </summary>
		/// <param name="Path"></param>
		/// <param name="bArray"></param>
		/// <returns></returns>
		/// <remarks></remarks>
		private string SaveDocAs(string Path, byte[] bArray)
		{
			// Writes the bytes to the given path after replacing '?' with '#', and returns the
			// path used. An empty array or path gives "" without writing; a write error is shown
			// to the user and also gives "".
			string _SaveDoc = null;

			LogContent(LogEntryType.Info, "Dokument wird auf dem Datenträger gespeichert...");
			string lFileName = Path;
			try
			{
				if (bArray != null && bArray.Length != 0 && !string.IsNullOrEmpty(lFileName))
				{
					if (lFileName.Contains("?"))
					{
						lFileName = lFileName.Replace("?", "#");
					}
					File.WriteAllBytes(lFileName, bArray);
				}
				else
				{
					lFileName = "";
				}
				_SaveDoc = lFileName;
				LogContent(LogEntryType.Info, "Dokument wurde auf dem Datenträger abgespeichert...");
			}
			catch (Exception ex)
			{
				Tools.RtfMsg(ex.Message, MessageBoxIcon.Warning, "Fehler beim Speichern des Dokuments!", this.mOwner);
				_SaveDoc = "";
			}
			return _SaveDoc;
		}

		/// <summary>
		/// Speichert das Bytearray in einer temporären Datei im angegebenen Pfad ab.
		/// </summary>
		/// <param name="Path"></param>
		/// <param name="fileExt"></param>
		/// <param name="bArray"></param>
		/// <returns></returns>
		/// <remarks></remarks>
		private string SaveDoc(ref string Path, string fileExt, ref byte[] bArray)
		{
			string _SaveDoc = null;

			LogContent(LogEntryType.Info, "Dokument wird auf dem Datenträger gespeichert...");

			string lFileName = null;
			int i = 0;
			int lm = 0;
			try
			{
				lFileName = "";
				i = 0;
				// Up to five attempts are made to get a non-blank temporary name. The & on two
				// bools evaluates both sides but gives the same result as &&.
				while (string.IsNullOrEmpty(lFileName.Trim()) & i < 5)
				{
					i = i + 1;
					lFileName = Vallalia.IO.Path.CreateTempFileName(Path, "temp", fileExt);
					// InStr is 1-based and returns 0 when the character is absent, so lm is the
					// length before the first NUL, or -1. For "C:\x\temp12.pdf" followed by NULs,
					// lm is 15 and the name is cut to that length; a value of 4 or less leaves the
					// name unchanged.
					lm = (Strings.InStr(lFileName, Strings.Chr(0).ToString(), Microsoft.VisualBasic.CompareMethod.Binary) - 1);
					if (lm > 4)
					{
						lFileName = Strings.Left(lFileName, lm);
					}
				}
				// An empty byte array or an empty name returns "" and writes nothing, so DDExec
				// inserts no row for that receipt.
				if (bArray != null && bArray.Length != 0 && !string.IsNullOrEmpty(lFileName))
				{
					if (lFileName.Contains("?"))
					{
						lFileName = lFileName.Replace("?", "#");
					}
					File.WriteAllBytes(lFileName, bArray);
				}
				else
				{
					lFileName = "";
				}
				_SaveDoc = lFileName;
				LogContent(LogEntryType.Info, "Dokument wurde auf dem Datenträger abgespeichert...");
			}
			catch (Exception ex)
			{
				Tools.RtfMsg(ex.Message, MessageBoxIcon.Warning, "Fehler beim Speichern des Dokuments!", this.mOwner);
				_SaveDoc = "";
			}
			return _SaveDoc;
		}

		/// <summary>
		/// Eine Datei für einen Mandanten hochladen
		/// </summary>
		/// <param name="MdNr"></param>
		/// <param name="Datei"></param>
		/// <param name="Dokumententyp"></param>
		/// <param name="Bezeichnung"></param>
		/// <param name="AddToPostbuch"></param>
		/// <param name="VorgangsBereich"></param>
		/// <param name="Auftrag"></param>
		/// <param name="VZR"></param>
		/// <returns></returns>
		/// <remarks></remarks>
		public bool UploadDoc(double MdNr, string Datei, LocalDocTypes Dokumententyp, string Bezeichnung, ref bool AddToPostbuch, int VorgangsBereich, string Auftrag, float VZR)
		{
			LogContent(LogEntryType.Info, "UploadDoc wurde aufgerufen...");
			// Builds the single entry as "path|description", the form that UploadDocsPhp splits.
			// AddToPostbuch is passed on by value, so the ref argument is never changed here.
			string[] Dateien = new string[1];
			Dateien[0] = Datei + "|" + Bezeichnung;

			return this.UploadDocsPhp((int)MdNr, Dateien, Dokumententyp, AddToPostbuch, VorgangsBereich, Auftrag, VZR);
		}

		/// <summary>
		/// Das Hochladen mehrerer Dateien für einen Mandanten
		/// </summary>
		/// <param name="MdNr"></param>
		/// <param name="Dateien"></param>
		/// <param name="Dokumententyp"></param>
		/// <param name="AddToPostbuch"></param>
		/// <param name="VorgangsBereich"></param>
		/// <param name="Auftrag"></param>
		/// <param name="VZR"></param>
		/// <returns></returns>
		/// <remarks></remarks>
		[Obsolete("nicht mehr verwenden, wird auf UploadDocsPhp umgeleitet!", false)]
		public bool UploadDocs(int MdNr, string[] Dateien, LocalDocTypes Dokumententyp, bool AddToPostbuch, int VorgangsBereich, string Auftrag, float VZR)
		{
			// Forwards the arguments unchanged and logs a warning so that remaining callers show
			// up in the log.
			LogContent(LogEntryType.Warning, "UploadDocs wurde aufgerufen!");
			return this.UploadDocsPhp(MdNr, Dateien, Dokumententyp, AddToPostbuch, VorgangsBereich, Auftrag, VZR);
		}

		/// <summary>
		/// Eine oder mehrere Dateien für einen Mandanten hochladen
		/// </summary>
		/// <param name="MdNr"></param>
		/// <param name="Dateien"></param>
		/// <param name="Dokumententyp"></param>
		/// <param name="AddToPostbuch"></param>
		/// <param name="VorgangsBereich"></param>
		/// <param name="Auftrag"></param>
		/// <param name="VZR"></param>
		/// <returns></returns>
		/// <remarks></remarks>
		public bool UploadDocsPhp(int MdNr, string[] Dateien, LocalDocTypes Dokumententyp, bool AddToPostbuch, int VorgangsBereich, string Auftrag, float VZR)
		{
			bool _UploadDocs = false;
			decimal decFilesize;
			string[] vDatBez = null;
			string Datei = null;
			string Bezeichnung = null;
			DokumentenArten DocType = DokumentenArten.daNone;
			string sessionid = null;
			string err = null;
			PortalConnection.ServerResponseCodes retVal = PortalConnection.ServerResponseCodes.SRInvalidServerResponse;
			short fibBuchung = 0;

			CheckState();
			LogContent(LogEntryType.Info, "UploadDocsPhp wird gestartet...");

			try
			{
				// FromLocalType throws for unsupported types; the catch below shows the error and
				// the method returns false.
				DocType = FromLocalType(Dokumententyp);
				DtsFibdkManager fibdkManager;
				decFilesize = 0;
				// Every file is checked before the portal is contacted. A missing file, or one
				// larger than 10485760 bytes (10 × 1024 × 1024), ends the call with false and
				// nothing uploaded.
				foreach (string sDat in Dateien)
				{
					// Splitting with a limit of 2 cuts at the first '|', so the description part
					// may itself contain '|'.
					vDatBez = Strings.Split(sDat, "|",2,Microsoft.VisualBasic.CompareMethod.Binary);
					Datei = vDatBez[0];
					if (!File.Exists(Datei))
					{
						Tools.RtfMsg("Datei '" + Datei + "' nicht gefunden!", MessageBoxIcon.Warning, "Datei hochladen", mOwner);
						return _UploadDocs;
					}
					decFilesize =  new System.IO.FileInfo(Datei).Length;
					if (decFilesize > 10485760)
					{
						//10MB max upload
						Tools.RtfMsg("Die Datei " + Constants.vbCrLf + Datei + Constants.vbCrLf + "hat eine Größe von " + Tools.DynamicFileSize((int) (decFilesize)) + ". Dateien größer als 10 MB können nicht hochgeladen werden.", MessageBoxIcon.Warning, "Datei hochladen", mOwner);
						return _UploadDocs;
					}
				}

				// fibBuchung is 3 for every type except daStbExport, which gets 0; it is passed to
				// UploadDoc as a string.
				if (DocType != DokumentenArten.daStbExport)
				{
					fibBuchung = 3;
				}
				else
				{
					fibBuchung = 0;
				}
				St.StatusText = "Portalkennung des Mandanten wird ermittelt...";

				// Asks the portal for the client's session ID. Every response code other than
				// SRMandDTSOk shows its own message.
				retVal = PortalConnection.GetUserIDForMd(mAppDrv, KdGUID, MdNr, ref sessionid, ref err, ref logfile);
				switch (retVal)
				{
					case PortalConnection.ServerResponseCodes.SRMandNotFound:
						Tools.RtfMsg("Mandant " + MdNr + " hat keine Portal-Kennung. Es können keine Dokumente für ihn bereit gestellt werden.", MessageBoxIcon.Information, "Upload nicht möglich", this.mOwner);
						break;
					case PortalConnection.ServerResponseCodes.SRMandNoDTS:
						Tools.RtfMsg("Mandant " + MdNr + " darf keine Dokumente bereitstellen oder herunterladen. Es können keine Dokumente für ihn bereit gestellt werden.", MessageBoxIcon.Information, "Upload nicht möglich", mOwner);
						break;
					case PortalConnection.ServerResponseCodes.SRInternalServerError:
						Tools.RtfMsg("Ein interner Serverfehler ist aufgetreten.", MessageBoxIcon.Warning, "Upload nicht möglich", mOwner);
						break;
					case PortalConnection.ServerResponseCodes.SRErrorDownloading:
						Tools.RtfMsg("Verbindungsaufbau zum Server ist gescheitert." + "\r\n" + err, MessageBoxIcon.Warning, "Upload nicht möglich", mOwner);
						break;
					case PortalConnection.ServerResponseCodes.SRBadPartnerIDForMd:
						Tools.RtfMsg("Die im Portal für den Mandanten " + MdNr + " hinterlegte Partnernummer entspricht nicht der Partnernummer der Kanzlei.", MessageBoxIcon.Warning, "Upload nicht möglich", mOwner);
						break;
					case PortalConnection.ServerResponseCodes.SRMandDTSOk:
						break;
					default:
						Tools.RtfMsg("Der Server hat eine unbekannte Antwort geliefert.", MessageBoxIcon.Warning, "Upload nicht möglich", mOwner);
						break;
				}

				// Uploading continues only when the response is SRMandDTSOk and a session ID was
				// returned.
				if (!(retVal == PortalConnection.ServerResponseCodes.SRMandDTSOk) | string.IsNullOrEmpty(sessionid))
				{
					return _UploadDocs;
				}

				St.StatusText = "Verbindung zur Portaldatenbank wird aufgebaut...";
				fibdkManager = new DtsFibdkManager();

				foreach (string sDateiBez in Dateien)
				{
					vDatBez = Strings.Split(sDateiBez, "|",2,Microsoft.VisualBasic.CompareMethod.Binary);
					Datei = vDatBez[0];
					// UBound above 0 means a description part exists. An empty description falls
					// back to the file name and is then cut to 255 characters.
					if (Information.UBound(vDatBez,1) > 0)
					{
						Bezeichnung = vDatBez[1];
					}
					else
					{
						Bezeichnung = "";
					}
					FileInfo fileInfo = new System.IO.FileInfo(Datei);
					if (string.IsNullOrEmpty(Bezeichnung))
					{
						Bezeichnung = fileInfo.Name;
					}
					Bezeichnung = Strings.Left(Bezeichnung, 255);
					St.StatusText = Bezeichnung + " wird hochgeladen...";

					// The portal document is built from the type and the path only; the
					// description appears only in the status text.
					DtsFibdkDokument doc = new DtsFibdkDokument(FromLocalType(Dokumententyp), Datei);

					LogContent(LogEntryType.Info, "Starte upload...");

					bool lDemoVersion;
					fibdkManager.UploadDoc(doc, fibBuchung.ToString(), KdGUID, MdNr.ToString(), out lDemoVersion);
					if (lDemoVersion)
					{
						LogContent(LogEntryType.Warning, "Es wird ein neues Script getestet!");
					}

					LogContent(LogEntryType.Info, "Beende upload...");
				}
				fibdkManager = null;
				St.StatusText = "Verbindung wird getrennt...";
				_UploadDocs = true;
				St.StatusText = "Mandant wird benachrichtigt";
				// The client is notified once, after all files are uploaded; the mail result does
				// not affect the return value.
				SendEMail(MdNr);
				// With the postbook flag set and the licence present, the return value becomes the
				// result of AddToPb.
				if (AddToPostbuch && BelegMaster.LizenzOk(mAppDrv, 5400, 5415))
				{
					_UploadDocs = AddToPb(MdNr, Dateien, Dokumententyp, VorgangsBereich, Auftrag, VZR);
				}
				St.StatusText = "Upload beendet.";
			}
			catch (Exception ex)
			{
				// After an error, the result stays false unless the exception came after the
				// uploads had finished.
				Tools.ShowErr(ex, "Dateien hochladen", this.mOwner);
			}
			LogContent(LogEntryType.Info, "UploadDocsPhp wird beendet...");
			ClearState();
			return _UploadDocs;
		}

		/// <summary>
		/// Synchronisiert den Stapelstatus mit BelegMaster und lädt die Belege von BelegMaster herunter.
		/// </summary>
		private int DownloadBMDocs(int OnlyMd = 0)
		{
			LogContent(LogEntryType.Info, "Methode DownloadBMDocs wird gestartet...");
			int ret = 0;

			try
			{
				// BelegMasterTransfer shares the same status display. The stack status is
				// synchronized before the receipts are downloaded. A failed InternalInit or any
				// exception leaves the result at 0, and exceptions are also shown to the user.
				using (BelegMasterTransfer BM = new BelegMasterTransfer())
				{
					if (BM.InternalInit(mAppDrv, mOwner, St))
					{
						BM.SyncronizeStapelStatus();
						ret = BM.DownloadDocs(OnlyMd);
					}
				}
			}
			catch (Exception ex)
			{
				Tools.ShowErr(ex, "BelegMaster Dokumente herunterladen", this.mOwner);
			}


			return ret;
		}

		private bool SendEMail(double MdNr)
		{
			// Calls asp_mail.php on the portal with the client number and office GUID. The answer
			// is split at "\r" and needs at least two parts: "0" in the first part means success,
			// "2" or "3" gives false without a message, and anything else shows the remaining
			// lines to the user.
			bool _SendEMail = false;
			string EMail = null;
			string[] Result = null;
			string aError = null;

			LogContent(LogEntryType.Info, "Email an Mandanten absetzen...");
			try
			{
				// MdNr is a double, so it is concatenated in its default string form; 42 becomes
				// "42".
				EMail = Tools.GetTextFromUrl(PortalConnection.MainURL(mAppDrv) + "asp_mail.php?mdnr=" + MdNr + "&guid=" + KdGUID, ref logfile, out aError);
				if (!string.IsNullOrEmpty(aError))
				{
					Tools.RtfMsg("Konnte Mandant nicht benachrichtigen:" + "\r\n" + aError, MessageBoxIcon.Warning, "Mandant benachrichtigen", this.mOwner);
				}
				else if (!string.IsNullOrEmpty(EMail))
				{
					Result = Strings.Split(EMail, "\r",-1,Microsoft.VisualBasic.CompareMethod.Binary);
					if (Information.UBound(Result, 1) >= 1)
					{
						switch (Result[0])
						{
							case "2": //Fehler bei Mailverarbeitung
							case "3":
								break;
							case "0":
								_SendEMail = true;
								break;
							default:
								Result[0] = "";
								Tools.RtfMsg("Konnte Mandant nicht benachrichtigen:" + "\r\n" + Strings.Join(Result, "\r\n"), MessageBoxIcon.Warning, "Mandant benachrichtigen", this.mOwner);
								break;
						}
					}
					else
					{
						Tools.RtfMsg("Konnte Mandant nicht benachrichtigen. Der Server hat keine verwertbare Informationen geliefert.", MessageBoxIcon.Warning, "Mandant benachrichtigen", this.mOwner);
					}
				}
				else
				{
					Tools.RtfMsg("Konnte Mandant nicht benachrichtigen. Der Server hat keine verwertbare Informationen geliefert.", MessageBoxIcon.Warning, "Mandant benachrichtigen", this.mOwner);
				}
			}
			catch (Exception ex)
			{
				Tools.ShowErr(ex, "Mandant benachrichtigen", this.mOwner);
			}

			return _SendEMail;
		}

		/// <summary>
		/// Merkt die hochgeladenen Dateien für das Postbuch vor.
		/// </summary>
		/// <param name="MdNr"></param>
		/// <param name="FileNames"></param>
		/// <param name="DocType"></param>
		/// <param name="BereichNr"></param>
		/// <param name="Auftrag"></param>
		/// <param name="VZR"></param>
		/// <returns></returns>
		/// <remarks></remarks>
		[Vallalia.Data.ReadWriteDbAccess]
		[Vallalia.Data.UsesTable((VallaliaDbTypEnum)18)]
		private bool AddToPb(double MdNr, string[] FileNames, LocalDocTypes DocType, int BereichNr, string Auftrag, float VZR)
		{
			// Stores the file names so that GetUploadedFiles can return them, and returns true.
			bool _AddToPb = true;
			postbuchDateien = FileNames;
			return _AddToPb;
		}

		/// <summary>
		/// Schreibt einen Eintrag für das Dokument in das Dokumentenprotokoll des Mandanten.
		/// </summary>
		/// <param name="mandRc"></param>
		/// <param name="bild"></param>
		/// <remarks></remarks>
		private void WriteProtokoll(VallaliaDbConnection mandRc, ref string bild)
		{
			// The new id is max(id) + 1, read just before the insert; for example, a maximum of 41
			// gives 42. art and status are written as 0, together with the current time and the
			// signed-in user's name. Errors are shown to the user and not rethrown.
			int lID = 0;
			string user = null;
			LogContent(LogEntryType.Info, "WriteProtokoll wird gestartet...");
			try
			{
				user = this.GetSachbearbeiterName();
				lID = 0;
				string SQL = "Select max(id) as maxid from dokProtokoll";
				using (DbDataReader rs = VallaliaDataConnector.ExecuteReader(mandRc, SQL))
				{
					if (rs.Read())
					{
						lID = VallaliaSQLValues.GetInt(rs, 0);
					}
				}
				lID = lID + 1;
				SQL = "INSERT INTO dokprotokoll (" + "id, art, bearbeitetam, bearbeitetvon, status, bild) VALUES (" + "@id, @art, @bearbeitetam, @bearbeitetvon, @status, @bild)";
				List<object> paras = new List<object>();
				paras.Add(lID);
				paras.Add(0);
				paras.Add(DateAndTime.Now);
				paras.Add(user);
				paras.Add(0);
				paras.Add(bild);
				
				if (VallaliaDataConnector.ExecuteNonQuery(mandRc, SQL, paras.ToArray()) == 1)
				{
					LogContent(LogEntryType.Info, string.Format("Datensatz für Dokument: {0}, ID: {1} wurde eingefügt.", bild, lID));
				}
				else
				{
					LogContent(LogEntryType.Error, string.Format("KEINEN Datensatz für Dokument: {0}, ID: {1} erstellt!", bild, lID), true);
				}
			}
			catch (Exception ex)
			{      
				Tools.ShowErr(ex, "Fehler beim Schreiben ins Protokoll!", this.mOwner);
			}
			LogContent(LogEntryType.Info, "WriteProtokoll wird beendet...");
		}

		/// <summary>
		/// Speichert Kontoauszüge und Importdateien im Pfad des jeweiligen Mandanten
		/// </summary>
		/// <param name="co"></param>
		/// <param name="MsgTxt"></param>
		/// <param name="OnlyMd">Wenn > 0, dann nur für diesen Mandanten</param>
		private void SaveKtoAndDTAus(ref VallaliaDbConnection co, ref string MsgTxt, int OnlyMd = 0)
		{
			LocalDocTypes DokType = LocalDocTypes.dtBeleg;
			string Pfad = null;
			int i  =0;
			byte[] file = null;

			// The flag is set before the try and cleared after the catch, so an exception caught
			// inside still releases it for the next call.
			if (VerteilungAktiv)
			{
				LogContent(LogEntryType.Info, "SaveKtoAndDTAus wird bereits ausgeführt...", true);
				return;
			}
			else
				VerteilungAktiv = true; 

			LogContent(LogEntryType.Info, "SaveKtoAndDTAus wird ausgeführt...");

			try
			{
				St.StatusText = "Speichern der Kontoauszüge zum Mandanten ...";
				// Rows with the listed type codes and a status other than 'F' are pending.
				// Laufwerk comes from Mandanten through a LEFT JOIN.
				string SQL = "SELECT A.Mandant, A.File, A.Filename, A.Filesize, A.Status, A.Description, A.Typ"+
				       ", B.Laufwerk FROM MandantenDokumente AS A LEFT JOIN Mandanten AS B ON A.Mandant = B.Mandantennummer WHERE " + 
				       "A.Typ IN (1, 2, 4, 12) AND NOT (A.Status='F')";
				if (OnlyMd > 0)
				{
					SQL +=  " AND Mandant = " + OnlyMd;
				}
				// The same filter, as a count, sets the progress maximum.
				string countSql = "SELECT COUNT(A.Mandant) FROM MandantenDokumente AS A LEFT JOIN Mandanten AS B ON A.Mandant = B.Mandantennummer WHERE A.Typ IN (1, 2, 4, 12) "
					+ "AND NOT (A.Status='F')"; 
				if (OnlyMd > 0)
				{
					countSql +=  " AND Mandant = " + OnlyMd;
				}

				int iMDCount = 0;
				using (DbDataReader rs = VallaliaDataConnector.ExecuteReader(co, countSql))
				{
					if (rs.Read())
					{
						iMDCount = VallaliaSQLValues.GetInt(rs, 0);
					}
				}
				St.MaxProgress = iMDCount;
				uint MdNr = 0;
				string Name = string.Empty;
				int Size = 0;
				string Status = string.Empty;
				string Desc = string.Empty;
				using (DbDataReader rs = VallaliaDataConnector.ExecuteReader(co, SQL))
				{
					while (rs.Read())
					{
						DokType = (LocalDocTypes) VallaliaSQLValues.GetInt(rs,rs.GetOrdinal("Typ"));
						MdNr = (uint) VallaliaSQLValues.GetInt(rs,rs.GetOrdinal("Mandant"));
						Name = VallaliaSQLValues.GetString(rs,rs.GetOrdinal("Filename"));
						Size = VallaliaSQLValues.GetInt(rs,rs.GetOrdinal("filesize"));
						Status = VallaliaSQLValues.GetString(rs,rs.GetOrdinal("status"));
						Desc = VallaliaSQLValues.GetString(rs,rs.GetOrdinal("description"));
						LogContent(LogEntryType.Info, string.Format("ausstehende Datei: {0}", Name));
						// Only the first character of Laufwerk is kept; for example, Laufwerk "E"
						// and client 42 give E:\daten\00000042\.
						Pfad = Strings.Left(VallaliaSQLValues.GetString(rs, rs.GetOrdinal("Laufwerk")), 1) + ":\\daten\\"
							+ Support.Format(MdNr, "00000000") + "\\";

						// When the client folder does not exist, the row is skipped and stays
						// pending, but progress still moves on.
						if (Tools.PathIsDirectory(Pfad) != 0)
						{
							// DTAUS files go to the dtaus subfolder, SEPA XML files to sepa and
							// all others to rew. A subfolder that cannot be created causes the row
							// to be skipped.
							if (DokType == LocalDocTypes.dtDTAUS)
							{
								Pfad = Path.Combine(Pfad, "dtaus");
								if (!Directory.Exists(Pfad))
								{
									try
									{
										Directory.CreateDirectory(Pfad);
										if (!Directory.Exists(Pfad))
										{continue;}
									}
									catch (Exception ex)
									{
										LogContent(LogEntryType.Error,
										           string.Format ("Fehler: {0}" + "\r\n" + "bei Datei {1}, Mandant: {2}!", ex.Message, Name, MdNr), true); 
										continue;
									}
								}
							}
							else if (DokType == LocalDocTypes.dtSepaXml)
							{
								Pfad = Path.Combine(Pfad, "sepa");
								if (!Directory.Exists(Pfad))
								{
									try
									{
										Directory.CreateDirectory(Pfad);
										if (!Directory.Exists(Pfad))
										{
											continue;
										}
									}
									catch (Exception ex)
									{
										LogContent(LogEntryType.Error, 
										           string.Format ("Fehler: {0}\r\nbei Datei {1}, Mandant: {2}!", ex.Message, Name, MdNr), true); 
										continue;
									}
								}
							}
							else
							{
								// The "rew" subfolder is created here if it is missing.
								Pfad = Path.Combine(Pfad, "rew");
								if (!Directory.Exists(Pfad))
								{
									try
									{
										Directory.CreateDirectory(Pfad);
									}
									catch (Exception ex)
									{
										LogContent(LogEntryType.Error, 
										           string.Format ("Fehler: {0}\r\nbei Datei {1}, Mandant: {2}!", ex.Message, Name, MdNr), true); 
										continue;
									}
								}
							}
							string localName = Path.GetFileName(Name);
							// Existing names are never overwritten: if auszug.sta exists, the loop
							// tries 001_auszug.sta, 002_auszug.sta and so on until it finds a free
							// name.
							if (File.Exists(Path.Combine(Pfad, localName)))
							{
								i = 1;
								while (
									File.Exists(Path.Combine(Pfad, 
								                             Support.Format(i, "000") + "_" + localName))
								)
									i++;
								Pfad = Path.Combine(Pfad, Support.Format(i, "000") + "_" + localName);
							}
							else
							{
								Pfad = Path.Combine(Pfad, localName);
							}
							// A NULL file column writes no file, but the row is still set to 'F'.
							// A value that is not a byte array produces a zero-byte file.
							if (!rs.IsDBNull(rs.GetOrdinal("file")))
							{
								object oFile = VallaliaSQLValues.GetValue(rs, rs.GetOrdinal("file"));
								if (oFile != null && (oFile as byte[]) != null)
								{
									file = ((byte[])oFile);
								}
								else
								{
									file = new byte[] { };
								}
								if (Pfad.Contains("?"))
								{
									Pfad = Pfad.Replace("?", "#");
								}
								File.WriteAllBytes(Pfad, file);
								AddMsgText(ref MsgTxt, (int) MdNr, DokType, Pfad);
								LogContent(LogEntryType.Info, string.Format("Datei erstellt: {0}", Pfad));
							}
							else
							{
								LogContent(LogEntryType.Warning, string.Format("Datei NICHT erstellt, weil leer: {0}", Pfad));
							}

							// The row is identified by all the values just read instead of an ID.
							// Exactly one updated row is expected; any other count is logged as an
							// error.
							string SQLUPD = "UPDATE mandantendokumente SET status=@statusneu WHERE mandant=@mandant AND filename=@filename " +
						        "AND filesize=@filesize AND status=@statusalt AND description=@description AND typ=@typ";
							System.Collections.Generic.List<object> paras = new System.Collections.Generic.List<object>();
							paras.Add("F");
							paras.Add(MdNr);
							paras.Add(Name);
							paras.Add(Size);
							paras.Add(Status);
							paras.Add(Desc);
							paras.Add((int) DokType);
	
							if (VallaliaDataConnector.ExecuteNonQuery(co, SQLUPD, paras.ToArray()) == 1)
							{
								LogContent(LogEntryType.Info, string.Format("Datensatz für Dokument: {0}, Mandant: {1} wurde markiert.", Name, MdNr));
							}
							else
							{
								LogContent(LogEntryType.Error, string.Format("KEINE Markierung des Datensatzes für Dokument: {0}, Mandant: {1}!", Name, MdNr), true);
							}
						}
						St.IncProgress();
					}
				}
			}
			catch (Exception ex)
			{
				Tools.ShowErr(ex, "Kontoauszüge und Importdateien speichern", this.mOwner);
			}
			LogContent(LogEntryType.Info, "SaveKtoAndDTAus wird beendet...");
			VerteilungAktiv = false;
		}

		/// <summary>
		/// Fügt dem Meldungstext eine Zeile zur bereitgestellten Datei hinzu
		/// </summary>
		/// <param name="MsgTxt"></param>
		/// <param name="MdNr"></param>
		/// <param name="DocType"></param>
		/// <param name="FullName"></param>
		/// <remarks></remarks>
		private void AddMsgText(ref string MsgTxt, int MdNr, LocalDocTypes DocType, string FullName)
		{
			// Example: client 42 with a DTAUS file appends "Mandant:\t\t42\r\nDTAUS Datei:
			// \t<path>\r\n\r\n". Types not listed get no label, only the path.
			MsgTxt += "Mandant:" + "\t\t" + MdNr + "\r\n";
			switch (DocType)
			{
				case LocalDocTypes.dtKtoAuszug:
					MsgTxt += "Kontoauszug: ";
					break;
				case LocalDocTypes.dtImportdatei:
					MsgTxt += "Importdatei: ";
					break;
				case LocalDocTypes.dtDTAUS:
					MsgTxt += "DTAUS Datei: ";
					break;
				case LocalDocTypes.dtSepaXml:
					MsgTxt += "SEPA-XML Datei: ";
					break;
				case LocalDocTypes.dtBeleg:
					MsgTxt += "DigiDok Datei: ";
					break;
			}
			MsgTxt += "\t" + FullName + "\r\n" + "\r\n";
		}

		private void CheckState()
		{
			// Guards every public operation that needs the state set up by Init.
			if (!Initialized)
			{
				throw new InvalidOperationException("Diese Klasseninstanz ist ungültig.");
			}
		}

		/// <summary>
		/// Prüft, ob das Dokument in der Tabelle MandantenDokumente vorhanden ist. Ist der Datensatz
		/// vorhanden, die zugehörige Bilddatei aber nicht, wird der Datensatz gelöscht und die Methode
		/// mit false quittiert.
		/// </summary>
		/// <param name="co"></param>
		/// <param name="ID"></param>
		/// <param name="FoundByMdNr"></param>
		/// <param name="existingFilename">The filename of the existing file</param>
		/// <returns></returns>
		/// <remarks></remarks>
		private bool FindLocalDoc(ref VallaliaDbConnection co, int ID, out int FoundByMdNr, out string existingFilename)
		{
			bool _FindLocalDoc = false;
			existingFilename = string.Empty;
			// The image path is read from the bilddatei column. Rows without one, such as
			// documents stored in the File column, count as found whenever the row exists.
			using (DbDataReader rs = VallaliaDataConnector.ExecuteReader(co, "SELECT Mandant, Filename, Typ, bilddatei FROM Mandantendokumente WHERE ID = @ID", ID))
			{
				if (rs.Read())
				{
					FoundByMdNr = VallaliaSQLValues.GetInt(rs, 0);
					existingFilename = VallaliaSQLValues.GetString(rs, 3);
					_FindLocalDoc = true;
				}
				else
				{
					FoundByMdNr = 0;
				}
			}
			//Wenn der Datensatz zwar vorhanden ist, aber die Datei auf der Platte nicht, wird der Datensatz gelöscht.
			if (_FindLocalDoc && (!string.IsNullOrEmpty(existingFilename)) && (!File.Exists(existingFilename)))
			{
				if (VallaliaDataConnector.ExecuteNonQuery(co, "DELETE FROM Mandantendokumente WHERE ID = @ID", ID) > 0)
				{
					_FindLocalDoc = false;  //nur den lokalen Datensatz löschen
				}
			}
			return _FindLocalDoc;
		}

		/// <summary>
		/// Prüft, ob das Dokument in der Tabelle MandantenDokumente vorhanden ist. Ist der Datensatz
		/// vorhanden, die zugehörige Bilddatei aber nicht, wird der Datensatz gelöscht und die Methode
		/// mit false quittiert.
		/// </summary>
		/// <param name="co">The connection to the SQL database</param>
		/// <param name="ID">The document ID</param>
		/// <param name="FoundByMdNr">Returns the mandant nr the document found in</param>
		/// <returns>True if a file has been found</returns>
		private bool FindLocalDoc(ref VallaliaDbConnection co, int ID, out int FoundByMdNr)
		{
			string mypath = string.Empty; //not used here
			// Same check without returning the image path.
			return this.FindLocalDoc(ref co, ID, out FoundByMdNr, out mypath);
		}

		private void ClearState()
		{
			// St is null after Class_Terminate_Renamed, so calls made after cleanup skip the
			// shutdown.
			if (this.St != null)
			{
				this.St.ShutDown();
			}
		}


		private void CleanUpConns()
		{
			mands = null;
		}

		private void Class_Terminate_Renamed()
		{
			// Logs before the log file is closed; later calls to LogContent fall back to
			// alternateLogFile.
			LogContent(LogEntryType.Info, "DokumentenZuordnung wird geschlossen.");
			
			if (logfile != null)
			{
				LogContent(LogEntryType.Info, "DokumentZuordnung wird aufgeräumt...");
				logfile.Flush();
				logfile.Close();
				logfile.Dispose();
				logfile = null;
			}
			CleanUpConns();
			ClearState();
			this.St = null;
		}

		internal string[] GetUploadedFiles()
		{
			// Returns the names stored by the most recent AddToPb, or an empty array when there
			// has been none.
			return this.postbuchDateien;
		}

		/// <summary>
		/// Starts as an empty array rather than null, so GetUploadedFiles never returns null before
		/// the first upload.
		/// </summary>
		string[] postbuchDateien = new string[]{};
	}
}
