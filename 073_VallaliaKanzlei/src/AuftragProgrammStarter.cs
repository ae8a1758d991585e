/*
 * Launches task-related external programs and interop windows for a client order (Auftrag) that
 * was picked from a context menu item. The menu handlers take the order, Bereich and drive from
 * the item and pass them to interop starter objects, and most of those objects are registered with
 * an INonModalAppManager. Order programs normally start through hmdprgtm.exe with a "$#"-separated
 * argument string, while ETAXrewe and Elster with a Eurodata transfer start
 * vallalia.edtrmanager.exe with switch-style arguments. The document, mail and Excel actions first
 * create a Vorgang, then either store the returned message in it or delete it when the follow-up
 * step fails. The only shared state is the readonly hmdprgtm.exe path.
 */
using Vallalia.Common;
using Vallalia.Config;
using Vallalia.Data;
using Vallalia.Security;
using Vallalia.Stamm;
using Vallalia.Stamm.Kanzlei;
using Vallalia.Stamm.Schnellerfassung;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data.Common;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using System.Windows.Forms;
using static Vallalia.Interop.Kanzleiorganisation.Serienbrief;

namespace Vallalia.Kanzlei
{
	/// <summary>
	/// Stellt statische Methoden zum Starten diverser Vallalia-Programme bereit.
	/// </summary>
	public static class AuftragProgrammStarter
	{
		/// <summary>
		/// Pfad von hmdprgtm.exe.
		/// </summary>
		private static readonly string PrgTmExe = Path.Combine(Winmenue.LocalVallaliaDir, "hmdprgtm.exe");

		#region StartAuftragChecklist
		/// <summary>
		/// Picks one of two checklist starters by the type of the item's Zuordnung. An order-bound
		/// Zuordnung is opened by its Id alone, while any other Zuordnung is started directly from
		/// its CheckListId together with the Bereich, Adresscode, Auftragscode and the VZR as
		/// float. In both branches the starter is registered with the manager before it is shown or
		/// started.
		/// </summary>
		internal static void StartAuftragChecklist(string wmDrive, Bereich bereich, AuftragChecklistToolStripMenuItem item, Vallalia.Interop.INonModalAppManager mgr)
		{
			MandantenAuftragBase auftrag = item.Auftrag;
			if (item.Zuordnung is ChecklistenZuordnungMdAuftrag)
			{
				Vallalia.Interop.Kanzleiorganisation.Checklisten.Starter starter = new Vallalia.Interop.Kanzleiorganisation.Checklisten.Starter(wmDrive, (uint)item.Zuordnung.Id);
				mgr.AddNonModalApp(starter, "Checkliste " + item.Zuordnung.Bezeichnung);
				starter.Show();
			}
			else
			{
				Vallalia.Interop.Kanzleiorganisation.Checklisten.DirectStarter starter = new Vallalia.Interop.Kanzleiorganisation.Checklisten.DirectStarter();
				mgr.AddNonModalApp(starter, "Checkliste " + item.Zuordnung.Bezeichnung);
				starter.StartList(wmDrive, (uint)item.Zuordnung.CheckListId, (uint)bereich.Nummer, auftrag.Adresscode, auftrag.Auftragscode, auftrag.VZR.ToFloat);
			}

			// Runs after either branch, once the checklist has been launched for this order.
			item.Auftrag.ClearChecklisten(true);
		}
		#endregion

		#region StartAuftragProgramm
		/// <summary>
		/// Unpacks the menu item into the full overload, passing the order's Bezeichnung as well.
		/// The drive, bereich and item are checked before any of them is dereferenced. item.Auftrag
		/// itself is not checked here.
		/// </summary>
		internal static void StartAuftragProgramm(string laufwerk, Bereich bereich, AuftragProgrammToolStripMenuItem item)
		{
			ArgChecker.CheckLaufwerk(laufwerk, false);
			if (bereich == null)
				throw new ArgumentNullException("bereich");

			if (item == null)
				throw new ArgumentNullException("item");

			StartAuftragProgramm(laufwerk, bereich.Nummer, item.Auftrag.Adresscode, item.Mandant, item.Auftrag.Auftragscode, item.Auftrag.Bezeichnung, item.Auftrag.VZR, item.Programm.Id);
		}

		/// <summary>
		/// Startet ein Auftragsprogramm für den angegebenen Auftrag. Bei einigen Programmen
		/// muss ein Mandant angegeben werden. In diesem Fall wird vom
		/// Aufrufer erwartet, dass der Mandant auf Authentifizierung und
		/// Berechtigung geprüft wurde. 
		/// </summary>
		/// <param name="laufwerk">Laufwerk, auf dem der Auftrag liegt.</param>
		/// <param name="bereichNr">Nummer des Bereichs.</param>
		/// <param name="adresscode">Adresscode des Klienten.</param>
		/// <param name="auftragscode">Auftragscode.</param>
		/// <param name="vzr">Veranlagungszeitraum.</param>
		/// <param name="programm">Enum, das das zu startende Programm angibt.</param>
		[Obsolete("Überladung mit MandantBase verwenden.", true), EditorBrowsable(EditorBrowsableState.Never)]
		public static void StartAuftragProgramm(string laufwerk, int bereichNr, string adresscode, string auftragscode, MonatJahr vzr, AuftragProgramme programm)
		{
			// Forwards with no Mandant. As a result GetRealProgId returns the enum value
			// unchanged, and ETAXrewe fails with an ArgumentException.
			StartAuftragProgramm(laufwerk, bereichNr, adresscode, (MandantBase)null, auftragscode, vzr, programm);
		}

		/// <summary>
		/// Startet ein Auftragsprogramm für den angegebenen Auftrag. Bei einigen Programmen
		/// muss ein Mandant angegeben werden. In diesem Fall wird vom
		/// Aufrufer erwartet, dass der Mandant auf Authentifizierung und
		/// Berechtigung geprüft wurde. 
		/// </summary>
		/// <param name="laufwerk">Laufwerk, auf dem der Auftrag liegt.</param>
		/// <param name="bereichNr">Nummer des Bereichs.</param>
		/// <param name="adresscode">Adresscode des Klienten.</param>
		/// <param name="mandant">Stammdaten des Mandanten.</param>
		/// <param name="auftragscode">Auftragscode.</param>
		/// <param name="vzr">Veranlagungszeitraum.</param>
		/// <param name="programm">Enum, das das zu startende Programm angibt.</param>
		[Obsolete("Wenn möglich, Überladung mit Auftragsbezeichnung verwenden.", false)]
		public static void StartAuftragProgramm(string laufwerk, int bereichNr, string adresscode, MandantBase mandant, string auftragscode, MonatJahr vzr, AuftragProgramme programm)
			=> StartAuftragProgramm(laufwerk, bereichNr, adresscode, mandant, auftragscode, string.Empty, vzr, programm);

		/// <summary>
		/// Startet ein Auftragsprogramm für den angegebenen Auftrag. Bei einigen Programmen
		/// muss ein Mandant angegeben werden. In diesem Fall wird vom
		/// Aufrufer erwartet, dass der Mandant auf Authentifizierung und
		/// Berechtigung geprüft wurde. 
		/// </summary>
		/// <param name="laufwerk">Laufwerk, auf dem der Auftrag liegt.</param>
		/// <param name="bereichNr">Nummer des Bereichs.</param>
		/// <param name="adresscode">Adresscode des Klienten.</param>
		/// <param name="mandant">Stammdaten des Mandanten.</param>
		/// <param name="auftragscode">Auftragscode.</param>
		/// <param name="auftragsbezeichnung">Auftragsbezeichnung</param>
		/// <param name="vzr">Veranlagungszeitraum.</param>
		/// <param name="programm">Enum, das das zu startende Programm angibt.</param>
		public static void StartAuftragProgramm(string laufwerk, int bereichNr, string adresscode, MandantBase mandant, string auftragscode, string auftragsbezeichnung, MonatJahr vzr, AuftragProgramme programm)
		{
			// Validation runs outside the try block, so these ArgumentExceptions reach the caller
			// unwrapped.
			ArgChecker.CheckLaufwerk(laufwerk, false);
			if (bereichNr < 1)
				throw new ArgumentException("Keine Bereichsnummer angegeben.", "bereichNr");

			ArgChecker.CheckAdresscode(adresscode);
			if (string.IsNullOrEmpty(auftragscode))
				throw new ArgumentException("Kein Auftragscode angegeben.", "auftragscode");

			if (vzr.IsEmpty)
				throw new ArgumentException("Kein Veranlagungszeitraum angegeben.", "vzr");

			// The catch order matters. An ArgumentException (for example, ETAXrewe without a
			// Mandant) is rethrown as is. A missing component only shows a message box. Any other
			// failure is wrapped in an ApplicationException.
			try
			{
				string pgmName = PrgTmExe;
				// This check runs before the switch, so a missing hmdprgtm.exe aborts even the
				// cases that would start vallalia.edtrmanager.exe instead.
				if (!File.Exists(pgmName))
					throw new FileNotFoundException("Die Komponente " + pgmName + " wurde nicht gefunden.", pgmName);

				// Replaces some program ids with the Abschlussmodul ids, depending on the Mandant,
				// its periods and the Kanzlei licence.
				int progId = GetRealProgId(laufwerk, mandant, programm);

				// The fields, in order, are: a literal 1, then drive, program id, Auftragscode,
				// Adresscode, VZR text and Bereich, then two empty fields. Each field is
				// introduced by "$#".
				string argument = string.Format("1;$#{0};$#{1};$#{2};$#{3};$#{4};$#{5};$#;$#", laufwerk, progId, auftragscode, adresscode, vzr.ToString(), bereichNr);

				switch (programm)
				{
					// Elster switches to the transfer manager only when a Mandant is given and its
					// Eurodata transfer flag is set. Otherwise it keeps hmdprgtm.exe and the
					// default argument string.
					case AuftragProgramme.Elster_2005:
						if (mandant != null && mandant.Rechnungswesen.EurodataTransferSet)
						{
							pgmName = Path.Combine(Winmenue.LocalAssemblyDir, "vallalia.edtrmanager.exe");
							// Resolves the Wirtschaftsjahr through the Zeitraum collection's own
							// lookup for the VZR. If none matches, the user is told and nothing is
							// started.
							Zeitraum zr = ZeitraumManager.GetZeitraeume(laufwerk, mandant.Nummer).GetZeitraum(laufwerk, vzr);
							if (zr == null)
							{
								MessageBox.Show("Kein passendes Wirtschaftsjahr für den Auftragszeitraum " + vzr + " gefunden!", "Veranlagungsjahr ermitteln", MessageBoxButtons.OK, MessageBoxIcon.Error);
								return;
							}
							argument = GetTransferManagerArgs(bereichNr, adresscode, mandant.Nummer, auftragscode, auftragsbezeichnung, zr.Ende, vzr);
						}
						break;
					// Unlike Elster, ETAXrewe requires a Mandant, and it always uses the transfer
					// manager.
					case AuftragProgramme.EtaxRewe:
						if (mandant == null)
							throw new ArgumentException("Für das Programm ETAXrewe wird ein Mandant benötigt.", "mandant");

						pgmName = Path.Combine(Winmenue.LocalAssemblyDir, "vallalia.edtrmanager.exe");
						// Matches by comparing year*100+month values, and the first period that
						// contains the VZR wins. Example: if ToJahrMonat yields 202306, a period
						// from January to December 2023 spans 202301..202312 and matches.
						Zeitraum zeitraum = ZeitraumManager.GetZeitraeume(laufwerk, mandant.Nummer).OfType<Zeitraum>().FirstOrDefault(x => x.Beginn.Year * 100 + x.Beginn.Month <= vzr.ToJahrMonat() && x.Ende.Year * 100 + x.Ende.Month >= vzr.ToJahrMonat());
						if (zeitraum == null)
						{
							MessageBox.Show("Kein passendes Wirtschaftsjahr für den Auftragszeitraum " + vzr + " gefunden!", "Veranlagungsjahr ermitteln", MessageBoxButtons.OK, MessageBoxIcon.Error);
							return;
						}

						argument = GetTransferManagerArgs(bereichNr, adresscode, mandant.Nummer, auftragscode, auftragsbezeichnung, zeitraum.Ende, vzr);
						break;
				}
				// Disposing the Process object only releases the handle; the started program keeps
				// running.
				Process process = Process.Start(pgmName, argument);
				using (process)
				{
					try
					{
						// Waits at most 5 seconds for the program to become idle. Exceptions are
						// swallowed, because WaitForInputIdle throws for processes without a
						// message loop or that have already exited.
						process.WaitForInputIdle(5000);
					}
					catch
					{
					}
				}
			}
			catch (ArgumentException)
			{
				throw;
			}
			catch (FileNotFoundException ex)
			{
				MessageBox.Show(ex.Message + "\r\nInstallation unvollständig.", "Datei nicht gefunden", MessageBoxButtons.OK, MessageBoxIcon.Error);
			}
			catch (Exception ex)
			{
				throw new ApplicationException("Programm konnte nicht gestartet werden:\r\n" + ex.Message, ex);
			}
		}

		/// <summary>
		/// Builds the switch-style command line for the transfer manager, with task type 6 fixed.
		/// Example: Mandant 42, period end 31.12.2023, VZR year 2023 month 0 gives "/m: 42 … /d:
		/// 31122023 … /vzr: 2023". With month 3, the end becomes "/vzr: 2023.03". Quoted values
		/// pass through EscapeArg.
		/// </summary>
		private static string GetTransferManagerArgs(int bereichNr, string adresscode, uint mandNummer, string auftragscode, string auftragsbezeichnung, DateTime zrEnde, MonatJahr vzr)
		{
			return $"/t: 6 /m: {mandNummer} /adc: \"{EscapeArg(adresscode)}\" /d: {zrEnde:ddMMyyyy} /b: {bereichNr} /auc: \"{EscapeArg(auftragscode)}\" /aub: \"{EscapeArg(auftragsbezeichnung)}\" /vzr: {vzr.Jahr.ToString("0000") + (vzr.Monat == 0 ? string.Empty : "." + vzr.Monat.ToString("00"))}";
		}

		/// <summary>
		/// Maskiert Anführungszeichen und abschließende Backslashes für einen in Anführungszeichen gesetzten Kommandozeilenwert.
		/// </summary>
		private static string EscapeArg(string value)
		{
			// Null or empty input is returned unchanged. Inside the interpolated string both
			// produce "", which happens for the empty Bezeichnung passed by the seven-argument
			// overload.
			if (string.IsNullOrEmpty(value))
				return value;

			// Doubles every run of backslashes that stands before a quote and turns the quote into
			// \". Example: a\"b becomes a\\\"b, so the receiving program reads a literal backslash
			// and quote.
			string escaped = Regex.Replace(value, @"(\\*)""", @"$1$1\""");
			// Doubles trailing backslashes so they do not escape the closing quote that is added
			// around the value. Example: dir\ becomes dir\\.
			return Regex.Replace(escaped, @"(\\+)$", @"$1$1");
		}

		/// <summary>
		/// Startet das Zeitmessungsprogramm für Drittprogramm.
		/// </summary>
		/// <param name="laufwerk">Wirmenü-Laufwerk</param>
		/// <param name="bereichNr">Bereichsnummer</param>
		/// <param name="adresscode">Adresscode</param>
		/// <param name="auftragscode">Auftragscode</param>
		/// <param name="vzr">Veranlagungszeitraum</param>
		/// <param name="displayname">Anzeigename im Zeitanzeigefenster</param>
		/// <param name="exeName">Programmname</param>
		/// <param name="args">Programmparameter</param>
		/// <param name="progTimer">Output: Process des gestarteten hmdprgtm.exe</param>
		public static void StartCustomProg(string laufwerk, int bereichNr, string adresscode, string auftragscode, MonatJahr vzr, string displayname, string exeName, string args, out Process progTimer)
		{
			// Checks the same order fields as StartAuftragProgramm, and also requires an exe name.
			ArgChecker.CheckLaufwerk(laufwerk, false);
			if (bereichNr < 1)
				throw new ArgumentException("Keine Bereichsnummer angegeben.", "bereichNr");

			ArgChecker.CheckAdresscode(adresscode);
			if (string.IsNullOrEmpty(auftragscode))
				throw new ArgumentException("Kein Auftragscode angegeben.", "auftragscode");

			if (vzr.IsEmpty)
				throw new ArgumentException("Kein Veranlagungszeitraum angegeben.", "vzr");

			if (string.IsNullOrEmpty(exeName))
				throw new ArgumentException("Kein Programmname angegeben.", "exeName");

			try
			{
				// Unlike the order-program string, the first field is the CustomProgram id rather
				// than 1, and the program-id slot holds 0. The display name follows the Bereich.
				// The exe name and its arguments are appended with plain ";" and no "$#" marker.
				string argument = string.Format("{0};$#{1};$#{2};$#{3};$#{4};$#{5};$#{6};$#{7};{8};{9}", (int)AuftragProgramme.CustomProgram, laufwerk, 0, auftragscode, adresscode, vzr.ToString(), bereichNr, displayname, exeName, args);

				// The caller receives the running hmdprgtm.exe Process and is responsible for
				// disposing it.
				progTimer = Process.Start(PrgTmExe, argument);
				try
				{
					// Called without a timeout, unlike the 5-second wait in StartAuftragProgramm.
					// Failures are ignored.
					progTimer.WaitForInputIdle();
				}
				catch
				{
				}
			}
			catch (Exception ex)
			{
				// The message is fixed, and the cause is only available through InnerException.
				throw new ApplicationException("Zeitmessungsprogramm konnte nicht gestartet werden.", ex);
			}
		}

		/// <summary>
		/// Without a Mandant, the requested program id is returned unchanged.
		/// </summary>
		private static int GetRealProgId(string laufwerk, MandantBase mandant, AuftragProgramme programm)
		{
			if (mandant == null)
				return (int)programm;

			switch (programm)
			{
				// These four programs always go to a Jahresabschluss module. The new
				// Abschlussmodul is chosen when the Kanzlei has the AusblendenAlterJahresabschluss
				// licence, otherwise AbschlussmodulOld.
				case AuftragProgramme.MandatsAbschluss:
				case AuftragProgramme.Datevcsv:
				case AuftragProgramme.TorderelJahresabschluss:
				case AuftragProgramme.TorderelBWA:
					if (VallaliaLizenz.HasKanzleiLizenz(laufwerk, VallaliaLizenzKey.AusblendenAlterJahresabschluss))
						return (int)AuftragProgramme.Abschlussmodul;
					return (int)AuftragProgramme.AbschlussmodulOld;

				case AuftragProgramme.Konsolidierung:
					// Konsolidierung is redirected only when the Mandant has at least one
					// Zeitraum. Otherwise it falls through and keeps its own id.
					if (ZeitraumManager.GetZeitraeume(laufwerk, mandant.Nummer).Count > 0)
					{
						if (VallaliaLizenz.HasKanzleiLizenz(laufwerk, VallaliaLizenzKey.AusblendenAlterJahresabschluss))
							return (int)AuftragProgramme.Abschlussmodul;
						return (int)AuftragProgramme.AbschlussmodulOld;
					}
					break;
			}
			return (int)programm;
		}
		#endregion

		#region StartAuftragProzess
		/// <summary>
		/// Starts the process through hmdprgtm.exe, choosing the phase 2 or phase 1 program id from
		/// IsPM2. The seventh field carries the ProzessId, where the order string otherwise leaves
		/// it empty. The Process is disposed at once without waiting for input idle. Nothing is
		/// validated first, so any failure, including null members, surfaces as an
		/// ApplicationException.
		/// </summary>
		internal static void StartProzess(string wmDrive, Bereich bereich, AuftragProzessToolStripMenuItem item)
		{
			try
			{
				using (Process.Start(PrgTmExe,
					string.Format("1;$#{0};$#{1};$#{2};$#{3};$#{4};$#{5};$#{6};$#",
					wmDrive,
					item.Prozess.IsPM2 ? (int)AuftragProgramme.EngagementPhase2 : (int)AuftragProgramme.EngagementPhase1,
					item.Auftrag.Auftragscode,
					item.Auftrag.Adresscode,
					item.Auftrag.VZR.ToString(),
					bereich.Nummer,
					item.ProzessId)))
				{
				}
			}
			catch (Exception ex)
			{
				throw new ApplicationException("ProzessManager konnte nicht gestartet werden.", ex);
			}
		}
		#endregion

		#region DoAction

		/// <summary>
		/// Dispatches one menu action for a single order by item.Id. Any id not listed here throws
		/// an ArgumentException.
		/// </summary>
		internal static void DoSingleAuftragAction(IWin32Window owner, string wmDrive, Bereich bereich, SingleAuftragToolStripMenuItem item, Vallalia.Interop.INonModalAppManager mgr)
		{
			Mandantenauftrag auftrag = item.Auftrag;
			switch (item.Id)
			{
				case AuftragMenuIDs.Historie:
					AuftragHistoryForm frm = new AuftragHistoryForm(auftrag);
					frm.Show(owner);
					break;
				case AuftragMenuIDs.Fristverlaengerungsantraege:
					{
						Vallalia.Interop.Kanzleiorganisation.Fristverlaengerungen fv = new Vallalia.Interop.Kanzleiorganisation.Fristverlaengerungen();
						fv.ShowList(wmDrive, (uint)bereich.Nummer, 0, auftrag.Adresscode, 0);
						mgr.AddNonModalApp(fv, "Liste der Fristverlängerungsanträge");
						break;
					}
				case AuftragMenuIDs.eMail:
					SendMail(owner, wmDrive, bereich, auftrag, mgr);
					break;
				case AuftragMenuIDs.ExcelAtt:
					{
						// Only a positive Vorgang id continues. If the Excel step succeeds, its
						// returned message becomes the Vorgang text; if it fails, the new Vorgang
						// is deleted so no empty Vorgang remains.
						int vorgId = AuftragManager.CreateVorgForAuftragExcel(owner, wmDrive, (uint)bereich.Nummer, auftrag);
						if (vorgId > 0)
						{
							string errMessage = string.Empty;
							string filename = string.Empty;
							if (Vallalia.Interop.Kanzleiorganisation.ExcelDocument.EinzelXLS(wmDrive, bereich.Nummer, auftrag.Adresscode, vorgId, auftrag.Auftragscode, auftrag.VZR.ToFloat, true, 0, ref filename, ref errMessage))
								VorgangManager.ChangeVorgangText(wmDrive, (uint)bereich.Nummer, vorgId, errMessage);
							else
								VorgangManager.DeleteVorgang(wmDrive, (uint)bereich.Nummer, vorgId, false);
						}
						break;
					}
				case AuftragMenuIDs.ExcelAtt2:
					{
						int vorgId = AuftragManager.CreateVorgForAuftragExcel(owner, wmDrive, (uint)bereich.Nummer, auftrag);
						if (vorgId > 0)
						{
							string errMessage = string.Empty;
							string filename = string.Empty;
							// Same pattern as ExcelAtt, but Korrespondenz receives the owner
							// window and the VZR as MonatJahr instead of as a float.
							if (Korrespondenz.CreateExcel(owner, wmDrive, bereich.Nummer, auftrag.Adresscode, vorgId, auftrag.Auftragscode, auftrag.VZR, ref filename, ref errMessage))
								VorgangManager.ChangeVorgangText(wmDrive, (uint)bereich.Nummer, vorgId, errMessage);
							else
								VorgangManager.DeleteVorgang(wmDrive, (uint)bereich.Nummer, vorgId, false);
						}
						break;
					}
				case AuftragMenuIDs.DocAtt:
					{
						int vorgId = AuftragManager.CreateVorgForAuftragDoc(owner, wmDrive, (uint)bereich.Nummer, auftrag);
						if (vorgId > 0)
						{
							string errMessage = string.Empty;
							string filename = string.Empty;
							// Same create, then update or delete, pattern for a Word letter
							// through Serienbrief.Einzelbrief, using the default document program.
							if (Vallalia.Interop.Kanzleiorganisation.Serienbrief.Einzelbrief(wmDrive, bereich.Nummer, vorgId, auftrag.Adresscode, auftrag.Auftragscode, auftrag.VZR.ToFloat, 0, 0, true, 0, ref filename, ref errMessage, ProgsForDocs.Default))
								VorgangManager.ChangeVorgangText(wmDrive, (uint)bereich.Nummer, vorgId, errMessage);
							else
								VorgangManager.DeleteVorgang(wmDrive, (uint)bereich.Nummer, vorgId, false);
						}
						break;
					}

				case AuftragMenuIDs.DocAtt2:
					{
						int vorgId = AuftragManager.CreateVorgForAuftragDoc(owner, wmDrive, (uint)bereich.Nummer, auftrag);
						if (vorgId > 0)
						{
							string errMessage = string.Empty;
							string filename = string.Empty;
							// Same pattern again, with Korrespondenz creating the Word document.
							if (Korrespondenz.CreateWord(owner, wmDrive, bereich.Nummer, auftrag.Adresscode, vorgId, auftrag.Auftragscode, auftrag.VZR, ref filename, ref errMessage))
								VorgangManager.ChangeVorgangText(wmDrive, (uint)bereich.Nummer, vorgId, errMessage);
							else
								VorgangManager.DeleteVorgang(wmDrive, (uint)bereich.Nummer, vorgId, false);
						}
						break;
					}

				case AuftragMenuIDs.Bescheide:
					// This window is not registered with the non-modal manager.
					new Vallalia.Interop.Kanzleiorganisation.BescheidListe().Show(wmDrive, bereich.RedirInfo.ServerType, item.Auftrag.Adresscode, item.Auftrag.Auftragscode, item.Auftrag.VZR.ToDecimal);
					break;
				case AuftragMenuIDs.Vorgangsverwaltung:
					ShowNewVorg(wmDrive, bereich, auftrag);
					break;
				case AuftragMenuIDs.Schnellerfassung:
					Vallalia.Interop.Kanzleiorganisation.Schnellerfassung schnellerfassung = new Vallalia.Interop.Kanzleiorganisation.Schnellerfassung();
					mgr.AddNonModalApp(schnellerfassung, "Lea-Erfassung für den Mandantenauftrag " + item.Auftrag);
					schnellerfassung.Show(wmDrive, (uint)bereich.Nummer, auftrag.Auftragscode, auftrag.Adresscode, auftrag.VZR.ToFloat);
					break;
				case AuftragMenuIDs.LeaErfassung:
					// Starts a Lea entry for the order with a zero duration.
					VorgangManager.StartErfassung(bereich.Nummer, item.Auftrag.Adresscode, item.Auftrag.Auftragscode, item.Auftrag.VZR, TimeSpan.Zero);
					break;
				case AuftragMenuIDs.Postbuch:
					new Vallalia.Interop.Kanzleiorganisation.Postbuch.List().Show(wmDrive, (uint)bereich.Nummer, auftrag.Adresscode, auftrag.Auftragscode, auftrag.VZR.ToFloat);
					break;
				case AuftragMenuIDs.Anlagen:
					new Vallalia.Interop.Kanzleiorganisation.Anlagen().Show(wmDrive, bereich.Nummer, item.Auftrag.Adresscode, item.Auftrag.Auftragscode, item.Auftrag.VZR.ToDecimal);
					break;
				case AuftragMenuIDs.ChangeHalbFertig:
					// Toggles the flag by passing the negation of the order's current Halbfertig
					// value.
					AuftragManager.SetAuftragHalbFertig(wmDrive, (uint)bereich.Nummer, item.Auftrag, !item.Auftrag.Halbfertig);
					break;
				case AuftragMenuIDs.ShowRechnungen:
					ShowRechnungList(wmDrive, bereich.Nummer, owner, item.Auftrag);
					break;
				case AuftragMenuIDs.Mandantencockpit:
					// Passes Mandant number 0 when the item has no Mandant.
					CockpitProStarter.Start(item.Auftrag.Adresscode, bereich.Nummer, item.Mandant == null ? 0 : item.Mandant.Nummer);
					break;
				default:
					throw new ArgumentException(string.Format("Aktion {0} unbekannt.", item.Id));
			}
		}

		/// <summary>
		/// Dispatches actions that apply to a selection of orders. Unknown ids throw an
		/// ArgumentException.
		/// </summary>
		internal static void DoMultiAuftragAction(IWin32Window owner, string wmDrive, Bereich bereich, MultiAuftragToolStripMenuItem item, Vallalia.Security.AuthAgent auth, Vallalia.Interop.INonModalAppManager mgr)
		{
			switch (item.Id)
			{
				case AuftragMenuIDs.StatusAendernFertig:
					foreach (Mandantenauftrag a in item.Auftraege)
					{
						// Stops at the first order whose status change returns false. Orders
						// processed before it keep their new status.
						if (!AuftragManager.SetAuftragFertig(owner, wmDrive, (uint)bereich.Nummer, a))
							return;
					}
					break;
				case AuftragMenuIDs.PauschalrechnungErstellen:
					AbrechnenPauschalen(owner, wmDrive, bereich, auth, mgr, item.Auftraege.PauschalenSqlCrit);
					break;
				case AuftragMenuIDs.RechnungErstellen:
					RechnungenErstellen(owner, wmDrive, bereich, item.Auftraege, auth);
					break;
				case AuftragMenuIDs.StatusAendernAbgerechnet:
					foreach (Mandantenauftrag a in item.Auftraege)
					{
						// Every order is marked as abgerechnet, and the result is not checked.
						AuftragManager.SetAuftragAbgerechnet(wmDrive, (uint)bereich.Nummer, a);
					}
					break;
				default:
					throw new ArgumentException(string.Format("Aktion {0} unbekannt.", item.Id));
			}
		}

		/// <summary>
		/// The Mandant password must be entered before the form opens. The window is registered
		/// only when Show returns true.
		/// </summary>
		internal static void GesellschafterAnschreiben(IWin32Window owner, string wmDrive, Bereich bereich, GesellschafterAnschreibenToolStripMenuItem item, AuthAgent authAgent, Vallalia.Interop.INonModalAppManager mgr)
		{
			if (!authAgent.Authenticate(owner, item.Mandant.Nummer, MandantenPasswort.Default))
				return;
			Vallalia.Interop.Kanzleiorganisation.GesellschafterAnschreiben ga = new Vallalia.Interop.Kanzleiorganisation.GesellschafterAnschreiben();
			if (ga.Show(wmDrive, (uint)bereich.Nummer, item.Mandant.Nummer, item.Auftrag.Adresscode, item.Auftrag.Auftragscode, item.Auftrag.VZR.ToDecimal))
				mgr.AddNonModalApp(ga, string.Format("Gesellschafter anschreiben Mandant {0}", item.Mandant.Nummer));
		}

		/// <summary>
		/// Requires Rechnungsmodul authentication for the Bereich. It collects the selection's
		/// Vorgänge in status "F", using a connection that is open only for that lookup, and then
		/// hands them to the invoice module.
		/// </summary>
		private static void RechnungenErstellen(IWin32Window owner, string wmDrive, Bereich bereich, AuftragSelection auftraege, Vallalia.Security.AuthAgent auth)
		{
			if (!auth.Authenticate(owner, VorgAuthKey.Rechnungsmodul, bereich.Nummer))
				return;
			List<int> vorgIds;
			using (VallaliaDbConnection conn = new VallaliaDbConnection(wmDrive, VallaliaDbTypEnum.Allgemein, (uint)bereich.Nummer))
			{
				vorgIds = AuftragManager.GetAuftragVorgaenge(conn, auftraege, new string[] { "F" }, true);
			}
			if (vorgIds.Count == 0)
			{
				if (MessageBox.Show(owner, "Keine fertige Vorgänge zum abrechnen gefunden. Trotzdem fortfahren?", "Auftrag abrechnen", MessageBoxButtons.YesNo, MessageBoxIcon.Question, MessageBoxDefaultButton.Button2) != DialogResult.Yes)
					return;
				// When the user chooses to continue without finished Vorgänge, a single id 0 is
				// passed instead of an empty list.
				vorgIds.Add(0);
			}
			new Vallalia.Interop.Kanzleiorganisation.Rechnungsmodul().CreateRechnung(wmDrive, bereich.Nummer, auftraege.SingleAdresscode, vorgIds, auftraege);
		}

		/// <summary>
		/// Requires the same Rechnungsmodul authentication. The window is registered before the
		/// billing run starts, and the run is filtered by the SQL criterion built from the
		/// selection.
		/// </summary>
		private static void AbrechnenPauschalen(IWin32Window owner, string wmDrive, Bereich bereich, Vallalia.Security.AuthAgent auth, Vallalia.Interop.INonModalAppManager mgr, string critString)
		{
			if (!auth.Authenticate(owner, VorgAuthKey.Rechnungsmodul, bereich.Nummer))
				return;
			Vallalia.Interop.Kanzleiorganisation.PauschalenRechnung pauschalen = new Vallalia.Interop.Kanzleiorganisation.PauschalenRechnung();
			mgr.AddNonModalApp(pauschalen, "Pauschalrechnungen");
			pauschalen.AbrechnenPauschalen((uint)bereich.Nummer, wmDrive, critString);
		}

		private static void ShowNewVorg(string wmDrive, Bereich bereich, Mandantenauftrag auftrag)
		{
			// Opens the Vorgangsverwaltung only if it is not already running. A new Vorgang for
			// the order is requested in either case.
			if (!Vallalia.Interop.Kanzleiorganisation.Vorgangsverwaltung.IsRunning)
				new Vallalia.Interop.Kanzleiorganisation.Vorgangsverwaltung(wmDrive).Show((uint)bereich.Nummer);

			Vallalia.Interop.Kanzleiorganisation.Vorgangsverwaltung.NewVorgang((uint)bereich.Nummer, auftrag.Adresscode, 0, string.Empty, TimeSpan.Zero, auftrag.Auftragscode, auftrag.VZR.ToDecimal);
		}
		#endregion

		/// <summary>
		/// Reads the client's standard e-mail address from the Stammdaten. An unknown Adresscode
		/// throws. A missing address only warns the user and returns before any Vorgang is created.
		/// </summary>
		private static void SendMail(IWin32Window owner, string wmDrive, Bereich bereich, Mandantenauftrag auftrag, Vallalia.Interop.INonModalAppManager mgr)
		{
			string email = null;
			using (VallaliaDbConnection conn = new VallaliaDbConnection(wmDrive, VallaliaDbTypEnum.Stammdaten, (uint)bereich.Nummer))
			{
				using (Adressen adressen = new Adressen(conn))
				{
					Adresse adresse = adressen.GetAdresse(auftrag.Adresscode, AdressLoaderFlags.Kommunikationsdaten);
					if (adresse == null)
						throw new ArgumentException(string.Format("Adresscode {0} nicht gefunden.", auftrag.Adresscode));

					Kommunikationseintrag stdEmail = adresse.Kommunikationsdaten.StandardEmail;
					if (stdEmail != null)
						email = stdEmail.Nummer;
				}
			}
			if (string.IsNullOrEmpty(email))
			{
				MessageBox.Show(owner, "Keine E-Mailadresse in den Adressenstammdaten gefunden.", "E-Mail erstellen", MessageBoxButtons.OK, MessageBoxIcon.Warning);
				return;
			}

			// The mail is opened only for a positive Vorgang number. The HTML editor is used when
			// activated; otherwise a text mail window is opened.
			int vorgNr = AuftragManager.CreateVorgForAuftragEMail(owner, wmDrive, (uint)bereich.Nummer, auftrag);
			if (vorgNr > 0)
			{
				if (Vallalia.Interop.Kanzleiorganisation.HTMLMail.IsActivated)
					Vallalia.Interop.Kanzleiorganisation.HTMLMail.ShowNewMail(email, auftrag.Adresscode, null, bereich.Nummer, vorgNr);
				else
				{
					Vallalia.Interop.Kanzleiorganisation.TextMail textMail = new Vallalia.Interop.Kanzleiorganisation.TextMail();
					// Only the text-mail path deletes the new Vorgang when opening the mail fails.
					// On success the window is registered with the manager.
					if (textMail.NewMail(wmDrive, bereich.Nummer, vorgNr, email, auftrag.Adresscode, null))
						mgr.AddNonModalApp(textMail, "E-Mail für " + auftrag.Adresscode);
					else
						VorgangManager.DeleteVorgang(wmDrive, (uint)bereich.Nummer, vorgNr, false);
				}
			}
		}

		/// <summary>
		/// Opens the invoice list for the order as a non-modal form owned by the given window.
		/// </summary>
		private static void ShowRechnungList(string wmDrive, int bereichNr, IWin32Window owner, Mandantenauftrag mandantenauftrag)
		{
			RechnungListForm form = new RechnungListForm(wmDrive, bereichNr, mandantenauftrag);
			form.Show(owner);
		}
	}
}
