using System;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.IO;
using System.Windows.Media;
using Vallalia.Kanzlei;

namespace Vallalia.Rechnungswesen.Maske.Dokumente.ViewModels;

/// <summary>
/// Das Model für die UI
/// 
/// Das Model hat intern eine Liste an Unter-Dokumenten. Das kann z.B. für
/// Mail-Dokumente verwendet werden.
/// </summary>
internal class TransferManualDokumentModel: INotifyPropertyChanged
{
    private int crc32;
    private ImageSource? thumbnail;
    private ImageSource? icon;
    private bool selected;
    private string? errorText;
    private string? warningText;
    private bool isSaved;

    /// <summary>
    /// Nicht direkt verwenden in anderen Klassen
    /// </summary>
    [Obsolete("Nicht direkt verwenden")]
    private readonly ObservableCollection<TransferManualDokumentModel> dokumenteList;
    internal TransferManualDokumentModel(string fileName, string originalFileName, DokBase dokBase, TransferDokumentTyp transferTyp, bool selected, bool deletable)
    {
        FileName = fileName;
        // Only the name part is kept, e.g. C:\in\a.pdf becomes a.pdf.
        OriginalFileName = Path.GetFileName(originalFileName);
        DokBase = dokBase;
        Deletable = deletable;
        TransferTyp = transferTyp;
        Selected = selected;
        dokumenteList = new ObservableCollection<TransferManualDokumentModel>();
        // The read-only wrapper shows the same list, so items added through AddDokuments appear in
        // Dokumente without callers being able to change it.
        Dokumente = new ReadOnlyObservableCollection<TransferManualDokumentModel>(dokumenteList);
    }

    /// <summary>
    /// Dateiname des Dokuments
    /// </summary>
    public string FileName { get; }

    /// <summary>
    /// Original-Dateiname des Dokuments
    /// </summary>
    public string OriginalFileName { get; }

    /// <summary>
    /// DokBase-Objekt des Dokuments
    /// </summary>
    public DokBase DokBase { get; }

    /// <summary>
    /// Ist ein Löschen in der UI möglich?
    /// </summary>
    public bool Deletable { get; }

    /// <summary>
    /// Dokument-Typ der Datei
    /// </summary>
    public TransferDokumentTyp TransferTyp { get; }

    /// <summary>
    /// CRC32 über die FileName-Datei. Wird bei Thumbnail-Darstellung verwendet
    /// </summary>
    public int CRC32
    {
        get { return crc32; }
        internal set
        {
            if (crc32 != value)
            {
                crc32 = value;
                OnPropertyChanged(nameof(CRC32));
            }
        }
    }

    /// <summary>
    /// Icon
    /// </summary>
    public ImageSource? Icon
    {
        get => icon;
        internal set
        {
            // ImageSource is compared by reference, so a new but equal image still raises the
            // event.
            if (icon != value)
            {
                icon = value;
                OnPropertyChanged(nameof(Icon));
            }
        }
    }

    /// <summary>
    /// Thumbnail-Vorschau
    /// </summary>
    public ImageSource? Thumbnail
    {
        get => thumbnail;
        internal set
        {
            if (thumbnail != value)
            {
                thumbnail = value;
                OnPropertyChanged(nameof(Thumbnail));
            }
        }
    }

    /// <summary>
    /// Ist das Dokument ausgewählt?
    /// 
    /// 1. Ist das Dokument selektiert (IsChecked)?
    /// 2. Ist ein Error-Text vorhanden?
    /// 3. Ist das Dokument bereits gespeichert?
    /// </summary>
    public bool Selected
    {
        // The stored flag is kept apart from error and saved state, so clearing ErrorText brings
        // back the earlier choice. A document with an error or already saved always reads as not
        // selected, whatever was set.
        get => selected && !HasErrorText && !IsSaved;
        set
        {
            // This compares the raw field, not the getter, so setting false on a document that
            // only reads false because of an error still changes the field and raises the event.
            if (selected != value)
            {
                selected = value;
                OnPropertyChanged(nameof(Selected));
            }
        }
    }

    /// <summary>
    /// Liegt ein Fehlertext vor?
    /// </summary>
    public bool HasErrorText => !string.IsNullOrEmpty(ErrorText);

    /// <summary>
    /// Fehlertext
    /// </summary>
    public string? ErrorText 
    { 
        get => errorText;
        internal set
        {
            // Null and empty count as different values here, so going from null to "" raises all
            // three events while HasErrorText stays false.
            if (errorText != value)
            {
                errorText = value;
                OnPropertyChanged(nameof(ErrorText));
                OnPropertyChanged(nameof(HasErrorText));
                // Selected is derived from ErrorText, so it is announced as well; a bound check
                // box would otherwise keep its old state.
                OnPropertyChanged(nameof(Selected));
            }
        }
    }

    /// <summary>
    /// Liegt ein Warning vor?
    /// </summary>
    public bool HasWarningText => !string.IsNullOrEmpty(WarningText);

    /// <summary>
    /// Warning-Text
    /// </summary>
    public string? WarningText
    {
        get => warningText;
        internal set
        {
            if (warningText != value)
            {
                warningText = value;
                OnPropertyChanged(nameof(WarningText));
                OnPropertyChanged(nameof(HasWarningText));
            }
        }
    }

    /// <summary>
    /// Ist das Dokument gespeichert?
    /// </summary>
    public bool IsSaved 
    { 
        get => isSaved;
        internal set
        {
            if (isSaved != value)
            {
                isSaved = value;
                OnPropertyChanged(nameof(IsSaved));
                // Selected also depends on IsSaved and must be announced here too.
                OnPropertyChanged(nameof(Selected));
            }
        }
    }

    /// <summary>
    /// Enthält eine Liste an Dokumenten. 
    /// 
    /// Die sind für Archive (wie z.B. ZIP, RAR) oder E-Mail-Dokumente vorgesehen
    /// </summary>
    public ReadOnlyObservableCollection<TransferManualDokumentModel> Dokumente { get; }

    /// <summary>
    /// Hängt die Dokumente in der internen Liste an
    /// </summary>
    /// <param name="dokumente"></param>
    internal void AddDokuments(TransferManualDokumentModel[] dokumente)
    {
        foreach (var dokument in dokumente)
        {
            dokumenteList.Add(dokument);
        }

        // This is raised even when the array is empty.
        OnPropertyChanged(nameof(Dokumente));
    }

    #region INotifyPropertyChanged Members

    public event PropertyChangedEventHandler? PropertyChanged;

    /// <summary>
    /// Informiert die UI über Änderungen
    /// </summary>
    /// <param name="propertyName"></param>
    protected virtual void OnPropertyChanged(string propertyName)
    {
        PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
    }
    #endregion
}
