using System;

namespace Vallalia.Stamm.Kanzlei
{
    /// <summary>
    /// Pauschalenzeitraumformat für einen Abrechnungsbeleg
    /// </summary>
    [Serializable]
    public enum PauschalenZeitraumFormat
    {
        /// <summary>
        /// Values are implicit, NurMonat 0 and DatumVonBis 1, so inserting a member shifts the
        /// stored numbers.
        /// </summary>
        NurMonat,
        DatumVonBis
    }
}
