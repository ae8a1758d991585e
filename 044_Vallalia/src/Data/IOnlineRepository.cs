#region Using Directives

using System;

#endregion

namespace Vallalia.Data
{
    /// <summary>
    /// Kennzeichnet die Datenzugriffsobjekte für Online-Dienste (DataAccessType.Online).
    /// </summary>
    public interface IOnlineRepository : IRepository
    {
    }
}
