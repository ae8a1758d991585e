/*
 * Exposes clipboard file handling to COM. Each method checks that the given object is a COM
 * IDataObject, hands it to ClipboardHelper and flattens the result into a string array. The save
 * methods join each returned pair as key, a '|' and value, and SaveFilesWithUI also accepts no
 * data object and wraps a raw window handle as the dialog owner. Creating any instance switches on
 * visual styles once for the process.
 */
using System;
using System.Runtime.InteropServices;
using System.Runtime.InteropServices.ComTypes;
using System.Windows.Forms;
using Vallalia.Common;
using Vallalia.Win32;
using IDataObject = System.Runtime.InteropServices.ComTypes.IDataObject;

namespace Vallalia.Interop {
  /// <summary>
  ///   COM-Komponente für den Zwischenspeicher.
  /// </summary>
  [ComVisible(true)]
  [ClassInterface(ClassInterfaceType.None)]
  [Guid("9F623F0D-EC13-44A6-ABC6-5236ECF707BF")]
  [ProgId("VallaliaSystem.ComClipboardHelper")]
  public class ComClipboardHelper : StandardOleMarshalObject, IComClipboardHelper {

    /// <summary>
    /// Static, so visual styles are set up at most once no matter how many instances COM creates.
    /// </summary>
    private static bool visualStylesEnabled;

    /// <summary>
    ///   Erstellt eine neue Instanz der <c>ComClipboardHelper</c>-Klasse.
    /// </summary>
    public ComClipboardHelper() {
      EnableVisualStyles();
    }

    string[] IComClipboardHelper.GetFileNames(object dataObject) {
      if (dataObject == null) {
        throw new ArgumentNullException("dataObject");
      }
      var dataObjectComObject = dataObject as IDataObject;
      // A non-IDataObject is rejected here with ArgumentException instead of reaching
      // ClipboardHelper as null.
      if (!(dataObject is IDataObject)) {
        throw new ArgumentException("Das angegebene Objekt ist kein IDataObject.", "dataObject");
      }
      var infos = ClipboardHelper.GetFileDescriptors(dataObjectComObject);
      var fileNames = new string[infos.Count];
      for (var n = 0; n < infos.Count; n++) {
        // Only the cFileName of each descriptor is returned, in descriptor order; no descriptors
        // give an empty array.
        fileNames[n] = infos[n].cFileName;
      }
      return fileNames;
    }

    /// <summary>
    ///   Sichert die Dateien des angegebenen Datenobjekts im angegebenen Pfad.
    /// </summary>
    /// <param name="path">Der Zielverzeichnis</param>
    /// <param name="dataObject">Das Datenobjekt.</param>
    /// <returns>Eine Zeichenfolgen-Felder mit dem Roh- und dem sanitisierten Dateinamen.</returns>
    string[] IComClipboardHelper.SaveFiles(string path, object dataObject) {
      if (dataObject == null) {
        throw new ArgumentNullException("dataObject");
      }
      var dataObjectComObject = dataObject as IDataObject;
      if (dataObjectComObject == null) {
        throw new ArgumentException("Das angegebene Objekt ist kein IDataObject.", "dataObject");
      }
      var filenames = ClipboardHelper.SaveFiles(path, dataObjectComObject, null);
      var items = new string[filenames.Count];
      var n = 0;
      foreach (var item in filenames) {
        // Each item holds the key, then '|', then the value, in the enumeration order of the
        // returned collection.
        items[n++] = item.Key + "|" + item.Value;
      }
      return items;
    }

    /// <summary>
    ///   Sichert die Dateien des angegebenen Datenobjekts im angegebenen Pfad.
    /// </summary>
    /// <param name="path">Der Zielverzeichnis</param>
    /// <param name="dataObject">Das Datenobjekt.</param>
    /// <param name="parentHandle">Der Handle des Eigentümers.</param>
    /// <returns>Eine Zeichenfolgen-Felder mit dem Roh- und dem sanitisierten Dateinamen.</returns>
    string[] IComClipboardHelper.SaveFilesWithUI(string path, object dataObject, int parentHandle) {
      // Unlike SaveFiles, a null data object is allowed here and is passed on as null.
      IDataObject dataObjectComObject = null;
      if (dataObject != null) {
        dataObjectComObject = dataObject as IDataObject;
        if (dataObjectComObject == null) {
          throw new ArgumentException("Das angegebene Objekt ist kein IDataObject.", "dataObject");
        }
      }
      // The int handle from the COM caller is wrapped so it can serve as the IWin32Window owner of
      // any dialog.
      var filenames = ClipboardHelper.SaveFilesWithUI(path, dataObjectComObject, new VbWindow(parentHandle));
      var items = new string[filenames.Count];
      var n = 0;
      foreach (var item in filenames) {
        items[n++] = item.Key + "|" + item.Value;
      }
      return items;
    }


    private static void EnableVisualStyles() {
      if (!visualStylesEnabled) {
        // The flag is set before the calls, so a later instance does not repeat the setup even if
        // it fails.
        visualStylesEnabled = true;
        Application.EnableVisualStyles();
        try {
          // WinForms throws InvalidOperationException here once a window has already been created
          // in the process; that case is ignored and the existing rendering setting stays.
          Application.SetCompatibleTextRenderingDefault(false);
        } catch (InvalidOperationException) {
          // no-op
        }
      }
    }

    /// <summary>
    /// Minimal IWin32Window over a window handle passed as int.
    /// </summary>
    private class VbWindow : IWin32Window {
      private readonly IntPtr handle;

      internal VbWindow(int hWnd) {
        handle = new IntPtr(hWnd);
      }

      public IntPtr Handle {
        get { return handle; }
      }
    }
  }
}
