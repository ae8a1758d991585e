/*
 * Wraps a VallaliaBinaryFile whose content stream holds one BinaryFormatter-serialized
 * ReportFileDatas, tagged with the header string ReportBase and using LZMA stream compression.
 * Save writes the container through the writable content stream. GetContentData reads it back with
 * a binder that also names ReadOnlyCollection<>.
 */
using System;
using System.Collections.ObjectModel;
using Vallalia.IO;
using System.ComponentModel;
using System.IO;
using System.Runtime.Serialization.Formatters.Binary;
using Vallalia.Rechnungswesen.Design;
using Vallalia.Serialization;

namespace DrariRia.Update.Report
{
  public class ReportFile : VallaliaBinaryFile
  {
    [EditorBrowsable(EditorBrowsableState.Never)]
    public ReportFile(string fileName, FileMode fileMode, FileAccess fileAccess, FileShare fileShare)
      : base(fileName, fileMode, fileAccess, fileShare)
    {
    }
    
    protected override string CustomHeaderData
    {
      get
      {
        return "ReportBase";
      }
    }

    #region VallaliaBinaryFile Interface

    public override CompressionTypes CompressionType
    {
      get
      {
        return CompressionTypes.LZMAStream;
      }
    }

    /// <summary>
    /// Null throws ArgumentNullException. The stream is flushed before disposal so the serialized
    /// bytes reach the underlying file.
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    public void Save(ReportFileDatas fileDatas)
    {
      if (fileDatas == null)
        throw new ArgumentNullException("fileDatas");

      using (Stream ctStream = GetContentStream(true))
      {
        BinaryFormatter formatter = new BinaryFormatter();
        formatter.Serialize(ctStream, fileDatas);
        ctStream.Flush();
      }
    }

    /// <summary>
    /// Reading sets a binder that Save does not use; the cast throws InvalidCastException if the
    /// stream holds another root type.
    /// </summary>
    public ReportFileDatas GetContentData()
    {
      // Content-Datei lesen

      using (Stream ctStream = GetContentStream(false))
      {
        BinaryFormatter formatter = new BinaryFormatter();
        formatter.Binder = new AllowedTypesBinder(typeof(ReadOnlyCollection<>));
        return (ReportFileDatas)formatter.Deserialize(ctStream);
      }
    }

    #endregion
  }
}
