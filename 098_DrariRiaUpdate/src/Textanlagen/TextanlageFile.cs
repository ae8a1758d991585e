/*
 * Binary file holding one serialized TextanlagenAufbau under the header string Textanlagen, with
 * LZMA compression. ImportTextanlagen reads that set and brings the basis archive for its tax type
 * and year into line with it. An entry whose file name matches an existing element updates that
 * element's document and name, and any other entry creates a new document and element. Existing
 * elements left unmatched are removed afterwards. Save and LoadAufbau write and read the content
 * stream with BinaryFormatter.
 */
using System;
using System.ComponentModel;
using System.IO;
using Vallalia;
using Vallalia.IO;
using System.Runtime.Serialization.Formatters.Binary;
using Vallalia.Kanzlei;
using Vallalia.Steuern;
using Vallalia.Data;
using Vallalia.Serialization;

namespace DrariRia.Update.Textanlagen
{
  public class TextanlageFile : VallaliaBinaryFile
  {
    public TextanlageFile(string fileName, FileMode fileMode, FileAccess fileAccess, FileShare fileShare)
      : base(fileName, fileMode, fileAccess, fileShare)
    {
    }

    public TextanlageFile(Stream sourceStream, Boolean disposeStream)
      : base(sourceStream, disposeStream)
    {
    }

    public override CompressionTypes CompressionType
    {
      get
      {
        return CompressionTypes.LZMAStream;
      }
    }

    protected override string CustomHeaderData
    {
      get
      {
        return "Textanlagen";
      }
    }

    public void ImportTextanlagen(ManagerPool pool)
    {
      if ((object)pool == null)
        throw new ArgumentNullException("pool");

      TextanlagenAufbau aufbau = LoadAufbau();

      // An empty set returns before anything is loaded, so the existing basis elements stay as
      // they are.
      if (!aufbau.HasData)
      {
        return;
      }

      SteuerBereichElementManager mgr = pool.GetManager<SteuerBereichElementManager>();
      // Steuerart and Year come from the first entry of the set, and every entry is filed under
      // that one pair.
      var listBasis = mgr.LoadTextanlagenArchiv<SteuerBereichElement>(ArchivKennzeichnen.Basis, aufbau.Steuerart, aufbau.Year, true, true);
      var docManager = pool.GetManager<DokumentManager>();
      using (VallaliaDbTransaction ta = pool.StartTransaction())
      {
        foreach (TextanlageData data in aufbau.EnumTextanlagen)
        {
          // Matching is by file name using case-sensitive string Equals. A match is taken out of
          // listBasis, so only unmatched elements are left for removal below.
          var exElement = listBasis.Find((SteuerBereichElement d) => {return d.FileName.Equals(data.FileName);});
          if ((object)exElement != null)
          {
            listBasis.Remove(exElement);
          }
          using (MemoryStream ms = new MemoryStream(data.Content))
          {
            if ((object)exElement != null)
            {
              docManager.UpdateFromStream((Dokument)exElement.Dokument, ms);
              exElement.Dokument.Dateibezeichnung = data.Name;
            }
            else
            {
              // New documents get a fresh Guid and the current time.
              var doc = docManager.CreateDokument(ms, data.FileName, Guid.NewGuid(), DateTime.Now, DokumentHerkunft.Generiert, 0L, 0L, 0L, data.Name);
              SteuerBereichElement element = new SteuerBereichElement() {Archivkennzeichen = ArchivKennzeichnen.Basis, Dokument=doc, Art = SteuerElementArt.Textanlage, Jahr=aufbau.Year, Steuerart=aufbau.Steuerart};
              mgr.InsertNew(element);
            }
          }
        }
        if (ta != null)
          ta.Commit();
      }
      // Runs after the transaction block has ended, so these removals are outside it; elements
      // already flagged Geloescht are skipped.
      listBasis.ForEach((SteuerBereichElement element) => 
      {
        if (!element.Geloescht)
        {
          mgr.RemoveExisting(element);
        }
      });
    }

    [EditorBrowsable(EditorBrowsableState.Never)]
    public void Save(TextanlagenAufbau aufbau)
    {
      if(aufbau == null)
        throw new ArgumentNullException("aufbau");

      using (Stream ctStream = GetContentStream(true))
      {
        BinaryFormatter formatter = new BinaryFormatter();
        formatter.Serialize(ctStream, aufbau);
      }
    }

    public TextanlagenAufbau LoadAufbau()
    {
        using (Stream ctStream = GetContentStream(false))
      {
        BinaryFormatter formatter = new BinaryFormatter();
        // Reading sets an AllowedTypesBinder, which Save does not use.
        formatter.Binder = new AllowedTypesBinder();
        return (TextanlagenAufbau)formatter.Deserialize(ctStream);
      }
    }
  }
}
