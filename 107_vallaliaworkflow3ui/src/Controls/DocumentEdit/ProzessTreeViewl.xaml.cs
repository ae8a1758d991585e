/*
 * Hosts a tree that exposes TreeData, a two-way SelectedNode and a command that runs on a single
 * left click on an item. The click handler works in the preview phase: it takes the element under
 * the mouse, skips clicks inside a ToggleButton, finds the enclosing TreeViewItem and passes that
 * item's data context to the command.
 */
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
using Vallalia.Common.Ui.Interfaces;
using Vallalia.Common.Ui.Utils;

namespace vallalia.workflow3.ui.Controls.DocumentEdit
{
  /// <summary>
  /// Interaction logic for ProzessTreeViewl.xaml
  /// </summary>
  sealed partial class ProzessTreeViewl
  {
    public static readonly DependencyProperty TreeDataProperty = DependencyProperty.Register(nameof(TreeData), typeof(List<ITreeNode>), typeof(ProzessTreeViewl),new FrameworkPropertyMetadata(null));

    public List<ITreeNode> TreeData
    {
      get => (List<ITreeNode>) GetValue(TreeDataProperty);
      set => SetValue(TreeDataProperty, value);
    }


    /// <summary>
    /// Binds two-way by default, so a binding on SelectedNode writes back without an explicit Mode.
    /// </summary>
    public static readonly DependencyProperty SelectedNodeProperty = DependencyProperty.Register(nameof(SelectedNode),typeof(ITreeNode), typeof(ProzessTreeViewl),new FrameworkPropertyMetadata(null, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault));

    public ITreeNode SelectedNode
    {
      get => (ITreeNode)GetValue(SelectedNodeProperty);
      set => SetValue(SelectedNodeProperty,value);
    }

    public static readonly DependencyProperty TreeviewItemClickedCommandProperty = DependencyProperty.Register(nameof(TreeviewItemClickedCommand), typeof(ICommand), typeof(ProzessTreeViewl));
    public ICommand TreeviewItemClickedCommand
    {
      get => (ICommand) GetValue(TreeviewItemClickedCommandProperty);
      set => SetValue(TreeviewItemClickedCommandProperty, value);
    }

    public ProzessTreeViewl()
    {
      InitializeComponent();
    }

    void TreeViewExt_PreviewMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
    {
      // Double clicks (ClickCount 2 or more) are ignored, and so is every click while no command
      // is set.
      if(TreeviewItemClickedCommand == null || e.ClickCount != 1) return;
      var element = Mouse.DirectlyOver;
      // Clicks inside a ToggleButton, such as the expander in the standard TreeViewItem template,
      // do not run the command.
      if (element is DependencyObject dO && dO.GetParent<ToggleButton>() != null) return;
      var treeviewItem = (element as DependencyObject)?.GetParent<TreeViewItem>();
      if (treeviewItem == null) return;
      // treeNode is null when the item's DataContext is not an ITreeNode, and Execute still
      // receives it. The event is not marked handled, so the tree's own click handling still runs.
      var treeNode = treeviewItem.DataContext as ITreeNode;
      TreeviewItemClickedCommand.Execute(treeNode);
    }
  }
}
