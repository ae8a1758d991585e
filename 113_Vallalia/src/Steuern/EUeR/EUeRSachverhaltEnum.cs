/*
 * GemischtGebucht is 1; KorrekturErloes and KorrekturWaren follow implicitly as 2 and 3.
 */
using System;

namespace Vallalia.Steuern.EUeR
{
    [Serializable]
    public enum EUeRSachverhaltEnum
    {
        Undefiniert = 0,
        GemischtGebucht = 1,
        KorrekturErloes,
        KorrekturWaren
    }
}
