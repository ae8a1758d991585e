using System;

namespace Vallalia.Stamm.Kanzlei
{
    /// <summary>
    /// Status rises in workflow order; comparisons with &lt; or &gt; rely on that.
    /// </summary>
    [Serializable()]
    public enum AuftragStatus
    {
        /// <summary>
        /// Es fehlen noch Belege
        /// </summary>
        BelegeFehlen=0,

        /// <summary>
        /// Die Belege sind angekommen aber noch nicht gebucht wurden
        /// </summary>
        BelegeDa,

        /// <summary>
        /// Der Auftrag ist eingeplant und befindet sich in Arbeit
        /// </summary>
        InArbeit,

        /// <summary>
        /// Die Arbeiten wurden bereits ausgeführt
        /// </summary>
        Fertig,

        /// <summary>
        /// Der Auftrag wurde auf Erlösseite erfaßt und kann archiviert werden.
        /// </summary>
        Abgerechnet
    }

}
