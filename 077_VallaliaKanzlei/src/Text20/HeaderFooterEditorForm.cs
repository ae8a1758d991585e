/*
 * Lets the user browse, create, copy, edit, delete, export and import header and footer
 * definitions for one central drive and one archive, on two pages of a tab control. OnShown checks
 * the permission, loads the shared Kuerzel collection, fills the program filter list and then
 * calls LoadHeaderFooter, which rebuilds the start list for the selected header or footer tab and
 * refreshes the read-only preview. Ticking filter entries restarts a 200 ms timer whose tick
 * reloads the list, and each edit in the header/footer control restarts a 600 ms timer whose tick
 * regenerates the text-control preview, so bursts of changes cause one reload or one regeneration.
 * Rows cache their fully loaded HeaderFooter until the list is rebuilt, and the saved flag turns
 * any later close into DialogResult.OK.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using C1.Win.C1FlexGrid;
using Vallalia.Beratung;
using Vallalia.Common;
using Vallalia.ComponentModel;
using Vallalia.Kanzlei.Text;
using Vallalia.Security;
using DrariRia;

namespace Vallalia.Kanzlei.Text20
{
  internal partial class HeaderFooterEditorForm : Form
  {
    /// <summary>
    /// Row object for the start grid built from an id/description pair of the manager's simple
    /// list; the full HeaderFooter is attached later by CheckLoadHeaderFooter, so each row loads it
    /// at most once until LoadHeaderFooter creates new rows.
    /// </summary>
    private sealed class DisplayHeaderFooter
    {
      readonly KeyValuePair<long, string> kvp;

      internal DisplayHeaderFooter(KeyValuePair<long, string> kvp)
      {
        this.kvp = kvp;
      }

      public long Id
      {
        get { return this.kvp.Key; }
      }

      public string Bezeichnung
      {
        get { return this.kvp.Value; }
      }

      /// <summary>
      /// Nur zum Zwischenspeichern der geladenen Kopf-/Fußzeile.
      /// </summary>
      public HeaderFooter HeaderFooter { get; set; }
    }

    /// <summary>
    /// Null when the grid has no current row (Row below 0) or when the current row's bound object
    /// is not a DisplayHeaderFooter.
    /// </summary>
    HeaderFooterEditorForm.DisplayHeaderFooter StartSelected
    {
      get
      {
        if (this.startGrid.Row < 0)
          return null;
        return this.startGrid.Rows[this.startGrid.Row].DataSource as DisplayHeaderFooter;
      }
    }

    /// <summary>
    /// True only while the footer tab is selected; any other state, including no selection, counts
    /// as header.
    /// </summary>
    bool StartIsFooter
    {
      get { return (object.ReferenceEquals(this.startTabControl.SelectedTab, this.startFooterPage)); }
    }

    private readonly string laufwerk;
    private readonly ArchivKennzeichnen archivKz;
    /// <summary>
    /// Set after a successful save and never reset; OnFormClosing turns it into DialogResult.OK.
    /// </summary>
    private bool saved = false;
    /// <summary>
    /// True for every authentication mode other than ClassicSachbearbeiter; blocks file export and
    /// import.
    /// </summary>
    private bool aspMode = false;
    /// <summary>
    /// Caches client number to the id from FindMandant, including 0 for unknown numbers, so
    /// repeated previews with the same number skip the lookup.
    /// </summary>
    readonly Dictionary<uint, long> previewMnrIds;
    readonly Vallalia.Common.BindingListView<DisplayHeaderFooter> startList;
    readonly Vallalia.Common.BindingListView<FilterProgramm> startFilterProgList;
    /// <summary>
    /// Loaded once in OnShown and shared by both header/footer controls, the edit preview and the
    /// client parsing.
    /// </summary>
    Vallalia.Beratung.BausteinKuerzelCollection headerFooterKuerzel;

    /// <summary>
    /// Controls are created before the arguments are checked, so an ArgumentException for an empty
    /// drive or ArchivKennzeichnen.None is thrown from a form whose components already exist.
    /// </summary>
    public HeaderFooterEditorForm(string laufwerk, ArchivKennzeichnen archivKz)
    {
      this.InitializeComponent();

      if (String.IsNullOrEmpty(laufwerk))
        throw new ArgumentException("Kein Zentrallaufwerk angegeben.", "laufwerk");
      if (archivKz == ArchivKennzeichnen.None)
        throw new ArgumentException("Kein Archiv angegeben.", "archivKz");

      this.Font = SystemFonts.MessageBoxFont;
      this.laufwerk = laufwerk;
      this.archivKz = archivKz;
      this.aspMode = (AuthContext.Mode != AuthenticationMode.ClassicSachbearbeiter);

      this.editPreviewTextControl.AllowUndo = false;
      this.editPreviewTextControl.ReadOnly = true;
      this.editPreviewTextControl.InternalControl.HideSelection = true;
      this.editPreviewTextControl.InternalControl.ZoomFactor = 80;
      this.editPreviewTextControl.InternalControl.Tables.GridLines = this.previewGridLinesChk.Checked;
      this.editPreviewTextControl.Text = string.Empty;
      this.startPage.BackColor = base.BackColor;
      this.editPage.BackColor = base.BackColor;
      this.previewMnrIds = new Dictionary<uint, long>();

      this.startList = new Vallalia.Common.BindingListView<DisplayHeaderFooter>();
      this.startGrid.DataSource = this.startList;
      this.startFilterProgList = new Vallalia.Common.BindingListView<FilterProgramm>();
      // Any list change, such as ticking a filter checkbox, restarts the timer, so several quick
      // changes lead to a single reload 200 ms after the last one.
      this.startFilterProgList.ListChanged += (os, oe) =>
        {
          this.startFilterProgTimer.Stop();
          this.startFilterProgTimer.Start();
        };
      this.startFilterProgGrid.DataSource = this.startFilterProgList;

      // Sizes the empty preview and the editor before the form appears, and makes sure neither
      // timer is running when loading starts in OnShown.
      this.EditRefreshPageSize();
      this.EditRefreshHeaderFooterHeight();
      this.previewTimer.Stop();
      this.startFilterProgTimer.Stop();

      // Any other archive value keeps the window title set at design time.
      switch (archivKz)
      {
        case ArchivKennzeichnen.Vallalia:
          this.Text = "Kopf-/Fußzeilen einrichten - vallalia Archiv";
          break;
        case ArchivKennzeichnen.Kanzlei:
          this.Text = "Kopf-/Fußzeilen einrichten - Kanzleiarchiv";
          break;
      }
    }

    /// <summary>
    /// Refresh paints the form before the slow part; without the EditGliederungen permission a
    /// dialog is shown and the form closes without loading anything.
    /// </summary>
    protected override void OnShown(EventArgs e)
    {
      base.OnShown(e);
      this.Refresh();

      // Berechtigung prüfen
      if (!AuthContext.CheckPermission(this.laufwerk, CentralPrivilege.EditGliederungen, false))
      {
        string message = CentralPrivilege.EditGliederungen.GetAccessDeniedMessage(0);
        if (String.IsNullOrEmpty(message))
          message = "Sie besitzen nicht die erforderliche Berechtigung.";
        AccessDeniedDialog.ShowDialog(this, message);
        this.Close();
        return;
      }

      this.headerFooterKuerzel = Vallalia.Kanzlei.HeaderFooterManagement.GetKuerzelHeaderFooter(this.laufwerk);
      this.headerFooterControl.Init(this.laufwerk, this.headerFooterKuerzel);
      this.startPreview.Init(this.laufwerk, this.headerFooterKuerzel);

      // Programmliste für Filter befüllen
      var defaultRaiseListChangedEvents = this.startFilterProgList.RaiseListChangedEvents;
      // Events are suppressed while items are added so the ListChanged handler does not restart
      // the timer once per program.
      this.startFilterProgList.RaiseListChangedEvents = false;
      try
      {
        // The converter supplies the display text of each program; None is skipped and every
        // filter starts unselected.
        var dconv = new DescriptiveEnumConverter(typeof(HeaderFooterProgramms));
        foreach (HeaderFooterProgramms hfp in Enum.GetValues(typeof(HeaderFooterProgramms)))
        {
          if (hfp == HeaderFooterProgramms.None) continue;
          this.startFilterProgList.Add(new FilterProgramm(hfp, dconv.ConvertToString(hfp), false));
        }
      }
      finally
      {
        this.startFilterProgList.RaiseListChangedEvents = defaultRaiseListChangedEvents;
        if (this.startFilterProgList.RaiseListChangedEvents)
        {
          // ResetBindings updates the grid once but also raises ListChanged, which starts the
          // timer; stopping it prevents a second reload, since LoadHeaderFooter is called directly
          // below.
          this.startFilterProgList.ResetBindings();
          this.startFilterProgTimer.Stop();
        }
      }

      this.LoadHeaderFooter();
    }

    /// <summary>
    /// Once anything was saved, a close that is not cancelled reports OK, even if the user later
    /// left the editor with Abbrechen.
    /// </summary>
    protected override void OnFormClosing(FormClosingEventArgs e)
    {
      base.OnFormClosing(e);
      if (!e.Cancel)
      {
        if (this.saved)
        {
          if (this.DialogResult != DialogResult.OK)
            this.DialogResult = DialogResult.OK;
        }
      }
    }

    /// <summary>
    /// With no ticked filter, None is passed; otherwise the integer values of all ticked programs
    /// are summed into one HeaderFooterProgramms value, e.g. ticked values 2 and 8 give 10.
    /// </summary>
    void LoadHeaderFooter()
    {
      var defaultRaiseListChangedEvents = this.startList.RaiseListChangedEvents;
      this.startList.RaiseListChangedEvents = false;
      try
      {
        this.startList.Clear();

        var filterSel = HeaderFooterProgramms.None;
        if (this.startFilterProgList.Any(x => x.Selected && x.Programm != HeaderFooterProgramms.None))
          filterSel = (HeaderFooterProgramms)this.startFilterProgList.Where(x => x.Selected && x.Programm != HeaderFooterProgramms.None).Select(x => (Int32)x.Programm).Sum();

        using (var hfm = new HeaderFooterManager(this.laufwerk))
        {
          foreach (KeyValuePair<long, string> kvp in
            this.StartIsFooter ? hfm.LoadSimpleFooter(this.archivKz, filterSel) :
            hfm.LoadSimpleHeader(this.archivKz, filterSel) )
            this.startList.Add(new DisplayHeaderFooter(kvp));
        }
        // Ordinal comparison sorts by character code, so "Zeile" comes before "alt" and names
        // starting with an umlaut come after those starting with z.
        this.startList.Sort(delegate(HeaderFooterEditorForm.DisplayHeaderFooter x, HeaderFooterEditorForm.DisplayHeaderFooter y)
        {
          return string.CompareOrdinal(x.Bezeichnung, y.Bezeichnung);
        });
      }
      catch (Exception ex)
      {
        // On an error the list may be only partly filled; the finally block still restores events,
        // rebinds the grid and refreshes the start preview.
        ExceptionHandler.Show(this, ex);
      }
      finally
      {
        this.startList.RaiseListChangedEvents = defaultRaiseListChangedEvents;
        if (this.startList.RaiseListChangedEvents)
        {
          this.startList.ResetBindings();
        }
        this.StartRefreshPreview();
      }
    }

    /// <summary>
    /// Prepares an empty definition for the tab chosen on the start page and this form's archive;
    /// existing preview headers and footers are removed so EditRefreshPreview adds only the one
    /// matching the new definition.
    /// </summary>
    private void startNewBn_Click(object sender, EventArgs e)
    {
      this.tabControl.SelectedTab = this.editPage;
      this.headerFooterControl.Clear();
      this.headerFooterControl.CurrentHeaderFooter.IsFooter = this.StartIsFooter;
      this.headerFooterControl.CurrentHeaderFooter.ArchivKz = this.archivKz;

      this.editPreviewTextControl.InternalControl.HeadersAndFooters.RemoveAll();
      this.EditRefreshPageSize();
      this.EditRefreshPreview();
      this.EditRefreshHeaderFooterHeight();
    }

    /// <summary>
    /// Copies a definition picked in the selection dialog; id 0 and a fresh Kenner detach the copy
    /// from its source, and the archive is forced to this form's archive.
    /// </summary>
    private void startCopyBn_Click(object sender, EventArgs e)
    {
      HeaderFooter hf = null;
      if (!HeaderFooterManagement.ShowDialogSelection(this, this.laufwerk, this.StartIsFooter, false, ref hf))
        return;

      hf.Id = 0;
      hf.Kenner = Guid.NewGuid();
      hf.Bezeichnung = hf.Bezeichnung + "-Kopie";
      hf.ArchivKz = this.archivKz;

      this.ShowEdit(hf);
    }

    /// <summary>
    /// Also wired to a double click on the start grid.
    /// </summary>
    private void startLoadBn_Click(object sender, EventArgs e)
    {
      if (this.StartSelected == null)
        MessageBox.Show(this, "Sie müssen eine Kopf-/Fußzeile für die Bearbeitung auswählen.", "Kopf-/Fußzeile auswählen",
          MessageBoxButtons.OK, MessageBoxIcon.Information);
      else
        this.ShowEdit(this.CheckLoadHeaderFooter(this.StartSelected));
    }

    /// <summary>
    /// Resets the language choice before displaying, then clears and rebuilds the preview in the
    /// same order as for a new definition: page size, content, editor height.
    /// </summary>
    private void ShowEdit(HeaderFooter hf)
    {
      this.tabControl.SelectedTab = this.editPage;
      this.headerFooterControl.LanguageCulture = null;
      this.headerFooterControl.Display(hf);

      this.editPreviewTextControl.InternalControl.HeadersAndFooters.RemoveAll();
      this.EditRefreshPageSize();
      this.EditRefreshPreview();
      this.EditRefreshHeaderFooterHeight();
    }

    private void startAbbrBn_Click(object sender, EventArgs e)
    {
      this.Close();
    }

    /// <summary>
    /// A missing definition does nothing and an empty name is refused; after a successful save the
    /// Abbrechen click returns to the start page and reloads the list, while a failure keeps the
    /// user on the edit page.
    /// </summary>
    private void editSpeichernBn_Click(object sender, EventArgs e)
    {
      if (this.headerFooterControl.CurrentHeaderFooter == null)
        return;

      if (String.IsNullOrEmpty(this.headerFooterControl.CurrentHeaderFooter.Bezeichnung))
      {
        MessageBox.Show(this, "Bitte eine Bezeichnung angeben.", "Bezeichnung angeben", MessageBoxButtons.OK, MessageBoxIcon.Information);
        return;
      }

      try
      {
        using (HeaderFooterManager hfm = new HeaderFooterManager(this.laufwerk))
          hfm.SaveHeaderFooter(this.headerFooterControl.CurrentHeaderFooter);
        this.saved = true;
        this.editAbbrBn.PerformClick();
        return;
      }
      catch (Exception ex)
      {
        ExceptionHandler.Show(this, ex);
      }
    }

    /// <summary>
    /// Returns to the start page without saving and rebuilds the list, which also drops the cached
    /// HeaderFooter objects of the rows.
    /// </summary>
    private void editAbbrBn_Click(object sender, EventArgs e)
    {
      this.tabControl.SelectedTab = this.startPage;
      this.headerFooterControl.Clear();
      this.LoadHeaderFooter();
    }

    /// <summary>
    /// The client number must parse as a nonzero unsigned integer, so empty text, "0", "-5" or
    /// "abc" show the hint and stop.
    /// </summary>
    private void editPreviewMandantBn_Click(object sender, EventArgs e)
    {
      uint mnr;
      if (String.IsNullOrEmpty(this.editPreviewMandantTxt.Text) ||
        !UInt32.TryParse(this.editPreviewMandantTxt.Text, out mnr) ||
        mnr == 0)
      {
        MessageBox.Show(this, "Sie müssen eine gültige Mandantennummer eingeben anhand derer die Kürzel ihre Daten liefern sollen.",
          "Keine Mandantennummer angegeben.", MessageBoxButtons.OK, MessageBoxIcon.Information);
        return;
      }

      try
      {
        long mnrId;
        if (!this.previewMnrIds.TryGetValue(mnr, out mnrId))
        {
          using (MandantManager mm = new MandantManager(this.laufwerk))
            mnrId = mm.FindMandant((Int32)mnr);

          this.previewMnrIds.Add(mnr, mnrId);
        }

        // An id of 0 means no client was found for that number.
        if (mnrId == 0)
        {
          MessageBox.Show(this, "Zu der angegebenen Mandantennummer konnte kein Mandant in den neuen STAMMDATEN ermittelt werden.",
            "Ungültige Mandantennummer angegeben.", MessageBoxButtons.OK, MessageBoxIcon.Information);
          return;
        }

        // Fills the Kuerzel in the preview text control with that client's data as of today.
        using (ParseBaustein20 baustein = Baustein.GetBausteinPg<ParseBaustein20>(this, this.laufwerk,
          mnrId, DateTime.Today, DateTime.Today, true, this.headerFooterKuerzel))
        {
          baustein.ParseTxTextControl(this.editPreviewTextControl);
        }
      }
      catch (Exception ex)
      {
        ExceptionHandler.Show(this, ex);
      }
    }

    /// <summary>
    /// Stops itself so the preview is regenerated once, 600 ms after the last edit.
    /// </summary>
    private void previewTimer_Tick(object sender, EventArgs e)
    {
      this.previewTimer.Stop();
      this.EditRefreshPreview();
    }

    private void previewGridLinesChk_CheckedChanged(object sender, EventArgs e)
    {
      this.editPreviewTextControl.InternalControl.Tables.GridLines = this.previewGridLinesChk.Checked;
    }

    /// <summary>
    /// Without a section in the preview there is nothing to reformat.
    /// </summary>
    private void previewLandscapeChk_CheckedChanged(object sender, EventArgs e)
    {
      if (this.editPreviewTextControl.InternalControl.Sections.GetItem() != null)
      {
        this.EditRefreshPageSize();
        this.EditRefreshPreview();
      }
    }

    private void startTabControl_Selected(object sender, TabControlEventArgs e)
    {
      this.LoadHeaderFooter();
    }

    private void startGrid_AfterSelChange(object sender, RangeEventArgs e)
    {
      this.StartRefreshPreview();
    }

    /// <summary>
    /// Loads the full definition and its languages on first use and keeps it on the row; later
    /// calls return the cached object without touching the manager.
    /// </summary>
    private HeaderFooter CheckLoadHeaderFooter(DisplayHeaderFooter dhf)
    {
      if (dhf.HeaderFooter == null)
      {
        using (HeaderFooterManager hfm = new HeaderFooterManager(this.laufwerk))
        {
          dhf.HeaderFooter = hfm.LoadHeaderFooter(dhf.Id);
          hfm.LoadHeaderFooterLanguages(new HeaderFooter[] { dhf.HeaderFooter }, false);
        }
      }
      return dhf.HeaderFooter;
    }

    /// <summary>
    /// The focused control is remembered and refocused after Display, so keyboard navigation in the
    /// grid stays where it was.
    /// </summary>
    void StartRefreshPreview()
    {
      if (this.StartSelected != null)
      {
        // Fokus der aktiven Maske merken
        Control focusedControl = null;
        Form activeForm = this.FindForm();
        if (activeForm != null)
          focusedControl = FocusManager.FindFocusedControl(activeForm);

        // Aktualisierung vornehmen
        this.startPreview.Display(this.CheckLoadHeaderFooter(this.StartSelected));

        // Fokus wieder zurück zur Maske
        if (focusedControl != null)
          focusedControl.Focus();
      }
      else
        this.startPreview.Clear();
    }

    /// <summary>
    /// Applies the checkbox orientation, fixed margins and one of two fixed page sizes to the
    /// preview's current section; does nothing when there is no section.
    /// </summary>
    void EditRefreshPageSize()
    {
      var section = this.editPreviewTextControl.InternalControl.Sections.GetItem();
      if (section != null)
      {
        section.Format.Landscape = this.previewLandscapeChk.Checked;
        section.Format.PageMargins = new System.Drawing.Printing.Margins(39, 39, 39, 39);
        if (this.previewLandscapeChk.Checked)
          section.Format.PageSize = new System.Drawing.Size(275, 1169);
        else
          section.Format.PageSize = new System.Drawing.Size(826, 292);
      }
    }

    /// <summary>
    /// Gets the header (first argument true) or footer (false) of the section, adding it if
    /// missing, and regenerates its content from the current definition, the Kuerzel and the
    /// selected language.
    /// </summary>
    void EditRefreshPreview()
    {
      var hf = this.headerFooterControl.CurrentHeaderFooter;
      if (hf == null)
        return;

      var section = this.editPreviewTextControl.Sections.GetItem();
      ITxHeaderFooter hfcol = section.HeadersAndFooters.GetItem(!hf.IsFooter, true, false);
      if (hfcol == null)
      {
        section.HeadersAndFooters.Add(!hf.IsFooter, true, false);
        hfcol = section.HeadersAndFooters.GetItem(!hf.IsFooter, true, false);
      }

      HeaderFooterManagement.GenerateTxt20HeaderFooter(this.editPreviewTextControl.InternalControl, section, hfcol, hf, this.headerFooterKuerzel, this.headerFooterControl.LanguageCulture);
    }

    void EditRefreshHeaderFooterHeight()
    {
      // Adds 8 to the requested height, e.g. a request of 157 gives 165; height is set and
      // repainted only when it differs.
      int desHeight = this.headerFooterControl.RequestedHeight + 8;
      if (this.headerFooterControl.Height != desHeight)
      {
        this.headerFooterControl.Height = desHeight;
        this.headerFooterControl.Refresh();
      }
    }

    /// <summary>
    /// Delete needs a selected row; the file submenu is disabled in ASP mode.
    /// </summary>
    private void startContextMenuStrip_Opening(object sender, System.ComponentModel.CancelEventArgs e)
    {
      this.startRemoveStripMenu.Enabled = (this.StartSelected != null);
      // Diese Funktionalität macht im Web irgendwie keinen Sinn, zumal sie mit
      // dem Dateisystem arbeitet, das im Web nicht existiert.
      this.fileStripMenu.Enabled = !this.aspMode;
    }

    /// <summary>
    /// Deletes after confirmation and removes the row without reloading; dhf.HeaderFooter is the
    /// object cached when the row became selected through StartRefreshPreview.
    /// </summary>
    private void startRemoveStripMenu_Click(object sender, EventArgs e)
    {
      DisplayHeaderFooter dhf = this.StartSelected;
      if (dhf != null)
      {
        if (MessageBox.Show(this, "Möchten Sie die ausgewählte Kopf-/Fußzeile '" + dhf.Bezeichnung + "' löschen?",
          "Kopf-/Fußzeile löschen?", MessageBoxButtons.YesNo, MessageBoxIcon.Question) != DialogResult.Yes)
        {
          return;
        }

        using (HeaderFooterManager hfm = new HeaderFooterManager(this.laufwerk))
        {
          hfm.RemoveHeaderFooter(dhf.HeaderFooter);
        }
        this.startList.Remove(dhf);
      }
    }

    /// <summary>
    /// ASP mode is refused here as well, not only by the disabled menu.
    /// </summary>
    private void saveToFileReportStripMenu_Click(object sender, EventArgs e)
    {
      if (this.aspMode)
      {
        MessageBox.Show(this, "Im ASP-Modus ist dieser Aufruf nicht möglich.", "Aufruf nicht möglich",
          MessageBoxButtons.OK, MessageBoxIcon.Information);
        return;
      }

      DisplayHeaderFooter dhf = this.StartSelected;
      if (dhf == null)
        return;

      using (SaveFileDialog sfd = new SaveFileDialog())
      {
        // Strips everything except ASCII letters, digits, space, underscore, hyphen and German
        // umlauts, e.g. "Kopf/Fuß 1" becomes "KopfFu 1" and the suggested name "kopffuss KopfFu
        // 1".
        System.Text.RegularExpressions.Regex rgx = new System.Text.RegularExpressions.Regex(
          String.Format("[^a-zA-Z 0-9_\\-äöüÄÖÜ]")); // Alles außer Buchstaben, Zahlen und erlaubte Sonderzeichen.
        string filename = rgx.Replace(dhf.Bezeichnung, String.Empty);

        sfd.OverwritePrompt = true;
        sfd.Title = "Kopf-/Fußzeile in Datei speichern";
        sfd.FileName = "kopffuss " + filename;
        sfd.Filter = String.Format("Vallalia-Binärdatei (*{0})|*{0}", ".hbf"); // Datei-Endung in Klammer, Filterphrase nach |
        if (sfd.ShowDialog(this) == DialogResult.OK)
        {
          try
          {
            HeaderFooter hf = this.CheckLoadHeaderFooter(dhf);

            HeaderFooterBinaryFile.WriteFile(sfd.FileName, hf);
            MessageBox.Show(this, "Datei wurde gespeichert.",
              "Datei wurde gespeichert", MessageBoxButtons.OK, MessageBoxIcon.Information);
            return;
          }
          catch (Exception ex)
          {
            ExceptionHandler.Show(this, ex);
          }
        }
      }
    }

    /// <summary>
    /// Imports a definition from a file into the editor only; nothing is stored until Speichern.
    /// </summary>
    private void loadFromFileReportStripMenu_Click(object sender, EventArgs e)
    {
      if (this.aspMode)
      {
        MessageBox.Show(this, "Im ASP-Modus ist dieser Aufruf nicht möglich.", "Aufruf nicht möglich",
          MessageBoxButtons.OK, MessageBoxIcon.Information);
        return;
      }

      using (OpenFileDialog ofd = new OpenFileDialog())
      {
        ofd.Title = "Kopf-/Fußzeile aus Datei laden";
        ofd.Filter = String.Format("Vallalia-Binärdatei (*{0})|*{0}", ".hbf");
        if (ofd.ShowDialog(this) == DialogResult.OK)
        {
          try
          {
            HeaderFooter hf = HeaderFooterBinaryFile.ReadFile(ofd.FileName);
            // A null result means the file is not a header/footer file.
            if (hf == null)
            {
              MessageBox.Show(this, "Die angegebene Datei ist keine Kopf-/Fußzeilen Datei.", "Keine Kopf-/Fußzeile Datei",
                MessageBoxButtons.OK, MessageBoxIcon.Information);
              return;
            }
            // A file may only be imported into the archive it was created for.
            if (hf.ArchivKz != this.archivKz)
            {
              string arch = "Unbekanntes Archiv";
              switch (hf.ArchivKz)
              {
                case ArchivKennzeichnen.Vallalia:
                  arch = "vallalia Archiv";
                  break;
                case ArchivKennzeichnen.Kanzlei:
                  arch = "Kanzleiarchiv";
                  break;
              }
              MessageBox.Show(this, String.Format("Aufruf nicht erlaubt.\r\nDie Datei wurde über das {0} erstellt und kann nur dort importiert werden.", arch),
                "Aufruf nicht erlaubt", MessageBoxButtons.OK, MessageBoxIcon.Information);
              return;
            }

            using (ManagerPool mp = new ManagerPool(this.laufwerk))
            {
              using (HeaderFooterManager hfm = new HeaderFooterManager(mp))
              {
                HeaderFooter oldHf = null;
                // Searches all of the archive's definitions, deleted ones included, for the same
                // Kenner.
                foreach (var dhf in hfm.LoadHeaderFooter(hf.ArchivKz).Values)
                {
                  if (dhf.Kenner == hf.Kenner)
                  {
                    oldHf = dhf;
                    break;
                  }
                }
                // Only an existing definition that is not deleted triggers the overwrite question;
                // declining ends the import, accepting takes over its id and marks the import
                // changed when the contents differ.
                if (oldHf != null && !oldHf.Geloescht)
                {
                  // Nachfrage ob die HeaderFooter überschrieben werden soll
                  if (MessageBox.Show(this, String.Format("Die Kopf-/Fußzeile der Datei würde die Kopf-/Fußzeile \r\n'{0}'\r\nüberschreiben.\r\n\r\nSoll die Kopf-/Fußzeile überschrieben werden?", oldHf.Bezeichnung),
                    "Kopf-/Fußzeile überschreiben?", MessageBoxButtons.YesNo, MessageBoxIcon.Question) != DialogResult.Yes)
                  {
                    return;
                  }

                  hf.Id = oldHf.Id;
                  hf.Changed = !HeaderFooter.BaseObjectEquals(hf, oldHf);
                }

                ShowEdit(hf);
                return;
              }
            }
          }
          catch (Exception ex)
          {
            ExceptionHandler.Show(this, ex);
          }
        }
      }
    }

    /// <summary>
    /// With KeyPreview on, ESC acts as Abbrechen on the edit page and as Beenden on the start page
    /// unless a control already handled it.
    /// </summary>
    protected override void OnKeyPress(KeyPressEventArgs e)
    {
      base.OnKeyPress(e);

      if (!e.Handled)
      {
        if (e.KeyChar == 0x1B) // ESC
        {
          if (this.tabControl.SelectedTab == this.editPage)
          {
            this.editAbbrBn.PerformClick();
          }
          else if (this.tabControl.SelectedTab == this.startPage)
          {
            this.startAbbrBn.PerformClick();
          }
        }
      }
    }

    /// <summary>
    /// One checkbox entry of the program filter grid; Selected raises PropertyChanged only when its
    /// value actually changes.
    /// </summary>
    private sealed class FilterProgramm : System.ComponentModel.INotifyPropertyChanged
    {
      bool selected;

      internal FilterProgramm(HeaderFooterProgramms programm, string bezeichnung, bool selected)
      {
        this.Programm = programm;
        this.Bezeichnung = bezeichnung;
        this.Selected = selected;
      }

      public HeaderFooterProgramms Programm { get; }

      public string Bezeichnung { get; }

      public bool Selected {
        get { return this.selected; }
        set
        {
          if (this.selected != value)
          {
            this.selected = value;
            this.OnPropertyChanged("Selected");
          }
        }
      }

      public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;
      private void OnPropertyChanged(String propertyName)
      {
        var pceh = this.PropertyChanged;
        if (null != pceh)
          pceh(this, new System.ComponentModel.PropertyChangedEventArgs(propertyName));
      }
    }

    /// <summary>
    /// Stops itself and reloads the list once after a burst of filter changes.
    /// </summary>
    private void StartFilterProgTimer_Tick(object sender, EventArgs e)
    {
      this.startFilterProgTimer.Stop();
      this.LoadHeaderFooter();
    }

    /// <summary>
    /// Each edit restarts the 600 ms preview timer, while the editor height is adjusted at once
    /// because the requested height can change with every edit.
    /// </summary>
    private void HeaderFooterControl_HeaderFooterChanged(object sender, EventArgs e)
    {
      this.previewTimer.Stop();
      this.previewTimer.Start();
      this.EditRefreshHeaderFooterHeight();
    }
  }
}
