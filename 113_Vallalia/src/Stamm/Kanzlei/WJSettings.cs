/*
 * Ignore = 0 is the default; UseBegin is 1 and UseEnd is 2.
 */
using System;

namespace Vallalia.Stamm.Kanzlei
{
    [Serializable]
    public enum WJSettings
    {
        Ignore = 0,
        UseBegin = 1,
        UseEnd = 2
    }
}
