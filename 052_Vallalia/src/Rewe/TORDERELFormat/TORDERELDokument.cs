using System;

namespace Vallalia.Rewe.TORDERELFormat
{
    /// <summary>
    /// A document that a booking's Beleglink points to, attached to the booking after reading.
    /// </summary>
    [Serializable]
    public class TORDERELDokument
    {
    }
}
