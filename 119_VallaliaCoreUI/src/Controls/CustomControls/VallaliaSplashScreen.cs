/*
 * A splash window that carries its texts, a list of status messages and progress values as
 * dependency properties for its visual tree to show. Callers set VallaliaText, AppText, AppVersion
 * and LizenzInfo, add lines to Messages, and either move Value toward Maximum or set
 * IsIndeterminate. Closing the window also shuts down the dispatcher that owns it, which ends work
 * on that dispatcher's thread.
 */
using System;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Windows;
using System.Windows.Threading;

namespace Vallalia.Core.UI.Controls.CustomControls;

public class VallaliaSplashScreen : Window, IDisposable
{
    public static readonly DependencyProperty VallaliaTextProperty = DependencyProperty.Register(
        nameof(VallaliaText),
        typeof(string),
        typeof(VallaliaSplashScreen),
        new PropertyMetadata(default(string)));

    public string? VallaliaText
    {
        get => (string?) GetValue(VallaliaTextProperty);
        set => SetValue(VallaliaTextProperty, value);
    }

    public static readonly DependencyProperty AppTextProperty = DependencyProperty.Register(
        nameof(AppText),
        typeof(string),
        typeof(VallaliaSplashScreen),
        new PropertyMetadata(default(string)));

    public string? AppText
    {
        get => (string?) GetValue(AppTextProperty);
        set => SetValue(AppTextProperty, value);
    }

    public static readonly DependencyProperty AppVersionProperty = DependencyProperty.Register(
        nameof(AppVersion),
        typeof(string),
        typeof(VallaliaSplashScreen),
        new PropertyMetadata(default(string)));

    public string? AppVersion
    {
        get => (string?) GetValue(AppVersionProperty);
        set => SetValue(AppVersionProperty, value);
    }

    public static readonly DependencyProperty LizenzInfoProperty = DependencyProperty.Register(
        nameof(LizenzInfo),
        typeof(string),
        typeof(VallaliaSplashScreen),
        new PropertyMetadata(default(string)));

    public string? LizenzInfo
    {
        get => (string?) GetValue(LizenzInfoProperty);
        set => SetValue(LizenzInfoProperty, value);
    }

    /// <summary>
    /// The collection given as the metadata default is a single instance shared by every splash
    /// screen that has no value of its own, which is why the constructor replaces it.
    /// </summary>
    public static readonly DependencyProperty MessagesProperty = DependencyProperty.Register(
        nameof(Messages),
        typeof(ObservableCollection<string>),
        typeof(VallaliaSplashScreen),
        new PropertyMetadata(new ObservableCollection<string>()));

    public ObservableCollection<string> Messages
    {
        get => (ObservableCollection<string>) GetValue(MessagesProperty);
        set => SetValue(MessagesProperty, value);
    }

    public static readonly DependencyProperty IsIndeterminateProperty = DependencyProperty.Register(
        nameof(IsIndeterminate),
        typeof(bool),
        typeof(VallaliaSplashScreen),
        new PropertyMetadata(false));

    public bool IsIndeterminate
    {
        get => (bool) GetValue(IsIndeterminateProperty);
        set => SetValue(IsIndeterminateProperty, value);
    }

    /// <summary>
    /// No coercion or validation is registered, so nothing keeps Value between zero and Maximum;
    /// callers have to keep it in range.
    /// </summary>
    public static readonly DependencyProperty MaximumProperty = DependencyProperty.Register(
        nameof(Maximum),
        typeof(double),
        typeof(VallaliaSplashScreen),
        new PropertyMetadata(0.0));

    public double Maximum
    {
        get => (double) GetValue(MaximumProperty);
        set => SetValue(MaximumProperty, value);
    }

    public static readonly DependencyProperty ValueProperty = DependencyProperty.Register(
        nameof(Value),
        typeof(double),
        typeof(VallaliaSplashScreen),
        new PropertyMetadata(0.0));

    public double Value
    {
        get => (double) GetValue(ValueProperty);
        set => SetValue(ValueProperty, value);
    }

    #region Constructors

    public VallaliaSplashScreen()
    {
        // SetCurrentValue gives each window its own empty collection, so lines added to one window
        // do not show in another. It also leaves any style or binding that sets Messages in force.
        SetCurrentValue(MessagesProperty, new ObservableCollection<string>());
    }

    #endregion

    #region Overrides of Window

    protected override void OnClosing(CancelEventArgs e)
    {
        // Queues shutdown of the dispatcher that owns this window at Background priority, so work
        // already queued at higher priority still runs first. Once shut down, that dispatcher
        // processes nothing more, so no other window or work should depend on it.
        Dispatcher.BeginInvokeShutdown(DispatcherPriority.Background);
        base.OnClosing(e);
    }

    #endregion

    #region Implementation of IDisposable

    public void Dispose()
    {
    }

    #endregion
}
