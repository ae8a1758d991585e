/*
 * Handles the editing side of a workflow item: checking mandatory data, taking and releasing the
 * edit lock, changing sender, client (Mandant) and comment through modal dialogs, picking a
 * checker group from a cockpit by amount limits, reloading after conflicts, and extracting the
 * document to temporary files. Most editing actions call TryLock first and stop when it returns
 * false. A lock failure caused by another user's change leads to Reload, which calls Unlock first.
 * The methods share objectLock, _reloadTries, _tempFileName and _lastCockpitPrueferGruppenId.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Threading;
using vallalia.workflow3.ui.Dialogs;
using vallalia.workflow3.ui.Interfaces;
using vallalia.workflow3.ui.Models.Bausteine;
using vallalia.workflow3.ui.Models.Projekte;
using Vallalia;
using Vallalia.Common.Ui;
using Vallalia.Common.Ui.Controls;
using Vallalia.Data;
using Vallalia.ComponentModel;
using Vallalia.Workflow;
using Vallalia.Common.OsTools.Io;
using Vallalia.Windows.Input;
using Vallalia.Rechnungswesen;
using Vallalia.Common.OsTools.Diagnostics;
using Vallalia.Common.Ui.Interfaces;
using Vallalia.Common.Ui.Utils;

namespace vallalia.workflow3.ui.Models
{
	internal sealed partial class WorkflowItemModel : PropertyChangedNotifierObject, IPruefersDisplayModel
	{
		/// <summary>
		/// Rebuilds the error state. The booking error is cleared, BelegModel is refreshed, then
		/// the Mandant and checker-count messages are added or removed. The result is false if any
		/// non-warning message remains in UserMessages, including messages this method did not add.
		/// </summary>
		internal bool CheckMandatories()
		{
			RemoveMessage(BuchenErrorId);

			BelegModel.Update();

			if (SelectedMandant == null)
			{
				AddError(KeinMandantId, "Mandant", "Es ist kein Mandant ausgewählt.", true);
			}
			else
			{
				RemoveMessage(KeinMandantId, "Mandant");
			}

			// For example, PrueferAnzahl 3 with two Pruefungen adds the error; 2 with two removes
			// it.
			if (PrueferAnzahl > Pruefungen.Count)
				AddError(AnzahlPrueferZuKleinErrorId, "", $"Die Anzahl Prüfer ({Pruefungen.Count}) ist kleiner als die Anzahl benötigter Prüfer {PrueferAnzahl}.", false);
			else
			{
				RemoveMessage(AnzahlPrueferZuKleinErrorId);
			}

			var status = UserMessages.Any(e => e.Guid == AnzahlPrueferZuKleinErrorId || e.Guid == BelegSortableModel.GrenzbetragUeberschrittenMeldungId);

			// Only the boolean matters here; the out value is discarded.
			var mandatory = !CheckPrueferGruppenMandatRights(out _);

			// HasPruefError is set by the checker-count message, the limit-exceeded message from
			// BelegSortableModel, or a failed group mandate check, independent of the return
			// value.
			HasPruefError = status || mandatory;

			if (UserMessages.Count(m => !m.IsWarning) > 0)
			{
				// Joins the error texts with CRLF and trims the line breaks at both ends: messages
				// "A" and "B" give "A\r\nB".
				DataErrors = UserMessages.Where(m => !m.IsWarning).Aggregate("", (s, c) => s + c.Text + "\r\n").Trim('\r', '\n');
				MandatoriesOk = false;
				return false;
			}

			DataErrors = null;
			MandatoriesOk = true;
			return true;
		}

		public string DataErrors
		{
			get
			{
				// An empty string is reported as null, so bindings see a single "no errors" value.
				return !string.IsNullOrEmpty(_dataErrors) ? _dataErrors : null;
			}
			set
			{
				if (value == _dataErrors) return;
				_dataErrors = value;
				OnPropertyChanged(nameof(DataErrors));
				// HasErrors is announced too, so its bindings re-read after each change.
				OnPropertyChanged(nameof(HasErrors));
			}
		}

		private void OrderPruefers()
		{
			if (Pruefungen.Count > 0)
			{
				// ToList materialises the lazy OrderBy before Clear; clearing first would leave
				// nothing to sort. Refilling keeps the same collection instance.
				var pruefers = Pruefungen.OrderBy(p => p, PruefungModelComparer.StatusPflichtTypNummer).ToList();
				Pruefungen.Clear();
				Pruefungen.AddRange(pruefers);
			}
		}

		/// <summary>
		/// Does nothing for archived items. Exceptions are traced and not rethrown, so the calling
		/// edit goes on.
		/// </summary>
		internal void ResetPruefung()
		{
			if (IsArchive)
			{
				return;
			}
			try
			{
				// The history note is only written when another user's check already has a status.
				if (Pruefungen.Any(p => !Equals(p.User, DataModel.LoggedInUser) && p.Status != null))
					AddVerlauf("Durch Änderungen an der Beleg-Erfassung werden die bisherigen Prüfungen zurückgesetzt.");
				Pruefungen.ResetStatus(DataModel.LoggedInUser);
				Actions.UpdateButtons();
			}
			catch (Exception ex)
			{
				Trace.TraceError($"Fehler in ResetPruefung: {ex.Formatted()}");
			}
		}
		private bool CanClearAbsender()
		{
			return !IsArchive && (HasAdresse || HasKunde || HasSachbearbeiter || HasLieferant);
		}

		/// <summary>
		/// Needs the lock. It then clears search results and all sender fields, recomputes the
		/// sender flags and resets the checks.
		/// </summary>
		private void ClearAbsender()
		{
			if (IsArchive)
			{
				return;
			}
			if (!TryLock())
			{
				return;
			}
			KundeSearchResult = null;
			LieferantSearchResult = null;
			Kunde = null;
			Lieferant = null;
			Sachbearbeiter = null;
			Adresse = null;
			Konto = null;
			UpdateAbsenderButtons();
			ResetPruefung();
		}

		private void ChangeAbsender(string kuerzel)
		{
		}

		private bool CanResetMandant()
		{
			// Offers a reset only when the current Mandant differs from the user default, or from
			// the startup Mandant when there is no default.
			return !IsArchive && (SelectedMandant != (WorkflowModel.UserDefaultMandant ?? DataModel.StartupMandantContainer));
		}

		private void ChooseMandant()
		{
			if (!TryLock())
			{
				return;
			}

			var dialog = new MandantAuswahlDialog(WorkflowModel, WorkflowModel.Mandanten, SelectedMandant)
			{
				Owner = System.Windows.Application.Current.MainWindow
			};


			// IsBusy stays true while the modal dialog is open and is cleared on both the cancel
			// path and the confirm path.
			WorkflowModel.IsBusy = true;
			var dialogResult = dialog.ShowDialog();
			if (!dialogResult.GetValueOrDefault())
			{
				WorkflowModel.IsBusy = false;
				return;
			}

			WorkflowModel.IsBusy = false;

			try
			{
				// Exceptions from the SelectedMandant setter are shown to the user and not
				// rethrown.
				SelectedMandant = dialog.SelectedItem;
			}
			catch (Exception ex)
			{
				MessageBox.Show(SystemModel.Parent, "Beim Ändern des Mandanten ist ein Fehler aufgetreten:\r\n" + ex.Message, "Ausnahmefehler", MbIcons.Info, "10065");
			}
		}

		private void ResetMandant()
		{
			if (!TryLock())
			{
				return;
			}
			SelectedMandant = WorkflowModel.UserDefaultMandant ?? DataModel.StartupMandantContainer;
		}

		private void AddKommentar()
		{
			if (!TryLock())
			{
				return;
			}
			var dialog = new RichTextEditWindow("Neuer Kommentar")
			{
				Owner = System.Windows.Application.Current.MainWindow
			};

			WorkflowModel.IsBusy = true;
			bool success = dialog.ShowDialog().GetValueOrDefault();
			WorkflowModel.IsBusy = false;
			// A cancelled dialog or empty RTF adds nothing; the string overload does the adding.
			if (!success || String.IsNullOrEmpty(dialog.Rtf))
				return;

			AddKommentar(dialog.Rtf);
		}

		private void UpdateAbsenderButtons()
		{
			HasKunde = Kunde != null;
			HasLieferant = Lieferant != null;
			// Flags follow a priority order. Sachbearbeiter counts only without Kunde and
			// Lieferant, and Adresse only without the other three. With Lieferant and Adresse both
			// set, only HasLieferant is true.
			HasSachbearbeiter = Sachbearbeiter != null && !HasKunde && !HasLieferant;
			HasAdresse = Adresse != null && !HasKunde && !HasLieferant && !HasSachbearbeiter;

			ClearAbsenderCommand.RaiseCanExecuteChanged();
			OnPropertyChanged(nameof(Absender));
			OnPropertyChanged(nameof(AbsenderBezeichnung));
		}

		/// <summary>
		/// Returns true only when the dialog was confirmed. The list offered comes from the current
		/// Mandant, and focus then moves to the next field.
		/// </summary>
		private bool ChangeLieferant()
		{
			var dialog = new PersKontoAuswahlDialog(WorkflowModel, WorkflowModel.OptionsModel, "Lieferanten Auswahl", DataModel.GetLieferanten(SelectedMandant), Lieferant, true, this)
			{
				Owner = System.Windows.Application.Current.MainWindow
			};

			WorkflowModel.IsBusy = true;
			bool requiresUpdate = dialog.ShowDialog().GetValueOrDefault();
			WorkflowModel.IsBusy = false;
			if (!requiresUpdate)
				return false;

			Lieferant = dialog.SelectedItem;
			BelegModel.Control.FocusNextField();
			return true;
		}

		private bool ChangeKunde()
		{
			var dialog = new PersKontoAuswahlDialog(WorkflowModel, WorkflowModel.OptionsModel, "Kunden Auswahl", DataModel.GetKunden(SelectedMandant), Kunde, false, this)
			{
				Owner = System.Windows.Application.Current.MainWindow
			};

			WorkflowModel.IsBusy = true;
			bool requiresUpdate = dialog.ShowDialog().GetValueOrDefault();
			WorkflowModel.IsBusy = false;
			if (!requiresUpdate)
				return false;

			Kunde = dialog.SelectedItem;
			return true;
		}

		private void ZumKontenblatt()
		{
			// An ErfassungsId of 0 means there is no booking record to open.
			if (WorkflowObjekt.ErfassungsId == 0)
			{
				return;
			}

			// Builds a URI in a custom scheme carrying Mandant, fiscal year, account and record
			// ids. Process.Start hands it to whatever handler the system has registered, and
			// failures are shown in a message box.
			var url = $"hmdkontoblatt://showkonto?mid={SelectedMandant.Id}&z={SelectedMandant.AktuellesFibuWirtschaftsjahr.Id}&kid={Konto.Id}&eid={WorkflowObjekt.ErfassungsId}";
			try
			{
				Process.Start(url);
			}
			catch (Exception ex)
			{
				MessageBox.Show(SystemModel.Parent, ex, false, "10066");
			}
		}

		public decimal Grenzbetrag
		{
			// The value lives on WorkflowObjekt. A differing assignment raises notifications for
			// it and for the dependent BelegBetrag and IsGrenzBetragUeberschritten.
			get =>
				WorkflowObjekt.PruefungGrenzbetrag;
			set
			{
				if (value == Grenzbetrag)
					return;
				OnPropertyChanged(nameof(Grenzbetrag));
				OnPropertyChanged(nameof(BelegBetrag));
				OnPropertyChanged(nameof(IsGrenzBetragUeberschritten));
			}
		}

		/// <summary>
		/// Example: A (limit 0, 3 checkers), B (1000, 2), C (5000, 1); BelegBetrag 1500;
		/// NumPositivPruefers 2. B is dropped because 1500 &gt;= 1000. A has enough checkers, so C
		/// (1 &lt; 2) is dropped, and A is chosen.
		/// </summary>
		private void LoadPrueferFromCockpit(Cockpit cockpit)
		{
			if (cockpit == null)
				return;

			PrueferGruppe pruefer = null;

			var groups = cockpit.PrueferGruppen.ToList();

			var cockpitGroups = groups.ToList();

			foreach (var pg in groups.Where(g => g.Grenzbetrag != 0))
			{
				if (BelegBetrag >= pg.Grenzbetrag)
				{
					cockpitGroups.Remove(pg);
				}
			}

			// The filter by checker count runs only when at least one group has enough checkers;
			// otherwise all remaining groups stay.
			if (cockpitGroups.Any(g => g.Pruefer.Count >= Config.NumPositivPruefers))
			{
				foreach (var pg in cockpitGroups.ToList())
				{
					if (Config.NumPositivPruefers > pg.Pruefer.Count)
					{
						cockpitGroups.Remove(pg);
					}
				}
			}

			// Non-zero limits sort ascending and groups with limit 0 go last, so the smallest
			// applicable limit wins.
			cockpitGroups.Sort((x, y) =>
			{
				if (x.Grenzbetrag == 0 && y.Grenzbetrag == 0) return 0;
				if (x.Grenzbetrag == 0) return 1;
				if (y.Grenzbetrag == 0) return -1;
				return x.Grenzbetrag.CompareTo(y.Grenzbetrag);
			});
			pruefer = cockpitGroups.FirstOrDefault();

			// Skips reassignment when the result equals the last chosen group id. A null result
			// never matches, because null compared with an int is false.
			if (pruefer?.Id == _lastCockpitPrueferGruppenId) return;

			PrueferGruppe = pruefer;
			_lastCockpitPrueferGruppenId = pruefer?.Id ?? 0;
		}

		public void Unlock()
		{
			objectLock?.Dispose();
			objectLock = null;
			OnPropertyChanged(nameof(IsLocked));
			SpeichernCommand.RaiseCanExecuteChanged();
			ReloadCommand.RaiseCanExecuteChanged();
		}

		/// <summary>
		/// "#SB#" is replaced with the user's number and name before string.Format runs, so braces
		/// in the text act as format placeholders. Clearing verlauf forces Verlauf to be rebuilt.
		/// </summary>
		internal void AddVerlauf(string format, params object[] args)
		{
			format = string.Format(format.Replace("#SB#", DataModel.LoggedInUser.NummerNameVorname), args);
			WorkflowObjekt.AddTextzeile(WorkflowTextzeilenTyp.Verlauf, format, DataModel.LoggedInUser);
			verlauf = null;
			OnPropertyChanged(nameof(Verlauf));
		}

		/// <summary>
		/// Returns true at once when a lock is already held, or for new items, which take no server
		/// lock. Archived items are refused unless allowArchive is set, and the message is skipped
		/// while a message box is already open.
		/// </summary>
		internal bool TryLock(bool allowArchive = false)
		{
			if (IsLocked)
				return true;

			if (IsNew)
			{
				return true;
			}

			if (IsArchive && !allowArchive)
			{
				if (SystemModel.Parent.GetChild<MessageBox>()?.IsOpen == true)
					return false;
				MessageBox.Show(SystemModel.Parent, @"Dieses Workflow-Objekt ist bereits archiviert (gebucht, im Postkorb oder storniert).", _ =>
				{
					// ok
				}, null, MbButtons.Ok, MbButtons.Ok, MbIcons.Error, "10067");
				return false;
			}
			try
			{
				bool modified;
                bool deleted;
                // This local shadows the field and is stored in it only when the lock is active.
                // The last save time lets the data layer report whether the object was modified or
                // deleted meanwhile.
                var objectLock = DataModel.LockObjekt(WorkflowObjekt.Id, WorkflowObjekt.LastSaveTime, allowArchive, out modified, out deleted);
				if (objectLock == null)
				{
					if (deleted)
					{
                        MessageBox.Show(SystemModel.Parent, @"Dieses Workflow-Objekt wurde zwischenzeitlich von einem anderen Anwender erledigt und kann nur noch im Archiv geöffnet werden. Änderungen sind nicht mehr möglich.", null, null, MbButtons.Ok, MbButtons.Ok, MbIcons.Error, "10067");
                    }
                    else if (modified)
		            {
		                MessageBox.Show(SystemModel.Parent, "Dieses Workflow-Objekt wurde zwischenzeitlich von einem anderen Anwender verändert und wurde jetzt aktualisiert. Bitte wiederholen Sie ggf. ihre Änderung.\r\nBeachten Sie hierbei, dass je nach Ihren gewählten Filtern das Workflow-Objekt ausgeblendet sein kann.", _ =>
		                {
		                    // After the user confirms, the item is reloaded so it reflects the
		                    // other user's change.
		                    Reload();
		                }, null, MbButtons.Ok, MbButtons.Ok, MbIcons.Error, "10068");
		            }
		            else
		            {
		                MessageBox.Show(SystemModel.Parent, @"Dieses Workflow-Objekts konnte nicht für Bearbeitung gesperrt werden.", _ =>
		                {
		                    Reload();
		                }, null, MbButtons.Ok, MbButtons.Ok, MbIcons.Error, "10069");
		            }
					return false;
				}
				if (objectLock.IsActive)
				{
					this.objectLock = objectLock;
					OnPropertyChanged(nameof(IsLocked));
					SpeichernCommand.RaiseCanExecuteChanged();
					ReloadCommand.RaiseCanExecuteChanged();
					return true;
				}
				// An inactive lock belongs to another user. It is disposed and its user, machine
				// and start time are shown.
				objectLock.Dispose();
				MessageBox.Show(SystemModel.Parent,
					@"Dieses Workflow-Objekt kann von Ihnen nicht verändert werden, da der Anwender """
					+ objectLock.UserName + @""" " + string.Format(@"auf PC ""{0}"" seit {1:d} {1:t} dieses Objekt verändert.",
						objectLock.MachineName, objectLock.ErstelltAm, objectLock.ErstelltAm),
						_ =>
						{
							// ok
						}, null, MbButtons.Ok, MbButtons.Ok, MbIcons.Error, "10070");
				return false;
			}
			catch (Exception ex) when (ex is Vallalia.Security.AccessDeniedException || ex is ObjectNotFoundException || ex is WorkflowException)
			{
				MessageBox.Show(SystemModel.Parent, ex.Message, _ =>
				{
					// ok
				}, null, MbButtons.Ok, MbButtons.Ok, MbIcons.Error);
				return false;
			}
			catch (Exception ex)
			{
				MessageBox.Show(SystemModel.Parent, "Dieses Workflow-Objekt konnte nicht für die Bearbeitung gesperrt werden: " + ex.Message + ".", _ =>
				{
					// ok
				}, null, MbButtons.Ok, MbButtons.Ok, MbIcons.Error);
				return false;
			}

		}

		#region Init

		/// <summary>
		/// Releases the lock and loads the object again. If the load returns null, it retries once
		/// after 500 ms through recursion; a second null posts a system message. _reloadTries goes
		/// back to 0 on success or on an exception.
		/// </summary>
		private void Reload()
		{
			try
			{
				Unlock();
				var item = DataModel.LoadObjekt(WorkflowObjekt.Id, new CancellationToken());
				if (item != null)
				{
					FromWorkflowObjekt(item, true);
					WorkflowModel.FillLists();
					UpdateAbsenderButtons();
					_reloadTries = 0;
				}
				else if (_reloadTries == 0)
				{
					Thread.Sleep(500);
					_reloadTries++;
					Reload();
				}
				else
				{
					WorkflowModel.AddSystemMessage(SystemMessage.DocumentReloadFailed,
						"Das Neuladen des Dokuments schlug fehl.",
						"Das automatische Neuladen eines von einem anderen Sachbearbeiter bearbeiteten Workflow-Objekts schlug fehl.",
						"Vermutlich ist dieses Workflow-Objekt in das Archiv verschoben worden.", "10071");
				}
			}
			catch (Exception ex)
			{
				MessageBox.Show(SystemModel.Parent, "Das Neuladen des Dokuments schlug fehl: " + ex.Message, null, null, MbButtons.Ok, MbButtons.Ok, MbIcons.Error, "10071");
				_reloadTries = 0;
			}
		}

		#endregion

		public string GetTempFileName()
		{
			// The extracted file is cached, so extraction runs once per item; the path is
			// registered with TempFileManager.
			if (!string.IsNullOrEmpty(_tempFileName))
				return _tempFileName;
			using (var _ = new AutoStopwatch(this))
			{
				_tempFileName = DataModel.ExtractDocument(WorkflowObjekt);
			}
			TempFileManager.Instance.Add(_tempFileName);
			return _tempFileName;
		}

		public string DocumentFullName()
		{
			var temp = GetTempFileName();
			var ext = Path.GetExtension(DocumentName);
			var newFile = Path.Combine(Path.GetTempPath(), "vallalia.workflow", Path.GetFileNameWithoutExtension(DocumentName) ?? "");
			// Copies the extract under its stored name into a vallalia.workflow temp folder,
			// adding a suffix on clashes: Rechnung.pdf, then Rechnung_1.pdf. After 1000 taken
			// names it returns the extract path itself.
			for (var i = 0; i < 1000; i++)
			{
				var newname = newFile + (i > 0 ? "_" + i.ToString() : "") + ext;
				if (File.Exists(newname))
					continue;
				File.Copy(temp, newname);
				TempFileManager.Instance.Add(newname, true);
				return newname;
			}
			return temp;
		}

		/// <summary>
		/// When no document or file name is stored, every read produces a new random name.
		/// </summary>
		[VariableField(100, 112, "Dateiname", "Originalname der Datei", VariableFieldTypes.Text)]
		public string DocumentName => WorkflowObjekt.Dokument?.Dateiname ?? Path.GetRandomFileName();
	}

}
