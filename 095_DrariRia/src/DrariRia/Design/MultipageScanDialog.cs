using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Vallalia.Common;

namespace DrariRia.Design
{
    /// <summary>
    /// Collects the pages of a document (scanned page images picked from the scanner's folder) and a document name, written
    /// from its caller EditPersonControl (the authorisation for the power-of-attorney database). OK hands back
    /// <see cref="ImagePath"/>: the page itself for one page, a multi-page TIFF of all pages in the temp folder for several.
    /// No scanner driver is reached here (TWAIN is not part of this build). // guess: the layout
    /// </summary>
    internal class MultipageScanDialog : Form
    {
        private readonly ListBox pagesList;
        private readonly TextBox nameTextBox;

        /// <param name="laufwerk">The installation drive.</param>
        /// <param name="firmaId">The firm of the clerk, for which the document is filed.</param>
        public MultipageScanDialog(string laufwerk, long firmaId)
        {
            Laufwerk = laufwerk;
            FirmaId = firmaId;
            Text = "Dokument scannen";
            Font = SystemFonts.MessageBoxFont;
            StartPosition = FormStartPosition.CenterParent;
            MinimizeBox = false;
            ShowInTaskbar = false;
            Size = new Size(480, 420);

            var top = new FlowLayoutPanel { Dock = DockStyle.Top, AutoSize = true };
            top.Controls.Add(new Label { Text = "Dokumentname:", AutoSize = true, Margin = new Padding(3, 7, 3, 3) });
            nameTextBox = new TextBox { Width = 300 };
            top.Controls.Add(nameTextBox);
            pagesList = new ListBox { Dock = DockStyle.Fill, HorizontalScrollbar = true };

            var addButton = new Button { Text = "Seiten hinzufügen...", AutoSize = true };
            addButton.Click += AddButton_Click;
            var removeButton = new Button { Text = "Seite entfernen", AutoSize = true };
            removeButton.Click += (s, e) => { if (pagesList.SelectedIndex >= 0) pagesList.Items.RemoveAt(pagesList.SelectedIndex); };
            var okButton = new Button { Text = "OK", AutoSize = true };
            okButton.Click += OkButton_Click;
            var cancelButton = new Button { Text = "Abbrechen", AutoSize = true, DialogResult = DialogResult.Cancel };
            var buttons = new FlowLayoutPanel { FlowDirection = FlowDirection.RightToLeft, AutoSize = true, Dock = DockStyle.Bottom };
            buttons.Controls.Add(cancelButton);
            buttons.Controls.Add(okButton);
            buttons.Controls.Add(removeButton);
            buttons.Controls.Add(addButton);
            Controls.Add(pagesList);
            Controls.Add(top);
            Controls.Add(buttons);
            CancelButton = cancelButton;
        }

        public string Laufwerk { get; }

        public long FirmaId { get; }

        /// <summary>The file of the scanned document (after OK).</summary>
        public string ImagePath { get; private set; }

        /// <summary>The file name of the document, with the extension of <see cref="ImagePath"/> (after OK).</summary>
        public string DocumentName { get; private set; }

        private void AddButton_Click(object sender, EventArgs e)
        {
            using (var dlg = new OpenFileDialog { Multiselect = true, Filter = "Bilder|*.tif;*.tiff;*.png;*.jpg;*.jpeg;*.bmp|Alle Dateien|*.*" })
            {
                if (dlg.ShowDialog(this) == DialogResult.OK)
                    pagesList.Items.AddRange(dlg.FileNames.Cast<object>().ToArray());
            }
        }

        private void OkButton_Click(object sender, EventArgs e)
        {
            List<string> pages = pagesList.Items.Cast<string>().ToList();
            string name = nameTextBox.Text.Trim();
            if (pages.Count == 0 || name.Length == 0)
            {
                MessageBox.Show(this, "Bitte einen Dokumentnamen und mindestens eine Seite angeben.", Text, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return;
            }
            try
            {
                Cursor = Cursors.WaitCursor;
                ImagePath = pages.Count == 1 ? pages[0] : MergePages(pages);
                DocumentName = Path.GetFileNameWithoutExtension(name) + Path.GetExtension(ImagePath);
                DialogResult = DialogResult.OK;
                Close();
            }
            catch (Exception ex)
            {
                ExceptionHandler.Show(this, ex);
            }
            finally
            {
                Cursor = Cursors.Default;
            }
        }

        /// <summary>Writes the pages into one multi-page TIFF in the temp folder.</summary>
        private static string MergePages(IList<string> pages)
        {
            string path = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N") + ".tif");
            ImageCodecInfo tiff = ImageCodecInfo.GetImageEncoders().First(c => c.MimeType == "image/tiff");
            var images = pages.Select(p => Image.FromFile(p)).ToList();
            try
            {
                using (var first = new EncoderParameters(1))
                using (var next = new EncoderParameters(1))
                using (var flush = new EncoderParameters(1))
                {
                    first.Param[0] = new EncoderParameter(Encoder.SaveFlag, (long)EncoderValue.MultiFrame);
                    next.Param[0] = new EncoderParameter(Encoder.SaveFlag, (long)EncoderValue.FrameDimensionPage);
                    flush.Param[0] = new EncoderParameter(Encoder.SaveFlag, (long)EncoderValue.Flush);
                    images[0].Save(path, tiff, first);
                    for (int i = 1; i < images.Count; i++)
                        images[0].SaveAdd(images[i], next);
                    images[0].SaveAdd(flush);
                }
            }
            finally
            {
                images.ForEach(i => i.Dispose());
            }
            return path;
        }
    }
}
