#region Using Directives

using System;

#endregion

namespace Vallalia.Data
{
    /// <summary>
    /// Kennzeichnet die Datenzugriffsobjekte für Access-Dateien (DataAccessType.Access).
    /// </summary>
    public interface IAccessRepository : IRepository
    {
    }
}
