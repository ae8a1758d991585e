using System.Collections.Generic;

namespace Vallalia.Common.Reporting
{
    /// <summary>
    /// Model welches als Base für TableGroupSections fungiert und den Datensatz enthält, welcher von der Gruppe verwendet wird.
    /// </summary>
    /// <typeparam name="T">Der Typ des Datenelements.</typeparam>
    public interface ITableGroupModel<T>
    {
        /// <summary>
        /// Enthält die Datensätze, welche als Datenquelle von der Tabellengruppe verwendet werden. Muss vom Implementor initialisiert werden.
        /// </summary>
        IList<T> Items { get; }
    }
}
