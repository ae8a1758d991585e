/*
 * A modal picker that loads one kind of accounting record into a grid and lets the user choose a
 * row, which callers read from SelectedSelectable once the dialog closes. When the form is first
 * shown, a background worker builds a list of Selectable items off the UI thread, and the
 * completion handler binds that list to the grid and moves to the preselected id. Only Sachkonten
 * and Steuerschluessel fill the list; the other selections yield an empty grid. OK, Return and
 * double-click close with OK only while a row is current, while "Keine" and cancel close with No
 * and Cancel.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Drawing;
using System.Windows.Forms;
using C1.Win.C1FlexGrid;
using Vallalia.Data;
using Vallalia.Data.Faktura.Repositories;
using Vallalia.Common.Controls;
using Vallalia.Rechnungswesen;

namespace Vallalia.FakturaLib.Dialogs
{
    using EventArgs = System.EventArgs;
	internal sealed class FibuSelectionDialog : Form
	{
		internal enum Selection
		{
			Sachkonten,
			Steuerschluessel,
			Kostenstellen,
			Kostentraeger,
		}

		/// <summary>
		/// Sort order: an empty Nummer comes first, then numeric Nummern by value, then non-numeric
		/// ones; ties fall back to ordinal text, so "9" sorts before "10" and "A1" comes after
		/// both.
		/// </summary>
		internal sealed class Selectable : IComparable<Selectable>, IComparable
		{
			/// <summary>
			/// Holds the decimal parse of Nummer, or null when Nummer is not numeric.
			/// </summary>
			private readonly decimal? _number;

			public Selectable(string nummer, string bezeichnung, long psqlId, object userData)
			{
				Nummer = nummer;
				Bezeichnung = bezeichnung;
				Id = psqlId;
				UserData = userData;

				decimal number;
				if (decimal.TryParse(nummer, out number))
					_number = number;
			}

			public string Nummer { get; }
			public string Bezeichnung { get; }
			public long Id { get; }
			public object UserData { get; }

			public int CompareTo(Selectable other)
			{
				bool ne = !string.IsNullOrEmpty(Nummer);
				bool oe = !string.IsNullOrEmpty(other.Nummer);

				if (ne && !oe)
					return 1;
				if (!ne && oe)
					return -1;

				// Equal values such as "010" and "10" fall through to the ordinal comparison, so
				// "010" sorts first and the order stays fixed.
				if (_number.HasValue && other._number.HasValue)
				{
					int c = _number.Value.CompareTo(other._number.Value);
					if (c != 0)
						return c;
				}
				else
				{
					if (_number.HasValue)
						return -1;
					if (other._number.HasValue)
						return 1;
				}

				return string.Compare(Nummer, other.Nummer, StringComparison.Ordinal);
			}

			public int CompareTo(object obj)
			{
				var other = obj as Selectable;
				if (other != null)
					return CompareTo(other);
				else
					return -1;
			}
		}

		private readonly RuntimeEnvironment _runtimeEnvironment;
		private readonly Selection _selection;
		/// <summary>
		/// A value of zero or less means no row is preselected.
		/// </summary>
		private readonly long _preSelId;

		private IContainer components;
		private ProfessionalFlexGrid grid;
		private Panel panel1;
		private Button noneButton;
		private Button okButton;
		private Button cancelButton;
		private BackgroundWorker backgroundWorker;

		public FibuSelectionDialog(RuntimeEnvironment runtimeEnvironment, Selection selection, long preSelId)
		{
			InitializeComponent();
			Font = SystemFonts.MessageBoxFont;

			_runtimeEnvironment = runtimeEnvironment;
			_selection = selection;
			_preSelId = preSelId;

			switch (selection)
			{
				case Selection.Sachkonten:
					Text = @"Sachkonten";
					break;

				case Selection.Steuerschluessel:
					Text = @"Steuerschlüssel";
					break;

				case Selection.Kostenstellen:
					Text = @"Kostenstellen";
					break;

				case Selection.Kostentraeger:
					Text = @"Kostenträger";
					break;
			}
		}

		public Selectable SelectedSelectable
		{
			get
			{
				// Returns null while no grid row is current; a row that is not bound to a
				// Selectable also gives null.
				if (grid.Row < 0)
					return null;
				return grid.Rows[grid.Row].DataSource as Selectable;
			}
		}

		protected override void OnShown(EventArgs e)
		{
			base.OnShown(e);

			// Loading starts only once the form is visible, so the grid stays empty until
			// RunWorkerCompleted runs.
			backgroundWorker.RunWorkerAsync(_selection);
		}

		private void CommitSelection()
		{
			// Does nothing without a current item, so the dialog stays open; setting DialogResult
			// closes the modal form.
			if (SelectedSelectable == null)
				return;

			DialogResult = DialogResult.OK;
		}

		private void backgroundWorker_DoWork(object sender, DoWorkEventArgs e)
		{
			Selection sel = (Selection)e.Argument;

			List<Selectable> items = new List<Selectable>();

			switch (sel)
			{
				case Selection.Sachkonten:
					using (var repo = DataFactoryRegistrar.ResolveRepository<IFibuRepository>())
					{
						DateTime now = DateTime.Now;
						long kontenplanNummer = _runtimeEnvironment.GetKontenplannummer(now);
						// Zero means no chart of accounts fits today's date; break leaves the
						// switch and returns an empty list.
						if (kontenplanNummer == 0)
						{
							Trace.TraceWarning("LoadSachkonten: Keine passende Kontenplannummer gefunden.");
							break;
						}

						var sachkontenSimple = repo.LoadArchivSachkontenSimple(kontenplanNummer, now, null, int.MaxValue, true);
						foreach (var sachkontoSimple in sachkontenSimple.Values)
						{
							items.Add(new Selectable(sachkontoSimple.DisplayNummer, sachkontoSimple.BezeichnungFibu, sachkontoSimple.Id, sachkontoSimple));
						}

						// Only Sachkonten are sorted; Steuerschluessel keep the order in which the
						// repository returns them.
						items.Sort((x, y) => x.CompareTo(y));
					}
					break;

				case Selection.Steuerschluessel:
					using (var repo = DataFactoryRegistrar.ResolveRepository<IFibuRepository>())
					{
						var steuerschluessel = repo.LoadSteuerschluessel(new long[0]);
						foreach (var schluessel in steuerschluessel.Values)
						{
							// Only entries with the Vallalia archive flag are listed; the name is
							// null when no data exists for today and the current plan id.
							if (schluessel.ArchivKz == ArchivKennzeichnen.Vallalia)
							{
								items.Add(new Selectable(schluessel.Nummer.ToString(),
									schluessel.FindDatenWithPlanId(DateTime.Now, _runtimeEnvironment.GetKontenplanId(DateTime.Now))?.Bezeichnung,
									schluessel.Id, schluessel));
							}
						}
					}
					break;
			}

			e.Result = items;
		}

		private void backgroundWorker_ProgressChanged(object sender, ProgressChangedEventArgs e)
		{
		}

		private void backgroundWorker_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
		{
			if (e.Error != null)
			{
				ExceptionHelper.ShowError(this, e.Error);
				return;
			}

			var items = e.Result as List<Selectable>;
			grid.DataSource = items;

			if (_preSelId > 0)
			{
				foreach (Row row in grid.Rows)
				{
					var sel = row.DataSource as Selectable;
					if (sel?.Id == _preSelId)
					{
						grid.Row = row.Index;
						break;
					}
				}
			}
		}

		private void grid_MouseDoubleClick(object sender, MouseEventArgs e)
		{
			CommitSelection();
		}

		private void okButton_Click(object sender, EventArgs e)
		{
			// Tells the user which kind of record is missing, picked by the dialog's selection,
			// instead of closing.
			if (SelectedSelectable == null)
			{
				string name = string.Empty;
				switch (_selection)
				{
					case Selection.Sachkonten:
						name = @"Sachkonto";
						break;
					case Selection.Steuerschluessel:
						name = @"Steuerschlüssel";
						break;
					case Selection.Kostenstellen:
						name = @"Kostenstelle";
						break;
					case Selection.Kostentraeger:
						name = @"Kostenträger";
						break;
				}
				MessageBox.Show(this, @"Sie müssen zuerst ein " + name + @" auswählen.", @"Fehlde Auswahl", MessageBoxButtons.OK, MessageBoxIcon.Information);
				return;
			}

			CommitSelection();
		}

		private void grid_KeyDown(object sender, KeyEventArgs e)
		{
			// Return goes through okButton_Click, so it shows the same missing-selection message
			// as the button.
			if (e.KeyCode == Keys.Return)
				okButton_Click(this, EventArgs.Empty);
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing && components != null)
				components.Dispose();
			base.Dispose(disposing);
		}

		/// <summary>
		/// Grid columns and styles come from the form's resources; with AutoGenerateColumns off,
		/// only those columns appear over the bound list.
		/// </summary>
		private void InitializeComponent()
		{
			var resources = new ComponentResourceManager(typeof(FibuSelectionDialog));
			grid = new ProfessionalFlexGrid();
			panel1 = new Panel();
			noneButton = new Button();
			okButton = new Button();
			cancelButton = new Button();
			backgroundWorker = new BackgroundWorker();
			((ISupportInitialize)grid).BeginInit();
			panel1.SuspendLayout();
			SuspendLayout();

			grid.AllowDragging = AllowDraggingEnum.None;
			grid.AllowEditing = false;
			grid.AllowSorting = AllowSortingEnum.None;
			grid.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
			grid.AutoGenerateColumns = false;
			grid.AutoResize = false;
			grid.AutoSearch = AutoSearchEnum.FromCursor;
			grid.ColumnInfo = resources.GetString("grid.ColumnInfo");
			grid.DrawMode = DrawModeEnum.OwnerDraw;
			grid.ExtendLastCol = true;
			grid.FocusRect = FocusRectEnum.None;
			grid.Location = new Point(12, 12);
			grid.Name = "grid";
			grid.Rows.Count = 1;
			grid.Rows.DefaultSize = 17;
			grid.SelectionMode = SelectionModeEnum.Row;
			grid.Size = new Size(390, 380);
			grid.StyleInfo = resources.GetString("grid.StyleInfo");
			grid.TabIndex = 1;
			grid.KeyDown += grid_KeyDown;
			grid.MouseDoubleClick += grid_MouseDoubleClick;

			panel1.Controls.Add(noneButton);
			panel1.Controls.Add(okButton);
			panel1.Controls.Add(cancelButton);
			panel1.Dock = DockStyle.Bottom;
			panel1.Location = new Point(0, 398);
			panel1.Name = "panel1";
			panel1.Size = new Size(414, 40);
			panel1.TabIndex = 2;

			noneButton.Anchor = AnchorStyles.Top | AnchorStyles.Right;
			noneButton.DialogResult = DialogResult.No;
			noneButton.Location = new Point(118, 6);
			noneButton.Name = "noneButton";
			noneButton.Size = new Size(75, 23);
			noneButton.TabIndex = 2;
			noneButton.Text = "Keine";
			noneButton.UseVisualStyleBackColor = true;

			okButton.Anchor = AnchorStyles.Top | AnchorStyles.Right;
			okButton.AutoSize = true;
			okButton.Location = new Point(237, 6);
			okButton.Name = "okButton";
			okButton.Size = new Size(84, 23);
			okButton.TabIndex = 1;
			okButton.Text = "Übernehmen";
			okButton.UseVisualStyleBackColor = true;
			okButton.Click += okButton_Click;

			cancelButton.Anchor = AnchorStyles.Top | AnchorStyles.Right;
			cancelButton.AutoSize = true;
			cancelButton.DialogResult = DialogResult.Cancel;
			cancelButton.Location = new Point(327, 6);
			cancelButton.Name = "cancelButton";
			cancelButton.Size = new Size(75, 23);
			cancelButton.TabIndex = 0;
			cancelButton.Text = "Abbrechen";
			cancelButton.UseVisualStyleBackColor = true;

			backgroundWorker.WorkerReportsProgress = true;
			backgroundWorker.DoWork += backgroundWorker_DoWork;
			backgroundWorker.ProgressChanged += backgroundWorker_ProgressChanged;
			backgroundWorker.RunWorkerCompleted += backgroundWorker_RunWorkerCompleted;

			AcceptButton = okButton;
			AutoScaleDimensions = new SizeF(6f, 13f);
			AutoScaleMode = AutoScaleMode.Font;
			CancelButton = cancelButton;
			ClientSize = new Size(414, 438);
			Controls.Add(panel1);
			Controls.Add(grid);
			MinimumSize = new Size(430, 300);
			Name = "FibuSelectionDialog";
			ShowIcon = false;
			ShowInTaskbar = false;
			StartPosition = FormStartPosition.CenterParent;
			Text = "SelectionSimpleDialog";
			((ISupportInitialize)grid).EndInit();
			panel1.ResumeLayout(false);
			panel1.PerformLayout();
			ResumeLayout(false);
		}
	}
}
