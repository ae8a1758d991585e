/*
 * Shows a client's holdings (Darlehen and Grundstueck entries) as rows in a grid, with an editor
 * panel below that shows the detail control for the selected row. Display(Mandant) loads the
 * holdings through MandantBestaendeManager using the drive set by Initialize, and Save writes them
 * back only when they report changes. Adding, removing and loading all rebuild the grid with the
 * private Display() and then call EditBestand. Each grid row holds its holding object in UserData,
 * which is how a selection maps back to data. A row change is refused while the visible detail
 * control's DataValidating returns true.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;

using C1.Win.C1FlexGrid;
using Vallalia;

namespace DrariRia.Controls.Edit
{
  public partial class EditMdBestandControl : UserControl
  {
    private String laufwerk;
    private Mandant mandant;
    private MandantBestaende mandantBestaende;
    /// <summary>
    /// True only while Display() rebuilds the rows, so that BeforeSelChange does not block or warn
    /// about selection moves caused by the rebuild itself.
    /// </summary>
    private Boolean redraw;
    private readonly Int32 colBestand;
    private readonly Int32 colBezeichnung;
    private readonly Vallalia.ComponentModel.DescriptiveEnumConverter bestandartDesc;


    /// <summary>
    /// Default-Constructor
    /// </summary>
    public EditMdBestandControl()
    {
      InitializeComponent();

      // Column indexes are looked up once by name and then used by AddBestandRow and the
      // Bezeichnung repaint handler.
      colBestand = bestandGrid.Cols["Bestand"].Index;
      colBezeichnung = bestandGrid.Cols["Bezeichnung"].Index;

      // Adds one menu entry per MdBestandart except Keine. Only Darlehen and Grundstueck stay
      // enabled, because AddNewBestand creates only those two kinds.
      bestandartDesc = new Vallalia.ComponentModel.DescriptiveEnumConverter(typeof(MdBestandart));
      foreach (MdBestandart art in Enum.GetValues(typeof(MdBestandart)))
      {
        if (art != MdBestandart.Keine)
        {
          BestandToolStripMenuItem toolStripItem = new BestandToolStripMenuItem(
            bestandartDesc.ConvertToString(art),
            art,
            null,
            addBestandToolStripDropDownButton_Click);
          if (art != MdBestandart.Darlehen && art != MdBestandart.Grundstueck)
            toolStripItem.Enabled = false;
          addBestandToolStripDropDownButton.DropDownItems.Add(toolStripItem);
        }
      }
    }

    /// <summary>
    /// Initialize the component by giving necessary data.
    /// </summary>
    public void Initialize(String laufwerk)
    {
      // Both null and empty strings are rejected.
      if (String.IsNullOrEmpty(laufwerk))
        throw new ArgumentNullException("laufwerk");
      this.laufwerk = laufwerk;
    }


    internal Boolean Changed
    {
      get
      {
        // Before the first Display nothing is loaded, so this counts as unchanged.
        if (mandantBestaende == null)
          return false;
        return mandantBestaende.Changed;
      }
    }


    private MdBestandBase SelectedBestand
    {
      get
      {
        // Row is -1 when nothing is selected. A row without a holding in UserData also yields
        // null.
        if (bestandGrid.Row > -1)
          return bestandGrid.Rows[bestandGrid.Row].UserData as MdBestandBase;
        return null;
      }
    }


    internal Boolean SelectionChangeable
    {
      get
      {
        // Each branch asks only the editor that matches the selected holding's type. If there is
        // no selection or the type is different, the selection may always change.
        if (SelectedBestand is MdBestandDarlehen)
        {
          if (editMdBestandDarlehenControl.DataValidating())
            return false;
        }
        else if (SelectedBestand is MdBestandGrundstueck)
        {
          if (editMdBestandGrundstueckControl.DataValidating())
            return false;
        }
        return true;
      }
    }


    public void Display(Mandant mandant)
    {
      if (mandant == null || mandant.Id == 0)
        throw new ArgumentNullException("mandant");

      // If the same client id is already shown, this returns without reloading, so unsaved edits
      // in mandantBestaende are kept.
      if (this.mandant != null && this.mandant.Id == mandant.Id)
        return;
      this.mandant = mandant;
      editMdBestandDarlehenControl.Initialize(laufwerk);
      editMdBestandGrundstueckControl.Initialize(laufwerk, mandant.Id);
      mandantBestaende = MandantBestaendeManager.Load(laufwerk, this.mandant);

      Display();

      // After the rebuild, the grid's current row decides which editor opens. With no row
      // selected, EditBestand is not called.
      MdBestandBase bestandBase = SelectedBestand;
      if (bestandBase != null)
        EditBestand(bestandBase);
    }


    private void Display()
    {
      // Setting Rows.Count to Fixed removes every data row but keeps the header. Darlehen rows are
      // always listed before Grundstueck rows.
      redraw = true;
      bestandGrid.Redraw = false;
      bestandGrid.Rows.Count = bestandGrid.Rows.Fixed;
      foreach (MdBestandDarlehen bestand in mandantBestaende.Darlehen)
        AddBestandRow(bestand);
      foreach (MdBestandGrundstueck grundstueck in mandantBestaende.Grundstueck)
        AddBestandRow(grundstueck);
      bestandGrid.Redraw = true;
      redraw = false;
    }


    private void EditBestand(MdBestandBase bestand)
    {
      this.SuspendLayout();
      // Both editors are hidden first, so at most one is visible afterwards. A null holding or one
      // of another type leaves both hidden.
      editMdBestandDarlehenControl.Visible    = false;
      editMdBestandGrundstueckControl.Visible    = false;

      if (bestand is MdBestandDarlehen)
      {
        editMdBestandDarlehenControl.Visible = true;
        editMdBestandDarlehenControl.Display((MdBestandDarlehen)bestand);
      }
      else if (bestand is MdBestandGrundstueck)
      {
        editMdBestandGrundstueckControl.Visible = true;
        editMdBestandGrundstueckControl.Display((MdBestandGrundstueck)bestand);
      }
      this.ResumeLayout();
    }


    private void AddBestandRow(MdBestandBase bestandBase)
    {
      // Holdings flagged Geloescht stay in the collection but get no row.
      if (bestandBase.Geloescht)
        return;

      Row newRow = bestandGrid.Rows.Add();
      if (bestandBase is MdBestandDarlehen)
        newRow[colBestand] = bestandartDesc.ConvertToString(MdBestandart.Darlehen);
      else if (bestandBase is MdBestandGrundstueck)
        newRow[colBestand] = bestandartDesc.ConvertToString(MdBestandart.Grundstueck);
      newRow[colBezeichnung] = bestandBase.Bezeichnung;
      newRow.UserData = bestandBase;
    }


    private void SelectBestand(MdBestandBase bestandBase)
    {
      foreach (Row row in bestandGrid.Rows)
      {
        MdBestandBase div = row.UserData as MdBestandBase;
        // The match is by object reference. If no row holds the holding, the selection is left
        // unchanged.
        if (div != null && div == bestandBase)
        {
          bestandGrid.Select(row.Index, colBestand, true);
          return;
        }
      }
    }


    private void AddNewBestand(MdBestandart art)
    {
      // No new holding is created while the current editor still reports incomplete data.
      if (!SelectionChangeable)
      {
        ShowMissingDataMessageBox();
        return;
      }

      MdBestandBase bestandBase = null;
      switch (art)
      {
      case MdBestandart.Darlehen:
        bestandBase = mandantBestaende.AddNewDarlehen();
        break;
      case MdBestandart.Grundstueck:
        bestandBase = mandantBestaende.AddNewGrundstueck();
        break;
      }

      // EditBestand is called explicitly because AfterSelChange only switches editors when the row
      // index changes. If the new row lands on the previously selected index, that event would not
      // open it.
      if (bestandBase != null)
      {
        Display();
        SelectBestand(bestandBase);
        EditBestand(bestandBase);
      }
    }


    private void RemoveBestand(MdBestandBase bestand)
    {
      if (bestand != null)
      {
        DialogResult result = MessageBox.Show(this,
          "Sind Sie sicher das Sie den Bestand mit der Bezeichnung \"" + bestand.Bezeichnung + "\" entfernen möchten?",
          "Bestand entfernen",
          MessageBoxButtons.YesNo,
          MessageBoxIcon.Question);
        if (result == DialogResult.Yes)
        {
          // A holding with Id > 0 is kept and only flagged, so AddBestandRow hides it. One with Id
          // 0 or less is removed from the collection outright.
          if (bestand.Id > 0)
            bestand.Geloescht = true;
          else
            mandantBestaende.Remove(bestand);

          Display();

          // After the rebuild, whichever row the grid now points at is opened in its editor.
          MdBestandBase bestandBase = SelectedBestand;
          if (bestandBase != null)
            EditBestand(bestandBase);
        }
      }
    }


    internal void Save()
    {
      // Nothing is written when nothing was loaded or nothing changed.
      if (Changed)
        MandantBestaendeManager.Save(laufwerk, mandantBestaende);
    }


    private void addBestandToolStripDropDownButton_Click(Object sender, EventArgs e)
    {
      BestandToolStripMenuItem menuItem = sender as BestandToolStripMenuItem;
      // The drop-down button itself also routes its Click here. The cast fails for it, so only
      // menu entries add holdings.
      if (menuItem != null && menuItem.Bestandart != MdBestandart.Keine)
      {
        AddNewBestand(menuItem.Bestandart);
      }
    }


    private void removeBestandToolStripButton_Click(Object sender, EventArgs e)
    {
      MdBestandBase bestandBase = SelectedBestand;
      if (bestandBase != null)
        RemoveBestand(bestandBase);
    }


    private void bestandGrid_AfterSelChange(Object sender, RangeEventArgs e)
    {
      // Only a change of row switches the editor; moving between columns within the same row does
      // not.
      if (e.OldRange.r1 != e.NewRange.r1)
        EditBestand(SelectedBestand);
    }


    private void bestandGrid_BeforeSelChange(Object sender, RangeEventArgs e)
    {
      // The check is skipped during a rebuild, because redraw is true then.
      if (!redraw && !SelectionChangeable)
      {
        ShowMissingDataMessageBox();
        e.Cancel = true;
      }
    }


    private void ShowMissingDataMessageBox()
    {
      MessageBox.Show(this,
        "Bitte vervollständigen Sie zuerst die Angaben, bevor Sie einen anderen Bestand bearbeiten/hinzufügen.",
        "Fehlende Angaben",
        MessageBoxButtons.OK,
        MessageBoxIcon.Warning);
    }


    private void repaintBezeichnung_BezeichnungChanged(Object sender, EventArgs e)
    {
      // Raised by either editor when its Bezeichnung changes. The new text is copied into the
      // Bezeichnung cell of the current row.
      if (bestandGrid.Row > -1)
      {
        MdBestandBase bestandBase = bestandGrid.Rows[bestandGrid.Row].UserData as MdBestandBase;
        if (bestandBase != null)
          bestandGrid.Rows[bestandGrid.Row][colBezeichnung] = bestandBase.Bezeichnung;
      }
    }


    #region BestandToolStripMenuItem

    /// <summary>
    /// A menu entry that remembers which MdBestandart it creates, so the shared click handler knows
    /// which kind to add.
    /// </summary>
    internal class BestandToolStripMenuItem : ToolStripMenuItem
    {
      private readonly MdBestandart bestandart;


      public BestandToolStripMenuItem(String text, MdBestandart art, System.Drawing.Image image, EventHandler onClick)
        : base(text, image, onClick)
      {
        bestandart = art;
      }


      public MdBestandart Bestandart
      {
        get { return bestandart; }
      }
    }

    #endregion
  }
}
