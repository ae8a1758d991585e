using System;

namespace Vallalia.Beratung
{
    /// <summary>   Values that represent ArgumentWerteType. </summary>
    public enum ArgumentWerteTyp : byte
    {
        /// <summary>
        /// The unknow
        /// </summary>
        Unknow = 0,

        /// <summary>
        /// The none
        /// </summary>
        None = 1,

        /// <summary>
        /// The zahl
        /// </summary>
        Zahl = 2,

        /// <summary>
        /// The text
        /// </summary>
        Text = 3,

        /// <summary>
        /// The boolean
        /// </summary>
        Boolean = 4
    }
}
