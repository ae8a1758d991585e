/*
 * Holds one cost unit record of the mandant database. Each setter raises Changed only when the
 * assigned value differs from the stored one. KostenstellenTraegerSync reads Changed to decide
 * which records to save, and nothing in this class ever sets the flag back to false.
 */
using System;

namespace Vallalia.Stamm
{
    [global::System.Diagnostics.DebuggerDisplay("{Bezeichnung}")]
    [Serializable()]
    public class Kostentraeger
    {
        private int kostentraegernummer;
        private string bezeichnung;
        private string fremdbezeichnung;
        private bool buchungssperre;
        private bool jahreswechsel;
        private int gruppe;
        private DateTime beginnKostentraeger;
        private DateTime endeKostentraeger;
        private string selektion;

        /// <summary>
        /// The field is excluded from serialization, so a deserialized instance starts with changed
        /// false whatever its state was when serialized.
        /// </summary>
        [NonSerialized]
        private bool changed;

        /// <summary>
        /// Kostenträgernummer
        /// </summary>
        public int Kostentraegernummer
        {
            get { return kostentraegernummer; }
            set
            {
                if (kostentraegernummer != value)
                {
                    kostentraegernummer = value;
                    Changed = true;
                }
            }
        }
        public string Bezeichnung
        {
            get { return bezeichnung; }
            set
            {
                // Strings are compared by value, so assigning an equal string flags nothing, while
                // null and an empty string differ and do raise Changed.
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
        /// <summary>
        /// Flag ob der Kostenträger jahresübergreifend verbucht wird
        /// </summary>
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
        /// <summary>
        /// Kostenstellen- bzw. Rufgruppennummer
        /// </summary>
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
        /// <summary>
        /// DateTime equality compares ticks only, so assigning the same instant with a different
        /// Kind does not raise Changed.
        /// </summary>
        public DateTime BeginnKostentraeger
        {
            get { return beginnKostentraeger; }
            set
            {
                if (beginnKostentraeger != value)
                {
                    beginnKostentraeger = value;
                    Changed = true;
                }
            }
        }
        public DateTime EndeKostentraeger
        {
            get { return endeKostentraeger; }
            set
            {
                if (endeKostentraeger != value)
                {
                    endeKostentraeger = value;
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
        /// Filling a new instance through the setters leaves this true whenever a value differs
        /// from its default, so code that loads records must reset it to get an unchanged state.
        /// Being internal, it can only be reset from within this assembly.
        /// </summary>
        internal bool Changed
        {
            get { return changed; }
            set { changed = value; }
        }
    }
}
