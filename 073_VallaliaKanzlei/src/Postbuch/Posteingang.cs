/*
 * Models an incoming mail entry whose direction is fixed to incoming. It can point back, as a
 * return, to an outgoing entry in a given post book, and SetRuecklaufInfo checks that pair before
 * storing it.
 */
using System;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;

namespace Vallalia.Kanzlei.Postbuch
{
    [Serializable]
    public class Posteingang : PostbuchEntry
    {
        public Posteingang() : base()
        {
            base.Eingang = true;
            this.RuecklaufAufPostbuch = Postbuecher.Undefined;
        }

        [ReadOnly(true)]
        [EditorBrowsable(EditorBrowsableState.Never)]
        [Browsable(false)]
        public sealed override bool Eingang
        {
            // Always true; assignments through this property are ignored.
            get => true;
            set { }
        }

        [DefaultValue(Postbuecher.Undefined)]
        public Postbuecher RuecklaufAufPostbuch { get; private set; }

        [DefaultValue(0)]
        public int RuecklaufAufBelegID { get; private set; }

        public bool IsRuecklauf => this.RuecklaufAufBelegID > 0;

        /// <summary>
        /// A belegId of 0 clears the return link and accepts any defined postbuch. A positive ID
        /// needs a real post book: (Intern, 12) makes IsRuecklauf true, while (Undefined, 12)
        /// throws. A negative ID throws for any postbuch.
        /// </summary>
        public void SetRuecklaufInfo(Postbuecher postbuch, int belegId)
        {
            if (!Enum.IsDefined(typeof(Postbuecher), postbuch))
            {
                throw new InvalidEnumArgumentException("postbuch", (int)postbuch, typeof(Postbuecher));
            }

            if (belegId > 0)
            {
                if (postbuch == Postbuecher.Undefined)
                {
                    throw new ArgumentException("Kein Postbuch für den Postausgang angegeben.", "postbuch");
                }
            }
            else if (belegId < 0)
            {
                throw new ArgumentException("Nummer des Postausgangs darf nicht negativ sein.", "belegId");
            }

            this.RuecklaufAufPostbuch = postbuch;
            this.RuecklaufAufBelegID = belegId;
        }

        public virtual bool IsPruefungBericht { get; set; }
    }
}
