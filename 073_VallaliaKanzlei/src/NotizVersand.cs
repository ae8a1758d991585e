/*
 * Holds dispatch details for a note attachment. The attachment is required and fixed at
 * construction, while the date, Postbuch and ids stay freely settable.
 */
using System;
using Vallalia.Kanzlei.Postbuch;

namespace Vallalia.Kanzlei {
    public class NotizVersand
    {

        internal NotizVersand( NotizAnhang anhang ) {
            if( anhang == null ) {
                throw new ArgumentNullException( "anhang" );
            }
            Anhang = anhang;
        }

        public DateTime VersandAm { get; set; }

        public Postbuecher Postbuch { get; set; }

        public Int32 BelegId { get; set; }

        public Int32 PbAttId { get; set; }

        internal NotizAnhang Anhang { get; private set; }
    }
}
