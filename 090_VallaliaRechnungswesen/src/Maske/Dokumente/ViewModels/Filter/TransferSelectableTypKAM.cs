/*
 * Holds the filter state for the KAM document type, which has two sub-options, normal and extern.
 * Each sub-option keeps its starting value as a default. Changing either one raises a change
 * notification and recomputes the base IsSelected as the OR of the two. IsFilterChanged reports a
 * difference from the defaults on the base or on either sub-option.
 */
using Vallalia;

namespace Vallalia.Rechnungswesen.Maske.Dokumente.ViewModels.Filter
{
  internal class TransferSelectableTypKAM : TransferSelectableTyp
  {
    private bool isSelectedNormal;
    private bool isSelectedIsExtern;

    internal TransferSelectableTypKAM(bool isSelected, bool isSelectedNormal, bool isSelectedIsExtern, bool withIsSelectedIsExtern)
      : base(TransferDokumentTyp.KAM, "vallalia.kam", isSelected)
    {
      // The values go through the setters, so a true sub-option sets IsSelected to true at once.
      // When both are false, no setter fires and IsSelected keeps the value passed in.
      this.IsSelectedNormal = this.DefaultIsSelectedNormal = isSelectedNormal;
      this.IsSelectedIsExtern = this.DefaultIsSelectedIsExtern = isSelectedIsExtern;
      this.WithIsSelectedIsExtern = withIsSelectedIsExtern;
    }

    internal bool DefaultIsSelectedNormal { get; set; }

    internal bool DefaultIsSelectedIsExtern { get; set; }

    public bool IsSelectedNormal
    {
      get => this.isSelectedNormal;
      set
      {
        if (this.isSelectedNormal == value)
          return;
        this.isSelectedNormal = value;
        this.OnPropertyChanged(nameof (IsSelectedNormal));
        this.CheckIsSelected();
      }
    }

    public bool IsSelectedIsExtern
    {
      get => this.isSelectedIsExtern;
      set
      {
        if (this.isSelectedIsExtern == value)
          return;
        this.isSelectedIsExtern = value;
        this.OnPropertyChanged(nameof (IsSelectedIsExtern));
        this.CheckIsSelected();
      }
    }

    public bool WithIsSelectedIsExtern { get; internal set; }

    internal override bool IsFilterChanged => base.IsFilterChanged || this.IsSelectedNormal != this.DefaultIsSelectedNormal || this.IsSelectedIsExtern != this.DefaultIsSelectedIsExtern;

    private void CheckIsSelected() => this.IsSelected = this.IsSelectedNormal || this.IsSelectedIsExtern;
  }
}
