using System;
using System.Drawing;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using Vallalia.Core.UI.Dialogs;
using Image = System.Windows.Controls.Image;

namespace Vallalia.Core.UI.Controls.CustomControls;

/// <summary>
/// Message box of the dialog service: icon, message text and up to four buttons as the
/// <see cref="VallaliaMessageBoxDialogSettings"/> describe them.
/// </summary>
public class VallaliaMessageBoxDialog : UserControl, IVallaliaDialog
{
    private VallaliaMessageBoxDialogSettings _settings;
    private object _vallaliaDialogContent;

    public Guid DialogId { get; } = Guid.NewGuid();
    public bool ShowTitleBar { get; set; }
    public bool ShowIconOnTitleBar { get; set; }
    public object TitleBackground { get; set; }
    public object TitleForeground { get; set; }
    public object Icon { get; set; }
    public ICommand CloseCommand { get; set; }

    /// <summary>
    /// The message shown.
    /// </summary>
    public object VallaliaDialogContent
    {
        get => _vallaliaDialogContent;
        set { _vallaliaDialogContent = value; Build(); }
    }

    public VallaliaMessageBoxDialogSettings VallaliaMessageBoxDialogSettings
    {
        get => _settings;
        set { _settings = value; Build(); }
    }

    private void Build()
    {
        var buttons = new StackPanel { Orientation = Orientation.Horizontal, HorizontalAlignment = HorizontalAlignment.Right, Margin = new Thickness(8) };
        if (_settings != null)
        {
            AddButton(buttons, _settings.DialogButton1, 1);
            AddButton(buttons, _settings.DialogButton2, 2);
            AddButton(buttons, _settings.DialogButton3, 3);
            AddButton(buttons, _settings.DialogButton4, 4);
        }
        DockPanel.SetDock(buttons, Dock.Bottom);

        var panel = new DockPanel();
        panel.Children.Add(buttons);

        System.Drawing.Icon systemIcon = GetSystemIcon(_settings?.VallaliaDialogIcon ?? VallaliaDialogIcon.None);
        if (systemIcon != null)
        {
            var image = new Image { Source = systemIcon.ToImageSource(), Width = 32, Height = 32, Margin = new Thickness(8), VerticalAlignment = VerticalAlignment.Top };
            DockPanel.SetDock(image, Dock.Left);
            panel.Children.Add(image);
        }

        panel.Children.Add(new TextBlock { Text = _vallaliaDialogContent as string, TextWrapping = TextWrapping.Wrap, MaxWidth = 500, Margin = new Thickness(8) });
        Content = panel;
    }

    /// <summary>
    /// A button is shown when it has a command or a text; the settings' default and cancel buttons answer Enter and Escape.
    /// </summary>
    private void AddButton(Panel buttons, VallaliaDialogCommandWrapper wrapper, int number)
    {
        if (wrapper == null || (wrapper.ButtonCommand == null && string.IsNullOrEmpty(wrapper.ButtonText)))
            return;

        var button = new Button
        {
            Content = wrapper.ButtonText,
            ToolTip = wrapper.ButtonTooltip,
            Command = wrapper.ButtonCommand,
            CommandParameter = wrapper.ButtonCommandParameter,
            IsDefault = (int)_settings.DefaultButton + 1 == number,
            IsCancel = (int)_settings.CancelButton == number,
            MinWidth = 80,
            Margin = new Thickness(4, 0, 0, 0)
        };
        button.SetButtonStyle(wrapper.ButtonStyle);
        buttons.Children.Add(button);
    }

    private static System.Drawing.Icon GetSystemIcon(VallaliaDialogIcon icon)
    {
        switch (icon)
        {
            case VallaliaDialogIcon.Error: return SystemIcons.Error;
            case VallaliaDialogIcon.Question: return SystemIcons.Question;
            case VallaliaDialogIcon.Warning: return SystemIcons.Warning;
            case VallaliaDialogIcon.Information: return SystemIcons.Information;
            default: return null;
        }
    }
}
