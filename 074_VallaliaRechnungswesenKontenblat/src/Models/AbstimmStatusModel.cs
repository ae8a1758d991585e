/*
 * Pairs an AbstimmStatus value with display text, which DescriptiveEnumConverter produces once at
 * construction, and an enabled flag whose changes raise PropertyChanged.
 */
using System.ComponentModel;
using Vallalia.Common.OsTools.Annotations;
using Vallalia.ComponentModel;

namespace Vallalia.Rechnungswesen.Kontenblatt.Lib.Models
{
    internal sealed class AbstimmStatusModel : INotifyPropertyChanged
    {
        #region Felder

        private bool _isEnabled;

        #endregion

        #region Konstruktoren

        public AbstimmStatusModel(AbstimmStatus status, bool isEnabled = true)
        {
            Status = status;
            // No handler can be subscribed yet, so this initial assignment raises no event.
            IsEnabled = isEnabled;

            var converter = new DescriptiveEnumConverter(typeof(AbstimmStatus));
            // The text is computed only here; because Status is get-only, the two cannot drift
            // apart.
            StatusPrint = converter.ConvertToString(status);
        }

        #endregion

        #region Eigenschaften

        public AbstimmStatus Status { get; }

        public string StatusPrint { get; }

        [PublicAPI]
        public bool IsEnabled
        {
            get { return _isEnabled; }
            set
            {
                // Assigning the current value returns early, so listeners see only real changes.
                if (value == _isEnabled)
                {
                    return;
                }

                _isEnabled = value;
                OnPropertyChanged(nameof(IsEnabled));
            }
        }

        #endregion

        #region Implementierungen von Schnittstellen

        [NotifyPropertyChangedInvocator]
        private void OnPropertyChanged(string propertyName)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }

        public event PropertyChangedEventHandler PropertyChanged;

        #endregion
    }
}
