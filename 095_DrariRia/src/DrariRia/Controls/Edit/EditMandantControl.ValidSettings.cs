/*
 * Handles the checkboxes, keyboard and read-only behaviour of the Mandant editor, and validates
 * all of its tabs. The `init` and `changingBinding` flags are shared across handlers: while either
 * is set, the checkbox handlers return at once. Handlers set `init` themselves while they change
 * checkboxes in code, so those changes do not call the handlers again. Validation goes from a
 * public `ValidSettings` overload into the private one. That overload first clears old errors with
 * `ClearErrors`. It then runs the checks for each selected tab, putting messages per row into
 * error dictionaries and a flag per failing tab into a `TabPages` mask. Finally it marks the
 * failing tabs with the "Error" image and repaints the grids.
 */
namespace DrariRia.Controls.Edit
{
	using System;
	using System.Collections.Generic;
	using System.ComponentModel;
	using System.Linq;
	using System.Windows.Forms;

	using C1.Win.C1FlexGrid;
	using C1.Win.PersistenceService;

	using Vallalia;
	using Vallalia.AuftragFojDbManager;
	using Vallalia.BusinessObjects;
	using Vallalia.BusinessObjects.Search;
	using Vallalia.COM.Interop;
	using Vallalia.Common;
	using Vallalia.Common.Controls;
	using Vallalia.Common.Dts;
	using Vallalia.Common.Tasks;
	using Vallalia.ComponentModel;
	using Vallalia.DALC;
	using Vallalia.Fibu.Belegmaster;
	using Vallalia.Rechnungswesen;
	using Vallalia.Rechnungswesen.Portal;
	using DrariRia;
	using DrariRia.Controls;
	using DrariRia.Controls.Suchen;
	using DrariRia.Forms;
	using DrariRia.Import.Sync;
	using DrariRia.UI.GdPdf.Export;
	using DrariRia.UI.Ver;
	using DrariRia.Update;

	/// <summary>
	/// Steuerelement für Eingabe eines Mandanten in die Stammdaten.
	/// </summary>
	public partial class EditMandantControl : EditBaseControl
	{
		#region private methods

		/// <summary>
		/// Does nothing during initialisation or when the person has no import information. If the
		/// box is checked and the import information is not flagged deleted, the existing link is
		/// removed and the handler stops. Otherwise the sync dialog opens. Choosing AltNachNeu
		/// reloads the person and its import information. Cancelling sets `Geloescht` from the
		/// checkbox state and then flips the box back.
		/// </summary>
		private void syncLockCb_CheckedChanged(object sender, EventArgs e)
		{
			if (this.init)
			{
				return;
			}

			if (mandant?.Person?.ImportInformation == null)
			{
				return;
			}

			// The current edits are saved before the link is removed or the sync dialog is shown.
			this.Save();

			using (var managerPool = new ManagerPool(this.Laufwerk))
			{
				if (this.mandant?.Person?.ImportInformation != null && this.syncLockCb.Checked && !this.mandant.Person.ImportInformation.Geloescht)
				{
					managerPool.GetManager<AdresseToPersonManager>().RemoveExisting(this.mandant?.Person.ImportInformation);
					return;
				}
			}

			using (var form = new SyncPersonAdresseForm(this.Laufwerk, this.mandant.Person))
			{
				if (form.ShowDialog(this) == DialogResult.OK)
				{
					if (form.Direction == SyncPersonAdresseForm.SyncDirection.AltNachNeu)
					{
						using (var managerPool = new ManagerPool(this.Laufwerk))
						{
							managerPool.GetManager<MandantManager>().LoadPerson(this.mandant, true);
							if (this.mandant.Person != null)
							{
								managerPool.GetManager<PersonManager>().LoadImportinformation(this.mandant.Person, true);
							}
							return;
						}
					}


				}
				else
				{
					// `init` is set so that flipping the box in code re-enters this handler and
					// returns at the first check, instead of opening the dialog again.
					this.init = true;
					this.mandant.Person.ImportInformation.Geloescht = !this.syncLockCb.Checked;
					this.syncLockCb.Checked = !this.syncLockCb.Checked;
					this.init = false;
				}


			}
		}

		/// <summary>
		/// After a delete, a change or a reset, every row bound to a Betriebsstaette is shown or
		/// hidden by its `Geloescht` flag. Deleted entries stay in the list but are not visible.
		/// Rows bound to anything else keep their visibility.
		/// </summary>
		private void betriebsstaettenGrid_AfterDataRefresh(object sender, ListChangedEventArgs e)
		{
			if (e.ListChangedType == ListChangedType.ItemDeleted || e.ListChangedType == ListChangedType.ItemChanged || e.ListChangedType == ListChangedType.Reset)
			{
				foreach (Row row in this.betriebsstaettenGrid.Rows)
				{
					if (row.DataSource is Betriebsstaette bs)
					{
						row.Visible = !bs.Geloescht;
					}
				}
			}
		}

		/// <summary>
		/// Skipped while binding or initialising, and for a Mandant with Id 0.
		/// `CheckUserBmShowDialog` may change `bmTeilnahme` through `ref` and returns the
		/// portal-transfer state. When it returns false, its text is shown. Both boxes are then set
		/// from these results.
		/// </summary>
		private void teilnahmeSkyMasterChk_CheckedChanged(object sender, EventArgs e)
		{
			if (this.init || this.changingBinding)
			{
				return;
			}

			if (this.mandant == null || this.mandant.Id == 0)
			{
				return;
			}

			var bmTeilnahme = this.teilnahmeSkyMasterChk.Checked;
			var dtsTeilnahme = false;
			if (!PostgreMandantManager.CheckUserBmShowDialog(this.Laufwerk, this, this.mandant.Id, ref bmTeilnahme,
					out dtsTeilnahme, out var text))
			{
				MessageBox.Show(this, text, "Prüfung SkyMaster Teilnahme", MessageBoxButtons.OK,
					MessageBoxIcon.Information);
			}


			// The previous `init` value is kept and restored in `finally`. Setting both checkboxes
			// below therefore cannot start either handler, and the flag is restored even if a
			// setter throws.
			bool oldInit = this.init;
			this.init = true;

			try
			{
				this.portaltransferChk.Checked = dtsTeilnahme;
				this.teilnahmeSkyMasterChk.Checked = bmTeilnahme;

				this.Changed = true;
			}
			finally
			{
				this.init = oldInit;
			}
		}

		/// <summary>
		/// Same pattern as the SkyMaster handler. The transfer manager asks the user and may change
		/// `dtsTeilnahme` through `ref`. The SkyMaster box is then set to the returned
		/// `optionsChanged` value.
		/// </summary>
		private void portaltransferChk_CheckedChanged(object sender, EventArgs e)
		{
			if (this.init || this.changingBinding)
			{
				return;
			}

			if (this.mandant == null || this.mandant.Id == 0)
			{
				return;
			}
			var dtsTeilnahme = this.portaltransferChk.Checked;
			var optionsChanged = false;
			FibuDTSTransferManager transferManger = new FibuDTSTransferManager(this.Laufwerk, this.mandant);
			if (!transferManger.CheckUserDtsShowDialog(this, ref dtsTeilnahme, out optionsChanged, out var text))
			{
				MessageBox.Show(this, text, "Prüfung vallalia.dts Teilnahme", MessageBoxButtons.OK, MessageBoxIcon.Information);
			}

			bool oldInit = this.init;
			this.init = true;

			try
			{
				this.teilnahmeSkyMasterChk.Checked = optionsChanged;
				this.portaltransferChk.Checked = dtsTeilnahme;

				this.Changed = true;
			}
			finally
			{
				this.init = oldInit;
			}
		}



		/// <inherit />
		protected override void OnReadOnlyChanged(EventArgs e)
		{
			base.OnReadOnlyChanged(e);
			// Runs after the base class has applied the new state, so the extra controls follow
			// the current ReadOnly value.
			this.CheckReadOnlyControls();
		}


		/// <summary>
		/// Prueft, ob die Entertaste auf dem angegebenen Control wie gewohnt benutzt werden kann.
		/// </summary>
		/// <param name="control"><see cref="Control"/>, dessen Wert geprueft werden soll (kann <c>null</c> sein).</param>
		/// <returns><c>true</c>, wenn die Entertaste wie gewohnt benutzt werden kann, sonst <c>false</c>.</returns>
		protected override bool ProcessKeyActionEnter(Control control)
		{
			// Returns false for the two buttons and for any C1FlexGrid or a control whose parent
			// is one. For every other control, including null, the result comes from the base
			// class.
			if (control == this.wjKontenplanBn)
			{
				return false;
			}

			if(control == this.aufsichtsratPersonBn)
			{
				return false;
			}

			// Checking `Parent` also catches the editor a grid places over a cell while it is
			// being edited.
			if (control is C1FlexGrid || control?.Parent is C1FlexGrid)
				return false;

			return base.ProcessKeyActionEnter(control);
		}

		/// <summary>
		/// Removes binding errors from the Mandant, empties the four row error dictionaries and
		/// clears the error icon on all eight tabs. Validation calls this first, so only errors
		/// from the current run stay visible, and each row can be added to a dictionary again with
		/// `Add`.
		/// </summary>
		private void ClearErrors()
		{
			if (this.mandant != null)
			{
				this.ClearInvalidBindingErrorsEx(this.errorProvider, this.mandant);
			}

			this.errorListGeschaeftsfuehrer.Clear();
			this.errorListGesellschafter.Clear();
			this.errorListWirtschaftsjahre.Clear();
			this.errorListAufsichtsrat.Clear();

			this.allgemeinTabPage.ImageKey = String.Empty;
			this.geschaeftsfuehrerTabPage.ImageKey = String.Empty;
			this.gesellschafterTabPage.ImageKey = String.Empty;
			this.wirtschaftszeitraeumeTabPage.ImageKey = String.Empty;
			this.aufsichtsratTabPage.ImageKey = String.Empty;
			this.bestandTabPage.ImageKey = String.Empty;
			this.bvTabPage.ImageKey = String.Empty;
			this.betriebsstaettenTabPage.ImageKey = String.Empty;
		}

		/// <summary>
		/// Prueft Werte auf Gueltigkeit.
		/// </summary>
		/// <returns><c>true</c>, wenn alle Angaben gueltig sind, sonst <c>false</c>.</returns>
		public bool ValidSettings()
		{
			// With no Mandant, returns false before any database access. Otherwise a ManagerPool
			// is created just for this validation and disposed when it ends.
			if (this.mandant == null)
			{
				return false;
			}

			using (var managerPool = new ManagerPool(this.Laufwerk))
			{
				return this.ValidSettings(managerPool);
			}
		}

		/// <summary>
		/// Prueft Werte auf Gueltigkeit.
		/// </summary>
		/// <param name="managerPool"><see cref="ManagerPool"/> zum Holen eines <see cref="IManager"/>s.</param>
		/// <exception cref="ArgumentNullException">Wirft eine Ausnahme vom Typ <see cref="ArgumentNullException"/>, wenn der angegebene Wert von <paramref name="managerPool"/> <c>null</c> ist.</exception>
		public bool ValidSettings(ManagerPool managerPool)
		{
			if (managerPool == null)
			{
				throw new ArgumentNullException(nameof(managerPool));
			}

			// The public overloads always validate every tab.
			return this.ValidSettings(managerPool, TabPages.All);
		}

		/// <summary>
		/// Each tab check runs only when its flag is set in `tabPages`. Each failure adds its tab's
		/// flag to `valRes`. The result is true only if `valRes` is still None at the end. For
		/// example, two active Gesellschafter sharing one number set the Gesellschafter flag, so
		/// the method returns false and that tab shows the error icon.
		/// </summary>
		private bool ValidSettings(ManagerPool managerPool, TabPages tabPages)
		{
			// These bounds are declared once for the whole method and passed by `ref` to the
			// loaders inside the loop over business years.
			DateTime kostenstellenDatumMin = default(DateTime), kostenstellenDatumMax = default(DateTime);
			DateTime leistungsdatumMin = default(DateTime), leistungsdatumMax = default(DateTime);

			if (managerPool == null)
			{
				throw new ArgumentNullException(nameof(managerPool));
			}

			if (this.mandant == null)
			{
				return false;
			}

			// Runs after the null checks, so with no Mandant the errors of the last run stay in
			// place.
			this.ClearErrors();

			var valRes = TabPages.None;

			if ((tabPages & TabPages.Allgemein) != 0)
			{
				// `InvalidBindingFieldsEx` returning true means at least one bound field of the
				// Mandant itself is invalid.
				valRes |= this.InvalidBindingFieldsEx(this.errorProvider, this.mandant) ? TabPages.Allgemein : TabPages.None;
			}

			#region ValidReq GF
			if ((tabPages & TabPages.Geschaeftsfuehrer) != 0)
			{
				// For each Geschaeftsfuehrer, the display names of missing required properties are
				// collected into one "Fehlende Angaben (...)" text. Problems with dates, limits
				// and Vergütungen are added to the same message.
				var propsGF = EditManager.RequiredProperties(typeof(Geschaeftsfuehrer));
				foreach (Geschaeftsfuehrer gf in this.bindListGeschaeftsfuehrer)
				{
					var nextMessage_GF = string.Empty;
					foreach (var req in propsGF.Values)
					{

						if (!EditManager.ValidRequiredPropertyEx(gf, req))
						{
							nextMessage_GF = Strings.PrependText(nextMessage_GF, ", ") + EditManager.GetDisplayName(req);
						}
					}
					if (!String.IsNullOrEmpty(nextMessage_GF))
					{
						nextMessage_GF = $"Fehlende Angaben ({nextMessage_GF})";
					}

					//check dates
					this.ValidateDates(ref nextMessage_GF, gf.Eintrittsdatum, gf.Austrittsdatum);

					//check limit-dates
					foreach (var limit in gf.Limits)
					{
						// Limits flagged deleted are skipped. Each remaining one must have its
						// `GueltigAb` between the entry and exit dates.
						if (!limit.Geloescht)
						{
							ValidateGueltigAb(ref nextMessage_GF, gf.Eintrittsdatum, gf.Austrittsdatum, limit.GueltigAb, "eines Zeichnungsberechtigungs-Limits");
						}
					}

					foreach (var vg in gf.Verguetung)
					{
						if (!vg.Geloescht)
						{
							ValidateGueltigAb(ref nextMessage_GF, gf.Eintrittsdatum, gf.Austrittsdatum, vg.GueltigAb, "einer Vergütung");
						}
					}

					if (!string.IsNullOrEmpty(nextMessage_GF))
					{
						// Only one entry is added per Geschaeftsfuehrer, and the flag is set only
						// when the message is not empty.
						this.errorListGeschaeftsfuehrer.Add(gf, nextMessage_GF.Trim());
						valRes |= TabPages.Geschaeftsfuehrer;
					}
				}
			}
			#endregion ValidReq GF
			#region ValidReq GG
			if ((tabPages & TabPages.Gesellschafter) != 0)
			{
				var propsGG = EditManager.RequiredProperties(typeof(Gesellschafter));
				// Gesellschafter flagged deleted are skipped entirely. `nextMessage_GG` collects
				// errors that fail validation. `error` holds the message from the check against
				// the preceding number.
				foreach (Gesellschafter gesell in this.bindListGesellschafter)
				{
					var error = string.Empty;
					var nextMessage_GG = string.Empty;
					if (!gesell.Geloescht)
					{
						foreach (var req in propsGG.Values)
						{

							if (!EditManager.ValidRequiredPropertyEx(gesell, req))
							{
								nextMessage_GG = Strings.PrependText(nextMessage_GG, ", ") + EditManager.GetDisplayName(req);
								valRes |= TabPages.Gesellschafter;
							}
						}
						if (!String.IsNullOrEmpty(nextMessage_GG))
						{
							nextMessage_GG = $"Fehlende Angaben ({nextMessage_GG})";

						}

						// A liable (Haftend) Gesellschafter must have a Haftungsart other than
						// None.
						if (gesell.Haftend && gesell.HaftendArt == GesellschafterHaftungsart.None)
						{
							nextMessage_GG = nextMessage_GG + " In Verbindung mit Haftend muss eine Haftungsart hinterlegt werden.";
							valRes |= TabPages.Gesellschafter;
						}

						//nur einmal pro Nummer darf es einen Gesellschafter geben. Alle Gesellschafter, die nicht mit dieser nummer gelöscht sind, dürfen nur einmal vorkommen.
						if (bindListGesellschafter.FindAll(x=>!x.Geloescht && x.Nummer==gesell.Nummer).Count>1)
						{
							// Counts active Gesellschafter with the same Nummer. When there are
							// two or more, every one of them gets this message.
							nextMessage_GG = Strings.PrependText(nextMessage_GG, ", ") + $"Die Gesellschafternummer '{gesell.Nummer}' wird mehrfach verwendet";
							valRes |= TabPages.Gesellschafter;
						}
						//check dates
						this.ValidateDates(ref nextMessage_GG, gesell.Eintrittsdatum, gesell.Austrittsdatum);

						// The order check runs only for a real entry date, that is neither
						// MinValue nor MaxValue.
						if (gesell.Eintrittsdatum != DateTime.MinValue && gesell.Eintrittsdatum != DateTime.MaxValue)
						{
							//Eintrittsdatum des Vorgängers prüfen
							int pre = gesell.Nummer;
							Gesellschafter preGesell = null;
							// Walks down from `Nummer - 1` until a Gesellschafter is found or the
							// number drops below 1. For example, with Nummer 4, no number 3 and an
							// existing number 2, the entry date is compared with number 2. For
							// Nummer 1 only number 0 is tried.
							do
							{
								preGesell = this.mandant.GetGesellschafter(--pre);
							} while (pre >= 1 && preGesell == null);

							if (preGesell != null)
							{
								// The message appears when this Gesellschafter entered before the
								// one with the next lower existing number.
								if (gesell.Eintrittsdatum < preGesell.Eintrittsdatum)
								{
									error += $"Das Eintrittdatum vom Gesellschafter >{gesell.Nummer} - {gesell.ToString()}<, liegt vor dem Eintrittsdatum vom Gesellschafter >{preGesell.Nummer} - {preGesell.ToString()}<.";
								}
							}
						}


						//check limit-dates
						foreach (var limit in gesell.Kapital)
						{
							// Active capital payments must have their `GueltigAb` between the
							// entry and exit dates.
							if (!limit.Geloescht)
							{
								ValidateGueltigAb(ref nextMessage_GG, gesell.Eintrittsdatum, gesell.Austrittsdatum, limit.GueltigAb, "einer Kapitaleinzahlung");
							}
						}

						//apply returned errors
						if (!string.IsNullOrEmpty(nextMessage_GG))
						{
							// Because the dictionary was cleared, this is the first message for
							// the Gesellschafter. The second block below may then find the key and
							// append its text on a new line.
							if (this.errorListGesellschafter.ContainsKey(gesell))
							{
								this.errorListGesellschafter[gesell] += Environment.NewLine + nextMessage_GG.Trim();
							}
							else
							{
								this.errorListGesellschafter.Add(gesell, nextMessage_GG.Trim());
							}

							valRes |= TabPages.Gesellschafter;
							this.gesellschafterTabPage.ImageKey = "Error";
						}
						// This message sets only the tab icon and does not add the Gesellschafter
						// flag. On its own it does not make the method return false.
						if (!string.IsNullOrEmpty(error))
						{
							if (this.errorListGesellschafter.ContainsKey(gesell))
							{
								this.errorListGesellschafter[gesell] += Environment.NewLine + error.Trim();
							}
							else
							{
								this.errorListGesellschafter.Add(gesell, error.Trim());
							}

							this.gesellschafterTabPage.ImageKey = "Error";
						}
					}
				}
			}
			#endregion ValidReq GG
			#region ValidReq WJ
			if ((tabPages & TabPages.Zeitraeume) != 0)
			{
				// A sorted copy, ordered by start date and then end date, lets each year be
				// compared with its successor without reordering the bound list.
				var tmp = new List<Wirtschaftsjahr>(this.bindListWirtschaftsjahre);
				tmp.Sort((x, y) =>
				{
					int res = x.Beginndatum.CompareTo(y.Beginndatum);
					if (res == 0)
					{
						res = x.Endedatum.CompareTo(y.Endedatum);
					}

					return res;
				});

				// Holds the stored years by Id. For a year not yet stored, `TryGetValue` leaves
				// `dbWj` null.
				Dictionary<long, Wirtschaftsjahr> dict = managerPool.GetManager<WirtschaftsjahrManager>().LoadMandantWirtschaftsjahre(this.mandant.Id, false);
				for (int i = 0; i < tmp.Count; ++i)
				{
					Wirtschaftsjahr wirtschaftsjahr = tmp[i];

					Wirtschaftsjahr dbWj;
					dict.TryGetValue(wirtschaftsjahr.Id, out dbWj);

					// The checks run in a fixed order. The first rule a year breaks records its
					// message, and `continue` skips the remaining rules for that year.
					// `ContainsKey` is needed because a year may already have been added when its
					// predecessor failed the gap rule.
					if (wirtschaftsjahr.Beginndatum.Date == DateTime.MinValue.Date || wirtschaftsjahr.Beginndatum.Date == DateTime.MaxValue.Date)
					{
						if (!this.errorListWirtschaftsjahre.ContainsKey(wirtschaftsjahr))
						{
							this.errorListWirtschaftsjahre.Add(wirtschaftsjahr, "Kein Beginndatum.");
						}

						valRes |= TabPages.Zeitraeume;
						continue;
					}

					if (wirtschaftsjahr.Endedatum.Date == DateTime.MinValue.Date || wirtschaftsjahr.Endedatum.Date == DateTime.MaxValue.Date)
					{
						if (!this.errorListWirtschaftsjahre.ContainsKey(wirtschaftsjahr))
						{
							this.errorListWirtschaftsjahre.Add(wirtschaftsjahr, "Kein Endedatum.");
						}

						valRes |= TabPages.Zeitraeume;
						continue;
					}

					// A year's end date plus one day must equal the next year's start date. A year
					// ending on the last day of a month must be followed by one starting on the
					// first of the next month. Both gaps and overlaps fail this rule.
					if (i + 1 < tmp.Count && wirtschaftsjahr.Endedatum.AddDays(1).Date != tmp[i + 1].Beginndatum.Date)
					{
						var _message = String.Format("Zwischen {0:dd.MM.yyyy} und {1:dd.MM.yyyy} darf keine Lücke sein.", tmp[i].Endedatum, tmp[i + 1].Beginndatum);
						if (!this.errorListWirtschaftsjahre.ContainsKey(wirtschaftsjahr))
						{
							this.errorListWirtschaftsjahre.Add(wirtschaftsjahr, _message);
						}

						// The following year has not been visited yet, so it gets the same message
						// without a key check.
						this.errorListWirtschaftsjahre.Add(tmp[i + 1], _message);
						valRes |= TabPages.Zeitraeume;
						continue;
					}

					// Because the gap check runs first, a reversed year next to another year is
					// reported as a gap instead.
					if (wirtschaftsjahr.Endedatum.Date < wirtschaftsjahr.Beginndatum.Date)
					{
						if (!this.errorListWirtschaftsjahre.ContainsKey(wirtschaftsjahr))
						{
							this.errorListWirtschaftsjahre.Add(wirtschaftsjahr, "Endedatum kleiner als Beginndatum.");
						}

						valRes |= TabPages.Zeitraeume;
						continue;
					}

					// With Ist taxation, the `VersteuerungAb` date must lie within the year.
					if (wirtschaftsjahr.Versteuerungsart == Versteuerungsart.Ist && (wirtschaftsjahr.VersteuerungAb < wirtschaftsjahr.Beginndatum || wirtschaftsjahr.VersteuerungAb > wirtschaftsjahr.Endedatum))
					{
						if (!this.errorListWirtschaftsjahre.ContainsKey(wirtschaftsjahr))
						{
							this.errorListWirtschaftsjahre.Add(wirtschaftsjahr, "Ist-Versteuerung ab Datum liegt außerhalb des Wirtschaftsjahres oder wurde für die Änderung der Versteuerungsart innerhalb des Wirtschaftsjahres nicht angegeben.");
						}

						valRes |= TabPages.Zeitraeume;
						continue;
					}

					// A Mandant or year without a positive Id is not stored yet, so the
					// comparisons with existing bookings below are skipped.
					if (this.mandant.Id <= 0 || wirtschaftsjahr.Id <= 0)
					{ continue; }

					var errorMessage = String.Empty;
					// Runs only when the start date, end date or Versteuerungsart differs from the
					// stored year. When there is no stored year, `dbWj` is null and every
					// comparison counts as different.
					if (wirtschaftsjahr.Beginndatum != dbWj?.Beginndatum || wirtschaftsjahr.Endedatum != dbWj?.Endedatum || wirtschaftsjahr.Versteuerungsart != dbWj?.Versteuerungsart)
					{
						DateTime belegdatumMin, belegdatumMax;
						// Each loaded range is used only when both bounds are set. It fails when
						// the edited year no longer covers it. For example, bookings dated from
						// March to October fail a year that now begins in April.
						managerPool.GetManager<BuchungBilanzBaseManager>().LoadBelegdatumMinMax(this.mandant.Id, wirtschaftsjahr.Id, null, null, new[] { Buchungscodes.Eroeffnungsbuchung }, true, out belegdatumMin, out belegdatumMax);
						if (belegdatumMin > DateTime.MinValue && belegdatumMax > DateTime.MinValue && (wirtschaftsjahr.Beginndatum > belegdatumMin || wirtschaftsjahr.Endedatum < belegdatumMax))
						{
							errorMessage = Strings.AppendText(errorMessage, Environment.NewLine) + String.Format("Es existieren bereits Buchungen, mit Belegdatum zwischen dem {0:dd.MM.yyyy} und {1:dd.MM.yyyy}.", belegdatumMin, belegdatumMax);
						}

						managerPool.GetManager<KostenstellenBuchungManager>().LoadDatumMinMax(this.mandant.Id, wirtschaftsjahr.Id, ref kostenstellenDatumMin, ref kostenstellenDatumMax);
						if (kostenstellenDatumMin > DateTime.MinValue && kostenstellenDatumMax > DateTime.MinValue && (wirtschaftsjahr.Beginndatum > kostenstellenDatumMin || wirtschaftsjahr.Endedatum < kostenstellenDatumMax))
						{
							errorMessage = Strings.AppendText(errorMessage, Environment.NewLine) + String.Format("Es existieren bereits Kostenstellenbuchungen, mit Datum zwischen dem {0:dd.MM.yyyy} und {1:dd.MM.yyyy}.", kostenstellenDatumMin, kostenstellenDatumMax);
						}

						managerPool.GetManager<BuchungBilanzBaseManager>().LoadLeistungsdatumRechnungseingangMinMax(this.mandant.Id, wirtschaftsjahr.Id, ref leistungsdatumMin, ref leistungsdatumMax);
						if (leistungsdatumMin > DateTime.MinValue && leistungsdatumMax > DateTime.MinValue && (wirtschaftsjahr.Beginndatum > leistungsdatumMin || wirtschaftsjahr.Endedatum < leistungsdatumMax))
						{
							errorMessage = Strings.AppendText(errorMessage, Environment.NewLine) + String.Format("Es existieren bereits Leistungsdatum/Rechnungseingang Buchungen, mit Leistungsdatum/Rechnungseingang zwischen dem {0:dd.MM.yyyy} und {1:dd.MM.yyyy}.", leistungsdatumMin, leistungsdatumMax);
						}

						// Outside hotline mode, the Versteuerungsart cannot change when bookings
						// or service dates already reach `VersteuerungAb`.
						if (wirtschaftsjahr.Versteuerungsart != dbWj?.Versteuerungsart && !this.hotlinemodusAktiv)
						{
							if ((belegdatumMax > DateTime.MinValue && belegdatumMax >= wirtschaftsjahr.VersteuerungAb) || (leistungsdatumMax > DateTime.MinValue && leistungsdatumMax >= wirtschaftsjahr.VersteuerungAb))
							{
								errorMessage = Strings.AppendText(errorMessage, Environment.NewLine) + String.Format("Für das Wirtschaftsjahr {0:dd.MM.yyyy} - {1:dd.MM.yyyy} ist es nicht möglich die Versteuerungsart zu ändern, da bereits Buchungen existieren.", wirtschaftsjahr.Beginndatum, wirtschaftsjahr.Endedatum);
							}
						}
					}

					// All database-related messages for a year are joined into one entry. A year
					// that already has an entry keeps its first one.
					if (!String.IsNullOrEmpty(errorMessage))
					{
						if (!this.errorListWirtschaftsjahre.ContainsKey(wirtschaftsjahr))
						{
							this.errorListWirtschaftsjahre.Add(wirtschaftsjahr, errorMessage);
						}

						valRes |= TabPages.Zeitraeume;
					}


				}
			}
			#endregion ValidReq WJ
			#region ValidReq AR
			if ((tabPages & TabPages.Aufsichtsrat) != 0)
			{

				foreach (Aufsichtsratsmitglied ar in this.bindListAufsichtsrat)
				{
					var nextMessage = String.Empty;
					foreach (var req in EditManager.RequiredProperties(typeof(Aufsichtsratsmitglied)).Values)
					{

						if (!EditManager.ValidRequiredPropertyEx(ar, req))
						{
							nextMessage = Strings.PrependText(nextMessage, ", ") + EditManager.GetDisplayName(req);
						}
					}

					foreach (var req in EditManager.RequiredProperties(typeof(NatuerlichePerson)).Values)
					{
						if (!EditManager.ValidRequiredPropertyEx(ar.Person, req))
						{
							nextMessage = Strings.PrependText(nextMessage, ", ") + EditManager.GetDisplayName(req);
						}
					}

					if (!String.IsNullOrEmpty(nextMessage))
					{
						nextMessage = $"Fehlende Angaben ({nextMessage})";
					}

					//check dates
					this.ValidateDates(ref nextMessage, ar.GueltigAb, ar.GueltigBis);

					if (!String.IsNullOrEmpty(nextMessage))
					{
						this.errorListAufsichtsrat.Add(ar, nextMessage.Trim());
						valRes |= TabPages.Aufsichtsrat;
					}
				}
			}
			#endregion ValidReq AR
			#region ValidReq Bestand
			// The Bestand tab fails whenever its embedded control reports that the selection
			// cannot be changed.
			if ((tabPages & TabPages.Bestand) != 0 && !this.editBestandControl.SelectionChangeable)
			{
				valRes |= TabPages.Bestand;
			}
			#endregion ValidReq Bestand
			#region ValidReq Bankverbindungen
			// The bank-account and Betriebsstaetten tabs take their result from their own embedded
			// controls.
			if ((tabPages & TabPages.Bankverbindungen) != 0 && !this.editPersonBankverbindungenControl.ValidSettings())
			{
				valRes |= TabPages.Bankverbindungen;
			}
			#endregion ValidReq Bankverbindungen
			#region ValidReq Betriebsstätten
			if ((tabPages & TabPages.Betriebsstaetten) != 0 && !this.editBetriebsstaetteControl.ValidateData())
			{
				valRes |= TabPages.Betriebsstaetten;
			}
			#endregion ValidReq Betriebsstätten




			// The collected flags now decide which tabs get the error icon. The Gesellschafter tab
			// may already have it from the message blocks above.
			if ((valRes & TabPages.Allgemein) != 0)
			{
				this.allgemeinTabPage.ImageKey = "Error";
			}

			if ((valRes & TabPages.Geschaeftsfuehrer) != 0)
			{
				this.geschaeftsfuehrerTabPage.ImageKey = "Error";
			}

			if ((valRes & TabPages.Gesellschafter) != 0)
			{
				this.gesellschafterTabPage.ImageKey = "Error";
			}

			if ((valRes & TabPages.Zeitraeume) != 0)
			{
				this.wirtschaftszeitraeumeTabPage.ImageKey = "Error";
			}

			if ((valRes & TabPages.Aufsichtsrat) != 0)
			{
				this.aufsichtsratTabPage.ImageKey = "Error";
			}

			if ((valRes & TabPages.Bestand) != 0)
			{
				this.bestandTabPage.ImageKey = "Error";
			}

			if ((valRes & TabPages.Bankverbindungen) != 0)
			{
				this.bvTabPage.ImageKey = "Error";
			}

			if ((valRes & TabPages.Betriebsstaetten) != 0)
			{
				this.betriebsstaettenTabPage.ImageKey = "Error";
			}

			// The grids repaint so that they show the newly filled error dictionaries.
			this.gesellschafterGrid.Invalidate();
			this.geschaeftsfuehrerGrid.Invalidate();
			this.wirtschaftsjahreGrid.Invalidate();
			this.aufsichtsratGrid.Invalidate();

			return valRes == TabPages.None;
		}

		/// <summary>
		/// Does nothing when `limitGueltigAb` is MinValue or MaxValue. The lower bound applies only
		/// for a real entry date, and the upper bound only for a real exit date. Each message is
		/// appended with a leading space. For example, an entry on 1 March and `GueltigAb` 1
		/// February add "liegt vor dem Eintrittsdatum".
		/// </summary>
		private void ValidateGueltigAb(ref string err, DateTime eintrittsDatum, DateTime austrittsDatum, DateTime limitGueltigAb, string errText)
		{
			if (limitGueltigAb.Date != DateTime.MinValue.Date && limitGueltigAb.Date != DateTime.MaxValue.Date)
			{
				if (eintrittsDatum.Date != DateTime.MaxValue.Date)
				{
					if (eintrittsDatum.Date != DateTime.MinValue.Date)
					{
						if (limitGueltigAb.Date < eintrittsDatum.Date)
						{
							err += ' ' + $"'Gültig Ab' - Datum " + errText + " liegt vor dem Eintrittsdatum.";
						}
					}
				}
				if (austrittsDatum.Date != DateTime.MinValue.Date)

				{
					if (austrittsDatum.Date != DateTime.MaxValue.Date)
					{
						if (limitGueltigAb.Date > austrittsDatum.Date)
						{
							err += ' ' + $"'Gültig Ab' - Datum " + errText + " liegt nach dem Austrittsdatum.";
						}
					}
				}
			}
		}

		#endregion private methods
	}
}
