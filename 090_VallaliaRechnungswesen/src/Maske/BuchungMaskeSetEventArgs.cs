/*
 * Event data carrying one BuchungMaskeControlFields instance, fixed at construction and exposed
 * read-only through Entry.
 */
using System;

namespace Vallalia.Rechnungswesen.Maske
{
  [Serializable]
  public class BuchungMaskeSetEventArgs : EventArgs
  {
    private readonly BuchungMaskeControlFields entry;
    public BuchungMaskeSetEventArgs(BuchungMaskeControlFields entry)
    {
      this.entry = entry;
    }
    public BuchungMaskeControlFields Entry { get { return entry; } }
  }
}
