using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using Vallalia.Dts;
using Vallalia.Kanzlei.Scan.ScanAndSave.DTS;
using ImportItems = Vallalia.Kanzlei.DTS.ImportItems;
using Vallalia.Portal.Connection;
using Xunit;

namespace Vallalia.Tests.Dts
{
    /// <summary>
    /// The document transfer window as Program.Run opens it: the working folder's documents in the
    /// part's item lists, and a folder imported through ImportItems lands in the upload tree, where
    /// it is selected with its preview and properties. The scan client's own sort and upload windows show their buttons.
    /// </summary>
    public class DtsWindowTests
    {
        [Fact]
        public void WindowListsTheDocumentsAndImportsAFolder()
        {
            var work = Path.Combine(Path.GetTempPath(), "dtswin-" + Guid.NewGuid().ToString("N"));
            var source = Path.Combine(work, "extern");
            Directory.CreateDirectory(Path.Combine(work, "dts", "download", "steuerbescheide"));
            Directory.CreateDirectory(source);
            File.WriteAllText(Path.Combine(work, "dts", "download", "steuerbescheide", "bescheid.pdf"), "%PDF-1.4");
            using (var bmp = new Bitmap(40, 30))
                bmp.Save(Path.Combine(source, "quittung.png"), ImageFormat.Png);
            try
            {
                var auth = new AuthInfo { Kanzlei = "kanzlei1", Mandantnummer = "10001", SessionId = "s-" + Guid.NewGuid().ToString("N") };
                using (var main = new DTSMain(auth, work, null, false))
                {
                    main.Show();
                    var views = All<ItemsViewControl>(main);
                    var properties = All<TextBox>(main).Single(t => t.Parent is SplitterPanel);
                    Pump(() => views[1].HasDocuments);
                    Assert.False(views[0].HasDocuments);

                    var timer = new System.Windows.Forms.Timer { Interval = 50 };
                    timer.Tick += (s, e) =>
                    {
                        var dlg = Application.OpenForms.OfType<ImportItems>().FirstOrDefault();
                        if (dlg == null) return;
                        timer.Stop();
                        dlg.Controls.Find("_txtPath", true)[0].Text = source;
                        ((CheckBox)dlg.Controls.Find("_chbxCopy", true)[0]).Checked = true;
                        ((CheckBox)dlg.Controls.Find("_chbxSaveDir", true)[0]).Checked = false;
                        ((Button)dlg.Controls.Find("_btnImport", true)[0]).PerformClick();
                    };
                    timer.Start();
                    main.Import();
                    Pump(() => properties.Text.Contains("quittung.png"));

                    var target = Path.Combine(work, "dts", "upload", "kanzlei_doc", "quittung.png");
                    Assert.True(File.Exists(target));
                    Assert.True(File.Exists(Path.Combine(source, "quittung.png")));
                    Assert.Equal(target, views[0].Selected.Single().Filename);
                    Assert.Contains("png (image/png)", properties.Text);
                    Assert.Contains("Mandant: 10001", properties.Text);
                }
            }
            finally
            {
                Directory.Delete(work, true);
            }
        }

        [Fact]
        public void TheScanClientsSortAndUploadWindowsShowTheirButtons()
        {
            var work = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), "dtsform-" + Guid.NewGuid().ToString("N"))).FullName;
            try
            {
                var properties = new DTSProperties(work, false);
                using (var sort = new DTSForm(properties, DTSForm.DTSFormEnum.Upload))
                using (var upload = new DTSUploadForm(properties, new Vallalia.Kanzlei.Scan.Portal.Connection.AuthInfo()))
                {
                    foreach (var window in new Form[] { sort, upload })
                    {
                        window.Show();
                        Application.DoEvents();
                        foreach (var button in All<Button>(window))
                        {
                            var bounds = button.Bounds;
                            for (var parent = button.Parent; parent != window; parent = parent.Parent)
                                bounds.Offset(parent.Location);
                            Assert.True(window.ClientRectangle.Contains(bounds), button.Text + " at " + bounds);
                        }
                    }
                }
            }
            finally
            {
                Directory.Delete(work, true);
            }
        }

        private static T[] All<T>(Control root) where T : Control
        {
            return root.Controls.Cast<Control>().SelectMany(c => (c is T t ? new[] { t } : new T[0]).Concat(All<T>(c))).ToArray();
        }

        private static void Pump(Func<bool> done)
        {
            for (var i = 0; i < 200 && !done(); i++)
            {
                Application.DoEvents();
                Thread.Sleep(25);
            }
            Assert.True(done());
        }
    }
}
