namespace Vallalia.Core.UI.Services
{
    /// <summary>
    /// The Not variants negate the matching of Exact and Contains.
    /// </summary>
    public enum SearchOperator
    {
        /// <summary>
        /// Exakt Typsuche
        /// </summary>
        Exact,

        /// <summary>
        /// Gibt es nicht 
        /// </summary>
        ExactNot,

        /// <summary>
        /// Typsuche - enthält 
        /// </summary>
        Contains,

        /// <summary>
        /// Typsuche - enthält nicht
        /// </summary>
        ContainsNot,

        /// <summary>
        /// Typsuche - beginnt mit
        /// </summary>
        StartWith,

        /// <summary>
        /// Typsuche - endet mit
        /// </summary>
        EndsWith
    }
}
