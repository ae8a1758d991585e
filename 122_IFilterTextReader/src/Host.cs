using System;
using System.Diagnostics;
using System.IO;
using System.IO.Pipes;
using System.Text;
using System.Threading;

namespace IFilterTextReader
{
    public static partial class Host
    {
        /// <summary>
        /// Appends the type, message and stack trace of the exception and then of each inner
        /// exception in turn, separated by "Inner Exception". The builder that is passed in is
        /// filled and also returned.
        /// </summary>
        private static StringBuilder TraceException(Exception exception, StringBuilder? stringBuilder = null)
        {
            var sb = stringBuilder ?? new StringBuilder();
            sb.AppendLine(exception.GetType().ToString());
            sb.AppendLine(exception.Message);
            sb.AppendLine(exception.StackTrace);
            if (exception.InnerException is null)
                return sb;
            sb.AppendLine("Inner Exception");
            return TraceException(exception.InnerException, sb);
        }

        /// <summary>
        /// Entry point of the helper process. It reads /f (file) and /p (pipe name), streams the
        /// extracted lines to the pipe, or to the console when /p is missing, and then ends the
        /// process. Exit codes: 0 for success, -1 when the file is missing, -3 for setup errors, -4
        /// for read errors, -5 for errors opening the reader.
        /// </summary>
        public static void RunPiped(string[] args)
        {
            bool console = false;
            try {
                string filename = Parse(args, "/f", string.Empty);
                string pipeName = Parse(args, "/p", string.Empty);

                if (string.IsNullOrEmpty(filename) || !File.Exists(filename))
                {
#pragma warning disable CA2254 // Template should be a static expression
                    Trace.TraceError("###Error: {0} not found.", filename);
#pragma warning restore CA2254 // Template should be a static expression
                    Environment.Exit(-1);
                }

                // auf Konsole umstellen bei nicht vorhandenem Pipe-Namen
                if (string.IsNullOrEmpty(pipeName)) console = true;

                string extension = Path.GetExtension(filename).ToLower();

                bool isEml = false;

                switch (extension)
                {
                    case ".eml":
                        isEml = true;
                        break;

                    case ".tif":
                    case ".tiff":
                    case ".jpg":
                    case ".jpeg":
                    case ".gif":
                    case ".bmp":
                        // All listed image types are handled as ".tif" so that one reader path
                        // covers them. This also lets the embedded images, saved with a .tif name,
                        // take this path.
                        extension = ".tif";
                        break;
                    default: break;
                }

#pragma warning disable CA2254 // Template should be a static expression
                Trace.TraceError("Started /f {0} /p {1}.", filename, pipeName);
#pragma warning restore CA2254 // Template should be a static expression

                NamedPipeClientStream? clientStream = null;

                if (!console)
                {
                    clientStream = new NamedPipeClientStream(".", pipeName, PipeDirection.Out);
                    // Connect without a timeout blocks until the host's pipe server exists. The
                    // host creates the server before it starts this process.
                    clientStream.Connect();
                }

                StreamWriter? sw = null;
                if (!console)
                {
                    sw = new StreamWriter(clientStream!, Encoding.UTF8);
                }

                try
                {
                    using FilterReader fr = new(filename, extension, false, isEml, true);
                    try
                    {
                        string? line;
                        while ((line = fr.ReadLine()) is not null)
                        {
#pragma warning disable CA2254 // Template should be a static expression
                            // Every line also goes to the trace, so the output can be followed
                            // even when the pipe is used.
                            Trace.TraceError(line);
#pragma warning restore CA2254 // Template should be a static expression
                            if (console)
                                Console.Out.WriteLine(line);
                            else
                                sw!.WriteLine(line);
                        }

                        // Flush before Close so that the last buffered lines reach the host before
                        // the process exits.
                        if (!console)
                            sw!.Flush();

                        Trace.TraceError("Done");

                        if (!console)
                            sw!.Close();

                        // In console mode, wait for a key so the output stays visible before the
                        // process ends.
                        if (console) Console.ReadKey(true);
                        Environment.Exit(0);
                    }
                    catch (Exception ex)
                    {
                        // The console gets the full exception chain, while the pipe gets only the
                        // message. That message becomes part of the text the host receives.
                        if (console) Console.Out.WriteLine("###Error: {0}", TraceException(ex));
                        else
                        {
#pragma warning disable CA2254 // Template should be a static expression
                            sw!.WriteLine("###Error: {0}", ex.Message);
                            sw?.Flush();
                            sw!.Close();
                        }
                        
                        Trace.TraceError("###Error: {0}", ex.Message);
#pragma warning restore CA2254 // Template should be a static expression

                        if (console) Console.ReadKey(true);
                        Environment.Exit(-4);
                    }
                }
                catch (Exception ex)
                {
                    if (console) Console.Out.WriteLine("###Error: {0}", TraceException(ex));
                    else {
                        sw!.WriteLine("###Error: {0}", TraceException(ex));
                        sw!.Flush();
                        sw!.Close();
                    }

#pragma warning disable CA2254 // Template should be a static expression    
                    Trace.TraceError("###Error: {0}", TraceException(ex));

#pragma warning restore CA2254 // Template should be a static expression

                    if (console) Console.ReadKey(true);
                    Environment.Exit(-5);
                }
            }
            catch (Exception ex)
            {
                if (console) Console.Out.WriteLine("###Error: {0}", TraceException(ex));

#pragma warning disable CA2254 // Template should be a static expression
                Trace.TraceError("###Error: {0}", TraceException(ex));
#pragma warning restore CA2254 // Template should be a static expression

                if (console) Console.ReadKey(true);
                Environment.Exit(-3);
            }
        }

        /// <summary>
        /// Extract text from office documents and pdf files.<br/>
        /// For pdf files OCR (default) is performed for embedded images.<br/>
        /// For other documents no OCR takes place.<br/>
        /// </summary>
        /// <param name="fileName">Filename to parse.</param>
        /// <param name="output">Text contained within the document.</param>
        public static bool Index(string fileName, out string output)
        {
            string ext = Path.GetExtension(fileName);
            if (!string.IsNullOrWhiteSpace(ext))
            {
                if (ext.Equals(".pdf", StringComparison.InvariantCultureIgnoreCase))
                {
                    return OcrPdf(fileName, true, out output);
                }
                return Index(fileName, 60000, out output);
            }
            output = "Keine gültige Dateiendung";
            return false;
        }

        /// <summary>
        /// Extract text from office documents and pdf files.<br/>
        /// For pdf files OCR is performed only for embedded images if ocrOnPdfImages is set to true.<br/>
        /// For other documents no OCR takes place.<br/>
        /// </summary>
        /// <param name="fileName">Filename to parse.</param>
        /// <param name="ocrOnPdfImages">Flag that indicates whether images should be parsed via OCR for pdf files.</param>
        /// <param name="output">Text contained within the document.</param>
        public static bool Index(string fileName, bool ocrOnPdfImages, out string output)
        {
            string ext = Path.GetExtension(fileName);
            if (!string.IsNullOrWhiteSpace(ext))
            {
                if (ext.Equals(".pdf", StringComparison.InvariantCultureIgnoreCase))
                {
                    return OcrPdf(fileName, ocrOnPdfImages, out output);
                }
                return Index(fileName, 60000, out output);
            }
            output = "Keine gültige Dateiendung";
            return false;
        }

        /// <summary>
        /// For pdf files the file is opened using the specified password if given.<br/>
        /// OCR is performed for embedded images for specified pdf files.<br/>
        /// For other documents the password is ignored and no OCR takes place.
        /// </summary>
        /// <param name="fileName">Filename to parse.</param>
        /// <param name="password">Specified password for parsing.</param>
        /// <param name="output">Text contained within the document.</param>
        public static bool Index(string fileName, string password, out string output)
        {
            // An empty password counts as no password, so the overload without a password is used.
            if (string.IsNullOrEmpty(password))
            {
                return Index(fileName, out output);
            }
            string ext = Path.GetExtension(fileName);
            if (!string.IsNullOrWhiteSpace(ext))
            {
                if (ext.Equals(".pdf", StringComparison.InvariantCultureIgnoreCase))
                {
                    return OcrPdf(fileName, true, out output, password);
                }
                return Index(fileName, 60000, out output);
            }
            output = "Keine gültige Dateiendung";
            return false;
        }

        /// <summary>
        /// For pdf files the file is opened using the specified password if given.<br/>
        /// OCR is performed for embedded images for specified pdf files only if the parameter ocrOnPdfImages is set to true.<br/>
        /// For other documents the password is ignored and no OCR takes place.
        /// </summary>
        /// <param name="fileName">Filename to parse.</param>
        /// <param name="ocrOnPdfImages">Flag that indicates whether images should be parsed via OCR for pdf files.</param>
        /// <param name="password">Specified password for parsing.</param>
        /// <param name="output">Text contained within the document.</param>
        public static bool Index(string fileName, bool ocrOnPdfImages, string password, out string output)
        {
            if (string.IsNullOrEmpty(password))
            {
                return Index(fileName, ocrOnPdfImages, out output);
            }
            string ext = Path.GetExtension(fileName);
            if (!string.IsNullOrWhiteSpace(ext))
            {
                if (ext.Equals(".pdf", StringComparison.InvariantCultureIgnoreCase))
                {
                    return OcrPdf(fileName, ocrOnPdfImages, out output, password);
                }
                return Index(fileName, 60000, out output);
            }
            output = "Keine gültige Dateiendung";
            return false;
        }

        /// <summary>
        /// Extract text from office documents and pdf files.<br/>
        /// For pdf files OCR (default) is performed for embedded images.<br/>
        /// For other documents no OCR takes place.<br/>
        /// </summary>
        /// <param name="fileName">Filename to parse.</param>
        /// <param name="timeout">Timeout for extraction</param>
        /// <param name="output">Text contained within the document.</param>
        public static bool Index(string fileName, int timeout, out string output)
        {
            string extension = Path.GetExtension(fileName);
            if (string.IsNullOrEmpty(extension))
            {
                output = "Keine gültige Dateiendung";
                return false;
            }
            
            // Unlike the overloads without a timeout, this checks only for empty, not for
            // whitespace. A PDF here ignores the timeout, because the reading happens in this
            // process.
            if (string.Equals(extension, ".pdf", StringComparison.OrdinalIgnoreCase))
            {
                return OcrPdf(fileName, true, out output);
            }

            string text = string.Empty;
            // The 64-bit helper is tried first. The 32-bit helper only runs when the first returns
            // a negative code, for example a timeout, a start failure or a nonzero error exit.
            // Each attempt gets the full timeout, so the worst case is twice the timeout.
            if (RunExecutableAndWaitForExit(timeout, "x64FilterReader.exe", $"/f \"{fileName}\"", (s) => { text = s; return true; }) >= 0)
            {
                output = text;
                return true;
            }
            // The result of the second attempt decides the return value. The text may still be
            // empty after a successful run.
            int result = RunExecutableAndWaitForExit(timeout, "x86FilterReader.exe", $"/f \"{fileName}\"", (s) => { text = s; return true; });
            output = text;
            return result >= 0;
        }

        /// <summary>
        /// Extract text from office documents and pdf files.<br/>
        /// For pdf files OCR is performed for embedded images only if ocrOnPdfImages is set to true.<br/>
        /// For other documents no OCR takes place.<br/>
        /// </summary>
        /// <param name="fileName">Filename to parse.</param>
        /// <param name="ocrOnPdfImages">Flag that indicates whether images should be parsed via OCR for pdf files.</param>
        /// <param name="timeout">Timeout for extraction.</param>
        /// <param name="output">Text contained within the document.</param>
        public static bool Index(string fileName, bool ocrOnPdfImages, int timeout, out string output)
        {
            string extension = Path.GetExtension(fileName);
            if (string.IsNullOrEmpty(extension))
            {
                output = "Keine gültige Dateiendung";
                return false;
            }
            
            if (string.Equals(extension, ".pdf", StringComparison.OrdinalIgnoreCase))
            {
                return OcrPdf(fileName, ocrOnPdfImages, out output);
            }

            string text = string.Empty;
            if (RunExecutableAndWaitForExit(timeout, "x64FilterReader.exe", $"/f \"{fileName}\"", (s) => { text = s; return true; }) >= 0)
            {
                output = text;
                return true;
            }
            int result = RunExecutableAndWaitForExit(timeout, "x86FilterReader.exe", $"/f \"{fileName}\"", (s) => { text = s; return true; });
            output = text;
            return result >= 0;
        }

        /// <summary>
        /// For pdf files the file is opened using the specified password if given.<br/>
        /// OCR is performed for embedded images for specified pdf files.<br/>
        /// For other documents the password is ignored and no OCR takes place.
        /// </summary>
        /// <param name="fileName">Filename to parse.</param>
        /// <param name="password">Specified password for parsing.</param>
        /// <param name="timeout">Timeout for extraction.</param>
        /// <param name="output">Text contained within the document.</param>
        public static bool Index(string fileName, string password, int timeout, out string output)
        {
            string ext = Path.GetExtension(fileName);
            if (!string.IsNullOrEmpty(ext))
            {
                // For non-PDF files the password is not passed on.
                if (!string.Equals(ext, ".pdf", StringComparison.OrdinalIgnoreCase))
                    return Index(fileName, timeout, out output);
                else
                    return OcrPdf(fileName, true, out output, password);
            }
            output = "Keine gültige Dateiendung";
            return false;
        }

        /// <summary>
        /// For pdf files the file is opened using the specified password if given.<br/>
        /// OCR is performed for embedded images for specified pdf files only if the parameter ocrOnPdfImages is set to true.<br/>
        /// For other documents the password is ignored and no OCR takes place.
        /// </summary>
        /// <param name="fileName">Filename to parse.</param>
        /// <param name="ocrOnPdfImages">Flag that indicates whether images should be parsed via OCR for pdf files.</param>
        /// <param name="password">Specified password for parsing.</param>
        /// <param name="timeout">Timeout for extraction.</param>
        /// <param name="output">Text contained within the document.</param>
        public static bool Index(string fileName, bool ocrOnPdfImages, string password, int timeout, out string output)
        {
            string ext = Path.GetExtension(fileName);
            if (!string.IsNullOrEmpty(ext))
            {
                if (!string.Equals(ext, ".pdf", StringComparison.OrdinalIgnoreCase))
                    return Index(fileName, ocrOnPdfImages, timeout, out output);
                else
                    return OcrPdf(fileName, ocrOnPdfImages, out output, password);
            }
            output = "Keine gültige Dateiendung";
            return false;
        }

        /// <summary>
        /// Reads page text with the PDF library. When ocrOnImages is set, each embedded image of a
        /// page is saved as a temporary .tif and indexed through the helper. The text of each page
        /// is followed by the text found in its images. Any exception makes the result false, and
        /// the exception message is put in output.
        /// </summary>
        private static bool OcrPdf(string fileName, bool ocrOnImages, out string output, string? password = null)
        {
            try
            {
                // This flag is only set on the password path and stays set for the whole process,
                // because it is a static member.
                if (password is not null)
                    Vallalia.Pdftools.Tools.Text.Pdf.PdfReader.unethicalreading = true;

                using var pdf = password is not null
                    ? new Vallalia.Pdftools.Tools.Text.Pdf.PdfReader(fileName, new System.Text.ASCIIEncoding().GetBytes(password))
                    : new Vallalia.Pdftools.Tools.Text.Pdf.PdfReader(fileName);

                StringBuilder sb = new();
                // Page numbers start at 1, and NumberOfPages is inclusive.
                for (int p = 1; p <= pdf.NumberOfPages; p++)
                {
                    sb.AppendLine(Vallalia.Pdftools.Tools.Text.Pdf.Parser.PdfTextExtractor.GetTextFromPage(pdf, p));

                    if (ocrOnImages)
                    {
                        var embeddedImages = GetImagesFromPdfDict(pdf.GetPageN(p), pdf);
                        for (int i = 1; i <= embeddedImages.Count; i++)
                        {
                            string? tempFile = null;
                            try
                            {
                                // GetTempFileName creates an empty file. It is deleted, and the
                                // name with ".tif" appended is used instead, so the helper chooses
                                // the image path by the extension.
                                tempFile = Path.GetTempFileName();
                                File.Delete(tempFile);
                                tempFile += ".tif";
                                embeddedImages[i - 1].Save(tempFile);

                                // A failure or timeout for a single image is ignored. Only
                                // non-empty text is appended.
                                Index(tempFile, 60000, out string embeddedText);
                                if (!string.IsNullOrEmpty(embeddedText))
                                    sb.AppendLine(embeddedText);

                                File.Delete(tempFile);
                            }
                            catch
                            {
                                if (tempFile is not null)
                                    try { File.Delete(tempFile); } catch { }
                                // wenn das Einlesen der Grafiken per OCR nicht klappen sollte, 
                                // brauchen wir eben hier nicht mehr tun 
                            }
                        }
                    }
                }
                output = sb.ToString();
                pdf.Close();
                return true;
            }
            catch (Exception ex)
            {
                output = ex.Message;
                return false;
            }
        }

        // Startet den externe Prozess
        private static int RunExecutableAndWaitForExit(int timeout, string exePathAndName, string arguments, Func<string, bool> processOutput)
        {
            try
            {
                string pipeName = Guid.NewGuid().ToString("N");
                using Process myProcess = new()
                {
                    StartInfo =
                    {
                        UseShellExecute = false,
                        // Looked up in the program folder first, as Windows does and Mono does not.
                        FileName        = File.Exists(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, exePathAndName)) ? Path.Combine(AppDomain.CurrentDomain.BaseDirectory, exePathAndName) : exePathAndName,
                        Arguments       = arguments + " /p " + pipeName,
                        CreateNoWindow  = true
                    }
                };
                // The pipe server has to exist before the helper starts, because the helper
                // connects to this name as soon as it runs. The name is a fresh GUID in "N" format
                // (32 hex digits, no dashes), so parallel calls never share a pipe.
                using var pipeServer = new NamedPipeServerStream(pipeName, PipeDirection.In);
                // The reader runs on its own thread because ReadToEnd blocks until the helper
                // closes its end of the pipe. Meanwhile the calling thread has to measure the
                // timeout with WaitForExit. Exceptions are swallowed here, so a broken pipe leaves
                // the text at whatever the callback last set.
                Thread t1 = new(o =>
                {
                    try
                    {
                        var srv = o as NamedPipeServerStream;
                        if (srv == null) return;
                        srv.WaitForConnection();
                        using StreamReader reader = new(srv, Encoding.UTF8);
                        processOutput.Invoke(reader.ReadToEnd());
                    }
                    catch { }
                }) { IsBackground = true };
                t1.Start(pipeServer);
                // This pause gives the reader thread time to reach WaitForConnection before the
                // helper process is launched.
                Thread.Sleep(100);

                try
                {
                    myProcess.Start();
                }
                catch
                {
                    t1.Abort();
                    throw;
                }

                // WaitForExit takes milliseconds, so the 60000 passed by the public overloads
                // allows one minute per helper run.
                bool hasTimedOut = !myProcess.WaitForExit(timeout);
                if (hasTimedOut)
                {
                    try
                    {
                        myProcess.Kill();
                    }
                    catch (InvalidOperationException)
                    {
                        // Running process can die if the pipe owner closes the process.
                    }
                    catch (Exception ex)
                    {
                        Trace.TraceError("Prozess konnte nicht getötet werden " + exePathAndName + " " + arguments + ": " + ex.Message);
                    }
                    // After a timeout the reader may still be blocked, so it is stopped and the
                    // text collected so far is not waited for.
                    t1.Abort();
                }
                else
                {
                    // A helper that ended without connecting (file not found) leaves the reader
                    // waiting for it: an empty connection of our own releases it.
                    if (!pipeServer.IsConnected)
                    {
                        try
                        {
                            using var release = new NamedPipeClientStream(".", pipeName, PipeDirection.Out);
                            release.Connect(0);
                        }
                        catch { }
                    }
                    // Join only after a normal exit, so the callback has finished setting the text
                    // before the caller reads it.
                    t1.Join(timeout);
                }

                // The fixed codes do not overlap with each other: -200 means timeout and -100
                // means the process could not be started. Together with the helper's own negative
                // exit codes, any value below zero counts as failure for the callers.
                // Unix keeps only the low byte of an exit code, so the helper's -1 arrives as 255.
                return hasTimedOut ? -200 : Environment.OSVersion.Platform == PlatformID.Unix ? (sbyte)myProcess.ExitCode : myProcess.ExitCode;
            }
            catch (Exception ex)
            {
                Trace.TraceError("Kann Prozess \"{0}\" (\"{1}\") nicht starten: {2}", exePathAndName, arguments, ex.Message);
                return -100;
            }
        }

        /// <summary>
        /// A switch at the last position has no value after it, so the loop stops one element early
        /// and the default is returned. The comparison is exact and case-sensitive.
        /// </summary>
        private static string Parse(string[] args, string sw, string defaultValue)
        {
            // The first match wins. For example, with args "/f a.doc /p x", a lookup of "/p"
            // returns "x".
            for (int i = 0; i < args.Length - 1; i++)
                if (args[i] == sw)
                    return args[i + 1];
            return defaultValue;
        }
    }
}
