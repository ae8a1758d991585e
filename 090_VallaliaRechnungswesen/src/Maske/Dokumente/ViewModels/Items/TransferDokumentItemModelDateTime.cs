/*
 * Date item that can be assigned to WertStammdaten only when the base check passes, the value is
 * set and it differs from DateTime.MinValue.
 */
using System;

namespace Vallalia.Rechnungswesen.Maske.Dokumente.ViewModels.Items
{
  internal class TransferDokumentItemModelDateTime : TransferDokumentItemModel<DateTime?>
  {
    public override bool CanAssignItemValuesToStamm
    {
      get
      {
        if (base.CanAssignItemValuesToStamm)
        {
          if (this.Wert.HasValue)
            return this.Wert.Value != DateTime.MinValue;
        }
        return false;
      }
    }
  }
}
