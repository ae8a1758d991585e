using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.Runtime.CompilerServices;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Input;
using Vallalia.Core.UI.Attributes;
using Vallalia.Core.UI.Dialogs;
using Vallalia.Core.UI.Extensions;
using Vallalia.Core.UI.Validations.Entities;
using Vallalia.Core.UI.Validations.Services;
using Vallalia.Environments;

namespace Vallalia.Core.UI.ViewModels
{
    /// <summary>
    /// Stellt ein ViewModel dar, welches auch eine Schnittstelle zu den Validierungsdiensten bietet.
    /// </summary>
    /// <remarks>
    /// Außerdem werden für Projekte mit Dialogen je nach Dialog-Strategie wichtige Daten zu einem ViewModel aufgelöst.
    /// </remarks>
    // ReSharper disable once RedundantNameQualifier
    [Serializable]
    public abstract class ViewModel : ViewModelBase, IViewModel
    {
        #region Konstruktor

        /// <summary>
        /// Erstellt eine neue Instanz von <see cref="ViewModel"/> mit einem übergeordneten ViewModel.
        /// </summary>
        /// <param name="parent">Das übergeordnete ViewModel.</param>
        protected ViewModel(IViewModel parent)
            : this(parent, false)
        {
        }

        /// <summary>
        /// Erstellt eine neue Instanz von <see cref="ViewModel"/> mit einem übergeordneten ViewModel.
        /// </summary>
        /// <param name="parent">Das übergeordnete ViewModel.</param>
        /// <param name="useParentIsBusy">wenn gesetzt, wird der <see cref="IsBusy"/>-Status des Parents genutzt</param>
        protected ViewModel(IViewModel parent, bool useParentIsBusy)
        {
            // This is checked here as well as in the UseBusyFromParent setter, because the field
            // is assigned directly below and bypasses that setter.
            if (useParentIsBusy && parent == null)
                throw new ArgumentException(
                    $"{nameof(useParentIsBusy)} darf nur true sein, wenn der Parameter {nameof(parent)} nicht null ist",
                    nameof(useParentIsBusy));
            this.Parent = parent;
            _useBusyFromParent = useParentIsBusy;

            // Without an environment, construction still succeeds, but DialogService and
            // ValidationService stay null. OwnerId and Dispose allow for that with
            // null-conditional access.
            if(VallaliaEnvironment.Instance == null)
                return;

            DialogService = VallaliaEnvironment.GetService<IVallaliaDialogService>();
            // This runs inside the base constructor, so the factory receives this before any
            // derived constructor body has executed. Values assigned in derived constructors are
            // not yet set at that point.
            LoadValidationServices();
        }
        #endregion

        #region Fields

        private bool _isDisposed;
        private WeakReference<IViewModel> _parent;
        private Guid _dialogId;

        private bool _useBusyFromParent;
        private readonly Object _isBusyLock = new Object();
        private int _isBusy;
        private string _busyMessage;

        private ICommand _busyCancellationCommand;
        private string _busyCancellationMessage = "Abbruch";
        private string _busyCancellationShortcut;

        private bool _initializeCalled;
        #endregion

        #region Public Properties

        /// <summary>
        /// Liefert den Verantwortlichen für die Validierung der zugehörigen Daten.
        /// </summary>
        [IsDirtyIgnored]
        public IValidationService ValidationService { get; private set; }

        /// <summary>
        /// Liefert das übergeordnete ViewModel des ViewModels.
        /// </summary>
        [IsDirtyIgnored]
        public IViewModel Parent
        {
            // This returns null when no parent was set. Only a WeakReference is kept, so a child
            // does not keep its parent alive, and the parent can disappear once nothing else
            // references it.
            get => _parent?.TargetOrDefault();
            set => SetProperty(ref _parent, value);
        }

        /// <summary>
        /// Liefert die Id des zugehörigen Dialog. Falls vorhanden werden zusätzlich Parameter aufgelöst.
        /// </summary>
        [IsDirtyIgnored]
        // ReSharper disable once MemberCanBePrivate.Global
        public Guid DialogId
        {
            get
            {
                // The parent's id is inherited on read while this instance's own id is still
                // empty. The lookup works upward recursively, since Parent.DialogId follows the
                // same rule. With grandparent id G and an empty parent and child, both being
                // ViewModel instances, reading the child returns G and stores it in both.
                if (_dialogId == Guid.Empty &&
                    Parent != null &&
                    Parent.DialogId != Guid.Empty)
                {
                    // The field is written directly, so no change notification is raised. Once
                    // copied, the id stays even if the parent's id changes later.
                    _dialogId = Parent.DialogId;
                }

                return _dialogId;
            }
            // An explicit non-empty id stops inheritance from the parent. Setting Guid.Empty makes
            // the next read take the parent's id again.
            set => SetProperty(ref _dialogId, value);
        }

        /// <summary>
        /// Liefert die Id des für den Dialog verantwortlichen ViewModels (bei Closing/Closed)
        /// </summary>
        [IsDirtyIgnored]
        public Guid OwnerId => DialogService?.GetOwnerIdByViewModelWithStrategies(this) ?? Guid.Empty;

        [IsDirtyIgnored]
        public IVallaliaDialogService DialogService { get; }

        /// <summary>
        /// Liefert oder setzt, ob dieses ViewModel (und damit auch die eigene View) von der Eigenschaft 
        /// <see cref="IsBusy"/> ihres <see cref="Parent"/>-ViewModels abhängt. Falls also das Parent.IsBusy
        /// auf <c>true</c> gesetzt wird, dann zeigt auch die eigene View über <see cref="IsBusy"/> an, dass
        /// hier sozusagen gerechnet wird. Ein Setzen von UseBusyFromParent führt mit <seealso cref="IsBusy"/>
        /// automatisch dazu, dass immer das <see cref="IsBusy"/> des Parents zurückgegeben wird und dort
        /// auch gesetzt wird.
        /// </summary>
        /// <exception cref="InvalidOperationException">Parent ist nicht gesetzt</exception>
        [IsDirtyIgnored]
        public bool UseBusyFromParent
        {
            get => _useBusyFromParent;
            set
            {
                // This is checked only at the moment of setting. Parent is held weakly and can
                // still turn null later, which is why every delegating member checks it again and
                // throws.
                if (value && Parent == null)
                    throw new InvalidOperationException($"{nameof(UseBusyFromParent)} darf nur auf true gesetzt werden, wenn das Parent-ViewModel ebenfalls gesetzt ist.");
                // The local counter must be zero when switching in either direction. Otherwise the
                // matching IsBusy = false would reach the other counter: the local one would never
                // get back to zero, and the parent's would be decremented without a prior
                // increment.
                if (_isBusy > 0)
                    throw new InvalidOperationException($"{nameof(UseBusyFromParent)} darf nur auf true gesetzt werden, wenn {nameof(IsBusy)} nicht true ist.");

                _useBusyFromParent = value;
            }
        }

        /// <summary>
        ///     <para>
        ///         Liefert oder setzt, ob dieses ViewModel gerade beschäftigt ist. Somit liegt es programmatisch 
        ///         an den Views ihren Status (da diese auch ihren Inhalt abdunkeln bzw. die Benutzereingaben sperren)
        ///         entsprechend anzupassen.
        ///     </para>
        ///     <para>
        ///         Achtung: Pro gesetztem Wert <c>true</c> muss ein weiterer Wert <c>false</c> folgen, damit 
        ///         der Beschäftigt-Zustand modelliert werden kann. Der auslösende Vorgang an sich muss also
        ///         so implementiert werden, dass er mit try-finally ummantelt wird, wie folgt:
        ///     </para>
        ///     <code>
        ///         public async Task DoSomethingAsync()
        ///         {
        ///             try
        ///             {
        ///                 IsBusy = true;
        ///                 await ... ;
        ///             }
        ///             finally
        ///             {
        ///                 IsBusy = false;
        ///             }            
        ///         }
        ///     </code>
        ///     <para>
        ///         Dies gilt auch bei der Verwendung von 
        ///         <see cref="UseBusyFromParent">Parent.IsBusy</see>
        ///     </para>
        /// </summary>
        [IsDirtyIgnored]
        public virtual bool IsBusy
        {
            // Soll die Eigenschaft-Logik vom "Vater" verwendet werden, so wird eine weitere Eigenchaft des Parents aufgerufen
            get => UseBusyFromParent
                ? Parent?.IsBusy ?? throw new InvalidOperationException($"{nameof(UseBusyFromParent)} darf nur auf true gesetzt werden, wenn das Parent-ViewModel ebenfalls gesetzt ist.")

                // Im anderen Fall muss das ViewModel selbst aufpassen, dass es richtig lock-free operieren kann
                : _isBusy > 0;

            // Am besten setzt man zuerst den neuen BusyMessage-String, damit er nicht während der Arbeit noch im Raum steht.
            set
            {
                // Soll die Eigenschaft-Logik vom "Vater" verwendet werden, so wird eine weitere Eigenchaft des Parents aufgerufen
                if (UseBusyFromParent)
                {
                    if (Parent == null)
                        throw new InvalidOperationException($"{nameof(UseBusyFromParent)} darf nur auf true gesetzt werden, wenn das Parent-ViewModel ebenfalls gesetzt ist.");

                    // The parent's counter receives the increment or decrement here, so the
                    // matching false must also run while delegating.
                    Parent.IsBusy = value;
                }
                // Im anderen Fall muss das ViewModel selbst aufpassen, dass es threadsicher operieren kann
                else
                {
                    lock (_isBusyLock)
                    {
                        // The busy state is a counter, not a flag: each true adds one, each false
                        // subtracts one, and the view model counts as busy while the value is
                        // above zero. Example: true, true, false leaves 1, so it stays busy until
                        // the second false. The lock keeps concurrent increments and decrements
                        // from overwriting each other.
                        if (!value && _isBusy <= 0)
                            throw new InvalidOperationException($"{nameof(IsBusy)} darf nicht kleiner als 0 werden.");

                        SetProperty(ref _isBusy, _isBusy + (value ? 1 : -1));

                        // Die Zählung darf nie kleiner als Null werden. Sonst hat man
                        // IsBusy == true, weil es < 0 ist, aber es wird niemand das false setzen.
                        if (_isBusy < 0)
                            throw new InvalidOperationException($"{nameof(IsBusy)} darf nicht kleiner als 0 werden.");

                        // When the last caller releases, the message is cleared so a later busy
                        // phase does not start with stale text.
                        if (_isBusy == 0)
                            BusyMessage = null;
                    }
                }
            }
        }

        /// <summary>
        ///     <para>
        ///         Liefert oder setzt, welcher Text im Anzeiger "ViewModel ist gerade beschäftigt" angezeigt werden soll.
        ///     </para>
        ///     <para>
        ///         Achtung: Es liegt am zugehörigen ViewModel, entsprechend den Wert zu setzen und hierbei die
        ///         lock-Statements zu beachten. Außerdem müssen die entsprechenden BusyMessages-Meldungen wieder 
        ///         zurückgesetzt werden.
        ///     </para>
        ///     <para>
        ///         Dies gilt auch bei der Verwendung von 
        ///         <see cref="UseBusyFromParent">Parent.BusyMessage</see>
        ///     </para>
        /// </summary>
        [IsDirtyIgnored]
        public virtual string BusyMessage
        {
            // When delegating, reads and writes go to the parent's value. If the parent is a
            // ViewModel that delegates too, the call passes on further up. The cancellation
            // members below behave the same way.
            get => UseBusyFromParent
                ? (Parent ??
                  throw new InvalidOperationException(
                      $"{nameof(UseBusyFromParent)} darf nur auf true gesetzt werden, wenn das Parent-ViewModel ebenfalls gesetzt ist.")).BusyMessage
                : _busyMessage;
            set
            {
                // Soll die Eigenschaft-Logik vom "Vater" verwendet werden, so wird eine weitere Eigenchaft des Parents aufgerufen
                if (UseBusyFromParent)
                {
                    if (Parent == null)
                        throw new InvalidOperationException($"{nameof(UseBusyFromParent)} darf nur auf true gesetzt werden, wenn das Parent-ViewModel ebenfalls gesetzt ist.");

                    Parent.BusyMessage = value;
                }
                // Im anderen Fall muss das ViewModel selbst aufpassen, dass es richtig lock-free operieren kann
                else
                {
                    SetProperty(ref _busyMessage, value);
                }
            }
        }

        /// <summary>
        ///     <para>
        ///         Liefert oder setzt den Text für die Info-Leiste im Defaultview für den eventuell angezeigten Cancel-Button.
        ///     </para>
        ///     <para>
        ///         Dies gilt auch bei der Verwendung von 
        ///         <see cref="UseBusyFromParent">Parent.BusyCancellationMessage</see>
        ///     </para>
        /// </summary>
        [IsDirtyIgnored]
        public virtual string BusyCancellationMessage
        {
            get => UseBusyFromParent
                ? (Parent ??
                  throw new InvalidOperationException(
                      $"{nameof(UseBusyFromParent)} darf nur auf true gesetzt werden, wenn das Parent-ViewModel ebenfalls gesetzt ist.")).BusyCancellationMessage
                : _busyCancellationMessage;
            set
            {
                // Soll die Eigenschaft-Logik vom "Vater" verwendet werden, so wird eine weitere Eigenchaft des Parents aufgerufen
                if (UseBusyFromParent)
                {
                    if (Parent == null)
                        throw new InvalidOperationException(
                            $"{nameof(UseBusyFromParent)} darf nur auf true gesetzt werden, wenn das Parent-ViewModel ebenfalls gesetzt ist.");

                    Parent.BusyCancellationMessage = value;
                }
                // Im anderen Fall muss das ViewModel selbst aufpassen, dass es aktiv ist
                else
                {
                    SetProperty(ref _busyCancellationMessage, value);
                }
            }
        }

        /// <summary>
        ///     <para>
        ///         Liefert oder setzt das ICommand, welches einen Cancel-Button nach der BusyCancellationMessage im Defaultview anzeigt.
        ///     </para>
        ///     <para>
        ///         Dies gilt auch bei der Verwendung von 
        ///         <see cref="UseBusyFromParent">Parent.BusyCancellationCommand</see>
        ///     </para>
        /// </summary>
        [IsDirtyIgnored]
        public virtual ICommand BusyCancellationCommand
        {
            get => UseBusyFromParent
                ? (Parent ??
                  throw new InvalidOperationException(
                      $"{nameof(UseBusyFromParent)} darf nur auf true gesetzt werden, wenn das Parent-ViewModel ebenfalls gesetzt ist.")).BusyCancellationCommand
                : _busyCancellationCommand;
            set
            {
                // Soll die Eigenschaft-Logik vom "Vater" verwendet werden, so wird eine weitere Eigenchaft des Parents aufgerufen
                if (UseBusyFromParent)
                {
                    if (Parent == null)
                        throw new InvalidOperationException(
                            $"{nameof(UseBusyFromParent)} darf nur auf true gesetzt werden, wenn das Parent-ViewModel ebenfalls gesetzt ist.");

                    Parent.BusyCancellationCommand = value;
                }
                // Im anderen Fall muss das ViewModel selbst aufpassen, dass es aktiv ist
                else
                {
                    SetProperty(ref _busyCancellationCommand, value);
                }
            }
        }

        /// <summary>
        ///     <para>
        ///         Liefert oder setzt die Info-String zu einer möglichen Tastenkombination, um einen 
        ///         Cancel-Button nach der BusyCancellationMessage im Defaultview zu triggern.
        ///     </para>
        ///     <para>
        ///         Dies gilt auch bei der Verwendung von 
        ///         <see cref="UseBusyFromParent">Parent.BusyCancellationShortcut</see>
        ///     </para>
        /// </summary>
        [IsDirtyIgnored]
        public virtual string BusyCancellationShortcut
        {
            get => UseBusyFromParent
                ? (Parent ??
                  throw new InvalidOperationException(
                      $"{nameof(UseBusyFromParent)} darf nur auf true gesetzt werden, wenn das Parent-ViewModel ebenfalls gesetzt ist.")).BusyCancellationShortcut
                : _busyCancellationShortcut;
            set
            {
                // Soll die Eigenschaft-Logik vom "Vater" verwendet werden, so wird eine weitere Eigenchaft des Parents aufgerufen
                if (UseBusyFromParent)
                {
                    if (Parent == null)
                        throw new InvalidOperationException(
                            $"{nameof(UseBusyFromParent)} darf nur auf true gesetzt werden, wenn das Parent-ViewModel ebenfalls gesetzt ist.");

                    Parent.BusyCancellationShortcut = value;
                }
                // Im anderen Fall muss das ViewModel selbst aufpassen, dass es aktiv ist
                else
                {
                    SetProperty(ref _busyCancellationShortcut, value);
                }
            }
        }
        #endregion

        #region Public Methods

        /// <inheritdoc />
        public virtual async Task InitializeAsync()
        {
            // Both overloads set the flag before calling the other one, so the callee finds it
            // already set and returns at once. Without this ordering the two overloads would call
            // each other endlessly. Only the first call to either overload gets past this check;
            // every later call returns an already completed task.
            if (this._initializeCalled)
                return;

            this._initializeCalled = true;

            await InitializeAsync(CancellationToken.None);
        }

        /// <inheritdoc />
        public virtual async Task InitializeAsync(CancellationToken token)
        {
            // This is the same guard as in the parameterless overload. Whichever overload runs
            // first marks the instance, and its call into the other overload then ends at that
            // overload's check.
            if (this._initializeCalled)
                return;

            this._initializeCalled = true;

            await this.InitializeAsync();
        }

        private void LoadValidationServices()
        {
            var fieldValidationService = VallaliaEnvironment.GetService<IFieldValidationService>();
            var entityValidationServiceFactory = VallaliaEnvironment.GetService<Func<object, IEntityValidationService>>();
            var warningValidationServiceFactory = VallaliaEnvironment.GetService<Func<object, IWarningValidationService>>();
            var factory = VallaliaEnvironment
                .GetService
                <Func<IFieldValidationService, Func<object, IEntityValidationService>,
                    Func<object, IWarningValidationService>, object, IValidationService>>();

            // The view model passes itself as the object argument, so the validation service
            // created here belongs to this instance.
            ValidationService =
                factory.Invoke(fieldValidationService, entityValidationServiceFactory, warningValidationServiceFactory,
                    this);
        }

        /// <inheritdoc />
        public virtual bool OnUiUnloading()
        {
            return true;
        }

        /// <inheritdoc />
        public virtual void OnUiUnloaded()
        {
        }

        /// <inheritdoc />
        public virtual Task OnUiLoaded()
        {
            return Task.CompletedTask;
        }

        /// <summary>
        /// Liefert oder setzt (im ViewModel und damit auch im Defaultview - falls verwendet, wie die IsBusy-Eigenschaft 
        /// des ViewModels) den beschäftigt-Status. Ohne korrekten Text für den Statusanzeiger.
        /// </summary>
        /// <param name="isBusy">wenn gesetzt, wird dieses ViewModel als beschäftigt gesperrt, ansonsten ist es aktiv</param>
        public void SetBusyIndicatorProperties(bool isBusy)
        {
            SetBusyIndicatorProperties(isBusy, string.Empty);
        }

        /// <summary>
        /// Liefert oder setzt (im ViewModel und damit auch im Defaultview - falls verwendet, wie die IsBusy-Eigenschaft 
        /// des ViewModels) den beschäftigt-Status und den Text für den Statusanzeiger.
        /// </summary>
        /// <param name="isBusy">wenn gesetzt, wird dieses ViewModel als beschäftigt gesperrt, ansonsten ist es aktiv</param>
        /// <param name="busyMessage">der Text im Statusanzeiger, falls <paramref name="isBusy"/> gesetzt ist, ansonsten wird der Wert zur Archivierung verwendet</param>
        public void SetBusyIndicatorProperties(bool isBusy, string busyMessage)
        {
            SetBusyIndicatorProperties(isBusy, busyMessage, null);
        }

        /// <summary>
        /// Liefert oder setzt (im ViewModel und damit auch im Defaultview - falls verwendet, wie die IsBusy-Eigenschaft 
        /// des ViewModels) den beschäftigt-Status, den Text für den Statusanzeiger und ein Command, welches das Cancellen erlaubt.
        /// </summary>
        /// <param name="isBusy">wenn gesetzt, wird dieses ViewModel als beschäftigt gesperrt, ansonsten ist es aktiv</param>
        /// <param name="busyMessage">der Text im Statusanzeiger, falls <paramref name="isBusy"/> gesetzt ist, ansonsten wird der Wert zur Archivierung verwendet</param>
        /// <param name="cancelCommand">das Command, welches das wieder freischalten erlaubt, soll ist der Parameter null, wird diese wichtige Eigenschaft nicht überschrieben</param>
        public void SetBusyIndicatorProperties(bool isBusy, string busyMessage, ICommand cancelCommand)
        {
            SetBusyIndicatorProperties(isBusy, busyMessage, cancelCommand, null);
        }

        /// <summary>
        /// Liefert oder setzt (im ViewModel und damit auch im Defaultview - falls verwendet, wie die IsBusy-Eigenschaft 
        /// des ViewModels) den beschäftigt-Status, den Text für den Statusanzeiger, den Text zum möglichen Abbruch und 
        /// ein Command, welches das Cancellen erlaubt.
        /// </summary>
        /// <param name="isBusy">wenn gesetzt, wird dieses ViewModel als beschäftigt gesperrt, ansonsten ist es aktiv</param>
        /// <param name="busyMessage">der Text im Statusanzeiger, falls <paramref name="isBusy"/> gesetzt ist, ansonsten wird der Wert zur Archivierung verwendet</param>
        /// <param name="cancelCommand">das Command, welches das wieder freischalten erlaubt, soll ist der Parameter null, wird diese wichtige Eigenschaft nicht überschrieben</param>
        /// <param name="busyCancellationMessage">der Text für den Cancel-Bereich, welches das wieder freischalten erlaubt</param>
        public void SetBusyIndicatorProperties(bool isBusy, string busyMessage, ICommand cancelCommand, string busyCancellationMessage)
        {
            SetBusyIndicatorProperties(isBusy, busyMessage, cancelCommand, busyCancellationMessage, null);
        }

        /// <summary>
        /// Liefert oder setzt (im ViewModel und damit auch im Defaultview - falls verwendet, wie die IsBusy-Eigenschaft 
        /// des ViewModels) den beschäftigt-Status, den Text für den Statusanzeiger, den Text zum möglichen Abbruch, 
        /// ein Command, welches das Cancellen erlaubt und eine Tastenkombination.
        /// </summary>
        /// <param name="isBusy">wenn gesetzt, wird dieses ViewModel als beschäftigt gesperrt, ansonsten ist es aktiv</param>
        /// <param name="busyMessage">der Text im Statusanzeiger, falls <paramref name="isBusy"/> gesetzt ist, ansonsten wird der Wert zur Archivierung verwendet</param>
        /// <param name="cancelCommand">das Command, welches das wieder freischalten erlaubt, soll ist der Parameter null, wird diese wichtige Eigenschaft nicht überschrieben</param>
        /// <param name="busyCancellationMessage">der Text für den Cancel-Bereich, welches das wieder freischalten erlaubt</param>
        /// <param name="busyCancellationShortcut">die Tastenkombination zum initialisieren des Cancellknopfes</param>
        public void SetBusyIndicatorProperties(bool isBusy, string busyMessage, ICommand cancelCommand, string busyCancellationMessage, string busyCancellationShortcut)
        {
            // IsBusy is assigned before BusyMessage. When a release brings the counter to zero,
            // the message is first reset to null and then overwritten with busyMessage. Afterwards
            // it holds the passed value, e.g. string.Empty from the one-argument overload.
            this.IsBusy = isBusy;
            this.BusyMessage = busyMessage;
            
            // A null command keeps whatever command was set before, so an earlier registered
            // cancel command survives calls that pass none.
            if(cancelCommand != null)
                this.BusyCancellationCommand = cancelCommand;

            // Null or empty input falls back to "Abbruch mit ESC" and "Escape", so every call
            // through this method overwrites both message and shortcut. The field default
            // "Abbruch" only shows until the first such call.
            this.BusyCancellationMessage = !string.IsNullOrEmpty(busyCancellationMessage)
                ? busyCancellationMessage
                : "Abbruch mit ESC";
            this.BusyCancellationShortcut = !string.IsNullOrEmpty(busyCancellationShortcut)
                ? busyCancellationShortcut
                : "Escape";
        }


        /// <summary>
        /// Ermittelt alle Childs im Model, um dort die DialogId neu zu setzen.
        /// </summary>
        public void SetDialogIdToChildren()
        {
            // ReSharper disable once CollectionNeverQueried.Local
            IList<object> traversedProperties = new List<object>();

            // This pushes this view model's DialogId down to every nested IViewModel found in the
            // model. The inequality check skips those that already match, so their setter is not
            // called.
            this.TraverseModel<IViewModel>(viewModel =>
            {
                if (viewModel != null && viewModel.DialogId != this.DialogId)
                {
                    viewModel.DialogId = this.DialogId;
                }
            }, ref traversedProperties);

            traversedProperties.Clear();
        }

        /// <inheritdoc />
        public override void SetEntityValidationErrors(IEnumerable<ValidationResult> errors)
        {
            base.SetEntityValidationErrors(errors);
            // After the errors are stored, each ancestor is told to re-read HasErrors, so bindings
            // to the ancestors' HasErrors are refreshed. The other three overloads do the same.
            this.Parent?.NotifyHasErrorsChangedWithParent();
        }

        /// <inheritdoc />
        public override void SetEntityValidationErrors(IEnumerable<string> errors,
            [CallerMemberName] string propertyName = null)
        {
            base.SetEntityValidationErrors(errors, propertyName);
            this.Parent?.NotifyHasErrorsChangedWithParent();
        }

        /// <inheritdoc />
        public override void SetFieldValidationErrors(IEnumerable<ValidationResult> errors)
        {
            base.SetFieldValidationErrors(errors);
            this.Parent?.NotifyHasErrorsChangedWithParent();
        }

        /// <inheritdoc />
        public override void SetFieldValidationErrors(IEnumerable<string> errors,
            [CallerMemberName] string propertyName = null)
        {
            base.SetFieldValidationErrors(errors, propertyName);
            this.Parent?.NotifyHasErrorsChangedWithParent();
        }

        #region HasErrors
        /// <summary>
        /// Notifys that HasErrors has changed throughout ALL parents.
        /// </summary>
        // ReSharper disable once MemberCanBePrivate.Global
        public void NotifyHasErrorsChangedWithParent()
        {
            // This raises the change for this level and then recurses upward. The walk ends at the
            // first view model whose Parent is null or has been collected.
            this.NotifyPropertyChanged(nameof(HasErrors));
            this.Parent?.NotifyHasErrorsChangedWithParent();
        }

        /// <summary>
        /// The override only adds the attribute; the value comes unchanged from the base.
        /// </summary>
        [IsDirtyIgnored]
        public override bool HasErrors => base.HasErrors;
        #endregion 

        #region Dispose Pattern

        /// <summary>
        /// Führt anwendungsspezifische Aufgaben durch, die mit dem Freigeben, Zurückgeben oder 
        /// Zurücksetzen von nicht verwalteten Ressourcen zusammenhängen.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            // Dispose can be reached more than once, explicitly or from the finalizer; the flag
            // turns every repeated call into a no-op.
            if (_isDisposed)
                return;

            // Only an explicit dispose releases the handler and the validation service. The
            // finalizer path must not touch other managed objects, because they may already have
            // been finalized.
            if (disposing)
            {
                PropertyChanged -= OnPropertyChangedViewModel;

                // This is null when no environment existed at construction.
                ValidationService?.Dispose();
            }

            _isDisposed = true;
        }

        /// <summary>
        /// Gibt Speicherressourcen frei, bevor die <see cref="T:System.Object"/> 
        /// von der Garbage Collection endgültig zerstört wird.
        /// </summary>
        ~ViewModel()
        {
            // With false, only the disposed flag is set here.
            Dispose(false);
        }
        #endregion

        #endregion
    }
}
