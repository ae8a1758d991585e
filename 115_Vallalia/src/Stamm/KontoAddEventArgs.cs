using System;

namespace Vallalia.Stamm
{
    /// <summary>
    /// Event data for an account that was added (the counterpart of <see cref="KontoRemoveEventArgs"/>).
    /// </summary>
    [Serializable]
    public class KontoAddEventArgs : EventArgs
    {
        private readonly Konto ktAdd;

        public KontoAddEventArgs(Konto added)
        {
            ktAdd = added;
        }

        public Konto Added { get { return ktAdd; } }
    }
}
