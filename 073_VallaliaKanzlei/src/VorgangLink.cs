/*
 * Links a note to another Vorgang and derives its default comment from the linked item. It uses
 * the item's Betreff when one is linked, otherwise a fixed RTF placeholder. The derived text is
 * cached, and the cache is dropped whenever the linked Vorgang is replaced.
 */
using System;
using System.ComponentModel;

#pragma warning disable 618

namespace Vallalia.Kanzlei
{
    [Serializable]
    public class VorgangLink : LinkKommentar
    {
        public VorgangLink(NotizBase parent) : base(NotizLinkTyp.VorgangLink, parent) { }

        public VorgangLink(long parentId) : base(NotizLinkTyp.VorgangLink, parentId) { }

        /// <summary>
        /// Not serialized; null means the text has not been computed yet.
        /// </summary>
        [NonSerialized]
        private string defaultKommentar;

        /// <summary>
        /// Overridden so the property shows in designers and member lists, and so that assigning it
        /// clears the cached comment.
        /// </summary>
        [Browsable(true), EditorBrowsable(EditorBrowsableState.Always)]
        public override NotizBase LinkedVorgang
        {
            get => base.LinkedVorgang;
            set
            {
                base.LinkedVorgang = value;
                defaultKommentar   = null;
            }
        }

        protected override string DefaultKommentar
        {
            get
            {
                if (defaultKommentar == null)
                {
                    if (LinkedVorgang == null)
                    {
                        defaultKommentar = Vallalia.Text.Rtf.AddRtfHeader("Siehe verknüpften {\\b Vorgang}");
                    }
                    else
                    {
                        // If Betreff is null, the cache stays null and is recomputed on every
                        // read.
                        defaultKommentar = LinkedVorgang.Betreff;
                    }
                }

                return defaultKommentar;
            }
        }
    }
}
