using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using Vallalia.Common.Ui.Utils;

namespace Vallalia.Common.Ui.Controls
{
    /// <summary>
    /// The message box shown inside a <see cref="WindowBaseExt"/> as an overlay over its content.
    /// Messages shown while one is open wait in line. A window without this overlay gets the
    /// system message box instead.
    /// </summary>
    public class MessageBox : ContentControl
    {
        public static readonly DependencyProperty ParentWidthProperty = DependencyProperty.Register(
            "ParentWidth", typeof(double), typeof(MessageBox), new PropertyMetadata(double.NaN));

        private readonly Queue<Message> _pending = new Queue<Message>();
        private Message _current;
        private readonly TextBlock _caption;
        private readonly TextBlock _text;
        private readonly StackPanel _buttonPanel;

        public MessageBox()
        {
            Visibility = Visibility.Collapsed;
            _caption = new TextBlock { FontWeight = FontWeights.Bold, Margin = new Thickness(0, 0, 0, 8), TextWrapping = TextWrapping.Wrap };
            _text = new TextBlock { TextWrapping = TextWrapping.Wrap, Margin = new Thickness(0, 0, 0, 12) };
            _buttonPanel = new StackPanel { Orientation = Orientation.Horizontal, HorizontalAlignment = HorizontalAlignment.Right };

            var panel = new StackPanel { Margin = new Thickness(16) };
            panel.Children.Add(_caption);
            panel.Children.Add(_text);
            panel.Children.Add(_buttonPanel);

            var box = new Border
            {
                Child = panel,
                BorderThickness = new Thickness(1),
                VerticalAlignment = VerticalAlignment.Center,
                HorizontalAlignment = HorizontalAlignment.Stretch
            };
            box.SetResourceReference(Border.BackgroundProperty, "VallaliaBackgroundBrush");
            box.SetResourceReference(Border.BorderBrushProperty, "VallaliaSelBackgroundBrush");

            Content = new Border
            {
                Background = new SolidColorBrush(System.Windows.Media.Colors.Black) { Opacity = 0.3 },
                Child = box
            };
            SetValue(OverlayHandler.IsOverlayerProperty, true);
        }

        public double ParentWidth
        {
            get => (double)GetValue(ParentWidthProperty);
            set => SetValue(ParentWidthProperty, value);
        }

        public event MessageBoxEventhandler MessageBoxOpened;

        public event MessageBoxEventhandler MessageBoxClosed;

        /// <summary>
        /// The help topic of the message shown now, or null.
        /// </summary>
        public string CurrentHelpTopic => _current?.HelpTopic;

        public bool IsOpen => _current != null;

        /// <summary>
        /// Shows a message with the given buttons; without buttons an OK button is shown.
        /// </summary>
        public static void Show(WindowBase owner, string text, string caption = null, MbIcons icon = MbIcons.Info, string helpTopic = null, params MessageBoxButton[] buttons)
        {
            if (buttons == null || buttons.Length == 0)
            {
                buttons = MessageBoxButton.FromButtons(MbButtons.Ok, MbButtons.Ok, null);
            }

            ShowInner(owner, new Message(text, caption, icon, helpTopic, buttons));
        }

        /// <summary>
        /// Shows a message with the buttons of <paramref name="button"/>; the callback gets the one chosen.
        /// </summary>
        public static void Show(WindowBase owner, string text, Action<MbButtons> callback, string caption = null, MbButtons button = MbButtons.Ok, MbButtons captionButtonDefault = MbButtons.Ok, MbIcons icon = MbIcons.Info, string helpTopic = null)
        {
            ShowInner(owner, new Message(text, caption, icon, helpTopic, MessageBoxButton.FromButtons(button, captionButtonDefault, callback)));
        }

        /// <summary>
        /// Shows an error; with <paramref name="details"/> the whole exception text.
        /// </summary>
        public static void Show(WindowBase owner, Exception exception, bool details = false, string helpTopic = null, Action<MbButtons> callback = null)
        {
            if (exception == null) throw new ArgumentNullException(nameof(exception));
            ShowInner(owner, new Message(details ? exception.ToString() : exception.Message, "Fehler", MbIcons.Error, helpTopic,
                MessageBoxButton.FromButtons(MbButtons.Ok, MbButtons.Ok, callback)));
        }

        private static void ShowInner(WindowBase owner, Message message)
        {
            // Callers may be on a worker thread; the window is shown on its own.
            if (owner != null && !owner.Dispatcher.CheckAccess())
            {
                owner.Dispatcher.BeginInvoke(new Action(() => ShowInner(owner, message)));
                return;
            }

            MessageBox control = owner?.GetChild<MessageBox>();
            if (control != null)
            {
                control.Enqueue(message);
                return;
            }

            // No in-window overlay: the system message box, with the same buttons where it has them.
            var hasYes = message.Buttons.Any(x => x.Button == MbButtons.Yes);
            var hasNo = message.Buttons.Any(x => x.Button == MbButtons.No);
            var hasCancel = message.Buttons.Any(x => x.Button is MbButtons.Cancel or MbButtons.Abort);
            var buttons = hasYes && hasNo
                ? (hasCancel ? System.Windows.MessageBoxButton.YesNoCancel : System.Windows.MessageBoxButton.YesNo)
                : hasCancel ? System.Windows.MessageBoxButton.OKCancel : System.Windows.MessageBoxButton.OK;
            var image = message.Icon switch
            {
                MbIcons.Error => MessageBoxImage.Error,
                MbIcons.Warning => MessageBoxImage.Warning,
                MbIcons.Question => MessageBoxImage.Question,
                MbIcons.None => MessageBoxImage.None,
                _ => MessageBoxImage.Information
            };
            var result = owner != null
                ? System.Windows.MessageBox.Show(owner, message.Text, message.Caption ?? string.Empty, buttons, image)
                : System.Windows.MessageBox.Show(message.Text, message.Caption ?? string.Empty, buttons, image);
            var chosen = result switch
            {
                MessageBoxResult.Yes => MbButtons.Yes,
                MessageBoxResult.No => MbButtons.No,
                MessageBoxResult.Cancel => MbButtons.Cancel,
                _ => MbButtons.Ok
            };
            var button = message.Buttons.FirstOrDefault(x => x.Button == chosen)
                         ?? message.Buttons.FirstOrDefault(x => chosen == MbButtons.Cancel && x.Button == MbButtons.Abort)
                         ?? message.Buttons.FirstOrDefault();
            button?.Action?.Invoke(button.Button);
        }

        private void Enqueue(Message message)
        {
            if (_current != null)
            {
                _pending.Enqueue(message);
                return;
            }

            Open(message);
        }

        private void Open(Message message)
        {
            _current = message;
            _caption.Text = message.Caption ?? string.Empty;
            _caption.Visibility = string.IsNullOrEmpty(message.Caption) ? Visibility.Collapsed : Visibility.Visible;
            _text.Text = message.Text ?? string.Empty;
            _buttonPanel.Children.Clear();
            Button defaultButton = null;
            foreach (var messageBoxButton in message.Buttons)
            {
                var button = new Button
                {
                    Content = messageBoxButton.Text,
                    ToolTip = messageBoxButton.Description,
                    MinWidth = 90,
                    Margin = new Thickness(8, 0, 0, 0),
                    IsDefault = messageBoxButton.IsDefault,
                    IsCancel = messageBoxButton.Button is MbButtons.Cancel or MbButtons.Abort or MbButtons.No
                };
                button.Click += (_, _) => Close(messageBoxButton);
                _buttonPanel.Children.Add(button);
                if (messageBoxButton.IsDefault)
                {
                    defaultButton = button;
                }
            }

            Visibility = Visibility.Visible;
            MessageBoxOpened?.Invoke(this, new MessageBoxEventArgs());
            (defaultButton ?? _buttonPanel.Children.OfType<Button>().FirstOrDefault())?.Focus();
        }

        private void Close(MessageBoxButton button)
        {
            _current = null;
            Visibility = Visibility.Collapsed;
            MessageBoxClosed?.Invoke(this, new MessageBoxEventArgs(button.Button));
            button.Action?.Invoke(button.Button);

            if (_current == null && _pending.Count > 0)
            {
                Open(_pending.Dequeue());
            }
        }

        protected override void OnPreviewKeyDown(KeyEventArgs e)
        {
            // Escape chooses the cancel button when there is one.
            if (e.Key == Key.Escape && _current != null)
            {
                var cancel = _current.Buttons.FirstOrDefault(x => x.Button is MbButtons.Cancel or MbButtons.Abort or MbButtons.No);
                if (cancel != null)
                {
                    Close(cancel);
                    e.Handled = true;
                }
            }

            base.OnPreviewKeyDown(e);
        }

        private sealed class Message
        {
            public Message(string text, string caption, MbIcons icon, string helpTopic, MessageBoxButton[] buttons)
            {
                Text = text;
                Caption = caption;
                Icon = icon;
                HelpTopic = helpTopic;
                Buttons = buttons;
            }

            public string Text { get; }
            public string Caption { get; }
            public MbIcons Icon { get; }
            public string HelpTopic { get; }
            public MessageBoxButton[] Buttons { get; }
        }
    }
}
