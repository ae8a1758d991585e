/*
 * Enumerates the kinds of action keys attached to report entries.
 */
using System;

namespace Vallalia.Rechnungswesen.Data
{
  [Serializable]
  public enum ReportActionKeyTypes
  {
    Unknown,
    StartKontoblattForKonto,
    OpenDocument,
    IsSummeAktiva,
    IsSummePassiva,
  }
}
