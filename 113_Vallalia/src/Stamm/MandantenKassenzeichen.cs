/*
 * Holds one municipal payment reference of a client: the client number, the municipality's number,
 * name, address code and tax office, the kind of assessment and the reference string itself. All
 * members are virtual properties. BescheidArt is the only derived one, turning BescheidArtId into
 * a label. GemeindeValid can be set only from inside the assembly or from a subclass, and it stays
 * false until then.
 */
using System;

namespace Vallalia.Stamm
{
    [Serializable]
    public class MandantenKassenzeichen
    {
        public MandantenKassenzeichen()
        {
        }
        /// <summary>
        /// The string fields have no initializer and stay null until their setters run.
        /// </summary>
        private bool gemeindeValid;
        private string gemeindeAdresscode;
        private int gemeindeNr;
        private uint mandantenNr;
        private int bescheidArtId;
        private string kassenzeichen;
        private string gemeindeName;
        private int gemeindeFinanzamt;

        public virtual int BescheidArtId
        {
            get
            {
                return this.bescheidArtId;
            }
            set
            {
                this.bescheidArtId = value;
            }
        }

        /// <summary>
        /// Read-only label for BescheidArtId: 1 gives "Gewerbesteuer", 2 gives "Grundbesitz", and
        /// any other value gives "unbekannt", including the default 0 of a fresh object.
        /// </summary>
        public virtual string BescheidArt
        {
            get
            {
                switch (this.bescheidArtId)
                {
                    case 1: return "Gewerbesteuer";
                    case 2: return "Grundbesitz";
                    default: return "unbekannt";
                }
            }
        }

        /// <summary>
        /// Marked non-CLS-compliant because the property type is uint.
        /// </summary>
        [System.CLSCompliant(false)]
        public virtual uint MandantenNr
        {
            get
            {
                return this.mandantenNr;
            }
            set
            {
                this.mandantenNr = value;
            }
        }

        public virtual int GemeindeNr
        {
            get
            {
                return this.gemeindeNr;
            }
            set
            {
                this.gemeindeNr = value;
            }
        }

        public virtual string Kassenzeichen
        {
            get
            {
                return this.kassenzeichen;
            }
            set
            {
                this.kassenzeichen = value;
            }
        }

        public virtual string GemeindeName
        {
            get
            {
                return this.gemeindeName;
            }
            set
            {
                this.gemeindeName = value;
            }
        }

        public virtual string GemeindeAdresscode
        {
            get
            {
                return this.gemeindeAdresscode;
            }
            set
            {
                this.gemeindeAdresscode = value;
            }
        }
    
        public virtual int GemeindeFinanzamt
        {
            get
            {
                return this.gemeindeFinanzamt;
            }
            set
            {
                this.gemeindeFinanzamt = value;
            }
        }

        public virtual bool GemeindeValid
        {
            get
            {
                return this.gemeindeValid;
            }
            // Public code can read this flag but not change it; only code in the same assembly or
            // in a derived class can set it.
            protected internal set
            {
                this.gemeindeValid = value;
            }
        }

    }
}
