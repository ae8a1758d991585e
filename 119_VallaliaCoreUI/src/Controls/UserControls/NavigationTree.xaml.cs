using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using Vallalia.Core.UI.Entities;
using Vallalia.Core.UI.Resources;

namespace Vallalia.Core.UI.Controls.UserControls;

/// <summary>
/// Interaction logic for NavigationTree.xaml
/// </summary>
public partial class NavigationTree
{
    #region Fields

    /// <summary>
    /// Per instance, so each tree keeps its own flag: a click in one tree does not change the state
    /// the next click in another tree will apply. It starts false, so the first click collapses.
    /// </summary>
    private bool __allExpanded;

    #endregion

    #region Dependancy properties

    /// <summary>The collapse-all / expand-all button's icon -- a single character from the 'Resources/icons.ttc'</summary>
    /// <value>Icon to be used by the text-block</value>
    /// <example>" x:Key="CollapseAll" x:Type="{x:Type System:String}">[Entypo Shared.Cut]</Shared:TextResourceWrapper.Resources></example>
    public static readonly DependencyProperty ExpandIconProperty = DependencyProperty.Register(nameof(ExpandIcon), typeof(string), typeof(NavigationTree),new PropertyMetadata(VectorTextResource.CollapseAll));

    /// <summary>Content data-source for the internal tree-view member</summary>
    /// <value>Database object</value>
    private static readonly DependencyProperty ItemsSourceProperty = DependencyProperty.RegisterAttached(nameof(ItemsSource), typeof(object), typeof(NavigationTree), new FrameworkPropertyMetadata(null));

    /// <summary>Determines whether the filtering is case sensitive or not</summary>
    /// <value>Boolean for the flag</value>
    public static DependencyProperty IsFilteringCaseSensitiveProperty = DependencyProperty.Register(nameof(IsFilteringCaseSensitive), typeof(bool), typeof(NavigationTree),new PropertyMetadata(true));

    /// <summary>Vallalia_Category value: Navigation tree's data-binding-.</summary>
    /// <example>SelectedItem="{Binding Path=SelectedItem, Mode=OneWayToSource, UpdateSourceTrigger=PropertyChanged}"</example>
    /// <remarks>Validation</remarks>
    private static readonly DependencyProperty SelectedItemProperty = DependencyProperty.RegisterAttached(nameof(SelectedItem), typeof(object), typeof(NavigationTree), new FrameworkPropertyMetadata(null) { DefaultUpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged });

    /// <summary>Vallalia_Category value: Controls the Navigation to a selected database object. Should return an anonymous data-object with key/value pairs.</summary>
    /// <example>SelectedContent="{Binding Path=SelectedDatabaseNode, Mode=OneWayToSource, UpdateSourceTrigger=PropertyChanged}"</example>
    /// <remarks>Validation</remarks>
    private static readonly DependencyProperty SelectedContentProperty = DependencyProperty.RegisterAttached(nameof(SelectedContent), typeof(object), typeof(NavigationTree), new FrameworkPropertyMetadata(null) { DefaultUpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged });

    /// <summary>TreeStateSingleton value: The width of the tree-node's section. Left-hand side label + corner-ellipse handle.</summary>
    /// <example>TreeWidth="{Binding Path=UI_TreeWidth, Mode=OneWayToSource, UpdateSourceTrigger=PropertyChanged}"</example>
    /// <remarks>Validation</remarks>
    private static readonly DependencyProperty TreeWidthProperty = DependencyProperty.RegisterAttached(nameof(TreeWidth), typeof(double), typeof(NavigationTree), new FrameworkPropertyMetadata(double.NaN) { DefaultUpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged });

    /// <summary>TreeStateSingleton value: The max-width of the tree-node's section.</summary>
    /// <example>TreeMaxWidth="{Binding Path=UI_TreeMaxWidth, Mode=OneWayToSource, UpdateSourceTrigger=PropertyChanged}"</example>
    /// <remarks>Validation</remarks>
    private static readonly DependencyProperty TreeMaxWidthProperty = DependencyProperty.RegisterAttached(nameof(TreeMaxWidth), typeof(double), typeof(NavigationTree), new FrameworkPropertyMetadata(double.PositiveInfinity) { DefaultUpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged });

    /// <summary>TreeStateSingleton value: The min-width of the tree-node's section.</summary>
    /// <example>TreeMinWidth="{Binding Path=UI_TreeMinWidth, Mode=OneWayToSource, UpdateSourceTrigger=PropertyChanged}"</example>
    /// <remarks>Validation</remarks>
    private static readonly DependencyProperty TreeMinWidthProperty = DependencyProperty.RegisterAttached(nameof(TreeMinWidth), typeof(double), typeof(NavigationTree), new FrameworkPropertyMetadata(0D) { DefaultUpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged });

    #endregion

    #region Properties

    /// <summary>
    /// Private wrapper used only to swap the icon from code. The button's Content reads the
    /// dependency property through the binding in the XAML.
    /// </summary>
    private string ExpandIcon 
    { 
        get => (string)GetValue(ExpandIconProperty);
        set => SetValue(ExpandIconProperty, value);
    }

    /// <summary>
    /// Items-source for the Navigation-Tree-View child-control.
    /// </summary>
    public object ItemsSource
    {
        // Untyped so any source can be bound, but the handlers below cast it to
        // IEnumerable<object> of GenericTree<TreeNavigationNode>. Any other source throws
        // InvalidCastException on the first click or keystroke.
        get => GetValue(ItemsSourceProperty);
        set => SetValue(ItemsSourceProperty, value);
    }

    /// <summary>
    /// Indicates whether the filtering is case sensitive or not.
    /// </summary>
    public bool IsFilteringCaseSensitive
    {
        // Defaults to true, so an unset control matches with ordinal, case-sensitive Contains.
        get => (bool)GetValue(IsFilteringCaseSensitiveProperty);
        set => SetValue(IsFilteringCaseSensitiveProperty, value);
    }

    /// <summary>
    /// Vallalia_Category value: Navigation tree's data-binding-.
    /// </summary>
    public object SelectedItem
    {
        get => GetValue(SelectedItemProperty);
        set => SetValue(SelectedItemProperty, value);
    }

    /// <summary>
    /// Vallalia_Category value: Controls the Navigation to a selected database node object. Should return an anonymous data-object with key/value pairs.
    /// </summary>
    public object SelectedContent
    {
        get => GetValue(SelectedContentProperty);
        set => SetValue(SelectedContentProperty, value);
    }

    /// <summary>
    /// TreeStateSingleton value: The width of the tree-node's section. Left-hand side label + corner-ellipse handle.
    /// </summary>
    [System.ComponentModel.TypeConverter(typeof(LengthConverter))]
    public double TreeWidth
    {
        // NaN is the default, meaning automatic width. Through LengthConverter, XAML may also give
        // "Auto" or unit-suffixed lengths.
        get => (double)GetValue(TreeWidthProperty);
        set => SetValue(TreeWidthProperty, value);
    }

    /// <summary>
    /// TreeStateSingleton value: The max-width of the tree-node's section.
    /// </summary>
    [System.ComponentModel.TypeConverter(typeof(LengthConverter))]
    public double TreeMaxWidth
    {
        // PositiveInfinity by default, so the tree width is unbounded unless a limit is bound.
        get => (double)GetValue(TreeMaxWidthProperty);
        set => SetValue(TreeMaxWidthProperty, value);
    }

    /// <summary>
    /// TreeStateSingleton value: The min-width of the tree-node's section.
    /// </summary>
    [System.ComponentModel.TypeConverter(typeof(LengthConverter))]
    public double TreeMinWidth
    {
        // 0 by default. WPF lets MinWidth win over MaxWidth if the two cross.
        get => (double)GetValue(TreeMinWidthProperty);
        set => SetValue(TreeMinWidthProperty, value);
    }

    #endregion

    #region Constructors

    /// <summary>
    /// Constructor to add events after fact.
    /// </summary>
    public NavigationTree()
    {
        // The PART_ fields are assigned here, so both handlers must be attached after this call or
        // they would be null.
        InitializeComponent();

        // Control hooks
        PART_SearchTextBox.TextChanged += OnTextChanged;
        // The search box has no debounce, so every keystroke re-walks the whole tree twice.
        PART_ToggleExpandButton.Click += OnCollapseButtonClicked;
    }

    #endregion

    #region Event handlers

    /// <summary>
    /// Event handler for the collapse / expand icon button. Toggles all.
    /// </summary>
    private void OnCollapseButtonClicked(object sender, RoutedEventArgs e)
    {
        // Checking for null
        if (e.OriginalSource is not Button button) return;
        // With no source bound, the click does nothing, and the flag and icon stay as they were.
        if (ItemsSource == null) return;

        // The flag is applied before it is flipped. The first click passes false (collapse), then
        // sets true and shows the ExpandAll icon. The icon therefore names the action the next
        // click performs.
        TreeSetExpandedToAll((IEnumerable<object>)ItemsSource, __allExpanded);

        // Toggle all-expanded
        __allExpanded = !__allExpanded;

        // Reset the icon
        ExpandIcon = __allExpanded ? VectorTextResource.ExpandAll : VectorTextResource.CollapseAll;
    }

    /// <summary>
    /// Helper recursive function: To set 'IsExpanded' property for all the items. 
    /// </summary>
    /// <param name="itemsSource">The target items that needs changes</param>
    /// <param name="expanded">Expanded boolean value to be set for all the nodes</param>
    private void TreeSetExpandedToAll(IEnumerable<object> itemsSource, bool expanded)
    {
        // Looping through all items
        foreach (var item in itemsSource)
        {
            // Hard cast: a top-level item of another type throws InvalidCastException.
            GenericTree<TreeNavigationNode> treeView = (GenericTree<TreeNavigationNode>)item;
            // Apply expanded state
            TreeSetExpanded(treeView, expanded);
        }
    }

    /// <summary>
    /// Helper recursive function: To set 'IsExpanded' property for all the items recursively. 
    /// </summary>
    /// <param name="tree">The target items that need changes</param>
    /// <param name="expanded">Expanded boolean value to be set for all the nodes</param>
    private void TreeSetExpanded(GenericTree<TreeNavigationNode> tree, bool expanded)
    {
        // Update node: Setting as expanded
        if (tree?.Node != null)
        {
            // Setting this drives TreeViewItem.IsExpanded through the TwoWay style binding.
            // Children are still walked when Node is null.
            tree.Node.IsExpanded = expanded;
        }
        
        // Looping for the children
        foreach (var child in tree.Children)
        {
            // Loop if it is a sibling
            if (child is GenericTree<TreeNavigationNode> sibling) TreeSetExpanded(sibling, expanded);
        }
    }

    /// <summary>
    /// On text-changed event-handler for the search-box text-box.
    /// </summary>
    /// <param name="sender">The expected object of <see cref="TextBox"/></param>
    /// <param name="e">Event parameters</param>
    private void OnTextChanged(object sender, TextChangedEventArgs e)
    {
        // Casting from the event-raised object
        if (e.OriginalSource is TextBox textBox)
        {
            // Runs for every change, including the programmatic clear to an empty string.
            ApplyFilter(textBox.Text);
        }
    }

    /// <summary>
    /// Method to apply the filter to the Navigation-Tree-View.
    /// </summary>
    /// <param name="searchText">The filter text on which the filtering will be applied</param>
    private void ApplyFilter(string searchText)
    {
        // Without this guard the casts below would throw on a null source. An empty search text
        // matches every node whose DisplayText is not blank, because Contains("") is true.
        // Whitespace-only or null DisplayText never matches. Case-insensitive mode lowercases both
        // sides with the current culture, so "Ab" matches "aB".
        if (ItemsSource == null) return;
        // Creating anonymous function to determine if to show the hide the tree-node
        Func<GenericTree<TreeNavigationNode>, bool> isFilterMatched =
            treeNode => IsFilteringCaseSensitive
                ? (!string.IsNullOrWhiteSpace(treeNode.Node?.DisplayText) && treeNode.Node.DisplayText.Contains(searchText))
                : (!string.IsNullOrWhiteSpace(treeNode.Node?.DisplayText) && treeNode.Node.DisplayText.ToLower().Contains(searchText.ToLower()));

        // Set filter-matched for all to false: Hide all
        TreeFilterSetToFalseToAll((IEnumerable<object>)ItemsSource);
        // Filtering and setting flags
        TreeFilteringIfConditionTrueToAll((IEnumerable<object>)ItemsSource, isFilterMatched);
    }

    /// <summary>
    /// Helper recursive function: To set 'IsExpanded' and 'IsVisible' property to false for all the items.
    /// </summary>
    /// <param name="itemsSource">The target items that need changes</param>
    private void TreeFilterSetToFalseToAll(IEnumerable<object> itemsSource)
    {
        // Looping through all items
        foreach (var item in itemsSource)
        {
            // Hard cast: a top-level item of another type throws InvalidCastException.
            GenericTree<TreeNavigationNode> treeView = (GenericTree<TreeNavigationNode>)item;
            // Apply filter
            TreeFilterSetToFalse(treeView);
        }
    }


    /// <summary>
    /// Helper recursive function: To set 'IsExpanded' and 'IsVisible' property to false recursively for all the items.
    /// </summary>
    /// <param name="tree">The target items that need changes</param>
    private void TreeFilterSetToFalse(GenericTree<TreeNavigationNode> tree)
    {
        // Update node
        if (tree?.Node != null)
        {
            // The hide pass must run before the reveal pass. Otherwise nodes matched by an earlier
            // search would stay visible.
            tree.Node.IsExpanded = false;
            // Maps to Collapsed through BooleanToVisibilityConverter. A hidden item also hides its
            // whole subtree in the view.
            tree.Node.IsVisible = false;
        }
        
        // Looping for the children
        foreach (var child in tree.Children)
        {
            // Loop if it is a sibling
            if (child is GenericTree<TreeNavigationNode> sibling) TreeFilterSetToFalse(sibling);
        }
    }

    /// <summary>
    /// Helper recursive function: To set 'IsExpanded' and 'IsVisible' property to true recursively for the items matching the condition.
    /// </summary>
    /// <param name="itemsSource">Items that need changes</param>
    /// <param name="condition">Condition based on which the change will be done</param>
    private void TreeFilteringIfConditionTrueToAll(IEnumerable<object> itemsSource, Func<GenericTree<TreeNavigationNode>, bool> condition)
    {
        // Looping through all items
        foreach (var item in itemsSource)
        {
            // Top-level items get a null parent, so a matching root reveals only itself.
            GenericTree<TreeNavigationNode> treeView = (GenericTree<TreeNavigationNode>)item;
            // Apply filter
            TreeFilteringIfConditionTrue(treeView, null, condition);
        }
    }

    /// <summary>
    /// Helper recursive function: To set 'IsExpanded' and 'IsVisible' property to true recursively for the items matching the condition and their parents.
    /// </summary>
    /// <param name="treeView">Items that need changes</param>
    /// <param name="parent">Parent item</param>
    /// <param name="condition">Condition based on which the change will be done</param>
    private void TreeFilteringIfConditionTrue(GenericTree<TreeNavigationNode> treeView, GenericTree<TreeNavigationNode> parent, Func<GenericTree<TreeNavigationNode>, bool> condition)
    {
        // Null children are skipped here, but a child of another type throws at the cast below.
        if (treeView == null) return;
        
        // Recursive to children
        foreach (var child in treeView.Children)
        {
            GenericTree<TreeNavigationNode> genericTree = (GenericTree<TreeNavigationNode>)child;
            // Children are handled before the node itself (post-order). A parent can therefore be
            // revealed by a match below it, then set again by its own test.
            TreeFilteringIfConditionTrue(genericTree, treeView, condition);
        }
        
        // Conditional changes
        if (condition(treeView) || treeView.Node?.IsVisible == true)
        {
            // Update node
            treeView.Node.IsExpanded = true;
            // A match sets flags to true only; nothing here resets a node to false. The earlier
            // hide pass is what clears them.
            treeView.Node.IsVisible = true;
            // Update parent
            if (parent?.Node != null)
            {
                // The immediate parent is revealed here; since it is then visible, its own pass
                // reveals its parent in turn, up to the root.
                parent.Node.IsExpanded = true;
                parent.Node.IsVisible = true;
            }
        }
    }

    #endregion
}
