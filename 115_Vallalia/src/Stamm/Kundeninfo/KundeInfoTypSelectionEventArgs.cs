/*
 * Event data that carries the selected KundenInfoTyp, fixed when it is constructed.
 */
using System;

namespace Vallalia.Stamm.Kundeninfo
{
    public class KundeInfoTypSelectionEventArgs : EventArgs
    {
        public KundeInfoTypSelectionEventArgs(KundenInfoTyp kit)
        {
            this.Typ = kit;
        }

        public KundenInfoTyp Typ { get; private set; }
    }
}
