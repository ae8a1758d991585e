/*
 * A WPF control that shows bookings in a DataGrid and passes the grid's state and the user's
 * actions to the bound models. Data comes in through dependency properties. Selection is copied
 * into AbstimmModel, and the scroll offset and extent width go out through two-way properties.
 * Header clicks become model-driven sorting, and double clicks are raised as events that carry the
 * booking and a column name. SortCount acts only as a change signal: each change re-reads the sort
 * column and direction from the DataContext and shows them in the header.
 */
using Vallalia.Rechnungswesen.Kontenblatt.Lib.Models;
using System;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
using System.Windows.Markup;
using System.Windows.Threading;
using Vallalia.Common.OsTools.Annotations;
using Vallalia.Common.Ui.Utils;
using DataGridCell = System.Windows.Controls.DataGridCell;
using DataGridColumn = System.Windows.Controls.DataGridColumn;
using DataGridLength = System.Windows.Controls.DataGridLength;
using DataGridLengthUnitType = System.Windows.Controls.DataGridLengthUnitType;
using DataGridRow = System.Windows.Controls.DataGridRow;
using DataGridSortingEventArgs = System.Windows.Controls.DataGridSortingEventArgs;
using DataGridSortingEventHandler = System.Windows.Controls.DataGridSortingEventHandler;
using FontStyle = System.Windows.FontStyles;
using FontWeight = System.Windows.FontWeights;
using MouseButtonEventArgs = System.Windows.Input.MouseButtonEventArgs;

namespace Vallalia.Rechnungswesen.Kontenblatt.Lib.Controls
{
    /// <summary>
    /// Interaction logic for AbstimmGrid.xaml
    /// </summary>
    // ReSharper disable MemberCanBePrivate.Global
    // ReSharper disable UnusedMember.Global
    // ReSharper disable InconsistentNaming
    [SuppressMessage("ReSharper", "BitwiseOperatorOnEnumWithoutFlags")]
    internal sealed partial class AbstimmGrid : UserControl
    {
        #region Construction

        #region Dependency Properties

        public static readonly DependencyProperty BuchungenProperty =
            DependencyProperty.Register("Buchungen",
                typeof(ICollectionView),
                typeof(AbstimmGrid));

        /// <summary>
        /// The metadata makes any binding on AktuelleBuchung two-way unless the binding sets
        /// another mode.
        /// </summary>
        public static readonly DependencyProperty AktuelleBuchungProperty =
            DependencyProperty.Register("AktuelleBuchung",
                typeof(Buchung),
                typeof(AbstimmGrid),
                new FrameworkPropertyMetadata(null, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault));

        public static readonly DependencyProperty KontoblattProperty =
            DependencyProperty.Register("Kontoblatt",
                typeof(KontoblattModel),
                typeof(AbstimmGrid));

        public static readonly DependencyProperty KontoProperty =
            DependencyProperty.Register("Konto",
                typeof(KontoDisplayModel),
                typeof(AbstimmGrid));

        /// <summary>
        /// Dependency property bound to a sort counter of the viewmodel.
        /// Each time the counter changes, the grid shows the current sort
        /// direction of the viewmodel in the header of the sorted column.
        /// </summary>
        public static readonly DependencyProperty SortCountProperty =
            DependencyProperty.Register("SortCount",
                typeof(int),
                typeof(AbstimmGrid),
                new FrameworkPropertyMetadata(0, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault, SortCounterChanged));

        /// <summary>
        /// Defaults to true when nothing is bound.
        /// </summary>
        public static readonly DependencyProperty NormalSaldoProperty =
            DependencyProperty.Register("NormalSaldo",
                typeof(bool),
                typeof(AbstimmGrid), new PropertyMetadata(true));

        /// <summary>
        /// Defaults to false when nothing is bound.
        /// </summary>
        public static readonly DependencyProperty IsSaldoSortableProperty =
            DependencyProperty.Register("IsSaldoSortable",
                typeof(bool),
                typeof(AbstimmGrid), new PropertyMetadata(false));

        /// <summary>
        /// Two-way by default, so values written by the scroll and size handlers reach the bound
        /// source without an explicit binding mode.
        /// </summary>
        public static readonly DependencyProperty HorizontalScrollOffsetProperty =
            DependencyProperty.Register("HorizontalScrollOffset",
                typeof(double),
                typeof(AbstimmGrid), new FrameworkPropertyMetadata(0d, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault));

        /// <summary>
        /// Holds the ScrollViewer's ExtentWidth, which is the full scrollable content width and not
        /// the visible width.
        /// </summary>
        public static readonly DependencyProperty CellsPanelWidthProperty =
            DependencyProperty.Register("CellsPanelWidth",
                typeof(double),
                typeof(AbstimmGrid), new FrameworkPropertyMetadata(0d, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault));

        public static readonly DependencyProperty AbstimmModelProperty =
            DependencyProperty.Register("AbstimmModel",
                typeof(AbstimmModel),
                typeof(AbstimmGrid), new PropertyMetadata(null));

        #endregion
        /// <summary>
        /// Wraps the original mouse arguments and adds the clicked booking and a column key. The
        /// key is either "Row" or "AbstimmKennzeichenKommentar".
        /// </summary>
        internal sealed class CellClickedEventArgs : MouseButtonEventArgs
        {
            #region Properties

            public Buchung Buchung { get; private set; }
            public string ColumnName { get; private set; }

            #endregion Properties

            #region Construction

            public CellClickedEventArgs(MouseButtonEventArgs args, Buchung buchung, string columnName)
                : base(args.MouseDevice, args.Timestamp, args.ChangedButton)
            {
                // The base constructor takes only the device, timestamp and button, so the routed
                // event has to be copied separately.
                RoutedEvent = args.RoutedEvent;
                Buchung = buchung;
                ColumnName = columnName;
            }

            #endregion Construction
        }
        internal delegate void CellClickedEventHandler(object sender, CellClickedEventArgs args);

        /// <summary>
        /// DataGrid is the named element from the XAML, so these subscriptions need
        /// InitializeComponent to have run first.
        /// </summary>
        public AbstimmGrid()
        {
            InitializeComponent();
            Loaded += AbstimmGrid_Loaded;
            DataGrid.Loaded += DataGrid_Loaded;
            DataGrid.SelectionChanged += DataGrid_SelectionChanged;
        }

        private void DataGrid_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // Hands the grid's SelectedItems list to the model on every selection change,
            // including when the selection is cleared.
            AbstimmModel.SelectedItems = DataGrid.SelectedItems;
        }

        private void DataGrid_Loaded(object sender, RoutedEventArgs e)
        {
            // The ScrollViewer lies inside the grid's template, so it can only be found once the
            // grid is loaded. If none is found, no scroll tracking is attached.
            if (!(DataGrid.GetChild<ScrollViewer>() is { } scrollViewer))
                return;

            scrollViewer.ScrollChanged += DataGridScrollChanged;
            scrollViewer.SizeChanged += DataGridSizeChanged;
        }

        /// <summary>
        /// A resize can change the extent or offset without any scrolling, so size changes push the
        /// same two values that scroll changes do.
        /// </summary>
        private void DataGridSizeChanged(object sender, SizeChangedEventArgs e)
        {
            if (!(sender is ScrollViewer scrollViewer))
                return;

            HorizontalScrollOffset = scrollViewer.HorizontalOffset;
            CellsPanelWidth = scrollViewer.ExtentWidth;
        }

        private void DataGridScrollChanged(object sender, ScrollChangedEventArgs e)
        {
            if (!(sender is ScrollViewer scrollViewer))
                return;

            HorizontalScrollOffset = scrollViewer.HorizontalOffset;
            CellsPanelWidth = scrollViewer.ExtentWidth;
        }

        private void AbstimmGrid_Loaded(object sender, RoutedEventArgs e)
        {
            // Runs once the control is loaded, when the XAML columns exist. A star width makes the
            // last column take up whatever width the other columns leave.
            DataGrid.Columns.Last().Width = new DataGridLength(1, DataGridLengthUnitType.Star);
        }

        [PublicAPI]
        public event MouseButtonEventHandler OnGridMouseDoubleClick;
        public event CellClickedEventHandler OnGridCellClicked;

        #endregion

        #region Properties

        [PublicAPI]
        public int SortCount
        {
            get { return (int)GetValue(SortCountProperty); }
            set { SetValue(SortCountProperty, value); }
        }

        public ICollectionView Buchungen
        {
            get { return (ICollectionView)GetValue(BuchungenProperty); }
            set { SetValue(BuchungenProperty, value); }
        }

        public Buchung AktuelleBuchung
        {
            get { return (Buchung)GetValue(AktuelleBuchungProperty); }
            set { SetValue(AktuelleBuchungProperty, value); }
        }

        [PublicAPI]
        public KontoblattModel Kontoblatt
        {
            get { return (KontoblattModel)GetValue(KontoblattProperty); }
            set { SetValue(KontoblattProperty, value); }
        }

        [PublicAPI]
        public KontoDisplayModel Konto
        {
            get { return (KontoDisplayModel)GetValue(KontoProperty); }
            set { SetValue(KontoProperty, value); }
        }

        [PublicAPI]
        public bool NormalSaldo
        {
            get { return (bool)GetValue(NormalSaldoProperty); }
            set { SetValue(NormalSaldoProperty, value); }
        }

        [PublicAPI]
        public bool IsSaldoSortable
        {
            get { return (bool)GetValue(IsSaldoSortableProperty); }
            set { SetValue(IsSaldoSortableProperty, value); }
        }

        public double HorizontalScrollOffset
        {
            get { return (double)GetValue(HorizontalScrollOffsetProperty); }
            set { SetValue(HorizontalScrollOffsetProperty, value); }
        }

        public double CellsPanelWidth
        {
            get { return (double)GetValue(CellsPanelWidthProperty); }
            set { SetValue(CellsPanelWidthProperty, value); }
        }

        public AbstimmModel AbstimmModel
        {
            get { return (AbstimmModel)GetValue(AbstimmModelProperty); }
            set { SetValue(AbstimmModelProperty, value); }
        }

        /// <summary>
        /// Called whenever SortCount changes. Only the first column whose SortMemberPath equals the
        /// model's sort column gets the model's direction. Other columns keep their current arrows.
        /// </summary>
        static void SortCounterChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (!(d is AbstimmGrid ctrl))
                return;

            // A KontoDisplayModel DataContext takes precedence, and the method returns after
            // handling it, so the AbstimmModel branch below is never reached for that case.
            if (ctrl.DataContext is KontoDisplayModel buchungen)
            {
                foreach (var column in ctrl.DataGrid.Columns)
                {
                    if (column.SortMemberPath != buchungen.SortColumn)
                        continue;

                    column.SortDirection = buchungen.SortDirection;
                    break;
                }
                return;
            }

            // For an AbstimmModel, the sort state comes from its current CurrentAbstimmKreis.
            if (!(ctrl.DataContext is AbstimmModel abstimmModel))
                return;

            foreach (var column in ctrl.DataGrid.Columns)
            {
                if (column.SortMemberPath != abstimmModel.CurrentAbstimmKreis.SortColumn)
                    continue;

                column.SortDirection = abstimmModel.CurrentAbstimmKreis.SortDirection;
                break;
            }
        }

        #endregion
        #region Grid Event Handlers

        /// <summary>
        /// Handles the sorting of the data when the user clicks a column header.
        /// </summary>
        private void DataGrid_OnSorting(object sender, DataGridSortingEventArgs e)
        {
            ISortedBuchungenContainer model = DataContext as ISortedBuchungenContainer;
            string column = e.Column.SortMemberPath;
            // Toggles the direction based on the column's current arrow. For example, none gives
            // Ascending, Ascending gives Descending, and Descending gives Ascending again.
            ListSortDirection direction = ((!e.Column.SortDirection.HasValue || (e.Column.SortDirection.Value != ListSortDirection.Ascending)) ? ListSortDirection.Ascending : ListSortDirection.Descending);

            // Without a sorting container, e.Handled stays false and the DataGrid's built-in sort
            // runs.
            if (model == null)
                return;

            // Marking the event handled stops the DataGrid's own sort, so ordering is left
            // entirely to the model.
            e.Handled = true;
            // Clears every other header so that only one column shows a sort arrow.
            foreach (var otherColumn in DataGrid.Columns)
                if (otherColumn != e.Column)
                    otherColumn.SortDirection = null;
            e.Column.SortDirection = direction;
            // The model sorts now. OnSorted is queued at SystemIdle priority, so it runs only
            // after the dispatcher's pending layout and render work.
            model.Sorting(column, direction);

            // This simple trick allows the grid to repaint itself decently after sorting is done.
            Dispatcher.BeginInvoke(DispatcherPriority.SystemIdle,
                new Action<ISortedBuchungenContainer, string, ListSortDirection>((m, c, d) => m.OnSorted(c, d)), model,
                column, direction);
        }

        #endregion
        #region MouseButton Event Handlers
        /// <summary>
        /// Reacts only while the left button is pressed. It first raises OnGridMouseDoubleClick
        /// with the unchanged arguments, then reports a "Row" click for the row's booking.
        /// </summary>
        private void DataGridRowOnMouseDoubleClick(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            if (!(sender is FrameworkElement row))
                return;

            if (e.LeftButton != MouseButtonState.Pressed)
                return;

            OnGridMouseDoubleClick?.Invoke(this, e);

            // If the row's DataContext is not a Buchung, the event is raised with a null booking.
            CellClicked(row.DataContext as Buchung, e, "Row");
        }

        private void KommentarMouseDown(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            if (!(sender is FrameworkElement element))
                return;

            // Only an exact ClickCount of 2 counts. Single clicks pass, and so does a triple
            // click, whose ClickCount is 3.
            if (e.ClickCount != 2)
                return;

            CellClicked(element.DataContext as Buchung, e, "AbstimmKennzeichenKommentar");
        }

        /// <summary>
        /// Does nothing, and leaves e untouched, when there are no subscribers.
        /// </summary>
        void CellClicked(Buchung buchung, MouseButtonEventArgs e, string columnName)
        {
            if (OnGridCellClicked == null)
                return;

            var args = new CellClickedEventArgs(e, buchung, columnName);
            OnGridCellClicked(this, args);

            // Copies the subscriber's Handled flag back, so a subscriber can stop the original
            // mouse event from routing further.
            e.Handled = args.Handled;
        }

        #endregion

        /// <summary>
        /// When the grid receives focus and a row is selected, focus moves on from that row's
        /// container. The container is null when the row has not been generated, and then nothing
        /// happens.
        /// </summary>
        private void DataGrid_OnGotFocus(object sender, RoutedEventArgs e)
        {
            if (DataGrid.SelectedIndex < 0)
                return;

            (DataGrid.ItemContainerGenerator.ContainerFromIndex(DataGrid.SelectedIndex) as DataGridRow)
                ?.MoveFocus(new TraversalRequest(FocusNavigationDirection.Next));
        }
    }
}
