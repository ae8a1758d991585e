using System;

namespace Vallalia.Stamm
{
    /// <summary>
    /// Gibt das Ergebnis der Mandantenanmeldung an.
    /// </summary>
    [Serializable()]
    public enum LoginMandantEnum
    {
        /// <summary>
        /// Die Anmeldung war erfolgreich
        /// </summary>
        LOGIN_SUCCESS = 1,
        /// <summary>
        /// Die Anmeldung ist an einem unbekannten Fehle gescheitert
        /// </summary>
        LOGIN_ERROR = 0,
        /// <summary>
        /// Die Anmeldung ist am Password gescheitert.
        /// </summary>
        LOGIN_WRONG_PASSWORD = 2
    }
}
