/*
 * Decimal item that can be assigned to WertStammdaten only when the base check passes and the
 * value is set and non-zero, so 0.00 or null blocks it.
 */
using System;

namespace Vallalia.Rechnungswesen.Maske.Dokumente.ViewModels.Items
{
  internal class TransferDokumentItemModelDecimal : TransferDokumentItemModel<Decimal?>
  {
    public override bool CanAssignItemValuesToStamm
    {
      get
      {
        if (base.CanAssignItemValuesToStamm)
        {
          if (this.Wert.HasValue)
            return this.Wert.Value != Decimal.Zero;
        }
        return false;
      }
    }
  }
}
