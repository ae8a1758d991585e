using System;
using System.Collections.Generic;
using System.IO;
using Vallalia.Kanzlei.DTS;
using Xunit;

namespace Vallalia.Tests.Dts
{
    /// <summary>
    /// 101's document search of the transfer: the loader walks the category folders of the working folder's
    /// dts\upload and dts\download trees and reports each document with the category of its folder.
    /// </summary>
    public class DtsItemLoaderTests
    {
        [Fact]
        public void LoaderReportsTheDocumentsOfTheCategoryFolders()
        {
            var work = Path.Combine(Path.GetTempPath(), "dts101-" + Guid.NewGuid().ToString("N"));
            try
            {
                var props = new ItemProperties("10001", new List<string>(), false) { WorkingDir = work };
                Directory.CreateDirectory(props.GetCategoryUploadPath(DTSCategoryEnum.Fibu_DTAUS));
                Directory.CreateDirectory(props.GetCategoryUploadPath(DTSCategoryEnum.Fibu_Kontoauszuege));
                Directory.CreateDirectory(Path.Combine(props.GetCategoryDownloadPath(DTSCategoryEnum.Steuerbescheide), "10002"));
                File.WriteAllText(Path.Combine(props.GetCategoryUploadPath(DTSCategoryEnum.Fibu_DTAUS), "sepa.xml"), "<Document/>");
                // a picture is not allowed among the bank statements: left out
                File.WriteAllText(Path.Combine(props.GetCategoryUploadPath(DTSCategoryEnum.Fibu_Kontoauszuege), "foto.jpg"), "x");
                File.WriteAllText(Path.Combine(props.GetCategoryDownloadPath(DTSCategoryEnum.Steuerbescheide), "10002", "bescheid.pdf"), "%PDF");

                Assert.EndsWith(Path.Combine("dts", "upload", "dtaus"), props.GetCategoryUploadPath(DTSCategoryEnum.Fibu_DTAUS));

                var found = new Dictionary<string, Tuple<DTSCategoryEnum, DirProp, string, ItemTypeEnum>>();
                var loader = new ItemLoader(props);
                loader.StartWorkingDir((item, cat, dir) => { lock (found) found.Add(item.Name, Tuple.Create(cat, dir, item.Mandantnummer, item.ItemTyp)); }, null);
                loader.Join();

                Assert.True(loader.isFinished);
                Assert.Equal(2, found.Count);
                Assert.Equal(Tuple.Create(DTSCategoryEnum.Fibu_DTAUS, DirProp.Upload, "", ItemTypeEnum.xml), found["sepa.xml"]);
                Assert.Equal(Tuple.Create(DTSCategoryEnum.Steuerbescheide, DirProp.Download, "10002", ItemTypeEnum.pdf), found["bescheid.pdf"]);
            }
            finally
            {
                if (Directory.Exists(work)) Directory.Delete(work, true);
            }
        }

        [Fact]
        public void LoaderReportsATarArchiveAmongTheFirmsMessages()
        {
            var work = Path.Combine(Path.GetTempPath(), "dts101-" + Guid.NewGuid().ToString("N"));
            try
            {
                var props = new ItemProperties("10001", new List<string>(), true) { WorkingDir = work };
                Directory.CreateDirectory(props.GetCategoryUploadPath(DTSCategoryEnum.Kanzlei));
                File.WriteAllText(Path.Combine(props.GetCategoryUploadPath(DTSCategoryEnum.Kanzlei), "belege.tar"), "belege");

                var found = new Dictionary<string, Tuple<DTSCategoryEnum, ItemTypeEnum>>();
                var loader = new ItemLoader(props);
                loader.StartWorkingDir((item, cat, dir) => { lock (found) found.Add(item.Name, Tuple.Create(cat, item.ItemTyp)); }, null);
                loader.Join();

                Assert.Equal(Tuple.Create(DTSCategoryEnum.Kanzlei, ItemTypeEnum.tar), Assert.Single(found).Value);
            }
            finally
            {
                if (Directory.Exists(work)) Directory.Delete(work, true);
            }
        }
    }
}
