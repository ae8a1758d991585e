/*
 * Builds a help-mode overlay canvas that marks every visible element carrying a help topic with a
 * translucent yellow border showing "?". SetMode(true) walks the visual tree under a parent and
 * collects elements whose attached Topic is set or whose DataContext is IHasHelp, provided they
 * lie inside this canvas. It merges duplicates and stacks smaller borders above larger ones.
 * Clicking a border, or the bare canvas, raises ShowHelp with the resolved topic, and size changes
 * reposition the borders over their elements.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
using System.Windows.Media;
using Vallalia.Common.OsTools.Text;
using Vallalia.Common.Ui.Interfaces;
using Vallalia.Common.Ui.Utils;

namespace Vallalia.Common.Ui.Controls
{
  /// <summary>
  /// Serves as its own comparer so the borders can be sorted by area.
  /// </summary>
  public sealed class VallaliaHelpControl : Canvas, IComparer<Border>
  {
    public event HelpEventHandler ShowHelp;
    private List<Border> _helpBorders;
    private Rect? _helpCanvasRect;

    public VallaliaHelpControl()
    {
      // A click on the bare canvas also raises ShowHelp; the sender is then not a Border, so the
      // topic stays empty.
      MouseLeftButtonUp += Border_MouseLeftButtonUp;
    }

    /// <summary>
    /// Returns false when the canvas rectangle cannot be determined, after the canvas has already
    /// been made visible and cleared.
    /// </summary>
    public bool SetMode(bool isHelping, FrameworkElement parent)
    {
      Visibility = isHelping ? Visibility.Visible : Visibility.Collapsed;

      if ( !isHelping )
      {
        _helpBorders = null;
        SizeChanged -= HelpCanvas_SizeChanged;
        return true;
      }

      _helpBorders = new List<Border>();
      // Removing before adding keeps repeated calls from attaching the size handler twice.
      SizeChanged -= HelpCanvas_SizeChanged;
      SizeChanged += HelpCanvas_SizeChanged;
      Children.Clear();
      Opacity = 1.0;
      Background = new SolidColorBrush(Color.FromArgb(0x33, 0xff, 0xff, 0x66));
      // Forces layout so the newly visible canvas has its size before GetRect reads it.
      UpdateLayout();
      InvalidateVisual();

      _helpCanvasRect = this.GetRect(this);
      if ( !_helpCanvasRect.HasValue ) return false;

      var children = new List<TopicHelper>();
      // Passed by ref, so a StartIgnore or EndIgnore marker affects all later nodes in walk order,
      // including siblings, not just its own subtree.
      var ignoringChildren = false;
      WalkHelpingChildren(parent, children, ref ignoringChildren);

      foreach ( var topicHelper in children )
      {
        var b = new Border
        {
          BorderThickness = new Thickness(2),
          BorderBrush = Brushes.Yellow,
          Background = new SolidColorBrush(Color.FromArgb(0x33, 0xff, 0xff, 0x66)),
          Tag = topicHelper.FrameworkElement,
          Width = topicHelper.Rect.Width,
          Height = topicHelper.Rect.Height,
          IsHitTestVisible = true
        };
        b.MouseLeftButtonUp += Border_MouseLeftButtonUp;
        Children.Add(b);
        _helpBorders.Add(b);
        SetLeft(b, topicHelper.Rect.X);
        SetTop(b, topicHelper.Rect.Y);
        b.Child = new TextBlock
        {
          Text = "?",
          VerticalAlignment = VerticalAlignment.Center,
          HorizontalAlignment = HorizontalAlignment.Center,
          Foreground = Brushes.DarkOrange,
          FontSize = 24
        };
      }
      // The largest area sorts first and gets ZIndex 0, so nested smaller borders lie on top and
      // stay clickable. For example, areas 400 and 100 receive ZIndex 0 and 1.
      _helpBorders.Sort(this);
      for ( var i = 0; i < _helpBorders.Count; i++ ) { SetZIndex(_helpBorders[i], i); }
      return true;
    }

    private void HelpCanvas_SizeChanged(object sender, SizeChangedEventArgs e)
    {
      if ( _helpBorders == null ) return;
      // Resizes and moves each border to its tagged element's actual size and its position
      // relative to this canvas.
      foreach ( var b in _helpBorders )
      {
        var parent = b.Tag as FrameworkElement;
        if ( parent == null ) continue;
        b.Width = parent.ActualWidth;
        b.Height = parent.ActualHeight;
        var p = parent.TranslatePoint(new Point(0, 0), this);
        SetLeft(b, p.X);
        SetTop(b, p.Y);
      }
    }

    /// <summary>
    /// Holds one collected candidate. IsTopic records whether the topic came from the attached
    /// property rather than from IHasHelp.
    /// </summary>
    private sealed class TopicHelper
    {
      public readonly Rect Rect;
      public bool IsTopic;
      public string Topic;
      public FrameworkElement FrameworkElement;

      public TopicHelper(Rect rect, bool isTopic, string topic, FrameworkElement frameworkElement)
      {
        Rect = rect;
        IsTopic = isTopic;
        Topic = topic;
        FrameworkElement = frameworkElement;
      }
    }

    /// <summary>
    /// A node that is not a visible FrameworkElement, or that is marked IgnoreAll, stops the walk
    /// for its whole subtree. IgnoreOnce skips only the node itself, and its children are still
    /// walked.
    /// </summary>
    private void WalkHelpingChildren(DependencyObject node, ICollection<TopicHelper> children, ref bool ignoringChildren)
    {
      var fe = node as FrameworkElement;
      if ( fe?.IsVisible != true || fe.Visibility != Visibility.Visible ) return;
      if ( VallaliaHelp.GetIgnoreAll(fe) ) return;

      if ( VallaliaHelp.GetStartIgnore(fe) ) ignoringChildren = true;
      else if ( VallaliaHelp.GetEndIgnore(fe) ) ignoringChildren = false;

      if ( !ignoringChildren && !VallaliaHelp.GetIgnoreOnce(fe) )
      {
        var topic = VallaliaHelp.GetTopic(fe);
        var hasHelp = fe.DataContext as IHasHelp;
        var foundTopic = !string.IsNullOrEmpty(topic);
        if ( hasHelp != null || foundTopic )
        {
          var rect = this.GetRect(fe);
          // Only elements whose rectangle lies within the canvas rectangle are collected.
          if ( rect.HasValue && _helpCanvasRect.Contains(rect) )
          {
            if ( children.Count == 0 )
            {
              children.Add(new TopicHelper(rect.Value, foundTopic, foundTopic ? topic : hasHelp.HelpTopic, fe));
            }
            else
            {
              // An element with exactly the same rectangle as an existing entry adds no new entry.
              // An attached topic replaces an entry that came from IHasHelp, so a child filling
              // its parent takes over the parent's border.
              var walkerHelp = children.FirstOrDefault(c => c.Rect == rect.Value);
              if ( walkerHelp != null )
              {
                if ( foundTopic && !walkerHelp.IsTopic )
                {
                  walkerHelp.IsTopic = true;
                  walkerHelp.Topic = topic;
                  walkerHelp.FrameworkElement = fe;
                }
              }
              else
              {
                if ( foundTopic )
                {
                  // A topic is skipped when an entry containing its rectangle already has a topic
                  // that ZiemlichGleich matches, so nested elements repeating a topic get no extra
                  // border.
                  if ( children.Any(c => c.Topic.ZiemlichGleich(topic) && c.Rect.Contains(rect)) ) { }
                  else
                  {
                    children.Add(new TopicHelper(rect.Value, true, topic, fe));
                  }
                }
                else
                {
// ReSharper disable once PossibleUnintendedReferenceComparison
                  if ( children.Any(c => c.FrameworkElement.DataContext == hasHelp && c.Rect.Contains(rect)) ) { }
                  else
                  {
                    children.Add(new TopicHelper(rect.Value, false, hasHelp.HelpTopic, fe));
                  }
                }
              }
            }
          }
        }
      }

      foreach ( var child in fe.GetChildObjects() )
      {
        WalkHelpingChildren(child, children, ref ignoringChildren);
      }
    }

    /// <summary>
    /// Resolves the topic from the attached Topic first and falls back to IHasHelp.HelpTopic, so
    /// the result may be empty or null.
    /// </summary>
    private void Border_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
    {
      var topic = string.Empty;
      var fe = (sender as Border)?.Tag as FrameworkElement;
      if ( fe != null )
      {
        topic = VallaliaHelp.GetTopic(fe);
        if ( string.IsNullOrEmpty(topic) ) topic = (fe.DataContext as IHasHelp)?.HelpTopic;
      }
      ShowHelp?.Invoke(this, new HelpEventArgs(topic));
      // Marking the event handled keeps the canvas's own MouseLeftButtonUp handler from raising
      // ShowHelp a second time.
      e.Handled = true;
    }

    public int Compare(Border x, Border y)
    {
      var a1 = x.Area();
      var a2 = y.Area();
      // Areas within double.Epsilon compare equal; otherwise the larger Area() sorts first.
      if ( Math.Abs(a1 - a2) < double.Epsilon ) return 0;
      return a1 > a2 ? -1 : 1;
    }
  }
}
