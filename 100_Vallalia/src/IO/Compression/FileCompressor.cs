/*
 * Compresses one source file into a new zip archive, or extracts the first entry of an archive to
 * a file, using a C1ZipFile behind a COM-facing interface. The blocking methods run on the
 * caller's thread and report to the callback directly. The Start methods queue the same private
 * work on the thread pool and post the result back through the captured synchronization context,
 * where Finished calls the callback and clears the busy flag. The working flag rejects a second
 * operation until the first has been reported, and cancelFlag is reset at each start and returned
 * with the result. Zip progress is forwarded synchronously to the callback, which can stop the
 * running operation.
 */
using System;
using System.ComponentModel;
using System.Diagnostics;
using System.IO;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Threading;
using System.Windows.Forms;
using C1.C1Zip;
using Vallalia.IO.Compression;

namespace Vallalia.IO.Compression {

  /// <summary>
  ///   Komprimiert Dateien.
  /// </summary>
  [Guid("1FA83880-387B-4D3C-BDDF-BDA9D1D33ABF")]
  [ProgId("VallaliaSystem.FileCompressor")]
  [ClassInterface(ClassInterfaceType.None)]
  [ComVisible(true)]
  [EditorBrowsable(EditorBrowsableState.Never)]
  public sealed class FileCompressor : IFileCompressor {

    /// <summary>
    /// Read into a local before each use because UnregisterCallback or Dispose may clear it while
    /// queued work is still running.
    /// </summary>
    private IFileCompressorCallback handler;
    private C1ZipFile zip;
    /// <summary>
    /// Set before work starts and cleared either in the finally of the blocking calls or in
    /// Finished for queued ones, so it stays true until the result has been delivered.
    /// </summary>
    private bool working;
    /// <summary>
    /// Both results and progress go through this context, so the callback runs on the context's
    /// thread and not on a pool thread.
    /// </summary>
    private readonly WindowsFormsSynchronizationContext syncContext;
    /// <summary>
    /// Set by Cancel, by Dispose during work, or when the callback asks to cancel; the zip work
    /// never reads it, it is only passed to Finished.
    /// </summary>
    private bool cancelFlag;

    /// <summary>
    ///    Konstruktor für COM.
    /// </summary>
    [Obsolete("Für COM only.", true)]
    public FileCompressor() {
      zip = new C1ZipFile();
      // A WinForms context already present on the creating thread is reused; otherwise a new one
      // is created here.
      syncContext = SynchronizationContext.Current as WindowsFormsSynchronizationContext;
      if (syncContext == null) {
        syncContext = new WindowsFormsSynchronizationContext();
      }
    }


    #region IFileCompressor
    bool IFileCompressor.IsBusy {
      get { return working; }
    }
    
    void IFileCompressor.RegisterCallback(IFileCompressorCallback handler) {
      if (handler == null) {
        throw new ArgumentNullException("handler");
      }
      this.handler = handler;
      // Fortschrittsanzeige aktivieren
      zip.Progress -= OnZipProgress;
      // Removing the handler first keeps a repeated registration from subscribing twice, which
      // would call ProgressChanged twice per event.
      zip.Progress += OnZipProgress;
    }

    void IFileCompressor.UnregisterCallback() {
      handler = null;
      // Fortschrittsanzeige abschalten
      zip.Progress -= OnZipProgress;
    }

    void IFileCompressor.StartCompressFile(string ZipFileName, string SourceFileName) {
      CheckDisposed();
      CheckNotWorking();
      working = true;
      cancelFlag = false;
      // The names travel in an object array, zip name first, which CreateZip reads back by index;
      // no result arrives until the work item posts Finished.
      ThreadPool.QueueUserWorkItem(CreateZip, new object[] { ZipFileName, SourceFileName });
    }

    int IFileCompressor.CompressFile(string ZipFileName, string SourceFileName) {
      CheckDisposed();
      CheckNotWorking();
      working = true;
      cancelFlag = false;
      try {
        var res = CompressFile(ZipFileName, SourceFileName);
        var handler = this.handler;
        if (handler != null) {
          handler.Finished(ZipFileName, SourceFileName, res, false, false, null);
        }
        return res;
      } finally {
        // Cleared even when compression throws; the exception then reaches the caller and the
        // callback's Finished is not called.
        working = false;
      }
    }

    private int CompressFile(string zipFileName, string sourceFileName) {
      zip.Create(zipFileName);
      zip.Comment = "Temporäre Datei des vallalia Anhangsmoduls.";
      zip.Entries.Add(sourceFileName);
      zip.Refresh();
      // The entry is looked up by the source's bare file name; a missing entry or an empty file
      // yields 100.
      var entry = zip.Entries[Path.GetFileName(sourceFileName)];
      if (entry != null) {
        if (entry.SizeUncompressed <= 0) {
          return 100;
        } else {
          // Compressed size as a whole percentage of the original, computed in long so the product
          // cannot overflow int; for example, 250 of 1000 bytes gives 25000 / 1000 = 25, truncated
          // toward zero.
          return (int)(((long)entry.SizeCompressed * 100) / entry.SizeUncompressed);
        }
      } else {
        return 100;
      }
    }


    void IFileCompressor.StartExtractFile(string ZipFileName, string DestFileName) {
      CheckDisposed();
      CheckNotWorking();
      working = true;
      cancelFlag = false;
      ThreadPool.QueueUserWorkItem(ExtractFromZip, new object[] { ZipFileName, DestFileName });
    }

    void IFileCompressor.ExtractFile(string ZipFileName, string DestFileName) {
      CheckDisposed();
      CheckNotWorking();
      working = true;
      cancelFlag = false;
      try {
        ExtractFile(ZipFileName, DestFileName);
        var handler = this.handler;
        if (handler != null) {
          handler.Finished(ZipFileName, DestFileName, -1, false, false, null);
        }
      } finally {
        working = false;
      }
    }

    private void ExtractFile(string zipFileName, string destFileName) {
      var failed = false;
      try {
        // A file that is not a zip archive surfaces from the library as a NullReferenceException;
        // only that case becomes the FileLoadException below, and any other exception passes
        // through unchanged.
        zip.Open(zipFileName);
      } catch (NullReferenceException) {
        // Wenn die Datei nicht als 'Zip' erkannt wird (=> Datei ist kein Zip), kommt es 
        // zu einer internen Exception bzw. NullReferenceException
        failed = true;
      }
      if (failed) {
        GC.Collect();
        GC.WaitForPendingFinalizers();
        throw new FileLoadException(string.Format("Die Datei {0} ist keine Zip-Datei oder kann nicht geöffnet werden.", zipFileName));
      }
      zip.Entries.Extract(0, destFileName);
    }
    #endregion //IFileCompressor

    private void ExtractFromZip(object state) {
      var argList = (object[])state;
      var zipFileName = (string)argList[0];
      var destFileName = (string)argList[1];
      Exception error = null;
      try {
        ExtractFile(zipFileName, destFileName);
      } catch (Exception ex) {
        error = ex;
      } finally {
        // Posting in finally delivers the result, with -1 as the ratio, even after an error, so
        // the busy flag is cleared; cancelFlag is read as it stands at that moment.
        syncContext.Post(Finished, new object[] { zipFileName, destFileName, -1, cancelFlag, error });
      }
    }

    private void CreateZip(object state) {
      var argList = (object[])state;
      var zipFileName = (string)argList[0];
      var sourceFileName = (string)argList[1];
      Exception error = null;
      var len = 0;
      try {
        len = CompressFile(zipFileName, sourceFileName);
      } catch (Exception ex) {
        error = ex;
      } finally {
        syncContext.Post(Finished, new object[] { zipFileName, sourceFileName, len, cancelFlag, error });
      }
    }

    /// <summary>
    ///   Bricht einen laufenden Komprimierungs- oder Dekomprimierungsvorgang ab.
    /// </summary>
    void IFileCompressor.Cancel() {
      // Does not touch the zip object; the running operation stops only when the progress callback
      // answers with cancel.
      cancelFlag = true;
    }

    void IFileCompressor.Dispose() {
      if (working) {
        cancelFlag = true;
      }
      // Callback freigeben
      var callback = handler;
      handler = null;
      // Only a COM callback has its runtime callable wrapper released; a managed handler is simply
      // dropped.
      if (callback != null && Marshal.IsComObject(callback)) {
        Marshal.ReleaseComObject(callback);
      }
      if (zip != null) {
        zip.Progress -= OnZipProgress;
        // A null zip marks the object as disposed, so every later start throws
        // ObjectDisposedException.
        zip = null;
      }
    }

    /// <summary>
    /// Runs on the context's thread and unpacks the array in the order the workers built it; an
    /// exception is passed on only as a flag and its message.
    /// </summary>
    private void Finished(object state) {
      var handler = this.handler;
      if (handler != null) {
        var opResult = (object[])state;
        var error = (Exception)opResult[4];
        handler.Finished(
          (string)opResult[0],
          (string)opResult[1],
          (int)opResult[2],
          (bool)opResult[3],
          error != null,
          error != null ? error.Message : null);
      }
      working = false;
    }

    private void OnZipProgress(object sender, ZipProgressEventArgs e) {
      var cb = handler;
      if (cb != null) {
        // Der Aufrufer kann den Komprimierungsvorgang anhalten
        try {
          // Send blocks the zip's worker until the callback returns, so a cancel answer is written
          // into the same event arguments before the library continues.
          syncContext.Send(x => {
                                     var args = (ZipProgressEventArgs) x;
                                     var cancel = args.Cancel;
                                     var handler = this.handler;
                                     if (handler != null) {
                                       handler.ProgressChanged(args.FileName, args.FileLength, args.Position, ref cancel);
                                       if (cancel) {
                                         cancelFlag = true;
                                         args.Cancel = true;
                                       }
                                     }
                                   }, e);
        } catch (TargetInvocationException ex) {
          // Errors from the callback are traced instead of rethrown, so a failing callback does
          // not end the zip work; a TargetInvocationException is unwrapped to its inner error.
          Trace.TraceError("{0} caused an error: {1}", cb.GetType(), ex.InnerException.ToString());
        } catch (Exception ex) {
          Trace.TraceError("{0} caused an error: {1}", cb.GetType(), ex.ToString());
        }
      }
    }

    private void CheckDisposed() {
      if (zip == null) {
        throw new ObjectDisposedException("FileCompressor");
      }
    }

    private void CheckNotWorking() {
      if (working) {
        throw new InvalidOperationException("Die vorherige Komprimierung/Dekomprimierung läuft noch.");
      }
    }
  }
}
