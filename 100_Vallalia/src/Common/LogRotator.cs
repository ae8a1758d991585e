using System;
using System.IO;
using C1.C1Zip;
using System.Threading;
using System.Windows.Forms;

namespace Vallalia.Common
{
  /// <summary>

  /// Klasse für das verschieben der Log-Datei

  /// </summary>

  public static class LogRotator
  {
    /// <summary>
    /// Verschiebt die Log-Datei unter der angegebenen Adresse in die nächste Ebene der
    /// Versions-Nummerierung. Die Versions-Nummerierung bildet dabei den Suffix der Datei.
    /// Neue Log-Dateien erhalten eine Versionsnummer {.log} oder nach mehrmaligem Rotieren die Suffix {.log.1}, {log.2} etc. -  höchste Nummer am ältesten.

    /// </summary>

    /// <param name="FullPath">Der Name der Log-Datei</param>

    /// <exception cref="System.UnauthorizedAccessException">
    /// Falls die Log-Datei bereits offen ist.
    /// </exception>
    public static void RotateLog(string FullPath)
    {
      // At most 1000 tries with a 100 ms pause after each failure, so about 100 s in total.
      const int maxTryLock = 1000;
      int countTryLock = 0;
      string strLck;
      bool locked = false;

      if (FullPath == null)
        throw new ArgumentNullException("FullPath", "FullPath darf keine Nullreferenz sein!");
      if (FullPath.Length == 0)
        throw new ArgumentException("Der angebene Log-Dateiname darf nicht leer sein", "FullPath");
      if (System.IO.File.Exists(FullPath) == false)
        return;
      // The lock file name comes from replacing the extension, so "app.log" locks on "app.lock".
      strLck = System.IO.Path.ChangeExtension(FullPath, ".lock");
      while (countTryLock < maxTryLock)
      {
        if (countTryLock > 0)
          System.Threading.Thread.Sleep(100);
        try
        {
          // DeleteOnClose removes the lock file when the stream closes, and opening for write
          // serializes concurrent rotators.
          using (System.IO.FileStream fs = new System.IO.FileStream(strLck,
           System.IO.FileMode.OpenOrCreate, System.IO.FileAccess.Write,
           System.IO.FileShare.Read, 8, System.IO.FileOptions.DeleteOnClose))
          {
            locked = true;
            System.DateTime ct = System.IO.File.GetCreationTime(FullPath);
            // A rotation happens only after more than 30 whole days since the file's creation
            // time.
            if ((System.DateTime.Now - ct).Days > 30)
            {
              try
              {
                // Shift from the oldest copy down, so each Move has a free target; .4 is dropped
                // and at most four archives remain.
                if (System.IO.File.Exists(FullPath + ".4"))
                  System.IO.File.Delete(FullPath + ".4");
                if (System.IO.File.Exists(FullPath + ".3"))
                  System.IO.File.Move(FullPath + ".3", FullPath + ".4");
                if (System.IO.File.Exists(FullPath + ".2"))
                  System.IO.File.Move(FullPath + ".2", FullPath + ".3");
                if (System.IO.File.Exists(FullPath + ".1"))
                  System.IO.File.Move(FullPath + ".1", FullPath + ".2");

                using (C1.C1Zip.C1ZipFile zip = new C1.C1Zip.C1ZipFile())
                {
                  zip.CompressionLevel = (C1.C1Zip.CompressionLevelEnum)9;
                  // The newest archive ".1" is a zip that holds the current log.
                  zip.Create(FullPath + ".1");
                  zip.Entries.Add(FullPath);
                  zip.Close();
                }
                // The log is removed only after the zip has been closed, so a failed zip leaves
                // the original log in place.
                System.IO.File.Delete(FullPath);
              }
              catch
              {
                throw;
              }
            }
          }
          // Reached after a successful lock, whether or not a rotation was due.
          return;
        }
        catch
        {
          // A failure during rotation is passed on; any other exception counts as a failed lock
          // attempt and triggers another try.
          if (locked)
            throw;
          countTryLock += 1;
        }
      }
      if (countTryLock >= maxTryLock)
        throw new System.UnauthorizedAccessException(
          string.Format("Datei {0} konnte nicht gesperrt werden, da bereits gesperrt oder nicht die nötigen Rechte vorhanden sind.", strLck));

    }
  }
}
