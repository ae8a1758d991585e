using System;
using System.Diagnostics;

namespace Vallalia.Stamm.Kanzlei
{
  /// <summary>
  /// Gegenstandswert für Einspruch und Klage
  /// </summary>
  [Serializable]
  [DebuggerDisplay("{Id} - {Bezeichnung}")]
  public class Gegenstandswert
  {
    private int id;
    private string bezeichnung;
    private GgwProgramm programm;

    /// <summary>
    /// Konstruktor
    /// </summary>
    public Gegenstandswert()
    {
    }

    /// <summary>
    /// Konstruktor
    /// </summary>
    /// <param name="id">ID</param>
    /// <param name="bezeichnung">Bezeichnung</param>
    /// <param name="programm">Zielprogramm</param>
    public Gegenstandswert(int id, string bezeichnung, GgwProgramm programm)
    {
      this.id = id;
      this.bezeichnung = bezeichnung;
      this.programm = programm;
    }

    /// <summary>
    /// ID
    /// </summary>
    public int Id
    {
      get
      {
        return this.id;
      }
      set
      {
        this.id = value;
      }
    }

    /// <summary>
    /// Bezeichnung
    /// </summary>
    public string Bezeichnung
    {
      get
      {
        return this.bezeichnung;
      }
      set
      {
        this.bezeichnung = value;
      }
    }

    /// <summary>
    /// Programm/Verfahren, für das der Gegenstandswert gilt (Einspruch, Klage, ...)
    /// </summary>
    public GgwProgramm Programm
    {
      get
      {
        return this.programm;
      }
      set
      {
        this.programm = value;
      }
    }
  }
}
