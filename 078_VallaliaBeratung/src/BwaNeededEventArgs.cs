/*
 * Event data with a single Gliederung number that a handler can fill in; it starts at zero.
 */
using System;

namespace Vallalia.Beratung
{
    [Serializable]
    public class BwaNeededEventArgs : EventArgs
    {
        uint gliederung;

        public BwaNeededEventArgs()
        {
        }

        public uint Gliederung
        {
            get { return gliederung; }
            set { gliederung = value; }
        }
    }
}
