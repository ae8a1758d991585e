/*
 * Opens the document of a container, given either the container object or its id, modelessly with
 * Show or modally with ShowDialog.
 */
namespace Vallalia.ComponentModel {
    public interface IDokumentActivator {
        /// <summary>
        /// Callers can check these flags before choosing Show or ShowDialog.
        /// </summary>
        bool NonModalSupported { get; }
        bool ModalSupported { get; }
        void Show(BaseObject dokContainer, string propertyName);
        void Show(long containerId, string propertyName);
        void ShowDialog(BaseObject dokContainer, string propertyName);
        void ShowDialog(long containerId, string propertyName);
    }
}
