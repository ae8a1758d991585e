using System;

namespace Vallalia.Rechnungswesen.Design
{
    /// <summary>
    /// Eine gespeicherte Auswertungsdatei (Tabelle reportfilebase) mit ihrem Inhalt, wie sie
    /// geladen, gespeichert, exportiert und als Binärdatei geschrieben wird. Nicht im ersten
    /// Commit; aus seinen Aufrufern (ReportManager, ReportBinaryFile, Report-Im-/Export)
    /// geschrieben: alle Felder stehen in <see cref="ReportFileBase"/>.
    /// </summary>
    [Serializable]
    public class ReportFile : ReportFileBase
    {
    }
}
