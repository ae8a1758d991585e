using System;
using System.Linq;
using C1.Win.C1FlexGrid;
using DrariRia;
using DrariRia.Design;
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
    /// their resources, and the grids get the columns their code binds.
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

        private static string[] Spalten(System.Windows.Forms.Form form, string grid)
        {
            var g = (C1FlexGridBase)form.Controls.Find(grid, true).Single();
            return g.Cols.Cast<Column>().Skip(g.Cols.Fixed).Select(c => c.Name).ToArray();
        }
    }
}
