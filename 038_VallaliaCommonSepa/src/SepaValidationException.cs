using System;
using System.Collections.Generic;

namespace Vallalia.Common.Sepa
{
    /// <summary>
    /// Eine Exception die bei der Validierung von Sepa-Zahlungsdokumenten aufgetretene Fehler liefert.
    /// </summary>
    public class SepaValidationException : SepaException
    {
        #region Constructors

        /// <summary>
        /// erzeugt eine neue SepaValidationException
        /// </summary>
        /// <param name="validations">Liste der Validierungsmeldungen</param>
        public SepaValidationException(List<SepaValidationMessage> validations)
            : this("Es sind Fehler bei der Validierung der erzeugten XML aufgetreten.", validations)
        {
        }

        /// <summary>
        /// Erzeugt eine neue SepaValidationException
        /// </summary>
        /// <param name="message">Die angezeigte Message</param>
        /// <param name="validations">Liste der Validierungsmeldungen</param>
        public SepaValidationException(String message, List<SepaValidationMessage> validations)
            : base(message)
        {
            // The list is stored as passed, not copied, so later changes by the caller show up
            // here. Null is accepted.
            ValidationMessages = validations;
        }

        #endregion

        #region Properties

        /// <summary>
        /// Liste von Validierungsmeldungen
        /// </summary>
        public List<SepaValidationMessage> ValidationMessages { get; private set; }

        #endregion
    }
}
