/*
 * A dialog that lets a clerk link each Gliederung of one client, or of the firm archive, to a
 * Gliederung of the next higher archive. The constructor checks that exactly one source is given.
 * OnShown checks the login and the permission, then loads the source entries and the candidate
 * archive entries. It wraps each entry that can be managed in a ChangeableGliederung row with its
 * own list of choices, and binds those rows to the grid. ueberBn_Click writes back only the rows
 * whose choice differs from the loaded link. JumpToPositionEventArgs only carries a non-null
 * position for event handlers.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using Vallalia;
using Vallalia.BusinessObjects.Validation;
using Vallalia.Common;
using Vallalia.Rechnungswesen;
using Vallalia.Security;

namespace DrariRia.Update.Abgleich
{
	#region JumpToPositionEventArgs

	/// <summary>
	/// Arguments in the <see cref="Vallalia.Rechnungswesen.GeschaeftsfallDetailForm.JumpToPosition "></see> event.
	/// </summary>
	internal class JumpToPositionEventArgs : EventArgs
	{
		private readonly GliederungPosition position;

		/// <summary>
		/// Initializes an instance of the JumpToPositionEventArgs class.
		/// </summary>
		/// <param name="position"></param>
		internal JumpToPositionEventArgs(GliederungPosition position)
		{
			// Rejecting null here means handlers can read Position without checking it.
			if (position == null)
			{
				throw new ArgumentNullException("position");
			}

			this.position = position;
		}

		/// <summary>
		/// Gets the position.
		/// </summary>
		/// <value>The position.</value>
		public GliederungPosition Position
		{
			get { return this.position; }
		}
	}
	#endregion

	/// <summary>
	/// Verwaltung der Abgleichs zum Hauptverzeichnis.
	/// </summary>
	internal class AbgleichGliederungVerwaltungForm : Form
	{
		private readonly string laufwerk;
		private readonly ArchivKennzeichnen archivKennzeichen; // == NONE wenn MandantId gesetzt ist
		private readonly long mandantId;

		// Liste der Gliederungen der aktuellen Ansicht
		private readonly Vallalia.ComponentModel.BindingListView<ChangeableGliederung> bindList;

		// Image für das ImageMap
		private Image imageStift;

		// Dummy-Objekt, um einen Leereintrag in Listen zu erzeugen
		private readonly GliederungBase emptyGliederung;

		/// <summary>
		/// Initializes an instance of the AbgleichGliederungVerwaltungForm class.
		/// </summary>
		public AbgleichGliederungVerwaltungForm(string laufwerk, ArchivKennzeichnen archivKennzeichen, long mandantId)
		{
			// Id 0 is the value OnShown reads as "not linked", so choosing this entry in a row
			// sets ArchivId to 0 and removes the link. Its Nummer is left at its default.
			emptyGliederung = new GliederungBase { Id = 0, Bezeichnung = "- Keine Archivzuordnung -" };

			InitializeComponent();

			// Every manager this form opens works on this drive, so the form cannot run without
			// it.
			if (String.IsNullOrEmpty(laufwerk))
			{
				throw new ArgumentException("Kein Zentrallaufwerk angegeben.", "laufwerk");
			}

			// Exactly one source is allowed: a client (mandantId != 0) or the firm archive. The
			// vallalia archive is refused because it has no higher archive to link to.
			if (mandantId == 0 && archivKennzeichen == ArchivKennzeichnen.NONE)
			{
				throw new ArgumentException("Weder Mandant noch Archiv angegeben.");
			}

			if (mandantId != 0 && archivKennzeichen != ArchivKennzeichnen.NONE)
			{
				throw new ArgumentException("Mandant und Archiv angegeben, es geht nur eines von beidem.");
			}

			if (archivKennzeichen == ArchivKennzeichnen.VALLALIA)
			{
				throw new ArgumentException("Aufruf mit vallalia Archiv nicht möglich.");
			}

			Font = System.Drawing.SystemFonts.MessageBoxFont;
			Icon = Properties.Resources.abgleich1;
			this.laufwerk = laufwerk;
			this.archivKennzeichen = archivKennzeichen;
			this.mandantId = mandantId;

			// Shown as the marker for changed rows and released in Dispose.
			this.imageStift = Properties.Resources.stift;

			this.bindList = new Vallalia.ComponentModel.BindingListView<ChangeableGliederung>();
			// The grid's rows come only from bindList; OnShown fills it before the user sees any
			// data.
			this.grid.DataSource = this.bindList;
		}

		#region Overrides
		protected override void OnShown(EventArgs e)
		{
			base.OnShown(e);
			Refresh();

			try
			{
				// Only Auto mode gets through. The next check then needs an authenticated user for
				// the drive, or the form closes without a message.
				if (AuthContext.Mode != AuthenticationMode.Auto)
				{
					MessageBox.Show(this, "Aufruf nur als Sachbearbeiter möglich.", "Kein Sachbearbeiter angemeldet",
						MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
					Close();
					return;
				}

				if (AuthContext.Mode == AuthenticationMode.Auto && AuthContext.GetAuthenticatedUser(laufwerk, true) == null)
				{
					Close();
					return;
				}

				// Change events stay off while rows are added so the grid does not redraw once per
				// Add; they are turned back on and reset after sorting.
				this.bindList.RaiseListChangedEvents = false;

				Dictionary<long, GliederungBase> gliederungList = null;
				Dictionary<long, GliederungBase> archivList = null;
				Dictionary<long, List<long>> info;
				using (ManagerPool mp = new ManagerPool(this.laufwerk))
				{
					GliederungManager gliederungMgr = mp.GetManager<GliederungManager>();
					switch(archivKennzeichen)
					{
						case ArchivKennzeichnen.VALLALIA:
							this.Text += " (vallalia-Archiv)";
							MessageBox.Show(this, "Aufruf für das vallalia Archiv nicht möglich.", "Aufruf nicht möglich",
								MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
							Close();
							return;
						case ArchivKennzeichnen.KANZLEI:
							this.Text += " (Kanzleiarchiv)";
							if (!AbgleichGliederungManagement.HasAssignGliederungPermissionKanzlei(laufwerk, true))
							{
								Close();
								return;
							}
							// Firm archive outlines are linked to the vallalia archive. Client
							// outlines are linked to the firm archive below.
							gliederungList = gliederungMgr.LoadListArchiv(archivKennzeichen);
							archivList = gliederungMgr.LoadListArchiv(ArchivKennzeichnen.VALLALIA);
							break;
						case ArchivKennzeichnen.NONE:
							Mandant mandant;
							// The client is loaded as a one-key dictionary; a missing key means it
							// could not be loaded, and the form closes.
							if (!mp.GetManager<Stammdaten.MandantManager>().LoadMandantDict<Mandant>(new[] { mandantId }).TryGetValue(mandantId, out mandant))
							{
								MessageBox.Show(this, "Mandant konnte nicht geladen werden.", "Aufruf nicht möglich",
								MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
								Close();
								return;
							}
						this.Text += string.Format(" ({0} - {1})", mandant.Nummer, mandant.Bezeichnung);
							if (!AbgleichGliederungManagement.HasAssignGliederungPermissionMandant(this.laufwerk, mandantId, true))
							{
								Close();
								return;
							}
							gliederungList = gliederungMgr.LoadListMandant(mandantId);
							archivList = gliederungMgr.LoadListArchiv(ArchivKennzeichnen.KANZLEI);
							break;
					}

					// Without any source entries there is nothing to link, so the form closes
					// before the history lookup.
					if (gliederungList == null || gliederungList.Count == 0)
					{
						MessageBox.Show(this, "Es existieren keine verwaltbaren Gliederungen.", "Keine verwaltbaren Gliederungen",
							MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
						Close();
						return;
					}

					// Maps each source Id to the archive Ids it was linked to before; candidates
					// for unlinked entries are proposed from this.
					info = gliederungMgr.LoadListHistoricalArchivIds(gliederungList.Keys);
				}

				// check if the gliederungList[x].ArchivGliederungId still exist
				foreach (GliederungBase gliederung in gliederungList.Values)
				{
					List<long> historicalArchivIds;
					// An entry with no history gets an empty list, so the later checks need no
					// null test.
					if (!info.TryGetValue(gliederung.Id, out historicalArchivIds))
						historicalArchivIds = new List<long>();

					// Unlinked entries are offered a choice only when a candidate can be found.
					// Linked entries are offered their current link and the empty entry.
					if (gliederung.ArchivGliederungId == 0)
					{
						GliederungBase searchGliederung;
						// A V2 entry is offered only when its history holds exactly one Id that is
						// in archivList with the same Typ. With zero or several history Ids, or a
						// different Typ, the entry gets no row.
						if (gliederung.ArchivabgleichV2 && historicalArchivIds.Count == 1 && archivList.TryGetValue(historicalArchivIds[0], out searchGliederung) && searchGliederung.Typ == gliederung.Typ)
						{
							bindList.Add(new ChangeableGliederung(gliederung, new GliederungBase[] { emptyGliederung, searchGliederung }));
						}
						else if(!gliederung.ArchivabgleichV2)
						{
							// über die History suchen
							List<GliederungBase> selectableArchive = new List<GliederungBase>();
							foreach (long archivId in historicalArchivIds)
							{
								GliederungBase test;
								if (archivList.TryGetValue(archivId, out test) && test.Typ == gliederung.Typ)
								{
									selectableArchive.Add(test);
								}
							}
							// über die Archivliste suchen
							foreach (GliederungBase test in archivList.Values)
							{
								if (test.Nummer == gliederung.Nummer && test.Typ == gliederung.Typ)
								{
									// Skips a Nummer match when a history candidate with that
									// Nummer is already listed. For example, if history yields
									// archive Id 17 with Nummer 4200, a second 4200 of the same
									// Typ is not added.
									if (!selectableArchive.Exists(x => x.Nummer == gliederung.Nummer))
										selectableArchive.Add(test);
								}
							}

							// With no candidates the entry gets no row. Otherwise the empty entry
							// is added and the list is sorted by Nummer, so with Nummer 0 it comes
							// before the positive numbers.
							if (selectableArchive.Count > 0)
							{
								selectableArchive.Add(emptyGliederung);
								selectableArchive.Sort((x, y) => x.Nummer.CompareTo(y.Nummer));
								bindList.Add(new ChangeableGliederung(gliederung, selectableArchive));
							}
						}
					}
					else
					{
						GliederungBase searchGliederung;
						// A linked entry gets a row only if its linked archive entry is in the
						// loaded list; otherwise it is left out.
						if (archivList.TryGetValue(gliederung.ArchivGliederungId, out searchGliederung))
						{
							bindList.Add(new ChangeableGliederung(gliederung, new GliederungBase[] { emptyGliederung, searchGliederung }));
						}
					}
				}

				// Every source entry may have been filtered out, and an empty grid would offer
				// nothing to edit.
				if (bindList.Count == 0)
				{
					MessageBox.Show(this, "Es existieren keine verwaltbaren Gliederungen.", "Keine verwaltbaren Gliederungen",
						MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
					Close();
					return;
				}

				C1.Win.C1FlexGrid.Column col0 = this.grid.Cols["IsChanged"];
				col0.ImageAndText = false;
				// The IsChanged column shows only an image: the pencil for true and nothing for
				// false.
				col0.ImageMap = new Dictionary<bool, Image> { { true, this.imageStift }, { false, null } };

				this.bindList.Sort((x, y) => x.Nummer.CompareTo(y.Nummer));

				bindList.RaiseListChangedEvents = true;
				// The rows must exist after the reset before the per-row data maps below can be
				// set on their cells.
				bindList.ResetBindings();
				// Each row's ArchivId cell gets its own map, so its dropdown lists only that row's
				// choices. Nummer 0, the empty entry, shows only Bezeichnung; others show, for
				// example, "4200 - Kasse".
				C1.Win.C1FlexGrid.Column col1 = grid.Cols["ArchivId"];
				foreach (C1.Win.C1FlexGrid.Row row in grid.Rows)
				{
					ChangeableGliederung cg = row.DataSource as ChangeableGliederung;
					if (cg != null)
					{
						C1.Win.C1FlexGrid.CellRange range = grid.GetCellRange(row.Index, col1.Index);
						range.StyleNew.DataMap = new Dictionary<long, string>();
						foreach (GliederungBase archivGl in cg.SelectableArchive)
						{
							range.StyleNew.DataMap.Add(archivGl.Id, archivGl.Nummer == 0 ? archivGl.Bezeichnung : String.Format("{0} - {1}", archivGl.Nummer, archivGl.Bezeichnung));
						}
					}
				}
			}
			catch(Exception ex)
			{
				// Any load error is shown and the form closes instead of showing a half-filled
				// grid.
				ExceptionHandler.Show(this, ex);
				Close();
			}
		}
		#endregion

		#region Control event handlers
		private void abbrBn_Click(object sender, EventArgs e)
		{
			Close();
		}

		private void ueberBn_Click(object sender, EventArgs e)
		{
			// Collects the rows whose chosen ArchivId differs from the link they were loaded with.
			List<ChangeableGliederung> list = bindList.FindAll(x => x.IsChanged);
			if(list.Count == 0)
			{
				MessageBox.Show(this, "Es wurden keine Änderungen an der Archivzugehörigkeit einer Gliederung vorgenommen.", "Keine Änderungen vorgenommen",
						MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
				return;
			}

			if (MessageBox.Show(this, "Möchten Sie die Änderungen an der Archivzugehörigkeit der Gliederungen übernehmen?", "Änderungen übernehmen?",
							MessageBoxButtons.YesNo, MessageBoxIcon.Question) != DialogResult.Yes)
			{
				return;
			}

			try
			{
				using (GliederungBaseManager gliederungMgr = new GliederungBaseManager(this.laufwerk))
				{
					foreach (ChangeableGliederung pair in list)
					{
						if (!pair.IsChanged)
							continue;

						GliederungBase gliederung;
						// Each entry is reloaded from the store. The new link is written only if
						// the stored ArchivGliederungId still equals the value loaded when the
						// form opened. Otherwise the row is skipped without a message, so a change
						// made elsewhere in the meantime is kept.
						if (gliederungMgr.LoadList(new long[] { pair.Gliederung.Id }).TryGetValue(pair.Gliederung.Id, out gliederung))
						{
							if (gliederung.ArchivGliederungId == pair.Gliederung.ArchivGliederungId)
							{
								gliederung.ArchivGliederungId = pair.ArchivId;
								gliederungMgr.UpdateExisting(gliederung);
							}
						}
					}
				}

				// OK is set only after every write succeeded; after an exception the form closes
				// without OK.
				DialogResult = DialogResult.OK;
				Close();
			}
			catch (Exception ex)
			{
				ExceptionHandler.Show(this, ex);
				Close();
			}
		}

		private void grid_AfterDataRefresh(object sender, ListChangedEventArgs e)
		{
		}

		#endregion

		#region ChangeableGliederung
		/// <summary>
		/// A grid row for one Gliederung. The chosen archive Id is held apart from Gliederung, so
		/// the loaded link stays available for IsChanged and for the check in ueberBn_Click.
		/// </summary>
		private sealed class ChangeableGliederung : INotifyPropertyChanged
		{
			private long archivId;

			internal ChangeableGliederung(GliederungBase gliederung, IEnumerable<GliederungBase> selectableArchive)
			{
				Gliederung = gliederung;
				// Starts as the stored link, so a new row is not changed.
				this.archivId = gliederung.ArchivGliederungId;
				SelectableArchive = new List<GliederungBase>(selectableArchive);
			}

			public GliederungBase Gliederung { get; private set; }
			public int Nummer
			{
				get { return Gliederung.Nummer; }
			}
			public string Bezeichnung
			{
				get { return Gliederung.Bezeichnung; }
			}

			public bool IsChanged
			{
				// True as soon as the chosen ArchivId differs from the link the entry was loaded
				// with; choosing the old value again makes it false.
				get { return !(Gliederung.ArchivGliederungId == this.ArchivId); }
			}

			public long ArchivId
			{
				get { return archivId; }
				set
				{
					if (archivId != value)
					{
						archivId = value;
						// IsChanged is derived from ArchivId, so both are raised and the grid
						// updates the pencil in the same cell edit.
						OnPropertyChanged("ArchivId");
						OnPropertyChanged("IsChanged");
					}
				}
			}

			public List<GliederungBase> SelectableArchive { get; private set; }

			public event PropertyChangedEventHandler PropertyChanged;
			private void OnPropertyChanged(String propertyName)
			{
				// The handler is copied to a local before the null check and the call.
				PropertyChangedEventHandler handler = PropertyChanged;
				if (handler != null)
				{
					handler(this, new PropertyChangedEventArgs(propertyName));
				}
			}

		}
		#endregion

		// Cleans up any resources being used.
		protected override void Dispose(bool disposing)
		{
			if (disposing)
			{
				if (this.components != null)
				{
					this.components.Dispose();
				}
				// The pencil image is released here and the field set to null so it is not
				// released twice.
				if (this.imageStift != null)
				{
					this.imageStift.Dispose();
					this.imageStift = null;
				}
			}
			base.Dispose(disposing);
		}

		#region Windows Form Designer generated code
		// Required method for Designer support - do not modify the contents of this method with the code editor

		private Vallalia.Common.Controls.ProfessionalFlexGrid grid;
		private System.Windows.Forms.Panel buttonPanel;
		private System.Windows.Forms.Button ueberBn;
		private System.Windows.Forms.Button abbrBn;
		private System.ComponentModel.IContainer components;
		/// <summary>
		/// With AutoGenerateColumns off, the columns come from the ColumnInfo resource; OnShown
		/// looks up the columns named IsChanged and ArchivId by name.
		/// </summary>
		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(AbgleichGliederungVerwaltungForm));
			this.grid = new Vallalia.Common.Controls.ProfessionalFlexGrid();
			this.buttonPanel = new System.Windows.Forms.Panel();
			this.ueberBn = new System.Windows.Forms.Button();
			this.abbrBn = new System.Windows.Forms.Button();
			((System.ComponentModel.ISupportInitialize)(this.grid)).BeginInit();
			this.buttonPanel.SuspendLayout();
			this.SuspendLayout();
			// 
			// grid
			// 
			this.grid.AllowDragging = C1.Win.C1FlexGrid.AllowDraggingEnum.None;
			this.grid.AllowSorting = C1.Win.C1FlexGrid.AllowSortingEnum.None;
			this.grid.AutoGenerateColumns = false;
			this.grid.AutoResize = false;
			this.grid.ColumnInfo = resources.GetString("grid.ColumnInfo");
			this.grid.Dock = System.Windows.Forms.DockStyle.Fill;
			this.grid.DrawMode = C1.Win.C1FlexGrid.DrawModeEnum.OwnerDraw;
			this.grid.Location = new System.Drawing.Point(0, 0);
			this.grid.Name = "grid";
			this.grid.Rows.Count = 1;
			this.grid.Rows.DefaultSize = 17;
			this.grid.SelectionMode = C1.Win.C1FlexGrid.SelectionModeEnum.Row;
			this.grid.ShowButtons = C1.Win.C1FlexGrid.ShowButtonsEnum.Always;
			this.grid.Size = new System.Drawing.Size(634, 270);
			this.grid.StyleInfo = resources.GetString("grid.StyleInfo");
			this.grid.TabIndex = 0;
			this.grid.AfterDataRefresh += new System.ComponentModel.ListChangedEventHandler(this.grid_AfterDataRefresh);
			// 
			// buttonPanel
			// 
			this.buttonPanel.Controls.Add(this.ueberBn);
			this.buttonPanel.Controls.Add(this.abbrBn);
			this.buttonPanel.Dock = System.Windows.Forms.DockStyle.Bottom;
			this.buttonPanel.Location = new System.Drawing.Point(0, 270);
			this.buttonPanel.Name = "buttonPanel";
			this.buttonPanel.Size = new System.Drawing.Size(634, 42);
			this.buttonPanel.TabIndex = 1;
			// 
			// ueberBn
			// 
			this.ueberBn.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
			this.ueberBn.Location = new System.Drawing.Point(439, 6);
			this.ueberBn.Name = "ueberBn";
			this.ueberBn.Size = new System.Drawing.Size(102, 23);
			this.ueberBn.TabIndex = 1;
			this.ueberBn.Text = "Übernehmen";
			this.ueberBn.UseVisualStyleBackColor = true;
			this.ueberBn.Click += new System.EventHandler(this.ueberBn_Click);
			// 
			// abbrBn
			// 
			this.abbrBn.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
			this.abbrBn.Location = new System.Drawing.Point(547, 6);
			this.abbrBn.Name = "abbrBn";
			this.abbrBn.Size = new System.Drawing.Size(75, 23);
			this.abbrBn.TabIndex = 0;
			this.abbrBn.Text = "Abbrechen";
			this.abbrBn.UseVisualStyleBackColor = true;
			this.abbrBn.Click += new System.EventHandler(this.abbrBn_Click);
			// 
			// AbgleichGliederungVerwaltungForm
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.ClientSize = new System.Drawing.Size(634, 312);
			this.Controls.Add(this.grid);
			this.Controls.Add(this.buttonPanel);
			this.MinimumSize = new System.Drawing.Size(650, 350);
			this.Name = "AbgleichGliederungVerwaltungForm";
			this.Text = "Abgleich der Gliederungen - Verwaltung";
			((System.ComponentModel.ISupportInitialize)(this.grid)).EndInit();
			this.buttonPanel.ResumeLayout(false);
			this.ResumeLayout(false);

		}

		#endregion
	}
}
