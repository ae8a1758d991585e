/*
 * Holds a cost centre group's number and label and records whether either was changed. Each setter
 * raises the flag only when the new value differs from the stored one. The flag is not serialized,
 * so a deserialized copy starts unchanged. ToString returns the label, matching the debugger
 * display.
 */
using System;
using System.Diagnostics;

namespace Vallalia.Stamm
{
    /// <summary>
    /// Classes representing a cost ceentre : Kostenstelle:
    /// </summary>
    [DebuggerDisplay("{Bezeichnung}")]
    [Serializable()]
    public class KostenstellenGruppe
    {
        private int nummer;
        private string bezeichnung;

        /// <summary>
        /// Excluded from serialization, so it resets to false on deserialization.
        /// </summary>
        [NonSerialized()]
        private bool changed = false;

        public int Nummer
        {
            get { return nummer; }
            set
            {
                // Assigning the same number again leaves the flag untouched.
                if (nummer != value)
                {
                    nummer = value;
                    Changed = true;
                }
            }
        }

        public string Bezeichnung
        {
            get { return bezeichnung; }
            set
            {
                if (bezeichnung != value)
                {
                    bezeichnung = value;
                    Changed = true;
                }
            }
        }

        /// <summary>
        /// The class only ever sets this to true.
        /// </summary>
        internal bool Changed
        {
            get { return changed; }
            set { changed = value; }
        }

        public override string ToString()
        {
            return Bezeichnung;
        }
    }
}
