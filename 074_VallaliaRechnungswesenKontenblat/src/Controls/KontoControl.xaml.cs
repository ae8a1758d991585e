/*
 * A WPF code-behind for an account-ledger view that forwards nearly all user input to the
 * KontoDisplayModel in its DataContext. Grid sorting is handled by the model: the control cancels
 * the DataGrid's own sort, and a two-way bound SortCount property tells it when to redraw the
 * header arrows from model.SortColumn and model.SortDirection. Cell and row clicks are sent to the
 * model with a column-name string, and the model's bool result becomes e.Handled. When the
 * DataContext changes, the control gives the model delegates that move focus to its search boxes
 * after a short delay. It also mirrors focus into the model, closes setting panels on a click, and
 * attaches files dropped onto a booking row.
 */
using System;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Input;
using System.Windows.Threading;
using Vallalia.Common.OsTools.Annotations;
using Vallalia.Common.Ui.Utils;
using Vallalia.Rechnungswesen.Kontenblatt.Lib.Models;
using Vallalia.Rechnungswesen.Kontenblatt.Lib.Models.AbstimmRegeln;
using Xceed.Wpf.AvalonDock.Controls;

namespace Vallalia.Rechnungswesen.Kontenblatt.Lib.Controls
{
    /// <summary>
    ///     Interaktionslogik für KontoControl.xaml
    /// </summary>
    internal sealed partial class KontoControl : UserControl
    {
        /// <summary>
        /// Defaults to 0 and binds two-way. The callback reads only the model's sort state, never
        /// the number itself, so only a change in the value matters. WPF skips the callback when
        /// the same value is set again.
        /// </summary>
        public static readonly DependencyProperty SortCountProperty =
            DependencyProperty.Register("SortCount", typeof(int), typeof(KontoControl),
                new FrameworkPropertyMetadata(0, FrameworkPropertyMetadataOptions
                    .BindsTwoWayByDefault, SortCounterChanged));

        [PublicAPI]
        public int SortCount
        {
            get => (int)GetValue(SortCountProperty);
            set => SetValue(SortCountProperty, value);
        }

        /// <summary>
        /// Runs on every SortCount change, including changes made by the model. It only sets the
        /// header arrow of the column whose SortMemberPath equals model.SortColumn. Other columns
        /// have their arrow cleared, and if no column matches, nothing is marked.
        /// </summary>
        private static void SortCounterChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            // Returns if d is not a KontoControl or its DataContext is not a KontoDisplayModel.
            var ctrl = d as KontoControl;
            if (!(ctrl?.DataContext is KontoDisplayModel model))
            {
                return;
            }

            // Also moves focus back to the account search box, with a delay.
            ctrl.FocusOnKontobox();
            foreach (var column in ctrl.DataGrid.Columns)
            {
                if (column.SortMemberPath != model.SortColumn)
                {
                    column.SortDirection = null;
                    continue;
                }

                column.SortDirection = model.SortDirection;
            }
        }

        /// <summary>
        /// Focus changes on KontoSuchBox are mirrored into model.KontoSuchBoxIsFocused by the two
        /// handlers below.
        /// </summary>
        public KontoControl()
        {
            InitializeComponent();
            Loaded += KontoControl_Loaded;
            DataGrid.Loaded += DataGrid_Loaded;
            KontoSuchBox.GotFocus += KontoSuchBox_GotFocus;
            KontoSuchBox.LostFocus += KontoSuchBox_LostFocus;
        }

        private void DataGrid_Loaded(object sender, RoutedEventArgs e)
        {
            try
            {
                // Gives the last column star width so it fills the rest of the grid. Last() throws
                // when there are no columns; the empty catch swallows that and skips the focus
                // call.
                DataGrid.Columns.Last().Width = new DataGridLength(1, DataGridLengthUnitType.Star);
                FocusOnKontobox();
            }
            catch
            {
            }
        }

        private void KontoControl_Loaded(object sender, RoutedEventArgs e)
        {
            // The binding path is resolved against the DataContext, so SortCount follows the
            // model's SortCount property from this point on.
            SetBinding(SortCountProperty, new Binding("SortCount") { Mode = BindingMode.TwoWay });
            DataGrid.SelectionChanged += DataGrid_SelectionChanged;
            if (!(DataContext is KontoDisplayModel model))
            {
                return;
            }

            // Gives the model a reference back to this control.
            model.Control = this;
            // Walks up the visual tree to the AvalonDock document host. The model's LayoutDocument
            // is set only when the control sits inside a docked document.
            if (this.GetVisualParent<LayoutDocumentControl>()?.DataContext is Xceed.Wpf.AvalonDock.Layout.LayoutDocument
                doc)
            {
                model.LayoutDocument = doc;
            }
        }

        private void DataGrid_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (!(DataContext is KontoDisplayModel model))
            {
                return;
            }

            // Passes the grid's live SelectedItems collection, first to compute a subtotal and
            // then to store it on the model.
            model.CalcZwischenSumme(DataGrid.SelectedItems);
            model.SelectedGridItems = DataGrid.SelectedItems;
            if (model.AktuelleBuchung == null)
            {
                return;
            }

            // Keeps the model's current booking visible whenever the selection changes.
            DataGrid.ScrollIntoView(model.AktuelleBuchung);
        }

        private void DataGrid_OnSorting(object sender, DataGridSortingEventArgs e)
        {
            if (!(DataContext is KontoDisplayModel model))
            {
                return;
            }

            // Marking the event handled stops the DataGrid's own sort, so the order comes only
            // from model.Sorting.
            e.Handled = true;
            var memberPath = e.Column.SortMemberPath;
            // Toggles the direction: Ascending becomes Descending, and Descending or unsorted
            // (null) becomes Ascending. Clicking an unsorted column twice gives Ascending, then
            // Descending.
            var direction = e.Column.SortDirection == ListSortDirection.Ascending
                ? ListSortDirection.Descending
                : ListSortDirection.Ascending;
            e.Column.SortDirection = direction;
            model.Sorting(memberPath, direction);

            // OnSorted is queued at SystemIdle, so it runs only after all higher-priority
            // dispatcher work, such as the grid's layout, is done.
            Dispatcher.BeginInvoke(DispatcherPriority.SystemIdle,
                new Action<KontoDisplayModel, string, ListSortDirection>((k, c, d) => k.OnSorted(c, d)), model,
                memberPath, direction);
        }

        private bool CellClicked(Buchung buchung, MouseButtonEventArgs e, string columnName)
        {
            // A real mouse event passes only when ClickCount is 1. A MyMouseButtonEventArgs always
            // passes, whatever its click count.
            if (!(e is MyMouseButtonEventArgs) && e.ClickCount != 1)
            {
                return false;
            }

            if (!(DataContext is KontoDisplayModel model))
            {
                return false;
            }

            // Returns false for a null booking, so the event stays unhandled and keeps routing.
            return buchung != null && model.CellClicked(buchung, columnName);
        }

        private bool CellHeaderClicked(MouseButtonEventArgs e, string columnName)
        {
            if (!(e is MyMouseButtonEventArgs) && e.ClickCount != 1)
            {
                return false;
            }

            if (!(DataContext is KontoDisplayModel model))
            {
                return false;
            }

            return model.CellHeaderClicked(columnName);
        }

        /// <summary>
        /// Fires on every press but acts only on the second press of a double click (ClickCount 2),
        /// or on a MyMouseButtonEventArgs. A first press returns false and is left unhandled.
        /// </summary>
        private bool CellDoubleClicked(Buchung buchung, MouseButtonEventArgs e, string columnName)
        {
            if (!(e is MyMouseButtonEventArgs) && e.ClickCount != 2)
            {
                return false;
            }

            if (!(DataContext is KontoDisplayModel model))
            {
                return false;
            }

            return buchung != null && model.CellDoubleClicked(buchung, columnName);
        }

        /// <summary>
        /// Each cell handler takes the row's Buchung from the clicked element's DataContext;
        /// anything else becomes null and returns false. The string passed on is all the model gets
        /// to tell the column apart.
        /// </summary>
        private void ErfassungsNummerMouseDown(object sender, MouseButtonEventArgs e)
        {
            var senderElement = sender as FrameworkElement;
            if (senderElement == null)
            {
                return;
            }

            e.Handled = CellDoubleClicked(senderElement.DataContext as Buchung, e, "ErfassungsId");
        }

        private void KorrekturMouseDown(object sender, MouseButtonEventArgs e)
        {
            var senderElement = sender as FrameworkElement;
            if (senderElement == null)
            {
                return;
            }

            e.Handled = CellDoubleClicked(senderElement.DataContext as Buchung, e, "Korrektur");
        }

        private void ErfassungsKommentarMouseDown(object sender, MouseButtonEventArgs e)
        {
            var senderElement = sender as FrameworkElement;
            if (senderElement == null)
            {
                return;
            }

            e.Handled = CellDoubleClicked(senderElement.DataContext as Buchung, e, "ErfassungsKommentar");
        }

        /// <summary>
        /// Uses the same double-click path as the other cells, passing HasOpose as the column name.
        /// </summary>
        private void OposMouseDownPreviewMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            var senderElement = sender as FrameworkElement;
            if (senderElement == null)
            {
                return;
            }

            e.Handled = CellDoubleClicked(senderElement.DataContext as Buchung, e, "HasOpose");
        }

        private void AbstimmKommentarMouseDown(object sender, MouseButtonEventArgs e)
        {
            var senderElement = sender as FrameworkElement;
            if (senderElement == null)
            {
                return;
            }

            e.Handled = CellDoubleClicked(senderElement.DataContext as Buchung, e, "AbstimmKommentar");
        }

        private void GegenKontoMouseDown(object sender, MouseButtonEventArgs e)
        {
            var senderElement = sender as FrameworkElement;
            if (senderElement == null)
            {
                return;
            }

            e.Handled = CellDoubleClicked(senderElement.DataContext as Buchung, e, "GegenKontoNummer");
        }

        private void DokumentMouseDown(object sender, MouseButtonEventArgs e)
        {
            var senderElement = sender as FrameworkElement;
            if (senderElement == null)
            {
                return;
            }

            e.Handled = CellDoubleClicked(senderElement.DataContext as Buchung, e, "DokumentVorhanden");
        }

        private void BankauszugsNummerMouseDown(object sender, MouseButtonEventArgs e)
        {
            var senderElement = sender as FrameworkElement;
            if (senderElement == null)
            {
                return;
            }

            e.Handled = CellDoubleClicked(senderElement.DataContext as Buchung, e, "BankauszugsNummer");
        }

        private void AbstimmKennzeichenMouseDown(object sender, MouseButtonEventArgs e)
        {
            var senderElement = sender as FrameworkElement;
            if (senderElement == null)
            {
                return;
            }

            e.Handled = CellDoubleClicked(senderElement.DataContext as Buchung, e, "AbstimmKennzeichen");
        }

        private void IsExpandedMouseDown(object sender, MouseButtonEventArgs e)
        {
            var senderElement = sender as FrameworkElement;
            if (senderElement == null)
            {
                return;
            }

            // Unlike the other cells, the expander column reacts to a single click.
            e.Handled = CellClicked(senderElement.DataContext as Buchung, e, "IsExpanded");
        }

        private void IsExpandedHeaderMouseDown(object sender, MouseButtonEventArgs e)
        {
            if (!(sender is FrameworkElement))
            {
                return;
            }

            e.Handled = CellHeaderClicked(e, "IsExpanded");
        }

        private void KontoControl_OnKeyDown(object sender, KeyEventArgs e)
        {
            // A model that implements IDigestKeyboard gets the key first. Ctrl+S is used only if
            // the model left the key unhandled.
            if (DataContext is IDigestKeyboard model)
            {
                e.Handled = model.DigestDownCommand(e);
            }

            if (e.Handled)
            {
                return;
            }

            // This parses as (no Ctrl key held) || (key is not S), so it returns unless Ctrl+S was
            // pressed with either Ctrl key.
            if (!Keyboard.IsKeyDown(Key.LeftCtrl) && !Keyboard.IsKeyDown(Key.RightCtrl) || e.Key != Key.S)
            {
                return;
            }

            FocusOnKontobox();
            e.Handled = true;
        }

        private void DataGridRowOnMouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            var senderElement = sender as FrameworkElement;
            if (senderElement == null)
            {
                return;
            }

            // Wrapping the event makes CellDoubleClicked skip its ClickCount check. The model
            // receives Row as the column name.
            e.Handled =
                CellDoubleClicked(senderElement.DataContext as Buchung, new MyMouseButtonEventArgs(e, true), "Row");
        }

        /// <summary>
        /// Copies the device, timestamp and changed button from the wrapped event. The click gates
        /// test only the type; DoubleClick is never read.
        /// </summary>
        private sealed class MyMouseButtonEventArgs : MouseButtonEventArgs
        {
            [PublicAPI]
            public bool DoubleClick { get; }

            public MyMouseButtonEventArgs(MouseButtonEventArgs args, bool doubleClick) : base(args.MouseDevice,
                args.Timestamp, args.ChangedButton)
            {
                DoubleClick = doubleClick;
            }
        }

        private void SplitterMouseLeaveNs(object sender, MouseEventArgs e)
        {
            // Mouse.OverrideCursor applies across the whole application, so leaving the splitter
            // must reset it to null.
            Mouse.OverrideCursor = null;
        }

        private void SplitterMouseEnterNs(object sender, MouseEventArgs e)
        {
            Mouse.OverrideCursor = Cursors.SizeNS;
        }

        private void SplitterMouseLeaveWe(object sender, MouseEventArgs e)
        {
            Mouse.OverrideCursor = null;
        }

        private void SplitterMouseEnterWe(object sender, MouseEventArgs e)
        {
            Mouse.OverrideCursor = Cursors.SizeWE;
        }

        /// <summary>
        /// Sends the click to the current reconciliation group, using that group's AktuelleBuchung
        /// rather than the clicked row. It returns if any link in that chain is null.
        /// </summary>
        private void AbstimmGridClicked(object sender, AbstimmGrid.CellClickedEventArgs args)
        {
            var model = DataContext as KontoDisplayModel;
            if (model?.AbstimmModel?.CurrentAbstimmKreis?.AktuelleBuchung == null)
            {
                return;
            }

            args.Handled =
                model.AbstimmModel.CurrentAbstimmKreis.CellDoubleClicked(
                    model.AbstimmModel.CurrentAbstimmKreis.AktuelleBuchung, args.ColumnName);
        }

        private void DataGrid_GotFocus(object sender, RoutedEventArgs e)
        {
            // With no selection, SelectedIndex is -1 and focus stays on the grid.
            if (DataGrid.SelectedIndex < 0)
            {
                return;
            }

            (DataGrid.ItemContainerGenerator.ContainerFromIndex(DataGrid.SelectedIndex) as DataGridRow)?.MoveFocus(
                new TraversalRequest(FocusNavigationDirection.Next));
        }

        /// <summary>
        /// A left-button release anywhere in the control closes all four setting and overview
        /// panels. Each flag is written only when it is true.
        /// </summary>
        private void KontoControl_OnMouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            if (!(DataContext is KontoDisplayModel model))
            {
                return;
            }

            if (model.ShowSettingColumns)
            {
                model.ShowSettingColumns = false;
            }

            if (model.ShowSettingFilter)
            {
                model.ShowSettingFilter = false;
            }

            if (model.ShowSettingTime)
            {
                model.ShowSettingTime = false;
            }

            if (model.ShowAbgestimmteErfassungen)
            {
                model.ShowAbgestimmteErfassungen = false;
            }
        }

        private void SettingControl_OnMouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            // Handling the release inside a setting panel stops it from bubbling to
            // KontoControl_OnMouseLeftButtonUp, which would close the panel being clicked.
            if (sender is TimeSettingControl || sender is FilterSettingControl || sender is ColumnsSettingControl)
            {
                e.Handled = true;
            }
        }

        private void FocusOnKontobox()
        {
            // Focus is set after a 10 ms delay. It is set as element focus, as logical focus in
            // this control's scope and as keyboard focus, and the text is selected so typing
            // replaces it. Any failure is swallowed.
            Dispatcher.Delay(TimeSpan.FromMilliseconds(10), () =>
            {
                try
                {
                    var focusable = KontoSuchBox;
                    focusable.Focus();
                    FocusManager.SetFocusedElement(this, focusable);
                    Keyboard.Focus(focusable);
                    KontoSuchBox.SelectAll();
                }
                catch
                {
                }
            });
        }

        private void FocusOnSuchbox()
        {
            // Same steps as FocusOnKontobox, applied to QuickfilterBox1.
            Dispatcher.Delay(TimeSpan.FromMilliseconds(10), () =>
            {
                try
                {
                    var focusable = QuickfilterBox1;
                    focusable.Focus();
                    FocusManager.SetFocusedElement(this, focusable);
                    Keyboard.Focus(focusable);
                    focusable.SelectAll();
                }
                catch
                {
                }
            });
        }

        private void KontoControl_OnDataContextChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            // Clears the delegates on the old model so it can no longer move focus in this
            // control.
            if (e.OldValue is KontoDisplayModel olModel)
            {
                olModel.FocusOnKontobox = null;
                olModel.FocusOnSuchbox = null;
            }


            if (!(e.NewValue is KontoDisplayModel model))
            {
                return;
            }

            // The model argument m is ignored; both delegates act on this control.
            model.FocusOnKontobox = m => FocusOnKontobox();
            model.FocusOnSuchbox = m => FocusOnSuchbox();
        }

        private void KontoControl_OnPreviewKeyDown(object sender, KeyEventArgs e)
        {
            // Only Up, Down, Home and End go to the model in this tunneling pass, before the
            // focused grid or text box sees them.
            if (e.Key != Key.Up && e.Key != Key.Down && e.Key != Key.Home && e.Key != Key.End)
            {
                return;
            }

            if (!(DataContext is KontoDisplayModel model))
            {
                return;
            }

            // The result is not assigned to e.Handled, so the key still reaches its target.
            model.DigestDownCommand(e);
        }

        private void KontoSuchBox_LostFocus(object sender, RoutedEventArgs e)
        {
            if (!(DataContext is KontoDisplayModel model))
            {
                return;
            }

            model.KontoSuchBoxIsFocused = false;
        }

        private void KontoSuchBox_GotFocus(object sender, RoutedEventArgs e)
        {
            if (!(DataContext is KontoDisplayModel model))
            {
                return;
            }

            model.KontoSuchBoxIsFocused = true;
        }

        private void TextBlock_PreviewDragEnter(object sender, DragEventArgs e)
        {
            var dataObj = e.Data as DataObject;
            if (dataObj == null)
            {
                return;
            }

            // Shows the copy cursor only for file lists. Other data leaves Effects unchanged.
            if (dataObj.ContainsFileDropList())
            {
                e.Effects = DragDropEffects.Copy;
            }
        }

        private void TextBlock_PreviewDrop(object sender, DragEventArgs e)
        {
            var dataObj = e.Data as DataObject;
            if (dataObj == null)
            {
                return;
            }

            // Only file lists are accepted.
            if (!dataObj.ContainsFileDropList())
            {
                return;
            }

            if (sender is TextBlock textBlock)
            {
                if (textBlock.DataContext == null)
                {
                    return;
                }

                if (textBlock.DataContext is Buchung buchung)
                {
                    // Rows whose BuchungBilanz is null get no attachments.
                    if (buchung.BuchungBilanz == null)
                    {
                        return;
                    }

                    ((KontoDisplayModel)DataContext).Kontoblatt.CurrentKonto.AddBuchungsAttachement(buchung,
                        dataObj.GetFileDropList());
                }
            }
        }
    }
}
