using Vallalia.ComponentModel;
using System.ComponentModel;

namespace Vallalia.Kanzlei {
    /// <summary>
    /// Id identifies the record. ErstelltVonFirmaId names the firm that created it, and IsGlobal
    /// marks data that is not tied to one firm.
    /// </summary>
    public interface IFirmenbezogen : INotifyPropertyChanged {
       long Id { get; }
       long ErstelltVonFirmaId { get; set; }
       bool IsGlobal { get; }
    }
}
