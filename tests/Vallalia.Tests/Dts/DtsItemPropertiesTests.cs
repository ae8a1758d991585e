using System;
using System.Collections.Generic;
using System.IO;
using Vallalia.Kanzlei.DTS;
using Vallalia.Portal.Connection;
using Xunit;
using ItemProperties = Vallalia.Dts.ItemProperties;

namespace Vallalia.Tests.Dts
{
    /// <summary>
    /// 059's upload check: a file is typed by its name or contents, given its category and its folder
    /// under dts\upload, and office files are only taken where the login allows them.
    /// </summary>
    public class DtsItemPropertiesTests
    {
        [Fact]
        public void FileIsTypedAndSortedIntoItsCategory()
        {
            var work = Path.Combine(Path.GetTempPath(), "dts059-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(work);
            try
            {
                var props = new ItemProperties("10001", new List<string>(), false) { WorkingDir = work };
                var file = Path.Combine(work, "zahlungen");
                File.WriteAllText(file, "0128AGK1234567800000000BANK".PadRight(128));

                var typ = props.GetItemTypFormFile(file);
                Assert.Equal(ItemTypeEnum.DTAUS, typ);
                var cat = props.GetCategoryFromItemTyp(typ);
                Assert.Equal(DtsCategoryEnum.dtaus, cat);
                Assert.True(props.ItemAllowedINCategory(typ, cat));
                Assert.Equal(Path.Combine(work, "dts", "upload", "dtaus"), props.GetCategoryUploadPath(cat));

                // without office documents a Word file is refused among the firm's documents, a pdf is not
                Assert.False(props.ItemAllowedINCategory(props.GetItemTypFormFile("brief.docx"), DtsCategoryEnum.kanzlei_doc));
                Assert.True(props.ItemAllowedINCategory(props.GetItemTypFormFile("bescheid.pdf"), DtsCategoryEnum.kanzlei_doc));
            }
            finally
            {
                Directory.Delete(work, true);
            }
        }
    }
}
