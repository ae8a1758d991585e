/*
 * Holds the master data of one cost centre in private fields behind properties and tracks whether
 * any of them was modified. Every public setter compares the new value with the stored one. Only
 * if they differ does it store the value and set the internal Changed flag. Nothing in this class
 * clears the flag, so resetting it is left to other code in the same assembly.
 */
using System;

namespace Vallalia.Stamm
{
    [Serializable]
    [System.Diagnostics.DebuggerDisplay("{Bezeichnung}")]
    public class Kostenstelle
    {
        private int nummer;
        private string bezeichnung;
        private string fremdbezeichnung;
        private bool buchungssperre;
        private bool jahreswechsel;
        private int gruppe;
        private DateTime beginnKostenstelle;
        private DateTime endeKostenstelle;
        private string selektion;

        /// <summary>
        /// Excluded from serialization, so a deserialized instance starts with Changed false even
        /// if it had been modified before it was serialized.
        /// </summary>
        [NonSerialized] private bool changed;

        public Kostenstelle()
        {
        }

        public int Nummer
        {
            get { return nummer; }
            set
            {
                // Assigning the value that is already stored leaves Changed untouched. The same
                // guard in every setter keeps the flag meaning "some value really differs".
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
                // The string != operator compares content, so assigning an equal but distinct
                // string counts as no change. Null and an empty string count as different.
                if (bezeichnung != value)
                {
                    bezeichnung = value;
                    Changed = true;
                }
            }
        }

        public string Fremdbezeichnung
        {
            get { return fremdbezeichnung; }
            set
            {
                if (fremdbezeichnung != value)
                {
                    fremdbezeichnung = value;
                    Changed = true;
                }
            }
        }

        public bool Buchungssperre
        {
            get { return buchungssperre; }
            set
            {
                if (buchungssperre != value)
                {
                    buchungssperre = value;
                    Changed = true;
                }
            }
        }

        public bool Jahreswechsel
        {
            get { return jahreswechsel; }
            set
            {
                if (jahreswechsel != value)
                {
                    jahreswechsel = value;
                    Changed = true;
                }
            }
        }

        public int Gruppe
        {
            get { return gruppe; }
            set
            {
                if (gruppe != value)
                {
                    gruppe = value;
                    Changed = true;
                }
            }
        }

        public DateTime BeginnKostenstelle
        {
            get { return beginnKostenstelle; }
            set
            {
                if (beginnKostenstelle != value)
                {
                    beginnKostenstelle = value;
                    Changed = true;
                }
            }
        }

        public DateTime EndeKostenstelle
        {
            get { return endeKostenstelle; }
            set
            {
                if (endeKostenstelle != value)
                {
                    endeKostenstelle = value;
                    Changed = true;
                }
            }
        }

        public string Selektion
        {
            get { return selektion; }
            set
            {
                if (selektion != value)
                {
                    selektion = value;
                    Changed = true;
                }
            }
        }

        /// <summary>
        /// Internal, so only code in this assembly can read or reset the dirty state. Unlike the
        /// data setters, this setter writes directly without comparing.
        /// </summary>
        internal bool Changed
        {
            get { return changed; }
            set { changed = value; }
        }
    }
}
