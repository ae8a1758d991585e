/*
 * Dialog for choosing a report file: after the form is shown it loads the list control with files
 * from both archives and preselects the starting id. Übernehmen, or a double-click on the list,
 * keeps the dialog open until a file is selected, then closes with OK. Keine closes with OK and a
 * null SelectedFile, so callers must check both values.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using Vallalia.Common;
using Vallalia.Rechnungswesen.Design;

namespace Vallalia.Rechnungswesen
{
  internal partial class FileReportSelectionForm : PositionedForm
  {
    /// <summary>
    /// Only values above zero are applied as a preselection.
    /// </summary>
    private readonly long onStartSelectedFileId;
    private ReportFileSimple selectedFile;

    public FileReportSelectionForm(bool visibleKeineButton, long selectedFileId)
    {
      this.InitializeComponent();
      this.Font = SystemFonts.MessageBoxFont;
      this.AcceptButton = ueberBn;
      this.CancelButton = abbrBn;
      this.onStartSelectedFileId = selectedFileId;
      this.keineBn.Visible = visibleKeineButton;
    }

    public ReportFileSimple SelectedFile
    {
      get { return this.selectedFile; }
    }

    protected override void OnShown(EventArgs e)
    {
      base.OnShown(e);
      // Paints the form before the load so the dialog is visible under the wait cursor.
      this.Refresh();
      try
      {
        this.Cursor = Cursors.WaitCursor;
        this.reportListControl.LoadAndDisplay(new[] { ArchivKennzeichnen.Vallalia, ArchivKennzeichnen.Kanzlei });
        if (this.onStartSelectedFileId > 0L)
          this.reportListControl.SelectedFileId = this.onStartSelectedFileId;
      }
      catch (Exception exc)
      {
        ExceptionHandler.Show(this, exc);
        // A failed load closes the dialog without setting OK.
        this.Close();
      }
      finally
      {
        this.Cursor = Cursors.Default;
      }
    }

    private void abbrBn_Click(object sender, EventArgs e)
    {
      this.Close();
    }

    private void ueberBn_Click(object sender, EventArgs e)
    {
      this.selectedFile = this.reportListControl.SelectedFile;
      if (this.selectedFile == null)
      {
        MessageBox.Show(this, "Sie haben keinen Report ausgewählt.", "Keinen Report ausgewählt", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
      }
      else
      {
        this.DialogResult = DialogResult.OK;
        this.Close();
      }
    }

    private void keineBn_Click(object sender, EventArgs e)
    {
      // Clears any earlier choice so an OK result means "no report".
      this.selectedFile = null;
      this.DialogResult = DialogResult.OK;
      this.Close();
    }
  }
}
