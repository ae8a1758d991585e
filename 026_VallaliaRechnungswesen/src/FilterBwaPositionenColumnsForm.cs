/*
 * Lets the user choose and order positions of a BWA in two ways that stay in sync: the bereichTxt
 * text and the selected list bound to selectedGrid. Editing the text rebuilds the list through
 * StartSetSelected/SetSelected. Any change to the list (buttons, double-click, drag and drop)
 * rewrites the text through StartSetBereich/SetBereich. The updateState field ensures only one
 * direction runs at a time, so the TextChanged and ListChanged events cannot trigger each other in
 * a loop. After OK, the caller reads the result from Selected.
 */
using C1.Win.C1FlexGrid;
using Vallalia.Common;
using Vallalia.ComponentModel;
using Vallalia.Rechnungswesen.Kostenstellen;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

namespace Vallalia.Rechnungswesen
{

	internal partial class FilterBwaPositionenColumnsForm : PositionedForm
    {
        // subtypes -----------------------------------------------------------
		private enum UpdateStates
		{
			/// <summary>
			/// Idle state, and the enum's default value; a StartSet method only begins a sync from
			/// this state.
			/// </summary>
			None,
			/// <summary>
			/// Used only in the constructor, so that setting the initial text does not start a sync
			/// while the grids are still being set up.
			/// </summary>
			DoNothing,
			/// <summary>
			/// List-to-text sync is running, so the TextChanged caused by it is ignored.
			/// </summary>
			Bereich,
			/// <summary>
			/// Text-to-list sync is running, so the ListChanged events caused by rebuilding the
			/// list are ignored.
			/// </summary>
			Selected
		}

		// Properties to display, specific type so format strings
		// to this type will be applied
		private sealed class SelectedPos : INotifyPropertyChanged
		{
			/// <summary>
			/// pos is null when the number is not found in the BWA; the display properties then
			/// fall back instead of throwing.
			/// </summary>
			internal SelectedPos(int nummer, string alternateText, SolmerexBwaPositionSimple pos)
			{
                this.Nummer = nummer;
				this.alternateText = alternateText;
				this.pos = pos;
			}

			public int Nummer { get; }

			private string alternateText;

			public string AlternateText
			{
				get { return alternateText; }

				set
				{
					// Raises PropertyChanged only when the value actually differs.
					if (alternateText != value)
					{
						alternateText = value;
						OnPropertyChanged("AlternateText");
					}
				}
			}

			private readonly SolmerexBwaPositionSimple pos;

			public string DisplayPositionstypKurz
			{
				// Null for a number that has no matching BWA position.
				get { return pos == null ? null : pos.DisplayPositionstypKurz; }
			}

			public string Gliederungstext
			{
				// An unmatched number, for example one typed by hand that the BWA lacks, shows as
				// "unbekannt".
				get { return pos?.Gliederungstext ?? "unbekannt"; }
			}

			public event PropertyChangedEventHandler PropertyChanged;
			private void OnPropertyChanged(string propertyName)
			{
				PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
			}
		}

        // Felder -------------------------------------------------------------
		private SolmerexBwaSimple bwa;
		/// <summary>
		/// The data source of selectedGrid; every ListChanged rewrites bereichTxt.
		/// </summary>
		private readonly Vallalia.ComponentModel.BindingListView<SelectedPos> selected;
		/// <summary>
		/// Guards against re-entry between the two sync directions; see UpdateStates.
		/// </summary>
		private UpdateStates updateState;

        // Formular -----------------------------------------------------------
	    public FilterBwaPositionenColumnsForm(SolmerexBwaSimple bwa, string bereich)
		{
			InitializeComponent();

		    this.Font = SystemFonts.MessageBoxFont;

			CancelButton = abbrBn;

			selected = new Vallalia.ComponentModel.BindingListView<SelectedPos>();
			// Any add, remove, insert or swap in the list regenerates the text.
			selected.ListChanged += (os, oe) => StartSetBereich();
			selectedGrid.DataSource = selected;

			this.bwa = bwa;
		    // The TextChanged fired by the next line is ignored while the state is DoNothing.
		    updateState = UpdateStates.DoNothing;
			bereichTxt.Text = bereich;

			bwaLb.Text = (bwa == null ? "- keine BWA ausgewählt -" : string.Format("BWA: {0} - {1}",
				bwa.Nummer, bwa.Bezeichnung));
		    // Without a BWA the grid still gets an empty list as its source.
		    bwaGrid.DataSource = bwa?.Positionen ?? new List<SolmerexBwaPositionSimple>();

			updateState = UpdateStates.None;

			// Builds the initial list from the given string, now that bwa is set and the state is
			// None again.
			StartSetSelected();
	    }

		public string Selected
		{
			get { return bereichTxt.Text; }
		}

	    private void StartSetBereich()
		{
			// Skipped while any other sync is running, which breaks the TextChanged/ListChanged
			// cycle.
			if (updateState == UpdateStates.None)
			{
				updateState = UpdateStates.Bereich;
				SetBereich();
				updateState = UpdateStates.None;
			}
		}

		private void SetBereich()
		{
			// Does nothing unless called through StartSetBereich.
			if (updateState != UpdateStates.Bereich)
				return;

			// Turns the (Nummer, AlternateText) pairs into the string form shown by the cue
			// banner, e.g. "200;300=neue Überschrift".
			bereichTxt.Text = ReportUtils.SetItemsForBereichIntegerString(
                selected.Select(x => (x.Nummer, x.AlternateText)));
		}

	    private void StartSetSelected()
	    {
		    if (updateState == UpdateStates.None)
		    {
			    updateState = UpdateStates.Selected;
			    SetSelected();
			    updateState = UpdateStates.None;
		    }
	    }

		private void SetSelected()
		{
			if (updateState != UpdateStates.Selected)
				return;

			// The cursor row and scroll position are saved so they can be restored after the list
			// is rebuilt, if they are still in range.
			int rowIndex = selectedGrid.Row;
			int topRow = selectedGrid.TopRow;

			List<SelectedPos> selectedPositions = new List<SelectedPos>();

            List<(int Nummer, string AlternateText)> items = ReportUtils.GetItemsFromBereichIntegerString(bereichTxt.Text);

			foreach (var (Nr, AlternateText) in items)
			{
				// Null when there is no BWA or the number is missing; for duplicate numbers the
				// first match wins.
				SolmerexBwaPositionSimple pos = bwa?.Positionen?.FirstOrDefault(x => x.Nummer == Nr);
                selectedPositions.Add(new SelectedPos(Nr, AlternateText, pos));
			}

			// These ListChanged events do not rewrite the text, because the state is Selected.
			selected.Clear();
			selected.AddRange(selectedPositions);

			if (rowIndex < selectedGrid.Rows.Count)
				selectedGrid.Row = rowIndex;

			if (topRow < selectedGrid.Rows.Count)
				selectedGrid.TopRow = topRow;
		}

	    private void AddSelectedBWAPosition()
		{
			// No current row in the BWA grid.
			if (bwaGrid.Row < 0)
				return;

            SolmerexBwaPositionSimple pos = bwaGrid.Rows[bwaGrid.Row].DataSource as SolmerexBwaPositionSimple;
			if (pos == null)
				return;

			// Setting Text fires TextChanged at once, which rebuilds selected, so the next line
			// already counts the new entry. For example, with Fixed 1 and 3 entries, the cursor
			// goes to grid row 3.
			bereichTxt.Text = bereichTxt.Text.AppendText(";") + pos.Nummer;
			selectedGrid.Row = selectedGrid.Rows.Fixed + selected.Count - 1;
		}

		private void RemoveSelectedPosition()
		{
			if (selectedGrid.Row < 0)
				return;

			SelectedPos pos = selectedGrid.Rows[selectedGrid.Row].DataSource as SelectedPos;
			if (pos == null)
				return;

			// The ListChanged from this removal rewrites the text without the number.
			selected.Remove(pos);
		}

		private void MoveSelectedPos(bool moveUp)
		{
			if (selectedGrid.Row < 0)
				return;

			SelectedPos pos = selectedGrid.Rows[selectedGrid.Row].DataSource as SelectedPos;

			if (pos == null)
				return;

			// The list index maps to grid row Fixed + index.
			int posIndex = selected.IndexOf(pos);

			// Swaps the item with its predecessor and moves the cursor with it. For example, index
			// 2 with Fixed 1 puts the cursor on row 2.
			if (moveUp && posIndex > 0)
			{
				SelectedPos temp = selected[posIndex - 1];
				selected[posIndex - 1] = pos;
				selected[posIndex] = temp;
				selectedGrid.Row = selectedGrid.Rows.Fixed + posIndex - 1;
			}
			else if (!moveUp && posIndex < selected.Count - 1)
			{
				SelectedPos temp = selected[posIndex + 1];
				selected[posIndex + 1] = pos;
				selected[posIndex] = temp;
				selectedGrid.Row = selectedGrid.Rows.Fixed + posIndex + 1;
			}
		}
        
        // Events -------------------------------------------------------------
	    private void AbbrBn_Click(object sender, EventArgs e)
		{
			// Leaves DialogResult unset, so the caller does not get OK.
			Close();
	    }

	    private void UeberBn_Click(object sender, EventArgs e)
		{
			// The caller then reads the result through Selected.
			DialogResult = DialogResult.OK;
			Close();
	    }

	    private void BereichTxt_TextChanged(object sender, EventArgs e)
		{
			// A user edit rebuilds the list, unless a list-to-text sync caused this change.
			StartSetSelected();
	    }

	    private void BwaGrid_DoubleClick(object sender, EventArgs e)
		{
			AddSelectedBWAPosition();
	    }

	    private void AddToSelBn_Click(object sender, EventArgs e)
		{
			AddSelectedBWAPosition();
	    }

	    private void RemoveFromSelBn_Click(object sender, EventArgs e)
		{
			RemoveSelectedPosition();
	    }

	    private void MoveUpSelBn_Click(object sender, EventArgs e)
		{
			MoveSelectedPos(true);
	    }

	    private void MoveDownSelBn_Click(object sender, EventArgs e)
		{
			MoveSelectedPos(false);
	    }

        private void DragDropManager_StartDragDrop(object sender, DragDropManager.StartDragDropEventArgs e)
        {
            // The drag stays cancelled unless one of the grids has a valid row with a matching
            // data item.
            e.Cancel = true;

            if (e.DragControl == bwaGrid)
            {
                if (bwaGrid.Row < 0)
                    return;

                SolmerexBwaPositionSimple pos = bwaGrid.Rows[bwaGrid.Row].DataSource as SolmerexBwaPositionSimple;
                if (pos == null)
                    return;

                e.DisplayText = pos.Gliederungstext;
                e.DragDropObject = pos;
                e.Effect = DragDropEffects.Move;
                e.Cancel = false;
            }

            if (e.DragControl == selectedGrid)
            {
                if (selectedGrid.Row < 0)
                    return;

                SelectedPos pos = selectedGrid.Rows[selectedGrid.Row].DataSource as SelectedPos;
                if (pos == null)
                    return;

                e.DisplayText = pos.Gliederungstext;
                e.DragDropObject = pos;
                e.Effect = DragDropEffects.Move;
                e.Cancel = false;
            }
        }

        private void DragDropManager_DropControlDragOver(object sender, DragDropManager.DropControlDragEventArgs e)
        {
            e.Effect = DragDropEffects.None;
            bool contPosition = e.Data.GetDataPresent(typeof(SolmerexBwaPositionSimple));
            bool selPosition = e.Data.GetDataPresent(typeof(SelectedPos));

            if (!contPosition &&
                !selPosition)
            {
                return;
            }

            // A BWA position dropped back onto the BWA grid has no effect; a selected item may go
            // to either grid.
            if (contPosition && e.DropControl == bwaGrid)
            {
                return;
            }

            e.Effect = e.AllowedEffect;
        }

        private void DragDropManager_DropControlDragDrop(object sender, DragDropManager.DropControlDragEventArgs e)
        {
            SolmerexBwaPositionSimple position = e.Data.GetData(typeof(SolmerexBwaPositionSimple)) as SolmerexBwaPositionSimple;
            if (position != null)
            {
                if (e.DropControl == selectedGrid)
                {
                    // MouseRow minus the fixed rows gives the list index. For example, MouseRow 3
                    // with Fixed 1 gives index 2; the header or empty space below the rows appends
                    // instead.
                    int targetIndex = selectedGrid.MouseRow - selectedGrid.Rows.Fixed;
                    SelectedPos newPos = new SelectedPos(position.Nummer, string.Empty, position);

                    if (targetIndex < 0 || targetIndex >= selected.Count)
                        selected.Add(newPos);
                    else
                        selected.Insert(targetIndex, newPos);

                    selectedGrid.Row = selectedGrid.Rows.Fixed + selected.IndexOf(newPos);
                }

                // Returns so that a BWA payload never reaches the SelectedPos handling below.
                return;
            }

            SelectedPos item = e.Data.GetData(typeof(SelectedPos)) as SelectedPos;
            if (item != null)
            {
                if (e.DropControl == bwaGrid)
                {
                    // Dragging a selected item back onto the BWA grid removes it from the
                    // selection.
                    selected.Remove(item);
                }

                if (e.DropControl == selectedGrid)
                {
                    // The target is computed before the removal. For example, dragging A in
                    // [A,B,C,D] onto C (index 2) gives [B,C,A,D].
                    int targetIndex = selectedGrid.MouseRow - selectedGrid.Rows.Fixed;
                    selected.Remove(item);

                    if (targetIndex < 0 || targetIndex >= selected.Count)
                        selected.Add(item);
                    else
                        selected.Insert(targetIndex, item);

                    // The cursor follows the moved item.
                    selectedGrid.Row = selectedGrid.Rows.Fixed + selected.IndexOf(item);
                }
            }
        }
    }
}
