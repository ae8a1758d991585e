/*
 * Lets a view model step through and edit a parent entity's list of date ranges, each record
 * holding a start date, an end date, a deleted flag and a payload. Derived classes supply the
 * records and create new ones. The base class keeps one record as current and finds neighbouring
 * ranges by comparing dates. Adding a cut-off splits a range, editing moves the boundary between
 * two ranges, and removing a range lets a neighbour take over its days, so the ranges stay
 * contiguous. A cloned snapshot of the active records, taken when the parent is set and on each
 * refresh, lets Cancel restore the selection. After each state change the computed button flags
 * are re-announced through property-change notifications.
 */
using Vallalia.Core.Entities.Extensions;
using Vallalia.Core.UI.Validations.Entities;
using Vallalia.Core.UI.Validations.Services;
using Vallalia.Core.UI.ViewModels;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.ComponentModel.DataAnnotations;
using System.Linq;

namespace Vallalia.Core.UI.Entities
{
    [Serializable]
    [System.Diagnostics.CodeAnalysis.SuppressMessage("ReSharper", "InconsistentNaming")]
    [System.Diagnostics.CodeAnalysis.SuppressMessage("ReSharper", "ClassWithVirtualMembersNeverInherited.Global")]
    public abstract class ValidityNavigationModelBase<T, TParent> : Bindable, INotifyPropertyChanged, IValidityNavigationModel where T : ICloneable, IPresentationEntity where TParent : IPresentationEntity
    {
        #region private Members

        /// <summary>
        /// Snapshot of cloned active records, rebuilt by SetParentInternal and RefreshData. Cancel
        /// restores from it by UniqueId, AddItem checks Ids against it, and FindPersonenDaten
        /// searches it instead of live data.
        /// </summary>
        private IList<IValidityStichtagZuordnung<T>> _allOriginalData;
        /// <summary>
        /// Backing field for CurrentItem. AddItem writes it directly once so that LastCurrentItem
        /// is left alone and no notification is raised.
        /// </summary>
        private IValidityStichtagZuordnung<T> _currentItem;
        private TParent _parent;
        private bool _hasErrors;
        private bool _hasRefreshed;
        private bool _isReadOnly;
        private string _error;
        private DateTime? _selectedDateStichtag;

        #endregion

        #region Methods

        /// <summary>
        /// Returns the record selected when a parent is set; SetParentInternal throws
        /// NullReferenceException if this returns null.
        /// </summary>
        protected abstract IValidityStichtagZuordnung<T> GetCurrentValidityData(TParent item);
        /// <summary>
        /// Returns all records of the parent, including deleted ones; AllActiveData filters out the
        /// deleted ones.
        /// </summary>
        protected abstract IEnumerable<IValidityStichtagZuordnung<T>> GetValidityData(TParent item);
        /// <summary>
        /// CreateItem clones the returned record before making it current.
        /// </summary>
        protected abstract IValidityStichtagZuordnung<T> CreateValidityData();
        protected abstract IValidityStichtagZuordnung<T> CreateValidityData(IPresentationEntity entity);

        /// <summary>
        /// AddItem calls this when the chosen cut-off falls on an existing range boundary; the
        /// returned record becomes current in place of a new range.
        /// </summary>
        protected abstract IValidityStichtagZuordnung<T> UpdateStichtagDaten(long stichtagIdToUpdate, TParent item,
            IValidityStichtagZuordnung<T> updatePersonenDaten);
        /// <summary>
        /// AddItem gives the returned record its start and end dates and makes it the new current
        /// range.
        /// </summary>
        protected abstract IValidityStichtagZuordnung<T> AddValidityData();

        #endregion

        #region Properties
        
        /// <summary>
        /// Stays false unless SetUseValidation enables it; while false, Validate reports success
        /// without checking.
        /// </summary>
        public bool UseValidation { get; private set; }

        public bool IsReadOnly
        {
            get { return _isReadOnly; }
            // UpdateProperties is called here because the button flags depend on this value and
            // have no notifications of their own.
            private set
            {
                SetProperty(ref _isReadOnly, value);
                UpdateProperties();
            }
        }

        /// <summary>
        /// Has no notification of its own; it is announced only through UpdateProperties.
        /// </summary>
        public string EditText { get; private set; }

        public string ValidityText { get; private set; }

        /// <summary>
        /// Edit and remove below also need a neighbour in either direction, which matches
        /// RemoveItem's refusal to delete the last range. Previous and next ignore IsReadOnly, so
        /// browsing still works in read-only mode.
        /// </summary>
        public bool IsEnabledInsertButton => EditingMode == ValidityEditingMode.Read && !IsReadOnly;

        public bool IsEnabledEditButton => (IsInReadModeAndHasPreviousItem || IsInReadModeAndHasNextItem) && !IsReadOnly;

        public bool IsEnabledRemoveButton => (IsInReadModeAndHasPreviousItem || IsInReadModeAndHasNextItem) && !IsReadOnly;

        public bool IsEnabledPreviousButton => IsInReadModeAndHasPreviousItem;

        public bool IsEnabledNextButton => IsInReadModeAndHasNextItem;

        public DateTime? SelectedDateStichtag
        {
            get { return _selectedDateStichtag; }
            set
            {
                SetProperty(ref _selectedDateStichtag, value);
            }
        }

        /// <summary>
        /// RefreshData flips this on every call, so its value carries no meaning; any change
        /// signals that the data was reloaded.
        /// </summary>
        public bool HasRefreshed
        {
            get { return _hasRefreshed; }
            private set
            {
                SetProperty(ref _hasRefreshed, value);

            }
        }

        /// <summary>
        /// Set only by SetHasErrorsAndError, and true exactly when Error is non-empty.
        /// </summary>
        public bool HasErrors
        {
            get { return _hasErrors; }
            private set
            {                
                    SetProperty(ref _hasErrors, value);
            }
        }

        public string Error
        {
            get { return _error; }
            private set
            {
                SetProperty(ref _error, value);
            }
        }

        public IPresentationEntity GetCurrentItem() => CurrentItem;

        protected IValidationService ValidationService { get; }

        /// <summary>
        /// GetValidityData is called again on every access, so navigation queries use live data
        /// rather than the snapshot. Records marked Geloescht drop out here, which is how
        /// RemoveItem hides a range. This is null when the derived class returns null.
        /// </summary>
        protected IEnumerable<IValidityStichtagZuordnung<T>> AllActiveData =>
        GetValidityData(Parent)?.Where(x => !x.Geloescht);

        /// <summary>
        /// Add is set by CreateItem and Edit by ValidityDate; Cancel, AddItem and EditItem return
        /// to Read. Changes are announced only through UpdateProperties.
        /// </summary>
        public ValidityEditingMode EditingMode { get; private set; }

        public bool IsInReadMode => EditingMode == ValidityEditingMode.Read;

        public bool IsInEditOrAddMode => EditingMode != ValidityEditingMode.Read;

        /// <summary>
        /// CurrentItem is checked first because GetPrevious and GetNext throw ArgumentNullException
        /// for a null current record.
        /// </summary>
        public bool IsInReadModeAndHasPreviousItem => EditingMode == ValidityEditingMode.Read && CurrentItem != null && HasPreviousItem();

        public bool IsInReadModeAndHasNextItem => EditingMode == ValidityEditingMode.Read && CurrentItem != null && HasNextItem();

        public bool HasValidItemAndParent => Parent != null && CurrentItem != null;

        public bool HasErrorsWithChildren => CurrentItem != null && CurrentItem.GetHasErrorsWithChildren();


        /// <summary>
        /// Returns true without checking when validation is off, when there is no current record or
        /// payload, or when either is deleted, and clears Error in that case. A bindable payload is
        /// run through the service, and its first message is copied into Error. A payload that is
        /// not bindable counts as valid. CreateItem and the GoTo methods change the current record
        /// only when this returns true.
        /// </summary>
        public bool Validate()
        {
            if (!UseValidation || CurrentItem == null || CurrentItem.Eigenschaft == null || CurrentItem.Geloescht || CurrentItem.Eigenschaft.Geloescht)
            {
                SetHasErrorsAndError(false);
                return true;
            }

            var bindingEntity = CurrentItem.Eigenschaft as IValidationBindable;
            if (bindingEntity != null)
            {
                Validate(bindingEntity);
                SetHasErrorsAndError(true);
                return !bindingEntity.GetHasErrorsWithChildren();
            }
            SetHasErrorsAndError(false);
            return true;
        }

        #region Methods

        /// <summary>
        /// Returns to Read mode and tries to reselect the record that was current before the last
        /// change, taking the snapshot's instance with the same UniqueId. If that record is not in
        /// the snapshot, the previous neighbour of CurrentItem is selected, or else the next one.
        /// When neither exists, CurrentItem becomes null.
        /// </summary>
        public virtual void Cancel()
        {
            EditingMode = ValidityEditingMode.Read;

            if (LastCurrentItem != null)
            {
                var immutHelp =
                    _allOriginalData?.SingleOrDefault(x => x.UniqueId == LastCurrentItem.UniqueId);
                if (immutHelp != null)
                {
                    CurrentItem =
                        _allOriginalData?.SingleOrDefault(x => x.UniqueId == LastCurrentItem.UniqueId);
                }
                else
                {
                    // GetPrevious and GetNext throw if Parent or CurrentItem is null at this
                    // point.
                    var current = GetPrevious(Parent, CurrentItem);
                    var next = GetNext(Parent, CurrentItem);
                    CurrentItem = current ?? next;
                }
            }
            UpdateProperties();
        }

        /// <summary>
        /// The return value is true when the current record has errors, so a true result means the
        /// switch to Add mode did not happen. The setter moves the old record into LastCurrentItem,
        /// and AddItem and Cancel rely on that.
        /// </summary>
        public virtual bool CreateItem()
        {
            if (Validate())
            {
                EditingMode = ValidityEditingMode.Add;
                CurrentItem = (IValidityStichtagZuordnung<T>)CreateValidityData().Clone();
                EditText = "Stichtag anlegen:";
                UpdateProperties();
            }
            return HasErrorsWithChildren;
        }

        /// <summary>
        /// Unlike the overload above, this one leaves the editing mode and EditText unchanged and
        /// raises no UpdateProperties notifications.
        /// </summary>
        public virtual bool CreateItem(IPresentationEntity entity)
        {
            if (Validate())
            {
                CurrentItem = (IValidityStichtagZuordnung<T>)CreateValidityData(entity).Clone();
            }
            return HasErrorsWithChildren;
        }


        /// <summary>
        /// Commits a cut-off date for the record made by CreateItem. A null date cancels. A date on
        /// a boundary of the previous record updates the existing range. Otherwise the range
        /// covering the date is split: its first part keeps its record, and the new record runs
        /// from the cut-off up to the day before the next range starts. LastCurrentItem is
        /// dereferenced without a check, so a current record must have been set before.
        /// </summary>
        public virtual void AddItem(DateTime? stichtag)
        {
            IValidityStichtagZuordnung<T> checkValidityNext = null;

            EditingMode = ValidityEditingMode.Read;

            if (!stichtag.HasValue)
            {
                Cancel();
                return;
            }
            // Only the date part is compared, so a time of day on the boundary still counts as the
            // same day.
            if (LastCurrentItem.GueltigAb.Date == stichtag.Value.Date ||
                LastCurrentItem.GueltigBis.Date == stichtag.Value.Date)
            {
                CurrentItem = UpdateStichtagDaten(LastCurrentItem.Id, Parent, CurrentItem);
                UpdateProperties();
                return;
            }

            // Keeps the record from CreateItem, because CurrentItem is about to be pointed at the
            // range that covers the date.
            var toUpdate = CurrentItem;

            // GetValidityByDate uses SingleOrDefault, so ranges that overlap on this day make it
            // throw.
            var current = GetValidityByDate(stichtag.Value);
            if (current == null)
                throw new InvalidOperationException($" Es gibt das gesuchte Item nicht: {nameof(CurrentItem)}");
            // Only the date is compared, so a cut-off carrying a time of day on the first day of
            // the range updates that range instead of splitting it.
            if (current.GueltigAb.Date == stichtag.Value.Date)
            {
                CurrentItem = UpdateStichtagDaten(current.Id, Parent, CurrentItem);
                UpdateProperties();
                return;
            }
            // Selecting the covering range lets the neighbour checks below look around it.
            CurrentItem = current;

            var checkValidityOld = CurrentItem;

            if (stichtag.Value == DateTime.MinValue && !HasPreviousItem())
            {
                CurrentItem = UpdateStichtagDaten(CurrentItem.Id, Parent, toUpdate);
                UpdateProperties();
                return;
            }
            // The range that follows is captured so that the new range can end the day before it
            // starts.
            if (HasNextItem())
            {
                GoToNextItem();
                checkValidityNext = CurrentItem;
            }
            // Puts the record from CreateItem back as current before AddValidityData runs,
            // bypassing the setter so LastCurrentItem and the notifications are untouched.
            _currentItem = toUpdate;

            var insertData = AddValidityData();
            insertData.GueltigAb = stichtag.Value;
            // For example, if the next range starts on day 20, the new range ends on day 19. With
            // no next range, it ends at DateTime.MaxValue and so is open-ended.
            insertData.GueltigBis = checkValidityNext != null ? (checkValidityNext.GueltigAb).AddDays(-1) : DateTime.MaxValue;

            // For example, a covering range of days 1 to 30 with a cut-off on day 10 is shortened
            // to days 1 to 9, and the new range starts on day 10.
            checkValidityOld.GueltigBis = stichtag.Value.AddDays(-1);

            CurrentItem = insertData;

            // Only positive Ids are compared, so new records with Id 0 or below never trigger this
            // check.
            if(_allOriginalData.Any(x => x.Id == CurrentItem.Id && x.Id > default(long)))
                throw new InvalidOperationException($"Der Stichtag mit der Id {CurrentItem.Id}, der hinzugefügt werden soll, ist bereits vorhanden.");

            // Retaking the snapshot makes a later Cancel restore to this new layout.
            RefreshData(null);
            UpdateProperties();
        }

        /// <summary>
        /// Moves the start of the current range and the end of the previous range together.
        /// Example: previous days 1 to 9 and current days 10 to 20; a date of day 15 gives 1 to 14
        /// and 15 to 20. The call is ignored unless the date is after the previous start and before
        /// the current end, so both ranges keep at least one day.
        /// </summary>
        public virtual void EditItem(DateTime? date)
        {
            if (CurrentItem == null) throw new NullReferenceException(nameof(CurrentItem));
            EditingMode = ValidityEditingMode.Read;
            if (!date.HasValue) return;
            if (date.Value.Date >= CurrentItem.GueltigBis.Date) return;
            var previous = GetPrevious(Parent, CurrentItem);
            if (previous == null || date.Value.Date <= previous.GueltigAb.Date) return;
            CurrentItem.GueltigAb = date.Value;
            previous.GueltigBis = date.Value.AddDays(-1);
            UpdateProperties();
        }


        /// <summary>
        ///     Löscht das aktuell gewählte Datum
        /// </summary>
        /// <exception cref="NullReferenceException">Es gibt nichts zum löschen</exception>
        /// <exception cref="InvalidOperationException">Das Objekt kann nicht gelöscht werden</exception>
        public virtual void RemoveItem()
        {
            if (CurrentItem == null) throw new NullReferenceException(nameof(CurrentItem));

            var previous = GetPrevious(Parent, CurrentItem);
            var next = GetNext(Parent, CurrentItem);

            if (previous == null && next == null)
                throw new InvalidOperationException(
                    "Dieses Item kann nicht gelöscht werden. Es muss mindestens eine Gültigkeit existieren.");

            //In allen Fällen als gelöscht markiern
            CurrentItem.Geloescht = true;
            var eintrag = CurrentItem.Eigenschaft;
            eintrag.Geloescht = true;

            //Nun muss das Datum angepasst werden
            if (previous != null)
            {
                if (next != null)
                {
                    previous.GueltigBis = CurrentItem.GueltigBis;
                }
                else
                {
                    previous.GueltigBis = DateTime.MaxValue;
                }
            }
            else
            {
                next.GueltigAb = CurrentItem.GueltigAb;
            }

            // Selects the neighbour that took over the removed days.
            CurrentItem = previous ?? next;

            UpdateProperties();
        }

        /// <summary>
        ///     Geht zum angegebenen Stichtag
        /// </summary>
        /// <exception cref="NullReferenceException">Das aktuelle Item kann nicht gefunden werden</exception>
        /// <exception cref="InvalidOperationException">Das angegebene Item ist nicht vorhanden</exception>
        public bool GoToItem(DateTime stichtag)
        {
            if (CurrentItem == null) throw new NullReferenceException(nameof(CurrentItem));

            if (Validate())
            {
                var current = GetValidityByDate(stichtag);
                if (current == null)
                    throw new InvalidOperationException($" Es gibt das gesuchte Item nicht: {nameof(CurrentItem)}");

                CurrentItem = current;
            }
            UpdateProperties();
            return HasErrorsWithChildren;
        }

        /// <returns>true falls das vorherige Datum geladen werden konnte, ansonsten false</returns>
        public bool GoToPreviousItem()
        {
            if (CurrentItem == null) throw new NullReferenceException(nameof(CurrentItem));
            if (Validate())
            {
                var previous = GetPrevious(Parent, CurrentItem);
                if (previous == null)
                    throw new InvalidOperationException($" Es gibt kein vorheriges Item: {nameof(CurrentItem)}");
                CurrentItem = previous;
            }
            UpdateProperties();
            return HasErrorsWithChildren;
        }

        public bool GoToNextItem()
        {
            if (CurrentItem == null) throw new NullReferenceException(nameof(CurrentItem));
            if (Validate())
            {
                var next = GetNext(Parent, CurrentItem);
                if (next == null)
                    throw new InvalidOperationException($" Es gibt kein nächstes Item: {nameof(CurrentItem)}");
                CurrentItem = next;
            }
            UpdateProperties();
            return HasErrorsWithChildren;
        }

        /// <summary>
        /// Searches the snapshot, in the order GetValidityData returned it, for the first record
        /// that is not deleted and whose whole range lies inside the given bounds, comparing dates
        /// only. The match is cast to the TEntity form at run time.
        /// </summary>
        public IValidityStichtagZuordnung<TEntity> FindPersonenDaten<TEntity>(DateTime gueltigAb, DateTime gueltigBis) where TEntity : ICloneable, IPresentationEntity
        {
            foreach (var data in _allOriginalData.Where(x => !x.Geloescht && !x.Eigenschaft.Geloescht))
            {
                if (data.GueltigAb.Date >= gueltigAb.Date && data.GueltigBis.Date <= gueltigBis.Date)
                    return (IValidityStichtagZuordnung<TEntity>)data;
            }
            return null;
        }

        public IValidityStichtagZuordnung<TEntity> FindPersonenDaten<TEntity>(DateTime gueltigAb) where TEntity : ICloneable, IPresentationEntity
        {
            // DateTime.MaxValue as the end bound means no upper limit.
            return FindPersonenDaten<TEntity>(gueltigAb, DateTime.MaxValue);
        }

        /// <summary>
        ///     Ob ein nächstes existiert
        /// </summary>
        /// <returns>true falls sich ein nächstes Datum im geladenen Objekt befindet, ansonsten false</returns>
        public bool HasNextItem()
        {
            return HasNext(Parent, CurrentItem);
        }

        /// <summary>
        ///     Ob ein vorheriges Exist
        /// </summary>
        /// <returns>true falls sich ein vorheriges Datum im geladenen Objekt befindet, ansonsten false</returns>
        public bool HasPreviousItem()
        {
            return HasPrevious(Parent, CurrentItem);
        }

        /// <summary>
        /// Enters Edit mode and returns the current start date, or null when there is no current
        /// record. EditItem switches back to Read.
        /// </summary>
        public DateTime? ValidityDate()
        {
            EditingMode = ValidityEditingMode.Edit;
            EditText = "Stichtag bearbeiten:";
            UpdateProperties();
            return CurrentItem?.GueltigAb;
        }

        /// <summary>
        ///     Gibt die Errors des aktuellen Elements wieder
        /// </summary>
        public IEnumerable<ValidationResult> GetErrors()
        {
            // CurrentItem is dereferenced without a check. The result is null when the payload is
            // not bindable.
            var bindingEntity = CurrentItem.Eigenschaft as IValidationBindable;
            return bindingEntity?.GetAllErrorsWithChildren();
        }

        /// <summary>
        /// Gibt an welches das vorherig aktuelle Item war
        /// </summary>
        public IValidityStichtagZuordnung<T> LastCurrentItem { get; private set; }

        /// <summary>
        /// Ruft das aktuelle Item ab oder legt es fest
        /// </summary>
        public IValidityStichtagZuordnung<T> CurrentItem
        {
            // LastCurrentItem ends up as the record that was current before the latest change.
            // After A, then B, then C are set, it holds B. On the first assignment it equals the
            // new record itself.
            get { return _currentItem; }
            set
            {
                if (_currentItem == value) return;
                // The shift is skipped when the outgoing record is already LastCurrentItem. This
                // is why setting B right after the first assignment of A keeps A.
                if (!ReferenceEquals(_currentItem, value) && !ReferenceEquals(LastCurrentItem, _currentItem))
                {
                    LastCurrentItem = _currentItem;
                }

                _currentItem = value;

                // After the first assignment LastCurrentItem is not null, which AddItem and Cancel
                // depend on.
                if (LastCurrentItem == null) LastCurrentItem = _currentItem;

                NotifyPropertyChanged(nameof(CurrentItem));
                NotifyPropertyChanged(nameof(HasValidItemAndParent));
            }
        }

        /// <summary>
        ///     Das Parent Objekt (IPerson, IBetriebsstätte, IFirma)
        /// </summary>
        public TParent Parent
        {
            get { return _parent; }
            private set
            {
                // When the new parent equals the old one, nothing is notified. The first
                // assignment always goes through.
                if (_parent == null || !_parent.Equals(value))
                {
                    _parent = value;
                    NotifyPropertyChanged(nameof(Parent));
                    NotifyPropertyChanged(nameof(CurrentItem));
                    NotifyPropertyChanged(nameof(HasValidItemAndParent));
                }
            }
        }

        /// <summary>
        /// The parent must not be null, and GetCurrentValidityData must return a record for it; the
        /// snapshot is then retaken.
        /// </summary>
        public void SetParent(TParent parent)
        {
            SetParentInternal(parent);
        }

        public void SetUseValidation(bool useValidation)
        {
            // The constructors that take no service leave ValidationService null, so models built
            // with them cannot enable validation.
            if(useValidation && ValidationService == null)
                throw new InvalidOperationException("Der ValidationService muss über den Konstruktor gesetzt sein, damit die Validierung genutzt werden kann.");

            UseValidation = useValidation;
        }

        /// <summary>
        /// Rebuilds the snapshot from live data, optionally jumps to the range covering the given
        /// date, and flips HasRefreshed. GoToItem throws if no range covers that date.
        /// </summary>
        public void RefreshData(DateTime? gotoGueltigAb)
        {
            _allOriginalData =
                AllActiveData.Select(x => x.Clone())
                             .Cast<IValidityStichtagZuordnung<T>>().ToList();
            if (gotoGueltigAb != null)
                GoToItem((DateTime)gotoGueltigAb);
            HasRefreshed = !HasRefreshed;

        }

        public void SetReadOnly(bool isReadOnly)
        {
            IsReadOnly = isReadOnly;
            UpdateProperties();
        }


        #endregion

        #endregion

        #region Constructors

        /// <summary>
        ///     Konstruktor mit einem Parent und dem Stichtag muss erstellt werden.
        /// </summary>
        /// <exception cref="NullReferenceException"></exception>
        public ValidityNavigationModelBase(TParent parent, IValidationService validationService)
        {
            if(validationService == null)
                throw new ArgumentNullException(nameof(validationService));

            ValidationService = validationService;
            SetParentInternal(parent);
        }

        /// <summary>
        ///     Konstruktor mit dem ValidationService.
        /// </summary>
        /// <exception cref="ArgumentNullException"></exception>
        public ValidityNavigationModelBase(IValidationService validationService)
        {
            if (validationService == null)
                throw new ArgumentNullException(nameof(validationService));

            ValidationService = validationService;
        }

        /// <summary>
        ///     Konstruktor mit einem Parent und dem Stichtag muss erstellt werden.
        /// </summary>
        /// <exception cref="NullReferenceException"></exception>
        public ValidityNavigationModelBase(TParent parent)
        {
            SetParentInternal(parent);
        }

        /// <summary>
        /// Parent and CurrentItem stay unset until SetParent is called, and navigation throws until
        /// then.
        /// </summary>
        public ValidityNavigationModelBase()
        {
        }

        #endregion

        #region private Methods

        /// <summary>
        /// Validate() calls this only when UseValidation is true, which requires a service.
        /// </summary>
        protected virtual void Validate(IValidationBindable entity)
        {
            ValidationService?.Validate(entity, true);
        }

        /// <summary>
        ///     Gibt das aktuelle Item zurück
        /// </summary>
        /// <exception cref="InvalidOperationException"></exception>
        protected IValidityStichtagZuordnung<T> GetValidityByDate(DateTime date)
        {
            // Only whole dates are compared. The result is null when no active range covers the
            // day, and SingleOrDefault throws if several do.
            var allData = AllActiveData;
            if (allData == null) throw new InvalidOperationException("Es sind keine Daten vorhanden.");
            return allData?.SingleOrDefault(x => x.GueltigAb.Date <= date.Date && x.GueltigBis.Date >= date.Date);
        }

        /// <summary>
        ///     Gibt das vorherige Datum zurück
        /// </summary>
        /// <exception cref="ArgumentNullException">Der Parameter muss befüllt sein</exception>
        protected IValidityStichtagZuordnung<T> GetPrevious(TParent parent, IValidityStichtagZuordnung<T> current)
        {
            if (parent == null) throw new ArgumentNullException(nameof(parent));
            if (current == null) throw new ArgumentNullException(nameof(current));

            // Candidates end on or before the current start and before the current end. The latest
            // end wins, and a tie goes to the later start. Example: with current days 10 to 20 and
            // ranges 1 to 9 and 3 to 5, the range 1 to 9 is chosen.
            var allData = AllActiveData;
            if (allData == null || current == null) return null;
            return
                allData.Where(x => x.GueltigBis.Date <= current.GueltigAb.Date && x.GueltigBis.Date < current.GueltigBis.Date)
                    .OrderByDescending(x => x.GueltigBis)
                    .ThenByDescending(x => x.GueltigAb)
                    .FirstOrDefault();
        }

        protected bool HasPrevious(TParent parent, IValidityStichtagZuordnung<T> current)
        {
            var previous = GetPrevious(parent, current);
            return previous != null;
        }

        /// <summary>
        ///     Gibt das nächste Datum zurück
        /// </summary>
        /// <exception cref="ArgumentNullException">Der Parameter muss befüllt sein</exception>
        protected IValidityStichtagZuordnung<T> GetNext(TParent parent, IValidityStichtagZuordnung<T> current)
        {
            if (parent == null) throw new ArgumentNullException(nameof(parent));
            if (current == null) throw new ArgumentNullException(nameof(current));

            // Candidates start on or after the current end and after the current start. The
            // earliest start wins, and a tie goes to the earlier end. Unlike GetPrevious, a null
            // data set is not handled here, so Where throws ArgumentNullException.
            var allData = AllActiveData;
            return
                allData.Where(x => x.GueltigAb.Date >= current.GueltigBis.Date && x.GueltigAb.Date > current.GueltigAb.Date)
                    .OrderBy(x => x.GueltigAb)
                    .ThenBy(x => x.GueltigBis)
                    .FirstOrDefault();
        }

        protected bool HasNext(TParent parent,IValidityStichtagZuordnung<T> current)
        {
            var next = GetNext(parent, current);
            return next != null;
        }

        private void SetParentInternal(TParent parent)
        {
            // The order matters: AllActiveData reads Parent, so Parent is set before the current
            // record and the snapshot.
            if (parent == null) throw new ArgumentNullException(nameof(parent));
            Parent = parent;
            CurrentItem = GetCurrentValidityData(parent);
            if(CurrentItem == null) throw new NullReferenceException(nameof(CurrentItem));
            _allOriginalData = AllActiveData.Select(x => x.Clone()).Cast<IValidityStichtagZuordnung<T>>().ToList();
        }

        /// <summary>
        /// A true argument reads the errors of the current payload and shows only the first
        /// message. False clears both values.
        /// </summary>
        private void SetHasErrorsAndError(bool useValidation)
        {
            if (useValidation)
            {
                var errors = GetErrors();
                Error = errors == null || errors.Count() <= 0 ? null : errors.FirstOrDefault().ErrorMessage;
                HasErrors = !string.IsNullOrEmpty(Error);
            }
            else
            {
                Error = null;
                HasErrors = false;
            }
        }

        /// <summary>
        /// The computed flags have no notifications of their own, so every state change that
        /// affects them must end with this call.
        /// </summary>
        private void UpdateProperties()
        {
            ValidityText = GetValidityText();

            NotifyPropertyChanged(nameof(EditingMode));
            NotifyPropertyChanged(nameof(IsInReadMode));
            NotifyPropertyChanged(nameof(IsInEditOrAddMode));
            NotifyPropertyChanged(nameof(IsEnabledInsertButton));
            NotifyPropertyChanged(nameof(IsEnabledEditButton));
            NotifyPropertyChanged(nameof(IsEnabledRemoveButton));
            NotifyPropertyChanged(nameof(IsEnabledPreviousButton));
            NotifyPropertyChanged(nameof(IsEnabledNextButton));
            NotifyPropertyChanged(nameof(EditText));
            NotifyPropertyChanged(nameof(ValidityText));
        }

        #endregion

        #region private Methods

        /// <summary>
        /// DateTime.MinValue as a start means no lower bound, and DateTime.MaxValue as an end means
        /// open-ended. Dates use the current culture's short date format "d". Example: a start of
        /// MinValue and an end of day X gives "Gültig bis:" followed by X.
        /// </summary>
        private string GetValidityText()
        {
            if (CurrentItem == null) return string.Empty;

            if (CurrentItem.GueltigAb.Date == DateTime.MinValue.Date &&
                CurrentItem.GueltigBis.Date == DateTime.MaxValue.Date)
                return "Keine Gültigkeitseinschränkung";

            if (CurrentItem.GueltigAb.Date == DateTime.MinValue.Date)
                return $"Gültig bis: {CurrentItem.GueltigBis:d}";

            if (CurrentItem.GueltigBis.Date == DateTime.MaxValue.Date)
                return $"Gültig ab: {CurrentItem.GueltigAb:d}";

            return $"Gültig von {CurrentItem.GueltigAb:d} bis {CurrentItem.GueltigBis:d}";
        }

        #endregion
    }
}
