using System;

namespace Vallalia.Stamm.Kanzlei
{
    /// <summary>
    /// Gibt an wie eine StBGebV zu interpretieren ist
    /// </summary>
    [Serializable]
    public enum StBGebVTypen : byte
    {
        /// <summary>
        /// Undefinierter Wert
        /// </summary>
        Undefiniert = 0,
        /// <summary>
        /// StBGebV in DM
        /// </summary>
        DM = 1,
        /// <summary>
        /// StBGebV in Euro
        /// </summary>
        Euro = 2
    }
}
