using System.Collections.Specialized;
using System.ComponentModel;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Windows.Input;
using Vallalia.Common.Ui.Interfaces;
using Vallalia.Common.Ui.Utils;
using Vallalia.Rechnungswesen.KontoAuszugManager.Data;

namespace Vallalia.Rechnungswesen.KontoAuszugManager.Lib.Models
{
    /// <summary>
    /// One number range of the number patterns dialog (customer numbers of creditors and debtors,
    /// debtor numbers, open item numbers): whether its patterns are used and the patterns
    /// themselves. The first commit has no such class: written from EditDbtKrdKndNrPatternManager.
    /// </summary>
    public sealed class EditDbtKrdKndNrPatternModel : IMasterItem, INotifyPropertyChanged
    {
        private readonly EditDbtKrdKndNrPatternManager _manager;
        private bool _isSelected;
        private bool _isChanged;
        private ICommand _addPatternCommand;
        private ICommand _removePatternCommand;

        public EditDbtKrdKndNrPatternModel(EditDbtKrdKndNrPatternManager manager, DbtKrdKndNrPatternModel pattern, string patternName, string defaultPattern)
        {
            _manager = manager;
            Pattern = pattern;
            PatternName = patternName;
            DefaultPattern = defaultPattern;
            Pattern.Patterns.CollectionChanged += PatternsChanged;
            foreach (var p in Pattern.Patterns)
                p.PropertyChanged += PatternChanged;
        }

        public event PropertyChangedEventHandler PropertyChanged;

        public DbtKrdKndNrPatternModel Pattern { get; }

        public string PatternName { get; }

        /// <summary>
        /// The pattern a new entry starts with.
        /// </summary>
        public string DefaultPattern { get; }

        public bool IsChecked
        {
            get => Pattern.IsUsed;
            set
            {
                if (value == Pattern.IsUsed) return;
                Pattern.IsUsed = value;
                OnPropertyChanged();
            }
        }

        public bool IsChanged
        {
            get => _isChanged;
            set
            {
                if (value == _isChanged) return;
                _isChanged = value;
                OnPropertyChanged();
            }
        }

        public bool CanEdit => _manager.CanEdit;

        public ICommand AddPatternCommand => _addPatternCommand ?? (_addPatternCommand = new DelegateCommand(o =>
            Pattern.Patterns.Add(new EditableString(PatternName, DefaultPattern ?? string.Empty)), o => CanEdit));

        public ICommand RemovePatternCommand => _removePatternCommand ?? (_removePatternCommand = new DelegateCommand(o =>
        {
            if (o is EditableString s) Pattern.Patterns.Remove(s);
        }, o => CanEdit));

        // IMasterItem

        public bool IsSelected
        {
            get => _isSelected;
            set
            {
                if (value == _isSelected) return;
                _isSelected = value;
                OnPropertyChanged();
            }
        }

        public bool IsHidden => false;

        public bool HasData => Pattern.Patterns.Any();

        public string Name => PatternName;

        public bool IsStatic => true;

        private void PatternsChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            if (e.NewItems != null)
                foreach (EditableString s in e.NewItems)
                    s.PropertyChanged += PatternChanged;
            IsChanged = true;
            OnPropertyChanged(nameof(HasData));
        }

        private void PatternChanged(object sender, PropertyChangedEventArgs e) => IsChanged = true;

        private void OnPropertyChanged([CallerMemberName] string propertyName = null)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
    }
}
