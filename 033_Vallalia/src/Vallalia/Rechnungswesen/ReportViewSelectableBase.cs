/*
 * Holds a report id with display names, a category and two settings strings, and serializes them
 * itself through ISerializable under short keys. bez2 and kat are written only when non-empty and
 * read only when present, so streams without them still load and leave those fields null.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Runtime.Serialization;
using System.ComponentModel;

namespace Vallalia.Rechnungswesen
{
  [Serializable()]
  public class ReportViewSelectableBase : ISerializable
  {
    private long reportId;
    private string bezeichnung;
    private string bezeichnung2;
    private string baseSettings;
    private string inheritedSettings;

    public ReportViewSelectableBase()
    {
    }

    public virtual long ReportId
    {
      get { return this.reportId; }
      set { this.reportId = value; }
    }

    private string kategorie;
    public virtual string Kategorie
    {
      get { return this.kategorie; }
      set { this.kategorie = value; }
    }

    public virtual string Bezeichnung
    {
      get { return this.bezeichnung; }
      set { this.bezeichnung = value; }
    }

    /// <summary>
    /// Eine zweite Bezeichnung.
    /// </summary>
    public string Bezeichnung2
    {
      get { return this.bezeichnung2; }
      set { this.bezeichnung2 = value; }
    }

    public virtual string BaseSettings
    {
      get { return this.baseSettings; }
      set { this.baseSettings = value; }
    }

    public virtual string InheritedSettings
    {
      get { return this.inheritedSettings; }
      set { this.inheritedSettings = value; }
    }

    /// <summary>
    /// The four core keys must be present or the Get calls throw. An empty Bezeichnung2 or
    /// Kategorie comes back as null, because it was never written.
    /// </summary>
    protected ReportViewSelectableBase(SerializationInfo info, StreamingContext context)
      : this()
    {
      this.reportId = info.GetInt64("repId");
      this.bezeichnung = info.GetString("bez");
      this.baseSettings = info.GetString("bs");
      this.inheritedSettings = info.GetString("is");

      if (GetSerializationMembers(info).Contains("bez2"))
        this.bezeichnung2 = info.GetString("bez2");
      if (GetSerializationMembers(info).Contains("kat"))
        this.kategorie = info.GetString("kat");
    }

    #region ISerializable Members

    [EditorBrowsable(EditorBrowsableState.Never)]
    void ISerializable.GetObjectData(SerializationInfo info, StreamingContext context)
    {
      info.AddValue("repId", this.reportId);
      info.AddValue("bez", this.bezeichnung);
      info.AddValue("bs", this.baseSettings);
      info.AddValue("is", this.inheritedSettings);
      if(!String.IsNullOrEmpty(this.bezeichnung2))
        info.AddValue("bez2", this.bezeichnung2);
      if(!String.IsNullOrEmpty(this.kategorie))
        info.AddValue("kat", this.kategorie);
    }

    /// <summary>
    /// Collects the entry names stored in info so the constructor can test for the optional keys;
    /// the list is rebuilt on each call.
    /// </summary>
    private static List<string> GetSerializationMembers(SerializationInfo info)
    {
      if (info == null)
        throw new ArgumentNullException("info");

      List<string> l = new List<string>();
      SerializationInfoEnumerator en = info.GetEnumerator();
      while (en.MoveNext())
      {
        SerializationEntry entry = en.Current;
        l.Add(entry.Name);
      }
      return l;
    }


    #endregion
  }
}
