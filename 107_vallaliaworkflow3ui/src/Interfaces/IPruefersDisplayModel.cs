/*
 * Bindable contract for showing reviewers: an observable PrueferModel collection, the required
 * reviewer count, a nullable check result and a status text.
 */
using System.Collections.ObjectModel;
using System.ComponentModel;
using vallalia.workflow3.ui.Models;

namespace vallalia.workflow3.ui.Interfaces
{
    public interface IPruefersDisplayModel : INotifyPropertyChanged
    {
        ObservableCollection<PrueferModel> Pruefers { get; }
        int NeededPruefers { get; }
        bool? PruefungOk { get; }
        string PruefStatusDescription { get;}
    }
}
