/*
 * Event data holding the mandant number and password kind of one password check, set once through
 * the internal constructor and exposed read-only.
 */
using System;

namespace Vallalia.Security
{
    /// <summary>
    /// Stellt Informationen über Mandantenpasswortprüfung bereit.
    /// </summary>
    public sealed class MandAuthorizedEventArgs : EventArgs
    {
        private uint mdNummer;
        private MandantenPasswort passwortArt;

        internal MandAuthorizedEventArgs(uint mdNummer, MandantenPasswort passwortArt)
        {
            this.mdNummer = mdNummer;
            this.passwortArt = passwortArt;
        }

        /// <summary>
        /// Bereich
        /// </summary>
        public MandantenPasswort PasswortArt { get { return passwortArt; } }

        /// <summary>
        /// Mandanten-Nummer
        /// </summary>
        [CLSCompliant(false)]
        public uint MdNummer { get { return mdNummer; } }
    }
}
