/*
 * A byte enum with the values 0, 1, 2, 3, 6 and 12. Leading zeros such as 06 are decimal literals
 * in C#, not octal.
 */
using System;

namespace Vallalia.Stamm.Kanzlei
{
    /// <summary>
    /// Pauschalen Intervall
    /// </summary>
    [Serializable]
    public enum PauschalenIntervall : Byte
    {
        Undefiniert = 0,
        Monatlich = 01,
        ZweiMonatlich = 02,
        Vierteljaehrlich = 03,
        Halbjaehrlich = 06,
        Jaehrlich = 12
    }
}
