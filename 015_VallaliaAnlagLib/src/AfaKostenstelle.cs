/*
 * An AfaKostenstelle can wrap either an AfaAccessKostenstelle or an AfaAccessKostentraeger and
 * report that object's values in place of the base ones. Each constructor sets at most one of
 * them, but both setters are public, so both can be set at once. In that case Nummer and
 * Bezeichnung take the AfaAccessKostenstelle, while Suchname takes the AfaAccessKostentraeger.
 * With neither set, the base values apply and Suchname is empty.
 */
using System;

namespace Vallalia.Anlag.Lib
{
    [global::System.Serializable]
	public class AfaKostenstelle : Vallalia.Rechnungswesen.Kostenstelle
    {
        private AfaAccessKostentraeger vbKTr;
        private AfaAccessKostenstelle vbSolmeRex;

        public AfaKostenstelle()
            : base()
        {

        }

        public AfaKostenstelle(AfaAccessKostenstelle solmerex)
            : base()
        {
            this.vbSolmeRex = solmerex;
        }

        public AfaKostenstelle(AfaAccessKostentraeger ktr)
            : base()
        {
            this.vbKTr = ktr;
        }

        public AfaAccessKostentraeger VbKtr
        {
            get { return vbKTr; }

            set { vbKTr = value; }
        }

        public AfaAccessKostenstelle VbSolmerex
        {
            get { return vbSolmeRex; }

            set { vbSolmeRex = value; }
        }

        public override string Bezeichnung
        {
            get
            {
                // The order is vbSolmeRex first, then vbKTr, then the base value. Nummer below
                // uses the same order.
                if (this.vbSolmeRex != null)
                {
                    return this.vbSolmeRex.Bezeichnung;
                }
                else if (this.vbKTr != null)
                {
                    return this.vbKTr.Bezeichnung;
                }
                else return base.Bezeichnung;
            }
        }

        public override long Nummer
        {
            get
            {
                if (this.vbSolmeRex != null)
                {
                    return this.vbSolmeRex.Nummer;
                }
                else if (this.vbKTr != null)
                {
                    return this.vbKTr.Nummer;
                }
                return base.Nummer;
            }
        }

        public override bool IstKtr
        {
            get
            {
                // Only a wrapped AfaAccessKostentraeger forces true; a wrapped
                // AfaAccessKostenstelle alone leaves the base value.
                if (this.vbKTr != null)
                {
                    return true;
                }
                else return base.IstKtr;
            }
        }

        public string Suchname
        {
            get
            {
                // This checks vbKTr before vbSolmeRex, the reverse of Nummer and Bezeichnung.
                if (this.vbKTr != null)
                {
                    return this.vbKTr.Suchname;
                }
                else if (this.vbSolmeRex != null)
                {
                    return this.vbSolmeRex.Suchname;
                }
                // Unlike the other properties there is no base value to fall back on, so an
                // unwrapped object has an empty search name.
                return String.Empty;
            }
        }
    }
}
