using System.Windows.Forms;

namespace DokumentZuordnung
{
    /// <summary>
    /// Statusfenster der Dokumentzuordnung: ein Statustext und ein Fortschrittsbalken. Für diesen
    /// Build aus dem Aufrufer Status geschrieben, nur die dort verwendeten Elemente.
    /// </summary>
    internal class FormStatus : Form
    {
        internal Label lblStatus;
        internal ProgressBar pb1;

        public FormStatus()
        {
            lblStatus = new Label { Dock = DockStyle.Top, AutoSize = false, Height = 40 };
            pb1 = new ProgressBar { Dock = DockStyle.Bottom, Visible = false };

            Text = "Status";
            FormBorderStyle = FormBorderStyle.FixedToolWindow;
            StartPosition = FormStartPosition.CenterParent;
            ShowInTaskbar = false;
            ClientSize = new System.Drawing.Size(360, 70);
            Controls.Add(lblStatus);
            Controls.Add(pb1);
        }
    }
}
