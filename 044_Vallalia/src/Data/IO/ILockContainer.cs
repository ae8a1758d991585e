#region Using Directives

using System;

#endregion

namespace Vallalia.Data.IO
{
    /// <summary>
    /// Schnittstelle für einen Sperrdateibehälter.
    /// </summary>
    public interface ILockContainer : IDisposable
    {
        #region Eigenschaften

        /// <summary>
        /// Liefert einen Wert, der angibt, ob die Datei noch geöffnet ist.
        /// </summary>
        bool IsLocked { get; }

        /// <summary>
        /// Liefert Informationen über die Sperre.
        /// </summary>
        string LockedText { get; }

        #endregion

        #region Methoden

        /// <summary>
        /// Exklusive Sperre freigeben.
        /// </summary>
        void Unlock();

        #endregion

    }
}
