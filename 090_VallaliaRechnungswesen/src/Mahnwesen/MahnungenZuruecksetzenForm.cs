/*
 * A modal dialog lists MahnungsdruckSimple records for a preselected account range, lets the user
 * tick some, and passes the ticked ones to the management object's ResetMahnungsdrucke. OnShown
 * loads the records once into druckList, wrapping each in SelectableMahnungsdruck. It then builds
 * the grid's account text map and attachment icon map, and groups the grid by whichever radio
 * button is checked. The grid reads druckList through the binding source, so Selected changes
 * raised by the wrappers reach the checkbox column. Clicking an attachment icon saves that
 * record's PDF, and the dialog returns DialogResult.OK only after a reset that threw no exception.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

using C1.Win.C1FlexGrid;

using Vallalia.Common;
using Vallalia.Common.Controls;
using Vallalia.ComponentModel;

namespace Vallalia.Rechnungswesen.Mahnwesen
{
	internal class MahnungenZuruecksetzenForm: Form
	{
		private MahnungBaseManagement management;
		/// <summary>
		/// These three values are only forwarded unchanged to LoadMahnungsdrucke as the
		/// preselection.
		/// </summary>
		private string vorauswahlKontoVon;
		private string vorauswahlKontoBis;
		private string vorauswahlKontoSelektion;
		/// <summary>
		/// This is the single list behind the binding source. It is filled once in OnShown, and all
		/// selection state lives in its wrappers.
		/// </summary>
		private readonly Vallalia.ComponentModel.BindingListView<SelectableMahnungsdruck> druckList;
		private System.ComponentModel.IContainer components;
		private Vallalia.Common.Controls.SelectionContextMenuStrip selectionContextMenuStrip;
		private System.Windows.Forms.BindingSource selectableMahnungsdruckBindingSource;
		private System.Windows.Forms.Button zurueckBn;
		private Vallalia.Common.Controls.ProfessionalFlexGrid belGrid;
		private System.Windows.Forms.Button abbrBn;
		private System.Windows.Forms.GroupBox gruppiertGroup;
		private System.Windows.Forms.RadioButton belegRadio;
		private System.Windows.Forms.RadioButton nrRadio;
		private System.Windows.Forms.RadioButton datumRadio;
		private System.Windows.Forms.Button allDeselBn;
		private System.Windows.Forms.Button allSelBn;

		public MahnungenZuruecksetzenForm(MahnungBaseManagement management, string vorauswahlKontoVon, string vorauswahlKontoBis, string vorauswahlKontoSelektion)
		{
			// Data is not loaded here but in OnShown, so the form can paint before the load
			// starts.
			this.InitializeComponent();
			this.Font = SystemFonts.MessageBoxFont;
			this.CancelButton = this.abbrBn;
			this.management = management;
			this.vorauswahlKontoVon = vorauswahlKontoVon;
			this.vorauswahlKontoBis = vorauswahlKontoBis;
			this.vorauswahlKontoSelektion = vorauswahlKontoSelektion;
			this.druckList = new Vallalia.ComponentModel.BindingListView<SelectableMahnungsdruck>();
			this.selectableMahnungsdruckBindingSource.DataSource = this.druckList;
		}

		protected override void OnShown(EventArgs e)
		{
			base.OnShown(e);
			// Refresh paints the form before the blocking load, so the user sees it while the wait
			// cursor is shown.
			this.Refresh();
			this.Cursor = Cursors.WaitCursor;
			try
			{
				// An empty id array is passed, and only the Values of the returned collection are
				// used.
				this.druckList.AddRange(this.management.LoadMahnungsdrucke(new long[0], this.vorauswahlKontoVon, this.vorauswahlKontoBis, this.vorauswahlKontoSelektion).Values.Select(v => new SelectableMahnungsdruck(v)));
				this.CreateDataAndImageMap();
				this.ShowMahnungsdrucke();
				// This check runs after loading, so the form closes even though the grid is
				// already filled.
				if (!this.management.IsFibuMaskeAktiv)
				{
					MessageBox.Show(this, "Die vallalia.fibu ist noch nicht freigeschaltet.\r\nMahnläufe zurücksetzen für diesen Mandanten ist noch nicht möglich.", "Mahnläufe zurücksetzen nicht möglich", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
					this.Close();
				}
			}
			catch (Exception ex)
			{
				// A failure in loading or grid setup shows the error and closes the form, and
				// finally restores the cursor on every path.
				ExceptionHandler.Show(this, ex);
				this.Close();
			}
			finally
			{
				this.Cursor = Cursors.Default;
			}
		}

		private void CreateDataAndImageMap()
		{
			// The keys ignore case, so "d100" and "D100" share one entry whose label comes from
			// the first row seen, for example "D100 - " plus its Kontobezeichnung.
			Dictionary<string, string> dataMap = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
			foreach (SelectableMahnungsdruck v in this.druckList)
			{
				if (!dataMap.ContainsKey(v.Kontonummer))
				{
					dataMap.Add(v.Kontonummer, v.Kontonummer + " - " + v.Kontobezeichnung);
				}
			}
			this.belGrid.Cols["Kontonummer"].DataMap = dataMap;
			// True maps to the attachment icon and false to no image. With ImageAndText off, the
			// cell shows no true/false text.
			this.belGrid.Cols["HasDok"].ImageMap = new Dictionary<bool, Image> {
				{ true, Images.AttachmentHS },
				{ false, null }
			};
			this.belGrid.Cols["HasDok"].ImageAndText = false;
		}

		private void ShowMahnungsdrucke()
		{
			// nodeCol stays -1 only if no radio button is checked.
			int nodeCol = -1;
			if (this.datumRadio.Checked)
			{
				// Each branch sorts by the grouping column first, then moves the four columns into
				// positions 2 to 5 in the same order. nodeCol is read after the move, so it is the
				// grouping column's new index.
				this.selectableMahnungsdruckBindingSource.Sort = "Datum DESC, Kontonummer ASC, OposBelegNr ASC, Mahnzaehler DESC";
				this.belGrid.Cols.Move(this.belGrid.Cols["Datum"].Index, 2);
				this.belGrid.Cols.Move(this.belGrid.Cols["Kontonummer"].Index, 3);
				this.belGrid.Cols.Move(this.belGrid.Cols["OposBelegNr"].Index, 4);
				this.belGrid.Cols.Move(this.belGrid.Cols["Mahnzaehler"].Index, 5);
				nodeCol = this.belGrid.Cols["Datum"].Index;
			}
			else if (this.nrRadio.Checked)
			{
				this.selectableMahnungsdruckBindingSource.Sort = "Kontonummer ASC, OposBelegNr ASC, Datum DESC, Mahnzaehler DESC";
				this.belGrid.Cols.Move(this.belGrid.Cols["Kontonummer"].Index, 2);
				this.belGrid.Cols.Move(this.belGrid.Cols["OposBelegNr"].Index, 3);
				this.belGrid.Cols.Move(this.belGrid.Cols["Datum"].Index, 4);
				this.belGrid.Cols.Move(this.belGrid.Cols["Mahnzaehler"].Index, 5);
				nodeCol = this.belGrid.Cols["Kontonummer"].Index;
			}
			else if (this.belegRadio.Checked)
			{
				this.selectableMahnungsdruckBindingSource.Sort = "OposBelegNr ASC, Datum DESC, Mahnzaehler DESC";
				this.belGrid.Cols.Move(this.belGrid.Cols["OposBelegNr"].Index, 2);
				this.belGrid.Cols.Move(this.belGrid.Cols["Kontonummer"].Index, 3);
				this.belGrid.Cols.Move(this.belGrid.Cols["Datum"].Index, 4);
				this.belGrid.Cols.Move(this.belGrid.Cols["Mahnzaehler"].Index, 5);
				nodeCol = this.belGrid.Cols["OposBelegNr"].Index;
			}
			this.selectableMahnungsdruckBindingSource.ResumeBinding();
			// Clearing removes the previous node rows first, otherwise each regrouping would stack
			// new group rows on old ones. The Subtotal call inserts a level-0 node at every change
			// of value in nodeCol, with no aggregate.
			this.belGrid.Subtotal(AggregateEnum.Clear);
			this.belGrid.Subtotal(AggregateEnum.None, 0, nodeCol, nodeCol);
			foreach (Row row in this.belGrid.Rows)
			{
				// Node rows carry no wrapper. Their Selected cell is turned into an empty,
				// read-only string so group headers show no checkbox.
				if (row.IsNode)
				{
					row.AllowEditing = false;
					this.belGrid.GetCellRange(row.Index, this.belGrid.Cols["Selected"].Index).StyleNew.DataType = typeof(string);
					row["Selected"] = string.Empty;
				}
			}
			// This collapses the outline to its level-0 group rows.
			this.belGrid.Tree.Show(0);
		}

		private bool Zuruecksetzen()
		{
			// When nothing is ticked there is no prompt, and the method returns false.
			List<MahnungsdruckSimple> toReset = this.druckList.Where(s => s.Selected).Select(s2 => s2.Druck).ToList();
			if (toReset.Count > 0 && MessageBox.Show(this, "Sollen die markierten Mahnungen zurückgesetzt werden?", "Zurücksetzen Mahnzähler", MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes)
			{
				try
				{
					this.management.ResetMahnungsdrucke(toReset);
					// true is returned only when the reset completed. An exception is shown and
					// leads to false.
					return true;
				}
				catch (Exception ex)
				{
					ExceptionHandler.Show(this, ex);
				}
			}
			return false;
		}

		private void radios_CheckedChanged(object sender, EventArgs e)
		{
			// CheckedChanged also fires on the radio button losing its check, so one switch can
			// rebuild the grid twice. Each rebuild starts by clearing, so the last one decides the
			// layout.
			this.ShowMahnungsdrucke();
		}

		private void abbrBn_Click(object sender, EventArgs e)
		{
			this.Close();
		}

		private void zurueckBn_Click(object sender, EventArgs e)
		{
			if (this.Zuruecksetzen())
			{
				this.DialogResult = DialogResult.OK;
			}
			// Close runs either way, and only a successful reset sets OK beforehand.
			this.Close();
		}

		/// <summary>
		/// This wraps one record with a checkbox state and exposes read-only columns for the grid.
		/// </summary>
		private sealed class SelectableMahnungsdruck: INotifyPropertyChanged
		{
			private bool selected;
			private readonly MahnungsdruckSimple druck;
			internal SelectableMahnungsdruck(MahnungsdruckSimple druck)
			{
				if (druck == null)
				{
					throw new ArgumentNullException("druck");
				}
				this.druck = druck;
			}

			public bool Selected
			{
				get { return this.selected; }
				set
				{
					if (this.selected != value)
					{
						this.selected = value;
						// The event is raised only on a real change, which lets the bound grid
						// repaint the checkbox.
						this.OnPropertyChanged(new PropertyChangedEventArgs("Selected"));
					}
				}
			}

			public DateTime Datum
			{
				// .Date drops the time, so all records of one day fall into one Datum group.
				get { return this.druck.Mahndatum.Date; }
			}

			public string Kontonummer
			{
				get { return this.druck.Kontonummer; }
			}

			public string Kontobezeichnung
			{
				get { return this.druck.Kontobezeichnung; }
			}

			public string OposBelegNr
			{
				get { return this.druck.OposBelegNr; }
			}

			public int Mahnzaehler
			{
				get { return this.druck.Mahnzaehler; }
			}

			public bool HasDok
			{
				// An id of 0 means no stored PDF. This value drives both the icon and the click
				// handler.
				get { return this.druck.PdfAusdruckId != 0; }
			}

			internal MahnungsdruckSimple Druck
			{
				get { return druck; }
			}

			public event PropertyChangedEventHandler PropertyChanged;
			private void OnPropertyChanged(PropertyChangedEventArgs e)
			{
				if (this.PropertyChanged != null)
				{
					this.PropertyChanged(this, e);
				}
			}
		}

		private void allSelBn_Click(object sender, EventArgs e)
		{
			// Redraw is off while every wrapper raises PropertyChanged, then one Refresh repaints
			// the grid.
			this.belGrid.Redraw = false;
			this.druckList.ForEach(x => x.Selected = true);
			this.belGrid.Redraw = true;
			this.belGrid.Refresh();
		}

		private void allDeselBn_Click(object sender, EventArgs e)
		{
			this.belGrid.Redraw = false;
			this.druckList.ForEach(x => x.Selected = false);
			this.belGrid.Redraw = true;
			this.belGrid.Refresh();
		}

		private void belGrid_MouseHoverCell(object sender, EventArgs e)
		{
			// The cursor defaults to Default. finally applies it after every early return, so
			// leaving an icon cell resets the hand cursor.
			Cursor cursor = Cursors.Default;
			try
			{
				if (!this.belGrid.Cols.Contains("HasDok")) return;
				int row = this.belGrid.MouseRow;
				int col = this.belGrid.MouseCol;
				if (row < 0 || col != this.belGrid.Cols["HasDok"].Index) return;
				// Group rows have no SelectableMahnungsdruck as DataSource, so the cast yields
				// null and the method returns.
				SelectableMahnungsdruck druckItem = this.belGrid.Rows[row].DataSource as SelectableMahnungsdruck;
				if (druckItem == null) return;
				if (druckItem.HasDok)
				{
					cursor = Cursors.Hand;
				}
			}
			finally
			{
				if (this.Cursor != cursor)
				{
					this.Cursor = cursor;
				}
			}
		}

		private void belGrid_Click(object sender, EventArgs e)
		{
			if (!this.belGrid.Cols.Contains("HasDok")) return;
			int row = this.belGrid.MouseRow;
			int col = this.belGrid.MouseCol;
			if (row < 0 || col != this.belGrid.Cols["HasDok"].Index) return;
			SelectableMahnungsdruck druckItem = this.belGrid.Rows[row].DataSource as SelectableMahnungsdruck;
			if (druckItem == null) return;
			if (druckItem.HasDok)
			{
				if (this.management.IsAspMode)
				{
					MessageBox.Show(this, "Im ASP-Modus ist der Aufruf nicht möglich.", "Aufruf nicht möglich", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
					return;
				}
				using (SaveFileDialog sfd = new SaveFileDialog())
				{
					sfd.Filter = "PDF Datei (*.pdf)|*.pdf";
					sfd.OverwritePrompt = true;
					// With Mandant 3 and account 10001, the name is mahnung_m3_kto10001_ followed
					// by Datum as eight digits and ".pdf".
					sfd.FileName = string.Format("mahnung_m{0}_kto{1}_{2:yyyyMMdd}.pdf", this.management.Mandant.Nummer, druckItem.Kontonummer, druckItem.Datum);
					if (sfd.ShowDialog(this) == DialogResult.OK)
					{
						try
						{
							// The confirmation appears only if LoadDokument with the stored id and
							// chosen path threw nothing.
							this.management.LoadDokument(druckItem.Druck.PdfAusdruckId, sfd.FileName);
							MessageBox.Show(this, "Dokument wurde gespeichert.", "Dokument wurde gespeichert", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
						}
						catch (Exception ex)
						{
							ClientExceptionHelper.ShowError(this, ex);
						}
					}
				}
			}
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing)
			{
				// management is dropped here so the form no longer references it after disposal.
				this.management = null;
			}
			if (disposing && (components != null))
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		/// <summary>
		/// Grid columns come from the ColumnInfo resource because AutoGenerateColumns is off. The
		/// typeof DataSource set here is replaced by druckList in the constructor.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(MahnungenZuruecksetzenForm));
			this.selectionContextMenuStrip = new Vallalia.Common.Controls.SelectionContextMenuStrip(this.components);
			this.selectableMahnungsdruckBindingSource = new System.Windows.Forms.BindingSource(this.components);
			this.zurueckBn = new System.Windows.Forms.Button();
			this.belGrid = new ProfessionalFlexGrid();
			this.abbrBn = new System.Windows.Forms.Button();
			this.gruppiertGroup = new System.Windows.Forms.GroupBox();
			this.belegRadio = new System.Windows.Forms.RadioButton();
			this.nrRadio = new System.Windows.Forms.RadioButton();
			this.datumRadio = new System.Windows.Forms.RadioButton();
			this.allDeselBn = new System.Windows.Forms.Button();
			this.allSelBn = new System.Windows.Forms.Button();
			((System.ComponentModel.ISupportInitialize)(this.selectableMahnungsdruckBindingSource)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.belGrid)).BeginInit();
			this.gruppiertGroup.SuspendLayout();
			this.SuspendLayout();
			// 
			// selectionContextMenuStrip
			// 
			this.selectionContextMenuStrip.Name = "selectionContextMenuStrip";
			this.selectionContextMenuStrip.Size = new System.Drawing.Size(258, 98);
			// 
			// selectableMahnungsdruckBindingSource
			// 
			this.selectableMahnungsdruckBindingSource.DataSource = typeof(Vallalia.Rechnungswesen.Mahnwesen.MahnungenZuruecksetzenForm.SelectableMahnungsdruck);
			// 
			// zurueckBn
			// 
			this.zurueckBn.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
			this.zurueckBn.Location = new System.Drawing.Point(421, 277);
			this.zurueckBn.Name = "zurueckBn";
			this.zurueckBn.Size = new System.Drawing.Size(90, 23);
			this.zurueckBn.TabIndex = 7;
			this.zurueckBn.Text = "Zurücksetzen";
			this.zurueckBn.UseVisualStyleBackColor = true;
			this.zurueckBn.Click += new System.EventHandler(this.zurueckBn_Click);
			// 
			// belGrid
			// 
			this.belGrid.AllowMerging = C1.Win.C1FlexGrid.AllowMergingEnum.Nodes;
			this.belGrid.AllowSorting = C1.Win.C1FlexGrid.AllowSortingEnum.None;
			this.belGrid.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
						| System.Windows.Forms.AnchorStyles.Left)
						| System.Windows.Forms.AnchorStyles.Right)));
			this.belGrid.AutoGenerateColumns = false;
			this.belGrid.AutoResize = false;
			this.belGrid.AutoSearch = C1.Win.C1FlexGrid.AutoSearchEnum.FromTop;
			this.belGrid.ColumnInfo = resources.GetString("belGrid.ColumnInfo");
			this.belGrid.ContextMenuStrip = this.selectionContextMenuStrip;
			this.belGrid.DataSource = this.selectableMahnungsdruckBindingSource;
			this.belGrid.DrawMode = C1.Win.C1FlexGrid.DrawModeEnum.OwnerDraw;
			this.belGrid.Location = new System.Drawing.Point(12, 64);
			this.belGrid.Name = "belGrid";
			this.belGrid.Rows.Count = 1;
			this.belGrid.Rows.DefaultSize = 18;
			this.belGrid.SelectionMode = C1.Win.C1FlexGrid.SelectionModeEnum.ListBox;
			this.belGrid.Size = new System.Drawing.Size(580, 207);
			this.belGrid.StyleInfo = resources.GetString("belGrid.StyleInfo");
			this.belGrid.TabIndex = 5;
			this.belGrid.Tree.Column = 0;
			this.belGrid.Tree.Style = C1.Win.C1FlexGrid.TreeStyleFlags.CompleteLeaf;
			this.belGrid.MouseHoverCell += new System.EventHandler(this.belGrid_MouseHoverCell);
			this.belGrid.Click += new System.EventHandler(this.belGrid_Click);
			// 
			// abbrBn
			// 
			this.abbrBn.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
			this.abbrBn.Location = new System.Drawing.Point(517, 277);
			this.abbrBn.Name = "abbrBn";
			this.abbrBn.Size = new System.Drawing.Size(75, 23);
			this.abbrBn.TabIndex = 6;
			this.abbrBn.Text = "Abbrechen";
			this.abbrBn.UseVisualStyleBackColor = true;
			this.abbrBn.Click += new System.EventHandler(this.abbrBn_Click);
			// 
			// gruppiertGroup
			// 
			this.gruppiertGroup.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
						| System.Windows.Forms.AnchorStyles.Right)));
			this.gruppiertGroup.Controls.Add(this.belegRadio);
			this.gruppiertGroup.Controls.Add(this.nrRadio);
			this.gruppiertGroup.Controls.Add(this.datumRadio);
			this.gruppiertGroup.Location = new System.Drawing.Point(12, 12);
			this.gruppiertGroup.Name = "gruppiertGroup";
			this.gruppiertGroup.Size = new System.Drawing.Size(580, 46);
			this.gruppiertGroup.TabIndex = 8;
			this.gruppiertGroup.TabStop = false;
			this.gruppiertGroup.Text = "Gruppiert nach";
			// 
			// belegRadio
			// 
			this.belegRadio.AutoSize = true;
			this.belegRadio.Location = new System.Drawing.Point(239, 20);
			this.belegRadio.Name = "belegRadio";
			this.belegRadio.Size = new System.Drawing.Size(116, 17);
			this.belegRadio.TabIndex = 2;
			this.belegRadio.TabStop = true;
			this.belegRadio.Text = "nach Belegnummer";
			this.belegRadio.UseVisualStyleBackColor = true;
			this.belegRadio.CheckedChanged += new System.EventHandler(this.radios_CheckedChanged);
			// 
			// nrRadio
			// 
			this.nrRadio.AutoSize = true;
			this.nrRadio.Location = new System.Drawing.Point(136, 20);
			this.nrRadio.Name = "nrRadio";
			this.nrRadio.Size = new System.Drawing.Size(86, 17);
			this.nrRadio.TabIndex = 1;
			this.nrRadio.TabStop = true;
			this.nrRadio.Text = "nach Debitor";
			this.nrRadio.UseVisualStyleBackColor = true;
			this.nrRadio.CheckedChanged += new System.EventHandler(this.radios_CheckedChanged);
			// 
			// datumRadio
			// 
			this.datumRadio.AutoSize = true;
			this.datumRadio.Checked = true;
			this.datumRadio.Location = new System.Drawing.Point(12, 20);
			this.datumRadio.Name = "datumRadio";
			this.datumRadio.Size = new System.Drawing.Size(108, 17);
			this.datumRadio.TabIndex = 0;
			this.datumRadio.TabStop = true;
			this.datumRadio.Text = "nach Mahndatum";
			this.datumRadio.UseVisualStyleBackColor = true;
			this.datumRadio.CheckedChanged += new System.EventHandler(this.radios_CheckedChanged);
			// 
			// allDeselBn
			// 
			this.allDeselBn.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
			this.allDeselBn.Location = new System.Drawing.Point(132, 277);
			this.allDeselBn.Name = "allDeselBn";
			this.allDeselBn.Size = new System.Drawing.Size(120, 23);
			this.allDeselBn.TabIndex = 10;
			this.allDeselBn.Text = "alle demarkieren";
			this.allDeselBn.UseVisualStyleBackColor = true;
			this.allDeselBn.Click += new System.EventHandler(this.allDeselBn_Click);
			// 
			// allSelBn
			// 
			this.allSelBn.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
			this.allSelBn.Location = new System.Drawing.Point(12, 277);
			this.allSelBn.Name = "allSelBn";
			this.allSelBn.Size = new System.Drawing.Size(114, 23);
			this.allSelBn.TabIndex = 9;
			this.allSelBn.Text = "alle markieren";
			this.allSelBn.UseVisualStyleBackColor = true;
			this.allSelBn.Click += new System.EventHandler(this.allSelBn_Click);
			// 
			// MahnungenZuruecksetzenForm
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.ClientSize = new System.Drawing.Size(604, 312);
			this.Controls.Add(this.allDeselBn);
			this.Controls.Add(this.allSelBn);
			this.Controls.Add(this.zurueckBn);
			this.Controls.Add(this.belGrid);
			this.Controls.Add(this.abbrBn);
			this.Controls.Add(this.gruppiertGroup);
			this.MinimumSize = new System.Drawing.Size(620, 350);
			this.Name = "MahnungenZuruecksetzenForm";
			this.ShowIcon = false;
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = "Mahnungen zurücksetzen";
			((System.ComponentModel.ISupportInitialize)(this.selectableMahnungsdruckBindingSource)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.belGrid)).EndInit();
			this.gruppiertGroup.ResumeLayout(false);
			this.gruppiertGroup.PerformLayout();
			this.ResumeLayout(false);
		}
	}
}
