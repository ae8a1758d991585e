/*
 * Disposable, change-notifying model with an IsDirty flag and methods that read or reset dirtiness
 * across its child models.
 */
using System.Collections.Generic;
using System.ComponentModel;

namespace Vallalia.Core.UI.ViewModels
{
    public interface IBindable : INotifyPropertyChanging, INotifyPropertyChanged, System.IDisposable
    {
        bool IsDirty { get; set; }

        bool GetIsDirtyWithChildren();

        void ResetIsDirtyWithChildren();

        IEnumerable<IBindable> GetChildModels();
    }
}
