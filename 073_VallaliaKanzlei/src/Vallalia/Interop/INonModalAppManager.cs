namespace Vallalia.Interop
{
    /// <summary>
    /// Verwaltung der nicht modal gestarteten Programme eines Fensters (073 NonModalManager).
    /// Die gebauten Aufrufer (AuftragContextMenuStrip) reichen sie nur weiter; AddNonModalApp
    /// kommt hinzu, sobald INonModalApp vorhanden ist.
    /// </summary>
    public interface INonModalAppManager
    {
    }
}
