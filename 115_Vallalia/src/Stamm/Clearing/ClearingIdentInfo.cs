/*
 * Three serializable enums for settings choices, two of them unnumbered and starting at zero.
 */
using System;
using System.ComponentModel;

namespace Vallalia.Stamm.Clearing {
  [Serializable]
  enum ImportBankdatenZum {
    Buchungsdatum,
    Valutadatum
  }

  [Serializable]
  enum Ausgabeformat {
    /// <summary>
    /// Starting at 1 makes EDIFACT 2, RABO 3 and SEPA 4, so zero, the default, names no member.
    /// </summary>
    DTA = 1,
    EDIFACT,
    RABO,
    SEPA
  }

  [Serializable]
  enum SkontoSatzGenauigkeit {
    [Description("bis %")]
    BisProzenz,
    [Description("genau %")]
    GenauProzent
  }
}
