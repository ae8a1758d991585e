/*
 * Read-only view of an address record: its code and id, name fields, street, postal code and town,
 * and its Kontakte list. It also provides an EditCommand and a CanEdit flag for editing.
 */
using System.Collections.ObjectModel;
using System.Windows.Input;

namespace Vallalia.Common.Ui.Interfaces
{
    public interface IAdresse
    {
        string AdressCode { get; }
        long Id { get; }
        string Bezeichnung { get; }
        string Vorname { get; }
        string Branche { get; }
        string Titel { get; }
        string Strasse { get; }
        string Plz { get; }
        string Ort { get; }
        ObservableCollection<IKontakt> Kontakte { get; }
        ICommand EditCommand { get; }
        bool CanEdit { get; }
    }
}
