/*
 * Lets a user draw, select, move, resize, copy, cut, paste and delete rectangular fields shown as
 * Borders over a canvas, with each field storing its position and size in percent of the canvas.
 * When a PageEditor arrives as the canvas's data context, the presenter subscribes to the editor's
 * Elements collection, wires the mouse handlers outside Standard mode, and redraws one Border per
 * field from the editor. Mouse down picks the hit Border and a mouse mode, mouse move drags either
 * that Border or a temporary one, and mouse up commits the result through CreateOrUpdateRectangle.
 * Selection is kept in each field's IsSelected flag, and a Border's Tag links it back to its
 * field. The clipboard is static, so every presenter instance shares it.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Globalization;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Input;
using System.Windows.Media;
using Vallalia.Common.Ui;
using Vallalia.Common.Ui.Controls;
using Vallalia.Common.Ui.Utils;
using MessageBox = Vallalia.Common.Ui.Controls.MessageBox;
using MessageBoxButton = Vallalia.Common.Ui.Controls.MessageBoxButton;

namespace vallalia.common.ui.pdfviewer.MoonPdf
{
  public sealed partial class PdfPresenter
  {
    #region Declare Vars

    #region clipboard
    /// <summary>
    /// Static, so fields copied in one presenter can be pasted into another; it holds the field
    /// objects themselves, and paste decides whether to reuse or copy them.
    /// </summary>
    private static readonly List<IField> __clipboardList = new List<IField>();
    /// <summary>
    /// Controls pasting. After a cut it is 0, so the next paste reinserts the cut objects. After a
    /// copy it starts at 1 and grows by one with each paste, and paste passes it on to Copy.
    /// </summary>
    private static int _pasteCount = 1;
    #endregion

    /// <summary>
    /// Set from the data context; most methods use it without a null check, so they rely on a
    /// PageEditor having arrived first.
    /// </summary>
    private PageEditor _editor;
    /// <summary>
    /// Chosen at mouse down by DetectMouseMode and reset to None at mouse up; while it is None,
    /// mouse moves only update the cursor.
    /// </summary>
    private MouseActivityMode _mouseMode = MouseActivityMode.None;
    /// <summary>
    /// Copied from the editor only when the data context changes.
    /// </summary>
    private EditMode _editMode;
    private Brush SelectedBrush { get { return Main.VallaliaSelBackgroundBrush; } }
    private bool FocusedRectangleExists { get { return _hitRectangle != null; } }
    /// <summary>
    /// Set by the first mouse move of a gesture; mouse up, or a following mouse down, then knows it
    /// has a drag to commit.
    /// </summary>
    private bool _dragInProcess = false;
    /// <summary>
    /// Drag offsets are measured from this point, and it only advances when a step is actually
    /// applied.
    /// </summary>
    private Point _lastPoint;
    /// <summary>
    /// Anchor for drawing: a new rectangle spans from this point to the current pointer.
    /// </summary>
    private Point _mouseDownPoint;
    /// <summary>
    /// Written by FindHit and RefreshMouseCursor; chooses which edges a drag changes.
    /// </summary>
    private HitType _mouseHitType = HitType.None;
    /// <summary>
    /// Border under the current gesture: either the one hit at mouse down or the temporary one
    /// being drawn. Null means no Border has focus.
    /// </summary>
    private Border _hitRectangle;
    #endregion
    #region some enums
    /// <summary>
    /// Part of a Border under the pointer: a band 5 units wide along the edges gives resize
    /// handles, with corners first, and the rest is Body.
    /// </summary>
    private enum HitType
    {
      None,
      Body,
      UpperLeft,
      UpperRight,
      LowerRight,
      LowerLeft,
      Left,
      Right,
      Top,
      Bottom
    };

    /// <summary>
    /// None means hovering only, Select means the drag acts on an existing Border, and Create means
    /// the drag draws a new one.
    /// </summary>
    private enum MouseActivityMode
    {
      None,
      Select,
      Create
    };

    #endregion

    public PdfPresenter()
    {
      InitializeComponent();
    }

    #region methods and events to handle..
    /// <summary>
    /// A value that is not a PageEditor only unsubscribes the old editor and keeps the previous
    /// _editor. The canvas is stored as SavedCanvas only when the editor has none yet.
    /// </summary>
    private void PART_Canvas_OnDataContextChanged(object sender, DependencyPropertyChangedEventArgs e)
    {
      var canvas = (Canvas)sender;
      var oldEditor = e.OldValue as PageEditor;
      if (oldEditor != null && oldEditor.Elements != null)
      {
        oldEditor.Elements.CollectionChanged -= ElementsOnCollectionChanged;
      }
      var newEditor = e.NewValue as PageEditor;
      if (newEditor == null)
      {
        return;
      }
      _editor = newEditor;
      _editor.PdfPresenter = this;
      _editMode = _editor.EditMode;
      if (_editor.Elements != null)
      {
        // Removing before adding keeps a single subscription when the same editor is set again.
        _editor.Elements.CollectionChanged -= ElementsOnCollectionChanged;
        _editor.Elements.CollectionChanged += ElementsOnCollectionChanged;
      }
      if (_editor.SavedCanvas == null)
      {
        _editor.SavedCanvas = canvas;
      }
      // Standard mode is view-only, so the drag handlers are removed.
      if (_editMode == EditMode.Standard)
      {
        MyCanvas.MouseLeftButtonDown -= CanvasMouseDown;
        MyCanvas.MouseMove -= CanvasMouseMove;
        MyCanvas.MouseLeftButtonUp -= CanvasMouseUp;
      }
      else
      {
        // Removing and then adding again stops handlers from stacking when the data context
        // changes more than once.
        MyCanvas.MouseLeftButtonDown -= CanvasMouseDown;
        MyCanvas.MouseMove -= CanvasMouseMove;
        MyCanvas.MouseLeftButtonUp -= CanvasMouseUp;
        MyCanvas.MouseLeftButtonDown += CanvasMouseDown;
        MyCanvas.MouseMove += CanvasMouseMove;
        MyCanvas.MouseLeftButtonUp += CanvasMouseUp;
      }
      // Before layout ActualWidth and ActualHeight are zero, and the field bindings capture them
      // as converter parameters, so rendering waits for Loaded.
      if (!canvas.IsLoaded)
      {
        canvas.Loaded -= CanvasOnLoaded;
        canvas.Loaded += CanvasOnLoaded;
      }
      else
      {
        RenderFields();
      }

    }

    /// <summary>
    /// Redraws while the presenter is inside a Window. Once it is detached, it drops its
    /// subscription so a removed presenter stops reacting to later changes.
    /// </summary>
    public void ElementsOnCollectionChanged(object o, NotifyCollectionChangedEventArgs notifyCollectionChangedEventArgs)
    {
      if (this.GetVisualParent2<Window>() != null)
      {
        RenderFields();
      }
      else
      {
        if (_editor.Elements != null)
        {
          _editor.Elements.CollectionChanged -= ElementsOnCollectionChanged;
        }
      }
    }

    private void CanvasOnLoaded(object sender, RoutedEventArgs routedEventArgs)
    {
      RenderFields();
    }

    /// <summary>
    /// Rebuilds every Border from _editor.GetFields(). Standard mode clears all selections, Create
    /// mode keeps only the first selected field, and Edit mode keeps the selection unchanged.
    /// Example in Create mode: with A and B both selected, A stays selected and B is cleared.
    /// </summary>
    private void RenderFields()
    {
      MyCanvas.Children.Clear();
      var elements = _editor.GetFields();
      if (elements != null)
      {
        bool oneAlreadySelected = false;
        foreach (var element in elements.ToList())
        {
          if (_editMode == EditMode.Standard || (_editMode == EditMode.Create && oneAlreadySelected))
          {
            element.IsSelected = false;
          }
          if (_editMode == EditMode.Create && element.IsSelected)
          {
            oneAlreadySelected = true;
          }
          AddRectangle(element);
        }
      }

      // Invoking an empty action at Render priority waits until queued work of that priority and
      // above has run, so the new Borders are rendered before focus moves.
      MyCanvas.Dispatcher.Invoke(() => { }, System.Windows.Threading.DispatcherPriority.Render);
      // Needed to make key commands available after edit process
      if (_editMode != EditMode.Standard)
      {
        MyCanvas.Focus();
      }
    }
    #endregion

    #region keyboard events
    /// <summary>
    /// Arrow keys move every selected Border by 1 unit, or with Ctrl resize the focused Border.
    /// Ctrl+A selects all except in Create mode, Ctrl+C copies, Ctrl+X cuts, and Ctrl+V pastes
    /// except in Standard mode. Only arrow keys mark the event handled.
    /// </summary>
    private void MyCanvas_OnPreviewKeyDown(object sender, KeyEventArgs e)
    {
      // With Ctrl held, arrow keys resize only a Border whose field is selected; ValidateRec
      // chooses which one.
      var rec = ValidateRec(_hitRectangle);
      switch (e.Key)
      {
        case Key.Left:
          MoveOrResize(rec, -1, 0, -1, 0);
          e.Handled = true;
          break;
        case Key.Right:
          MoveOrResize(rec, 1, 0, 1, 0);
          e.Handled = true;
          break;
        case Key.Up:
          MoveOrResize(rec, 0, -1, 0, -1);
          e.Handled = true;
          break;
        case Key.Down:
          MoveOrResize(rec, 0, 1, 0, 1);
          e.Handled = true;
          break;
        case Key.A:
          if ((Keyboard.Modifiers & ModifierKeys.Control) > 0 && !(_editMode == EditMode.Create))
          {
            AddToSelected(GetRectangles());
          }
          break;
        case Key.C:
          if ((Keyboard.Modifiers & ModifierKeys.Control) > 0)
          {
            _pasteCount = 1;
            SelectedToMyClipboard(GetSelectedRectangles().ToList());
          }
          break;
        case Key.V:
          if ((Keyboard.Modifiers & ModifierKeys.Control) > 0 && !(_editMode == EditMode.Standard))
          {
            ClearSelected();
            // Each paste clears the selection and then adds every clipboard field to the current
            // page as selected.
            foreach (var element in __clipboardList)
            {
              IField newField;
              if (_pasteCount == 0)
              {
                // After a cut the first paste puts back the very field objects that were removed.
                newField = element;
              }
              else
              {
                // On the field's own page Copy gets the count as it is, on another page one less.
                // Example: after Ctrl+C, the first paste passes 1 on the same page and 0 on
                // another page.
                newField = element.Copy(_editor.PageIndex == element.PageIndex ? _pasteCount : _pasteCount == 0 ? _pasteCount : _pasteCount - 1);
              }

              newField.PageIndex = _editor.PageIndex;
              newField.IsSelected = true;
              AddRectangle(newField);
              // Finds the Border just added by comparing its Tag with the new field through
              // Equals.
              var newRectangle = GetSelectedRectangles().FirstOrDefault(x => ((IField)x.Tag).Equals(newField));
              UpdateSelection(newRectangle, true);
            }
            // The next paste passes a count one higher to Copy.
            _pasteCount += 1;
          }
          break;
        case Key.X:
          {
            if ((Keyboard.Modifiers & ModifierKeys.Control) > 0)
            {
              // 0 tells the next paste to reuse the cut objects instead of copying them.
              _pasteCount = 0;
              // Taken as a list before deleting, because GetSelectedRectangles reads
              // MyCanvas.Children lazily and deletion changes that collection.
              var cut = GetSelectedRectangles().ToList();
              SelectedToMyClipboard(cut);
              foreach (var rec1 in cut)
              {
                DeleteRectangle(rec1);
              }
            }

            break;
          }
      }
    }

    /// <summary>
    /// Replaces the clipboard contents with the fields behind the given Borders; Borders without an
    /// IField Tag are skipped.
    /// </summary>
    private void SelectedToMyClipboard(List<Border> selectedRectangles)
    {
      __clipboardList.Clear();
      __clipboardList.AddRange(GetFields(selectedRectangles));
    }

    private IEnumerable<IField> GetFields(IEnumerable<Border> selectedBorders)
    {
      var result = new List<IField>();
      foreach (var border in selectedBorders)
      {
        var field = border.Tag as IField;
        if (field != null)
        {
          result.Add(field);
        }
      }

      return result;
    }

    /// <summary>
    /// Ctrl with a Border resizes only that Border by the width and height offsets. Otherwise,
    /// including Ctrl with a null Border, every selected Border moves by the X and Y offsets. Sizes
    /// and positions reach the fields through the TwoWay bindings.
    /// </summary>
    private void MoveOrResize(Border recForResize, double offsetX, double offsetY, double offsetWidth, double offsetHeight)
    {
      if ((Keyboard.Modifiers & ModifierKeys.Control) > 0 && recForResize != null)
      {
        SetRectangleSize(recForResize, recForResize.Width + offsetWidth, recForResize.Height + offsetHeight);
      }
      else
      {
        MoveRectangles(GetSelectedRectangles(), offsetX, offsetY);
      }
    }

    /// <summary>
    /// Returns rec when its field is selected. If it is not selected but other Borders are, it
    /// returns the first selected one in canvas order. In every other case it returns null.
    /// </summary>
    private Border ValidateRec(Border rec)
    {
      if (rec == null)
      {
        return null;
      }

      var field = rec.Tag as IField;
      if (field == null)
      {
        return null;
      }
      var rectangleCount = GetSelectedRectangles().ToList().Count;
      if (!field.IsSelected)
      {
        if (rectangleCount > 0)
        {
          var first = GetSelectedRectangles();
          if (first == null) return null;
          return first.First();
        }
        return null;
      }
      return rec;
    }
    #endregion

    #region delete key
    /// <summary>
    /// When a selection exists, asks for confirmation, choosing singular or plural wording from the
    /// count, and deletes every selected Border only if the user picks Yes.
    /// </summary>
    private void DeleteSelectedRec_OnKeyUp(object sender, KeyEventArgs e)
    {
      if (e.Key != Key.Delete)
      {
        return;
      }
      if (!GetSelectedRectangles().Any())
      {
        return;
      }
      var questionWord = GetSelectedRectangles().Count() > 1 ? "die Felder" : "das Feld";
      MessageBox.Show(this.TryFindParent<WindowBase>(), $"Möchten Sie {questionWord} löschen?", null, MbIcons.Question, null,
        new MessageBoxButton(MbButtons.Yes, "Ja", button =>
          {
            // Snapshot taken first, since each deletion removes a child from the canvas being
            // enumerated.
            foreach (var rect in GetSelectedRectangles().ToList())
            {
              DeleteRectangle(rect);
            }
          }, null, true
          ),
        new MessageBoxButton(MbButtons.No, "Nein", null, null, false));


      e.Handled = true;
    }
    #endregion

    #region Find hit
    /// <summary>
    /// Tests from the last child back, so the topmost Border among overlapping ones wins. The
    /// cursor follows each test, and _mouseHitType stays None when nothing is hit.
    /// </summary>
    private Border FindHit(Point point)
    {
      _mouseHitType = HitType.None; // Unselect
      foreach (var rect in GetRectangles().Reverse())
      {
        _mouseHitType = GetHitType(rect, point);
        SetMouseCursor(_mouseHitType);
        if (_mouseHitType != HitType.None)
        {
          return rect; // Found
        }
      }

      return null;  // Not found
    }
    #endregion

    #region mouse cursor
    /// <summary>
    /// Unlike FindHit it walks in child order, so over overlapping Borders the cursor follows the
    /// earliest-added one.
    /// </summary>
    private void RefreshMouseCursor(Point point)
    {
      _mouseHitType = HitType.None; // Unselect
      foreach (var rect in GetRectangles())
      {
        _mouseHitType = GetHitType(rect, point);
        SetMouseCursor(_mouseHitType);
        if (_mouseHitType != HitType.None)
        {
          return;
        }
      }
    }

    /// <summary>
    /// Edges are inclusive. Example with a Border at left 100, top 50, size 80x40: (102,52) gives
    /// UpperLeft, (140,88) gives Bottom because 90 - 88 &lt; 5, and (140,70) gives Body.
    /// </summary>
    private HitType GetHitType(Border rect, Point point)
    {
      var left = Canvas.GetLeft(rect);
      var top = Canvas.GetTop(rect);
      var right = left + rect.Width;
      var bottom = top + rect.Height;
      if (point.X < left)
      {
        return HitType.None;
      }

      if (point.X > right)
      {
        return HitType.None;
      }

      if (point.Y < top)
      {
        return HitType.None;
      }

      if (point.Y > bottom)
      {
        return HitType.None;
      }

      // Left and right checks come before top and bottom, so a point near a corner returns the
      // corner and not a side.
      const double delta = 5;
      if (point.X - left < delta)
      {
        if (point.Y - top < delta)
        {
          return HitType.UpperLeft;
        }

        if (bottom - point.Y < delta)
        {
          return HitType.LowerLeft;
        }

        return HitType.Left;
      }

      if (right - point.X < delta)
      {
        if (point.Y - top < delta)
        {
          return HitType.UpperRight;
        }

        if (bottom - point.Y < delta)
        {
          return HitType.LowerRight;
        }

        return HitType.Right;
      }

      if (point.Y - top < delta)
      {
        return HitType.Top;
      }

      if (bottom - point.Y < delta)
      {
        return HitType.Bottom;
      }

      return HitType.Body;
    }

    /// <summary>
    /// During a Create gesture the cursor stays an arrow. The property is assigned only when the
    /// value changes.
    /// </summary>
    private void SetMouseCursor(HitType hitType)
    {
      Cursor desiredCursor = Cursors.Arrow;
      if (_mouseMode != MouseActivityMode.Create)
      {
        switch (hitType)
        {
          case HitType.None:
            desiredCursor = Cursors.Arrow;
            break;
          case HitType.Body:
            desiredCursor = Cursors.ScrollAll;
            break;
          case HitType.UpperLeft:
          case HitType.LowerRight:
            desiredCursor = Cursors.SizeNWSE;
            break;
          case HitType.UpperRight:
          case HitType.LowerLeft:
            desiredCursor = Cursors.SizeNESW;
            break;
          case HitType.Top:
          case HitType.Bottom:
            desiredCursor = Cursors.SizeNS;
            break;
          case HitType.Left:
          case HitType.Right:
            desiredCursor = Cursors.SizeWE;
            break;
        }
      }

      if (Cursor != desiredCursor)
      {
        Cursor = desiredCursor;
      }
    }
    #endregion

    #region mouse events
    /// <summary>
    /// If a drag is still marked in process, this click commits it and ends the gesture without
    /// starting a new one. DetectMouseMode runs before FindHit, so it uses the hit type left by the
    /// last cursor refresh during mouse move.
    /// </summary>
    private void CanvasMouseDown(object sender, MouseButtonEventArgs e)
    {
      _mouseDownPoint = Mouse.GetPosition(MyCanvas);
      if (_dragInProcess)
      {
        CreateOrUpdateRectangle(_hitRectangle);
        _hitRectangle = null;
        _dragInProcess = false;
        return;
      }
      DetectMouseMode();

      _hitRectangle = FindHit(Mouse.GetPosition(MyCanvas));
      // With no Border hit, Create mode clears the selection, and Edit mode clears it unless Ctrl
      // is held. With a Border hit, Create mode selects only that Border. Edit mode toggles it
      // with Ctrl; without Ctrl it selects only that Border unless it is already selected, so a
      // multi-selection can be dragged together.
      if (_mouseMode == MouseActivityMode.Create && _editMode == EditMode.Create)
      {
        ClearSelected();
      }
      else if (_mouseMode == MouseActivityMode.Create && _editMode == EditMode.Edit)
      {
        if ((Keyboard.Modifiers & ModifierKeys.Control) <= 0)
        {
          ClearSelected();
        }
      }
      else if (_mouseMode == MouseActivityMode.Select && _editMode == EditMode.Create)
      {
        SelectOnlyOne(_hitRectangle);
      }
      else if (_mouseMode == MouseActivityMode.Select && _editMode == EditMode.Edit)
      {
        if ((Keyboard.Modifiers & ModifierKeys.Control) > 0)
        {
          if (!GetSelectedRectangles().Contains(_hitRectangle))
          {
            AddToSelected(_hitRectangle);
            
          }
          else
          {
            RemoveFromSelected(_hitRectangle);
          }
        }
        else if (!GetSelectedRectangles().Contains(_hitRectangle))
        {
          SelectOnlyOne(_hitRectangle);
        }
      }

      // Starting point for the first drag offset.
      _lastPoint = Mouse.GetPosition(MyCanvas);
    }

    private void SelectOnlyOne(Border rectangle)
    {
      ClearSelected();
      AddToSelected(rectangle);
    }

    /// <summary>
    /// In Create and Edit modes, hovering over nothing starts drawing and hovering over a Border
    /// starts selecting. Standard mode keeps the current mode, and any other value throws.
    /// </summary>
    private void DetectMouseMode()
    {
      switch (_editMode)
      {
        case EditMode.Create:
          _mouseMode = _mouseHitType == HitType.None ? MouseActivityMode.Create : MouseActivityMode.Select;
          break;
        case EditMode.Edit:
          _mouseMode = _mouseHitType == HitType.None ? MouseActivityMode.Create : MouseActivityMode.Select;
          break;
        case EditMode.Standard:
          break;
        default:
          throw new ArgumentOutOfRangeException();
      }
    }

    /// <summary>
    /// The first move with no focused Border adds a zero-size helper under the pointer; FindHit
    /// checks the newest child first, so the helper becomes the hit Border.
    /// </summary>
    private void CanvasMouseMove(object sender, MouseEventArgs e)
    {
      if (_mouseMode == MouseActivityMode.None)
      {
        RefreshMouseCursor(Mouse.GetPosition(MyCanvas));
      }
      else
      {
        _dragInProcess = true;
        if (!FocusedRectangleExists) // Add new rectangle
        {
          AddHelpRectangle(Mouse.GetPosition(MyCanvas));
          _hitRectangle = FindHit(Mouse.GetPosition(MyCanvas));
        }
        InitRectangleModification();
      }
    }

    /// <summary>
    /// Select mode changes the edges named by the hit type by the offset from _lastPoint. Create
    /// mode spans the area between the mouse-down point and the pointer. Example: down at (10,10),
    /// pointer at (4,30) gives x 4, y 10, width 6, height 20.
    /// </summary>
    private void InitRectangleModification()
    {
      var point = Mouse.GetPosition(MyCanvas);

      var offsetX = point.X - _lastPoint.X;
      var offsetY = point.Y - _lastPoint.Y;
      var newX = Canvas.GetLeft(_hitRectangle);
      var newY = Canvas.GetTop(_hitRectangle);
      var newWidth = _hitRectangle.Width;
      var newHeight = _hitRectangle.Height;

      if (_mouseMode == MouseActivityMode.Select)
      {
        DetermineNewRectangleValues(offsetX, offsetY, ref newX, ref newY, ref newWidth, ref newHeight);
      }
      else
      {
        newX = _mouseDownPoint.X < point.X ? _mouseDownPoint.X : point.X;
        newY = _mouseDownPoint.Y < point.Y ? _mouseDownPoint.Y : point.Y;
        newWidth = Math.Abs(_mouseDownPoint.X - point.X);
        newHeight = Math.Abs(_mouseDownPoint.Y - point.Y);
      }

      // A zero or negative size skips the step and keeps _lastPoint, so the offset builds up into
      // later moves. Example: dragging the right edge of a 3-wide Border by -5 gives -2 and is
      // skipped.
      if (newWidth > 0 && newHeight > 0)
      {
        // A body drag moves all selected Borders. The hit Border is then set to its own computed
        // position, so it moves by the offset only once even when it is selected.
        if (_mouseHitType == HitType.Body)
        {
          MoveRectangles(GetSelectedRectangles(), offsetX, offsetY);
        }
        SetRectanglePosition(_hitRectangle, newX, newY);
        SetRectangleSize(_hitRectangle, newWidth, newHeight);
        // Keeps the shaped Border selected in Create mode; a field-less helper is ignored by
        // UpdateSelection.
        if (_editMode == EditMode.Create)
        {
          AddToSelected(_hitRectangle);
        }

        _lastPoint = point;

      }
    }

    /// <summary>
    /// Moving a left or top edge shifts the origin and shrinks the size by the same amount, so the
    /// opposite edge stays put. Example: an UpperLeft drag of (+5,+3) on 100,50,80x40 gives
    /// 105,53,75x37.
    /// </summary>
    private void DetermineNewRectangleValues(double offsetX, double offsetY, ref double newX, ref double newY,
                  ref double newWidth, ref double newHeight)
    {
      switch (_mouseHitType)
      {
        case HitType.None:
          return;

        case HitType.Body:
          newX = newX + offsetX;
          newY = newY + offsetY;
          break;

        case HitType.UpperLeft:
          newX = newX + offsetX;
          newY = newY + offsetY;
          newWidth = newWidth - offsetX;
          newHeight = newHeight - offsetY;
          break;

        case HitType.UpperRight:
          newY = newY + offsetY;
          newWidth = newWidth + offsetX;
          newHeight = newHeight - offsetY;
          break;

        case HitType.LowerRight:
          newWidth = newWidth + offsetX;
          newHeight = newHeight + offsetY;
          break;

        case HitType.LowerLeft:
          newX = newX + offsetX;
          newWidth = newWidth - offsetX;
          newHeight = newHeight + offsetY;
          break;

        case HitType.Left:
          newX = newX + offsetX;
          newWidth = newWidth - offsetX;
          break;

        case HitType.Right:
          newWidth = newWidth + offsetX;
          break;

        case HitType.Bottom:
          newHeight = newHeight + offsetY;
          break;

        case HitType.Top:
          newY = newY + offsetY;
          newHeight = newHeight - offsetY;
          break;
      }
    }

    /// <summary>
    /// Returns the other Borders lying strictly inside the given one; a shared edge excludes a
    /// Border.
    /// </summary>
    private List<Border> GetIncludedRectangles(Border surrounderRectangle)
    {
      var result = new List<Border>();
      if (surrounderRectangle == null)
      {
        return result;
      }

      var left = Canvas.GetLeft(surrounderRectangle);
      var top = Canvas.GetTop(surrounderRectangle);
      var right = left + surrounderRectangle.Width;
      var bottom = top + surrounderRectangle.Height;

      foreach (var rectangle in GetRectangles().Where(x => !x.Equals(surrounderRectangle)))
      {
        var left1 = Canvas.GetLeft(rectangle);
        var top1 = Canvas.GetTop(rectangle);
        var right1 = left1 + rectangle.Width;
        var bottom1 = top1 + rectangle.Height;

        if (left < left1 && right1 < right && top < top1 && bottom1 < bottom) // Rectangle1 ist in Rectangle (surround..)
        {
          result.Add(rectangle);
        }
      }

      return result;
    }

    private void MoveRectangles(IEnumerable<Border> rectangles, double offsetX, double offsetY)
    {
      foreach (var rectangle in rectangles)
      {
        var left = Canvas.GetLeft(rectangle) + offsetX;
        var top = Canvas.GetTop(rectangle) + offsetY;

        SetRectanglePosition(rectangle, left, top);
      }
    }

    /// <summary>
    /// Focuses the canvas so the key handlers receive input. A click without a drag and without
    /// Ctrl selects only the hit Border, or clears the selection when nothing was hit.
    /// _hitRectangle is kept so arrow keys can resize it.
    /// </summary>
    private void CanvasMouseUp(object sender, MouseButtonEventArgs e)
    {
      MyCanvas.Focus();
      if (_dragInProcess)
      {
        if (FocusedRectangleExists)
        {
          CreateOrUpdateRectangle(_hitRectangle);
        }
      }
      else
      {
        if ((Keyboard.Modifiers & ModifierKeys.Control) <= 0)
        {
          SelectOnlyOne(_hitRectangle);
        }
      }

      _dragInProcess = false;
      _mouseMode = MouseActivityMode.None;
      Cursor = Cursors.Arrow;
    }

    /// <summary>
    /// In Edit mode a drawn area works as a rubber band: it selects the Borders strictly inside it
    /// and removes the helper. In Create mouse mode the helper is replaced by a field Border at
    /// least 20x20; if AddNewRectangle refuses, _hitRectangle becomes null. A resized Border is
    /// also held to at least 20x20.
    /// </summary>
    private void CreateOrUpdateRectangle(Border rectangle)
    {
      if (_editMode == EditMode.Edit && _mouseMode == MouseActivityMode.Create)
      {
        AddToSelected(GetIncludedRectangles(rectangle));
        DeleteRectangle(rectangle);
        return;
      }
      switch (_mouseMode)
      {
        case MouseActivityMode.Create:
          var newRectangle = AddNewRectangle(new Point(Canvas.GetLeft(rectangle), Canvas.GetTop(rectangle)), _editMode == EditMode.Create, Math.Max(20, rectangle.Width), Math.Max(20, rectangle.Height));
          DeleteRectangle(rectangle);
          _hitRectangle = newRectangle;
          break;
        case MouseActivityMode.Select:
          SetRectangleSize(rectangle, Math.Max(20, rectangle.Width), Math.Max(20, rectangle.Height));
          break;
        case MouseActivityMode.None:
          break;
        default:
          throw new ArgumentOutOfRangeException();
      }
    }
    #endregion

    #region add, remove, delete, create etc
    /// <summary>
    /// Temporary Border without a field or bindings, filled with the selection brush in Create mode
    /// and left transparent otherwise, so only its outline shows.
    /// </summary>
    private void AddHelpRectangle(Point point, int width = 0, int height = 0)
    {
      var brush = _editMode == EditMode.Create ? SelectedBrush : Brushes.Transparent;
      var border = CreateRectangle(null, width, height, brush);

      AddToCanvas(border, point.X, point.Y);
    }

    /// <summary>
    /// Converts canvas units to percent through the editor and refuses an origin at or beyond 100%
    /// on either axis. The editor's CreateElementFunc may also return null to refuse. The field
    /// joins Elements only when drawNormalRect is set.
    /// </summary>
    private Border AddNewRectangle(Point point, bool drawNormalRect, double width = 0, double height = 0)
    {
      var actYAbs = point.Y;
      var actXAbs = point.X;

      var xInPerc = _editor.GetXInPercent(actXAbs);
      var yInPerc = _editor.GetYInPercent(actYAbs);
      var wInPerc = _editor.GetWidthInPercent(width);
      var hInPerc = _editor.GetHeightInPercent(height);

      if (xInPerc >= 100 || yInPerc >= 100)
      {
        return null;
      }
      var newField = CreateField(xInPerc, yInPerc, wInPerc, hInPerc, _editor.PageIndex, true);
      if (newField == null)
      {
        return null;
      }
      var brush = drawNormalRect ? SelectedBrush : Brushes.Transparent;
      var border = CreateRectangle(newField, width, height, brush);

      AddToCanvas(border, actXAbs, actYAbs);

      if (drawNormalRect)
      {
        AddFieldToEditorElements(newField);
      }

      return border;
    }

    private IField CreateField(double xInPerc, double yInPerc, double wInPerc, double hInPerc, int pageIndex, bool isSelected)
    {
      return _editor.CreateElementFunc(new RectangleField(xInPerc, yInPerc, wInPerc, hInPerc, pageIndex, isSelected));

    }

    private void AddFieldToEditorElements(IField field)
    {
      _editor.Elements.Add(field);
    }

    /// <summary>
    /// Converts the field's percent values to canvas units through the editor. The field is added
    /// to Elements only if it is not there yet, such as a pasted field.
    /// </summary>
    private void AddRectangle(IField field)
    {
      if (field == null)
      {
        return;
      }

      var actualY = _editor.GetYAbsolut(field);
      var actualX = _editor.GetXAbsolut(field);
      var actualWidth = _editor.GetWidthAbsolut(field);
      var actualHeight = _editor.GetHeightAbsolut(field);
      var rectangle = CreateRectangle(field, actualWidth, actualHeight, field.IsSelected ? SelectedBrush : field.Background);
      AddToCanvas(rectangle, actualX, actualY);
      if (!_editor.Elements.Contains(field))
      {
        AddFieldToEditorElements(field);
      }
    }

    private void AddToCanvas(Border rectangle, double left, double top)
    {
      MyCanvas.Children.Add(rectangle);
      SetRectanglePosition(rectangle, left, top);
    }

    /// <summary>
    /// Half-transparent, focusable Border whose Tag is the field. For a field, four TwoWay bindings
    /// keep Width, Height, Left and Top in step with its percent values, using the canvas size
    /// captured at this moment. Example: on an 800-wide canvas, 25% gives width 200, and dragging
    /// to 240 writes back 30.
    /// </summary>
    private Border CreateRectangle(IField field, double width, double height, Brush brush)
    {
      var border = new Border
      {
        Width = width,
        Height = height,
        Background = brush,
        Opacity = 0.5,
        BorderBrush = field == null ? Brushes.Black : field.Background,
        BorderThickness = new Thickness(2),
        Tag = field,
        Focusable = true,
        Child = field?.GetContent()
      };
      if (field != null)
      {
        var widthBinding = new Binding
        {
          Converter = new ValueConverter(),
          ConverterParameter = MyCanvas.ActualWidth,
          Source = field,
          Path = new PropertyPath("WidthInPercent"),
          Mode = BindingMode.TwoWay
        };

        var heightBinding = new Binding
        {
          Converter = new ValueConverter(),
          ConverterParameter = MyCanvas.ActualHeight,
          Source = field,
          Path = new PropertyPath("HeightInPercent"),
          Mode = BindingMode.TwoWay

        };

        var leftBinding = new Binding
        {
          Converter = new ValueConverter(),
          ConverterParameter = MyCanvas.ActualWidth,
          Source = field,
          Path = new PropertyPath("XInPercent"),
          Mode = BindingMode.TwoWay,
          NotifyOnSourceUpdated = true,
        };

        var topBinding = new Binding
        {
          Converter = new ValueConverter(),
          ConverterParameter = MyCanvas.ActualHeight,
          Source = field,
          Path = new PropertyPath("YInPercent"),
          Mode = BindingMode.TwoWay,
          NotifyOnSourceUpdated = true

        };

        border.SetBinding(WidthProperty, widthBinding);
        border.SetBinding(HeightProperty, heightBinding);
        border.SetBinding(Canvas.LeftProperty, leftBinding);
        border.SetBinding(Canvas.TopProperty, topBinding);
      }

      // Just for nice behaviour
      border.MouseLeftButtonDown += (sender, args) =>
        ((Border)sender).BorderBrush = Brushes.Black;
      // The outline turns black while the button is pressed and returns to the field's color, or
      // dark gray for a helper, on release.
      border.MouseLeftButtonUp += (sender, args) =>
        ((Border)sender).BorderBrush =
        field == null ? Brushes.DarkGray : field.Background;

      return border;
    }

    private void SetRectanglePosition(Border rectangle, double left, double top)
    {
      Canvas.SetLeft(rectangle, left);
      Canvas.SetTop(rectangle, top);
    }

    /// <summary>
    /// Null is ignored. On a field Border the TwoWay bindings carry the new size back into the
    /// field's percent properties.
    /// </summary>
    private void SetRectangleSize(Border rectangle, double width, double height)
    {
      if (rectangle == null)
      {
        return;
      }
      rectangle.SetValue(WidthProperty, width);
      rectangle.SetValue(HeightProperty, height);
    }

    /// <summary>
    /// Removes the Border from the canvas and its Tag field from the editor's Elements.
    /// </summary>
    private void DeleteRectangle(Border rec)
    {
      if (rec == null)
      {
        return;
      }

      MyCanvas.Children.Remove(rec);
      var field = rec.Tag as IField;

      _editor.Elements.Remove(field);
    }

    private void AddToSelected(Border rectangle)
    {
      UpdateSelection(rectangle, true);
    }

    private void AddToSelected(IEnumerable<Border> rectangles)
    {
      foreach (var rectangle in rectangles)
      {
        UpdateSelection(rectangle, true);
      }
    }

    /// <summary>
    /// Lazy: each enumeration reads the current children, which is why callers take a snapshot
    /// before removing any.
    /// </summary>
    private IEnumerable<Border> GetRectangles()
    {
      UIElementCollection childCtrls = MyCanvas.Children;

      foreach (var item in childCtrls)
      {
        yield return item as Border;
      }
    }

    /// <summary>
    /// Selection is read from the fields' IsSelected flags, not from Border colors.
    /// </summary>
    private IEnumerable<Border> GetSelectedRectangles()
    {
      return GetRectangles().Where(x => x.Tag is IField && ((IField)x.Tag).IsSelected);
    }

    private void RemoveFromSelected(Border rectangle)
    {
      UpdateSelection(rectangle, false);
    }

    private void ClearSelected()
    {
      foreach (var item in GetSelectedRectangles())
      {
        UpdateSelection(item, false);
      }
    }

    /// <summary>
    /// Stores the flag in the field and repaints the Border; Borders without a field are left
    /// alone.
    /// </summary>
    private void UpdateSelection(Border rec, bool isSelected)
    {
      if (rec == null)
      {
        return;
      }
      var field = rec.Tag as IField;
      if (field == null)
      {
        return;
      }
      field.IsSelected = isSelected;
      SetRectangleColors(rec, field, isSelected);
    }

    /// <summary>
    /// A selected Border gets the selection fill, and a black outline only if it is the focused
    /// _hitRectangle; otherwise it uses the field's background color.
    /// </summary>
    private void SetRectangleColors(Border border, IField field, bool isSelected)
    {
      border.Background = isSelected ? SelectedBrush : field.Background;
      border.BorderBrush = isSelected && border.Equals(_hitRectangle) ? Brushes.Black :
                      field == null ? Brushes.DarkGray : field.Background;
    }
    #endregion

    #region nested classes
    /// <summary>
    /// The source holds percent and the target holds canvas units, with the canvas extent as
    /// parameter. Example: extent 800 turns 12.5 into 100, and 100 back into 12.5.
    /// </summary>
    private class ValueConverter : IValueConverter
    {
      public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
      {
        return ((double)parameter) * ((double)value) / 100.0;
      }

      public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
      {
        var width = (double)parameter;
        return ((double)value) / width * 100.0;
      }
    }
    #endregion
  }
}
