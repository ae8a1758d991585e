/*
 * Represents one fiscal year as a tree node whose children are account nodes loaded on demand.
 * Until it is first expanded or read, it holds a single placeholder child, and loading asks the
 * system model for the accounts and swaps them in on the Kontoblatt dispatcher. A filter on the
 * children's default collection view shows only the current account type and, unless the option
 * allows zero balances, only accounts with a balance. The filter is reapplied whenever Kontoblatt
 * or its options report a change to either setting. The class also serves as a list of account
 * nodes addressed by Id, as an account comparer and as an autocomplete provider that hands
 * searches to Kontoblatt.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Windows.Data;
using System.Windows.Threading;
using Vallalia.Common.OsTools.Text;
using Vallalia.Common.Ui.Interfaces;
using Vallalia.Common.Ui.Utils;
using Vallalia.Data;
using Vallalia.Rechnungswesen.Kontenblatt.Lib.Properties;
using DrariRia;
using IAutoCompleteProvider = Vallalia.Data.IAutoCompleteProvider;

namespace Vallalia.Rechnungswesen.Kontenblatt.Lib.Models
{
    /// <summary>
    /// Instances are equal and ordered by start date alone, so two years with the same start date
    /// are treated as the same year.
    /// </summary>
    [System.Diagnostics.DebuggerDisplay("{Name}")]
    internal sealed class WirtschaftsJahr : TreeNodeBase,IEquatable<WirtschaftsJahr>, IComparable<WirtschaftsJahr>, IList<KontoNode>, IAutoCompleteProvider, IComparer<KontoNode>
    {
        #region private fields
        /// <summary>
        /// Replaced as a whole when reset or loaded, so bindings follow ChildNodes through its
        /// change notification; lookups and refreshes also add and remove single nodes.
        /// </summary>
        ObservableCollection<ITreeNode> _childNodes;

        /// <summary>
        /// True while the only child is the placeholder KontoNode created with a null search
        /// result.
        /// </summary>
        bool _hasDummy;

        /// <summary>
        /// Built on first access of Monate and kept afterwards.
        /// </summary>
        List<DateTime> _monate;

        internal readonly Wirtschaftsjahr Wirtschaftsjahr;

        /// <summary>
        /// Number of children that pass the view filter, recomputed by SetFilter.
        /// </summary>
        int _visibleCount;

        #endregion

        #region public properties

        public long Id { get; }

        public KontoblattModel Kontoblatt { get; }

        #endregion

        public WirtschaftsJahr(KontoblattModel kontoblatt, long id, Wirtschaftsjahr wirtschaftsjahr) :base(false)
        {
            Id = id;
            Wirtschaftsjahr = wirtschaftsjahr;
            Kontoblatt = kontoblatt;

            // True when the year crosses a calendar boundary, for example a year starting in July
            // and ending in June of the next calendar year.
            TwoYears = Start.Year != Ende.Year;

            Name = $"{Start:dd.MM.yyyy} - {Ende:dd.MM.yyyy}";

            // Installs the placeholder so the tree shows an expander before any accounts are
            // loaded.
            Reset();

            // Both sources share one handler because it only looks at the property name.
            kontoblatt.PropertyChanged += KontoblattOnPropertyChanged;
            kontoblatt.Options.PropertyChanged += KontoblattOnPropertyChanged;
        }

        public DateTime Start => Wirtschaftsjahr.Beginndatum;

        public DateTime Ende => Wirtschaftsjahr.Endedatum;

        internal void Reset()
        {
            // Already showing the placeholder, so there is nothing to discard; otherwise any
            // loaded accounts are dropped in favour of a new placeholder.
            if (HasDummy)
                return;

            _childNodes = new ObservableCollection<ITreeNode>{new KontoNode(this, null)};
            OnPropertyChanged(nameof(ChildNodes));
            HasDummy = true;
        }

        internal void Reload()
        {
            // Forces a fresh load even when accounts are already present, and waits for it on the
            // dispatcher.
            LoadKonten(sync: true,force: true);
        }

        void KontoblattOnPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName == nameof(Kontoblatt.KontoTyp) || e.PropertyName == nameof(Kontoblatt.Options.KontoTreeviewWithSaldo0))
                SetFilter();
        }

        void SetFilter()
        {
            // The filter is only installed on a collection of real accounts, never on the
            // placeholder.
            if (HasDummy)
                return;

            var view = CollectionViewSource.GetDefaultView(_childNodes);
            // A node passes when its KontoTyp matches the sheet's current type and either
            // zero-balance accounts are allowed or it has a Saldo value.
            view.Filter = o => o == null || (((KontoNode)o).KontoTyp == Kontoblatt.KontoTyp && (Kontoblatt.Options.KontoTreeviewWithSaldo0 || ((KontoNode)o).Saldo.HasValue));
            view.SortDescriptions.Add(new SortDescription(nameof(KontoNode.Nummer), ListSortDirection.Ascending));
            // The cast works because the default view of an ObservableCollection is a
            // ListCollectionView, whose Count reflects the filter.
            VisibleCount = ((ListCollectionView)view).Count;
            OnPropertyChanged(nameof(ShowSearch));
        }

        void SetKonten(List<ITreeNode> konten, bool sync = false)
        {
            // The synchronous path blocks until the dispatcher has run the update, and the
            // asynchronous path only queues it; both use Background priority.
            if (sync)
            {
                Kontoblatt.Dispatcher.Sync(k =>
                {
                    _childNodes = new ObservableCollection<ITreeNode>(k);
                    OnPropertyChanged(nameof(ChildNodes));
                    HasDummy = false;
                    SetFilter();
                    // Sync expects a result, so the update returns a dummy null.
                    return (object)null;
                }, konten, DispatcherPriority.Background);
                return;
            }

            Kontoblatt.Dispatcher.Dispatch(k =>
            {
                _childNodes = new ObservableCollection<ITreeNode>(k);
                OnPropertyChanged(nameof(ChildNodes));
                HasDummy = false;
                SetFilter();
            }, konten, DispatcherPriority.Background);
        }

        public override string Name { get; }

        public override IList<ITreeNode> ChildNodes => _childNodes;

        public bool HasDummy
        {
            get => _hasDummy;
            set
            {
                if (_hasDummy == value)
                    return;
                _hasDummy = value;
                OnPropertyChanged();
            }
        }

        public override bool IsExpanded
        {
            get => base.IsExpanded;
            set
            {
                base.IsExpanded = value;
                // Expanding a node that still holds the placeholder starts an asynchronous load.
                if (IsExpanded && HasDummy)
                    LoadKonten();
            }
        }

        public void LoadKonten(bool sync= false, bool force = false)
        {
            // Without force, an already loaded year is left alone, so repeated calls are cheap.
            if (HasDummy || force)
                SetKonten(Kontoblatt.SystemModel.LoadKonten(this), sync);
        }

        public KontoNode LoadKontoByIdOrNummer(long? kontoId, long? kontoNummer)
        {
            // Loads synchronously first so the search below sees real accounts and not the
            // placeholder.
            LoadKonten(true);

            return Kontoblatt.Dispatcher.Sync((kId, kNummer) =>
            {
                if (!kNummer.HasValue && !kId.HasValue)
                    return null;

                KontoNode konto;
                // When both values are given, the Id wins and the number is ignored.
                if (kId.HasValue)
                {
                    konto = ChildNodes.OfType<KontoNode>().FirstOrDefault(k => k.Id == kId.Value);

                    if (konto != null)
                        return konto;

                    konto = Kontoblatt.SystemModel.LoadKontoById(this, kId.Value) as KontoNode;
                }
                else
                {
                    konto = ChildNodes.OfType<KontoNode>().FirstOrDefault(k => k.Nummer == kNummer.Value);

                    if (konto != null)
                        return konto;

                    konto = Kontoblatt.SystemModel.LoadKontoByNummer(this, kNummer.Value) as KontoNode;
                }

                if (konto == null)
                    return null;

                // Inserts before the first node with a larger number to keep the list ordered by
                // Nummer; with 1000, 1200 and 1400 present, a new 1300 goes in before 1400.
                var positionNode = _childNodes.OfType<KontoNode>().FirstOrDefault(k => k.Nummer > konto.Nummer);
                if (positionNode == null)
                    _childNodes.Add(konto);
                else
                    _childNodes.Insert(_childNodes.IndexOf(positionNode), konto);

                // Reapplies the filter so the new node is judged and VisibleCount updated.
                SetFilter();

                return konto;

            }, kontoId, kontoNummer, DispatcherPriority.Background);
        }

        public bool TwoYears { get; }

        public List<DateTime> Monate
        {
            get
            {
                if (_monate != null)
                    return _monate;

                // Starts at Start and adds one month at a time while still before Ende; a year
                // beginning on the first of a month and ending on the last day eleven months later
                // yields twelve entries.
                _monate = new List<DateTime>{Start};
                var monat = Start;
                while ((monat = monat.AddMonths(1)) < Ende)
                    _monate.Add(monat);

                return _monate;
            }
        }

        public void KontoClicked(KontoNode kontoNode)
        {
            // The column and direction to sort by come from the stored application settings.
            Kontoblatt.KontoClicked(Kontoblatt.Buchungsart, this, kontoNode, Settings.Default.SortColumn, Settings.Default.SortAscending ? ListSortDirection.Ascending : ListSortDirection.Descending);
        }

        #region IEquatable, IComparable

        public int CompareTo(WirtschaftsJahr other)
        {
            // Any year compares before null, so nulls sort last.
            if ((object)other == null)
                return -1;

            return Start.Date.CompareTo(other.Start.Date);
        }

        public bool Equals(WirtschaftsJahr other)
        {
            return other != null && Start.Date.Equals(other.Start.Date);
        }

        #endregion

        #region IEnumerable<KontoNode>, IList<KontoNode>, IEnumerator

        public IEnumerator<KontoNode> GetEnumerator()
        {
            // Enumerating forces a synchronous load, so callers never see the placeholder.
            LoadKonten(true);
            return ChildNodes.OfType<KontoNode>().GetEnumerator();
        }

        System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }

        public void Add(KontoNode item)
        {
            throw new NotSupportedException(nameof(Add));
        }

        public void Clear()
        {
            throw new NotSupportedException(nameof(Clear));
        }

        public bool Contains(KontoNode item)
        {
            // Always false while only the placeholder is present.
            return !HasDummy && ChildNodes.Contains(item);
        }

        public void CopyTo(KontoNode[] array, int arrayIndex)
        {
            ChildNodes.CopyTo(array, arrayIndex);
        }

        public bool Remove(KontoNode item)
        {
            // Matches by Id, so a different instance of the same account is still found.
            var removeNode = ChildNodes.OfType<KontoNode>().FirstOrDefault(n=>n.Id == item.Id);
            if (removeNode == null)
                return false;

            ChildNodes.Remove(removeNode);
            return true;
        }

        /// <summary>
        /// Counts every child, including the placeholder while unloaded, not only the visible ones.
        /// </summary>
        public int Count => ChildNodes.Count;

        public bool IsReadOnly => true;

        public int IndexOf(KontoNode item)
        {
            // Returns the found node's Id cast to int rather than its position, matching the
            // indexers below, which look nodes up by Id.
            var index = ChildNodes.IndexOf(item);
            if (index < 0)
                return index;

            return (int)((ChildNodes[index] as KontoNode)?.Id ?? -1);
        }

        public void Insert(int index, KontoNode item)
        {
            throw new NotSupportedException(nameof(Insert));
        }

        public void RemoveAt(int index)
        {
            throw new NotSupportedException(nameof(RemoveAt));
        }

        /// <summary>
        /// The argument is an account Id, not a position; it returns null when no loaded account
        /// has that Id.
        /// </summary>
        public new KontoNode this[int index]
        {
            get
            {
                LoadKonten(true);
                return ChildNodes.OfType<KontoNode>().FirstOrDefault(k=>k.Id == index);
            }
            set => throw new NotSupportedException("[]");
        }

        [Common.OsTools.Annotations.PublicAPI]
        public KontoNode this[long index]
        {
            get
            {
                LoadKonten(true);
                return ChildNodes.OfType<KontoNode>().FirstOrDefault(k => k.Id == index);
            }
            set => throw new NotSupportedException("[]");
        }

        #endregion

        /// <summary>
        /// One year prints as four digits; a year spanning two calendar years shows both four-digit
        /// years, separated by a slash.
        /// </summary>
        public string ShortName => Start.Year == Ende.Year ? $"{Start:yyyy}" : $"{Start:yyyy}/{Ende:yyyy}";
        public string VeryShortName => Start.Year == Ende.Year ? $"{Start:yyyy}" : $"{Start:yy}/{Ende:yy}";

        public int VisibleCount
        {
            get => _visibleCount;
            set
            {
                if (value == _visibleCount) return;
                _visibleCount = value;
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// Search is offered only when the option not to preload Debitoren/Kreditoren is on and the
        /// current type is not Sachkonten.
        /// </summary>
        public bool ShowSearch => Kontoblatt.Options.DebitorenKreditorenNichtVorladen && Kontoblatt.KontoTyp != KontoTyp.Sachkonten;

        public ISearchResult CurrentSearchResult
        {
            // Always reads as null; raising the change after a selection makes bindings read null
            // again, which clears the chosen result.
            get => null;
            set
            {
                if (value == null)
                    return;

                // Opens the selected account sorted by ErfassungsNummer, ascending.
                Kontoblatt.KontoClicked(this, value, "ErfassungsNummer", ListSortDirection.Ascending);
                OnPropertyChanged();
            }
        }

        #region IComparer<KontoNode> members

        public int Compare(KontoNode x, KontoNode y)
        {
            // Compares Key with logical string order and then Name, treating null nodes or values
            // as empty strings.
            var keyComparison = LogicalStringComparer.Instance.Compare(x?.Key ?? "", y?.Key ?? "");
            return keyComparison != 0 ? keyComparison : LogicalStringComparer.Instance.Compare(x?.Name ?? "", y?.Name ?? "");
        }

        #endregion

        #region IAutoCompleteProvider members

        IList<ISearchResult> IAutoCompleteProvider.Search(string searchText, int maxResults)
        {
            // Autocomplete is limited to the current account type, unlike SearchById and
            // SearchUnique.
            return Kontoblatt.SearchKonto(Wirtschaftsjahr, searchText, maxResults,Kontoblatt.KontoTyp);
        }

        public ISearchResult SearchById(long id)
        {
            return Kontoblatt.SearchKontoById(Wirtschaftsjahr, id);
        }

        public ISearchResult SearchUnique(string searchText)
        {
            return Kontoblatt.SearchKontoUnique(Wirtschaftsjahr, searchText);
        }

        #endregion

        #region IAutoCompleteProvider child members

        public bool EnsureNodeLoaded(ISearchResult gotoKonto)
        {
            // Already present, so nothing needs loading.
            if (ChildNodes.OfType<KontoNode>().Any(n=>n.Id == gotoKonto.Id))
                return true;

            // A KontoSearchResult already carries enough to build a node; any other result is
            // loaded by Id from the system model.
            var kontoNode = gotoKonto is KontoSearchResult result ?
                                new KontoNode(this, result)
                                :(ITreeNode)Kontoblatt.SystemModel.LoadKontoById(this, gotoKonto.Id);

            if (kontoNode == null)
                return false;

            // Appended at the end, unlike the ordered insert in LoadKontoByIdOrNummer; the view's
            // sort orders it for display.
            ChildNodes.Add(kontoNode);
            return true;
        }

        public KontoNode RefreshNode(long kontoId)
        {
            var node = ChildNodes.OfType<KontoNode>().FirstOrDefault(n=>n.Id == kontoId);
            // The old node is removed first, so if the reload below finds nothing, the account is
            // gone from the tree and null is returned.
            if (node != null)
                Remove(node);

            var konto = Kontoblatt.SystemModel.LoadKontoById(this, kontoId);
            if (konto == null)
                return null;

            ChildNodes.Add(konto);
            // Looks the node up again to return it typed as KontoNode.
            return ChildNodes.OfType<KontoNode>().FirstOrDefault(n => n.Id == kontoId);
        }

        #endregion
    }
}
