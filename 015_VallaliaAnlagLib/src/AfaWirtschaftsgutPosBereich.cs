/*
 * Adapts a single WgEstBereich to the AfaWirtschaftsgutPosKontoBereich shape. The label comes from
 * the wrapped area's BereichsBezeichnung, no number is given, and BasisEstBereich returns the
 * wrapped instance while BasisKonto keeps the base's null.
 */
using System;

using Vallalia.Rechnungswesen;

namespace Vallalia.Anlag.Lib
{
    [Serializable]
    public class AfaWirtschaftsgutPosBereich : AfaWirtschaftsgutPosKontoBereich
    {
        private WgEstBereich bereich;

        public AfaWirtschaftsgutPosBereich(WgEstBereich bereich)
        {
            this.bereich = bereich;
        }

        public override string KontoBereichBezeichnung
        {
            get
            {
                return bereich.BereichsBezeichnung;
            }
        }

        public override long? KontoBereichNummer => null;

        public override WgEstBereich BasisEstBereich
        {
            get
            {
                return bereich;
            }
        }
    }
}
