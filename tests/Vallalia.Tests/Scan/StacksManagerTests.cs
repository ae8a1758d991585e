using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Linq;
using Vallalia.Stapelscan.V2.Models;
using Xunit;

namespace Vallalia.Tests.Scan
{
    /// <summary>
    /// The batch scan's stacks (099 StacksManager/Stacks): the category folders are read into three
    /// stacks, and documents move from one stack to another with their files.
    /// </summary>
    public class StacksManagerTests
    {
        [Fact]
        public void LoadsTheCategoryFoldersAndMovesADocumentToAnotherStack()
        {
            var root = Path.Combine(Path.GetTempPath(), "stacks-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(root);
            try
            {
                var props = new StapelscanProperties(10001, root, StapelscanMode.Mandant, false, 0);
                Directory.CreateDirectory(props.DebitorenDir);
                Directory.CreateDirectory(props.KreditorenDir);
                using (var page = new Bitmap(40, 60))
                    page.Save(Path.Combine(props.KreditorenDir, "r1.tif"), ImageFormat.Tiff);
                File.WriteAllText(Path.Combine(props.KreditorenDir, "notiz.txt"), "x");

                var stacks = StacksManager.LoadStacks(props, null);

                // Only TIFF and PDF files are taken up.
                Assert.Equal(1, stacks.CountItems);
                Assert.Empty(stacks.Errors);

                Directory.CreateDirectory(props.BelegeDir);
                var item = stacks.Kreditor.Documents.Single().DocumentItems.Single();
                stacks.MoveDocuments(new[] { item }, BmCategoryType.Beleg);

                Assert.Empty(stacks.Kreditor.Documents);
                Assert.Equal("r1.tif", stacks.Beleg.Documents.Single().DocumentItems.Single().Name);
                Assert.True(File.Exists(Path.Combine(props.BelegeDir, "r1.tif")));
                Assert.True(stacks.HasColoredTiffDocuments());
            }
            finally
            {
                Directory.Delete(root, true);
            }
        }
    }
}
