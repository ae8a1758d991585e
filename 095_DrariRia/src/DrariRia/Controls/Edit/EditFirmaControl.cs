/*
 * A WinForms editor for one company record (Firma), laid out in InitializeComponent and bound
 * through bindingSource. SetFirma attaches the record, loads its Fibu-Mandant link if needed and
 * remembers the original Fibu-Mandant id. The ReadOnly property combines the developer's setting
 * with the login status and company admin rights of the user on the central drive (Laufwerk). Save
 * then validates the fields, opens a database transaction, rejects duplicate numbers or names, and
 * stores both the company and its link to the selected Fibu-Mandant. The Fibu-Mandant text box
 * either resolves typed numbers directly or opens a selection dialog over a lazily loaded,
 * filtered list of clients.
 */
using Vallalia;
namespace DrariRia.Controls.Edit {
	using System;
	using System.Collections.Generic;
	using System.ComponentModel;
	using System.Windows.Forms;
	using System.Linq;
	using System.Drawing;
	using Vallalia.Common;
	using Vallalia.Common.Controls;
	using Vallalia.Controls;
	using Vallalia.BusinessObjects;
	using Vallalia.Data;
	using DrariRia.Update;
	using Vallalia.Security;

	/// <summary>
	/// Steuerelement für die Eingabe der Firma in die Stammdaten.
	/// </summary>
	[DesignerCategory("UserControl")]
	[Description("Steuerelement für die Eingabe der Firma in die Stammdaten")]
	public partial class EditFirmaControl : EditBaseControl {
		/// <summary>
		/// The record being edited; every handler and property checks it for null before touching
		/// it.
		/// </summary>
		private DrariRia.Firma firma;
		/// <summary>
		/// Clients this company may be linked to, filtered from sbMandanten; null means the list
		/// has not been built for the current firma yet.
		/// </summary>
		private List<Mandant> mandanten;
		/// <summary>
		/// Every loaded client, cached for the control's lifetime and kept across SetFirma calls so
		/// only the filter is rerun.
		/// </summary>
		private List<Mandant> sbMandanten;
		/// <summary>
		/// Fibu-Mandant id captured in SetFirma; Save compares against it to detect a changed link.
		/// </summary>
		private long origFibuMd;

		private System.ComponentModel.IContainer components;
		private System.Windows.Forms.Panel allgPanel;
		private System.Windows.Forms.TextBox bezeichnungTxt;
		private System.Windows.Forms.Label bezeichnungLb;
		private System.Windows.Forms.BindingSource bindingSource;
		private System.Windows.Forms.ErrorProvider errorProvider;
		private System.Windows.Forms.Label nummerLabel;
		private System.Windows.Forms.TextBox nummerTextBox;
		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.TextBox pathTextBox;
		private System.Windows.Forms.Label artLb;
		private System.Windows.Forms.ComboBox artCb;
		private System.Windows.Forms.Label label2;
		private System.Windows.Forms.TextBox fibuMandantTextBox;
		private System.Windows.Forms.Button selectFibuMandantButton;

		public EditFirmaControl()
			: base() {
			InitializeComponent();

			// The combo's SelectedItem is bound to Firma.Art, so only these three values can be
			// chosen.
			artCb.DataSource = new FirmenArt[] { FirmenArt.Unbekannt, FirmenArt.Unternehmen /* guess: Eigene */, FirmenArt.Steuerkanzlei };
		}

		[Browsable(false)]
		[EditorBrowsable(EditorBrowsableState.Never)]
		[DesignerSerializationVisibilityAttribute(DesignerSerializationVisibility.Hidden)]
		public override string Text {
			// Always returns this caption, so the Text = "Firma" assignment in InitializeComponent
			// has no visible effect.
			get {
				return "Angaben zur Firma";
			}
			set {
				// Nach außen hin wird immer Text presentiert.
			}
		}

		/// <summary>
		/// Bearbeitete DrariRia.Firma; null wenn keine gesetzt ist.
		/// </summary>
		[Browsable(false)]
		[DesignerSerializationVisibilityAttribute(DesignerSerializationVisibility.Hidden)]
		public DrariRia.Firma Firma {
			get { return firma; }
		}

		/// <summary>
		/// Optional einen Firma zum Bearbeiten.
		/// </summary>
		public void SetFirma(DrariRia.Firma firm, ManagerPool pool) {
			// Passing the same instance again does nothing. A different instance resets the old
			// record's Changed flag before it is dropped.
			if (!object.ReferenceEquals(firma, firm)) {
				if (firma != null) {
					firma.Changed = false;
					firma = null;
				}

				using (GetWorkerStatus()) {
					// The link is loaded only when an id is set but the Mandant object is not yet
					// loaded, so that binding and the Mandant check in Save see it.
					if (firm != null && firm.FibuMandantId > 0 && !firm.FibuMandantLoaded) {
						pool.GetManager<FirmaManager>().LoadFibuMandant(firm, false);
					}

					firma = firm;

					if (firma != null) {
						origFibuMd = firm.FibuMandantId;
						bindingSource.DataSource = firma;
						StyleDeletedBindingFields();
					} else {
						origFibuMd = 0;
						bindingSource.DataSource = typeof(Firma);
					}

					// Forces EnsureMandanten to rebuild the filter, because which clients are
					// offered depends on firma.Id.
					this.mandanten = null;
				}
			}
		}

		/// <summary>
		/// Standardmindestgröße des Steuerelements.
		/// </summary>
		protected override Size DefaultMinimumSize {
			get { return new Size(350, 130); }
		}

		/// <summary>
		/// Gibt an, ob das Steuerelement aktuell im Lese-Modus ist
		/// und deswegen keine Daten eingegeben bzw. verändert werden sollten.<br />
		/// Globale Administratoren sind nie im Lese-Modus,
		/// Benutzer ohne Administratorrechte für die Firma immer.
		/// </summary>
		[Browsable(false)]
		public override bool ReadOnly {
			// Checks run in this order. No firma or no drive returns the developer value. No
			// authenticated user gives true. Master, Maintain or UpgradeRequired gives false even
			// if the developer set true. A user who is not admin of this firma gets true. Only a
			// firma admin sees the developer value.
			get {
				// Während Design-Zeit wird die Property nicht aus DB befüllt, daher sollte die nachfolgende Logik im Design-Modus nicht von statten gehen
				if (this.DesignMode) {
					return base.ReadOnly;
				}

				if (firma == null || string.IsNullOrEmpty(this.Laufwerk)) {
					return base.ReadOnly;
				}

				Vallalia.Security.IAccount user = Vallalia.Security.AuthContext.GetAuthenticatedUser(this.Laufwerk, false);
				if (user == null) {
					return true;
				}

				switch (user.LoginStatus) {
					case Vallalia.Security.PSQLStatus.Master:
					case Vallalia.Security.PSQLStatus.Maintain:
					case Vallalia.Security.PSQLStatus.UpgradeRequired:
						// Globale "Administratoren" dürfen immer alles (admin ist genow wie master/maintain)
						// Die Prüfung auf PSQLStaus UpgradedRequired ist für die Aktualisierung der Datenstruktur
						return false;
				}
				
				// nur bei angemeldeten usern bzw bestehender Firma auf Adminstatus pürfen
				if (!user.IsAdminOfFirma(firma.Id)) {
					return true;
				}

				// ausschlaggebend ist also das, was der Dev entscheidet
				return base.ReadOnly;
			}

			set {
				// With a firma set, a missing user or one without admin rights on it forces
				// base.ReadOnly to true whatever value is passed.
				bool isAdmin = false;
				if (firma == null) {
					isAdmin = false;
				} else {
					Vallalia.Security.IAccount user = Vallalia.Security.AuthContext.GetAuthenticatedUser(this.Laufwerk, false);
					if (user == null || !user.IsAdminOfFirma(firma.Id)) {
						isAdmin = true;
					}
				}

				base.ReadOnly = value || isAdmin;
			}
		}

		/// <summary>
		/// Gibt an, ob im Dialog Veränderungen vorgenommen wurden.
		/// </summary>
		public override bool Changed {
			// Delegates entirely to the record; with no firma the control never reports changes
			// and ignores writes.
			get {
				if (firma != null && firma.Changed) {
					return true;
				}
				return false;
			}
			set {
				if (firma != null) {
					firma.Changed = value;
				}
			}
		}

		/// <summary>
		/// Speichert die bearbeitete Firma.
		/// Liefert true, wenn erfolgreich gespeichert wurde.
		/// </summary>
		public bool Save() {
			return this.Save(null);
		}

		/// <summary>
		/// Speichert die bearbeitete Firma über die angegebene Verbindung.
		/// Liefert true, wenn erfolgreich gespeichert wurde.
		/// </summary>
		public bool Save(VallaliaDbConnection connection) {
			// Preconditions: a drive, a firma, and write access; breaking any of them throws
			// instead of returning false.
			if (String.IsNullOrEmpty(this.Laufwerk)) {
				throw new InvalidOperationException("Zentrallaufwerk unbekannt.");
			}
			if (this.firma == null) {
				throw new InvalidOperationException("Keine Firma angegeben.");
			}
			if (this.ReadOnly) {
				throw new InvalidOperationException("Im Lesemodus darf nicht gespeichert werden.");
			}

			if (!this.ValidateChildren()) {
				return false;
			}

			// GetErrors revalidates and reads firma.Error; any non-empty text blocks the save.
			string errors = this.GetErrors();
			if (!String.IsNullOrEmpty(errors)) {
				MessageBox.Show(this.ParentForm, errors, "Angaben ungültig", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
				return false;
			}

			bool syncSB = false; // markiert, ob Importieren der Sachbearbeiter nach dem Speichern noch angehängt werden soll

			((ITransactableObject)firma).Begin();

			// Rollback in finally runs on every exit, including the early returns for a cancelled
			// dialog or a duplicate.
			try {

				using (GetWorkerStatus()) {
					using (ManagerPool pool = new ManagerPool(this.Laufwerk, connection)) {

						using (VallaliaDbTransaction transaction = pool.StartTransaction()) {

							// Sachbearbeiter neu nochmal importieren falls Fibu-Mandant geändert wurde
							if (firma.Id != 0 && firma.FibuMandantId != this.origFibuMd) {
								var isStandard = firma.Id == pool.StandardFirmaId;
								var hasSBs = pool.GetManager<SachbearbeiterSyncManager>().GetLastImportDate() > DateTime.MinValue;
								using (var dialog = new FibuMandChangedDialog(pool, isStandard, hasSBs, firma)) {
									switch (dialog.ShowDialog(this.ParentForm)) {
										default:
											return false;
										case DialogResult.Yes:
											syncSB = true;
											break;
										case DialogResult.Ignore:
										case DialogResult.No:
											break;
									}
								}

							}

							var nonDel = pool.Firmen.GetNotDeleted();

							// Prüfen, ob schon ein Firma mit der gleichen Nummer exisitiert
							var other = nonDel.FirstOrDefault(x => !x.Geloescht && x.Id != firma.Id && x.Nummer == firma.Nummer);
							if (other != null) {
								MessageBox.Show(this.ParentForm,
									String.Format("Die bestehende Firma {0} hat bereits die Nummer {1}", other.Bezeichnung, firma.Nummer),
									"Nummer bereits vergeben",
									MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
								return false;
							}

							// Prüfen, ob schon ein Firma mit der gleichen Bezeichnung exisitiert
							other = nonDel.FirstOrDefault(x => !x.Geloescht && x.Id != firma.Id && StringComparer.CurrentCultureIgnoreCase.Equals(x.Bezeichnung, firma.Bezeichnung));
							if (other != null) {
								MessageBox.Show(this.ParentForm,
									String.Format("Die Bezeichnung {0} wurde bereits der Firma {1} vergeben.", firma.Bezeichnung, other.Nummer),
									"Bezeichnung bereits vergeben",
									MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
								return false;
							}

							pool.GetManager<FirmaManager>().SaveFirma(firma);

							//Verknpüfung zwischen Mandant und Firma herstellen
							var mandant = firma.FibuMandant;
							if (mandant != null) {
								MandantFirmen mf;
								if (!mandant.Firmen.TryGetValue(firma.Id, out mf)) {
									mf = new MandantFirmen() {
										Mandant = mandant,
										Firma = firma,
										Aktiv = true
									};
									mandant.Firmen.Add(mf);
								} else if (!mf.Aktiv) {
									mf.Aktiv = true;
								}
								if (mf.Changed) {
									pool.GetManager<MandantManager>().SaveMandant(mandant);
								}
							}


							transaction.Commit();
							((ITransactableObject)firma).Commit();
						}
					}
				}

				// The import dialog opens only after the transaction has committed, outside the
				// database scope.
				if (syncSB) {
					this.ImportOldSBs();
				}

				UserAgent.GetAgent(Laufwerk).ClearCredentialCache();

				return true;

			} catch (Exception ex) {

				ExceptionHandler.Show(this.ParentForm, ex);
				return false;

			} finally {
				((ITransactableObject)firma).Rollback();
			}
		}

		/// <summary>
		/// Liefert falls vorhanden alle aktuellen Fehler der Firma als String zurück (ansonsten String.Empty).
		/// </summary>
		public string GetErrors() {
			// ValidateChildren runs the Validating handlers, including the Fibu-Mandant lookup,
			// before firma.Error is read.
			if (firma == null) {
				return string.Empty;
			}
			this.ValidateChildren();
			return firma.Error;
		}

		private void ImportOldSBs() {
			try {
				using (var form = new ImportSBDialog(this.Laufwerk)) {
					form.ShowDialog(this.ParentForm);
				}
			} catch (Exception ex) {
				ExceptionHandler.Show(this.ParentForm, ex);
			}
		}

		#region Helfer zur Einbindung von UI-Elementen

		/// <summary>
		/// Shows a wait cursor on the parent form for as long as the returned object is not
		/// disposed, hence its use in using blocks.
		/// </summary>
		private WorkerStatus GetWorkerStatus() {
			return new WorkerStatus(null, this.ParentForm, null) {
				Cursor = Cursors.WaitCursor
			};
		}

		#endregion Helfer zur Einbindung von UI-Elementen
		#region Event-Handler

		private void artCb_SelectionChangeCommitted(object sender, EventArgs e) {
			var firma = this.firma;
			if (firma != null) {
				var o = artCb.SelectedItem;
				FirmenArt art;
				// Writes the committed choice straight to the record besides the binding; anything
				// other than a FirmenArt is ignored.
				if (o is FirmenArt) {
					art = (FirmenArt)o;
					firma.Art = art;
				}
			}
		}
		private void fibuMandantTextBox_TextChanged(object sender, EventArgs e) {
			// Any edit clears Tag, and Validating and SelectMandant read a null Tag as text typed
			// by the user.
			fibuMandantTextBox.Tag = (string)null;
		}
		private void selectFibuMandantButton_Click(object sender, EventArgs e) {
			if (!EnsureMandanten()) {
				return;
			}

			SelectMandant();
		}

		private void fibuMandantTextBox_Validating(object sender, CancelEventArgs e) {
			// Only text typed by hand (Tag cleared) is looked up: empty removes the link, a unique
			// client number is taken directly, anything else opens the selection with the text.
			if (firma == null || ReadOnly || fibuMandantTextBox.Tag != null) {
				return;
			}
			string text = fibuMandantTextBox.Text.Trim();
			if (text.Length == 0) {
				firma.FibuMandant = null;
			} else {
				if (!EnsureMandanten()) {
					e.Cancel = true;
					return;
				}
				int nummer;
				// Example: "12" matching exactly one client with Nummer 12 is assigned directly.
				// Text that is not a number, or a number with zero or several matches, opens the
				// selection dialog. If that dialog is cancelled, focus stays in the box.
				var treffer = int.TryParse(text, out nummer) ? mandanten.FindAll(x => x.Nummer == nummer) : new List<Mandant>();
				if (treffer.Count == 1) {
					firma.FibuMandant = treffer[0];
				} else if (!SelectMandant()) {
					e.Cancel = true;
					return;
				}
			}
			// Rereads FibuMandant and its display text from the record so the box shows the
			// resolved client.
			bindingSource.ResetCurrentItem();
		}

		#endregion Event-Handler
		#region Helfer zum Laden und Auswählen der Mandanten

		/// <summary>
		/// Requires firma to be set, since its Id chooses the filter. Existing firms see clients
		/// actively linked to them or to no firm. New firms see only clients with no active link.
		/// Deleted clients are never offered.
		/// </summary>
		private bool EnsureMandanten() {
			if (mandanten != null) {
				return true;
			}

			try {
				using (GetWorkerStatus()) {
					using (ManagerPool pool = new ManagerPool(this.Laufwerk)) {
						if (sbMandanten == null) {
							sbMandanten = pool.GetManager<MandantManager>().LoadMandanten<Mandant>();
						}
						if (firma.Id > 0) {
							mandanten = sbMandanten.FindAll(
								x => !x.Geloescht && (x.Firmen.IsAktiv(firma.Id) || !x.Firmen.ContainsAktive)
								);
						} else {
							mandanten = sbMandanten.FindAll(
								x => !x.Geloescht && !x.Firmen.ContainsAktive
								);
						}
					}
				}

				return true;

			} catch (Exception ex) {

				// Load errors are shown and reported as false so callers can cancel the action.
				ExceptionHandler.Show(this, ex);
				return false;
			}
		}

		private bool SelectMandant() {

			// Relies on mandanten from EnsureMandanten; an empty list informs the user and counts
			// as a cancel.
			if (this.mandanten.Count == 0) {
				System.Windows.Forms.MessageBox.Show(this.ParentForm, "Es gibt noch keine Mandanten, auf die Sie zugreifen können.", "Mandant auswählen", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
				return false;
			}

			try {
				// Typed text is passed to the dialog only when it came from the user (Tag null);
				// text set by the binding is not.
				using (var dlg = new MandantSelectionDialog(this.mandanten, this.firma.FibuMandant, fibuMandantTextBox.Tag == null ? fibuMandantTextBox.Text : null)) {

					switch (dlg.ShowDialog(this)) {
						case DialogResult.OK:
							firma.FibuMandant = dlg.CurrentMandant;
							break;

						// No removes the link; every other result except OK leaves the record
						// unchanged and returns false.
						case DialogResult.No:
							firma.FibuMandant = null;
							break;

						default:
							return false;
					}
				}

				bindingSource.ResetCurrentItem();

				return true;

			} catch (Exception ex) {

				ExceptionHandler.Show(this, ex);
				return false;
			}
		}

		#endregion Helfer zum Laden und Auswählen der Mandanten

		protected override void Dispose(bool disposing) {
			if (disposing && (components != null)) {
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		/// <summary>
		/// Nummer, Bezeichnung and Art write back on each property change. The path and the
		/// Fibu-Mandant text are display-only (update mode Never), so the link changes only through
		/// the handlers. errorProvider shows the record's errors through bindingSource.
		/// </summary>
		private void InitializeComponent() {
			this.components = new System.ComponentModel.Container();
			this.allgPanel = new System.Windows.Forms.Panel();
			this.selectFibuMandantButton = new System.Windows.Forms.Button();
			this.artLb = new System.Windows.Forms.Label();
			this.artCb = new System.Windows.Forms.ComboBox();
			this.bindingSource = new System.Windows.Forms.BindingSource(this.components);
			this.label1 = new System.Windows.Forms.Label();
			this.pathTextBox = new System.Windows.Forms.TextBox();
			this.nummerLabel = new System.Windows.Forms.Label();
			this.nummerTextBox = new System.Windows.Forms.TextBox();
			this.label2 = new System.Windows.Forms.Label();
			this.bezeichnungLb = new System.Windows.Forms.Label();
			this.fibuMandantTextBox = new System.Windows.Forms.TextBox();
			this.bezeichnungTxt = new System.Windows.Forms.TextBox();
			this.errorProvider = new System.Windows.Forms.ErrorProvider(this.components);
			this.allgPanel.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.bindingSource)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.errorProvider)).BeginInit();
			this.SuspendLayout();
			// 
			// allgPanel
			// 
			this.allgPanel.AutoSize = true;
			this.allgPanel.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
			this.allgPanel.Controls.Add(this.selectFibuMandantButton);
			this.allgPanel.Controls.Add(this.artLb);
			this.allgPanel.Controls.Add(this.artCb);
			this.allgPanel.Controls.Add(this.label1);
			this.allgPanel.Controls.Add(this.pathTextBox);
			this.allgPanel.Controls.Add(this.nummerLabel);
			this.allgPanel.Controls.Add(this.nummerTextBox);
			this.allgPanel.Controls.Add(this.label2);
			this.allgPanel.Controls.Add(this.bezeichnungLb);
			this.allgPanel.Controls.Add(this.fibuMandantTextBox);
			this.allgPanel.Controls.Add(this.bezeichnungTxt);
			this.allgPanel.Dock = System.Windows.Forms.DockStyle.Top;
			this.allgPanel.Location = new System.Drawing.Point(0, 19);
			this.allgPanel.Name = "allgPanel";
			this.allgPanel.Size = new System.Drawing.Size(350, 130);
			this.allgPanel.TabIndex = 0;
			// 
			// selectFibuMandantButton
			// 
			this.selectFibuMandantButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
			this.selectFibuMandantButton.AutoSize = true;
			this.selectFibuMandantButton.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
			this.selectFibuMandantButton.Location = new System.Drawing.Point(321, 79);
			this.selectFibuMandantButton.Name = "selectFibuMandantButton";
			this.selectFibuMandantButton.Size = new System.Drawing.Size(26, 23);
			this.selectFibuMandantButton.TabIndex = 8;
			this.selectFibuMandantButton.Text = "...";
			this.selectFibuMandantButton.UseVisualStyleBackColor = true;
			this.selectFibuMandantButton.Click += new System.EventHandler(this.selectFibuMandantButton_Click);
			// 
			// artLb
			// 
			this.artLb.AutoSize = true;
			this.artLb.Location = new System.Drawing.Point(3, 58);
			this.artLb.Name = "artLb";
			this.artLb.Size = new System.Drawing.Size(20, 13);
			this.artLb.TabIndex = 4;
			this.artLb.Text = "Art";
			// 
			// artCb
			// 
			this.artCb.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
			this.artCb.DataBindings.Add(new System.Windows.Forms.Binding("SelectedItem", this.bindingSource, "Art", true, System.Windows.Forms.DataSourceUpdateMode.OnPropertyChanged));
			this.artCb.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.artCb.FormattingEnabled = true;
			this.errorProvider.SetIconAlignment(this.artCb, System.Windows.Forms.ErrorIconAlignment.MiddleLeft);
			this.artCb.Location = new System.Drawing.Point(104, 55);
			this.artCb.Name = "artCb";
			this.artCb.Size = new System.Drawing.Size(243, 21);
			this.artCb.TabIndex = 5;
			this.artCb.SelectionChangeCommitted += new System.EventHandler(this.artCb_SelectionChangeCommitted);
			// 
			// bindingSource
			// 
			this.bindingSource.DataSource = typeof(DrariRia.Firma);
			// 
			// label1
			// 
			this.label1.AutoSize = true;
			this.label1.Location = new System.Drawing.Point(3, 110);
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size(95, 13);
			this.label1.TabIndex = 9;
			this.label1.Text = "Access Datenpfad";
			// 
			// pathTextBox
			// 
			this.pathTextBox.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
			this.pathTextBox.DataBindings.Add(new System.Windows.Forms.Binding("Text", this.bindingSource, "AccessPfad", true, System.Windows.Forms.DataSourceUpdateMode.Never));
			this.errorProvider.SetIconAlignment(this.pathTextBox, System.Windows.Forms.ErrorIconAlignment.MiddleLeft);
			this.pathTextBox.Location = new System.Drawing.Point(104, 107);
			this.pathTextBox.Name = "pathTextBox";
			this.pathTextBox.ReadOnly = true;
			this.pathTextBox.Size = new System.Drawing.Size(243, 20);
			this.pathTextBox.TabIndex = 10;
			this.pathTextBox.TabStop = false;
			// 
			// nummerLabel
			// 
			this.nummerLabel.AutoSize = true;
			this.nummerLabel.Location = new System.Drawing.Point(3, 6);
			this.nummerLabel.Name = "nummerLabel";
			this.nummerLabel.Size = new System.Drawing.Size(46, 13);
			this.nummerLabel.TabIndex = 0;
			this.nummerLabel.Text = "Nummer";
			// 
			// nummerTextBox
			// 
			this.nummerTextBox.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
			this.nummerTextBox.DataBindings.Add(new System.Windows.Forms.Binding("Text", this.bindingSource, "Nummer", true, System.Windows.Forms.DataSourceUpdateMode.OnPropertyChanged));
			this.errorProvider.SetIconAlignment(this.nummerTextBox, System.Windows.Forms.ErrorIconAlignment.MiddleLeft);
			this.nummerTextBox.Location = new System.Drawing.Point(104, 3);
			this.nummerTextBox.MaxLength = 4;
			this.nummerTextBox.Name = "nummerTextBox";
			this.nummerTextBox.Size = new System.Drawing.Size(243, 20);
			this.nummerTextBox.TabIndex = 1;
			// 
			// label2
			// 
			this.label2.AutoSize = true;
			this.label2.Location = new System.Drawing.Point(3, 84);
			this.label2.Name = "label2";
			this.label2.Size = new System.Drawing.Size(72, 13);
			this.label2.TabIndex = 6;
			this.label2.Text = "Fibu-Mandant";
			// 
			// bezeichnungLb
			// 
			this.bezeichnungLb.AutoSize = true;
			this.bezeichnungLb.Location = new System.Drawing.Point(3, 32);
			this.bezeichnungLb.Name = "bezeichnungLb";
			this.bezeichnungLb.Size = new System.Drawing.Size(69, 13);
			this.bezeichnungLb.TabIndex = 2;
			this.bezeichnungLb.Text = "Bezeichnung";
			// 
			// fibuMandantTextBox
			// 
			this.fibuMandantTextBox.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
			this.fibuMandantTextBox.DataBindings.Add(new System.Windows.Forms.Binding("Tag", this.bindingSource, "FibuMandant", true, System.Windows.Forms.DataSourceUpdateMode.Never));
			this.fibuMandantTextBox.DataBindings.Add(new System.Windows.Forms.Binding("Text", this.bindingSource, "FibuMandNrName", true, System.Windows.Forms.DataSourceUpdateMode.Never));
			this.errorProvider.SetIconAlignment(this.fibuMandantTextBox, System.Windows.Forms.ErrorIconAlignment.MiddleLeft);
			this.fibuMandantTextBox.Location = new System.Drawing.Point(104, 81);
			this.fibuMandantTextBox.MaxLength = 100;
			this.fibuMandantTextBox.Name = "fibuMandantTextBox";
			this.fibuMandantTextBox.Size = new System.Drawing.Size(214, 20);
			this.fibuMandantTextBox.TabIndex = 7;
			this.fibuMandantTextBox.TextChanged += new System.EventHandler(this.fibuMandantTextBox_TextChanged);
			this.fibuMandantTextBox.Validating += new System.ComponentModel.CancelEventHandler(this.fibuMandantTextBox_Validating);
			// 
			// bezeichnungTxt
			// 
			this.bezeichnungTxt.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
			this.bezeichnungTxt.DataBindings.Add(new System.Windows.Forms.Binding("Text", this.bindingSource, "Bezeichnung", true, System.Windows.Forms.DataSourceUpdateMode.OnPropertyChanged));
			this.errorProvider.SetIconAlignment(this.bezeichnungTxt, System.Windows.Forms.ErrorIconAlignment.MiddleLeft);
			this.bezeichnungTxt.Location = new System.Drawing.Point(104, 29);
			this.bezeichnungTxt.MaxLength = 100;
			this.bezeichnungTxt.Name = "bezeichnungTxt";
			this.bezeichnungTxt.Size = new System.Drawing.Size(243, 20);
			this.bezeichnungTxt.TabIndex = 3;
			// 
			// errorProvider
			// 
			this.errorProvider.ContainerControl = this;
			this.errorProvider.DataSource = this.bindingSource;
			// 
			// EditFirmaControl
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.AutoScroll = true;
			this.Controls.Add(this.allgPanel);
			this.MinimumSize = new System.Drawing.Size(350, 130);
			this.Name = "EditFirmaControl";
			this.Size = new System.Drawing.Size(350, 161);
			this.Text = "Firma";
			this.allgPanel.ResumeLayout(false);
			this.allgPanel.PerformLayout();
			((System.ComponentModel.ISupportInitialize)(this.bindingSource)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.errorProvider)).EndInit();
			this.ResumeLayout(false);
			this.PerformLayout();

		}
	}
}
