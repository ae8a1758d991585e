/*
 * Change-notifying item with a settable IsSelected flag and a read-only Name.
 */
using System.ComponentModel;

namespace Vallalia.Core.UI.Entities
{
    public interface ISelectable : INotifyPropertyChanged
    {
        bool IsSelected { get; set; }
        string Name { get; }
    }
}
