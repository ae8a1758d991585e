/*
 * Names four list kinds, with None as the zero default.
 */
using System;

namespace Vallalia.Bilanz
{
    #region Enumerations

    [Serializable]
    public enum LstArt
    {
        None,
        Aktiv,
        Passiv,
        PassivRST
    }

    #endregion
}
