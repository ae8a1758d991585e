/*
 * Serializable message severities, counting upward from Info at zero to Error.
 */
using System;

namespace Vallalia.Fibu
{
    [Serializable]
    public enum GeldSaldenMessageTypes
    {
        Info = 0,
        Warning,
        Error
    }
}
