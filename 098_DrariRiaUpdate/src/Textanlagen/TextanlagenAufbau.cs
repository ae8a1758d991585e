/*
 * Serializable set of text attachments keyed by name and year. The tax type and year of the whole
 * set are taken from its first entry.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Vallalia;

namespace DrariRia.Update.Textanlagen
{
  [Serializable]
  public class TextanlagenAufbau
  {
    Dictionary<string, TextanlageData> _anlagen;
    Steuerarten? _steuerart;
    int? _year;

    public void AddData(TextanlageData data)
    {
      if(data == null)
        throw new ArgumentNullException("data");

      // The dictionary is created on the first add, so a new instance has a null _anlagen and
      // HasData is false.
      if (_anlagen == null)
        _anlagen = new Dictionary<string, TextanlageData>(StringComparer.OrdinalIgnoreCase);

      // Keys ignore case. "Anhang" with 2021 gives the key "Anhang.2021", and a later "ANHANG"
      // with 2021 makes Dictionary.Add throw ArgumentException.
      _anlagen.Add(GetKey(data.Name, data.Year), data);
    }

    public IEnumerable<TextanlageData> EnumTextanlagen
    {
      get
      {
        if (_anlagen == null)
          yield break;

        foreach (TextanlageData item in _anlagen.Values)
        {
          yield return item;
        }
      }
    }

    public bool HasData
    {
      get
      {
        return _anlagen != null && _anlagen.Count > 0;
      }
    }

    public Steuerarten Steuerart
    {
      get
      {
        // Cached from the first value enumerated. While the set is empty this returns
        // default(Steuerarten) and stays uncached, so a later add is picked up.
        if (_steuerart == null && HasData)
        {
          _steuerart = _anlagen.Values.First().Steuerart;
        }
        return _steuerart.GetValueOrDefault();
      }
    }

    public int Year
    {
      get
      {
        // Same caching as Steuerart; returns 0 while the set is empty.
        if (_year == null && HasData)
        {
          _year = _anlagen.Values.First().Year;
        }
        return _year.GetValueOrDefault();
      }
    }

    private static string GetKey(string file, int year)
    {
      return String.Format("{0}.{1}", file, year);
    }
  }
}
