/*
 * Holds one filter entry (id, number, name, optional count and a flag) and tells bound listeners
 * when its count changes. The count is the only value that can change after construction, through
 * an internal setter that raises PropertyChanged only on a real change. The dummy constructor
 * builds a catch-all entry with a fixed label and no id, name or count.
 */
using System.ComponentModel;
using Vallalia.Common.OsTools.Annotations;

namespace Vallalia.Rechnungswesen.Kontenblatt.Lib.Models
{
    internal sealed class FilterContentItem : INotifyPropertyChanged
    {
        public long Id { get; private set; }
        public string Nummer { get; private set; }
        public string Name { get; private set; }
        public bool AbstimmkreisEven { get; private set; }

        /// <summary>
        /// Stays null for dummy entries; the counted constructors always set it.
        /// </summary>
        private int? _anzahl;

        public int? Anzahl
        {
            get { return _anzahl; }
            internal set
            {
                // Comparing two int? values treats null and null as equal, so clearing an already
                // empty count raises no event.
                if (value == _anzahl)
                {
                    return;
                }

                _anzahl = value;
                OnPropertyChanged(nameof(Anzahl));
            }
        }

        /// <summary>
        /// Leaves Id at 0, Name null, Anzahl null and AbstimmkreisEven false.
        /// </summary>
        public FilterContentItem(bool isDummy)
        {
            Nummer = "<Alle>";
            IsDummy = isDummy;
        }

        public FilterContentItem(long id, string nummer, string name, int anzahl)
        {
            Id = id;
            Nummer = nummer;
            Name = name;
            Anzahl = anzahl;
        }

        /// <summary>
        /// Runs the four-argument constructor first, then sets the flag.
        /// </summary>
        public FilterContentItem(long id, string nummer, string name, int anzahl, bool abstimmkreisEven) : this(id, nummer, name, anzahl)
        {
            AbstimmkreisEven = abstimmkreisEven;
        }

        public bool IsDummy { get; private set; }

        public event PropertyChangedEventHandler PropertyChanged;

        [NotifyPropertyChangedInvocator]
        private void OnPropertyChanged(string propertyName)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
    }
}
