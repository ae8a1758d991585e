using System;
using System.ComponentModel;

namespace Vallalia.Stamm
{
    /// <summary>
    /// Repräsentiert die Adresse eines Bereichs, z. B. Land, Staat
    /// </summary>
    [Serializable()]
    public class BereichAdresse : Adresse, IBereichAdresseKey
    {
        /// <summary>
        /// Placeholder for a code that was not found: Name carries the message and IsInvalid is
        /// true.
        /// </summary>
        public static BereichAdresse Invalid( int bereichNr, string adresscode )
        {
            return new BereichAdresse() { Adresscode = adresscode, bereichNr = bereichNr, Name = string.Format( "Adresscode '{0}' nicht gefunden.", adresscode ), isInvalid = true };
        }
        [CLSCompliant( false )]
        public static BereichAdresse Unavailable( uint bereichNr, string adresscode )
        {
            // In the default unchecked context, values above int.MaxValue turn negative in
            // BereichNr. The message still shows the original uint.
            return new BereichAdresse() { Adresscode = adresscode, bereichNr = (int)bereichNr, Name = string.Format( "Bereich Nr. {0} nicht erreichbar.", bereichNr ), isInvalid = true };
        }

        private int bereichNr;
        /// <summary>
        /// Set only by the two factory methods; there is no public setter.
        /// </summary>
        private bool isInvalid = false;
        public int BereichNr
        {
            get
            {
                return bereichNr;
            }
            set
            {
                bereichNr = value;
            }
        }

        /// <summary>
        /// Gibt an dass diese Adresse als ungültig markiert ist.
        /// Wird z. B. zurückgeliefert wenn eine Bereichadresse nicht gefunden wird oder
        /// der Bereich nicht verfügbar ist.
        /// </summary>
        [Browsable( false )]
        public bool IsInvalid
        {
            get { return isInvalid; }
        }
    }
}
