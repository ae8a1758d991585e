#region Using Directives

using System;

#endregion

namespace Vallalia.Data
{
    /// <summary>
    /// Kennzeichnet die Datenzugriffsobjekte für PostgreSQL-Datenbank (DataAccessType.Postgres).
    /// </summary>
    public interface IPostgresRepository : IRepository
    {
    }
}
