namespace Vallalia.Fibu.Payments.UI.ViewModels
{
    /// <summary>
    /// Ein Dialog-Model, das nach dem Schließen seines Dialogs aufgeräumt wird (<see cref="Views.Starters.OposStarter"/>).
    /// </summary>
    public interface IDialogModelCleanup
    {
        /// <summary>
        /// Gibt die Ressourcen des Models frei; wird nach dem Schließen des Dialogs aufgerufen.
        /// </summary>
        void Cleanup();
    }
}
