/*
 * Reads a PDF from disk and passes its bytes to Extract.GetZugFerdData, and forwards batch file
 * processing unchanged to Manager.VerarbeiteDateien.
 */
using System.IO;
using Vallalia.ExtractZugFerd;

namespace Vallalia.ExtractZugFerd
{
    public static class ExtractZugFerdData
    {
      /// <summary>
      /// Extrahiert die ZugFerD-Rechnungsdaten aus einer PDF-Datei.
      /// </summary>
      /// <returns>ZugFerD-Rechnungsdaten</returns>
      public static Rechnungsdaten GetZugFerdData(string pdfFile) {
        // If the file does not exist, the caller gets this freshly constructed Rechnungsdaten, not
        // an exception.
        Rechnungsdaten rwa = new Rechnungsdaten();
        if ( File.Exists(pdfFile) )
          rwa = Extract.GetZugFerdData(File.ReadAllBytes(pdfFile));
        return rwa;
      }

    /// <summary>Verarbeitet die übergebenen Dateien.</summary>
    public static bool VerarbeiteDateien(
      string laufwerk, 
      uint mandant, 
      string[] dateien, 
      int reweTyp)
    {
      // All four arguments pass through unchanged, and Manager's result is returned as is.
      return Manager.VerarbeiteDateien(laufwerk, mandant, dateien, reweTyp);
    }

  }
}
