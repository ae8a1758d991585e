namespace Vallalia.Security
{
    /// <summary>
    /// Defines the elevation level of the windows token.
    /// </summary>
    internal enum TokenElevationType
    {
        /// <summary>
        /// Indicates that the current token does not have a linked token because
        /// either it's impossible to have a lesser privileged set of this one
        /// (ex: no UAC) or user's privileges were less than administrator's ones.
        /// </summary>
        Default = 1,

        /// <summary>
        /// Indicates that the current token is an elevated token.
        /// </summary>
        Full,

        /// <summary>
        /// Indicates that the current token is linked to an elevated token but it's
        /// currently not elevated.
        /// </summary>
        Limited,
    }
}
