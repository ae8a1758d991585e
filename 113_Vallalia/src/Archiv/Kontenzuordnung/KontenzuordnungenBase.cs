using System;

namespace Vallalia.Archiv.Kontenzuordnung
{
    /// <summary>
    /// Common base of the account-assignment lists (by form position, by XPath): the manager writes
    /// and computes them through the program's and the assignment's properties.
    /// </summary>
    [Serializable]
    public abstract class KontenzuordnungenBase
    {
        /// <summary>
        /// Properties of the program the list belongs to.
        /// </summary>
        public abstract KontenzuordnungenPropertiesProgramm ProgrammProperties { get; }

        /// <summary>
        /// Client, periods and dates of the list.
        /// </summary>
        public abstract KontenzuordnungenProperties Properties { get; }
    }
}
