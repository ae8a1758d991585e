// Stands in for the IFilter text reader library (IFilterTextReader.FilterReader), which reads a file's text through the
// Windows IFilter COM filters. There is no IFilter here: this reader picks a filter by the extension it is given.
// Plain text and mails (.eml) are read as text; images (the ".tif" path) go through OCR with the Debian program
// tesseract (package tesseract-ocr) when it is installed. Other types have no filter here.
using System;
using System.Diagnostics;
using System.IO;
using System.Text;

namespace IFilterTextReader
{
    public class FilterReader : TextReader
    {
        private static readonly string[] TextExtensions = { ".txt", ".text", ".csv", ".log", ".xml", ".htm", ".html", ".ini", ".json", ".eml", ".md" };

        private TextReader reader;

        public FilterReader(string fileName, string extension, bool disableEmbeddedContent, bool includeProperties, bool readIntoMemory)
        {
            if (!File.Exists(fileName))
                throw new FileNotFoundException("Datei nicht gefunden.", fileName);

            var ext = string.IsNullOrEmpty(extension) ? Path.GetExtension(fileName) : extension;
            ext = ext.StartsWith(".") ? ext.ToLowerInvariant() : "." + ext.ToLowerInvariant();

            if (Array.IndexOf(TextExtensions, ext) >= 0)
                reader = readIntoMemory
                    ? (TextReader)new StringReader(File.ReadAllText(fileName))
                    : new StreamReader(fileName, Encoding.UTF8, true);
            else if (ext == ".tif")
                reader = new StringReader(Ocr(fileName));
            else
                throw new NotSupportedException($"Für die Dateiendung {ext} gibt es hier keinen Filter.");
        }

        private static string Ocr(string fileName)
        {
            var psi = new ProcessStartInfo("tesseract", $"\"{fileName}\" stdout")
            {
                UseShellExecute = false,
                RedirectStandardOutput = true,
                RedirectStandardError = true,
                CreateNoWindow = true
            };
            try
            {
                using (var p = Process.Start(psi))
                {
                    var text = p.StandardOutput.ReadToEnd();
                    p.WaitForExit();
                    if (p.ExitCode != 0)
                        throw new InvalidOperationException("tesseract: " + p.StandardError.ReadToEnd());
                    return text;
                }
            }
            catch (System.ComponentModel.Win32Exception ex)
            {
                throw new NotSupportedException("Keine Texterkennung: tesseract (Paket tesseract-ocr) ist nicht installiert.", ex);
            }
        }

        public override int Peek() => reader?.Peek() ?? -1;

        public override int Read() => reader?.Read() ?? -1;

        public override string ReadLine() => reader?.ReadLine();

        public override string ReadToEnd() => reader?.ReadToEnd();

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                reader?.Dispose();
                reader = null;
            }
            base.Dispose(disposing);
        }
    }
}
