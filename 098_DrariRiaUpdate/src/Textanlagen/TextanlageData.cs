/*
 * Immutable, serializable record of one text attachment: tax type, year, display name, file name
 * and raw file bytes, all fixed in the constructor.
 */
using System;
using Vallalia;

namespace DrariRia.Update.Textanlagen
{
  [Serializable]
  public class TextanlageData
  {
    readonly Steuerarten _steuerart;
    readonly string _name;
    readonly byte[] _content;
    readonly int _year;
    readonly string _fileName;

    public TextanlageData(Steuerarten steuerart, int year, string name, string fileName, byte[] content)
    {
      _steuerart = steuerart;
      _name = name;
      _content = content;
      _year = year;
      _fileName = fileName;
    }

    public Steuerarten Steuerart
    {
      get
      {
        return _steuerart;
      }
    }

    public string Name
    {
      get
      {
        return _name;
      }
    }

    public string FileName
    {
      get
      {
        return _fileName;
      }
    }

    /// <summary>
    /// Returns the stored array itself, so a change made through it is seen by every reader of this
    /// instance.
    /// </summary>
    public byte[] Content
    {
      get
      {
        return _content;
      }
    }

    public int Year
    {
      get
      {
        return _year;
      }
    }
  }
}
