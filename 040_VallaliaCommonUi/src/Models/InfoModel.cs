using System.ComponentModel;
using System.Runtime.CompilerServices;
using System.Windows.Input;

namespace Vallalia.Common.Ui.Models
{
    /// <summary>
    /// What the about box of a window shows: the program's title, version, a text and an optional
    /// link or command.
    /// </summary>
    public class InfoModel : INotifyPropertyChanged
    {
        private string _appTitle;
        private string _infoTitle;
        private string _description;
        private string _text;

        public InfoModel()
        {
        }

        public InfoModel(string infoTitle, ICommand command, bool showAsHyperlink, string description, string text)
            : this(infoTitle, command, showAsHyperlink, null, null, description, text)
        {
        }

        public InfoModel(string infoTitle, ICommand command, bool showAsHyperlink, string tooltip, string link, string description, string text)
        {
            _infoTitle = infoTitle;
            _appTitle = infoTitle;
            Command = command;
            ShowAsHyperlink = showAsHyperlink;
            Tooltip = tooltip;
            Link = link;
            _description = description;
            _text = text;
        }

        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// The program's name.
        /// </summary>
        public string InfoTitle
        {
            get => _infoTitle;
            set => Set(ref _infoTitle, value);
        }

        /// <summary>
        /// The title the program shows, for instance with the current client appended.
        /// </summary>
        public string AppTitle
        {
            get => _appTitle;
            set => Set(ref _appTitle, value);
        }

        public ICommand Command { get; }

        public bool ShowAsHyperlink { get; }

        public string Tooltip { get; }

        public string Link { get; }

        /// <summary>
        /// The version line.
        /// </summary>
        public string Description
        {
            get => _description;
            set => Set(ref _description, value);
        }

        public string Text
        {
            get => _text;
            set => Set(ref _text, value);
        }

        private void Set(ref string field, string value, [CallerMemberName] string propertyName = null)
        {
            if (field == value)
            {
                return;
            }

            field = value;
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
    }
}
