/*
 * Builds a selectable tree of customer-info groups for a chooser dialog, keeping only branches
 * that hold at least one value of data type DOUBLE at some depth. ZisChooserModel loads the
 * top-level groups, wraps each in a ZisGruppe tree and picks the group that starts selected. Each
 * root ZisGruppe pushes its selected leaf back into the chooser's SelectedZisItem. The tree-view
 * click commands select value leaves only, and a double click on a value also calls CloseAction
 * with true. TreeHlp supplies the recursive DOUBLE test that prunes empty branches.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows.Input;
using Vallalia.Common.Ui.Interfaces;
using Vallalia.Common.Ui.Utils;
using static Vallalia.KundeninfoDatentyp;
using DrariRia;

namespace vallalia.workflow3.ui.Models
{
    #region class ZisChooserModel
    internal sealed class ZisChooserModel : INotifyPropertyChanged
    {
        readonly VerwaltungsModel _verwaltungsModel;

        IMasterItem _selectedZisGroup;

        public ZisChooserModel(VerwaltungsModel verwaltungsModel, VerwaltungsModel.ZisPrueferGruppe currentZisPrueferGruppe)
        {
            _verwaltungsModel = verwaltungsModel;

            // Groups with no DOUBLE value at any depth are dropped. The id of
            // currentZisPrueferGruppe is passed so each root can preselect the matching leaf; when
            // there is no current group, -1 is passed instead.
            ZisGroups = verwaltungsModel.DataModel.LoadZisHauptGruppen()
                .Where(g => g.HasKid(w => w.Datentyp == DOUBLE))
                .Select(g => new ZisGruppe(this, g, currentZisPrueferGruppe?.Id ?? -1))
                .OfType<IMasterItem>()
                .ToList();

            // With a current group, the first root whose constructor found a matching leaf becomes
            // selected. If no root matched, the selection is null.
            SelectedZisGroup = currentZisPrueferGruppe == null
                ? ZisGroups.FirstOrDefault()
                : ZisGroups.OfType<ZisGruppe>().FirstOrDefault(z => z.SelectedChildNode != null);
        }

        public IMasterItem SelectedZisGroup
        {
            get => _selectedZisGroup;
            set
            {
                if (Equals(value, _selectedZisGroup)) return;
                _selectedZisGroup = value;
                OnPropertyChanged(nameof(SelectedZisGroup));
            }
        }

        public List<IMasterItem> ZisGroups { get; }
        public OptionsModel OptionsModel => _verwaltungsModel.OptionsModel;

        ZisGruppe _selectedZisItem;

        /// <summary>
        /// Assigned by root ZisGruppe nodes whenever their SelectedChildNode setter runs, so it
        /// follows the root that most recently changed its selection. HasItem is raised alongside
        /// because it is derived from this value.
        /// </summary>
        public ZisGruppe SelectedZisItem
        {
            get => _selectedZisItem;
            set
            {
                if (Equals(value, _selectedZisItem)) return;
                _selectedZisItem = value;
                OnPropertyChanged(nameof(SelectedZisItem));
                OnPropertyChanged(nameof(HasItem));
            }
        }

        public bool HasItem => SelectedZisItem != null;

        public Action<bool?> CloseAction { get; set; }

        #region INotifyPropertyChanged

        public event PropertyChangedEventHandler PropertyChanged;

        void OnPropertyChanged(string propertyName)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }

        #endregion INotifyPropertyChanged

        /// <summary>
        /// Asks the selected root to refresh every one of its bindings.
        /// </summary>
        public void ZisGruppeChanged()
        {
            (SelectedZisGroup as ZisGruppe)?.Update();
        }

        public void Done()
        {
            CloseAction?.Invoke(true);
        }
    }
    #endregion class ZisChooserModel

    #region class ZisGruppe 
    /// <summary>
    /// A node is either a group, with _gruppe set and a ChildNodes list, or a value leaf, with Wert
    /// set, IsValue true and ChildNodes null. Only roots built through the public constructor hold
    /// the chooser reference.
    /// </summary>
    internal sealed class ZisGruppe : INotifyPropertyChanged, IMasterItem
    {
        #region fields

        readonly KundeninfoGruppe _gruppe;
        readonly ZisChooserModel _zisChooser;
        bool _isSelected;
        ITreeNode _selectedChildNode;
        ICommand _treeViewItemClicked;
        ICommand _treeViewItemDoubleClicked;

        #endregion fields

        #region constructors

        ZisGruppe(KundeninfoWert wert)
        {
            Wert = wert;
            IsValue = true;
        }

        /// <summary>
        /// ChildNodes lists the DOUBLE values first and then the qualifying subgroups. Subgroups
        /// are built through this same constructor, so they carry no _zisChooser.
        /// </summary>
        ZisGruppe(KundeninfoGruppe gruppe)
        {
            _gruppe = gruppe;

            var childs = new List<ITreeNode>();

            if (gruppe.Values.Any(c => c.Datentyp == DOUBLE))
                childs.AddRange(gruppe.Values
                    .Where(c => c.Datentyp == DOUBLE)
                    .Select(c => new ZisGruppe(c)));

            if (gruppe.Childs.Any(g => g.HasKid(w => w.Datentyp == DOUBLE)))
                childs.AddRange(gruppe.Childs
                    .Where(g => g.HasKid(w => w.Datentyp == DOUBLE))
                    .Select(c => new ZisGruppe(c)));

            ChildNodes = childs;
        }

        public ZisGruppe(ZisChooserModel zisChooser, KundeninfoGruppe gruppe, long selected) : this(gruppe)
        {
            _zisChooser = zisChooser;
            // Group nodes report Id 0, so normally only leaves match the id that was passed in.
            SelectedChildNode = FindNode<ZisGruppe>(g => g.Id == selected);
        }

        #endregion constructors

        public long Id => Wert?.Id ?? 0;
        public KundeninfoWert Wert { get; }

        public ITreeNode SelectedChildNode
        {
            get => _selectedChildNode;
            set
            {
                // The chooser is updated before the equality check. Reassigning the same node
                // therefore still refreshes SelectedZisItem and HasItem.
                if (_zisChooser != null)
                    _zisChooser.SelectedZisItem = value as ZisGruppe;

                if (Equals(value, _selectedChildNode)) return;
                _selectedChildNode = value;
                OnPropertyChanged(nameof(SelectedChildNode));
            }
        }

        /// <summary>
        /// The clicked node arrives as the command parameter. Clicking a group clears the selection
        /// instead of selecting the group. The command is created on first use and then cached.
        /// </summary>
        public ICommand TreeViewItemClicked =>
            _treeViewItemClicked ?? (_treeViewItemClicked = new DelegateCommand<ZisGruppe>
                (z => SelectedChildNode = z.IsValue ? z : null, null));

        /// <summary>
        /// Same selection rule as a single click; only a value leaf also closes the chooser with a
        /// positive result.
        /// </summary>
        public ICommand TreeViewItemDoubleClicked => _treeViewItemDoubleClicked ??
                                                     (_treeViewItemDoubleClicked = new DelegateCommand<ZisGruppe>
                                                         (z =>
                                                         {
                                                             SelectedChildNode = z.IsValue ? z : null;
                                                             if (z.IsValue)
                                                                 _zisChooser?.Done();
                                                         }, null));

        #region INotifyPropertyChanged

        public event PropertyChangedEventHandler PropertyChanged;

        public IList<ITreeNode> ChildNodes { get; }

        void OnPropertyChanged(string propertyName)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }

        #endregion #region INotifyPropertyChanged

        public void Update()
        {
            // An empty property name tells listeners that all properties of this node changed.
            OnPropertyChanged("");
        }

        #region IMasterItem members
        public bool IsValue { get; }
        public bool IsStatic => true;
        public bool IsLocked => true;

        public bool IsSelected
        {
            get => _isSelected;
            set
            {
                if (value == _isSelected) return;
                _isSelected = value;
                OnPropertyChanged(nameof(IsSelected));
            }
        }

        public bool IsExpanded { get; set; }
        public ICommand DoubleClickedCommand => null;
        public bool IsHidden => false;

        /// <summary>
        /// Leaves have null ChildNodes, so HasData is false for them.
        /// </summary>
        public bool HasData => ChildNodes?.Any() == true;

        /// <summary>
        /// Compares each child by reference and then recurses into it, so a node at any depth is
        /// found.
        /// </summary>
        public bool Contains(ITreeNode node)
        {
            if (ChildNodes == null) return false;
            foreach (var c in ChildNodes)
            {
                if (c == node) return true;
                if (c.Contains(node)) return true;
            }

            return false;
        }

        /// <summary>
        /// Search is depth-first pre-order: each child is tested before its descendants, and the
        /// first match wins. For children [v1, g2[v3]], the order is v1, g2, v3.
        /// </summary>
        public ITreeNode FindNode<T>(Func<T, bool> predicate) where T : ITreeNode
        {
            if (ChildNodes == null) return null;

            foreach (ITreeNode node in  ChildNodes)
            {
                if (node is T c)
                    if (predicate(c)) return c;

                var r = node.FindNode(predicate);
                if (r != null) return r;
            }

            return null;
        }

        #endregion IMasterItem members

        #region ISortableItem members

        /// <summary>
        /// A group shows its own Bezeichnung; a leaf has no _gruppe and falls back to the value's
        /// Bezeichnung.
        /// </summary>
        public string Name => _gruppe?.Bezeichnung ?? Wert.Bezeichnung;
        public string Label => _gruppe?.Bezeichnung ?? Wert.Bezeichnung;

        #endregion #region ISortableItem members
    }
    #endregion class ZisGruppe

    internal static class TreeHlp
    {
        /// <summary>
        /// Checks the group's direct values before recursing into subgroups and returns on the
        /// first match. A group with no values and no subgroups yields false.
        /// </summary>
        internal static bool HasKid(this KundeninfoGruppe gruppe, Func<KundeninfoWert, bool> predicate)
        {
            foreach (KundeninfoWert wert in gruppe.Values)
            {
                if (predicate(wert)) return true;
            }

            foreach (KundeninfoGruppe g in gruppe.Childs)
            {
                if (HasKid(g, predicate)) return true;
            }

            return false;
        }
    }
}
