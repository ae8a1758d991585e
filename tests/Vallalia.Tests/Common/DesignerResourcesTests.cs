using System;
using System.Collections.Generic;
using System.Windows.Forms;
using C1.Win.C1FlexGrid;
using DrariRia;
using Vallalia.Data.Faktura.Models;
using Vallalia.FakturaLib;
using Xunit;

namespace Vallalia.Tests.Common
{
    /// <summary>
    /// Windows whose designer resources are placeholders are made as their callers make them (062's invoice list and
    /// its transfer and protocol dialogs, 072's upload error list, 078's period, error, consultant-data, table and
    /// address-value choosers, 115's XBRL chooser, 055's folder dialog and tree, 092's load window, 035's proxy and
    /// message dialogs, 054's protocol dialog, 001's app sign-in, 098's update window).
    /// </summary>
    public class DesignerResourcesTests
    {
        [Fact]
        public void TheWindowsAreMadeFromTheirResources()
        {
            var drive = System.IO.Path.Combine(System.IO.Path.GetTempPath(), "vallalia-res-" + Guid.NewGuid().ToString("N"));
            System.IO.Directory.CreateDirectory(drive);
            try
            {
                using (var umgebung = new RuntimeEnvironment(new Mandant { Id = 12, Nummer = 10012 }, 1, null, null, new FakturaPrivilege(), Modus.Online, null))
                {
                    var windows = new List<Func<Control>>
                    {
                        () => new Vallalia.FakturaLib.Controls.RechnungenListControl(),
                        () => new Vallalia.FakturaLib.Dialogs.FibuTransferDialog(umgebung),
                        () => new Vallalia.FakturaLib.Dialogs.FibuProtokolleDialog(umgebung, null),
                        () => new Vallalia.FakturaLib.Dialogs.ExportProtokolleDialog(umgebung, 1),
                        () => new Vallalia.FakturaLib.Dialogs.FibuSelectionDialog(umgebung, Vallalia.FakturaLib.Dialogs.FibuSelectionDialog.Selection.Sachkonten, 0),
                        () => new Vallalia.FakturaLib.Dialogs.RechnungsfehlerDialog(new Dictionary<int, Rechnungsfehler>(), "Info", "Kopf"),
                        () => new Vallalia.Kanzlei.Scan.Portal.Connection.TransferDocumentsErrorForm(new List<Vallalia.Portal.Connection.TransferDocumentBase>()),
                        () => new Vallalia.Beratung.Design.PositionszeitraumForm(""),
                        () => new Vallalia.Beratung.FormExceptions(new List<KeyValuePair<Vallalia.Beratung.BausteinKuerzelTyp, Exception>>()),
                        () => new Vallalia.DirectCopy.RemoteDirectoryControl(),
                        () => new Vallalia.Kanzlei.Scan.LoadForm(),
                        () => new Vallalia.Net.Proxy.ProxyDialog(Vallalia.Net.Proxy.ProxySettings.GetSettings(drive)),
                        () => new Vallalia.Common.RtfMsgBox(null, "Text", "Titel", MessageBoxButtons.OK, MessageBoxIcon.Information, MessageBoxDefaultButton.Button1),
                        () => new Vallalia.AspClient.MyKanzleiApp.MyKanzleiAppAnmelder(new Vallalia.Portal.Connection.AuthInfo()),
                        () => new DrariRia.Update.MainForm(drive + "/", false),
                        () => new Vallalia.DirectCopy.RemoteFolderDialog(IntPtr.Zero, "Ordner", "Ordner wählen", "/"),
                        () => new Vallalia.Beratung.FormBeraterdaten(new List<Beraterdaten>(), null),
                        () => new Vallalia.Beratung.Design.ZISAuswahlForm(drive, new long[0]),
                        () => new Vallalia.Beratung.Design.BMTabelleSelectForm(drive, 0u, Vallalia.Beratung.BMTabelleSource.Archiv, true),
                        () => new Vallalia.Stamm.XBRLNameAuswahlForm(drive, default(EBilanzVersionen), true, null, null, null),
                        () => new vallalia.TorderelTransfer.TorderelUnternehmenOnline.Dialogs.ProtokollDialog(new Vallalia.Rechnungswesen.Kassenbuch.KasseTorderelManager(1, 1), new List<Vallalia.Web.Dxso>()),
                    };
                    foreach (var make in windows)
                        using (make()) { }

                    // the columns the code reads by name come from the resources
                    using (var liste = new Vallalia.FakturaLib.Controls.RechnungenListControl())
                    {
                        var grid = (C1FlexGrid)liste.Controls.Find("rechnungenGrid", true)[0];
                        Assert.Equal(13, grid.Cols.Count);
                        Assert.Equal("Exportiert", grid.Cols[12].Name);
                    }
                }
            }
            finally
            {
                System.IO.Directory.Delete(drive, true);
            }
        }
    }
}
