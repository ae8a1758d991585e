/*
 * Holds a named string value that is fixed in name and editable in value. It raises
 * PropertyChanged for Value only when the new string differs from the stored one.
 */
using System.ComponentModel;
using System.Runtime.CompilerServices;
using Vallalia.Common.OsTools.Annotations;

namespace Vallalia.Rechnungswesen.KontoAuszugManager.Data
{
    public sealed class EditableString
        : INotifyPropertyChanged
    {
        private string _value;

        public EditableString(string name, string value)
        {
            Name = name;
            Value = value;
        }

        public string Value
        {
            get { return _value; }
            set
            {
                // In the constructor no handler can be attached yet, so the initial assignment
                // notifies nobody.
                if (value == _value)
                    return;
                _value = value;
                OnPropertyChanged();
            }
        }

        [UsedImplicitly]
        public bool IsHidden => false;

        public string Name { get; }

        public event PropertyChangedEventHandler PropertyChanged;

        [NotifyPropertyChangedInvocator]
        private void OnPropertyChanged([CallerMemberName] string propertyName = null)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
    }
}
