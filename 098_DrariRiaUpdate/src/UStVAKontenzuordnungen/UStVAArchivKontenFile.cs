/*
 * Binary file holding one serialized UStVAArchivKontoZuordnungen under the header string KtoZos,
 * with LZMA compression. Save writes it and LoadArchivKontenZuordnungen reads it back.
 * ImportKontenzuordnungen loads it and passes it to the UStVAArchivKontenImporter taken from the
 * given pool.
 */
using System;
using System.ComponentModel;
using System.IO;
using System.Runtime.Serialization.Formatters.Binary;
using Vallalia;
using Vallalia.IO;
using Vallalia.Serialization;

namespace DrariRia.Update.UStVAKontenzuordnungen
{
  public class UStVAArchivKontenFile : VallaliaBinaryFile
  {
    [EditorBrowsable(EditorBrowsableState.Never)]
    public UStVAArchivKontenFile(string fileName, FileMode fileMode, FileAccess fileAccess, FileShare fileShare)
      : base(fileName, fileMode, fileAccess, fileShare)
    {
    }

    protected override string CustomHeaderData
    {
      get
      {
        return "KtoZos";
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

    [EditorBrowsable(EditorBrowsableState.Never)]
    public void Save(UStVAArchivKontoZuordnungen fileDatas)
    {
      // Null throws ArgumentNullException; the stream is flushed before disposal.
      if (fileDatas == null)
        throw new ArgumentNullException("fileDatas");

      using (Stream ctStream = GetContentStream(true))
      {
        BinaryFormatter formatter = new BinaryFormatter();
        formatter.Serialize(ctStream, fileDatas);
        ctStream.Flush();
      }
    }

    public UStVAArchivKontoZuordnungen LoadArchivKontenZuordnungen()
    {
      // Content-Datei lesen

      using (Stream ctStream = GetContentStream(false))
      {
        BinaryFormatter formatter = new BinaryFormatter();
        // Reading sets an AllowedTypesBinder; the cast throws if the root object is of another
        // type.
        formatter.Binder = new AllowedTypesBinder();
        return (UStVAArchivKontoZuordnungen)formatter.Deserialize(ctStream);
      }
    }

    public void ImportKontenzuordnungen(ManagerPool pool)
    {
      // The whole file is read before the importer is taken from the pool.
      UStVAArchivKontoZuordnungen kontenzuordnungen = LoadArchivKontenZuordnungen();
      pool.GetManager<UStVAArchivKontenImporter>().Import(kontenzuordnungen);
    }
    #endregion
  }
}
