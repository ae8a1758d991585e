/*
 * Drives a navigation bar over a ValidityNavigationModelBase, whose commands step between entries
 * and insert, edit or remove them. IsAdd is a three-state mode flag: null is idle, true is
 * inserting and false is editing. While it is not null, the insert, edit, remove, previous and
 * next predicates return false, and Save or Abort resets it to null and hides the edit panel. The
 * read-only properties are computed from the model on each read, so after every model action
 * RefreshNavigation raises their change notifications. The control also listens to the model's
 * CurrentErrorsChanged event so that the error properties, which the insert, edit and navigation
 * predicates read, are re-raised when errors change.
 */
using System;
using System.ComponentModel;
using System.Runtime.CompilerServices;
using System.Windows;
using System.Windows.Input;
using Vallalia.Common.Ui.Utils;
using DrariRia.UI.Models;

namespace DrariRia.UI.Controls
{
    /// <summary>
    /// Interaction logic for ValidityRangeControl.xaml
    /// </summary>
    public partial class ValidityRangeControl : INotifyPropertyChanged
    {
        /// <summary>
        /// Replacing the model detaches the handler from the old model and attaches it to the new
        /// one through NavigationModelChanged.
        /// </summary>
        public static readonly DependencyProperty NavigationModelProperty =
            DependencyProperty.Register(nameof(NavigationModel), typeof(ValidityNavigationModelBase), typeof(ValidityRangeControl), new PropertyMetadata(NavigationModelChanged));

        /// <summary>
        /// Null means no insert or edit is in progress; true and false select Insert or Edit in
        /// Save.
        /// </summary>
        protected bool? IsAdd
        {
            get => _isAdd;
            set
            {
                if (_isAdd != value)
                {
                    _isAdd = value;
                    OnPropertyChanged();
                }
            }
        }

        public ICommand InsertCommand { get; private set; }
        public ICommand EditCommand { get; private set; }
        public ICommand RemoveCommand { get; private set; }
        public ICommand PreviousCommand { get; private set; }
        public ICommand NextCommand { get; private set; }
        public ICommand SaveCommand { get; private set; }
        public ICommand AbortCommand { get; private set; }

        public ValidityNavigationModelBase NavigationModel
        {
            get => (ValidityNavigationModelBase)GetValue(NavigationModelProperty);
            set => SetValue(NavigationModelProperty, value);
        }

        public Visibility ShowAddStackPanel
        {
            get => _showAddStackPanel;
            set
            {
                if (_showAddStackPanel != value)
                {
                    _showAddStackPanel = value;
                    OnPropertyChanged();
                }
            }
        }

        public string EditText
        {
            get => _editText;
            set
            {
                if (_editText != value)
                {
                    _editText = value;
                    OnPropertyChanged();
                }
            }
        }

        public DateTime? EditDate
        {
            get => _editDate;
            set
            {
                if (_editDate != value)
                {
                    _editDate = value;
                    OnPropertyChanged();
                }
            }
        }

        /// <summary>
        /// These pass-throughs store nothing and raise no notifications of their own;
        /// RefreshNavigation and RefreshCurrentErrors raise them by name.
        /// </summary>
        public string ValidityText => NavigationModel?.ValidityText() ?? null;
        public bool CanNavigatePrevious => NavigationModel?.HasPrevious() ?? false;
        public bool CanNavigateNext => NavigationModel?.HasNext() ?? false;

        /// <summary>
        /// Current errors block insert, edit and navigation, but RemoveCommand does not check them.
        /// </summary>
        public bool HasCurrentErrors => NavigationModel?.HasCurrentErrors ?? false;
        public int CurrentErrorsCount => NavigationModel?.CurrentErrorsCount ?? 0;

        private bool? _isAdd;
        private string _editText;
        private DateTime? _editDate;
        private Visibility _showAddStackPanel;

        /// <summary>
        /// Commands are assigned before InitializeComponent, and their setters raise no
        /// PropertyChanged, so anything bound during initialization finds them already set.
        /// </summary>
        public ValidityRangeControl()
        {
            ShowAddStackPanel = Visibility.Hidden;

            InsertCommand = new DelegateCommand(o => StartInsert(), o => !HasCurrentErrors && !IsAdd.HasValue);
            EditCommand = new DelegateCommand(o => StartEdit(), o => !HasCurrentErrors && !IsAdd.HasValue);
            RemoveCommand = new DelegateCommand(o => Remove(), o => !IsAdd.HasValue);
            PreviousCommand = new DelegateCommand(o => Previous(), o => !HasCurrentErrors && !IsAdd.HasValue);
            NextCommand = new DelegateCommand(o => Next(), o => !HasCurrentErrors && !IsAdd.HasValue);
            // Save and Abort have no predicate, so they stay executable in every mode.
            SaveCommand = new DelegateCommand(o => Save());
            AbortCommand = new DelegateCommand(o => Abort());

            InitializeComponent();
        }

        private void StartInsert()
        {
            IsAdd = true;

            // For a DateTime? the default is null, so an insert starts with no date.
            EditDate = default;
            EditText = "Stichtag anlegen:";
            ShowAddStackPanel = Visibility.Visible;
        }

        private void StartEdit()
        {
            IsAdd = false;

            // Editing pre-fills the date of the current entry, or null when there is no model.
            EditDate = NavigationModel?.ValidityDate();
            EditText = "Stichtag bearbeiten:";
            ShowAddStackPanel = Visibility.Visible;
        }

        private void Remove()
        {
            NavigationModel?.Remove();
            RefreshNavigation();
        }

        private void Previous()
        {
            NavigationModel?.ToPreviousItem();
            RefreshNavigation();
        }

        private void Next()
        {
            NavigationModel?.ToNextItem();
            RefreshNavigation();
        }

        private void Save()
        {
            // When IsAdd is null, neither case runs and no model call is made, but the panel is
            // still hidden and the mode reset below.
            switch (IsAdd)
            {
                case true:
                    NavigationModel?.Insert(EditDate);
                    RefreshNavigation();
                    break;

                case false:
                    NavigationModel?.Edit(EditDate);
                    RefreshNavigation();
                    break;
            }

            ShowAddStackPanel = Visibility.Hidden;
            // Resetting to null makes the insert, edit, remove, previous and next predicates true
            // again, unless current errors block them.
            IsAdd = default;
        }

        private void Abort()
        {
            ShowAddStackPanel = Visibility.Hidden;
            IsAdd = default;
        }

        /// <summary>
        /// Called after every model change, including a model swap, so the bound state follows the
        /// model's new position and contents.
        /// </summary>
        private void RefreshNavigation()
        {
            OnPropertyChanged(nameof(NavigationModel));
            OnPropertyChanged(nameof(ValidityText));
            OnPropertyChanged(nameof(CanNavigatePrevious));
            OnPropertyChanged(nameof(CanNavigateNext));

            if (NavigationModel == null) { return; }

            // Removing before adding keeps exactly one subscription however often this runs; the
            // removal does nothing when no handler is attached.
            NavigationModel.CurrentErrorsChanged -= RefreshCurrentErrors;
            NavigationModel.CurrentErrorsChanged += RefreshCurrentErrors;
        }

        /// <summary>
        /// The event's count argument is ignored because both properties read the model directly.
        /// </summary>
        private void RefreshCurrentErrors(int currentValue)
        {
            OnPropertyChanged(nameof(HasCurrentErrors));
            OnPropertyChanged(nameof(CurrentErrorsCount));
        }

        /// <summary>
        /// Unsubscribing from the old model stops it from calling into this control after a swap;
        /// RefreshNavigation then subscribes to the new model, if there is one.
        /// </summary>
        private static void NavigationModelChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (d is ValidityRangeControl control && e.OldValue is ValidityNavigationModelBase oldModel)
            {
                oldModel.CurrentErrorsChanged -= control.RefreshCurrentErrors;
            }

            (d as ValidityRangeControl)?.RefreshNavigation();
        }

        #region --> INotifyPropertyChanged

        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// CallerMemberName fills in the calling property's name, so setters can call this without
        /// arguments.
        /// </summary>
        protected virtual void OnPropertyChanged([CallerMemberName] string propertyName = null)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }

        #endregion --> INotifyPropertyChanged
    }
}
