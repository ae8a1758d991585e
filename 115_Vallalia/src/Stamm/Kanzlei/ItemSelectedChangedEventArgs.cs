/*
 * Event data holding one Leistungstyp, set once by an assembly-internal constructor and read-only
 * afterward.
 */
using System;

namespace Vallalia.Stamm.Kanzlei
{
    public class ItemSelectedChangedEventArgs : System.EventArgs
    {
        private readonly Leistungstyp leistungstyp;

        internal ItemSelectedChangedEventArgs(Leistungstyp item)
        {
            leistungstyp = item;
        }

        public Leistungstyp Leistungstyp
        {
            get { return leistungstyp; }
        }
    }
}
