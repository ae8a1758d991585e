/*
 * Presents a booking from either of two sources, a VbErfassung (an alias of
 * Vallalia.Util.IErfassung) or a BuchungBilanzBase, through the same text properties. Each
 * constructor rejects null and sets only its own field, and each getter reads the vb side first.
 */
using System;

//Pegasus
using Vallalia.Rechnungswesen;

//Vermögen
using Vallalia.Util;

//Pegasus - Vermögen
using VbErfassung = Vallalia.Util.IErfassung;

namespace Vallalia.Beratung.Objects
{
    sealed class BausteinBuchung
    {
        private readonly BuchungBilanzBase pgBuchung;
        private readonly VbErfassung vbBuchung;

        internal BausteinBuchung(VbErfassung vbBuchung)
        {
            if (vbBuchung == null)
                throw new ArgumentNullException("vbBuchung");

            this.vbBuchung = vbBuchung;
        }

        internal BausteinBuchung(BuchungBilanzBase pgBuchung)
        {
            if (pgBuchung == null)
                throw new ArgumentNullException("pgBuchung");

            this.pgBuchung = pgBuchung;
        }

        public string Belegnummer2
        {
            get
            {
                if (vbBuchung != null)
                    return vbBuchung.Belegnummer2;
                else if (pgBuchung != null)
                    return pgBuchung.Belegnummer2;
                else
                    return string.Empty;
            }
        }

        public string Text
        {
            get
            {
                // The pg side has no Text member here, so its Zusatztext is returned instead.
                if (vbBuchung != null)
                    return vbBuchung.Text;
                else if (pgBuchung != null)
                    return pgBuchung.Zusatztext;
                else
                    return string.Empty;
            }
        }

        /// <summary>
        /// Null when the booking was built from a VbErfassung; VbBuchung is null in the opposite
        /// case.
        /// </summary>
        public BuchungBilanzBase PgBuchung
        {
            get { return pgBuchung; }
        }

        public VbErfassung VbBuchung
        {
            get { return vbBuchung; }
        }
    }
}
