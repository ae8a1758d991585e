/*
 * Event handlers that run four FlexGrids bound to collections of the current darlehen: securities,
 * Sondertilgung entries, Erfassungskorrekturen and Kostenstellen. Add buttons create an entry
 * through its collection, then find that entry's row and open an editor in a chosen column. Remove
 * buttons take entries with Id 0 out of the collection but only flag other entries Geloescht. Each
 * AfterDataRefresh handler then hides flagged rows by giving them height 0. Error-info handlers
 * ask the collections about duplicates or the percentage total, and Kostenstelle choices come from
 * kostenstellenCache, which the add handler fills on first use.
 */
#region Using

using C1.Win.C1FlexGrid;
using Vallalia;
using Vallalia.Stamm;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Globalization;
using System.Windows.Forms;

#endregion Using

namespace DrariRia.Controls.Edit
{
	public partial class EditMdBestandDarlehenControl : UserControl
	{
		/// <summary>
		/// Shows the detail panel that matches the security's Art and hides the other three; an Art
		/// other than these four leaves every panel hidden. With null, no panel shows and the date
		/// panel is disabled. SuspendLayout and ResumeLayout wrap the changes so the layout is
		/// worked out once, not after every visibility change.
		/// </summary>
		private void SetSicherheit(MdBestandSicherheit sicherheit)
		{
			SuspendLayout();
			if (sicherheit != null)
			{
				if (sicherheit.Art == MdBestandArtSicherheit.Festgeld)
				{
					// Only a Festgeld security binds its own bank details to the bank fields.
					bankverbindungBindingSource.DataSource = sicherheit.FestgeldBankverbindung;
				}
				else
				{
					// Binding to the type gives the binding source the Bankverbindung properties
					// but no item, so the bank fields stay bound yet empty.
					bankverbindungBindingSource.DataSource = typeof(Bankverbindung);
				}
				datumPanel.Enabled = true;
				grundschuldPanel.Visible = sicherheit.Art == MdBestandArtSicherheit.Grundschuld;
				hypothekPanel.Visible = sicherheit.Art == MdBestandArtSicherheit.Hypothek;
				festgeldPanel.Visible = sicherheit.Art == MdBestandArtSicherheit.Festgeld;
				buergschaftPanel.Visible = sicherheit.Art == MdBestandArtSicherheit.Buergschaft;
			}
			else
			{
				datumPanel.Enabled = false;
				grundschuldPanel.Visible = false;
				hypothekPanel.Visible = false;
				festgeldPanel.Visible = false;
				buergschaftPanel.Visible = false;
			}
			ResumeLayout();
		}

		/// <summary>
		/// Both this handler and the grid's AfterSelChange call SetSicherheit, so the panels follow
		/// the current security whether the position changes through the binding source or through
		/// the grid.
		/// </summary>
		private void sicherheitenBindingSource_PositionChanged(object sender, EventArgs e)
		{
			SetSicherheit(SelectedSicherheit);
		}

		/// <summary>
		/// Finds the row whose bound object is this exact instance, compared by reference, and
		/// selects it. Only the first match counts; if no row holds the instance, nothing changes.
		/// </summary>
		private void SelectSicherheite(MdBestandSicherheit sicherheit)
		{
			foreach (Row row in sicherheitenGrid.Rows)
			{
				MdBestandSicherheit rowSicherheit = row.DataSource as MdBestandSicherheit;
				if (rowSicherheit != null && rowSicherheit == sicherheit)
				{
					sicherheitenGrid.Select(row.Index, 0, true);
					return;
				}
			}
		}

		private void sicherheitenGrid_AfterSelChange(object sender, RangeEventArgs e)
		{
			SetSicherheit(SelectedSicherheit);
		}

		private void sicherheitenGrid_AfterDataRefresh(object sender, ListChangedEventArgs e)
		{
			// ItemChanged is in this list, so a saved security flagged Geloescht is hidden at once.
			if (e.ListChangedType == ListChangedType.Reset || e.ListChangedType == ListChangedType.ItemAdded || e.ListChangedType == ListChangedType.ItemChanged
				|| e.ListChangedType == ListChangedType.ItemDeleted || e.ListChangedType == ListChangedType.ItemMoved)
			{
				// Height 0 hides a row while its object stays in the list; -1 gives the row back
				// the grid's default height, so an entry that is no longer flagged shows again.
				foreach (Row row in sicherheitenGrid.Rows)
				{
					MdBestandSicherheit sicherheit = row.DataSource as MdBestandSicherheit;
					if (sicherheit != null && sicherheit.Geloescht)
					{
						row.Height = 0;
					}
					else
					{
						row.Height = -1;
					}
				}
			}
		}

		private void addSondertilgungToolStripButton_Click(object sender, EventArgs e)
		{
			// Commits any open cell edit before the collection changes, so the edit is not left on
			// a row that has moved.
			sondertilgungGrid.FinishEditing();
			MdBestandSondertilgung neueSonder = darlehen.Sondertilgung.AddSondertilgung();
			// The new object is found again by reference among the grid rows so the editor opens
			// on its row; if no row holds it yet, no editor opens.
			foreach (Row row in sondertilgungGrid.Rows)
			{
				MdBestandSondertilgung rowObj = row.DataSource as MdBestandSondertilgung;
				if (rowObj != null && rowObj == neueSonder)
				{
					sondertilgungGrid.StartEditing(row.Index, colZiDatumAb);
					break;
				}
			}
		}

		private void removeSondertilgungToolStripButton_Click(object sender, EventArgs e)
		{
			sondertilgungGrid.FinishEditing();
			// An entry with Id 0 leaves the collection at once; any other is only flagged
			// Geloescht, stays in the list, and sondertilgungGrid_AfterDataRefresh hides its row.
			MdBestandSondertilgung buha = planSondertilgungBindingSource.Current as MdBestandSondertilgung;
			if (buha != null)
			{
				if (buha.Id == 0)
				{
					darlehen.Sondertilgung.Remove(buha);
				}
				else
				{
					buha.Geloescht = true;
				}
			}
		}

		private void sondertilgungGrid_ValidateEdit(object sender, ValidateEditEventArgs e)
		{
			if (e.Row > -1 && e.Col == colSonderStichtag)
			{
				MdBestandSondertilgung item = sondertilgungGrid.Rows[e.Row].DataSource as MdBestandSondertilgung;
				if (item != null)
				{
					// Als Datum interpretieren
					DateTime value; // Ergenis der Umwandlung
					// Takes only six or eight digits with no separators, day first, with the
					// current culture because the provider is null. Text that doesn't match,
					// including the dotted form SetupEditor puts in the editor, leaves Stichtag as
					// it was.
					if (DateTime.TryParseExact(sondertilgungGrid.Editor.Text,
							new [] { "ddMMyy", "ddMMyyyy" },
							null,
							DateTimeStyles.None,
							out value))
					{
						// Konvertierter Wert zuweisen
						item.Stichtag = value;
					}
				}
			}
		}

		private void sondertilgungGrid_SetupEditor(object sender, RowColEventArgs e)
		{
			if (e.Row > -1 && e.Col == colSonderStichtag)
			{
				MdBestandSondertilgung item = sondertilgungGrid.Rows[e.Row].DataSource as MdBestandSondertilgung;
				if (item != null)
				{
					// Starts the editor with the stored Stichtag in day.month.year form with dots.
					sondertilgungGrid.Editor.Text = item.Stichtag.ToString("dd.MM.yyyy");
				}
			}
		}

		private void sondertilgungGrid_GetRowErrorInfo(object sender, GetErrorInfoEventArgs e)
		{
			MdBestandSondertilgung item = sondertilgungGrid.Rows[e.Row].DataSource as MdBestandSondertilgung;
			if (item != null)
			{
				// The row is marked with an error when the collection reports this Stichtag
				// through MultipleContains.
				if (darlehen.Sondertilgung.MultipleContains(item.Stichtag))
				{
					e.ErrorText = "Der Stichtag existiert bereits mehrfach.";
				}
			}
		}

		private void sondertilgungGrid_AfterDataRefresh(object sender, ListChangedEventArgs e)
		{
			if (e.ListChangedType == ListChangedType.ItemChanged || e.ListChangedType == ListChangedType.ItemAdded
				|| e.ListChangedType == ListChangedType.ItemDeleted || e.ListChangedType == ListChangedType.Reset)
			{
				foreach (Row row in sondertilgungGrid.Rows)
				{
					MdBestandSondertilgung sonder = row.DataSource as MdBestandSondertilgung;
					if (sonder != null)
					{
						if (sonder.Geloescht)
						{
							row.Height = 0;
						}
						else
						{
							row.Height = -1;
						}
					}
				}
				// Clears any image on the tab page once the rows have been refreshed.
				sondertilgungTabPage.ImageKey = string.Empty;
			}
		}

		private void addKorrekturToolStripButton_Click(object sender, EventArgs e)
		{
			erfassungskorrekturenGrid.FinishEditing();
			// Same pattern as the Sondertilgung add button: commit the open edit, add through the
			// collection, then open the editor on the new row in the Zeitraum column.
			MdBestandErfassungskorrektur neueKorr = darlehen.Erfassungskorrekturen.AddNewErfassungskorrektur();
			foreach (Row row in erfassungskorrekturenGrid.Rows)
			{
				MdBestandErfassungskorrektur rowBer = row.DataSource as MdBestandErfassungskorrektur;
				if (rowBer != null && rowBer == neueKorr)
				{
					erfassungskorrekturenGrid.StartEditing(row.Index, colErfKorZeitraum);
					break;
				}
			}
		}

		private void removeKorrekturToolStripButton_Click(object sender, EventArgs e)
		{
			erfassungskorrekturenGrid.FinishEditing();
			// Id 0 entries are removed; others are flagged Geloescht and hidden by
			// erfassungskorrekturenGrid_AfterDataRefresh.
			MdBestandErfassungskorrektur korr = erfassungskorrekturenBindingSource.Current as MdBestandErfassungskorrektur;
			if (korr != null)
			{
				if (korr.Id == 0)
				{
					darlehen.Erfassungskorrekturen.Remove(korr);
				}
				else
				{
					korr.Geloescht = true;
				}
			}
		}

		private void erfassungskorrekturenGrid_AfterDataRefresh(object sender, ListChangedEventArgs e)
		{
			if (e.ListChangedType == ListChangedType.ItemChanged || e.ListChangedType == ListChangedType.ItemAdded
				|| e.ListChangedType == ListChangedType.ItemDeleted || e.ListChangedType == ListChangedType.Reset)
			{
				foreach (Row row in erfassungskorrekturenGrid.Rows)
				{
					MdBestandErfassungskorrektur korrektur = row.DataSource as MdBestandErfassungskorrektur;
					if (korrektur != null)
					{
						if (korrektur.Geloescht)
						{
							row.Height = 0;
						}
						else
						{
							row.Height = -1;
						}
					}
				}
				// Column widths are recalculated after every handled list change, because added,
				// changed or hidden rows can change the widest content.
				erfassungskorrekturenGrid.AutoSizeCols(25);
				erfassungskorrekturTabPage.ImageKey = string.Empty;
			}
		}

		private void erfassungskorrekturenGrid_AfterEdit(object sender, RowColEventArgs e)
		{
			if (e.Row > -1 && e.Col == colErfKorZeitraum)
			{
				// Only an edit in the Zeitraum column triggers resizing of that one column.
				erfassungskorrekturenGrid.AutoSizeCol(colErfKorZeitraum, 25);
			}
		}

		private void erfassungskorrekturenGrid_GetCellErrorInfo(object sender, GetErrorInfoEventArgs e)
		{
			if (e.Row > -1 && e.Col == colErfNr)
			{
				MdBestandErfassungskorrektur korrektur = erfassungskorrekturenGrid.Rows[e.Row].DataSource as MdBestandErfassungskorrektur;
				if (korrektur != null)
				{
					// The error appears on the Nr cell of each entry in the collection's
					// MultipleKorrekturerfassungen list.
					if (darlehen.Erfassungskorrekturen.MultipleKorrekturerfassungen.Contains(korrektur))
					{
						e.ErrorText = "Die Erfassungsnummer wurde im Zeitraum öfters korrigiert, dies ist nicht möglich.";
					}
				}
			}
		}

		private void addKostenstelleToolStripButton_Click(object sender, EventArgs e)
		{
			kostenstelleGrid.FinishEditing();
			// Stops before the uint cast below, which a zero or negative number would not pass
			// safely.
			if (darlehen.VbMandantennummer <= 0)
			{
				MessageBox.Show(this, 
					"Die Zuordnung für diesen Mandant ist nicht möglich",
					"Kein Vorprogramm-Mandant zugeordnet",
					MessageBoxButtons.OK,
					MessageBoxIcon.Error);
				return;
			}
			// The cache stays null when loading returns nothing, so the next click tries to load
			// again.
			if (kostenstellenCache == null)
			{
				kostenstellenCache = KostenstellenManager.LoadKostenstellen(laufwerk, (uint)darlehen.VbMandantennummer);
			}
			if (kostenstellenCache == null)
			{
				MessageBox.Show(this,
					"Es existieren keine Kostenstellen im Vorprogramm.",
					"Kein Kostenstellen",
					MessageBoxButtons.OK,
					MessageBoxIcon.Error);
				return;
			}
			// Aktuelle Liste kopieren
			List<Kostenstelle> auswahl = new List<Kostenstelle>(kostenstellenCache);
			// Entferne alle Kostenstellen, welche bereits zugeordnet sind, aber nicht gelöscht wurden.
			foreach (MdBestandKostenstelle kostenstelle in darlehen.Kostenstellen)
			{
				// Entries flagged Geloescht keep their numbers in the choice list, so a removed
				// Kostenstelle can be picked again.
				if (!kostenstelle.Geloescht)
				{
					auswahl.RemoveAll(delegate(Kostenstelle _solmerex)
					{
						return _solmerex.Nummer == kostenstelle.KostenstelleNrVp;
					});
				}
			}
			// Gibt es noch eine zuordnebare Kostenstellen?
			if (auswahl.Count == 0)
			{
				MessageBox.Show(this,
					"Alle Kostenstellen sind verteilt.",
					"Kostenstellen",
					MessageBoxButtons.OK,
					MessageBoxIcon.Information);
				return;
			}
			Kostenstelle result = null;
			if (KostenstellenAuswahl.ShowDialog(this, auswahl, ref result))
			{
				// The list still offers numbers held by entries flagged Geloescht, so the
				// collection is checked before a new entry is added.
				if (darlehen.Kostenstellen.KostenstelleExists(result.Nummer))
				{
					MessageBox.Show(this,
						"Die Kostenstelle " + result.Nummer + " existiert bereits. Wählen Sie eine andere Kostenstelle aus.",
						"Kostenstelle existiert bereits",
						MessageBoxButtons.OK,
						MessageBoxIcon.Information);
					return;
				}
				// The number is set after adding, then the editor opens on the percentage column
				// of the new row.
				MdBestandKostenstelle neueSolmerex = darlehen.Kostenstellen.AddNewKostenstelle();
				neueSolmerex.KostenstelleNrVp = result.Nummer;
				foreach (Row row in kostenstelleGrid.Rows)
				{
					MdBestandKostenstelle rowBer = row.DataSource as MdBestandKostenstelle;
					if (rowBer != null && rowBer == neueSolmerex)
					{
						kostenstelleGrid.StartEditing(row.Index, colSolmerexProzentsatz);
						break;
					}
				}
			}
		}

		private void removeKostenstelleToolStripButton_Click(object sender, EventArgs e)
		{
			kostenstelleGrid.FinishEditing();
			// Id 0 entries are removed; others are flagged Geloescht and hidden by
			// kostenstelleGrid_AfterDataRefresh.
			MdBestandKostenstelle ber = kostenstellenBindingSource.Current as MdBestandKostenstelle;
			if (ber != null)
			{
				if (ber.Id == 0)
				{
					darlehen.Kostenstellen.Remove(ber);
				}
				else
				{
					ber.Geloescht = true;
				}
			}
		}

		/// <summary>
		/// Fills the unbound name column by finding the entry's number in kostenstellenCache. While
		/// the cache is null, which lasts until the add handler has loaded it, the name stays
		/// empty.
		/// </summary>
		private void kostenstelleGrid_GetUnboundValue(object sender, UnboundValueEventArgs e)
		{
			if (e.Row > -1 && e.Col == colSolmerexBezeichnung)
			{
				if (kostenstellenCache != null)
				{
					MdBestandKostenstelle solmerexStamm = kostenstelleGrid.Rows[e.Row].DataSource as MdBestandKostenstelle;
					if (solmerexStamm != null)
					{
						foreach (Kostenstelle solmerex in kostenstellenCache)
						{
							if (solmerexStamm.KostenstelleNrVp == solmerex.Nummer)
							{
								e.Value = solmerex.Bezeichnung;
								break;
							}
						}
					}
				}
			}
		}

		/// <summary>
		/// Typing into the number column is blocked, so the number changes only through the cell
		/// button and its dialog.
		/// </summary>
		private void kostenstelleGrid_StartEdit(object sender, RowColEventArgs e)
		{
			if (e.Col == colSolmerexNr)
			{
				e.Cancel = true;
			}
		}

		private void kostenstelleGrid_CellButtonClick(object sender, RowColEventArgs e)
		{
			if (e.Row > -1 && e.Col == colSolmerexNr)
			{
				if (kostenstellenCache != null)
				{
					MdBestandKostenstelle ber = kostenstelleGrid.Rows[e.Row].DataSource as MdBestandKostenstelle;
					if (ber != null)
					{
						Kostenstelle currentKostenstelle = null;
						// Aktuelle Zuordnung finden
						foreach (Kostenstelle currSolmerex in kostenstellenCache)
						{
							if (currSolmerex.Nummer == ber.KostenstelleNrVp)
							{
								currentKostenstelle = currSolmerex;
							}
						}
						// Aktuelle Liste kopieren
						List<Kostenstelle> auswahl = new List<Kostenstelle>(kostenstellenCache);
						// Entferne alle Kostenstellen, welche bereits zugeordnet sind, aber nicht gelöscht wurden.
						foreach (MdBestandKostenstelle kost in darlehen.Kostenstellen)
						{
							// Skipping the edited entry keeps its own number in the list, so the
							// dialog can show the current choice.
							if (kost != ber && !kost.Geloescht)
							{
								auswahl.RemoveAll(delegate(Kostenstelle _solmerex)
								{
									return _solmerex.Nummer == kost.KostenstelleNrVp;
								});
							}
						}
						// The current Kostenstelle goes in as the preselection; only a confirmed
						// dialog writes the chosen number back.
						if (KostenstellenAuswahl.ShowDialog(this, auswahl, ref currentKostenstelle))
						{
							ber.KostenstelleNrVp = currentKostenstelle.Nummer;
						}
					}
				}
			}
		}

		private void kostenstelleGrid_AfterDataRefresh(object sender, ListChangedEventArgs e)
		{
			if (e.ListChangedType == ListChangedType.ItemChanged || e.ListChangedType == ListChangedType.ItemAdded
				|| e.ListChangedType == ListChangedType.ItemDeleted || e.ListChangedType == ListChangedType.Reset)
			{
				foreach (Row row in kostenstelleGrid.Rows)
				{
					MdBestandKostenstelle ber = row.DataSource as MdBestandKostenstelle;
					if (ber != null)
					{
						if (ber.Geloescht)
						{
							row.Height = 0;
						}
						else
						{
							row.Height = -1;
						}
					}
				}
				if (darlehen != null &&
					darlehen.Kostenstellen.Count > 0)
				{
					// The label shows the total with its colour: above 100 red, exactly 100 green,
					// else black. A total of 110 reads "Aufgeteilt: 110%" in red.
					decimal aufgeteilt = darlehen.Kostenstellen.ProzentualAufgeteilt;
					verteiltToolStripLabel.Text = "Aufgeteilt: " + aufgeteilt + "%";
					if (aufgeteilt > 100.00M)
					{
						verteiltToolStripLabel.ForeColor = Color.Red;
					}
					else if (aufgeteilt == 100.00M)
					{
						verteiltToolStripLabel.ForeColor = Color.Green;
					}
					else
					{
						verteiltToolStripLabel.ForeColor = Color.Black;
					}
				}
				else
				{
					verteiltToolStripLabel.ForeColor = Color.Black;
					verteiltToolStripLabel.Text = "Aufgeteilt: -";
				}
				kostenstellenTabPage.ImageKey = string.Empty;
				// Repaints the grid so every percentage cell runs GetCellErrorInfo again, since
				// that error depends on the total and not only on the changed row.
				kostenstelleGrid.Invalidate();
			}
		}

		private void kostenstelleGrid_GetCellErrorInfo(object sender, GetErrorInfoEventArgs e)
		{
			if (e.Row > -1 && e.Col == colSolmerexProzentsatz)
			{
				if (kostenstelleGrid.Rows[e.Row].DataSource as MdBestandKostenstelle != null)
				{
					// The error appears unless the total is exactly 99.99 or 100.00; a total of
					// 99.98 or 100.01 marks every percentage cell.
					if(darlehen.Kostenstellen.ProzentualAufgeteilt != 99.99M)
					{
						if(darlehen.Kostenstellen.ProzentualAufgeteilt != 100.00M)
						{
							e.ErrorText = "Die Kostenstellen müssen auf 100% verteilt sein.";
						}
					}					
				}
			}
		}

		/// <summary>
		/// Disposes the designer's component container when called from Dispose, then lets the base
		/// control release its own resources.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if (disposing && components != null)
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}
	}
}
