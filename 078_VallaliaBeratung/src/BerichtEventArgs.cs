using System;
using System.Collections.Generic;

namespace Vallalia.Beratung
{
    /// <summary>
    /// The host declares either one Position or a list in Positionen, together with its Gliederung.
    /// </summary>
    [Serializable()]
    public class BerichtEventArgs : EventArgs
    {
        uint position;
        IEnumerable<uint> positionen = null;
        uint gliederung;
        readonly BausteinKuerzelTyp kuerzel;

        public BerichtEventArgs(BausteinKuerzelTyp kuerzel)
        {
            this.kuerzel = kuerzel;
        }

        /// <summary>
        /// Zugehörige Gliederung der Position(en).
        /// </summary>
        public uint Gliederung
        {
            get { return gliederung; }
            set { gliederung = value; }
        }

        /// <summary>
        /// Position der zu berechnenden Bilanzzeile. Wird genau eine Bilanzposition deklariert.
        /// </summary>
        public uint Position
        {
            get { return position; }
            set { position = value; }
        }

        /// <summary>
        /// Alternativ eine Liste von Positionen der zu berechnenden Bilanzzeilen.
        /// </summary>
        public IEnumerable<uint> Positionen
        {
            get { return positionen; }
            set { positionen = value; }
        }

        /// <summary>
        /// Der Kürzel des Bausteins, auf den das Event abgefeuert wurde.
        /// </summary>
        public BausteinKuerzelTyp Kuerzel
        {
            get { return kuerzel; }
        }

        /// <summary>
        /// Übersetzt <see cref="Position"/> und <see cref="Positionen"/> in einen eindeutigen <see cref="System.Collections.Generic.IEnumerable{UInt32}"/>.
        /// </summary>
        /// <returns>
        /// Der generierte <see cref="System.Collections.Generic.IEnumerable{UInt32}"/>.
        /// </returns>
        public IEnumerable<uint> GetPositionen()
        {
            // A non-zero Position takes priority and Positionen is then ignored; 0 means no single
            // position was set. With neither set, the result is empty and never null.
            if (Position != 0)
                return new uint[] { Position };
            else if (Positionen != null)
                return Positionen;
            else
                return new uint[0];
        }
    }
}
