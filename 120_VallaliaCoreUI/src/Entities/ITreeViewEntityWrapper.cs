/*
 * Covariant entity wrapper that adds change notification and tree view state: Id, Name, IsExpanded
 * and IsSelected.
 */
using System.ComponentModel;

namespace Vallalia.Core.UI.Entities
{
    public interface ITreeViewEntityWrapper<out T> : IEntityWrapper<T>, INotifyPropertyChanged
    {
        long Id { get; set; }
        string Name { get; set; }
        bool IsExpanded { get; set; }
        bool IsSelected { get; set; }
    }
}
