/*
 * Asks handlers for the numbering text of a balance position within a Gliederung. Position,
 * Gliederung and Kuerzel are fixed, and Handle reports whether a handler supplied a Nummerierung.
 */
using System;

namespace Vallalia.Beratung
{
    [Serializable()]
    public class BilanzPositionNummerierungEventArgs : EventArgs
    {
        readonly uint gliederung;
        readonly uint position;
        readonly BausteinKuerzelTyp kuerzel;
        string nummerierung;
        bool handle;

        internal BilanzPositionNummerierungEventArgs(uint gliederung, uint position, BausteinKuerzelTyp kuerzel)
        {
            this.gliederung = gliederung;
            this.position = position;
            this.kuerzel = kuerzel;
        }

        public uint Gliederung
        {
            get { return gliederung; }
        }

        public uint Position
        {
            get { return position; }
        }

        public string Nummerierung
        {
            get { return nummerierung; }
            set
            {
                // Handle turns true only when the new value differs from the current one. Because
                // nummerierung starts null, assigning null leaves Handle false, while any non-null
                // string sets it. Once true, nothing resets it.
                if (nummerierung != value)
                {
                    nummerierung = value;
                    this.handle = true;
                }
            }
        }

        public BausteinKuerzelTyp Kuerzel
        {
            get { return kuerzel; }
        }

        public bool Handle
        {
            get { return handle; }
        }
    }
}
