/*
 * Holds a posting item (an OPOS) together with its capture number, source, period number and a map
 * of captures keyed by VallaliaErfType; these are readable by anyone but set only inside the
 * assembly.
 */
using Vallalia.Util;
using System.Collections.Generic;

namespace Vallalia.Fibu.OPOS
{
    /// <summary>
    /// OPOS-Erfassung
    /// </summary>
    public class OPOSErfassung: OPOS
    {

        #region Felder
        /// <summary>
        /// Unsigned, so the capture and period numbers are never negative; they stay 0 until set
        /// internally.
        /// </summary>
        private uint erfassungsnummer;
        private ErfassungsQuellen quelle;
        private uint zeitraumsnummer;
        /// <summary>
        /// The empty constructor leaves this null until an internal caller assigns Erfassungen, so
        /// readers must allow for null.
        /// </summary>
        private Dictionary<VallaliaErfType, IErfassung> erfassungen;
        #endregion Felder

        /// <summary> Neues OPOSErfassungen-Objekt erstellen </summary>
        public OPOSErfassung()
        {

        }


        #region Properties
		/// <summary>
		/// Erfassungsnummer
		/// </summary>
		public uint Erfassungsnummer
        {
            get { return erfassungsnummer; }
            internal set { erfassungsnummer = value; }
        }

        /// <summary>
        /// Quelle
        /// </summary>
        public ErfassungsQuellen Quelle
        {
            get { return quelle; }
            internal set { quelle = value; }
        }

        /// <summary>
        /// Zeitraumsnummer
        /// </summary>
        public uint Zeitraumsnummer
        {
            get { return zeitraumsnummer; }
            internal set { zeitraumsnummer = value; }
        }

        /// <summary>
        /// Erfassungen
        /// </summary>
        public Dictionary<VallaliaErfType, IErfassung> Erfassungen
        {
            // Returns the stored dictionary itself, so outside callers can still add or remove
            // entries even though the setter is internal.
            get { return erfassungen; }
            internal set { erfassungen = value; }
        }
        #endregion Properties

    }
}
