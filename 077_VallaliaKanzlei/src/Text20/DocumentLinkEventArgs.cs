using System;
using Vallalia.Kanzlei.Text;

namespace Vallalia.Kanzlei.Text20
{
    /// <summary>
    /// Enthält die Ereignisdaten für das Ereignis "Link gedrückt".
    /// </summary>
    public class DocumentLinkEventArgs : EventArgs
    {
        #region Felder
        /// <summary>
        /// The link is stored exactly as passed, null included, and cannot be changed after
        /// construction.
        /// </summary>
        private readonly ITxDocumentLink link;
        #endregion
        #region Konstruktoren
        /// <summary>
        /// Erzeugt eine neue Instanz.
        /// </summary>
        /// <param name="link">
        /// Die Linkdaten, die das Ereignis ausgelöst haben.
        /// </param>
        public DocumentLinkEventArgs(ITxDocumentLink link) { this.link = link; }
        #endregion
        #region Eigenschaften
        /// <summary>
        /// Gibt die Linkdaten zurück, die das Ereignis ausgelöst haben.
        /// </summary>
        public ITxDocumentLink Link { get { return this.link; } }
        #endregion
    }
}
