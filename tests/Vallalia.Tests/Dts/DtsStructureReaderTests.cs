using System;
using System.IO;
using Vallalia.Kanzlei.DTS;
using Xunit;
using XmlStructureReader = Vallalia.Dts.XmlStructureReader;

namespace Vallalia.Tests.Dts
{
    /// <summary>
    /// 059's category structure: Structure.xml in the user's application data names the upload and
    /// download categories, each read into a container of its portal category and direction.
    /// </summary>
    public class DtsStructureReaderTests
    {
        [Fact]
        public void StructureFileGivesUploadThenDownloadCategories()
        {
            var dir = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), "vallalia", "DTS");
            var file = Path.Combine(dir, "Structure.xml");
            var saved = File.Exists(file) ? File.ReadAllBytes(file) : null;
            Directory.CreateDirectory(dir);
            try
            {
                File.WriteAllText(file,
                    "<VallaliaDtsStructure>" +
                    "<DownloadNodes><Node Category=\"5\" Name=\"Bescheide\"/></DownloadNodes>" +
                    "<UploadNodes><Node Category=\"3\" Name=\"Buchhaltung\"/><Node Category=\"300\" Name=\"falsch\"/></UploadNodes>" +
                    "</VallaliaDtsStructure>");

                var list = XmlStructureReader.Read();

                // the category outside a byte is skipped; uploads come first
                Assert.Equal(2, list.Count);
                Assert.Equal(DTSCategoryEnum.Fibu_Importdateien, list[0].Category);
                Assert.Equal(Vallalia.Portal.Connection.DTSCategoryUDEnum.Upload, list[0].UploadDownload);
                Assert.Equal("Buchhaltung", list[0].TopicName);
                Assert.Equal(DTSCategoryEnum.Steuerbescheide, list[1].Category);
                Assert.Equal(Vallalia.Portal.Connection.DTSCategoryUDEnum.Download, list[1].UploadDownload);
            }
            finally
            {
                if (saved != null) File.WriteAllBytes(file, saved);
                else File.Delete(file);
            }
        }
    }
}
