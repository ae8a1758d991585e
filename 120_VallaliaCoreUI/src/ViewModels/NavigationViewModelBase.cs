namespace Vallalia.Core.UI.ViewModels;

#region

using System;
using System.Diagnostics.CodeAnalysis;

#endregion

/// <summary>
/// Ableitung von <see cref="ViewModel"/>, die kein Interface bereitstellt. Nicht geeignet für direkte Verwendung in
/// <see cref="PageNavigator"/>. Bei Verwendung , in <see cref="PageNavigator"/>
/// muss ein Interface abgeleitet und anschließend implementiert werden.
/// </summary>
[Serializable]
[SuppressMessage("Maintainability", "CA1506:Avoid excessive class coupling")]
[SuppressMessage("Major Code Smell", "S1200:Classes should not be coupled to too many other classes (Single Responsibility Principle)")]
public abstract class NavigationViewModelBase : ViewModel, INavigationViewModel
{
    private bool _isInitialized;
    /// <summary>
    /// Loading is deferred to Initialize, so the constructor does not yet trigger LoadData.
    /// </summary>
    protected NavigationViewModelBase(IViewModel parent) : base(parent)
    {
    }

    /// <summary>
    /// erforderliche Methode, die die aufzurufenden Daten zur Anzeige und Bearbeitung lädt
    /// </summary>
    protected abstract void LoadData();

    /// <summary>
    /// initiales laden und anzeigen der aufzurufenden Daten
    /// </summary>
    public void Initialize()
    {
        // LoadData runs at most once per instance. The flag is set only afterwards, so if LoadData
        // throws, the next Initialize tries again.
        if (!this._isInitialized)
        {
            LoadData();
            this._isInitialized = true;
        }
    }

    /// <summary>
    /// Status, ob die Initialisierung bereits abgeschlossen ist.
    /// </summary>
    public bool IsInitialized => this._isInitialized;

    /// <summary>
    /// Übergibt das anzuzeigende Objekt.
    /// </summary>
    public abstract void SetEntity<T>(T entity);
}
