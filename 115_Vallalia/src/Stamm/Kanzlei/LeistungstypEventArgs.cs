/*
 * Event data carrying one Leistungstyp, fixed at construction.
 */
using System;

namespace Vallalia.Stamm.Kanzlei
{
  [Serializable()]
  public class LeistungstypEventArgs : System.EventArgs
  {
    public LeistungstypEventArgs(Leistungstyp lea)
    {
      // Rejecting null keeps the property non-null.
      if (lea == null)
        throw new ArgumentNullException("lea");

      this.Leistungstyp = lea;
    }

    public Leistungstyp Leistungstyp { get; private set; }
  }
}
