using System.ComponentModel;


namespace Vallalia.Security
{
    #region Postbuecher

    /// <summary>
    /// Enumeration der verschiedenen Postbücher
    /// </summary>
    public enum Postbuecher
    {
        /// <summary>
        /// externe Postbücher für Ein- und Ausgänge mit dem Partner außerhalb der eigenen Sozietät
        /// </summary>
        Extern = 0,
        /// <summary>
        /// interne Postbücher für Ein- und Ausgänge mit dem Partner innerhalb der eigenen Sozietät
        /// </summary>
        Intern = 1,
        /// <summary>
        /// vorläufige Postbücher für Ein- und Ausgänge
        /// </summary>
        Vorlaeufig = 2,
        /// <summary>
        /// alle Postbücher
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Advanced)]
        Alle = -1,
    }
    #endregion // Postbuecher
}
