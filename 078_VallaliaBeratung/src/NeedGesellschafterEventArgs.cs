/*
 * Event data carrying one Gesellschafter number, which stays zero until a handler assigns it.
 */
using System;

namespace Vallalia.Beratung
{
    [Serializable()]
    public class NeedGesellschafterEventArgs : EventArgs
    {
        int gesellschafterNr;

        public int GesellschafterNr
        {
            get { return gesellschafterNr; }
            set { gesellschafterNr = value; }
        }

        public NeedGesellschafterEventArgs()
        {
        }
    }
}
