/*
 * Links a note to a document in one of the Postbuecher. The Postbuch is kept as the base link's
 * first id and the Belegnummer as its second id. From these two values it builds a bold RTF
 * default comment that names the document.
 */
using System;
using Vallalia.Kanzlei.Postbuch;
using Vallalia.Text;

namespace Vallalia.Kanzlei
{
    [Serializable]
    public class PostbuchLink : LinkKommentar
    {
        public PostbuchLink(NotizBase parent) : base(NotizLinkTyp.PostbuchLink, parent)
        {
        }

        protected internal PostbuchLink(long vorgangId) : base(NotizLinkTyp.PostbuchLink, vorgangId)
        {
        }

        /// <summary>
        /// Cached default text, not serialized, so after deserialization it is null and gets
        /// rebuilt on first read.
        /// </summary>
        [NonSerialized]
        private string kommentar;

        public Postbuecher Postbuch
        {
            get => (Postbuecher) Id1;
            set
            {
                Id1       = (int) value;
                // Clearing the cache makes the next DefaultKommentar read reflect the new
                // Postbuch.
                kommentar = null;
            }
        }

        public int Belegnummer
        {
            get => Id2;
            set
            {
                Id2       = value;
                kommentar = null;
            }
        }

        protected override string DefaultKommentar
        {
            get
            {
                if (kommentar == null)
                {
                    // The bold part is the Postbuch's short code, a slash and the number, so
                    // Belegnummer 42 ends in "/42".
                    kommentar = Rtf.AddRtfHeader("Siehe Beleg {\\b " + PostbuecherConverter.GetKuerzel(Postbuch) + "/" + Belegnummer + "}");
                }

                return kommentar;
            }
        }
    }
}
