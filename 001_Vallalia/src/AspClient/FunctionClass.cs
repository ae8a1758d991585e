/*
 * Checks whether a directory can take a file. It creates the directory if it is missing, then
 * creates and deletes a randomly named .tmp file in it. It returns true only when that file opened
 * writable, and any exception is traced and yields false.
 */
using System;
using System.IO;

namespace Vallalia.AspClient
{
    internal class FunctionClass
    {

        /// <summary>
        /// Prüft, ob im übergeben Verzeichnispfad eine Datei angelegt und geöffnet werden kann.
        /// </summary>
        /// <param name="path">zu testendes Verzeichnis</param>
        internal static bool TestDirectory(string path)
        {
            bool ergebnis = false;
            try
            {
                if (!Directory.Exists(path))
                {
                    Directory.CreateDirectory(path);
                }
                // The random name makes a clash with an existing file unlikely.
                string testfile = Path.Combine(path, Path.GetRandomFileName() + ".tmp");
                using (FileStream fs = File.Create(testfile))
                {
                    if (fs.CanWrite)
                        ergebnis = true;
                }
                File.Delete(testfile);
            }
            catch (Exception ex)
            {
                System.Diagnostics.Trace.TraceError(ex.ToString());
                // This also covers a failing delete after a successful create, so the result is
                // false then.
                ergebnis = false;
            }
            return ergebnis;
        }

    }
}
