/*
 * Base for view models. It provides property change notification, access to repositories and units
 * of work through DataFactoryRegistrar, and a nested busy counter exposed as IsBusy.
 */
using Vallalia.Common.OsTools.Annotations;
using Vallalia.Data;
using System.ComponentModel;

namespace DrariRia.UI.ViewModels;

internal abstract class ViewModelBase : INotifyPropertyChanged
{
    /// <summary>
    /// Counts nested busy requests. For example, setting true twice needs false twice before IsBusy
    /// turns false.
    /// </summary>
    private int _isBusy;

    public bool IsBusy
    {
        get => _isBusy > 0;
        set
        {
            // A false at count 0 is ignored, so the count never goes negative and no change event
            // is raised.
            if (value == false && _isBusy == 0) { return; }
            _isBusy += value ? 1 : -1;
            OnPropertyChanged(nameof(IsBusy));
        }
    }

    /// <summary>
    /// Fixed at false.
    /// </summary>
    protected bool IsInDesignMode => false;

    protected T ResolveRepository<T>(IUnitOfWork? unitOfWork = null) where T : IRepository
    {
        return DataFactoryRegistrar.ResolveRepository<T>(unitOfWork);
    }

    protected IUnitOfWork CreateUnitOfWork()
    {
        return DataFactoryRegistrar.Current.CreateUnitOfWork();
    }

    #region INotifyPropertyChanged Members

    public event PropertyChangedEventHandler? PropertyChanged;

    [NotifyPropertyChangedInvocator]
    protected virtual void OnPropertyChanged([System.Runtime.CompilerServices.CallerMemberName] string propertyName = null)
    {
        PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
    }

    #endregion
}
