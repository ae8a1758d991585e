using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using C1.Win.C1FlexGrid;
using DrariRia;
using DrariRia.Design;
using Microsoft.Win32;
using Vallalia.Kanzlei;
using Vallalia.Kanzlei.Text;
using Vallalia.Kanzlei.Text.Dialogs;
using Vallalia.Kanzlei.Text20;
using Vallalia;
using Xunit;

namespace Vallalia.Tests.Kanzlei
{
    /// <summary>
    /// The letter windows' dialogs (077: the templates' selection and editor, the text-block selectors, the template
    /// selectors) and the client's debtor/creditor list (095) made as their callers make them: their designers read
    /// their resources, and the grids get the columns their code binds. The template dialog lists the drive's templates.
    /// </summary>
    public class VorlagenFensterTests
    {
        [Fact]
        public void TheWindowsAreMadeWithTheColumnsTheirListsBind()
        {
            using (var auswahl = new ReweVorlagenTxtSelectionForm("W:", new[] { 1L }, new[] { ArchivKennzeichnen.Kanzlei }, ReweVorlagenTypen.Mahnbrief, true))
            using (var editor = Korrespondenz20.CreateEditorReweVorlagenForm("W:", null, 1, ArchivKennzeichnen.None, ReweVorlagenTypen.Mahnbrief, ".rtf", "Mahnbriefe"))
            using (var bausteine = new KorrespondenzBausteinSelectorForm("W:", Vallalia.Kanzlei.Text.Korrespondenz.BausteinTypes.Korrespondenzbaustein, DateTime.Today, 0, true))
            using (var bausteine20 = new KorrespondenzBausteinSelectorTx20Form("W:", Vallalia.Kanzlei.Text.Korrespondenz.BausteinTypes.Korrespondenzbaustein, DateTime.Today, 0, false))
            using (var vorlagen = new OpenTemplateDialog("W:", string.Empty, false, false))
            using (var vorlagenEx = new TemplateSelectorForm("W:"))
            using (var konten = new PersonenkontenListForm("W:", new Mandant { Id = 1 }))
            {
                Assert.Equal(new[] { "Bezeichnung", "Category" }, Spalten(auswahl, "grid"));
                Assert.Equal(new[] { "Nummer", "BezeichnungFibu" }, Spalten(konten, "debitorenGrid"));
                Assert.Equal(new[] { "Nummer", "BezeichnungFibu" }, Spalten(konten, "kreditorenGrid"));
                Assert.Equal("Mahnbriefe", editor.Text);
                Assert.Equal("Korrespondenz Bausteine", bausteine.Text);
                Assert.Equal("Wählen Sie bitte eine Vorlage aus", vorlagen.Text);
            }
        }

        [Fact]
        public void TheTemplateDialogListsTheTemplateFilesOfTheDrive()
        {
            var laufwerk = Path.Combine(Path.GetTempPath(), "lw_" + Guid.NewGuid().ToString("N"));
            var ordner = Path.Combine(laufwerk, "Winhmd", "Vorlagen", "Korrespondenz");
            Directory.CreateDirectory(ordner);
            // the user's recently-used templates (the dialog's list for this filter) are put aside while the dialog runs, as it
            // opens on them when one of them still exists, and put back after
            const string zuletzt = @"Software\vallalia\Serienbrief\All";
            var gemerkt = new Dictionary<string, object>();
            using (var key = Registry.CurrentUser.OpenSubKey(zuletzt, true))
                foreach (var name in key?.GetValueNames() ?? new string[0])
                {
                    gemerkt[name] = key.GetValue(name);
                    key.DeleteValue(name);
                }
            try
            {
                // a template as the template editor saves it, and a file of another kind
                using (var vorlage = new VallaliaServerTextControl20())
                {
                    vorlage.InternalControl.LoadFromString("Anschreiben", false);
                    vorlage.InternalControl.SaveToFileRtf(Path.Combine(ordner, "Anschreiben" + Korrespondenz20.ExtVorlagen));
                }
                File.WriteAllText(Path.Combine(ordner, "Notiz.txt"), "Notiz");

                string[] gelistet = null;
                var ende = DateTime.Now.AddSeconds(20);
                using (var timer = new Timer { Interval = 100 })
                {
                    // reads the dialog's list once it is filled; closes every window it opened, at the latest after 20 s
                    timer.Tick += (s, e) =>
                    {
                        var liste = Application.OpenForms.OfType<OpenTemplateDialog>().FirstOrDefault()?.Controls.Find("lvFiles", true).OfType<ListView>().Single();
                        if (liste != null && liste.Items.Count > 0)
                            gelistet = liste.Items.Cast<ListViewItem>().Select(i => i.Text).ToArray();
                        if (gelistet == null && DateTime.Now < ende)
                            return;
                        timer.Stop();
                        foreach (var form in Application.OpenForms.Cast<Form>().Reverse().ToList())
                            form.Close();
                    };
                    timer.Start();
                    Assert.Null(TemplateManager.SelectTemplate(null, laufwerk, Korrespondenz20.ExtVorlagen));
                }
                Assert.Equal(new[] { "Anschreiben" + Korrespondenz20.ExtVorlagen }, gelistet);
            }
            finally
            {
                Directory.Delete(laufwerk, true);
                if (gemerkt.Count > 0)
                    using (var key = Registry.CurrentUser.CreateSubKey(zuletzt))
                        foreach (var wert in gemerkt)
                            key.SetValue(wert.Key, wert.Value);
            }
        }

        [Fact]
        public void TheTemplateDialogListsATemplateWhoseExtensionIsWrittenInCapitals()
        {
            var laufwerk = Path.Combine(Path.GetTempPath(), "lw_" + Guid.NewGuid().ToString("N"));
            var ordner = Path.Combine(laufwerk, "Winhmd", "Vorlagen", "Korrespondenz");
            Directory.CreateDirectory(ordner);
            const string zuletzt = @"Software\vallalia\Serienbrief\All";
            var gemerkt = new Dictionary<string, object>();
            using (var key = Registry.CurrentUser.OpenSubKey(zuletzt, true))
                foreach (var name in key?.GetValueNames() ?? new string[0])
                {
                    gemerkt[name] = key.GetValue(name);
                    key.DeleteValue(name);
                }
            try
            {
                // a template as the editor saves it, under a name given in capitals, as older templates were copied in
                var datei = "ANSCHREIBEN" + Korrespondenz20.ExtVorlagen.ToUpperInvariant();
                using (var vorlage = new VallaliaServerTextControl20())
                {
                    vorlage.InternalControl.LoadFromString("Anschreiben", false);
                    vorlage.InternalControl.SaveToFileRtf(Path.Combine(ordner, datei));
                }

                string[] gelistet = null;
                var ende = DateTime.Now.AddSeconds(20);
                using (var timer = new Timer { Interval = 100 })
                {
                    timer.Tick += (s, e) =>
                    {
                        var liste = Application.OpenForms.OfType<OpenTemplateDialog>().FirstOrDefault()?.Controls.Find("lvFiles", true).OfType<ListView>().Single();
                        if (liste != null && liste.Items.Count > 0)
                            gelistet = liste.Items.Cast<ListViewItem>().Select(i => i.Text).ToArray();
                        if (gelistet == null && DateTime.Now < ende)
                            return;
                        timer.Stop();
                        foreach (var form in Application.OpenForms.Cast<Form>().Reverse().ToList())
                            form.Close();
                    };
                    timer.Start();
                    Assert.Null(TemplateManager.SelectTemplate(null, laufwerk, Korrespondenz20.ExtVorlagen));
                }
                Assert.Equal(new[] { datei }, gelistet);
            }
            finally
            {
                Directory.Delete(laufwerk, true);
                if (gemerkt.Count > 0)
                    using (var key = Registry.CurrentUser.CreateSubKey(zuletzt))
                        foreach (var wert in gemerkt)
                            key.SetValue(wert.Key, wert.Value);
            }
        }

        private static string[] Spalten(Form form, string grid)
        {
            var g = (C1FlexGridBase)form.Controls.Find(grid, true).Single();
            return g.Cols.Cast<Column>().Skip(g.Cols.Fixed).Select(c => c.Name).ToArray();
        }
    }
}
