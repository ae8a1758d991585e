using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using Vallalia.Common;
using Vallalia.Kanzlei.Scan.Portal.Connection;

namespace Vallalia.Kanzlei.Scan
{
    /// <summary>
    /// The connection test of the client window's options menu (not in the first commit; written from its caller
    /// frm_Mandant): whether the portal still knows the session, and a ping of each terminal server of the list
    /// (null while the list has not arrived).
    /// </summary>
    internal sealed class ConnectionTest : PositionedForm
    {
        private readonly AuthInfo _auth;
        private readonly List<TerminalServer> _servers;
        private ListView resultLv;
        private Button closeBn;

        public ConnectionTest(AuthInfo auth, List<TerminalServer> servers)
        {
            _auth = auth ?? throw new ArgumentNullException(nameof(auth));
            _servers = servers ?? new List<TerminalServer>();

            resultLv = new ListView { Dock = DockStyle.Fill, View = View.Details, FullRowSelect = true };
            resultLv.Columns.Add("Verbindung", 260);
            resultLv.Columns.Add("Ergebnis", 160);
            closeBn = new Button { Text = "Schließen", Dock = DockStyle.Bottom, DialogResult = DialogResult.Cancel };
            Controls.Add(resultLv);
            Controls.Add(closeBn);
            CancelButton = closeBn;
            ClientSize = new Size(440, 260);
            StartPosition = FormStartPosition.CenterParent;
            Font = SystemFonts.MessageBoxFont;
            BackColor = VallaliaColorTable.StammBackColor;
            Text = "Verbindungstest";
        }

        protected override void OnShown(EventArgs e)
        {
            base.OnShown(e);

            var portal = resultLv.Items.Add(new ListViewItem(new[] { "Portal (" + _auth.Kanzlei + ")", "..." }));
            var worker = new BackgroundWorker();
            worker.DoWork += (s, a) => a.Result = AuthManager.IsAuthenticated(_auth);
            worker.RunWorkerCompleted += (s, a) =>
            {
                if (IsDisposed) return;
                portal.SubItems[1].Text = a.Error != null ? a.Error.Message : (bool)a.Result ? "Verbunden" : "Sitzung ungültig";
            };
            worker.RunWorkerAsync();

            foreach (var server in _servers)
            {
                var item = resultLv.Items.Add(new ListViewItem(new[] { server.Description, "..." }));
                var ts = server;
                // The ping reports through IsAlive; its change may come from another thread.
                ts.PropertyChanged += (s, a) =>
                {
                    if (IsDisposed) return;
                    BeginInvoke((Action)(() => item.SubItems[1].Text = ts.IsAlive ? "Erreichbar" : "Nicht erreichbar"));
                };
                item.SubItems[1].Text = ts.IsAlive ? "Erreichbar" : "Nicht erreichbar";
                ts.Update();
            }
        }
    }
}
