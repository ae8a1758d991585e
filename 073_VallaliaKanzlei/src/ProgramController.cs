using System;
using System.Diagnostics;
using Microsoft.Win32;
using Vallalia.IO;
using Vallalia.Stamm.Kanzlei;
using Vallalia.Data;
using System.Collections.ObjectModel;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Security;

namespace Vallalia.Kanzlei
{
	/// <summary> Steuerung für einen Auftragsprozess.
	/// Das ProgramController-Objekt ermöglicht dem steuernden Prozess die Steuerung des 
	/// Hmdwind.exe-Prozesses, der das Programm steuert.
	/// Durch Erzeugung des ProgramController-Objekts wird der Kontroller-Prozess 
	/// als verbundener Prozess angedockt.
	/// </summary>
	[DebuggerDisplay("{Auftragscode} {VZR} {Adresscode} {ProgId}")]
	public class ProgramController : IDisposable, IBereichAuftrag, IMandantenAuftrag
	{
		#region .ctor u.a.

		/// <summary>
		/// Benennung des Registrierungsschlüssels. Die Definition wird von
		/// hmdwind übernommen.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Advanced)]
		public const string RegKeyName = @"Software\vallalia\Auftragsbearbeitung";

		/// <summary>
		/// Prozess des ProgTimers
		/// </summary>
		Process timerProcess;

		/// <summary>
		/// Full path of this helper's own key: RegKeyName plus "Process&lt;pid&gt;". AddAttachment
		/// writes into it.
		/// </summary>
		readonly string registryKeyName;

		// Aktuelle Werte von hmdwind
		readonly IntPtr hWnd;				// Message-Empfängerfenster
		readonly ProgramControllerType type;

		// Vorfälliges Laden der Daten
		AuftragProgramme progId;
		string progName;

		string auftragscode;
		MonatJahr vzr;
		string auftragBezeichnung;
		int bereichNr;
		string adresscode;
		bool withGGW;
		int zuordnungId;
		int checkStepId;

		MandantenAuftrag mandantenAuftrag;
		AuftragProgrammBase programm;

		/// <summary>
		/// Process id parsed from the key name. ProcessId falls back to it once timerProcess has
		/// been released.
		/// </summary>
		readonly int processId;

		private ProgramController(IntPtr hWnd, int processId, Process timerProcess, 
			ProgramControllerType type, string registryKeyName)
		{
			if (!Enum.IsDefined(typeof(ProgramControllerType), type))
				throw new InvalidEnumArgumentException("type", (int)type, typeof(ProgramControllerType));
			this.processId = processId;
			this.type = type;
			this.hWnd = hWnd;
			this.timerProcess = timerProcess;
			this.registryKeyName = registryKeyName;
		}

		/// <summary>
		/// Dispose(false) must not touch timerProcess, because that managed object may already have
		/// been finalized.
		/// </summary>
		~ProgramController()
		{
			Dispose(false);
		}

		#endregion

		/// <summary>
		/// Wird bei Beendigung des Überwachungsprogramms aufgerufen. Alle 
		/// gestarteten Prozesse sind beendet. Der Kontroller-Prozess
		/// dockt an den Überwachungsprozess an.
		/// </summary>
		public event EventHandler Closed
		{
			// After Dispose, timerProcess is null and add/remove do nothing.
			add { if (timerProcess != null) { timerProcess.EnableRaisingEvents = true; timerProcess.Exited += value; } }
			remove { if (timerProcess != null) timerProcess.Exited -= value; }
		}

		/// <summary>
		/// Liefert einen Wert ob das Überwachungsprogramm terminiert ist.
		/// </summary>
		public bool HasExited
		{
			// A disposed controller reports itself as exited.
			get { return timerProcess == null || timerProcess.HasExited; }
		}

		#region Eigenschaften

		/// <summary> Art des Kontrollprozesses
		/// </summary>
		public ProgramControllerType ControllerType { get { return type; } }

		/// <summary>
		/// Liefert die Bezeichnung des laufenden Programms.
		/// </summary>
		/// <remarks>
		/// Für die originalen hmdwind-Programme wird hier deren 
		/// Bezeichnung zurückgeliefert. Die Bezeichnung wird auch beim Start
		/// über die Registry übermittelt.
		/// </remarks>
		public string ProgName { get { return progName; } }

		/// <summary>
		/// Liefert die Bezeichnung des zugehörigen Mandantenauftrags.
		/// </summary>
		public string AuftragBezeichnung { get { return auftragBezeichnung; } }

		/// <summary>
		/// Liefert den Auftragscode des Mandantenauftrags.
		/// </summary>
		public string Auftragscode { get { return auftragscode; } }

		/// <summary>
		/// Liefert den VZR des Mandantenauftrags.
		/// </summary>
		public MonatJahr VZR { get { return vzr; } }

		/// <summary>
		/// Liefert den Adresscode des Mandanten des Mandantenauftrags.
		/// </summary>
		public string Adresscode { get { return adresscode; } }

		/// <summary>
		/// Liefert die ProgId des laufenden Programms.
		/// </summary>
		/// <remarks>
		/// Für die originalen hmdwind-Programme wird hier deren ProgID
		/// zurückgeliefert. Die ProgID wird auch beim Start 
		/// über die Registry übermittelt.
		/// </remarks>
		public AuftragProgramme ProgId { get { return progId; } }

		/// <summary>
		/// Liefert die BereichNr des Mandantenauftrags.
		/// </summary>
		public int BereichNr { get { return bereichNr; } }

		/// <summary>
		/// Liefert den Wert, ob der Auftrag mit Geschäftsführergestellung 
		/// aufgerufen wurde
		/// </summary>
		public bool WithGGW { get { return withGGW; } }
		public int ZuordnungId { get { return zuordnungId; } }
		public int CheckListStepId { get { return checkStepId; } }
		/// <summary>
		/// A non-zero CheckStepID from the registry marks a start for a checklist step.
		/// </summary>
		public bool IsCheckList { get { return checkStepId != 0; } }

		#region Erweiterte vorgehaltene Objekterweiterungen

		public MandantenAuftrag MandantenAuftrag { get { return mandantenAuftrag; } }

		/// <summary> Liefert das aktuelle Auftragsprogramm.
		/// </summary>
		public AuftragProgrammBase Programm { get { return programm;  } }

		#endregion

		/// <summary>
		/// Liefert die ProzessId des gesteuerten Prozesses
		/// </summary>
		public int ProcessId
		{
			get { return timerProcess == null ? processId : timerProcess.Id; }

		}

		#endregion

		#region ReadAuftragData

		/// <summary> 
		/// Liest die Auftragsdaten nach
		/// </summary>
		/// <param name="wmDrive">Arbeitsmandant</param>
		public void ReadAuftragData(string wmDrive)
		{
			if(string.IsNullOrEmpty(wmDrive)) { throw new ArgumentException("wmDrive"); }
			if (type != ProgramControllerType.Auftrag)
			{
				throw new InvalidOperationException("Das Programm wurde nicht für einen Mandantenauftrag gestartet.");
			}
			// The connection depends on bereichNr from the registry, so this works only for
			// helpers that stored a BereichNr.
			using (var vorg = new VallaliaDbConnection(wmDrive, VallaliaDbTypEnum.Hmdwindvorg, (uint)bereichNr, true))
			{
				ReadAuftragData(vorg);
			}
		}

		/// <summary> 
		/// Liest die Auftragsdaten nach
		/// </summary>
		/// <param name="vorg">Arbeitsdatenbank</param>
		public void ReadAuftragData(VallaliaDbConnection vorg)
		{
			if(vorg == null) { throw new ArgumentNullException("vorg"); }
			if (type != ProgramControllerType.Auftrag)
			{
				throw new InvalidOperationException("Das Programm wurde nicht für einen Mandantenauftrag gestartet.");
			}
			// Uses adresscode, auftragscode and vzr from the registry. If the job is not found,
			// GetRunningControllers drops the controller.
			mandantenAuftrag = AuftragManager.LoadMandantenAuftrag<MandantenAuftrag>(vorg, adresscode, auftragscode, vzr);
			if (mandantenAuftrag == null)
			{
				throw new InvalidProgTimerRegistryDataException("Der Mandatenauftrag wurde in der Datenbank nicht gefunden.");
			}
			var stdAuftrag = mandantenAuftrag.Standardauftrag;

			// Loads the lazily filled parts of the standard job only once. TryGetProgram needs the
			// programs loaded.
			if (!stdAuftrag.ProgrammeLoaded) { AuftragManager.LoadAuftragProgramme(vorg, stdAuftrag); }
			if (!stdAuftrag.LeaLoaded) { AuftragManager.LoadAuftragLea(vorg, stdAuftrag); }
			if (!stdAuftrag.ProzesseLoaded) { AuftragManager.LoadProzesse(vorg, stdAuftrag); }

			AuftragProgrammBase prog;
			// If progId is not among the job's programs, Programm keeps its previous value, which
			// is null on first read.
			if (stdAuftrag.TryGetProgram(progId, out prog))
			{
				programm = prog;
			}
		}

		#endregion

		#region Funktionen (Publishing)

		/// <summary>
		/// Befreit den ProgTimer-Prozess über die AllowSetForegroundWindow-API-Funktion
		/// davon zu verhindern dass sich ein anderer Prozess zum FG-Prozess machen kann.
		/// </summary>
		public void AllowSetForegroundWindow()
		{
			// This grants the helper process, not the created process. Each target needs its own
			// grant.
			NativeMethods.AllowSetForegroundWindow(this.ProcessId);
		}

		/// <summary>
		/// Liefert einen Wert ob der gesteuerte Prozess "pausiert" ist.
		/// </summary>
		public bool IsPaused
		{
			// Blocks for up to one second per query. A hung helper is reported as paused.
			get { return ProgTimerMessages.IsPaused(hWnd, processId); }
		}

		/// <summary>
		/// Liefert die ProzessId des in Auftrag gegebenen Prozesses.
		/// Alternativ kann die Eigenschaft <see cref="ProcessId"/> abgefragt werden, 
		/// die die Prozess-Id des ProgTimers zurückliefert. 
		/// Die Prozess-Id des Auftrages wird erst dann in der Registry geführt, wenn
		/// der Auftrag vollständig in Auftrag gegeben und gestartet worden ist. Das
		/// Programm muß entsprechend gewartet werden!
		/// Nach dem Start muss das Programm zusätzlich mittels                           
		/// <see cref="AllowSetForegroundWindow"/> berechtigt werden sein
		/// Hauptfenster zu aktivieren.
		/// </summary>
		/// <returns>Die Prozess-Id des in Auftrag gegebenen Prozesses. 0, falls die Prozess-Id
		/// noch nicht ausgewertet worden ist.</returns>
		public int CreatedProcessId
		{
			// Each read sends a message and throws ProgTimerDeadException if there is no answer.
			get { return ProgTimerMessages.GetCreatedProcessId(hWnd); }
		}

		/// <summary>
		/// Prüft ob der angegebene Prozess von dem Programm-Timer überwacht wird.
		/// </summary>
		/// <param name="processId"></param>
		/// <returns>true: Prozess wird überwacht, false: Prozess wird nicht überwacht</returns>
		public bool IsControlledChildProcess(int processId)
		{
			return ProgTimerMessages.IsChildProcess(hWnd, processId);
		}

		/// <summary>
		/// Übermittelt dem ProgTimer die Adresse der anzuhängenden Datei
		/// </summary>
		/// <param name="fullFileName">Dateiname, der Dateipfad auf den 
		/// Anhang.</param>
		public void AddAttachment(string fullFileName)
		{
			AddAttachment(fullFileName, null, false);
		}

		/// <summary>
		/// Übermittelt dem ProgTimer die Adresse der anzuhängenden Datei
		/// und löscht sie auf Wunsch.
		/// </summary>
		/// <param name="fullFileName">Dateiname, der Dateipfad auf den 
		/// Anhang. Der Name muss ein gültiger und vollständiger 
		/// Dateiname sein, Sonderzeichen werden nicht überprüft.</param>
		/// <param name="description">Bezeichnung, unter dem der Anhang bzw. die
		/// Datei abgespeichert werden soll. Ist <code>null</code> angegeben,
		/// so wird der Name der anzuhängenden Datei verwendet.</param>
		/// <param name="deleteAfterAdd">Datei nach der Übernahme löschen?</param>
		public void AddAttachment(string fullFileName, string description, bool deleteAfterAdd)
		{
			AddAttachment(fullFileName, description, deleteAfterAdd, PortalDocTypes.None);
		}

		/// <summary>
		/// Übermittelt dem ProgTimer die Adresse der anzuhängenden Datei
		/// </summary>
		/// <param name="fullFileName">Dateiname, der Dateipfad auf den 
		/// Anhang. Der Name muss ein gültiger und vollständiger 
		/// Dateiname sein, Sonderzeichen werden nicht überprüft.</param>
		/// <param name="description">Bezeichnung, unter dem der Anhang bzw. die
		/// Datei abgespeichert werden soll. Ist <code>null</code> angegeben,
		/// so wird der Name der anzuhängenden Datei verwendet.</param>
		/// <param name="deleteAfterAdd">Datei nach der Übernahme löschen?</param>
		/// <param name="portalDocType">Typ des Portaldokuments.</param>
		public void AddAttachment(string fullFileName, string description, 
			bool deleteAfterAdd, PortalDocTypes portalDocType)
		{
			// All checks run before anything is written to the registry, so an invalid call leaves
			// the key unchanged.
			if (string.IsNullOrEmpty(fullFileName))
			{
				throw new ArgumentException("Kein Dateiname angegeben.", "fullFileName");
			}
			if (type != ProgramControllerType.Auftrag)
			{
				throw new InvalidOperationException("Anhänge können nur zu einem Mandantenauftrag hinzugefügt werden.");
			}
			if (!Enum.IsDefined(typeof(PortalDocTypes), portalDocType))
			{
				throw new InvalidEnumArgumentException("portalDocType", (int)portalDocType, typeof(PortalDocTypes));
			}

			if (!File.Exists(fullFileName)) { throw new ArgumentNullException("fullFileName"); }
			// The description must be unchanged by FilterFileName, meaning the filter would
			// neither remove nor replace any character.
			if (!string.IsNullOrEmpty(description)
				&& description != Vallalia.IO.Path.FilterFileName(description, true)) {
				throw new ArgumentException("Dateiname '" + description
					+ "' enthält nicht erlaubte Sonderzeichen.", "description");
			}
			// The registry values must be written before the message is sent, because the message
			// itself carries no path or description.
			try
			{	// Der Key wird von der Klasse hwmprogtimer.CAuftragProgTimer angelegt
				using (RegistryKey key = Registry.CurrentUser.OpenSubKey(registryKeyName, true))
				{
					if(key == null) { throw new Exception("Registrierungsschlüssel konnte nicht geöffnet werden."); }
					key.SetValue("Attachment", fullFileName, RegistryValueKind.String);	// REG_SZ
					// Removes a Description left over from an earlier attachment, so the helper
					// falls back to the file name.
					if (string.IsNullOrEmpty(description)) { key.DeleteValue("Description", false); }
					else { key.SetValue("Description", description, RegistryValueKind.String); }
				}
			}
			catch (Exception exc) 
			{
				// With deleteAfterAdd the caller has handed over the file, so it is deleted on
				// failure too. Every error, including a missing key, is wrapped.
				if(deleteAfterAdd) { fullFileName.TryDeleteFile(true); }
				throw new ApplicationException("Anhang konnte nicht gespeichert werden, kein Zugriff auf die Registry.", exc); 
			}
			try
			{
				ProgTimerMessages.AddAttachment(hWnd, deleteAfterAdd, portalDocType);
			}
			catch
			{
				// Same as above: the file is deleted if the helper does not confirm.
				if(deleteAfterAdd) { fullFileName.TryDeleteFile(true); }
				throw;
			}
		}

		/// <summary>
		/// Fügt den angegebenen Prozess der Überwachungsliste hinzu
		/// </summary>
		/// <param name="processId"></param>
		/// <returns>true: Prozess wird hinzugefügt. false: Prozess wird nicht hinzugefügt, weil bereits vorhanden.</returns>
		/// <exception cref="System.ArgumentException">Wenn die Prozess-ID ungültig ist</exception>
		public bool AddChildProcess(int processId)
		{
			# region Prozess-Id testen

			// Only checks that the process exists: an unknown id throws ArgumentException. The
			// Process object is released at once.
			Process process = Process.GetProcessById(processId);	// ggf. ArgumentException weiterreichen
			using (process) { }

			#endregion

			// The caller's own id is sent along so the helper can reject callers it does not
			// watch; that reply becomes InvalidOperationException.
			return ProgTimerMessages.AddChildProcess(hWnd, processId, NativeMethods.GetCurrentProcessId());
		}

		/// <summary>
		/// Entfernt den angegebenen Prozess aus der Überwachungsliste
		/// </summary>
		/// <param name="processId"></param>
		/// <returns>true: Prozess wird entfernt. false: Prozess wird nicht entfernt, weil nicht überwacht</returns>
		public bool RemoveChildProcess(int processId)
		{
			return ProgTimerMessages.RemoveChildProcess(hWnd, processId, NativeMethods.GetCurrentProcessId());
		}
		#endregion

		#region Statische Funktionen (Werte aus der Registry)

		/// <summary>
		/// Liefert eine Liste der gestarteten ProgramController (Programm-Timer)
		/// </summary>
		/// <returns></returns>
		public static ReadOnlyCollection<ProgramController> GetRunningControllers()
		{
			return GetRunningControllers(null, false);
		}

		/// <summary>
		/// Liefert eine Liste der gestarteten ProgramController (Programm-Timer)
		/// </summary>
		/// <param name="laufwerk">Arbeitslaufwerk</param>
		/// <returns></returns>
		public static ReadOnlyCollection<ProgramController> GetRunningControllers(string laufwerk)
		{
			ArgChecker.CheckLaufwerk(laufwerk, false);
			return GetRunningControllers(laufwerk, true);
		}

		/// <summary>
		/// Every controller returned holds a Process and should be disposed by the caller.
		/// </summary>
		static ReadOnlyCollection<ProgramController> GetRunningControllers(string wmDrive, bool loadAuftragData)
		{
			var progList = new List<ProgramController>();

			// The pool is created only when job data is loaded; otherwise cp is null and is never
			// used.
			using (var cp = loadAuftragData ? new VallaliaConnectionPool(wmDrive) : null)
			{
				using (RegistryKey parentKey = Registry.CurrentUser.OpenSubKey(RegKeyName, true))
				{
					if(parentKey != null)
					{
						foreach (string keyname in parentKey.GetSubKeyNames())
						{
							// Only subkeys named "Process<pid>" belong to running helpers.
							if(keyname.StartsWith("Process", StringComparison.InvariantCultureIgnoreCase))
							{
								// Keys with unreadable data or an unknown program are skipped and
								// left in the registry.
								try
								{
									ProgramController ctr = ProgramController.FromRegistry(keyname);
									if (ctr != null)
									{
										// Job data is read only for helpers with a BereichNr.
										// Those without one are returned without data.
										if (loadAuftragData && ctr.bereichNr > 0) { try { ctr.ReadAuftragData(cp.GetVorg((uint)ctr.bereichNr)); } catch { ctr.Dispose(); throw; } }
										progList.Add(ctr);
									}
								}
								catch (ProgTimerDeadException)
								{
									// Der ProgTimer-Prozess ist beendet.
									parentKey.DeleteSubKey(keyname); // Registry aufräumen
								}
								catch (AuftragProgNotDefinedException) { }
								catch (InvalidProgTimerRegistryDataException) { }
							}
						}
					}
				}
			}
			return progList.AsReadOnly();
		}

		/// <summary>
		/// Sucht ja nach aktuellem Prozess nach einem laufenden 
		/// gesteuerten Prozess (Kontroller: ProgTimer)
		/// </summary>
		/// <returns>Kontroller (ProgTimer) falls gefunden, andernfalls null</returns>
		public static ProgramController FindController()
		{
			return FindController(NativeMethods.GetCurrentProcessId());
		}

		/// <summary>
		/// Sucht ja nach der angegebenen Prozess-Id nach einem laufenden 
		/// gesteuerten Prozess (Kontroller: ProgTimer)
		/// </summary>
		/// <param name="processId"></param>
		/// <returns>Kontroller (ProgTimer) falls gefunden, andernfalls null</returns>
		public static ProgramController FindController(int processId)
		{
			// Matches in this order: created process, watched child process, then the helper
			// itself.
			ReadOnlyCollection<ProgramController> controllerList = ProgramController.GetRunningControllers();
			foreach (ProgramController prog in controllerList)
			{
				try
				{
					if (prog.CreatedProcessId == processId)
					{
						return DisposeAllExcept(controllerList, prog);
					}
					if (prog.IsControlledChildProcess(processId)) { return DisposeAllExcept(controllerList, prog); }
					if (prog.ProcessId == processId) { return DisposeAllExcept(controllerList, prog); }
					// A matching controller is returned undisposed and belongs to the caller.
					prog.Dispose();	// Nicht passender Kontroller wird nicht mehr benötigt
				}
				catch (ProgTimerDeadException) { }
			}
			return DisposeAllExcept(controllerList, null);
		}

		/// <summary>
		/// Sucht anhand von Auftragsdaten nach einem laufenden Programm
		/// </summary>
		/// <param name="auftrag">Auftragsdaten</param>
		/// <param name="programm">Programm-ID</param>
		/// <returns>Kontroller (ProgTimer) falls gefunden, andernfalls null</returns>
		public static ProgramController FindController(IBereichAuftrag auftrag, AuftragProgramme programm)
		{
			if (auftrag == null) { throw new ArgumentNullException("auftrag"); }
			// Program ids of 200 and above are accepted without being enum members, the same rule
			// FromRegistry applies.
			if (!Enum.IsDefined(typeof(AuftragProgramme), programm) && (int)programm < 200)
			{
				throw new InvalidEnumArgumentException("programm", (int)programm, typeof(AuftragProgramme));
			}

			var controllerList = ProgramController.GetRunningControllers();
			foreach (var prog in controllerList)
			{
				if (BereichAuftragKey.Equals(auftrag, prog) && prog.progId == programm) { return DisposeAllExcept(controllerList, prog); }
			}
			return DisposeAllExcept(controllerList, null);
		}

		private static ProgramController DisposeAllExcept(ReadOnlyCollection<ProgramController> list, ProgramController keep)
		{
			foreach (var ctr in list)
			{
				if (ctr != keep) { ctr.Dispose(); }
			}
			return keep;
		}
		#endregion

		/// <summary>
		/// DefaultValue is metadata only. The getter itself returns true when the key or the value
		/// is missing.
		/// </summary>
		[DefaultValue(true)]
		public static bool AutoTimeManagementEnabled
		{
			get
			{
				using (RegistryKey key = Registry.CurrentUser.OpenSubKey(RegKeyName))
				{
					if(key == null) { return true; }
					object regValue = key.GetValue("AutoTime", 1);
					// Only a DWORD is evaluated: 1 means enabled, any other number disabled. A
					// value of another kind counts as enabled.
					if(regValue is Int32) { return ((int)regValue) == 1; }
				}
				return true;
			}
		}

		/// <summary>
		/// Returns null for a non-numeric key suffix or an unsupported controller type. Every other
		/// failure, including a missing key or an ended helper process, becomes
		/// InvalidProgTimerRegistryDataException; an unanswered message passes on as ProgTimerDeadException.
		/// </summary>
		static ProgramController FromRegistry(string keyName)
		{
			// Dieser Key wird im ProgTimer aufgebaut
			// Genaue Schlüssel-Info: Siehe CAuftragProgTimer
			const string regKeyPart = @"Software\vallalia\Auftragsbearbeitung\";

			int processId;
			// "Process" is 7 characters, so "Process1234" yields 1234.
			if(!Int32.TryParse(keyName.Substring(7), out processId)) { return null; }
			try
			{
				using (RegistryKey key = Registry.CurrentUser.OpenSubKey(regKeyPart + keyName))
				{
					int handle = GetIntRegValue(key, "HWnd");
					IntPtr hwnd = new IntPtr(handle);
					// The helper is asked first. If it does not answer, no further values are
					// read.
					ProgramControllerType type = ProgTimerMessages.GetControllerType(hwnd);
					AuftragProgramme pid = (AuftragProgramme)GetIntRegValue(key, "ProgID");
					if (Enum.IsDefined(typeof(AuftragProgramme), pid) || (int)pid >= 200)
					{
						string adrCode = GetStringRegValue(key, "Adresscode");
						string auftrCode = GetStringRegValue(key, "Auftrag");
						// VZR is stored as an integer with two implied decimals: 123456 becomes
						// 1234.56 before FromDecimal.
						MonatJahr vzr = MonatJahr.FromDecimal((GetIntRegValue(key, "VZR") / 100.0M));
						int bereichNr = GetIntRegValue(key, "BereichNr");
						// Missing job data is an error only for type Auftrag. Other types may be
						// started without a job.
						if(string.IsNullOrEmpty(adrCode) || string.IsNullOrEmpty(auftrCode) 
							|| vzr.IsEmpty || bereichNr < 1)
						{
							if(type == ProgramControllerType.Auftrag)
							{
								throw new InvalidProgTimerRegistryDataException("Keine Auftragsdaten, obwohl Programm für einen Auftrag gestartet wurde.");
							}
						}
						return new ProgramController(hwnd, processId, Process.GetProcessById(processId), 
							type, regKeyPart + keyName)
						{
							progId = pid,
							progName = GetStringRegValue(key, "Programm"),
							adresscode = adrCode,
							auftragBezeichnung = GetStringRegValue(key, "AuftragBez"),
							auftragscode = auftrCode,
							vzr = vzr,
							bereichNr = bereichNr,
							withGGW = GetIntRegValue(key, "WithWG") != 0,
							zuordnungId = GetIntRegValue(key, "ZuordnungID"),
							checkStepId = GetIntRegValue(key, "CheckStepID"),
						};
					}
					// Reached only for ids below 200 that are not enum members.
					throw new InvalidProgTimerRegistryDataException(
						string.Format("Programm {0} unbekannt.", pid));
				}
			}
			catch (NotImplementedException)
			{
				return null;
			}
			catch (ProgTimerDeadException)
			{
				throw;
			}
			catch (Exception exc)
			{
				throw new InvalidProgTimerRegistryDataException("Fehler beim Einlesen der Daten aus der Registry.", exc);
			}
		}

		static string GetStringRegValue(RegistryKey key, string valueName)
		{
			// Missing values and values of another kind return null.
			return key.GetValue(valueName) as string;
		}

		static int GetIntRegValue(RegistryKey key, string valueName)
		{
			var obj = key.GetValue(valueName);
			// Only a REG_DWORD, read as int, counts. Missing values and other kinds return 0.
			if (obj != null && obj.GetType() == typeof(int)) { return (int)obj; }
			return 0;
		}

		#region Dispose u.a.

		/// <summary>
		/// Only the Process object is released. hWnd belongs to the helper and is not closed.
		/// </summary>
		protected virtual void Dispose(bool disposing)
		{
			if (disposing)
			{
				if (timerProcess != null)
				{
					timerProcess.Dispose();
					timerProcess = null;
				}
			}
		}

		/// <summary>
		/// Gibt den ProgramController frei. Enthaltene Programmreferenzen werden 
		/// nicht freigegeben: Die von ReadAuftragData() gelesenen Objekte.
		/// </summary>
		public void Dispose()
		{
			this.Dispose(true);
			GC.SuppressFinalize(this);
		}
		#endregion

	}
}
