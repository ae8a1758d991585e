/*
 * Pairs an exception with the Baustein Kuerzel it occurred for. The constructor is internal, so
 * only this assembly creates it, and handlers get read-only access.
 */
using System;

namespace Vallalia.Beratung
{
    [Serializable()]
    public class BausteinExceptionEventArgs : EventArgs
    {
        readonly BausteinKuerzelTyp kuerzel;
        readonly Exception error;

        internal BausteinExceptionEventArgs(BausteinKuerzelTyp kuerzel, Exception error)
        {
            this.kuerzel = kuerzel;
            this.error = error;
        }

        public BausteinKuerzelTyp Kuerzel
        {
            get { return kuerzel; }
        }

        public Exception Error
        {
            get { return error; }
        }
    }
}
