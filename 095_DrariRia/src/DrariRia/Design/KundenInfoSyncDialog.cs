using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using Vallalia;
using Vallalia.Common;
using Vallalia.Data;
using KundenInfoTyp = Vallalia.Stamm.KundenInfoTyp;
using KundenInfoManager = Vallalia.Stamm.KundenInfoManager;

namespace DrariRia.Design
{
    /// <summary>
    /// Übernimmt für die gewählten Hauptgruppen des ZIS die Werte der Felder, die mit einem Kundeninfo-Typ der
    /// Adressdatenbank verknüpft sind, aus der Adressdatenbank in die Personen
    /// (<see cref="KundeninfoSyncManager.UpdateZis(KundeninfoGruppe, Dictionary{KundenInfoTyp, KundeninfoWert})"/>).
    /// Geschrieben nach dem Aufrufer ZisForm (Schaltfläche "Synchronisation"); das Fenster liegt im ersten Stand nicht vor.
    /// </summary>
    internal sealed class KundenInfoSyncDialog : Form
    {
        private readonly string _laufwerk;
        private readonly CheckedListBox _gruppenListBox;
        private readonly Label _statusLabel;

        public KundenInfoSyncDialog(string laufwerk)
        {
            _laufwerk = laufwerk;

            Text = "Kundeninfo synchronisieren";
            Font = SystemFonts.MessageBoxFont;
            StartPosition = FormStartPosition.CenterParent;
            ShowInTaskbar = false;
            MinimizeBox = false;
            MaximizeBox = false;
            ClientSize = new Size(400, 360);

            var hintLabel = new Label { Dock = DockStyle.Top, Height = 36,
                Text = "Die Werte der mit der Adressdatenbank verknüpften Felder der gewählten Hauptgruppen werden übernommen:" };
            _gruppenListBox = new CheckedListBox { Dock = DockStyle.Fill, CheckOnClick = true, IntegralHeight = false, DisplayMember = "Bezeichnung" };
            _statusLabel = new Label { Dock = DockStyle.Bottom, Height = 22, AutoEllipsis = true };
            var buttonPanel = new Panel { Dock = DockStyle.Bottom, Height = 36 };
            var syncButton = new Button { Text = "Synchronisieren", Width = 110, Anchor = AnchorStyles.Top | AnchorStyles.Right, Location = new Point(196, 6) };
            var closeButton = new Button { Text = "Schließen", DialogResult = DialogResult.Cancel, Anchor = AnchorStyles.Top | AnchorStyles.Right, Location = new Point(312, 6) };
            syncButton.Click += SyncButton_Click;
            buttonPanel.Controls.Add(syncButton);
            buttonPanel.Controls.Add(closeButton);
            Controls.Add(_gruppenListBox);
            Controls.Add(hintLabel);
            Controls.Add(_statusLabel);
            Controls.Add(buttonPanel);
            CancelButton = closeButton;

            using (ManagerPool pool = new ManagerPool(laufwerk))
            {
                foreach (KundeninfoGruppe gruppe in pool.GetManager<KundeninfoGruppeManager>().LoadHauptgruppen(false))
                    _gruppenListBox.Items.Add(gruppe, true);
            }
        }

        private void SyncButton_Click(object sender, EventArgs e)
        {
            List<KundeninfoGruppe> gruppen = _gruppenListBox.CheckedItems.Cast<KundeninfoGruppe>().ToList();
            if (gruppen.Count == 0)
                return;
            Cursor = Cursors.WaitCursor;
            try
            {
                int felder = 0;
                using (ManagerPool pool = new ManagerPool(_laufwerk))
                using (KundeninfoSyncManager syncManager = new KundeninfoSyncManager(_laufwerk, pool, null))
                {
                    foreach (KundeninfoGruppe hauptgruppe in gruppen)
                    {
                        _statusLabel.Text = hauptgruppe.Bezeichnung + " wird synchronisiert...";
                        _statusLabel.Refresh();
                        KundeninfoGruppe gruppe = pool.GetManager<KundeninfoGruppeManager>().LoadFull(hauptgruppe.Id);
                        if (gruppe == null)
                            continue;
                        Dictionary<KundenInfoTyp, KundeninfoWert> typs = LoadVerknuepfteTypen(gruppe);
                        if (typs.Count == 0)
                            continue;
                        syncManager.UpdateZis(gruppe, typs);
                        felder += typs.Count;
                    }
                }
                _statusLabel.Text = string.Format("Fertig: {0} verknüpfte Felder synchronisiert.", felder);
            }
            catch (Exception ex)
            {
                _statusLabel.Text = "Fehler.";
                ExceptionHandler.Show(this, ex);
            }
            finally
            {
                Cursor = Cursors.Default;
            }
        }

        /// <summary>
        /// Die Kundeninfo-Typen der Adressdatenbank, mit denen Felder der Gruppe (über alle Ebenen) verknüpft sind, je mit
        /// ihrem Feld; ein Typ, den es nicht mehr gibt, fällt weg.
        /// </summary>
        private Dictionary<KundenInfoTyp, KundeninfoWert> LoadVerknuepfteTypen(KundeninfoGruppe gruppe)
        {
            var felder = new Dictionary<long, KundeninfoWert>();
            CollectVerknuepfteFelder(gruppe, felder);
            var result = new Dictionary<KundenInfoTyp, KundeninfoWert>();
            if (felder.Count == 0)
                return result;
            using (var conn = new VallaliaDbConnection(_laufwerk, VallaliaDbTypEnum.Adresse, true))
            {
                foreach (KundenInfoTyp typ in KundenInfoManager.LoadKundenInfoTypen(conn, felder.Keys).Values)
                    result.Add(typ, felder[typ.Id]);
            }
            return result;
        }

        private static void CollectVerknuepfteFelder(KundeninfoGruppe gruppe, Dictionary<long, KundeninfoWert> felder)
        {
            foreach (KundeninfoWert wert in gruppe.Values)
            {
                KundeninfoWertSync sync = wert.SyncInformation;
                // The first field linked to a type counts.
                if (sync != null && !sync.Geloescht && sync.KundeninfoTypId > 0 && !felder.ContainsKey(sync.KundeninfoTypId))
                    felder.Add(sync.KundeninfoTypId, wert);
            }
            foreach (KundeninfoGruppe child in gruppe.Childs)
                CollectVerknuepfteFelder(child, felder);
        }
    }
}
