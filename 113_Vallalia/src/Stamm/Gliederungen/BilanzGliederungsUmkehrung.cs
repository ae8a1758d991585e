using System;

namespace Vallalia.Stamm.Gliederungen
{
    /// <summary>
    /// Default of PositionBilanz.Gliederungswechsel, which otherwise holds the ID of the line a
    /// balance switches to.
    /// </summary>
    [Serializable()]
    public enum BilanzGliederungsUmkehrung
    {
        KEINE = 0 // guess: 0 = no switch (0 is never a line ID)
    }
}
