/*
 * Shows one file at a time in PreviewBox and deletes the previously shown file through
 * TempFileManager before it shows the next one. ShowPreview runs its work synchronously on the
 * dispatcher thread. Closing the window calls ShowPreview with null, so the last file is cleared
 * and removed too.
 */
using System;
using Vallalia.Common.Ui;
using Vallalia.IO;

namespace Vallalia.Fibu.Payments.UI.Views
{
    /// <summary>
    ///     Interaction logic for DokumentPreviewDialog.xaml
    /// </summary>
    internal partial class DokumentPreviewDialog : WindowBaseExt
    {
        /// <summary>
        /// Path of the file on display; it is set only after a preview is shown and is reset to
        /// null once that file's deletion has been attempted.
        /// </summary>
        private string currentFile;

        public DokumentPreviewDialog()
        {
            InitializeComponent();

            PreviewBox.Clear("Kein Dokument ausgewählt");
        }

        public void ShowPreview(string file)
        {
            Dispatcher.Invoke((Action)(() =>
            {
                if (!string.IsNullOrEmpty(currentFile))
                {
                    PreviewBox.Clear("Kein Dokument ausgewählt");

                    // The collection runs after the preview is cleared and before the delete is
                    // attempted; keep that order.
                    GC.Collect();

                    TempFileManager.TryDeleteFile(currentFile);
                    currentFile = null;
                }

                if (!string.IsNullOrEmpty(file))
                {
                    PreviewBox.ShowPreview(file);
                    currentFile = file;
                }
            }));
        }

        protected override void OnClosed(EventArgs e)
        {
            base.OnClosed(e);
            ShowPreview(null);
        }
    }
}
