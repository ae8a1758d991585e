/*
 * Lets the user assign nine accounts and an AfA-Zugriff flag on a Mandant, showing each assigned
 * Sachkonto by its account number in the current fiscal year's Kontenplan. The constructor binds
 * the controls to the Mandant type only. OnShown then loads any account references not yet loaded
 * and the account-number mappings, takes a snapshot of the current values, and hands the real
 * mandant to the binding source. Each "..." button opens a selector and writes the chosen account
 * straight into mandant, and sachkonto_Format turns bound Sachkonto values into numbers through
 * kontenzuordnungen. Cancel writes the snapshot back; OK keeps the edits already made on the
 * object.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using Vallalia;
using Vallalia.Rechnungswesen;

namespace DrariRia.Design
{
	public partial class MandantAfAKontenForm : Form
	{
		/// <summary>
		/// Passed on unchanged to ManagerPool, SachkontenManager and Selector.ShowDialogSachkonten.
		/// </summary>
		readonly string laufwerk;

		readonly Mandant mandant;

		/// <summary>
		/// Snapshot fields filled by SetBackup and written back by Reset on cancel. An account
		/// field stays null when the mandant property was null at snapshot time, so Reset restores
		/// null as well.
		/// </summary>
		bool backupChanged;

		bool backupAfAZugriff;

		Sachkonto backupKZLaufendeAfA;

		Sachkonto backupKZAfAGwG;

		Sachkonto backupKZSonderafa;

		Sachkonto backupKZFoerdermittel;

		Sachkonto backupKZKalkulatorischeAfA;

		Sachkonto backupKZGegenkontoAnlagevermoegen;

		Sachkonto backupKZSonstigeBetrieblicheErtraege;

		Sachkonto backupKZAhkMinderungOhneKfz;

		Sachkonto backupKZAhkMinderungFuerKfz;
		
		/// <summary>
		/// Maps a Sachkonto Id to pairs of (Kontenplan number, account number). It is null until
		/// OnShown loads it, and ShowKontenSelection adds entries for newly chosen accounts that
		/// are not yet present.
		/// </summary>
		Dictionary<long, List<KeyValuePair<long, string>>> kontenzuordnungen;

		public MandantAfAKontenForm(string laufwerk, Mandant mandant)
		{
			this.InitializeComponent();

			Font = SystemFonts.MessageBoxFont;

			this.BackColor = Vallalia.Common.VallaliaColorTable.StammBackColor;

			this.laufwerk = laufwerk;
			this.mandant = mandant;

			// Bindings are created against the Mandant type here; real data is attached only in
			// OnShown, after loading.
			CreateBindings();
		}

		/// <summary>
		/// With typeof(Mandant) as DataSource, the binding source knows the property names without
		/// an instance. OnPropertyChanged pushes checkbox changes into the mandant at once. Each
		/// text box gets a Format handler because the bound value is a Sachkonto object, not text.
		/// </summary>
		void CreateBindings()
		{
			bindingSource.DataSource = typeof(Mandant);

			((ISupportInitialize)(bindingSource)).BeginInit();

			afaZugriffCheckBox.DataBindings.Add("Checked", bindingSource, "AfAZugriff", false, DataSourceUpdateMode.OnPropertyChanged);

			laufendeAfATxt.DataBindings.Add("Text", bindingSource, "KZLaufendeAfA", false, DataSourceUpdateMode.OnPropertyChanged)
				.Format += sachkonto_Format;

			afAGwGTxt.DataBindings.Add("Text", bindingSource, "KZAfAGwG", false, DataSourceUpdateMode.OnPropertyChanged)
				.Format += sachkonto_Format;

			sonderafaTxt.DataBindings.Add("Text", bindingSource, "KZSonderafa", false, DataSourceUpdateMode.OnPropertyChanged)
				.Format += sachkonto_Format;

			foerdermittelTxt.DataBindings.Add("Text", bindingSource, "KZFoerdermittel", false, DataSourceUpdateMode.OnPropertyChanged)
				.Format += sachkonto_Format;

			kalkulatorischeAfaTxt.DataBindings.Add("Text", bindingSource, "KZKalkulatorischeAfA", false, DataSourceUpdateMode.OnPropertyChanged)
				.Format += sachkonto_Format;

			gegenkontoAnlagevermoegenTxt.DataBindings.Add("Text", bindingSource, "KZGegenkontoAnlagevermoegen", false, DataSourceUpdateMode.OnPropertyChanged)
				.Format += sachkonto_Format;

			sonstigeErtraegeTxt.DataBindings.Add("Text", bindingSource, "KZSonstigeBetrieblicheErtraege", false, DataSourceUpdateMode.OnPropertyChanged)
				.Format += sachkonto_Format;

			ahkMinderungOhneKfzTxt.DataBindings.Add("Text", bindingSource, "KZAhkMinderungOhneKfz", false, DataSourceUpdateMode.OnPropertyChanged)
				.Format += sachkonto_Format;

			ahkMinderungFuerKfzTxt.DataBindings.Add("Text", bindingSource, "KZAhkMinderungFuerKfz", false, DataSourceUpdateMode.OnPropertyChanged)
				.Format += sachkonto_Format;

			((ISupportInitialize)(bindingSource)).EndInit();
		}

		/// <summary>
		/// Replaces a Sachkonto with its number for the current Kontenplan. Example: Id 42,
		/// Kontenplan 3, kontenzuordnungen[42] = [(1,"4830"),(3,"6220")] gives "6220". If there is
		/// no year, no Kontenplan or no mapping, e.Value stays the Sachkonto object. A null value
		/// also passes through unchanged.
		/// </summary>
		void sachkonto_Format(object sender, ConvertEventArgs e)
		{
			if (e.Value is Sachkonto sachkonto) {
				if (mandant.AktuellesWirtschaftsjahr?.Kontenplan != null &&
						mandant.AktuellesWirtschaftsjahr != null) {
					string nr = GetKontonummer(sachkonto.Id, mandant.AktuellesWirtschaftsjahr.Kontenplan.Nummer);
					if (!string.IsNullOrEmpty(nr)) {
						e.Value = nr;
					}
				}
			}
		}

		/// <summary>
		/// Loading runs after the form is shown, and Refresh paints it first so the window is not
		/// blank during the blocking load. The snapshot is taken after loading so that it covers
		/// lazily loaded accounts. Setting DataSource last makes the first formatting pass see a
		/// filled kontenzuordnungen.
		/// </summary>
		protected override void OnShown(EventArgs e)
		{
			base.OnShown(e);

			Refresh();
			using (var pool = new ManagerPool(laufwerk)) {
				LoadMandantAfaKonten(pool);
				LoadKontenzuordnung(pool);
			}

			SetBackup();

			bindingSource.DataSource = mandant;
		}

		/// <summary>
		/// Returns the number from the first pair whose Key equals kontoplanNr. It returns an empty
		/// string when the dictionary is not loaded, the Id is absent or no pair matches. Callers
		/// treat empty as "no number".
		/// </summary>
		string GetKontonummer(long kontoId, long kontoplanNr)
		{
			if (kontenzuordnungen == null) {
				return string.Empty;
			}

			if (kontenzuordnungen.TryGetValue(kontoId, out List<KeyValuePair<long, string>> zuordnungen)) {
				foreach (var item in zuordnungen) {
					if (item.Key == kontoplanNr) {
						return item.Value;
					}
				}
			}

			return string.Empty;
		}

		/// <summary>
		/// Clones each account, so the snapshot consists of separate objects from those the mandant
		/// holds.
		/// </summary>
		void SetBackup()
		{
			backupChanged = mandant.Changed;
			backupAfAZugriff = mandant.AfAZugriff;
			if (mandant.KZLaufendeAfA != null) {
				backupKZLaufendeAfA = (Sachkonto)mandant.KZLaufendeAfA.Clone();
			}
			if (mandant.KZAfAGwG != null) {
				backupKZAfAGwG = (Sachkonto)mandant.KZAfAGwG.Clone();
			}
			if (mandant.KZSonderafa != null) {
				backupKZSonderafa = (Sachkonto)mandant.KZSonderafa.Clone();
			}
			if (mandant.KZFoerdermittel != null) {
				backupKZFoerdermittel = (Sachkonto)mandant.KZFoerdermittel.Clone();
			}
			if (mandant.KZKalkulatorischeAfA != null) {
				backupKZKalkulatorischeAfA = (Sachkonto)mandant.KZKalkulatorischeAfA.Clone();
			}
			if (mandant.KZGegenkontoAnlagevermoegen != null) {
				backupKZGegenkontoAnlagevermoegen = (Sachkonto)mandant.KZGegenkontoAnlagevermoegen.Clone();
			}
			if (mandant.KZSonstigeBetrieblicheErtraege != null) {
				backupKZSonstigeBetrieblicheErtraege = (Sachkonto)mandant.KZSonstigeBetrieblicheErtraege.Clone();
			}
			if (mandant.KZAhkMinderungOhneKfz != null) {
				backupKZAhkMinderungOhneKfz = (Sachkonto)mandant.KZAhkMinderungOhneKfz.Clone();
			}
			if (mandant.KZAhkMinderungFuerKfz != null) {
				backupKZAhkMinderungFuerKfz = (Sachkonto)mandant.KZAhkMinderungFuerKfz.Clone();
			}
		}

		/// <summary>
		/// Assigns the cloned snapshot objects back, so after a cancel the mandant holds those
		/// copies rather than the instances it had before.
		/// </summary>
		void Reset()
		{
			mandant.Changed = backupChanged;
			mandant.AfAZugriff = backupAfAZugriff;
			mandant.KZLaufendeAfA = backupKZLaufendeAfA;
			mandant.KZAfAGwG = backupKZAfAGwG;
			mandant.KZSonderafa = backupKZSonderafa;
			mandant.KZFoerdermittel = backupKZFoerdermittel;
			mandant.KZKalkulatorischeAfA = backupKZKalkulatorischeAfA;
			mandant.KZGegenkontoAnlagevermoegen = backupKZGegenkontoAnlagevermoegen;
			mandant.KZSonstigeBetrieblicheErtraege = backupKZSonstigeBetrieblicheErtraege;
			mandant.KZAhkMinderungOhneKfz = backupKZAhkMinderungOhneKfz;
			mandant.KZAhkMinderungFuerKfz = backupKZAhkMinderungFuerKfz;
		}

		void LoadKontenzuordnung(ManagerPool pool)
		{
			var m = pool.GetManager<SachkontenManager>();
			kontenzuordnungen = m.LoadKontenzuordnungMandant(mandant.Id);			
		}

		/// <summary>
		/// Loads each account reference only when its Loaded flag is false, so references already
		/// present on the mandant are not fetched again.
		/// </summary>
		void LoadMandantAfaKonten(ManagerPool pool)
		{
			var mandantManager = pool.GetManager<MandantManager>();
			if (!mandant.KZLaufendeAfALoaded) {
				mandantManager.LoadKZLaufendeAfA(mandant, false);
			}
			if (!mandant.KZAfAGwGLoaded) {
				mandantManager.LoadKZAfAGwG(mandant, false);
			}
			if (!mandant.KZSonderafaLoaded) {
				mandantManager.LoadKZSonderafa(mandant, false);
			}
			if (!mandant.KZFoerdermittelLoaded) {
				mandantManager.LoadKZFoerdermittel(mandant, false);
			}
			if (!mandant.KZKalkulatorischeAfALoaded) {
				mandantManager.LoadKZKalkulatorischeAfA(mandant, false);
			}
			if (!mandant.KZGegenkontoAnlagevermoegenLoaded) {
				mandantManager.LoadKZGegenkontoAnlagevermoegen(mandant, false);
			}
			if (!mandant.KZSonstigeBetrieblicheErtraegeLoaded) {
				mandantManager.LoadKZSonstigeBetrieblicheErtraege(mandant, false);
			}

			if (!mandant.KZAhkMinderungOhneKfzLoaded) {
				mandantManager.LoadKZAhkMinderungOhneKfz(mandant, false);
			}
			if (!mandant.KZAhkMinderungFuerKfzLoaded) {
				mandantManager.LoadKZAhkMinderungFuerKfz(mandant, false);
			}
		}

		/// <summary>
		/// The selector starts from the current account. On confirmation the property is replaced,
		/// possibly with null if the user cleared the selection. A false result leaves the property
		/// untouched.
		/// </summary>
		void laufendeAfAButton_Click(object sender, EventArgs e)
		{
			Sachkonto nSachkonto = mandant.KZLaufendeAfA;
			if (ShowKontenSelection(ref nSachkonto) == true) {
				mandant.KZLaufendeAfA = nSachkonto;
			}
		}

		void afAGwGButton_Click(object sender, EventArgs e)
		{
			Sachkonto nSachkonto = mandant.KZAfAGwG;
			if (ShowKontenSelection(ref nSachkonto) == true) {
				mandant.KZAfAGwG = nSachkonto;
			}
		}

		void sonderafaButton_Click(object sender, EventArgs e)
		{
			Sachkonto nSachkonto = mandant.KZSonderafa;
			if (ShowKontenSelection(ref nSachkonto) == true) {
				mandant.KZSonderafa = nSachkonto;
			}
		}

		void foerdermittelButton_Click(object sender, EventArgs e)
		{
			Sachkonto nSachkonto = mandant.KZFoerdermittel;
			if (ShowKontenSelection(ref nSachkonto) == true) {
				mandant.KZFoerdermittel = nSachkonto;
			}
		}

		void kalkulatorischeAfaButton_Click(object sender, EventArgs e)
		{
			Sachkonto nSachkonto = mandant.KZKalkulatorischeAfA;
			if (ShowKontenSelection(ref nSachkonto) == true) {
				mandant.KZKalkulatorischeAfA = nSachkonto;
			}
		}

		void gegenkontoAnlagevermoegenButton_Click(object sender, EventArgs e)
		{
			Sachkonto nSachkonto = mandant.KZGegenkontoAnlagevermoegen;
			if (ShowKontenSelection(ref nSachkonto) == true) {
				mandant.KZGegenkontoAnlagevermoegen = nSachkonto;
			}
		}

		void sonstigeErtraegeButton_Click(object sender, EventArgs e)
		{
			Sachkonto nSachkonto = mandant.KZSonstigeBetrieblicheErtraege;
			if (ShowKontenSelection(ref nSachkonto) == true) {
				mandant.KZSonstigeBetrieblicheErtraege = nSachkonto;
			}
		}

		void ahkMinderungOhneKfzButton_Click(object sender, EventArgs e)
		{
			Sachkonto nSachkonto = mandant.KZAhkMinderungOhneKfz;
			if (ShowKontenSelection(ref nSachkonto) == true) {
				mandant.KZAhkMinderungOhneKfz = nSachkonto;
			}
		}

		void ahkMinderungFuerKfzButton_Click(object sender, EventArgs e)
		{
			Sachkonto nSachkonto = mandant.KZAhkMinderungFuerKfz;
			if (ShowKontenSelection(ref nSachkonto) == true) {
				mandant.KZAhkMinderungFuerKfz = nSachkonto;
			}
		}

		// Auswahlfenster anzeigen und ueberprüfen, ob ein Konto ausgewählt wurde bzw. ggfs. angelegt wurde.
		bool ShowKontenSelection(ref Sachkonto sachkonto)
		{
			// Both the selector and the number lookup are keyed by the current Kontenplan number,
			// so without a year and Kontenplan the method stops here. It returns false and leaves
			// sachkonto unchanged.
			if (mandant.AktuellesWirtschaftsjahr == null) {
				MessageBox.Show(this, "Bei dem Mandanten wurde kein aktuelles Wirtschaftsjahr hinterlegt.", "Kein aktuelles Wirtschaftsjahr hinterlegt",
					MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
				return false;
			}
			if (mandant.AktuellesWirtschaftsjahr.Kontenplan == null) {
				MessageBox.Show(this, "Bei dem Mandanten wurde für das aktuelle Wirtschaftsjahr kein Kontenplan hinterlegt.", "Kein Kontenplan hinterlegt",
					MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
				return false;
			}

			// The current account, if any, is passed to the selector in the list that it fills
			// back.
			List<Sachkonto> sachkonten = new List<Sachkonto>();
			if (sachkonto != null) {
				sachkonten.Add(sachkonto);
			}
			if (Selector.ShowDialogSachkonten(this, laufwerk,
					mandant.Id, false, true, mandant.AktuellesWirtschaftsjahr.Kontenplan.Nummer, null, ref sachkonten)
				== true) {

				// An empty list after confirmation means the user removed the assignment.
				// sachkonto becomes null, and true still tells the caller to store it.
				if (sachkonten.Count > 0) {
					sachkonto = sachkonten[0];
				} else {
					sachkonto = null;
				}

				if (sachkonto != null) {
					// Alle Kontenzuordnungen für das ausgewählte Konto laden
					List<KeyValuePair<long, string>> zuordnungen = null;
					// Caches mappings for an account chosen in the selector that OnShown did not
					// load, so sachkonto_Format can show its number. Pairs with an empty
					// Kontonummer are skipped, so such an account falls back to the object's
					// default text.
					if (!kontenzuordnungen.TryGetValue(sachkonto.Id, out zuordnungen)) {
						// Dictionary enthaelt noch keine Daten fuer dieses Konto
						using (var m = new SachkontenManager(laufwerk)) {
							m.LoadKontenzuordnungen(new List<Sachkonto>() { sachkonto }, false);
							zuordnungen = new List<KeyValuePair<long, string>>();
							foreach (var zuordnung in sachkonto.Kontenzuordnung) {
								if (!string.IsNullOrEmpty(zuordnung.Kontonummer)) {
									var p = new KeyValuePair<long, string>(zuordnung.Kontenplan, zuordnung.Kontonummer);
									zuordnungen.Add(p);
								}
							}
							kontenzuordnungen.Add(sachkonto.Id, zuordnungen);
						}
					}
				}
				return true;
			}

			return false;
		}

		/// <summary>
		/// Edits are written directly into mandant, so only this Reset undoes them. The Esc key
		/// also reaches this handler because cancelButton is the form's CancelButton.
		/// </summary>
		void cancelButton_Click(object sender, EventArgs e)
		{
			Reset();
			this.DialogResult = DialogResult.Cancel;
		}

		/// <summary>
		/// The edits already sit on the mandant; this only closes the dialog with OK.
		/// </summary>
		void okButton_Click(object sender, EventArgs e)
		{
			this.DialogResult = DialogResult.OK;
		}	
	}
}
