using System.IO;
using Vallalia.Common;
using Vallalia.Common.Exceptions;


namespace Vallalia.Stapelscan.V2.Models {

  /// <summary>
  /// Stellt Methoden zum Laden, Kopieren und Löschen der Beleg-Stapeln vom Basisverzeichnis zur Verfügung.
  /// </summary>
  internal class StacksManager {


    /// <summary>
    /// Lädt die gesammten Stapeln aus den Basisverzeichnis.
    /// </summary>
    /// <param name="properties">Steuerung des Stapelscans.</param>
    /// <param name="progressChangedDelegate">Delegat zum anzeigen des Ladefortschritts.</param>
    internal static Stacks LoadStacks(StapelscanProperties properties, ProgressChangedDelegate progressChangedDelegate) {

      // The three categories are filled in a fixed order: debtor, creditor, cost receipts.
      // Progress messages follow that order.
      var stacks = new Stacks(
        properties,
        properties.MaxStackSize);

      LoadDocumentsFromFolder(
        properties.DebitorenDir,
        stacks.Debitor,
        properties.ThumbnailSize,
        progressChangedDelegate);

      LoadDocumentsFromFolder(
        properties.KreditorenDir,
        stacks.Kreditor,
        properties.ThumbnailSize,
        progressChangedDelegate);

      LoadDocumentsFromFolder(
        properties.BelegeDir,
        stacks.Beleg,
        properties.ThumbnailSize,
        progressChangedDelegate);

      return stacks;
    }


    /// <summary>
    /// Lädt Datenträger aus dem übergebenen Verzeichnis.
    /// </summary>
    /// <param name="path">Pfad in dem die Datenträger gelesen werden sollen.</param>
    /// <param name="previewSize">Mindestgröße für Voransichten.</param>
    /// <param name="categoryItem">Der Übernehmender Stack-Knoten.</param>
    /// <param name="progressChangedDelegate">Delegat zum Visualisieren des Vorgangs.</param>
    internal static void LoadDocumentsFromFolder(string path, StackCategoryItem categoryItem, int previewSize, ProgressChangedDelegate progressChangedDelegate) {

      // A missing category folder is skipped silently and leaves that category empty. CheckFolders
      // is what creates these folders.
      if (!Directory.Exists(path)) { return; }

      if (progressChangedDelegate != null) {
        progressChangedDelegate("Das Verzeichnis \"" + path + "\" wird eingelesen.", 0);
      }

      // GetFiles lists only files, not subfolders. Every file is reported in progress, but only
      // TIFF and PDF files are added.
      var files = Directory.GetFiles(path);
      var counter = 1;
      // An empty folder never enters the loop, so a zero sum never reaches the division.
      var sum = files.Length;

      foreach (var document in files) {

        if (progressChangedDelegate != null) {
          // The percentage is counter times 100 divided by the total file count, using integer
          // division. Example: the 3rd of 8 files gives 300 / 8 = 37.
          progressChangedDelegate("Dokument  \"" + document + "\" wird eingelesen.", ((counter * 100) / sum));
        }

        // Nur TIFF und PDF behandeln.
        if (StapelscanProperties.ItemAllowedInCategory(document)) {
          categoryItem.AddDocument(new StackDocument(document, categoryItem, previewSize));
          // The counter advances only for accepted documents. Skipped files therefore leave the
          // reported percentage where it was.
          counter++;
        }
      }
    }


  }
}
