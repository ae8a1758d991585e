using System.Runtime.InteropServices;

namespace vallalia.appstatistics
{
    /// <summary>
    /// Nur das Interface der Anwendungsstatistik. Methoden, die hier nicht angegeben sind, nicht verwenden!!!!
    /// </summary>
    [GuidAttribute("3445EB2C-ACE7-43BD-8B4F-7361C00BA603")]
    [ComVisibleAttribute(true)]
    [InterfaceType(ComInterfaceType.InterfaceIsDual)]
    public interface IStatisticsInterface
    {
        /// <summary>
        /// Erfassen der Statistik.
        /// </summary>
        [DispId(50)]
        void CollectStatistics(string laufwerk, int feature, int sachbearbeiter, int menge);

        /// <summary>
        /// Projekt bzw. alle Referenzen auf dieses Projekt freigeben.
        /// </summary>
        [DispId(60)]
        void Dispose();
    }
}
