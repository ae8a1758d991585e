#region Using Directives

using System;
using System.Data;

#endregion

namespace Vallalia.Data
{
    /// <summary>
    /// Kapselt Datenbankoperationen, als eine Komposition.
    /// </summary>
    public interface IUnitOfWork : IDisposable
    {
        /// <summary>
        /// Liefert den Typ des Datenbankzugriffs.
        /// </summary>
        DataAccessType AccessType { get; }

        /// <summary>
        /// Startet die Transaktion für das <see cref="IUnitOfWork"/> Objekt. 
        /// </summary>
        /// <returns>Die Datenbank-Transaktion.</returns>
        IDbTransaction BeginTransaction();

        /// <summary>
        /// Startet die Transaktion für das <see cref="IUnitOfWork"/> Objekt. 
        /// </summary>
        /// <param name="level">Isolierungs-Stufe.</param>
        /// <returns>Die Datenbank-Transaktion.</returns>
        IDbTransaction BeginTransaction(IsolationLevel level);

    }
}
