/*
 * Carries an array of BerichtWgAbschreibungData for handlers to fill in; the property starts as an
 * empty array.
 */
using System;
using Vallalia.Anlag.Lib;

namespace Vallalia.Beratung
{
    [Serializable]
    public class NeedAfaNetWgEventArgs : EventArgs
    {
        BerichtWgAbschreibungData[] wgAbschreibungen;

        public NeedAfaNetWgEventArgs()
        {
            this.wgAbschreibungen = new BerichtWgAbschreibungData[0];
        }

        public BerichtWgAbschreibungData[] WgAbschreibungen
        {
            get
            {
                return wgAbschreibungen;
            }
            set
            {
                // Null is replaced by an empty array, so readers can iterate without a null check.
                this.wgAbschreibungen = (value == null ? new BerichtWgAbschreibungData[0] : value);
            }
        }
    }
}
