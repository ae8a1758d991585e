/*
 * Start dialog for the cash book. When first shown, it creates the accounting, open-items and
 * document clients, loads the user's licences, and fills a grid with the companies (Mandant) that
 * are both allowed and licensed, sorted by number. Choosing a row enables the start button only
 * when that company's privileges and licence permit the cash book. The button or a double-click
 * passes the selected company to the window manager. Closing the form closes the manager's
 * windows, and Dispose releases the manager and the three clients.
 */
#define KASSE

using Vallalia.ApplicationServices;
using Vallalia.Applications;
using Vallalia.BusinessObjects;
using Vallalia.Common;
using Vallalia.Common.OsTools;
using Vallalia.ComponentModel;
using Vallalia.Data;
using Vallalia.Data.Online;
using Vallalia.Data.Online.Licences;
using Vallalia.Data.Online.UserErrorHandling;
using Vallalia.Data.Online.UserRoles;
using Vallalia.Data.Online.WebAuswertungen;
using Vallalia.Data.Online.WebDocument;
using Vallalia.Data.Online.WebFibu;
using Vallalia.Data.Online.WebStamm;
using Vallalia.Data.OposOnline.OposWeb;
using Vallalia.Data.OposOnline.WebOpos;
using Vallalia.Data.Rechnungswesen;
using Vallalia.Fibu.Kassenbuch.UI;
using Vallalia.Kontoauszugmanager.Provider;
using Vallalia.Korrespondenz.BusinessObjects;
using Vallalia.Korrespondenz.Lib;
using Vallalia.Korrespondenz.Providers;
using Vallalia.Korrespondenz.WordBased.Controls;
using Vallalia.Korrespondenz.WordBased.Data;
using Vallalia.Kostenrechnung.BusinessObjects;
using Vallalia.Kostenrechnung.Data;
using Vallalia.Lib;
using Vallalia.Lizenzen;
using Vallalia.Reporting;
using Vallalia.Rechnungswesen.Diverses.Provider;
using Vallalia.Rechnungswesen.Diverses.Providers.AddIn.Diamant;
using Vallalia.Rechnungswesen.Kosten;
using Vallalia.Rechnungswesen.Kosten.Madas;
using Vallalia.Rechnungswesen.Kosten.Providers;
using Vallalia.Rechnungswesen.Kosten.TravelManager;
using Vallalia.Rechnungswesen.Kosten.Zap;
using Vallalia.Rechnungswesen.RKSV.ExportProvider;
using Vallalia.Rechnungswesen.RKSV.ExportUI;
using DrariRia;
using DrariRia.ProviderContracts;
using DrariRia.ProviderContracts.Abschluss;
using DrariRia.ProviderContracts.Buchungen;
using DrariRia.ProviderContracts.KontoFilter;
using DrariRia.ProviderContracts.Payment;
using DrariRia.ProviderContracts.Uebergabe;
using DrariRia.ProviderContracts.Zahlungsaus;
using Vallalia.Web;
using Vallalia.WebClientLib;
using System;
using System.Windows.Forms;

namespace Vallalia.Rechnungswesen
{
	#region KasseMainForm Declaration
	/// <summary>
	/// Zusammenfassung für KasseMainForm.
	/// </summary>

	internal sealed class KasseMainForm : PositionedForm, System.Windows.Interop.IWin32Window
	{
		#region Private Variables
		/// <summary>
		/// Created in OnShown. Null before that, if creation fails, and after Dispose.
		/// </summary>
		private FibuClientService _fibuService;
		private OposClientService _oposService;
		private DocumentClient _documentService;

		private readonly AspEnvironment _environment;

		/// <summary>
		/// Bound to the grid in the constructor and filled in OnShown. Grid rows map one-to-one to
		/// its items.
		/// </summary>
		private readonly Vallalia.Common.BindingListView<Mandant> _mandantenList;
		private FibuWindowManager _fibuWindowManager;

		// Prevent single row selected change events when a (un-) databinding occurs
		private bool _displayingList;

		/// <summary>
		/// Loaded once in OnShown. It is used both to filter the list and to decide whether the
		/// start button is enabled.
		/// </summary>
		private UserLizenzCollection _userLizenzCollection;
		#endregion

		#region Construction & Destruction
		public KasseMainForm(AspEnvironment environment)
			: base()
		{
			InitializeComponent();

			_environment = environment;

			// These run after InitializeComponent, so they override the designer's settings.
			Font = System.Drawing.SystemFonts.MessageBoxFont;

			Icon = Properties.Resources.vallalia_fibuclient;

			_mandantenList = new Vallalia.Common.BindingListView<Mandant>();
			this.mandantenGrid.DataSource = _mandantenList;

			// Replaces the designer title "vallalia.onlinefibu", because InitializeComponent has
			// already run.
			this.Text = "vallalia.onlinekasse";
		}

		#endregion

		#region Private Properties

		/// <summary>
		/// Null when the grid's Row is negative, for example -1 after loading or on an empty grid.
		/// Otherwise it is the current row's data object cast to Mandant.
		/// </summary>
		private Mandant SelectedMandant
		{
			get
			{
				if (this.mandantenGrid.Row < 0)
				{
					return null;
				}
				return mandantenGrid.Rows[mandantenGrid.Row].DataSource as Mandant;
			}
		}

		#endregion

		#region Form Operations

		protected override void OnShown(EventArgs e)
		{
			base.OnShown(e);

			// Paints the form before the blocking service calls that follow.
			this.Refresh();

			this.Cursor = Cursors.WaitCursor;
			try
			{
				_fibuService = FibuClientService.Create(_environment);
				_oposService = OposClientService.Create(_environment);
				_documentService = new DocumentClient(_environment);
				// The clients must exist before the manager, which is built from them.
				_fibuWindowManager = new FibuWindowManager(_fibuService, _documentService, _oposService);


				// The previous flag value is kept and restored in the finally block, even if
				// loading throws.
				bool displayingList = _displayingList;
				_displayingList = true;
				try
				{
					_mandantenList.Clear();

					statusTextBox.Text = "Lizenzen werden geladen...";
					// The data factory is disposed as soon as the licences are read.
					using (OnlineDataFactory dataFactory = new OnlineDataFactory(new DefaultApplicationModel(ApplicationScenario.Kassenbuch), _environment))
					{
						_userLizenzCollection = OnlineLicences.GetUserLicences(dataFactory.ResolveWebservice<StammdatenServiceClient>());
					}
					statusTextBox.Text = "Mandanten werden geladen...";

					// Companies whose cash-book licence check does not return AccessGranted are
					// dropped here and never reach the grid.
					foreach (var mandant in _fibuService.LoadAllowedMandanten().Values)
					{
						//ok: Lizenz ist für dieses Scenario frei
						if (_userLizenzCollection.CheckLizenz(WebFeatureId.Kassenbuch, mandant.Id, 0) == LicenseCheckResult.AccessGranted)
						{
							_mandantenList.Add(mandant);
						}
					}

					// Orders the list by ascending Nummer.
					_mandantenList.Sort((x, y) => x.Nummer.CompareTo(y.Nummer));
					// Clears the selection, so the user does not start with an arbitrary row.
					this.mandantenGrid.Row = -1;
				}
				finally
				{
					statusTextBox.Text = string.Empty;
					_displayingList = displayingList;
				}
				// The designer sets Rows.Fixed to 0, so this tests for exactly one row. With one
				// company, row 0 is preselected. With two or more, the user must choose.
				if (this.mandantenGrid.Rows.Count == this.mandantenGrid.Rows.Fixed + 1)
				{
					this.mandantenGrid.Row = this.mandantenGrid.Rows.Fixed; // select first one
				}

				// With an empty list there is nothing to start, so the user is told and the form
				// closes.
				if (_mandantenList.Count == 0)
				{
					MessageBox.Show(this, "Für Sie wurden keine Mandanten freigeschaltet.", "Keine Mandanten freigeschaltet", MessageBoxButtons.OK, MessageBoxIcon.Information);
					Close();
				}
			}
			catch (Exception ex)
			{
				// Any failure while creating the clients or loading the data is shown, and then
				// the form closes.
				ClientExceptionHelper.ShowError(this, ex);
				Close();
			}
			finally
			{
				Cursor = Cursors.Default;
			}
		}

		protected override void OnFormClosed(FormClosedEventArgs e)
		{
			// The manager is null when OnShown failed before creating it.
			if (_fibuWindowManager != null)
			{
				_fibuWindowManager.CloseAllForms();
			}
			base.OnFormClosed(e);
		}

		#endregion

		#region Control Event Handling

		private void mandantenGrid_AfterSelChange(object sender, C1.Win.C1FlexGrid.RangeEventArgs e)
		{
			if (SelectedMandant == null)
			{
				programmKasseBn.Enabled = false;
			}
			else
			{
				// Privileges are fetched from the service on every selection change. The licence
				// is checked again here as well.
				FibuPrivilege p = _fibuService.LoadMandantPrivileges(SelectedMandant.Id);
				programmKasseBn.Enabled = p.StartKassenbuch //Startberechtigung für diesen Mandanten
					&& _userLizenzCollection.CheckLizenz(WebFeatureId.Kassenbuch, SelectedMandant.Id, 0) == LicenseCheckResult.AccessGranted; //Lizenz ist für dieses Scenario frei
			}
		}

		/// <summary>
		/// A double-click starts the cash book by the same path as the button, including the check
		/// for a missing selection. A selected company is only started when the button is enabled.
		/// </summary>
		private void mandantenGrid_MouseDoubleClick(object sender, MouseEventArgs e)
		{
			if (SelectedMandant != null && !programmKasseBn.Enabled)
			{
				return;
			}
			programmKasseBn_Click(this, e);
		}

		private void programmKasseBn_Click(object sender, EventArgs e)
		{
			if (SelectedMandant == null)
			{
				MessageBox.Show(this, "Bitte wählen Sie einen Mandanten aus für den Sie das Kassenbuch aufrufen möchten.", "Mandanten auswählen", MessageBoxButtons.OK, MessageBoxIcon.Information);
				return;
			}
			// The environment's TorderelBerater and TorderelMandant values are passed along with
			// the company.
			_fibuWindowManager.ShowKassenbuch(SelectedMandant, _environment.TorderelBerater, _environment.TorderelMandant);
		}

		private void cancelButton_Click(object sender, EventArgs e)
		{
			Close();
		}

		#endregion

		#region Event Handling

		internal void OnApplicationMessageReceived(object sender, ApplicationMessageReceivedEventArgs e)
		{
			// Only activation messages restore the window. All other message types are ignored.
			ActivateApplicationMessage activationMessage = e.Message as ActivateApplicationMessage;
			if (activationMessage != null)
			{
				RestoreState(true, true, false, false);
			}
		}

		#endregion

		#region Destruction

		protected override void Dispose(bool disposing)
		{
			if (disposing)
			{
				// The manager is released before the clients it was built from. Each client field
				// is then nulled, so a repeated Dispose skips them.
				if (_fibuWindowManager != null)
				{
					_fibuWindowManager.Dispose();
				}

				if (_fibuService != null)
				{
					_fibuService.Dispose();
				}
				_fibuService = null;

				if (_oposService != null)
				{
					_oposService.Dispose();
				}
				_oposService = null;

				if (_documentService != null)
				{
					_documentService.Dispose();
				}
				_documentService = null;
			}

			// Releases the designer's component container when it exists.
			if (disposing && (components != null))
			{
				components.Dispose();
			}

			base.Dispose(disposing);
		}
		#endregion

		#region Component Designer Generated Code

		/// <summary>
		/// Erforderliche Methode für die Designerunterstützung. Der Inhalt der Methode darf
		/// nicht mit dem Code-Editor geändert werden.
		/// </summary>
		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(KasseMainForm));
			this.visualStylePanel1 = new Vallalia.Common.Controls.VisualStylePanel();
			this.mandantenGrid = new Vallalia.Common.Controls.ProfessionalFlexGrid();
			this.mandantenLb = new System.Windows.Forms.Label();
			this.programmKasseBn = new System.Windows.Forms.Button();
			this.divider1 = new Vallalia.Common.Controls.Divider();
			this.statusTextBox = new System.Windows.Forms.TextBox();
			this.cancelButton = new System.Windows.Forms.Button();
			((System.ComponentModel.ISupportInitialize)(this.mandantenGrid)).BeginInit();
			this.SuspendLayout();
			// 
			// visualStylePanel1
			// 
			this.visualStylePanel1.BackColor = System.Drawing.SystemColors.Window;
			this.visualStylePanel1.BackgroundImage = global::Vallalia.Rechnungswesen.Properties.Resources.LogoWebKasse;
			this.visualStylePanel1.BackgroundImageLayout = System.Windows.Forms.ImageLayout.None;
			this.visualStylePanel1.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.visualStylePanel1.Dock = System.Windows.Forms.DockStyle.Top;
			this.visualStylePanel1.Location = new System.Drawing.Point(0, 0);
			this.visualStylePanel1.Name = "visualStylePanel1";
			this.visualStylePanel1.Size = new System.Drawing.Size(484, 83);
			this.visualStylePanel1.TabIndex = 0;
			// 
			// mandantenGrid
			// 
			this.mandantenGrid.AllowDragging = C1.Win.C1FlexGrid.AllowDraggingEnum.None;
			this.mandantenGrid.AllowEditing = false;
			this.mandantenGrid.AutoGenerateColumns = false;
			this.mandantenGrid.AutoResize = false;
			this.mandantenGrid.AutoSearch = C1.Win.C1FlexGrid.AutoSearchEnum.FromTop;
			this.mandantenGrid.ColumnInfo = "2,0,0,0,0,85,Columns:0{Width:100;Name:\"Nummer\";}\t1{Width:100;Name:\"Bezeichnung\"" +
    ";}\t";
			this.mandantenGrid.DrawMode = C1.Win.C1FlexGrid.DrawModeEnum.OwnerDraw;
			this.mandantenGrid.ExtendLastCol = true;
			this.mandantenGrid.FocusRect = C1.Win.C1FlexGrid.FocusRectEnum.None;
			this.mandantenGrid.Location = new System.Drawing.Point(15, 102);
			this.mandantenGrid.Name = "mandantenGrid";
			this.mandantenGrid.Rows.Count = 0;
			this.mandantenGrid.Rows.DefaultSize = 17;
			this.mandantenGrid.Rows.Fixed = 0;
			this.mandantenGrid.SelectionMode = C1.Win.C1FlexGrid.SelectionModeEnum.Row;
			this.mandantenGrid.Size = new System.Drawing.Size(454, 149);
			this.mandantenGrid.StyleInfo = resources.GetString("mandantenGrid.StyleInfo");
			this.mandantenGrid.TabIndex = 2;
			this.mandantenGrid.AfterSelChange += new C1.Win.C1FlexGrid.RangeEventHandler(this.mandantenGrid_AfterSelChange);
			this.mandantenGrid.MouseDoubleClick += new System.Windows.Forms.MouseEventHandler(this.mandantenGrid_MouseDoubleClick);
			// 
			// mandantenLb
			// 
			this.mandantenLb.AutoSize = true;
			this.mandantenLb.Location = new System.Drawing.Point(12, 86);
			this.mandantenLb.Name = "mandantenLb";
			this.mandantenLb.Size = new System.Drawing.Size(52, 13);
			this.mandantenLb.TabIndex = 1;
			this.mandantenLb.Text = "Mandant:";
			// 
			// programmKasseBn
			// 
			this.programmKasseBn.Location = new System.Drawing.Point(257, 262);
			this.programmKasseBn.Name = "programmKasseBn";
			this.programmKasseBn.Size = new System.Drawing.Size(137, 23);
			this.programmKasseBn.TabIndex = 4;
			this.programmKasseBn.Text = "Start vallalia.onlinekasse";
			this.programmKasseBn.UseVisualStyleBackColor = true;
			this.programmKasseBn.Click += new System.EventHandler(this.programmKasseBn_Click);
			// 
			// divider1
			// 
			this.divider1.Location = new System.Drawing.Point(15, 257);
			this.divider1.Name = "divider1";
			this.divider1.Size = new System.Drawing.Size(454, 1);
			this.divider1.TabIndex = 0;
			// 
			// statusTextBox
			// 
			this.statusTextBox.Location = new System.Drawing.Point(15, 264);
			this.statusTextBox.Name = "statusTextBox";
			this.statusTextBox.ReadOnly = true;
			this.statusTextBox.Size = new System.Drawing.Size(236, 20);
			this.statusTextBox.TabIndex = 12;
			// 
			// cancelButton
			// 
			this.cancelButton.Location = new System.Drawing.Point(400, 262);
			this.cancelButton.Name = "cancelButton";
			this.cancelButton.Size = new System.Drawing.Size(69, 23);
			this.cancelButton.TabIndex = 11;
			this.cancelButton.Text = "Abbrechen";
			this.cancelButton.UseVisualStyleBackColor = true;
			this.cancelButton.Click += new System.EventHandler(this.cancelButton_Click);
			// 
			// KasseMainForm
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.ClientSize = new System.Drawing.Size(484, 297);
			this.Controls.Add(this.divider1);
			this.Controls.Add(this.statusTextBox);
			this.Controls.Add(this.cancelButton);
			this.Controls.Add(this.programmKasseBn);
			this.Controls.Add(this.mandantenLb);
			this.Controls.Add(this.mandantenGrid);
			this.Controls.Add(this.visualStylePanel1);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.Name = "KasseMainForm";
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
			this.Text = "vallalia.onlinefibu";
			((System.ComponentModel.ISupportInitialize)(this.mandantenGrid)).EndInit();
			this.ResumeLayout(false);
			this.PerformLayout();

		}
		#endregion

		#region Controls


		/// <summary>
		/// All controls are created and laid out in InitializeComponent.
		/// </summary>
		private Vallalia.Common.Controls.VisualStylePanel visualStylePanel1;
		private Vallalia.Common.Controls.ProfessionalFlexGrid mandantenGrid;
		private System.Windows.Forms.Label mandantenLb;
		private System.Windows.Forms.Button programmKasseBn;
		private Vallalia.Common.Controls.Divider divider1;
		private System.Windows.Forms.TextBox statusTextBox;
		private System.Windows.Forms.Button cancelButton;
		private System.ComponentModel.IContainer components;
		#endregion
	}

	#endregion
}
