using System.IO;
using Vallalia.Utils.Ini;
using Xunit;

namespace Vallalia.Tests.Toolkit
{
    public class IniDocumentTests
    {
        [Fact]
        public void SectionsAreReadChangedAndWrittenBack()
        {
            string file = Path.GetTempFileName();
            try
            {
                File.WriteAllText(file, "; Kopf\n[Proxy]\nServer = proxy.local\nPort=8080\n\n[DTS]\nUPLOAD_TIMEOUT=30\n");

                var doc = new IniDocument(file);
                Assert.Equal(2, doc.Sections.Count);
                Assert.Equal("proxy.local", doc.Sections["Proxy"].GetValue("Server"));
                Assert.Null(doc.Sections["Fehlt"]);
                Assert.Null(doc.Sections["Proxy"].GetValue("User"));

                doc.Sections["Proxy"].Set("Port", "3128");
                var settings = new IniSection("Einstellungen");
                settings.Set("WorkingDir", @"C:\scan");
                doc.Sections.Add(settings);
                doc.Save(file);

                var again = new IniDocument();
                again.Load(file);
                Assert.Equal("3128", again.Sections["Proxy"].GetValue("Port"));
                Assert.Equal("30", again.Sections["DTS"].GetValue("UPLOAD_TIMEOUT"));
                Assert.Equal(@"C:\scan", again.Sections["Einstellungen"].GetValue("WorkingDir"));
                Assert.Equal("Einstellungen", again.Sections[2].Name);
                Assert.StartsWith("; Kopf", File.ReadAllText(file));
                Assert.Throws<System.ArgumentException>(() => again.Sections.Add(new IniSection("DTS")));
            }
            finally
            {
                File.Delete(file);
            }
        }
    }
}
