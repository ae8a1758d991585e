using Vallalia.ComponentModel;

namespace vallalia.workflow3.ui.Ocr
{
    /// <summary>
    /// One entry of an OCR pattern list in the settings dialog: a regular expression, or (for the
    /// date formats) a date format string.
    /// </summary>
    internal sealed class EditableString : PropertyChangedNotifierObject
    {
        private string _value;

        public EditableString(string value, bool isRegex)
        {
            _value = value;
            IsRegex = isRegex;
        }

        public bool IsRegex { get; }

        public string Value
        {
            get => _value;
            set
            {
                _value = value;
                OnPropertyChanged(nameof(Value));
            }
        }
    }
}
