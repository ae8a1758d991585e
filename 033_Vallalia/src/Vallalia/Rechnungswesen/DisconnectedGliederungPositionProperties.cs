/*
 * Flags naming properties. Bit 0x1 is unused, so TextId starts at 0x2.
 */
using System;

namespace Vallalia.Rechnungswesen {
    [Flags]
    public enum DisconnectedGliederungPositionProperties {
        None = 0x00,
        TextId = 0x2,
        GueltigAb = 0x4,
        GueltigBis = 0x8,
    }
}
