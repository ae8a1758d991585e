using System.ComponentModel;
using Vallalia;

namespace Vallalia.Rechnungswesen.Maske.Dokumente.ViewModels.Filter
{
  /// <summary>
  /// One document-type entry of the transfer filter (not in the first commit; written from the
  /// derived entries KAM, SkyMaster and Workflow). It holds the type, its display text and whether it is selected.
  /// </summary>
  internal class TransferSelectableTyp : INotifyPropertyChanged
  {
    private bool isSelected;

    internal TransferSelectableTyp(TransferDokumentTyp typ, string text, bool isSelected)
    {
      this.Typ = typ;
      this.Text = text;
      this.isSelected = this.DefaultIsSelected = isSelected;
    }

    public event PropertyChangedEventHandler PropertyChanged;

    public TransferDokumentTyp Typ { get; }

    public string Text { get; }

    internal bool DefaultIsSelected { get; }

    public bool IsSelected
    {
      get => this.isSelected;
      set
      {
        if (this.isSelected == value)
          return;
        this.isSelected = value;
        this.OnPropertyChanged(nameof (IsSelected));
      }
    }

    /// <summary>
    /// Whether the entry differs from the value it was created with.
    /// </summary>
    internal virtual bool IsFilterChanged => this.IsSelected != this.DefaultIsSelected;

    protected void OnPropertyChanged(string propertyName) => this.PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
  }
}
