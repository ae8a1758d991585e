/*
 * Hosts a text-module editor window. Leaf text modules can be dragged from a tree into list boxes
 * as clones, reordered within a list, or dropped onto the Rubbish list, which deletes the editor
 * model's current item. StartDrag, DragOver and Drop share one rule: only ITextbaustein leaves
 * take part, a tree source means copy and a list source means move. The window title follows the
 * editor model's module name. Delete, Return and Escape are caught before child controls see them
 * and become delete, OK and cancel.
 */
using System;
using System.Collections.ObjectModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using vallalia.workflow3.ui.Models;
using vallalia.workflow3.ui.Models.Bausteine;
using Vallalia.Common.Ui;
using Vallalia.Common.Ui.Utils;
using Vallalia.Common.Ui.Utils.DragDrop2;

namespace vallalia.workflow3.ui.Dialogs;

///<summary>   Interaktionslogik für Textbausteine verwalten.xaml. </summary>
internal sealed partial class BausteineVerwaltenDialog : IDropTarget, IDragSource
{
    /// <summary>
    /// Registered so the options model can be bound from XAML; null by default, and the constructor
    /// stores the passed model here.
    /// </summary>
    public static readonly DependencyProperty OptionsModelProperty = DependencyProperty.Register("OptionsModel", typeof(OptionsModel), typeof(BausteineVerwaltenDialog), new PropertyMetadata(null));
    public static readonly DependencyProperty KilledProperty = DependencyProperty.Register("Killed", typeof(ObservableCollection<object>), typeof(BausteineVerwaltenDialog), new PropertyMetadata(new ObservableCollection<object>()));

    ///<summary>   Der Konstruktor. </summary>
    /// <param name="optionsModel">   Das Optionsmodell. </param>
    public BausteineVerwaltenDialog(OptionsModel optionsModel)
    {
        InitializeComponent();
        Title = "Textbausteine bearbeiten";
        OptionsModel = optionsModel;
        // The title is refreshed on Loaded and on DataContextChanged, so it shows the module name
        // whether the context is set before or after the window appears.
        Loaded += OnLoaded;
        DataContextChanged += BausteineVerwaltenDialog_DataContextChanged;
    }

    ///<summary>  Ruft das Optionsmodell ab oder legt es fest. </summary>
    public OptionsModel? OptionsModel
    {
        get => (OptionsModel)GetValue(OptionsModelProperty);
        set => SetValue(OptionsModelProperty, value);
    }

    ///<summary>   Ruft ab oder legt den Getöteten fest. </summary>
    public ObservableCollection<object> Killed
    {
        get { return (ObservableCollection<object>)GetValue(KilledProperty); }
        set { SetValue(KilledProperty, value); }
    }

    #region IDragSource Member

    public void StartDrag(DragInfo dragInfo)
    {
        // Group nodes and anything that is not an ITextbaustein cannot be dragged at all.
        if (!(dragInfo.SourceItem is ITextbaustein tb) || !tb.IsLeaf)
        {
            dragInfo.Effects = DragDropEffects.None;
            return;
        }

        dragInfo.Data = tb;
        // Dragging out of the tree copies and dragging out of a list moves; DragOver applies the
        // same rule so the cursor matches.
        dragInfo.Effects = dragInfo.VisualSource is TreeView ? DragDropEffects.Copy : DragDropEffects.Move;
    }

    #endregion

    private void BausteineVerwaltenDialog_DataContextChanged(object sender, DependencyPropertyChangedEventArgs e)
    {
        if (DataContext is TextBausteinEditorModel view)
        {
            // Reads view.Baustein.Name directly, so an editor model used as data context is
            // expected to have its Baustein set.
            Title = $"Textbausteine bearbeiten: {view.Baustein.Name}";
        }
    }

    private void OnLoaded(object sender, RoutedEventArgs routedEventArgs)
    {
        if (DataContext is TextBausteinEditorModel view)
        {
            Title = $"Textbausteine bearbeiten: {view.Baustein.Name}";
        }
    }

    private void Ok_Click(object sender, RoutedEventArgs e)
    {
        DialogResult = true;
        Close();
    }

    private void Cancel_Click(object sender, RoutedEventArgs e)
    {
        DialogResult = false;
        Close();
    }

    protected override void OnPreviewKeyDown(KeyEventArgs e)
    {
        // Preview handling runs before the focused child control sees the key, so Delete removes
        // the current module and Return confirms even while a list or text box has focus.
        if (e.Key == Key.Delete)
        {
            if (DataContext is not TextBausteinEditorModel view)
            {
                return;
            }

            view.DeleteCurrent();
            e.Handled = true;
        }
        else if (e.Key == Key.Return || e.Key == Key.Return)
        {
            e.Handled = true;
            // The click handlers ignore their arguments, so null sender and event args are passed.
            Ok_Click(null, null);
        }
        else if (e.Key == Key.Escape)
        {
            e.Handled = true;
            Cancel_Click(null, null);
        }
        else
        {
            // Only keys not handled above reach the base class.
            base.OnPreviewKeyDown(e);
        }
    }

    ///<summary> Behandelt das Klick-Ereignis von TheTreeOnMouseDoubleClick. </summary>
    /// <param name="sender"> Source of the event. </param>
    /// <param name="e">      Maus-Ereignisinformation. </param>
    private void TheTreeOnMouseDoubleClick(object sender, MouseButtonEventArgs e)
    {
        // A double-click on a group node or on an empty selection does nothing; otherwise a clone
        // is added to AuswahlFelder, and only when the data context is a TextBausteinModel.
        if (!((sender as TreeView)?.SelectedItem is ITextbaustein tb) || !tb.IsLeaf)
        {
            return;
        }

        (DataContext as TextBausteinModel)?.AuswahlFelder.Add(tb.Clone());
    }

    ///<summary> Behandelt das Mouse-Eintrags-Ereignis von VertSplitterOnMouseEnter. </summary>
    /// <param name="sender"> Source of the event. </param>
    /// <param name="e">      Maus-Ereignisinformation. </param>
    private void VertSplitterOnMouseEnter(object sender, MouseEventArgs e)
    {
        // Overrides the cursor for the whole application until the leave handler clears it.
        Mouse.OverrideCursor = Cursors.SizeWE;
    }

    ///<summary> Behandelt das Mouse-Ausgangs-Ereignis von VertSplitterOnMouseLeave. </summary>
    /// <param name="sender"> Source of the event. </param>
    /// <param name="e">      Maus-Ereignisinformation. </param>
    private void VertSplitterOnMouseLeave(object sender, MouseEventArgs e)
    {
        Mouse.OverrideCursor = null;
    }

    #region IDropTarget Member

    public void DragOver(DropInfo dropInfo)
    {
        var listBox = dropInfo.VisualTarget as ListBox;
        var bausteine = dropInfo.TargetCollection as ObservableCollection<ITextbaustein>;
        // Only leaf modules dragged over a list box are accepted. A null TargetCollection means
        // the list is not bound to an ObservableCollection<ITextbaustein>; of those lists only
        // Rubbish takes the drop, shown by tinting it red at 0.3 opacity.
        if (listBox != null && dropInfo.DragInfo.SourceItem is ITextbaustein tb && tb.IsLeaf)
        {
            if (bausteine == null)
            {
                if (Equals(listBox, Rubbish))
                {
                    dropInfo.DropTargetAdorner = DropTargetAdorners.Insert;
                    dropInfo.Effects = DragDropEffects.Move;
                    Rubbish.Background = Brushes.Red;
                    Rubbish.Opacity = 0.3;
                }
                else
                {
                    dropInfo.Effects = DragDropEffects.None;
                }
            }
            else
            {
                // Hovering a real module list clears the Rubbish tint again.
                Rubbish.Background = Brushes.Transparent;
                Rubbish.ClearValue(UIElement.OpacityProperty);
                dropInfo.DropTargetAdorner = DropTargetAdorners.Insert;
                dropInfo.Effects = dropInfo.DragInfo.VisualSource is TreeView ? DragDropEffects.Copy : DragDropEffects.Move;
            }
        }
        else
        {
            dropInfo.Effects = DragDropEffects.None;
        }
    }

    public void Drop(DropInfo dropInfo)
    {
        // The Rubbish highlight from DragOver is reset first, whichever branch the drop takes.
        Rubbish.Background = Brushes.Transparent;
        Rubbish.ClearValue(UIElement.OpacityProperty);
        if (!(dropInfo.DragInfo.SourceItem is ITextbaustein tb) || !tb.IsLeaf)
        {
            return;
        }

        if (dropInfo.TargetCollection is not ObservableCollection<ITextbaustein> bausteine)
        {
            // Dropping on Rubbish calls DeleteCurrent on the editor model, which chooses the item
            // itself since tb is not passed; other unbound targets are ignored.
            if (!Equals(dropInfo.VisualTarget, Rubbish))
            {
                return;
            }

            (DataContext as TextBausteinEditorModel)?.DeleteCurrent();

            return;
        }

        // An empty target list receives a clone appended after a 100 ms Dispatcher.Delay, whatever
        // the insert index.
        if (bausteine.Count == 0)
        {
            Dispatcher.Delay(TimeSpan.FromMilliseconds(100), (i, n) => i.Add(n), bausteine, tb.Clone());
            return;
        }

        // From the tree, a clone is inserted at the drop's InsertIndex, which is captured now and
        // applied 100 ms later.
        if (dropInfo.DragInfo.VisualSource is TreeView)
        {
            // hack: on windows 7 when drop on a user control (a color) the mouse position was corrupted
            Dispatcher.Delay(TimeSpan.FromMilliseconds(100), (i, d, n) => i.Insert(d, n), bausteine, dropInfo.InsertIndex, tb.Clone());
            return;
        }

        // Only moves between list boxes remain; any other source is ignored.
        if (!(dropInfo.DragInfo.VisualSource is ListBox))
        {
            return;
        }

        // index is -1 when tb is not in this list, and the Remove below then changes nothing.
        var index = bausteine.IndexOf(tb);
        var insertIndex = dropInfo.InsertIndex;
        if (index == insertIndex)
        {
            // intern verschoben, aber nichts dran gedreht. nichts tun.
            return;
        }

        // Removing tb first shifts later positions down by one, so a target after it is
        // decremented. Example: in [A,B,C], A at 0 dropped at insert index 2 gives 1, removal
        // leaves [B,C], and the insert yields [B,A,C].
        if (insertIndex > index)
        {
            insertIndex--;
        }

        bausteine.Remove(tb);
        // An index at or past the end appends: dropping A at insert index 3 gives 2, which equals
        // the count 2 after removal, so the result is [B,C,A].
        if (insertIndex >= bausteine.Count)
        {
            bausteine.Add(tb);
        }
        else
        {
            bausteine.Insert(insertIndex, tb);
        }
    }

    #endregion
}
