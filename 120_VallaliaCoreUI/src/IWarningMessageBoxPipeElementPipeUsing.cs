namespace Vallalia.Core.UI
{
    /// <summary>
    /// Interface für das Aufrufen der Elemente in der WarningMessageBoxPipe
    /// </summary>
    internal interface IWarningMessageBoxPipeElementPipeUsing
    {
        /// <summary>
        /// Zugriff auf die gewählte Methode
        /// </summary>
        /// <returns>bool von der ausgeführten Methode</returns>
        bool CallWarningMessageBox();
    }
}
