/*
 * Heading-only item that is read-only, with no value and no StammObject or StammProperty. Its
 * setters discard input, so it never offers assignment.
 */
using System;
using Vallalia;

namespace Vallalia.Rechnungswesen.Maske.Dokumente.ViewModels.Items
{
  internal class TransferDokumentItemModelTitle : TransferDokumentItemModel<string>
  {
    internal TransferDokumentItemModelTitle()
    {
    }

    internal TransferDokumentItemModelTitle(Action<object> assignItemValueToStammCommand)
      : base(assignItemValueToStammCommand)
    {
      // The base constructor throws on a null action and always creates a command, so this is true
      // here and false with the parameterless constructor.
      this.VisibleAssignItemValueToStamm = this.AssignItemValueToStammCommand != null;
    }

    public bool VisibleAssignItemValueToStamm { get; }

    public override bool IsReadOnly
    {
      get => true;
      internal set
      {
      }
    }

    public override string Wert
    {
      get => null;
      set
      {
      }
    }

    internal override BaseObject StammObject
    {
      get => null;
      set
      {
      }
    }

    internal override string StammProperty
    {
      get => null;
      set
      {
      }
    }

    public override bool CanAssignItemValuesToStamm => false;
  }
}
