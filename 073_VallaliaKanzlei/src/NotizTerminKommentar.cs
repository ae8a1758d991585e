using System;
using Vallalia.ComponentModel;
using Vallalia.Text;

namespace Vallalia.Kanzlei
{
    /// <summary>
    /// Repräsentiert einen Kommentar in einem <see cref="NotizTerminLink"/>.
    /// </summary>
    [Serializable]
    public class NotizTerminKommentar : LinkKommentar, IRtfContentProvider {
        /// <summary>
        /// Built on first use and cached per instance, so the RTF header is added only once.
        /// </summary>
        private String defaultKommentar;

        /// <summary>
        /// Erstellt einen neuen Kommentar für den Link <paramref name="parent"/>.
        /// </summary>
        /// <param name="parent">Der <see cref="NotizTerminLink"/> für den ein Kommentar erstellt wird.</param>
        public NotizTerminKommentar( NotizBase parent )
            : base( NotizLinkTyp.TerminLink, parent ) {
        }

        /// <summary>
        /// Creates a comment from a process id without a parent object, for internal loading code.
        /// </summary>
        internal NotizTerminKommentar( Int64 vorgangId )
            : base( NotizLinkTyp.TerminLink, vorgangId ) {
        }

        /// <summary>
        /// Erstellt einen neuen Kommentar für den Link <paramref name="parent"/> der <paramref name="terminId"/> referenziert.
        /// </summary>
        /// <param name="parent">Der <see cref="NotizTerminLink"/> für den ein Kommentar erstellt wird.</param>
        /// <param name="terminId">Die Id des Termins.</param>
        public NotizTerminKommentar( NotizBase parent, Int32 terminId )
            : this( parent ) {
                // The appointment id is stored in the base class slot Id1.
                TerminId = terminId;
        }

        internal NotizTerminKommentar( Int64 vorgangId, Int32 terminId )
            : this( vorgangId ) {
            TerminId = terminId;
        }

        /// <summary>
        /// Gibt die Id des referenzierten Termins zurück.
        /// </summary>
        public Int32 TerminId
        {
            get
            {
                return Id1;
            }
            set
            {
                Id1 = value;
            }
        }

        /// <summary>
        /// Gibt den Standartkommentar zurück der erzeugt wird wenn im Client/Server-Loader weitere Kommentare eingefügt werden.
        /// </summary>
        protected override String DefaultKommentar
        {
            get
            {
                if( defaultKommentar == null ) {
                    // RTF body with "Termin" in bold. AddRtfHeader wraps it into a complete RTF
                    // document.
                    defaultKommentar = "Siehe verknüpften {\\b Termin}.".AddRtfHeader();
                }
                return defaultKommentar;
            }
        }
    }
}
