#region Using Directives

using System;

#endregion

namespace Vallalia.Data
{
    /// <summary>
    /// Registrier-Verbindung zu Datenzugriffsobjekten.
    /// </summary>
    public interface IRepository : IDisposable
    {
        /// <summary>
        /// Liefert den Typ des Datenbankzugriffs.
        /// </summary>
        DataAccessType AccessType { get; }

        T ResolveRepository<T>()
            where T : IRepository;

        void SetUnitOfWork(IUnitOfWork unitOfWork);

    }
}
