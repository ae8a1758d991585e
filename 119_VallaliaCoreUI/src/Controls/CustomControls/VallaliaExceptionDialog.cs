using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using Vallalia.Core.UI.Dialogs;

namespace Vallalia.Core.UI.Controls.CustomControls;

/// <summary>
/// Shows an exception for the dialog service: its message, the full details below, and the OK button
/// of the <see cref="VallaliaExceptionDialogSettings"/>, which hands this dialog to its command.
/// </summary>
public class VallaliaExceptionDialog : UserControl, IVallaliaDialog
{
    private VallaliaExceptionDialogSettings _settings;

    public Guid DialogId { get; } = Guid.NewGuid();
    public bool ShowTitleBar { get; set; }
    public bool ShowIconOnTitleBar { get; set; }
    public object TitleBackground { get; set; }
    public object TitleForeground { get; set; }
    public object Icon { get; set; }
    public ICommand CloseCommand { get; set; }

    public VallaliaExceptionDialogSettings VallaliaExceptionDialogSettings
    {
        get => _settings;
        set { _settings = value; Build(); }
    }

    private void Build()
    {
        var panel = new DockPanel { Margin = new Thickness(8) };
        if (_settings?.OkButton != null)
        {
            var ok = new Button
            {
                Content = _settings.OkButton.ButtonText,
                ToolTip = _settings.OkButton.ButtonTooltip,
                Command = _settings.OkButton.ButtonCommand,
                CommandParameter = _settings.OkButton.ButtonCommandParameter ?? this,
                IsDefault = true,
                IsCancel = true,
                MinWidth = 80,
                HorizontalAlignment = HorizontalAlignment.Right,
                Margin = new Thickness(0, 8, 0, 0)
            };
            ok.SetButtonStyle(_settings.OkButton.ButtonStyle);
            DockPanel.SetDock(ok, Dock.Bottom);
            panel.Children.Add(ok);
        }

        Exception exception = _settings?.Exception;
        var message = new TextBlock { Text = exception?.Message, TextWrapping = TextWrapping.Wrap, MaxWidth = 600, Margin = new Thickness(0, 0, 0, 8) };
        DockPanel.SetDock(message, Dock.Top);
        panel.Children.Add(message);
        panel.Children.Add(new TextBox
        {
            Text = exception?.ToString(),
            IsReadOnly = true,
            MaxHeight = 300,
            MaxWidth = 600,
            VerticalScrollBarVisibility = ScrollBarVisibility.Auto,
            HorizontalScrollBarVisibility = ScrollBarVisibility.Auto
        });
        Content = panel;
    }
}
