/*
 * Base type for a position's account or area: subclasses supply a label and an optional number,
 * and override BasisKonto or BasisEstBereich, which otherwise return null.
 */
using System;

using Vallalia.Rechnungswesen;

namespace Vallalia.Anlag.Lib
{
    [Serializable]
    public abstract class AfaWirtschaftsgutPosKontoBereich
    {
        public virtual WgKonto BasisKonto => null;

        public virtual WgEstBereich BasisEstBereich => null;

        public abstract string KontoBereichBezeichnung { get; }

        public abstract long? KontoBereichNummer { get; }

    }
}
