using System;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using Vallalia.Common;

namespace DrariRia.Design
{
    /// <summary>
    /// Shows a stored document file: pictures in a picture box, text files as read-only text, any other file through the
    /// program the system opens it with. Written from its callers MandantRechtsformDialog and
    /// EditPersonNatBetreuungsdatenControl, which pass the file name and show it modally.
    /// </summary>
    internal class PreviewDokumentForm : PositionedForm
    {
        private static readonly string[] BildEndungen = { ".png", ".jpg", ".jpeg", ".gif", ".bmp", ".tif", ".tiff" };
        private static readonly string[] TextEndungen = { ".txt", ".csv", ".xml", ".log" };

        private readonly string fileName;

        internal PreviewDokumentForm(string fileName)
        {
            if (string.IsNullOrEmpty(fileName))
                throw new ArgumentNullException(nameof(fileName));
            this.fileName = fileName;
            Text = Path.GetFileName(fileName);
            Width = 800;
            Height = 600;
            BackColor = VallaliaColorTable.StammBackColor;
            var closeButton = new Button { Text = "Schließen", DialogResult = DialogResult.Cancel, Width = 90 };
            var buttons = new FlowLayoutPanel { Dock = DockStyle.Bottom, Height = 36, FlowDirection = FlowDirection.RightToLeft };
            buttons.Controls.Add(closeButton);
            CancelButton = closeButton;
            Controls.Add(CreateView(buttons));
            Controls.Add(buttons);
        }

        private Control CreateView(FlowLayoutPanel buttons)
        {
            if (!File.Exists(fileName))
                return new Label { Dock = DockStyle.Fill, TextAlign = ContentAlignment.MiddleCenter, Text = "Die Datei \"" + fileName + "\" wurde nicht gefunden." };
            string endung = Path.GetExtension(fileName).ToLowerInvariant();
            if (Array.IndexOf(BildEndungen, endung) >= 0)
            {
                // The picture is copied, so the file is not kept open while the window shows it.
                using (var bild = Image.FromFile(fileName))
                    return new PictureBox { Dock = DockStyle.Fill, SizeMode = PictureBoxSizeMode.Zoom, Image = new Bitmap(bild) };
            }
            if (Array.IndexOf(TextEndungen, endung) >= 0)
                return new TextBox { Dock = DockStyle.Fill, Multiline = true, ReadOnly = true, ScrollBars = ScrollBars.Both, WordWrap = false, Text = File.ReadAllText(fileName) };
            var openButton = new Button { Text = "Öffnen", Width = 90 };
            openButton.Click += (s, e) => Process.Start(new ProcessStartInfo(fileName) { UseShellExecute = true });
            buttons.Controls.Add(openButton);
            return new Label { Dock = DockStyle.Fill, TextAlign = ContentAlignment.MiddleCenter, Text = "Die Datei \"" + Path.GetFileName(fileName) + "\" kann hier nicht angezeigt werden. \"Öffnen\" zeigt sie mit dem zugehörigen Programm an." };
        }
    }
}
