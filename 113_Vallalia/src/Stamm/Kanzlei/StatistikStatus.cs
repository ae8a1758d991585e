using System;

namespace Vallalia.Stamm.Kanzlei
{
    /// <summary>
    /// Bezeichnert des Status einer Rechnung
    /// eigentlich DEPRECATED
    /// blöderweise in der klassischen Rechnungsstellung zu verwenden
    /// </summary>
    [Serializable]
    public enum StatistikStatus : byte
    {
        /// <summary>
        /// Rechnung ist nicht in der Statistik
        /// </summary>
        NichtInStatistik = 0,
        /// <summary>
        /// Noch nicht endgültig gebucht
        /// </summary>
        VorlInStatistik = 1,
        /// <summary>
        /// Endgültig gebucht
        /// </summary>
        EndgueltigInStatistik = 2
    }
}
