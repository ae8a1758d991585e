using System;
using System.IO;
using System.Text;
using Vallalia.Tests.Deployment;
using Xunit;

namespace Vallalia.Tests.Interop
{
    public class TextExtractionTests
    {
        [Fact]
        public void TextFileIsReadThroughTheFilterReaderProgramOverANamedPipe()
        {
            var exe = BuiltProgram.Find("003_x64FilterReader", "x64FilterReader.exe");
            var file = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N") + ".txt");
            File.WriteAllText(file, "Umsatzsteuer-Voranmeldung\nMandant 4711\n");
            // Host.Index starts the helper by its bare name from the program folder.
            var helper = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "x64FilterReader.exe");
            File.Copy(exe, helper, true);
            try
            {
                Assert.True(IFilterTextReader.Host.Index(file, out string text));
                Assert.Equal("Umsatzsteuer-Voranmeldung\nMandant 4711\n", text.Replace("\r\n", "\n"));
            }
            finally
            {
                File.Delete(helper);
                File.Delete(file);
            }
        }

        [Fact]
        public void ImageTextIsRecognisedThroughTheFilterReaderProgram()
        {
            var exe = BuiltProgram.Find("003_x64FilterReader", "x64FilterReader.exe");
            var file = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N") + ".tif");
            using (var bitmap = new System.Drawing.Bitmap(900, 160))
            using (var g = System.Drawing.Graphics.FromImage(bitmap))
            using (var font = new System.Drawing.Font(System.Drawing.FontFamily.GenericSansSerif, 48))
            {
                g.Clear(System.Drawing.Color.White);
                g.DrawString("RECHNUNG 4711", font, System.Drawing.Brushes.Black, 20, 40);
                bitmap.Save(file, System.Drawing.Imaging.ImageFormat.Tiff);
            }
            var helper = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "x64FilterReader.exe");
            File.Copy(exe, helper, true);
            try
            {
                Assert.True(IFilterTextReader.Host.Index(file, out string text));
                Assert.Contains("RECHNUNG 4711", text);
            }
            finally
            {
                File.Delete(helper);
                File.Delete(file);
            }
        }

        [Fact]
        public void MissingFileEndsTheHelperWithMinusOne()
        {
            var exe = BuiltProgram.Find("003_x64FilterReader", "x64FilterReader.exe");
            var result = BuiltProgram.Run(exe, "/f /nonexistent/file.txt /p unused");
            Assert.Equal(255, result.ExitCode);
        }

        [Fact]
        public void IndexOfAMissingFileEndsWithFailure()
        {
            using (new Helpers())
                Assert.False(IFilterTextReader.Host.Index("/nonexistent/file.txt", out string _));
        }

        [Fact]
        public void IndexOfAFileTheHelpersCannotReadEndsWithTheirError()
        {
            var file = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N") + ".xyz");
            File.WriteAllText(file, "kein Filter");
            using (new Helpers())
            {
                Assert.False(IFilterTextReader.Host.Index(file, out string text));
                Assert.StartsWith("###Error", text);
            }
            File.Delete(file);
        }

        /// <summary>Both built helpers in the program folder, where Host.Index starts them.</summary>
        private sealed class Helpers : IDisposable
        {
            private readonly string[] copies = { "x64FilterReader.exe", "x86FilterReader.exe" };

            internal Helpers()
            {
                File.Copy(BuiltProgram.Find("003_x64FilterReader", copies[0]), Path.Combine(AppDomain.CurrentDomain.BaseDirectory, copies[0]), true);
                File.Copy(BuiltProgram.Find("011_x86FilterReader", copies[1]), Path.Combine(AppDomain.CurrentDomain.BaseDirectory, copies[1]), true);
            }

            public void Dispose()
            {
                foreach (var name in copies)
                    File.Delete(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, name));
            }
        }

        [Fact]
        public void PdfTextIsReadPageByPage()
        {
            var file = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N") + ".pdf");
            File.WriteAllBytes(file, OnePagePdf("Rechnung 2024-17"));
            try
            {
                Assert.True(IFilterTextReader.Host.Index(file, false, out string text));
                Assert.Contains("Rechnung 2024-17", text);
            }
            finally
            {
                File.Delete(file);
            }
        }

        /// <summary>A PDF of one page with one line in Helvetica.</summary>
        private static byte[] OnePagePdf(string line)
        {
            var content = "BT /F1 12 Tf 72 720 Td (" + line + ") Tj ET";
            var objects = new[]
            {
                "<< /Type /Catalog /Pages 2 0 R >>",
                "<< /Type /Pages /Kids [3 0 R] /Count 1 >>",
                "<< /Type /Page /Parent 2 0 R /MediaBox [0 0 595 842] /Contents 4 0 R /Resources << /Font << /F1 5 0 R >> >> >>",
                "<< /Length " + content.Length + " >>\nstream\n" + content + "\nendstream",
                "<< /Type /Font /Subtype /Type1 /BaseFont /Helvetica >>"
            };
            var sb = new StringBuilder("%PDF-1.4\n");
            var offsets = new int[objects.Length];
            for (var i = 0; i < objects.Length; i++)
            {
                offsets[i] = sb.Length;
                sb.Append(i + 1).Append(" 0 obj\n").Append(objects[i]).Append("\nendobj\n");
            }
            var xref = sb.Length;
            sb.Append("xref\n0 ").Append(objects.Length + 1).Append("\n0000000000 65535 f \n");
            foreach (var o in offsets)
                sb.Append(o.ToString("D10")).Append(" 00000 n \n");
            sb.Append("trailer\n<< /Size ").Append(objects.Length + 1).Append(" /Root 1 0 R >>\nstartxref\n").Append(xref).Append("\n%%EOF\n");
            return Encoding.ASCII.GetBytes(sb.ToString());
        }
    }
}
