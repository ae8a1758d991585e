/*
 * Keeps a slide's fixed label and flag plus a URL list that AddUrl keeps free of duplicates.
 */
using System;
using System.Collections.Generic;

namespace Vallalia.Portal.Connection
{
  [Serializable]
  public class SlideEntry
  {
    public SlideEntry(string bezeichnung) : this(bezeichnung, false)
    {
    }

    public SlideEntry(string bezeichnung, bool isVallaliaNewsSlide)
    {
      Bezeichnung = bezeichnung;
      IsVallaliaNewsSlide = isVallaliaNewsSlide;
      Urls = new List<string>();
    }

    public bool IsVallaliaNewsSlide { get; }

    public string Bezeichnung { get; }

    public List<string> Urls { get; }

    /// <summary>
    /// Returns false and leaves the list unchanged when an equal string is already present; a null
    /// url is checked and added like any other value.
    /// </summary>
    public bool AddUrl(string url)
    {
      if (Urls.Contains(url))
        return false;

      Urls.Add(url);

      return true;
    }
  }
}
