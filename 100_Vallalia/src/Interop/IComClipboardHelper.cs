using System.Runtime.InteropServices;

namespace Vallalia.Interop {
  /// <summary>
  ///   The COM interface of ComClipboardHelper: file names and saving of the files of a clipboard data object.
  ///   Each saved file is returned as "raw name|sanitized name".
  /// </summary>
  [ComVisible(true)]
  public interface IComClipboardHelper {
    string[] GetFileNames(object dataObject);
    string[] SaveFiles(string path, object dataObject);
    string[] SaveFilesWithUI(string path, object dataObject, int parentHandle);
  }
}
