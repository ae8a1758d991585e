/*
 * Backs the person editor's event handlers. It routes a validation result or property name to the
 * sub-control and tab page that show it, and collects check messages for changed persistent
 * objects before saving. It keeps the spouse data, the reloaded dependent lists and the button
 * states in step with the edited person. It also handles the Vollmachtsdatenbank document and
 * writes the address selections back into accessAdresse. Most handlers share the fields person,
 * personNatuerlich, accessAdresse and the Changed flag, and call AddChangedPerson so that related
 * persons are saved along with the edited person.
 */
using Vallalia;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Data.Common;
using System.Diagnostics;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using C1.Win.C1FlexGrid;
using Vallalia.Common;
using Vallalia.ComponentModel;
using Vallalia.Data;
using Vallalia.IO;
using Vallalia.Kanzlei;
using Vallalia.Properties;
using Vallalia.Security;
using Vallalia.Stamm;
using DrariRia.Design;
using Vallalia.Steuern;

namespace DrariRia.Controls.Edit
{
	public partial class EditPersonControl : EditBaseControl
	{
		#region Eigenschaften

		/// <summary>Select a control field corresponding to the given instance and property name</summary>
		public override bool SelectBindingField(object instance, string propertyName)
		{
			// Child objects are routed first by their runtime type, so a Kind, Kontakt,
			// Bankverbindung, Steuerpflicht or Anschrift never reaches the name switch below.
			if (instance == null)
				throw new ArgumentNullException(nameof(instance));

			if (string.IsNullOrEmpty(propertyName))
				throw new ArgumentException("Keine Eigenschaft angegeben.");
			
			if (instance is Kind kind)
				return personKinderControl.SelectBindingField(kind, propertyName);

			if (instance is Kontakt contact)
				return personKontakteControl.SelectBindingField(contact, propertyName);

			if (instance is Bankverbindung bankverbindung)
				return personBankverbindungenControl.SelectBindingField(bankverbindung, propertyName);

			if (instance is Steuerpflicht steuerpflicht)
				return personSteuernControl.SelectBindingField(steuerpflicht, propertyName);

			if (instance is Anschrift anschrift)
				return personAnschriftenControl.SelectBindingField(anschrift, propertyName);

			// Collection names select their tab page and return true at once. The single-field
			// cases only switch the tab and break, so base and personendatenControl still get the
			// chance to focus the actual field.
			switch (propertyName)
			{
				case "Kontakte":
					tabControl.SelectedTab = kontakteTabPage;
					return true;
				case "Anschriften":
				case "AnschriftUntern":
				case "AnschriftUrlaub":
				case "AnschriftWohnort":
				case "AnschriftZustelllung":
				case "AnschriftRechnung":
				case "AnschriftPostfach":
				case "AnschriftLieferung":
				case "AnschriftAbholung":
					tabControl.SelectedTab = anschriftenTabPage;
					return true;
				case nameof(NatuerlichePerson.Kinder):
					tabControl.SelectedTab = natKinderTabPage;
					return true;
				case "Standardbanken":
				case "Bankverbindungen":
					tabControl.SelectedTab = bankverbindungTabPage;
					return true;
				case "Steuerpflichten":
					tabControl.SelectedTab = steuernTabPage;
					return true;
				case nameof(NatuerlichePerson.SteuerIDNr):
					tabControl.SelectedTab = steuernTabPage;
					break;
				case nameof(NatuerlichePerson.Geburtsort):
				case nameof(NatuerlichePerson.Geburtsdatum):
				case nameof(NatuerlichePerson.Geburtsname):
				case nameof(NatuerlichePerson.Todestag):
					tabControl.SelectedTab = allgemeinTabPage;
					break;
				case "Ehegatte":
					tabControl.SelectedTab = natEhegatteTabPage;
					break;
			}

			//try base
			if (base.SelectBindingField(instance, propertyName))
				return true;

			// Natural and legal persons are tried against their own current Daten.Eigenschaft, and
			// only for names that personendatenControl lists as valid binding fields.
			if (IsNatuerlich)
			{
				if (personendatenControl.ValidBindingFields().Contains(propertyName))
				{
					tabControl.SelectedTab = allgemeinTabPage;
					return personendatenControl.SelectBindingField(personNatuerlich.Daten.Eigenschaft, propertyName);
				}
			}
			else if (IsJuristisch && personendatenControl.ValidBindingFields().Contains(propertyName))
			{
				tabControl.SelectedTab = allgemeinTabPage;
				return personendatenControl.SelectBindingField(personJuristisch.Daten.Eigenschaft, propertyName);
			}

			//Nicht gefunden
			return false;
		}
		#endregion

		#region Stamm-Daten-Plausibilitätsprüfung (SDP)

		/// <summary>Validiert alle geänderten persistenten Objekte</summary>
		private void InvokeValidators()
		{
			if (ValidatorService == null)
				return;

			try
			{
				// Deleted instances are dropped so that objects due for removal produce no
				// messages.
				var changedObjects = DataLayerService.GetChangedInstances(person);
				changedObjects.RemoveAll(item => item.Value.Geloescht);

				// Both severity lists exist before the first CheckInstance call, so every check
				// receives the same shared dictionary with Warning and Error already present.
				var messageCheck = new Dictionary<ValidationResult.Results, List<string>>()
				{
					{ValidationResult.Results.Warning, new List<string>()},
					{ValidationResult.Results.Error, new List<string>()},
				};
				var personCheck = false;
				//First check: the main objects
				foreach (var co in changedObjects)
				{
					var instance = co.Value;
					Trace.TraceInformation("Must save {0} {1}: {2}", instance.Id == 0 ? "new" : "existing", instance.GetType(), instance);
					CheckInstance(instance, co.ParentDescriptor, messageCheck);

					//if the object is stichtagzuordnung, even if it is not changed itself
					//we must check the Eigenschaft object
					if (instance is IStichtagZuordnung sz && sz.Eigenschaft != null && !sz.Geloescht)
					{
						// Inside a StichtagZuordnung collection, a descriptor chain (parent,
						// collection entry with its index, flattened property) is built so that
						// the Eigenschaft is checked under the same path as the collection item.
						if (co.ParentDescriptor != null && typeof(IStichtagZuordnungCollection).IsAssignableFrom(co.ParentDescriptor.PropertyType))
						{//if the StichtagZuordnung is in a standard sub collection (not Anschrift)
						co.ParentDescriptor.GetChildProperties();
							var collection = co.ParentDescriptor.GetValue(co.ParentObject) as IStichtagZuordnungCollection;
							var sbc = new StichtagZuordnungDescriptor(co.ParentObject, co.ParentDescriptor, collection, sz, collection.IndexOf(sz));
							var spd = new FlattenedPropertyDescriptor(null, co.ParentDescriptor, sz, sbc);
							CheckInstance(sz.Eigenschaft, spd, messageCheck);
						}
						else
						{//in all other cases
							CheckInstance(sz.Eigenschaft, co.ParentDescriptor, messageCheck);
						}
					}

					if (instance == person)
						personCheck = true;
				}

				//Second check: if the Person has not been changed personally
				if (!personCheck)
				{
					CheckInstance(person, null, messageCheck);
				}
			}
			catch (Exception ex)
			{
				// Any failure turns into an Error result on the person, so the failed check still
				// shows up in the error list, and it is also shown to the user.
				validationResults.Add(new ValidationResult(person, ValidationResult.Results.Error, ex.Message));
				ExceptionHandler.Show(FindForm(), ex);
			}
		}

		/// <summary>Bei natürlichen Personen wird geprüft ob der Familienstand aktuell 'ledig' ist.</summary>
		private void CheckPreviousFamilienstand()
		{
			// Warns only on a change back to Ledig. For example, an original Familienstand of
			// Verwitwet with a current one of Ledig adds a warning on the Familienstand property.
			// An original Ledig or Verheiratet adds nothing.
			if (personNatuerlich.Familienstand != Familienstaende.Ledig)
				return;

			switch (origNatuerlichePerson.Familienstand)
			{
				case Familienstaende.Geschieden:
				case Familienstaende.Verwitwet:
				case Familienstaende.Aufgehoben:
				case Familienstaende.Unverheiratet:
					break;

				default:
					return;
			}

			ValidationResult validationResult = new ValidationResult(
				personNatuerlich,
				BaseObjectConverter.GetProperty(personNatuerlich, nameof(NatuerlichePerson.Familienstand)),
				ValidationResult.Results.Warning,
				string.Format(Resources.ErneutLedig, TypeDescriptor.GetConverter(typeof(Familienstaende)).ConvertToString(origNatuerlichePerson.Familienstand))
			);

			validationResults.Add(validationResult);
		}

		/// <summary>Passt die Höhe des Fehlerbereiches (Liste der Fehler aus der Prüfung [Save]) wieder den Bedürfnissen an.</summary>
		private void OptimizeErrorsHeight()
		{
			int gridRequiredHeight = 0;
			// Sums the displayed row heights and stops at maxErrorsHeight. For example, three rows
			// of 20 with a maximum of 100 give 60, and eight such rows are capped at 100.
			foreach (Row r in errorGrid.Rows)
			{
				gridRequiredHeight += r.HeightDisplay;
				if (gridRequiredHeight > maxErrorsHeight)
				{
					gridRequiredHeight = maxErrorsHeight;
					break;
				}
			}

			// Adds the grid border (outer height minus client height), the splitter width and
			// Panel2's vertical padding. With border 4, splitter 4 and padding 3+3 this gives 14,
			// so a 500-high container with a 60-high grid gets SplitterDistance 426. An empty grid
			// leaves the splitter where it is.
			int splitterHeight = errorGrid.Height - errorGrid.ClientSize.Height + splitContainer.SplitterWidth + splitContainer.Panel2.Padding.Top + splitContainer.Panel2.Padding.Bottom;
			if (gridRequiredHeight > 0)
				splitContainer.SplitterDistance = splitContainer.Height - gridRequiredHeight - splitterHeight;
		}

		#endregion

		/// <summary>Das aktuell ausgewählte Validation-Result.</summary>
		private ValidationResult SelectedResult
		{
			get
			{
				// A position of -1 means the binding source has no current item, for example when
				// the error list is empty.
				if (errorsBindingSource.Position <= -1)
					return null;

				return errorsBindingSource.Current as ValidationResult;
			}
		}
		/// <summary>Soll nach Auswahl der Gemeinde PLZ und Ort in die Anschriftsdaten geschrieben werden? Default: true</summary>
		/// <seealso cref="EditPersonAnschriftenControl.CopyPlzOrtFromGemeindeAfterSelection"/>
		internal bool CopyPlzOrtFromGemeindeAfterSelection
		{
			get => _copyPlzOrtFromGemeindeAfterSelection;
			set
			{
				// The value is kept locally and also forwarded, so the anschriften control always
				// uses the same setting.
				_copyPlzOrtFromGemeindeAfterSelection = value;
				personAnschriftenControl.CopyPlzOrtFromGemeindeAfterSelection = value;
			}
		}
		public bool WarenwirtschaftAnschriften
		{
			get => personAnschriftenControl.WarenwirtschaftAnschriften;
			set
			{
				personAnschriftenControl.WarenwirtschaftAnschriften = value;
			}
		}
		private WorkerStatus GetWorkerStatus()
		{
			// A wait-cursor status bound to the hosting form, meant to be used in a using block
			// around slower UI work.
			return new WorkerStatus(null, FindForm(), null)
			{ Cursor = Cursors.WaitCursor };
		}

		/// <summary>Select the problem with the current <paramref name="result"/></summary>
		private bool GotoError(ValidationResult result)
		{
			using (GetWorkerStatus())
			{
				// A result without a property descriptor cannot be located and yields false.
				var propertyDescriptor = result.Descriptor;
				if (propertyDescriptor != null)
					return SelectBindingField(result.Instance, propertyDescriptor.Name);
			}
			return false;
		}

		/// <summary>Passt Enabled-Zustände abhängig von <see cref="EditControl.ReadOnly"/> an.</summary>
		private void CheckReadOnlyControls()
		{
			// Both spouse buttons start disabled and are then enabled again case by case. Adding
			// requires a Familienstand other than Ledig or Unbekannt and no spouse yet. Removing
			// requires an existing spouse.
			natEhegatteRemoveStripBn.Enabled = false;
			natEhegatteAddStripBn.Enabled = false;

			if (personNatuerlich != null)
			{
				natEhegatteRemoveStripBn.Enabled = personNatuerlich.Ehegatte != null;

				if (personNatuerlich.Familienstand != Familienstaende.Ledig
					&& personNatuerlich.Familienstand != Familienstaende.Unbekannt)
				{
					natEhegatteAddStripBn.Enabled = personNatuerlich.Ehegatte == null;
				}
			}

			// The spouse detail fields can only be edited while a spouse exists and the control is
			// not read-only.
			natEhegattePersonSimpleControl.ReadOnly = ReadOnly || personNatuerlich?.Ehegatte == null;
			syncLockCb.Enabled = !ReadOnly && person?.ImportInformation != null;
			CheckVollmachtsdatenbank();
			CheckAccessControls();
		}

		private void CheckAccessControls()
		{
			// The access panel and the rewe control are disabled both in read-only mode and when
			// there is no accessAdresse.
			accessPanel.Enabled = !ReadOnly && accessAdresse != null;
			reweEditBaseControl.Enabled = !ReadOnly && accessAdresse != null;
		}

		/// <summary>Lädt die abhängigen Daten neu und stellt den Ehegatten dar.</summary>
		private void EhegatteChanged()
		{
			if (personNatuerlich == null)
				return;

			// One ManagerPool serves all reloads and the spouse display, so they share a single
			// connection.
			using (var mpool = new ManagerPool(Laufwerk))
			{
				personAnschriftenControl.ReloadAnschriften(mpool);
				personKinderControl.ReloadKinder(mpool.Connection);
				personKontakteControl.ReloadKontakte(mpool.Connection);
				personBankverbindungenControl.ReloadBankverbindungen(mpool.Connection);
				personSteuernControl.ReloadSteuern(mpool.Connection);

				DisplayEhegatte(mpool.Connection, true);

				//Ehegatte soll beim Änderungen im Control auch zum Speichern markiert werden.
				if (personNatuerlich.Ehegatte != null)
					AddChangedPerson(personNatuerlich.Ehegatte);
			}
		}

		#region TabPages

		private TabPage GetTabPage(TabPages tabpage)
		{
			// Maps a tab enum value to its page. TabPages values without a case here, such as
			// Eltern or Beziehungen, yield null.
			switch (tabpage)
			{
				case TabPages.Allgemein:
					return allgemeinTabPage;
				case TabPages.Ehegatte:
					return natEhegatteTabPage;
				case TabPages.Anschrift:
					return anschriftenTabPage;
				case TabPages.Kinder:
					return natKinderTabPage;
				case TabPages.Bankverbindung:
					return bankverbindungTabPage;
				case TabPages.Kontakte:
					return kontakteTabPage;
				case TabPages.Steuern:
					return steuernTabPage;
				case TabPages.None:
				default:
					return null;
			}
		}

		private int GetTabPageIndex(TabPages tabpage)
		{
			// The spouse tab counts only for natural persons who have a spouse or a Familienstand
			// other than Ledig or Unbekannt. For legal persons the short-circuit means
			// personNatuerlich is never read.
			bool ehegatteIndexInTabControl = IsNatuerlich && (personNatuerlich.Ehegatte != null || (personNatuerlich.Familienstand != Familienstaende.Ledig && personNatuerlich.Familienstand != Familienstaende.Unbekannt));

			// Each index is its predecessor's index plus one, computed recursively. For a married
			// natural person with the licence, the order is Allgemein 0, Ehegatte 1, Anschrift 2,
			// Kinder 3, Eltern 4, Beziehungen 5, Bankverbindung 6, Kontakte 7, Steuern 8,
			// Betreuungsdaten 9. For a legal person it is Allgemein 0, Anschrift 1, Beziehungen 2
			// up to Steuern 5.
			switch (tabpage)
			{
				case TabPages.Allgemein:
					return 0;
				case TabPages.Ehegatte:
				{
					if (ehegatteIndexInTabControl)
						return GetTabPageIndex(TabPages.Allgemein) + 1;
					return -1;
				}
				case TabPages.Anschrift:
				{
					if (ehegatteIndexInTabControl)
						return GetTabPageIndex(TabPages.Ehegatte) + 1;
					return GetTabPageIndex(TabPages.Allgemein) + 1;
				}
				case TabPages.Kinder:
				{
					if (IsNatuerlich)
						return GetTabPageIndex(TabPages.Anschrift) + 1;
					return -1;
				}
				case TabPages.Eltern:
				{
					if (IsNatuerlich)
						return GetTabPageIndex(TabPages.Kinder) + 1;
					return -1;
				}
				case TabPages.Beziehungen:
				{
					if (IsNatuerlich)
						return GetTabPageIndex(TabPages.Eltern) + 1;
					return GetTabPageIndex(TabPages.Anschrift) + 1;
				}
				case TabPages.Bankverbindung:
					return GetTabPageIndex(TabPages.Beziehungen) + 1;
				case TabPages.Kontakte:
					return GetTabPageIndex(TabPages.Bankverbindung) + 1;
				case TabPages.Steuern:
					return GetTabPageIndex(TabPages.Kontakte) + 1;
				case TabPages.Betreuungsdaten:
				{
					if (IsNatuerlich && betreuungsdatenLizenzOk)
						return GetTabPageIndex(TabPages.Steuern) + 1;
					return -1;
				}
				case TabPages.None:
				default:
					return -1;
			}
		}

		#endregion

		private void CheckButtons()
		{
			// A non-empty Zusatztext paints the button red. Otherwise both the colour and the
			// visual style are restored.
			if (person != null && !string.IsNullOrEmpty(person.Zusatztext))
				zusatzinformationBn.BackColor = Color.Red;
			else
			{
				zusatzinformationBn.ResetBackColor();
				zusatzinformationBn.UseVisualStyleBackColor = true;
			}

			using (var mpool = new ManagerPool(this.Laufwerk))
			{
				// The import information button is visible only in hotline mode or for an admin
				// Sachbearbeiter.
				this.importinformationenButton.Visible = hotlinemodusAktiv || mpool.LoggedInSachbearbeiter.IsAdmin;
			}
		}

		#region Events der ctrls

		private void PersonendatenControl_Name1TextBoxLeave(object sender, EventArgs e)
		{
			ValidateSettings();
		}

		private void NatEhegatteAddNewStripBn_Click(object sender, EventArgs e)
		{
			var datenCurrent = personendatenControl.CurrentDisplayDaten;
			if (personNatuerlich == null || datenCurrent == null)
				return;

			var newEhegatte = new NatuerlichePerson();
			// The new spouse starts with an empty Daten history and takes over the edited person's
			// Name1.
			newEhegatte.SetDatenAll(Array.Empty<StichtagZuordnung<NatPersDaten>>());

			newEhegatte.Daten.Eigenschaft.Name1 = personNatuerlich.Name1;

			// The spouse is changed on the currently displayed Daten entry, which is why a missing
			// CurrentDisplayDaten aborts the handler above.
			datenCurrent.Person.ChangeOldEhegatte(datenCurrent, newEhegatte);

			EhegatteChanged();

			natEhegattePersonSimpleControl.FocusFirstField();
		}

		private void NatEhegatteAddExistingStripBn_Click(object sender, EventArgs e)
		{
			var datenCurrent = personendatenControl.CurrentDisplayDaten;
			if (personNatuerlich == null || datenCurrent == null)
				return;

			// The selection dialog is preset with the current spouse and offers natural persons
			// only.
			Person selectedPerson = datenCurrent.NatEhegatte;
			if (Selector.ShowDialogPersonen(this, Laufwerk, PersonExtendedTypes.Natuerliche, false, ref selectedPerson))
			{
				try
				{
					var natPerson = selectedPerson as NatuerlichePerson;
					// If the edited person itself is chosen, the spouse stays unchanged, but the
					// dependent data are still reloaded.
					if (natPerson == null || natPerson.Id != person.Id)
					{
						using (var conn = MainManager.GetConnection(Laufwerk))
						{
							// The chosen person's Personendaten are loaded as of StichtagInit
							// before the person is assigned as spouse.
							EditPersonendatenControl.LoadPersonendatendaten(natPerson, Laufwerk, conn, StichtagInit, false, out var _);
						}
						datenCurrent.Person.ChangeOldEhegatte(datenCurrent, natPerson);
						natEhegattePersonSimpleControl.FocusFirstField();
					}
					EhegatteChanged();
				}
				catch (Exception ex)
				{
					ExceptionHandler.Show(FindForm(), ex);
				}
			}
		}

		private void NatEhegatteRemoveStripBn_Click(object sender, EventArgs e)
		{
			var datenCurrent = personendatenControl.CurrentDisplayDaten;
			if (personNatuerlich != null && datenCurrent != null)
			{
				datenCurrent.Person.ChangeOldEhegatte(datenCurrent, null);
				EhegatteChanged();
			}
		}

		private void NatEhegatteGrid_AfterDataRefresh(object sender, ListChangedEventArgs e)
		{
			if (e.ListChangedType == ListChangedType.Reset)
			{
				// Restyling happens only after a full reset of the grid, and each row is reset to
				// Normal so that stale deleted styles do not remain.
				foreach (Row row in natEhegatteGrid.Rows)
				{
					var currentPerson = row.DataSource as NatuerlichePerson;
					if (currentPerson != null && currentPerson.Geloescht)
						row.Style = styleDeletedEhegatte;
					else
						row.Style = natEhegatteGrid.Styles.Normal;
				}
			}
		}

		private void PersonendatenControl_FamilienstandChanged(object sender, EventArgs e)
		{
			DisplayEhegatte(null, true);
		}

		private void PersonendatenControl_CurrentDatenChanged(object sender, EventArgs e)
		{
			EhegatteChanged();
		}

		private void PersonendatenControl_PersonendatenChanged(object sender, EventArgs e)
		{
			OnTextChanged(EventArgs.Empty);
		}

		private void PersonendatenControl_UnbekanntNachLedig(object sender, EventArgs e)
		{
			unbekanntNachLedig = true;
		}

		private void PersonKinderControl_KindChanged(object sender, EventArgs e)
		{
			if (personKinderControl.SelectedKind != null)
				AddChangedPerson(personKinderControl.SelectedKind.Person);
		}

		private void BindingSource_CurrentItemChanged(object sender, EventArgs e)
		{
			// While changingBinding is set, item changes do not mark the control as changed.
			if (person != null && !changingBinding)
				Changed = true;
		}

		private void ErrorGrid_DoubleClick(object sender, EventArgs e)
		{
			ValidationResult selected = SelectedResult;
			if (selected == null)
				return;

			GotoError(selected);
		}

		private void NatEhegattePersonSimpleControl_ChangedChanged(object sender, EventArgs e)
		{
			// The spouse is queued for saving only when that control holds a person and reports
			// itself changed.
			if (natEhegattePersonSimpleControl.Person == null || !natEhegattePersonSimpleControl.Changed)
				return;
			AddChangedPerson(natEhegattePersonSimpleControl.Person);
			Changed = true;
		}

		private void ZusatzinformationBn_Click(object sender, EventArgs e)
		{
			// The text is written back only if the dialog is confirmed and reports a change. The
			// button colour is refreshed either way.
			using (var dlg = new TextEditForm("Zusatzinformationen", person.Zusatztext))
				if (dlg.ShowDialog() == DialogResult.OK && dlg.Changed)
					person.Zusatztext = dlg.Txt;
			CheckButtons();
		}

		private void CheckVollmachtsdatenbank()
		{
			// A missing or deleted document counts as none and shows the red icon. The remove
			// button's Enabled state is left alone in read-only mode.
			if (person?.Vollmachtsdatenbank == null ||
			    (person.Vollmachtsdatenbank != null && person.Vollmachtsdatenbank.Geloescht))
			{
				if (!ReadOnly)
					vollmachtsdatenbankRemoveBn.Enabled = false;
				vollmachtsdatenbankAddBn.Image = Resources.AttachmentHSRed;
			}
			else
			{
				if (!ReadOnly)
					vollmachtsdatenbankRemoveBn.Enabled = true;
				vollmachtsdatenbankAddBn.Image = Resources.AttachmentHS;
			}
		}

		private void VollmachtsdatenbankAddBn_Click(object sender, EventArgs e)
		{
			// An existing document is opened. Without one, the menu for browsing or scanning is
			// shown.
			if (person.Vollmachtsdatenbank != null && !person.Vollmachtsdatenbank.Geloescht)
				ShowVollmachtsdatenbankDocument();
			else
				vollmachtsdatenbankContextMenuStrip.Show(vollmachtsdatenbankAddBn, 0, 0);
		}

		private void VollmachtsdatenbankRemoveBn_Click(object sender, EventArgs e)
		{
			RemoveVollmachtsdatenbankDocument();
		}

		private void DurchsuchenTsmi_Click(object sender, EventArgs e)
		{
			AddVollmachtsdatenbankDocument();
		}

		private void ScannenTsmi_Click(object sender, EventArgs e)
		{
			ScanVollmachtsdatenbankDocument();
		}

		private void AddVollmachtsdatenbankDocument()
		{
			// The person is saved before the document is created, and the document gets person.Id
			// as its owner.
			Save(); //Job muss schon vorhanden sein

			if (openFileDialog.ShowDialog(this) == DialogResult.OK)
			{
				using (ManagerPool mpool = new ManagerPool(Laufwerk))
				{
					using (DbTransaction trans = mpool.StartTransaction())
					{
						mpool.StartTransaction();
						var dok = mpool.GetManager<DokumentManager>().CreateDokument(openFileDialog.FileName, openFileDialog.SafeFileName, DateTime.Now, DokumentHerkunft.Export, person.Id, 0, 0, "Vollmachtsdatenbank", false, null, null);
						// The new document is marked unchanged right after creation and then
						// linked to the person. The commit runs only when StartTransaction
						// returned a transaction.
						dok.Changed = false;
						person.Vollmachtsdatenbank = dok;
						if (trans != null)
							trans.Commit();
					}
				}

				// A second save stores the newly linked document. A cancelled file dialog skips
				// both the document creation and this save.
				Save(); //neues Dokument auch speichern
			}
			CheckVollmachtsdatenbank();
		}

		private void RemoveVollmachtsdatenbankDocument()
		{
			// Removal needs an existing, undeleted document and a Yes in the confirmation. The
			// icons are refreshed in every case.
			if (person != null && person.Vollmachtsdatenbank != null && !person.Vollmachtsdatenbank.Geloescht)
				if (MessageBox.Show(this, "Das Vollmachtsdatenbank-Dokument wirklich löschen?", "Vollmachtsdatenbank-Dokument löschen", MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes)
				{
					using (var dokManager = new DokumentManager(Laufwerk))
						dokManager.RemoveExisting(person.Vollmachtsdatenbank);
				}
			CheckVollmachtsdatenbank();
		}

		private void ShowVollmachtsdatenbankDocument()
		{
			if (person != null && person.Vollmachtsdatenbank != null && !person.Vollmachtsdatenbank.Geloescht)
				DokumentManager.OpenDokument(Laufwerk, false, person.VollmachtsdatenbankId, 0);
		}

		private void ScanVollmachtsdatenbankDocument()
		{
			try
			{
				// Without an authenticated user, the scan dialog is never shown.
				var user = AuthContext.GetAuthenticatedUser(Laufwerk, true);
				if (user == null)
					return;

				string imagePath;
				string documentName;

				using (var dr = new MultipageScanDialog(Laufwerk, user.ActiveFirmaId))
				{
					// Cancelling the scan returns early, and the outer finally still refreshes the
					// buttons.
					if (dr.ShowDialog(ParentForm) != DialogResult.OK)
						return;
					imagePath = dr.ImagePath;
					documentName = dr.DocumentName;
				}

				try
				{
					using (var mpool = new ManagerPool(Laufwerk))
					{
						using (var t = mpool.StartTransaction())
						{
							Dokument dokument = mpool.GetManager<DokumentManager>().CreateDokument(
							imagePath,
							documentName,
							DateTime.Now,
							DokumentHerkunft.Export,
							person.Id,
							0,
							0,
							"Vollmachtsdatenbank",
							false, null, null);
							dokument.Changed = false;
							person.Vollmachtsdatenbank = dokument;
							// The null-conditional commit covers the case where StartTransaction
							// yields no transaction.
							t?.Commit();
						}
					}
				}
				finally
				{
					// The scanned temporary image is deleted whether or not the document was
					// created.
					Path.TryDeleteFile(imagePath);
				}
			}
			catch (Exception ex)
			{
				ExceptionHandler.Show(this, ex);
			}
			finally
			{
				CheckVollmachtsdatenbank();
			}
		}

		private void BindingDate_Format(object sender, ConvertEventArgs e)
		{
			var value = e.Value;
			// Any date whose day equals DateTime.MaxValue's day is shown as empty rather than as
			// that date.
			if (value is DateTime && ((DateTime)value).Date == DateTime.MaxValue.Date)
			{
				e.Value = null;
			}
		}

		private void AdressartGrid_AfterEdit(object sender, RowColEventArgs e)
		{
			// Only edits in the checkbox column 0 of data rows are handled. Row 0 is the header
			// row.
			if (e.Row <= 0 || e.Col != 0)
				return;
			var rowdisplay = adressartGrid.Rows[e.Row].UserData as AdressenSelektion;
			if (rowdisplay == null)
				return;
			bool val = (bool)adressartGrid.GetData(e.Row, 0);
            accessAdresse.Selektionsarten.TryGetSelection(rowdisplay.Nummer, out var art);
			// Checking adds the selection only if it is absent, and unchecking removes it only if
			// it is present, so no duplicates are created.
			if (val && art == null)
			{
				accessAdresse.Selektionsarten.Add(new AdressenSelektion(rowdisplay.Nummer, rowdisplay.Bezeichnung));
				return;
			}
			else if (!val && art != null)
			{
				accessAdresse.Selektionsarten.Remove(art);
			}
		}

		private void SelektionEinsGrid_AfterEdit(object sender, RowColEventArgs e)
		{
			if (e.Row <= 0 || e.Col != 1 || accessAdresse == null)
				return;
			var rowdisplay = selektionEinsGrid.Rows[e.Row].UserData as Selektionbezeichnung;
			if (rowdisplay == null)
				return;
			string val = (string)selektionEinsGrid.GetData(e.Row, 1);
			// Row n of the grid edits character position n-1 of Selektion1. For example, row 1
			// writes at index 0.
			accessAdresse.Selektion1 = SetPosition(accessAdresse.Selektion1, val, rowdisplay.RowIndex - 1);
		}

		private string SetPosition(string s, string c, int idx)
		{
			// The string is padded to 10 characters and c is inserted at idx, and the result is
			// passed to CutToLength with 10. For example, "AB" with "X" at 1 becomes "AB" plus
			// eight spaces, then "AXB" plus eight spaces (11 characters) before the cut. An idx
			// above the padded length makes Insert throw ArgumentOutOfRangeException.
			s = s.PadRight(10, ' ');
			return Vallalia.Common.Strings.CutToLength(s.Insert(idx, c), 10);
		}

		private void SelektionZweiGrid_AfterEdit(object sender, RowColEventArgs e)
		{
			if (e.Row <= 0 || e.Col != 1 || accessAdresse == null)
				return;
			var rowdisplay = selektionZweiGrid.Rows[e.Row].UserData as Selektionbezeichnung;
			if (rowdisplay == null)
				return;
			string val = (string)selektionZweiGrid.GetData(e.Row, 1);
			// Same as Selektion1, applied to Selektion2 from the second grid.
			accessAdresse.Selektion2 = SetPosition(accessAdresse.Selektion2, val, rowdisplay.RowIndex - 1);
		}
		#endregion

	}
}
