/*
 * Holds the filter state for the workflow document group, registered with the base under
 * TransferDokumentTyp.EMA. It has three sub-options: Debitorrechnung, Kreditorrechnung and
 * Unsortiert. Each sub-option keeps a read-only default captured at construction. Setting a
 * sub-option raises its own change notification and then recomputes IsSelected as the OR of all
 * three. IsFilterChanged is true when the base reports a change or when any sub-option differs
 * from its default.
 */
using Vallalia;

namespace Vallalia.Rechnungswesen.Maske.Dokumente.ViewModels.Filter
{
  internal class TransferSelectableTypWorkflow : TransferSelectableTyp
  {
    /// <summary>
    /// This type is passed to the base constructor, so the workflow entry is identified as EMA.
    /// </summary>
    internal static readonly TransferDokumentTyp DefaultForSelection = TransferDokumentTyp.EMA;
    private bool isSelectedDebitorrechnung;
    private bool isSelectedKreditorrechnung;
    private bool isSelectedUnsortiert;

    internal TransferSelectableTypWorkflow(bool isSelected, bool isSelectedDebitorrechnung, bool isSelectedKreditorrechnung, bool isSelectedUnsortiert)
      : base(TransferSelectableTypWorkflow.DefaultForSelection, "vallalia.workflow", isSelected)
    {
      // Trace: with (false, true, false, false), the Debitorrechnung setter fires and sets
      // IsSelected to true. With all three sub-options false, no setter fires and IsSelected stays
      // as passed.
      this.IsSelectedDebitorrechnung = this.DefaultIsSelectedDebitorrechnung = isSelectedDebitorrechnung;
      this.IsSelectedKreditorrechnung = this.DefaultIsSelectedKreditorrechnung = isSelectedKreditorrechnung;
      this.IsSelectedUnsortiert = this.DefaultIsSelectedUnsortiert = isSelectedUnsortiert;
    }

    internal bool DefaultIsSelectedDebitorrechnung { get; }

    internal bool DefaultIsSelectedKreditorrechnung { get; }

    internal bool DefaultIsSelectedUnsortiert { get; }

    public bool IsSelectedDebitorrechnung
    {
      get => this.isSelectedDebitorrechnung;
      set
      {
        if (this.isSelectedDebitorrechnung == value)
          return;
        this.isSelectedDebitorrechnung = value;
        this.OnPropertyChanged(nameof (IsSelectedDebitorrechnung));
        this.CheckIsSelected();
      }
    }

    public bool IsSelectedKreditorrechnung
    {
      get => this.isSelectedKreditorrechnung;
      set
      {
        if (this.isSelectedKreditorrechnung == value)
          return;
        this.isSelectedKreditorrechnung = value;
        this.OnPropertyChanged(nameof (IsSelectedKreditorrechnung));
        this.CheckIsSelected();
      }
    }

    public bool IsSelectedUnsortiert
    {
      get => this.isSelectedUnsortiert;
      set
      {
        if (this.isSelectedUnsortiert == value)
          return;
        this.isSelectedUnsortiert = value;
        this.OnPropertyChanged(nameof (IsSelectedUnsortiert));
        this.CheckIsSelected();
      }
    }

    internal override bool IsFilterChanged => base.IsFilterChanged || this.IsSelectedDebitorrechnung != this.DefaultIsSelectedDebitorrechnung || this.IsSelectedKreditorrechnung != this.DefaultIsSelectedKreditorrechnung || this.IsSelectedUnsortiert != this.DefaultIsSelectedUnsortiert;

    private void CheckIsSelected() => this.IsSelected = this.IsSelectedDebitorrechnung || this.IsSelectedKreditorrechnung || this.IsSelectedUnsortiert;
  }
}
