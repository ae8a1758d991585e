/*
 * Text item that can be assigned to WertStammdaten only when the base check passes and the text is
 * neither null nor empty.
 */
namespace Vallalia.Rechnungswesen.Maske.Dokumente.ViewModels.Items
{
  internal class TransferDokumentItemModelString : TransferDokumentItemModel<string>
  {
    public override bool CanAssignItemValuesToStamm => base.CanAssignItemValuesToStamm && !string.IsNullOrEmpty(this.Wert);
  }
}
