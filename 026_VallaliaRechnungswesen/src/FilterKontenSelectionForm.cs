/*
 * Shows the given accounts as a two-level checkbox tree in the grid, with one bold group row per
 * account type and one row per account, and keeps that tree in sync with a range text such as
 * 10;100-200;500. Ticking rows rewrites the text through SetBereich, and typing in the text
 * re-ticks rows through SetChecked. Both paths write to controls whose events lead back to the
 * other path, so updateState serves as a shared guard that lets only one sync run at a time. Group
 * rows show the combined state of their children: checked, unchecked or grayed.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using Vallalia.Common;
using Vallalia.Common.Controls;
using C1.Win.C1FlexGrid;

namespace Vallalia.Rechnungswesen
{
   internal partial class FilterKontenSelectionForm : PositionedForm
   {
      /// <summary>
      /// None means idle. DoNothing blocks both sync directions. Bereich and Checked mark which
      /// sync is running, so events raised by its own writes are ignored.
      /// </summary>
      enum UpdateStates { None, DoNothing, Bereich, Checked };

      /// <summary>
      /// Looked up by name from the designer's column layout. Account rows hold a bool in this
      /// column, while group rows may hold null when they are grayed.
      /// </summary>
      private readonly Column colSelected;
      private readonly Column colNummer;
      private readonly Column colBezeichnung;
      /// <summary>
      /// Kept so SetChecked can resolve the range text into account ids.
      /// </summary>
      private List<IKontoSimple>? konten;
      private UpdateStates updateState;

      public FilterKontenSelectionForm(List<IKontoSimple> konten, string? bereich) : base()
      {
         InitializeComponent();

         this.Font = SystemFonts.MessageBoxFont;
         CancelButton = abbrBn;

         this.konten = konten;
         colSelected = grid.Cols["Selected"];
         colNummer = grid.Cols["Nummer"];
         colBezeichnung = grid.Cols["Bezeichnung"];
         CellStyle styleBoldGruppe = grid.Styles.Add("StyleBoldGruppe", grid.Styles.Normal);
         styleBoldGruppe.Font = new Font(styleBoldGruppe.Font, styleBoldGruppe.Font.Style | FontStyle.Bold);
         // Blocks the sync during setup, so setting the text and filling the rows do not fire
         // either direction.
         updateState = UpdateStates.DoNothing;
         bereichTxt.Text = bereich;

         // Accounts are grouped by type, in the order each type first appears in the list.
         foreach (var konteItem in konten.GroupBy(x => x.Typ))
         {
            var row = grid.Rows.Add();
            row.IsNode = true;
            row.Node.Level = 0;
            row.Style = styleBoldGruppe;
            row[colSelected.Index] = false;
            row[colNummer.Index] = string.Empty;
            switch (konteItem.Key)
            {
               case KontenTypen.Sachkonto: row[colBezeichnung.Index] = "Sachkonten"; break;
               case KontenTypen.Debitor: row[colBezeichnung.Index] = "Debitoren"; break;
               case KontenTypen.Kreditor: row[colBezeichnung.Index] = "Kreditoren"; break;
            }

            foreach (var konto in konteItem)
            {
               var rowKonto = grid.Rows.Add();
               rowKonto.IsNode = true;
               rowKonto.Node.Level = 1;
               rowKonto.UserData = konto;
               rowKonto[colSelected.Index] = false;
               rowKonto[colNummer.Index] = konto.DisplayNummer;
               rowKonto[colBezeichnung.Index] = konto.BezeichnungFibu;
               // Recomputes the group row after each account is added, so each group row ends up
               // unchecked.
               SetParentsCheckState(rowKonto);
            }
         }
         updateState = UpdateStates.None;
         // The tree was built all unchecked, so the range passed in is applied to it here.
         StartSetChecked();
      }

      /// <summary>
      /// The dialog's result is the range text itself, not a list of accounts.
      /// </summary>
      public string? Selected => bereichTxt.Text;

      /// <summary>
      /// Runs only while StartSetBereich holds the Bereich state. Numbers are taken in grid order,
      /// and a run of three or more numbers that each rise by one collapses to first-last. Example:
      /// 10, 11, 12, 20 gives found = 3 for i = 0, so 10-12 is written, i jumps to 2, and 20
      /// follows on its own. A pair such as 10, 11 stays as two separate entries, because i + 2
      /// &lt; found needs at least three numbers.
      /// </summary>
      private void SetBereich()
      {
         if (updateState != UpdateStates.Bereich)
            return;

         List<string> konteTxt = new();
         foreach (Row row in grid.Rows)
         {
            if (row.UserData is IKontoSimple konto &&
                row[colSelected.Index] is bool isSelected && isSelected)
               konteTxt.Add(konto.DisplayNummer);
         }
         string text = string.Empty;
         for (int i = 0; i < konteTxt.Count; i++)
         {
            if (i >= konteTxt.Count - 1)
               text = text.AppendText(";") + konteTxt[i];
            else
            {
               int found = i + 1;
               for (; found < konteTxt.Count; found++)
               {
                  if (long.TryParse(konteTxt[found - 1], out long konteLast)
                     && long.TryParse(konteTxt[found], out long konteNext)
                     && konteLast + 1 != konteNext)
                     break;
               }
               if ((i + 2) < found)
               {
                  text = text.AppendText(";") + konteTxt[i] + "-" + konteTxt[found - 1];
                  i = found - 1;
               }
               else
                  text = text.AppendText(";") + konteTxt[i];
            }
         }
         bereichTxt.Text = text;
      }

      /// <summary>
      /// Runs only while StartSetChecked holds the Checked state. An empty text yields an empty id
      /// set, which clears every account.
      /// </summary>
      private void SetChecked()
      {
         if (updateState != UpdateStates.Checked)
            return;

         HashSet<long> selectedIds = new();
         if (!string.IsNullOrEmpty(bereichTxt.Text))
            selectedIds = ReportUtils.GetItemsFromBereich(konten, bereichTxt.Text)
               .Keys.ToHashSet();

         // Redraw is turned off only if it was on, and the finally block restores it even when
         // parsing or updating throws.
         bool oldRedraw = grid.Redraw;
         if (grid.Redraw)
            grid.Redraw = false;
         try
         {
            foreach (Row row in grid.Rows)
            {
               if (row.UserData is IKontoSimple konto)
               {
                  // Rows that already match are skipped, so unchanged rows do not raise cell
                  // events or rework their parents.
                  if (row[colSelected.Index] is bool isSelected && isSelected == selectedIds.Contains(konto.Id))
                     continue;
                  row[colSelected.Index] = selectedIds.Contains(konto.Id);
                  SetParentsCheckState(row);
               }
            }
         }
         finally
         {
            if (oldRedraw != grid.Redraw)
               grid.Redraw = oldRedraw;
         }
      }

      private void AbbrBn_Click(object? sender, EventArgs e)
      {
         Close();
      }

      private void UeberBn_Click(object? sender, EventArgs e)
      {
         DialogResult = DialogResult.OK;
         Close();
      }

      /// <summary>
      /// Copies the row's value to the rows that follow it, as long as they are deeper in the tree.
      /// A null value from a grayed row is copied as false.
      /// </summary>
      private void SetChildsCheckState(Row r)
      {
         bool selected = r[colSelected.Index] is bool selectedValue ? selectedValue : false;
         int childIndex = r.Index + 1;
         while (childIndex < grid.Rows.Count)
         {
            Row rowChild = grid.Rows[childIndex];
            if (rowChild.IsNode == false || rowChild.Node.Level <= r.Node.Level)
               break;
            rowChild[colSelected.Index] = selected;
            childIndex++;
         }
      }

      /// <summary>
      /// Finds the sibling block of r by scanning up and down through rows at r's level or deeper.
      /// The row just above the first sibling is taken as the parent. The parent becomes true if
      /// all siblings are true, false if all are false, and null with a grayed check otherwise, and
      /// the same step then repeats one level up.
      /// </summary>
      private void SetParentsCheckState(Row r)
      {
         if (r.IsNode == false || r.Node.Level < 1)
            return;
         int scanIndexStart = r.Index;
         for (int index = r.Index - 1; index >= 0; index--)
         {
            Row rowParent = grid.Rows[index];
            if (rowParent.IsNode == false || rowParent.Node.Level < r.Node.Level)
               break;
            if (rowParent.Node.Level == r.Node.Level)
               scanIndexStart = index;
         }
         if (scanIndexStart < 0)
            return;
         Row parent = grid.Rows[scanIndexStart - 1];
         if (parent.IsNode == false || parent.Node.Level >= r.Node.Level)
            return;
         int scanIndexEnd = r.Index;
         for (int index = r.Index + 1; index < grid.Rows.Count; index++)
         {
            Row rowParent = grid.Rows[index];
            if (rowParent.IsNode == false || rowParent.Node.Level < r.Node.Level)
               break;
            if (rowParent.Node.Level == r.Node.Level)
               scanIndexEnd = index;
         }

         bool oneChecked = false;
         bool oneUnchecked = false;
         for (int index = scanIndexStart; index <= scanIndexEnd; index++)
         {
            Row rowChild = grid.Rows[index];
            // Rows deeper than r and siblings holding null do not count toward the parent's state.
            if (rowChild.IsNode && r[colSelected.Index] is bool rValue && rowChild.Node.Level == r.Node.Level)
            {
               if (rowChild[colSelected.Index] is bool value)
               {
                  oneChecked |= value;
                  oneUnchecked = oneUnchecked || !value;
               }
            }
         }
         if (oneChecked && !oneUnchecked)
         {
            parent[colSelected.Index] = true;
            grid.SetCellCheck(parent.Index, colSelected.Index, CheckEnum.Checked);
         }
         else if (oneUnchecked && !oneChecked)
         {
            parent[colSelected.Index] = false;
            grid.SetCellCheck(parent.Index, colSelected.Index, CheckEnum.Unchecked);
         }
         else
         {
            parent[colSelected.Index] = null;
            grid.SetCellCheck(parent.Index, colSelected.Index, CheckEnum.TSGrayed);
         }
         SetParentsCheckState(parent);
      }

      /// <summary>
      /// Looks for an account by exact number or by case-insensitive part of its name. The search
      /// starts below the current row and wraps to the top once. Group rows are skipped, since they
      /// carry no account.
      /// </summary>
      private void SearchPanel_DoSearch(object? sender, EventArgs e)
      {
         string search = searchPanel.Text.Trim();
         if (String.IsNullOrEmpty(search))
            return;
         int startIndex = grid.Row + 1;
         int runCount = 0;
         while (runCount < 2)
         {
            while (startIndex < grid.Rows.Count)
            {
               if (grid.Rows[startIndex].UserData is IKontoSimple konto &&
                  (konto.DisplayNummer == search ||
                  konto.BezeichnungFibu.IndexOf(search, StringComparison.OrdinalIgnoreCase) > -1))
               {
                  grid.Rows[startIndex].Node.EnsureVisible();
                  grid.Rows[startIndex].Node.Select();
                  return;
               }
               startIndex++;
            }
            startIndex = 0;
            runCount++;
         }
      }

      private void Grid_AfterEdit(object? sender, RowColEventArgs e)
      {
         if (e.Row < 0 || e.Col < 0)
            return;
         Row r = grid.Rows[e.Row];
         if (e.Col == colSelected.Index && r.IsNode)
         {
            // A grayed group row holds null. After a click, its new check state is turned back
            // into a bool so it can be pushed down to the children.
            if (r[colSelected.Index] is not bool)
            {
               switch (grid.GetCellCheck(r.Index, colSelected.Index))
               {
                  case CheckEnum.Checked:
                  case CheckEnum.TSChecked:
                     r[colSelected.Index] = true;
                     grid.SetCellCheck(r.Index, colSelected.Index, CheckEnum.Checked);
                     break;
                  case CheckEnum.Unchecked:
                  case CheckEnum.TSUnchecked:
                     r[colSelected.Index] = false;
                     grid.SetCellCheck(r.Index, colSelected.Index, CheckEnum.Unchecked);
                     break;
               }
            }
            // Holding DoNothing while propagating keeps the many CellChanged events from
            // rebuilding the text once per row. The text is then rebuilt once here.
            bool doNothing = false;
            if (updateState == UpdateStates.None)
            {
               doNothing = true;
               updateState = UpdateStates.DoNothing;
            }
            SetChildsCheckState(r);
            SetParentsCheckState(r);
            if (doNothing)
               updateState = UpdateStates.None;
            StartSetBereich();
         }
      }

      /// <summary>
      /// Catches checkbox changes that happen outside AfterEdit. These are ignored while a sync is
      /// running.
      /// </summary>
      private void Grid_CellChanged(object? sender, RowColEventArgs e)
      {
         if (e.Row < 0 || e.Col < 0)
            return;
         if (e.Col == colSelected.Index)
            StartSetBereich();
      }

      private void BereichTxt_TextChanged(object? sender, EventArgs e)
      {
         StartSetChecked();
      }

      /// <summary>
      /// Only starts from idle. This stops the cell writes in SetChecked from starting SetBereich
      /// through CellChanged.
      /// </summary>
      private void StartSetChecked()
      {
         if (updateState == UpdateStates.None)
         {
            updateState = UpdateStates.Checked;
            SetChecked();
            updateState = UpdateStates.None;
         }
      }

      /// <summary>
      /// Only starts from idle. This stops the text written in SetBereich from starting SetChecked
      /// through TextChanged.
      /// </summary>
      private void StartSetBereich()
      {
         if (updateState == UpdateStates.None)
         {
            updateState = UpdateStates.Bereich;
            SetBereich();
            updateState = UpdateStates.None;
         }
      }

      protected override void Dispose(bool disposing)
      {
         if (disposing)
         {
            konten = null;
            if (components != null)
               components.Dispose();
         }
         base.Dispose(disposing);
      }
   }
}
