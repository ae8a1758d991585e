/*
 * Describes a file for a native shell data transfer. Subclasses supply the name, the content
 * stream and any metadata they know. CreateDescriptor packs these into a native FILEDESCRIPTOR and
 * sets a flag for each optional field only when its value differs from the sentinel default.
 * GetStream wraps GetStreamCore and logs when it returns null.
 */
namespace Vallalia.Win32 {
  using System;
  using System.Runtime.InteropServices.ComTypes;
  using System.Diagnostics;
  using System.IO;
  using Interop;
  public abstract class FileDescriptor {
    public virtual FileAttributes Attributes { get { return 0; } }

    /// <summary>
    /// -1 means the size is unknown, so CreateDescriptor leaves out the size and its flag.
    /// </summary>
    public virtual long Size { get { return -1; } }
    /// <summary>
    /// DateTime.MinValue means the time is not set, and CreateDescriptor then skips that field.
    /// </summary>
    public virtual DateTime CreationTime { get { return DateTime.MinValue; } }
    public virtual DateTime LastAccessTime { get { return DateTime.MinValue; } }
    public virtual DateTime LastWriteTime { get { return DateTime.MinValue; } }
    public abstract string FileName { get; }
    internal Stream GetStream() {
      Stream s = GetStreamCore();
      if (s == null) Trace.TraceError("{0} returned a null-stream.", GetType().Name);
      return s;
    }
    protected abstract Stream GetStreamCore();
    internal FILEDESCRIPTOR CreateDescriptor(bool useSize) {
      var fd = new FILEDESCRIPTOR {
        cFileName = FileName,
        dwFlags = FileDescriptorFlags.PROGRESSUI
      };
      if (useSize && Size > -1) {
        // Splits the 64-bit size into two 32-bit halves. For example, 5,000,000,000 (0x12A05F200)
        // gives high 1 and low 0x2A05F200.
        fd.nFileSizeHigh = (uint)(Size >> 32);
        fd.nFileSizeLow = (uint)(Size & 0xffffffff);
        fd.dwFlags |= FileDescriptorFlags.FILESIZE;
      }
      if (CreationTime > DateTime.MinValue) {
        DateTimeToFileTime(CreationTime, ref fd.ftCreationTime);
        fd.dwFlags |= FileDescriptorFlags.CREATETIME;
      }
      if (LastWriteTime > DateTime.MinValue) {
        DateTimeToFileTime(LastWriteTime, ref fd.ftLastWriteTime);
        fd.dwFlags |= FileDescriptorFlags.WRITESTIME;
      }
      if (LastAccessTime > DateTime.MinValue) {
        DateTimeToFileTime(LastAccessTime, ref fd.ftLastAccessTime);
        fd.dwFlags |= FileDescriptorFlags.ACCESSTIME;
      }
      // Zero means no attributes are known, so the attribute field and its flag stay unset.
      if (Attributes != 0) {
        fd.dwFileAttributes = (uint)Attributes;
        fd.dwFlags |= FileDescriptorFlags.ATTRIBUTES;
      }
      return fd;
    }
    private static void DateTimeToFileTime(DateTime date, ref FILETIME filetime) {
      // ToFileTime yields UTC 100-nanosecond ticks since 1601 and throws
      // ArgumentOutOfRangeException for earlier dates.
      long value = date.ToFileTime();
      filetime.dwHighDateTime = (int)(value >> 32);
      filetime.dwLowDateTime = (int)(value & 0xffffffff);
    }
  }
}
