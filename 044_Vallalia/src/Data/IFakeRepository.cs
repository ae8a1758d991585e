#region Using Directives

using System;

#endregion

namespace Vallalia.Data
{
    /// <summary>
    /// Kennzeichnet die Datenzugriffsobjekte für Testdaten (DataAccessType.Fake).
    /// </summary>
    public interface IFakeRepository : IRepository
    {
    }
}
