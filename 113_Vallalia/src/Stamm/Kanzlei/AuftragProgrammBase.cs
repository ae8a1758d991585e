using System;
using System.Diagnostics;
using System.Drawing;
using Vallalia.Common;

namespace Vallalia.Stamm.Kanzlei
{
    /// <summary>
    /// Enthält Informationen zu den möglichen .Net-Programmen, die direkt
    /// aufgerufen werden können. Diese werden in den neuen Aufträgen
    /// benutzt.
    /// </summary>
    [Serializable]
    [DebuggerDisplay("{Id} {Bezeichnung}, Lea: {LeaNummer}")]
    public abstract class AuftragProgrammBase
    {
        private string bezeichnung;
        private AuftragProgramme id;
        private Image image;
        private int leaNummer;

        /// <summary>
        /// Ruft einen Booleschen Wert ab, der definiert, ob das Programm zur
        /// Verwendung bereit steht.
        /// </summary>
        /// <value>
        ///   <c>true</c> if available; otherwise, <c>false</c>.
        /// </value>
        public abstract bool Available { get; }

        /// <summary>
        /// Ruft einen Wert ab, der festlegt, ob das Programm einen aktiven
        /// Mandanten erfordert. Der einfacheren Handhabung wegen können
        /// die Programmaufrufe durch die Angabe des Wertes auf diesem Zustand
        /// verzichten.
        /// </summary>
        /// <value><c>true</c> if [needs mandant]; otherwise, <c>false</c>.</value>
        public abstract bool NeedsMandant { get; }

        /// <summary>
        /// Ruft einen Wert ab, der festlegt, ob das Programm einen Gegenstandswert
        /// erstellt. Das ist relevant, weil nur in diesem Fall ein neuer
        /// Eintrag in der Datenbank vorgenommen wird.
        /// </summary>
        /// <value>
        ///   <c>true</c> if [creates gegenstandswert]; otherwise, <c>false</c>.
        /// </value>
        public abstract bool CreatesGegenstandswert { get; }

        /// <summary>
        /// Initialisiert einen neuen <see cref="AuftragProgrammBase">Programmaufruf</see>.
        /// </summary>
        protected AuftragProgrammBase()
        {
            // Every program starts with the application icon. Subclasses may replace it through
            // the protected setter.
            this.image = Vallalia.Properties.Resources.appicon;
        }

        /// <summary>
        /// Ruft die eindeutige ID dieses Elements ab.! 
        /// </summary>
        public virtual AuftragProgramme Id
        {
            get { return this.id; }
            // The ID is settable only within this assembly or by subclasses, so outside code
            // cannot reassign a program's identity.
            protected internal set { this.id = value; }
        }

        /// <summary>
        /// Spezielle Bezeichnung, die für Elemente genutzt wird,
        /// bei denen die OCode-Definitionen nicht das hergeben.
        /// </summary>
        public virtual string Bezeichnung
        {
            get { return this.bezeichnung; }
            set { this.bezeichnung = value; }
        }

        /// <summary>
        /// Ruft die LEA-Nummer des Programms ab.
        /// </summary>
        /// <value>Die LEA-Nummer.</value>
        public int LeaNummer
        {
            get { return this.leaNummer; }
            // Only code in this assembly assigns the LEA number.
            internal set { this.leaNummer = value; }
        }

        /// <summary>
        /// Gets the image.
        /// </summary>
        /// <value>The image.</value>
        public virtual Image Image
        {
            get { return this.image; }
            protected set { this.image = value; }
        }
    }
}
