/*
 * Boolean item that can be assigned to WertStammdaten only when it holds a value, true or false.
 */
namespace Vallalia.Rechnungswesen.Maske.Dokumente.ViewModels.Items
{
  internal class TransferDokumentItemModelBool : TransferDokumentItemModel<bool?>
  {
    public override bool CanAssignItemValuesToStamm => base.CanAssignItemValuesToStamm && this.Wert.HasValue;
  }
}
