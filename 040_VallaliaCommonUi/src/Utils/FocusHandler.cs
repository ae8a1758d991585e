/*
 * Attached properties that move keyboard focus in WPF windows using two separate schemes.
 * FieldJumpOnEnter walks the element tree itself: Return and Shift+Return go to the next or
 * previous flagged control, and Home and End go to the first or last one. The walk stops at jump
 * gates, and PageUp, PageDown and Ctrl+Home/End hop between numbered input areas. FocusNextOnEnter
 * instead hands Return to WPF's own MoveFocus traversal. Before either scheme moves focus, it
 * pushes pending binding values to their sources, stops if the element then has validation errors,
 * and lets an optional EnterHandler consume the key. FocusFirstElement, FocusOnStartup and
 * FocusName set initial focus after load or whenever a view model's FocusField names the element.
 */
using Vallalia.Common.Ui.Controls;
using Vallalia.Common.Ui.Interfaces;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Data;
using System.Windows.Input;
using System.Windows.Threading;

namespace Vallalia.Common.Ui.Utils
{
    /// <summary>
    /// Static holder for the attached properties and the shared search helpers used by all the
    /// focus schemes below.
    /// </summary>
    public static class FocusHandler
    {
        #region FieldJumpAcceptReturn

        /// <summary>
        /// Has no change callback, so setting it hooks nothing. It is read only by
        /// ValidateAcceptReturn: when true, a plain Return in an ITextInput inserts a newline there
        /// instead of jumping.
        /// </summary>
        public static readonly DependencyProperty FieldJumpAcceptReturnProperty = DependencyProperty.RegisterAttached(
            "FieldJumpAcceptReturn", typeof(bool), typeof(FocusHandler));

        public static bool GetFieldJumpAcceptReturn(FrameworkElement element)
        {
            return (bool)element.GetValue(FieldJumpAcceptReturnProperty);
        }

        public static void SetFieldJumpAcceptReturn(FrameworkElement element, bool value)
        {
            element.SetValue(FieldJumpAcceptReturnProperty, value);
        }

        #endregion FieldJumpAcceptReturn

        #region FieldJumpOnEnter

        /// <summary>
        /// Does two jobs: its change callback hooks the key handlers, and its value marks the
        /// controls that FindNextFieldJumpControl and FindLastFieldJumpControl may land on.
        /// FocusNextElement and FocusPreviousElement refuse to run on elements where it is true.
        /// </summary>
        public static readonly DependencyProperty FieldJumpOnEnterProperty = DependencyProperty.RegisterAttached(
            "FieldJumpOnEnter", typeof(bool), typeof(FocusHandler), new PropertyMetadata(FieldJumpOnEnterOnPropertyChanged));

        public static bool GetFieldJumpOnEnter(FrameworkElement element)
        {
            return (bool)element.GetValue(FieldJumpOnEnterProperty);
        }

        public static void SetFieldJumpOnEnter(FrameworkElement element, bool value)
        {
            element.SetValue(FieldJumpOnEnterProperty, value);
        }

        #endregion FieldJumpOnEnter

        #region Methods

        /// <summary>
        /// Hooks key handling when the flag becomes true. The DataGrid lookup runs only at this
        /// moment, so the grid gets its preview handler only if the element already has a DataGrid
        /// ancestor when the value is set.
        /// </summary>
        private static void FieldJumpOnEnterOnPropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (!(d is FrameworkElement element))
            {
                return;
            }

            // autocompletion und autosuggestion in eigenen Klassen behandeln
            if (element is AutoCompletionTextBox || element is AutoSuggestionTextBox)
            {
                return;
            }

            // Unsubscribing first is a no-op when nothing was attached, and it keeps repeated true
            // assignments from stacking duplicate KeyUp handlers.
            element.KeyUp -= FieldJumpOnEnterOnKeyUp;

            if (!(bool)e.NewValue)
            {
                return;
            }

            element.KeyUp += FieldJumpOnEnterOnKeyUp;

            DataGrid dataGrid = element.GetVisualParent<DataGrid>();
            if (dataGrid == null)
            {
                return;
            }

            // Several flagged cells can share one grid; removing before adding leaves exactly one
            // PreviewKeyDown handler per grid.
            dataGrid.PreviewKeyDown -= FieldJumpDataGridOnPreviewKeyDown;
            dataGrid.PreviewKeyDown += FieldJumpDataGridOnPreviewKeyDown;
        }

        /// <summary>
        /// Marks every key that maps to a jump direction as handled in the tunnelling phase. This
        /// keeps the grid's own KeyDown handling of Return, Home, End, PageUp and PageDown from
        /// running. The jump itself happens later, on the element's KeyUp. The check runs for any
        /// child of the grid, flagged or not.
        /// </summary>
        private static void FieldJumpDataGridOnPreviewKeyDown(object sender, KeyEventArgs args)
        {
            FieldJumpDirection direction = GetFieldJumpDirectionByKeyEventArgs(args);
            args.Handled = direction != FieldJumpDirection.None;
        }

        /// <summary>
        /// Passes false for validation because this handler is attached only while FieldJumpOnEnter
        /// is true on the sender.
        /// </summary>
        private static void FieldJumpOnEnterOnKeyUp(object sender, KeyEventArgs args)
        {
            if (!(sender is FrameworkElement element))
            {
                return;
            }

            FieldJumpDirection direction = GetFieldJumpDirectionByKeyEventArgs(args);
            if (direction != FieldJumpDirection.None)
            {
                element.FieldJumping(false, direction);
            }
        }

        /// <summary>
        /// Modifiers are compared for exact equality. Shift+Return gives Previous, while
        /// Ctrl+Return and Ctrl+Shift+Return give Next. Ctrl+Home gives FirstBlock, but
        /// Ctrl+Shift+Home gives First. PageUp and PageDown ignore modifiers. Any other key gives
        /// None.
        /// </summary>
        private static FieldJumpDirection GetFieldJumpDirectionByKeyEventArgs(KeyEventArgs args)
        {
            switch (args.Key)
            {
                case Key.Return:
                    if (Keyboard.Modifiers != ModifierKeys.Shift)
                    {
                        return FieldJumpDirection.Next;
                    }

                    return FieldJumpDirection.Previous;

                case Key.Home:
                    if (Keyboard.Modifiers != ModifierKeys.Control)
                    {
                        return FieldJumpDirection.First;
                    }

                    return FieldJumpDirection.FirstBlock;

                case Key.End:
                    if (Keyboard.Modifiers != ModifierKeys.Control)
                    {
                        return FieldJumpDirection.Last;
                    }

                    return FieldJumpDirection.LastBlock;

                case Key.PageUp:
                    return FieldJumpDirection.PreviousBlock;

                case Key.PageDown:
                    return FieldJumpDirection.NextBlock;

                default:
                    return FieldJumpDirection.None;
            }
        }

        /// <summary>
        /// Returns true only when a control was focused, or when BlockJumping reports success. It
        /// returns false when the newline was inserted, when validation fails, or when the enter
        /// handler consumed the key. The order matters: bindings are flushed before the error
        /// check, so the check sees errors from the value just typed.
        /// </summary>
        public static bool FieldJumping(this FrameworkElement fe, bool validateFieldJumpOnEnterProperty, FieldJumpDirection direction)
        {
            if (fe is null)
            {
                return false;
            }

            if (validateFieldJumpOnEnterProperty && !(bool)fe.GetValue(FieldJumpOnEnterProperty))
            {
                return false;
            }

            // Only Next can be absorbed as a newline. ValidateAcceptReturn also requires no
            // modifiers, so Ctrl+Return still leaves a multi-line field.
            if (direction == FieldJumpDirection.Next && ValidateAcceptReturn(fe))
            {
                return false;
            }

            // Flushes values whose UpdateSourceTrigger has not fired yet (for example a LostFocus
            // binding on a TextBox), so the validation and the enter handler see the current text.
            UpdateBindingsForDependencyObject(fe);

            if (System.Windows.Controls.Validation.GetHasError(fe))
            {
                return false;
            }

            // A missing handler yields null, which is not true, so the jump continues. A handler
            // returning true keeps focus where it is.
            if (GetEnterHandler(fe)?.HandleEnter(fe, GetEnterHandlerParameter(fe)) == true)
            {
                return false;
            }

            if (direction == FieldJumpDirection.NextBlock
                || direction == FieldJumpDirection.PreviousBlock
                || direction == FieldJumpDirection.FirstBlock
                || direction == FieldJumpDirection.LastBlock)
            {
                return fe.BlockJumping(direction);
            }

            // behind is the subtree already searched, and root is the container whose later
            // children are searched next. The first pass has root == behind == fe, which returns
            // false at once. After that, root climbs one parent per pass and searches the siblings
            // that follow the previous root.
            DependencyObject behind = fe;
            DependencyObject root = fe;
            do
            {
                switch (direction)
                {
                    case FieldJumpDirection.Next:
                        {
                            if (FindNextFieldJumpControl(root, behind, false))
                            {
                                return true;
                            }
                        }
                        break;

                    case FieldJumpDirection.Previous:
                        {
                            if (FindNextFieldJumpControl(root, behind, true))
                            {
                                return true;
                            }
                        }
                        break;
                }

                // For First and Last the switch does nothing, so the loop only climbs to the
                // nearest jump gate or to the top of the tree. That container becomes the scope
                // for the final search.
                behind = root;
                if (root.IsJumpGate())
                {
                    break;
                }

                root = WpfHelper.GetParentObject(root);
            } while (root != null);

            // root is non-null only when the loop broke at a gate; otherwise it ran off the top
            // and behind holds the topmost ancestor. Either way, root ?? behind is the scope used
            // for wrapping.
            switch (direction)
            {
                case FieldJumpDirection.Previous:
                case FieldJumpDirection.Last:
                    {
                        FrameworkElement lastFieldJumpControl = FindLastFieldJumpControl(root ?? behind);
                        if (lastFieldJumpControl != null)
                        {
                            FocusFoundFrameworkElement(lastFieldJumpControl);
                            return true;
                        }
                    }
                    break;

                case FieldJumpDirection.Next:
                case FieldJumpDirection.First:
                    // When nothing lies after fe, Next wraps to the first flagged control in the
                    // scope. For example, Return on the last field of a block returns to that
                    // block's first field.
                    return FindNextFieldJumpControl(root ?? behind, null, false);
            }

            return false;
        }

        /// <summary>
        /// Finds fe's own block number, collects every enabled numbered block in the window ordered
        /// by number, and calls FieldJumping(First) on the target block. Every numbered block is a
        /// jump gate, so that call stops climbing at the block and searches only inside it.
        /// </summary>
        private static bool BlockJumping(this FrameworkElement fe, FieldJumpDirection direction)
        {
            if (fe is null)
            {
                return false;
            }

            // Enter von einer Eingabekontrolle in einem Block abfragen -> benachbarten Block anspringen
            DependencyObject obj = fe;
            int? blockNumber;
            do
            {
                // Takes the nearest ancestor, including fe itself, that has a number. If the walk
                // reaches the top with none, blockNumber stays null, meaning fe lies outside every
                // block.
                blockNumber = (int?)obj.GetValue(InputAreaNumberProperty);
                if (blockNumber != null)
                {
                    break;
                }

                obj = WpfHelper.GetParentObject(obj);
            } while (obj != null);

            // OrderBy is stable, so blocks that share a number keep the order in which
            // FindChildren yields them. Disabled blocks are left out, but fe's own block number
            // still serves as a numeric reference even if that block is disabled.
            var blocks = fe.GetParent<Window>()
                .FindChildren<DependencyObject>()
                .WithPropertyValue<int?>(InputAreaNumberProperty, x => x.HasValue)
                .WithPropertyValue<bool>(UIElement.IsEnabledProperty, x => x)
                .OfType<FrameworkElement>()
                .Select(x => new { Element = x, Number = (int)x.GetValue(InputAreaNumberProperty) })
                .OrderBy(x => x.Number)
                .ToList();

            switch (blocks.Count)
            {
                case 0:
                    return false;

                case 1:
                    // With a single block the direction is ignored: from outside, any block key
                    // enters it; from inside, nothing happens.
                    if (blockNumber != null)
                    {
                        // Springen innerhalb eines einzelnen Blocks verhindern
                        return false;
                    }

                    return blocks.Select(x => x.Element).First().FieldJumping(false, FieldJumpDirection.First);

                default:
                    switch (direction)
                    {
                        case FieldJumpDirection.FirstBlock:
                            return blocks.Select(x => x.Element).First().FieldJumping(false, FieldJumpDirection.First);

                        case FieldJumpDirection.LastBlock:
                            // LastBlock lands on the first field of the last block, not its last
                            // field.
                            return blocks.Select(x => x.Element).Last().FieldJumping(false, FieldJumpDirection.First);

                        case FieldJumpDirection.NextBlock:
                            {
                                // Example with blocks 1, 3 and 7. From block 3, NextBlock goes to
                                // 7 and PreviousBlock goes to 1. From block 7, NextBlock finds
                                // nothing and returns false, with no wraparound. From outside any
                                // block, both keys go to block 1.
                                if (blockNumber == null)
                                {
                                    goto case FieldJumpDirection.FirstBlock;
                                }

                                var element = blocks
                                    .Where(x => x.Number > blockNumber.Value)
                                    .Select(x => x.Element)
                                    .FirstOrDefault();
                                return element != null && element.FieldJumping(false, FieldJumpDirection.First);
                            }

                        case FieldJumpDirection.PreviousBlock:
                            {
                                if (blockNumber == null)
                                {
                                    goto case FieldJumpDirection.FirstBlock;
                                }

                                var element = blocks
                                    .Where(x => x.Number < blockNumber.Value)
                                    .Select(x => x.Element)
                                    .LastOrDefault();
                                return element != null && element.FieldJumping(false, FieldJumpDirection.First);
                            }

                        default:
                            return false;
                    }
            }
        }

        /// <summary>
        /// Asserts that if <see cref="FieldJumpAcceptReturnProperty"/> is set and no other modifiers are pressed and
        /// element is an <see cref="ITextInput"/>, a new line will be inserted at the current cursor position. In that
        /// case true will be returned.
        /// </summary>
        /// <param name="fe">The focus element.</param>
        /// <returns>True if the return key should be accepted, false otherwise.</returns>
        private static bool ValidateAcceptReturn(DependencyObject fe)
        {
            // Example: Text "ab" with the caret at 1 becomes "a" + NewLine + "b", and the caret
            // moves to 1 + NewLine.Length. Empty or null text becomes just NewLine, with the caret
            // placed after it.
            if (!(bool)fe.GetValue(FieldJumpAcceptReturnProperty) || Keyboard.Modifiers != ModifierKeys.None ||
                !(fe is ITextInput textBox))
            {
                return false;
            }

            int selectionStart = textBox.SelectionStart;
            textBox.Text = string.IsNullOrEmpty(textBox.Text) ? Environment.NewLine : textBox.Text.Insert(textBox.SelectionStart, Environment.NewLine);
            textBox.SelectionStart = selectionStart + Environment.NewLine.Length;

            return true;
        }

        /// <summary>
        /// Only locally set values are enumerated, so bindings applied through styles or templates
        /// are not refreshed. BindingOperations.GetBinding returns null for MultiBinding and
        /// PriorityBinding, so those are skipped as well.
        /// </summary>
        private static void UpdateBindingsForDependencyObject(FrameworkElement target)
        {
            if (target == null)
            {
                throw new ArgumentNullException(nameof(target));
            }

            LocalValueEnumerator localEnumerator = target.GetLocalValueEnumerator();
            while (localEnumerator.MoveNext())
            {
                LocalValueEntry entry = localEnumerator.Current;
                if (!BindingOperations.IsDataBound(target, entry.Property))
                {
                    continue;
                }

                Binding binding = BindingOperations.GetBinding(target, entry.Property);
                if (binding == null)
                {
                    continue;
                }

                // Default mode counts as two-way only when the property's metadata says
                // BindsTwoWayByDefault, as TextBox.Text does. TwoWay pushes to the source only,
                // because of the else-if below. A Default binding that is not two-way by default
                // gets neither update.
                bool updateSources = binding.Mode == BindingMode.OneWayToSource || binding.Mode == BindingMode.TwoWay || (binding.Mode == BindingMode.Default && entry.Property.GetMetadata(target.GetType()) is FrameworkPropertyMetadata { BindsTwoWayByDefault: true });
                bool updateTargets = binding.Mode == BindingMode.OneWay || binding.Mode == BindingMode.TwoWay;

                if (updateSources)
                {
                    target.GetBindingExpression(entry.Property)?.UpdateSource();
                }
                else if (updateTargets)
                {
                    target.GetBindingExpression(entry.Property)?.UpdateTarget();
                }
            }
        }

        /// <summary>
        /// Depth-first search under parent for the first enabled, visible, flagged and focusable
        /// control after startBehind. It focuses that control and returns true. A null startBehind
        /// searches all children. A disabled or hidden parent skips its whole subtree.
        /// </summary>
        private static bool FindNextFieldJumpControl(DependencyObject parent, DependencyObject startBehind, bool searchBackward)
        {
            if (parent == null)
            {
                throw new ArgumentNullException(nameof(parent));
            }

            // Keeps the search from entering the subtree it came from; FieldJumping's first pass
            // relies on this.
            if (Equals(parent, startBehind))
            {
                return false;
            }

            if (parent is IInputElement inputElement && !inputElement.IsEnabled)
            {
                return false;
            }

            if (!(parent is FrameworkElement element) || element.Visibility != Visibility.Visible)
            {
                return false;
            }

            bool found = startBehind == null;
            // Backward search reverses each level's children, and the recursion reverses again at
            // every depth, so the visually last nested control is met first.
            IEnumerable<FrameworkElement> children = WpfHelper.GetChildObjects(parent).OfType<FrameworkElement>();
            if (searchBackward)
            {
                children = children.Reverse();
            }

            foreach (FrameworkElement current in children)
            {
                if (!found)
                {
                    // Children up to and including startBehind are skipped. startBehind itself is
                    // never examined, only marks where examination begins.
                    found |= Equals(startBehind, current);
                    continue;
                }

                if (!current.IsEnabled || current.Visibility != Visibility.Visible)
                {
                    continue;
                }

                // The flag is checked before the gate test, so a flagged gate can itself receive
                // focus.
                if ((bool)current.GetValue(FieldJumpOnEnterProperty) && CanFocusFoundFrameworkElement(current))
                {
                    FocusFoundFrameworkElement(current);
                    return true;
                }

                // An unflagged gate ends the whole search with false. The search neither enters
                // the gate nor continues with siblings after it, which makes the gate a wall for
                // Next and Previous.
                if (current.IsJumpGate())
                {
                    return false;
                }

                if (FindNextFieldJumpControl(current, null, searchBackward))
                {
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Scans children forward and keeps overwriting found, so the last match in document order
        /// wins, and a match deeper in a child replaces the child itself. Example: A flagged, then
        /// panel B holding flagged C, then gate D gives C, or D if D is flagged.
        /// </summary>
        private static FrameworkElement FindLastFieldJumpControl(DependencyObject root)
        {
            if (root == null)
            {
                throw new ArgumentNullException(nameof(root));
            }

            if (root is IInputElement inputElement && !inputElement.IsEnabled)
            {
                return null;
            }

            if (!(root is FrameworkElement element) || element.Visibility != Visibility.Visible)
            {
                return null;
            }

            IEnumerable<FrameworkElement> children = WpfHelper.GetChildObjects(root).OfType<FrameworkElement>();
            FrameworkElement found = null;
            foreach (FrameworkElement current in children)
            {
                if (!current.IsEnabled || current.Visibility != Visibility.Visible)
                {
                    continue;
                }

                if ((bool)current.GetValue(FieldJumpOnEnterProperty) && CanFocusFoundFrameworkElement(current))
                {
                    found = current;
                }

                if (current.IsJumpGate())
                {
                    // Scanning stops at the first gate child: the gate can still be recorded
                    // above, but neither it nor any later sibling is searched.
                    break;
                }

                FrameworkElement fe = FindLastFieldJumpControl(current);
                if (fe != null)
                {
                    found = fe;
                }
            }

            return found;
        }

        /// <summary>
        /// Read-only ITextInput controls are rejected here, but the searches still descend into
        /// them, since only the gate test stops recursion.
        /// </summary>
        private static bool CanFocusFoundFrameworkElement(DependencyObject item)
        {
            if (item is IInputElement inputElement && !inputElement.IsEnabled)
            {
                return false;
            }

            if (item is ITextInput textInput && textInput.IsReadOnly)
            {
                return false;
            }

            return item is FrameworkElement element && element.Visibility == Visibility.Visible;
        }

        /// <summary>
        /// Selects every enabled TabItem above the control, so a field on a hidden tab gets its tab
        /// shown. Focus is then deferred at Background priority, which runs after layout and render
        /// work. The newly shown tab content is therefore laid out before BringIntoView and Focus
        /// run.
        /// </summary>
        private static void FocusFoundFrameworkElement(FrameworkElement item)
        {
            if (item == null)
            {
                throw new ArgumentNullException(nameof(item));
            }

            DependencyObject b = WpfHelper.GetParentObject(item);
            if (b != null)
            {
                DependencyObject parent;
                do
                {
                    if (b is TabItem { IsEnabled: true } tabItem)
                    {
                        tabItem.IsSelected = true;
                    }

                    parent = WpfHelper.GetParentObject(b);
                    b = parent;
                } while (parent != null);
            }

            item.Dispatcher.BeginInvoke(new Action(() => { item.BringIntoView(); item.Focus(); }), DispatcherPriority.Background);
        }

        #endregion Methods

        #region IsJumpGate

        /// <summary>
        /// Marks a container that field searches do not cross; IsJumpGate below also treats any
        /// numbered input area as a gate.
        /// </summary>
        public static readonly DependencyProperty IsJumpGateProperty = DependencyProperty.RegisterAttached(
            "IsJumpGate", typeof(bool), typeof(FocusHandler));

        public static bool GetIsJumpGate(FrameworkElement element)
        {
            return (bool)element.GetValue(IsJumpGateProperty);
        }

        public static void SetIsJumpGate(FrameworkElement element, bool value)
        {
            element.SetValue(IsJumpGateProperty, value);
        }

        #endregion IsJumpGate

        /// <summary>
        /// A null item is never a gate. Any non-null InputAreaNumber counts, even without
        /// IsJumpGate, so every block confines field jumps.
        /// </summary>
        public static bool IsJumpGate(this DependencyObject item)
        {
            return item != null && ((bool)item.GetValue(IsJumpGateProperty)
                                    || item.GetValue(InputAreaNumberProperty) != null);
        }

        #region FocusNextOnEnter

        /// <summary>
        /// Left, Right, Backwards and Forwards are aliases sharing the values of Previous and Next,
        /// so switches name only the canonical members. None is placed at 255, outside the run of
        /// real directions.
        /// </summary>
        public enum FieldJumpDirection
        {
            Next,
            Previous,
            First,
            Last,

            NextBlock,
            PreviousBlock,
            FirstBlock,
            LastBlock,

            Left = Previous,
            Right = Next,
            Backwards = Previous,
            Forwards = Next,

            None = 255,
        }

        /// <summary>
        /// The alternative scheme: Return hands traversal to WPF's MoveFocus instead of the tree
        /// search above.
        /// </summary>
        public static readonly DependencyProperty FocusNextOnEnterProperty = DependencyProperty.RegisterAttached(
            "FocusNextOnEnter", typeof(bool), typeof(FocusHandler), new PropertyMetadata(FocusNextOnEnterOnPropertyChanged));

        public static bool GetFocusNextOnEnter(FrameworkElement element)
        {
            return (bool)element.GetValue(FocusNextOnEnterProperty);
        }

        public static void SetFocusNextOnEnter(FrameworkElement element, bool value)
        {
            element.SetValue(FocusNextOnEnterProperty, value);
        }

        /// <summary>
        /// Same unhook-then-hook pattern as FieldJumpOnEnter, applied to both KeyUp and
        /// PreviewKeyDown so repeated sets never double up.
        /// </summary>
        private static void FocusNextOnEnterOnPropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (!(d is FrameworkElement element))
            {
                return;
            }

            // autocompletion und autosuggestion in eigenen Klassen behandeln
            if (element is AutoCompletionTextBox || element is AutoSuggestionTextBox)
            {
                return;
            }

            element.KeyUp -= FocusNextOnEnterOnKeyUp;
            element.PreviewKeyDown -= FocusNextOnEnterOnKeyPreviewDown;

            if (!(bool)e.NewValue)
            {
                return;
            }

            element.KeyUp += FocusNextOnEnterOnKeyUp;
            element.PreviewKeyDown += FocusNextOnEnterOnKeyPreviewDown;
        }

        /// <summary>
        /// A plain Return in an AcceptsReturn text box is left for the newline. With any modifier
        /// it moves focus, and FocusPreviousOrNextElement then picks the direction from Shift.
        /// </summary>
        private static void FocusNextOnEnterOnKeyUp(object sender, KeyEventArgs e)
        {
            if (!(sender is FrameworkElement element))
            {
                return;
            }

            if (e.Key != Key.Enter && e.Key != Key.Return)
            {
                return;
            }

            if ((sender as TextBoxBase)?.AcceptsReturn == true && Keyboard.Modifiers == ModifierKeys.None)
            {
                return;
            }

            if (GetEnterHandler(element)?.HandleEnter(element, GetEnterHandlerParameter(element)) == true)
            {
                return;
            }

            element.FocusPreviousOrNextElement(false);
        }

        private static void FocusNextOnEnterOnKeyPreviewDown(object sender, KeyEventArgs e)
        {
            if (!(sender is TextBoxBase textBox))
            {
                return;
            }

            // Ctrl+Return in a multi-line text box is marked handled before the box sees it, so no
            // newline is typed. KeyUp still fires and moves focus forward.
            if (textBox.AcceptsReturn && e.Key == Key.Return && Keyboard.Modifiers == ModifierKeys.Control)
            {
                e.Handled = true;
            }
        }

        /// <summary>
        /// Only exactly Shift goes backward; every other modifier state, including none, goes
        /// forward.
        /// </summary>
        internal static bool FocusPreviousOrNextElement(this FrameworkElement element, bool validateFocusNextOnEnterProperty)
        {
            if (Keyboard.Modifiers == ModifierKeys.Shift)
            {
                return element.FocusPreviousElement(validateFocusNextOnEnterProperty);
            }

            return element.FocusNextElement(validateFocusNextOnEnterProperty);
        }

        /// <summary>
        /// A null element, or one with FieldJumpOnEnter true, returns false because (bool?) null or
        /// true is not false, so field jumping takes precedence over this scheme. The move starts
        /// from the element that actually has keyboard focus when it is a FrameworkElement, such as
        /// a composite control's inner box. It returns true once the request is issued, whatever
        /// MoveFocus reports.
        /// </summary>
        public static bool FocusNextElement(this FrameworkElement element, bool validateFocusNextOnEnterProperty)
        {
            if ((bool?)element?.GetValue(FieldJumpOnEnterProperty) != false)
            {
                return false;
            }

            if (validateFocusNextOnEnterProperty && !(bool)element.GetValue(FocusNextOnEnterProperty))
            {
                return false;
            }

            UpdateBindingsForDependencyObject(element);

            if (System.Windows.Controls.Validation.GetHasError(element))
            {
                return false;
            }

            (Keyboard.FocusedElement as FrameworkElement ?? element).MoveFocus(new TraversalRequest(FocusNavigationDirection.Next));

            return true;
        }

        /// <summary>
        /// Mirror of FocusNextElement, requesting FocusNavigationDirection.Previous instead.
        /// </summary>
        public static bool FocusPreviousElement(this FrameworkElement element, bool validateFocusNextOnEnterProperty)
        {
            if ((bool?)element?.GetValue(FieldJumpOnEnterProperty) != false)
            {
                return false;
            }

            if (validateFocusNextOnEnterProperty && !(bool)element.GetValue(FocusNextOnEnterProperty))
            {
                return false;
            }

            UpdateBindingsForDependencyObject(element);

            if (System.Windows.Controls.Validation.GetHasError(element))
            {
                return false;
            }

            (Keyboard.FocusedElement as FrameworkElement ?? element).MoveFocus(new TraversalRequest(FocusNavigationDirection.Previous));

            return true;
        }

        #endregion FocusNextOnEnter

        #region FocusFirstElement

        /// <summary>
        /// Reacts only when set to true on a Window; on other elements the callback does nothing.
        /// </summary>
        public static readonly DependencyProperty FocusFirstElementProperty = DependencyProperty.RegisterAttached(
            "FocusFirstElement", typeof(bool), typeof(FocusHandler), new PropertyMetadata(FocusFirstElementOnPropertyChanged));

        public static bool GetFocusFirstElement(FrameworkElement element)
        {
            return (bool)element.GetValue(FocusFirstElementProperty);
        }

        public static void SetFocusFirstElement(FrameworkElement element, bool value)
        {
            element.SetValue(FocusFirstElementProperty, value);
        }

        /// <summary>
        /// Does nothing if any focusable element has FocusOnStartup set. Otherwise it takes the
        /// first focusable, enabled, visible, non-read-only element flagged for either navigation
        /// scheme. During loading it sets the window's FocusedElement attached value; afterwards it
        /// focuses directly through FocusFoundFrameworkElement.
        /// </summary>
        public static void FocusFirstElement(Window window, bool isLoading)
        {
            if (window == null)
            {
                throw new ArgumentNullException(nameof(window));
            }

            if (window.FindChildren<UIElement>().Where(x => x.Focusable).WithPropertyValue<bool>(FocusOnStartupProperty, x => x).Any())
            {
                // do not bother if there is some "SetFocusOnStartup" somewhere
                return;
            }

            FrameworkElement element = window.FindChildren<UIElement>()
                .Where(x => x.Focusable)
                .WithPropertyValue<bool>(UIElement.IsEnabledProperty, x => x)
                .WithPropertyValue<Visibility>(UIElement.VisibilityProperty, x => x == Visibility.Visible)
                .WithPropertyValue<bool>(TextBoxBase.IsReadOnlyProperty, x => !x)
                .WithAnyPropertyValue(new List<ValueTuple<DependencyProperty, Func<object, bool>>>
                {
                    new(FocusNextOnEnterProperty, x => (bool)x),
                    new(FieldJumpOnEnterProperty, x => (bool)x)
                })
                .OfType<FrameworkElement>()
                .FirstOrDefault();
            if (element == null)
            {
                return;
            }

            if (isLoading)
            {
                window.SetValue(System.Windows.Input.FocusManager.FocusedElementProperty, element);
            }
            else
            {
                FocusFoundFrameworkElement(element);
            }
        }

        /// <summary>
        /// Before load, a Loaded handler is added that queues the search at ApplicationIdle, after
        /// the window's content has been built. On an already loaded window the search runs at
        /// once.
        /// </summary>
        private static void FocusFirstElementOnPropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (!(bool)e.NewValue)
            {
                return;
            }

            if (!(d is Window window))
            {
                return;
            }

            if (!window.IsLoaded)
            {
                window.Loaded += (o, a) =>
                {
                    window.Dispatcher.BeginInvoke(DispatcherPriority.ApplicationIdle, new Action(() => FocusFirstElement(window, true)));
                };
            }
            else
            {
                FocusFirstElement(window, false);
            }
        }

        #endregion FocusFirstElement

        #region InputAreaNumber

        /// <summary>
        /// Numbers an input area for block jumps. Null, the default, means the element is not a
        /// block; any value also makes it a jump gate.
        /// </summary>
        public static readonly DependencyProperty InputAreaNumberProperty = DependencyProperty.RegisterAttached(
            "InputAreaNumber", typeof(int?), typeof(FocusHandler));

        public static int? GetInputAreaNumber(FrameworkElement element)
        {
            return (int?)element.GetValue(InputAreaNumberProperty);
        }

        public static void SetInputAreaNumber(FrameworkElement element, int? value)
        {
            element.SetValue(InputAreaNumberProperty, value);
        }

        #endregion InputAreaNumber

        #region FocusOnStartup

        public static DependencyProperty FocusOnStartupProperty = DependencyProperty.RegisterAttached(
            "FocusOnStartup", typeof(bool), typeof(FocusHandler), new PropertyMetadata(FocusOnStartupOnPropertyChanged));

        public static bool GetFocusOnStartup(FrameworkElement element)
        {
            return (bool)element.GetValue(FocusOnStartupProperty);
        }

        public static void SetFocusOnStartup(FrameworkElement element, bool value)
        {
            element.SetValue(FocusOnStartupProperty, value);
        }

        /// <summary>
        /// If the element's window is not loaded yet, focus is recorded as the window's
        /// FocusedElement once it loads and idles. If it is loaded, or the element has no window at
        /// all, the element is focused right away.
        /// </summary>
        private static void FocusOnStartupOnPropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (!(bool)e.NewValue)
            {
                return;
            }

            if (!(d is FrameworkElement element))
            {
                return;
            }

            Window window = Window.GetWindow(element);
            if (window?.IsLoaded == false)
            {
                window.Loaded += (o, a) =>
                {
                    window.Dispatcher.BeginInvoke(DispatcherPriority.ApplicationIdle, new Action(() => window.SetValue(System.Windows.Input.FocusManager.FocusedElementProperty, element)));
                };
            }
            else
            {
                FocusFoundFrameworkElement(element);
            }
        }

        #endregion FocusOnStartup

        #region EnterHandler

        /// <summary>
        /// Consulted by FieldJumping and by the FocusNextOnEnter KeyUp handler before any move.
        /// Returning true from HandleEnter consumes the key, and EnterHandlerParameter is passed
        /// through unchanged.
        /// </summary>
        public static readonly DependencyProperty EnterHandlerProperty = DependencyProperty.RegisterAttached(
            "EnterHandler", typeof(IFocusHandlerEnterHandler), typeof(FocusHandler));

        public static IFocusHandlerEnterHandler GetEnterHandler(FrameworkElement element)
        {
            return (IFocusHandlerEnterHandler)element.GetValue(EnterHandlerProperty);
        }

        public static void SetEnterHandler(FrameworkElement element, IFocusHandlerEnterHandler value)
        {
            element.SetValue(EnterHandlerProperty, value);
        }

        public static readonly DependencyProperty EnterHandlerParameterProperty = DependencyProperty.RegisterAttached(
            "EnterHandlerParameter", typeof(object), typeof(FocusHandler));

        public static object GetEnterHandlerParameter(FrameworkElement element)
        {
            return element.GetValue(EnterHandlerParameterProperty);
        }

        public static void SetEnterHandlerParameter(FrameworkElement element, object value)
        {
            element.SetValue(EnterHandlerParameterProperty, value);
        }

        #endregion EnterHandler

        #region FocusName

        /// <summary>
        /// Name compared against the data context's FocusField; when they match, the element takes
        /// focus.
        /// </summary>
        public static readonly DependencyProperty FocusNameProperty =
            DependencyProperty.RegisterAttached("FocusName", typeof(string), typeof(FocusHandler),
                new PropertyMetadata(FocusNameChanged));

        /// <summary>
        /// Holds one delegate pair per element, so later unsubscribes use the very instances that
        /// were added. Keys are held weakly, so an entry does not keep its element alive.
        /// </summary>
        private static readonly ConditionalWeakTable<FrameworkElement, Tuple<PropertyChangedEventHandler, DependencyPropertyChangedEventHandler>> FocusNameHandlers = new();

        private static void FocusNameChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (!(d is FrameworkElement element))
            {
                return;
            }

            // The factory runs only on the first change for an element; later changes reuse that
            // pair, whose local functions capture this same element.
            Tuple<PropertyChangedEventHandler, DependencyPropertyChangedEventHandler> handlers = FocusNameHandlers.GetValue(element,
                _ => Tuple.Create<PropertyChangedEventHandler, DependencyPropertyChangedEventHandler>(FocusViewModelPropertyChanged, FocusElementDataContextChanged));

            // Clearing the name detaches from DataContextChanged and from the current focus model.
            if (string.IsNullOrEmpty(GetFocusName(element)))
            {
                element.DataContextChanged -= handlers.Item2;

                if (element.DataContext is IFocusHandlerFocusModel obsoleteFocusModel)
                {
                    obsoleteFocusModel.PropertyChanged -= handlers.Item1;
                }
            }
            else
            {
                // Remove-then-add keeps exactly one subscription when the name changes from one
                // non-empty value to another.
                element.DataContextChanged -= handlers.Item2;
                element.DataContextChanged += handlers.Item2;

                if (element.DataContext is IFocusHandlerFocusModel newFocusModel)
                {
                    newFocusModel.PropertyChanged -= handlers.Item1;
                    newFocusModel.PropertyChanged += handlers.Item1;
                }
            }

            void FocusViewModelPropertyChanged(object sender, PropertyChangedEventArgs args)
            {
                if (args.PropertyName != nameof(IFocusHandlerFocusModel.FocusField) ||
                    element.DataContext is not IFocusHandlerFocusModel viewModel
                )
                {
                    return;
                }

                // The comparison is an ordinary string equality between the element's FocusName
                // and the model's current FocusField.
                if (GetFocusName(element) == viewModel.FocusField)
                {
                    element.Dispatcher
                        .Delay(TimeSpan.FromMilliseconds(50),
                            el => //Die Verzögerung dient dazu, dass der Focus auch wirklich in der View gesetzt wird und nicht Initial vom MainView oder einem anderen Parent Element abgefangen wird
                            {
                                if (!(el.Parent is FrameworkElement parent))
                                {
                                    // element wurde schon entfernt
                                    el.Focus();
                                    return;
                                }

                                // Climbs the logical Parent chain to the topmost ancestor, whose
                                // focus scope then reports the element that currently has focus.
                                while (parent.Parent is FrameworkElement frameworkElement)
                                {
                                    parent = frameworkElement;
                                }

                                FrameworkElement focusedElement = System.Windows.Input.FocusManager.GetFocusedElement(parent) as FrameworkElement;

                                // The composite text boxes keep focus on an inner text box, so
                                // that inner box is compared. Skipping Focus when it already has
                                // focus avoids refocusing and moving the caret.
                                switch (el)
                                {
                                    case AutoCompletionTextBox autoCompletionTextBox:
                                        if (autoCompletionTextBox.InternalTextBox != focusedElement)
                                        {
                                            el.Focus();
                                        }
                                        return;

                                    case AutoCompleteTextbox autoCompleteTextbox:
                                        if (autoCompleteTextbox.TextBox != focusedElement)
                                        {
                                            el.Focus();
                                        }
                                        return;

                                    case AutoSuggestionTextBox autoSuggestionTextBox:
                                        if (autoSuggestionTextBox.InternalTextBox != focusedElement)
                                        {
                                            el.Focus();
                                        }
                                        return;
                                    default:

                                        {
                                            if (!ReferenceEquals(el, focusedElement))
                                            {
                                                el.Focus();
                                            }
                                        }
                                        return;
                                }
                            }, element);
                }
            }

            // Moves the subscription from the old focus model to the new one; the new model is
            // subscribed only while a FocusName is still set.
            void FocusElementDataContextChanged(object sender, DependencyPropertyChangedEventArgs args)
            {
                if (args.OldValue is IFocusHandlerFocusModel oldFocusModel)
                {
                    oldFocusModel.PropertyChanged -= FocusViewModelPropertyChanged;
                }

                if (args.NewValue is IFocusHandlerFocusModel focusModel && !string.IsNullOrEmpty(GetFocusName(element)))
                {
                    focusModel.PropertyChanged += FocusViewModelPropertyChanged;
                }
            }
        }

        public static string GetFocusName(FrameworkElement element)
        {
            return (string)element.GetValue(FocusNameProperty);
        }

        public static void SetFocusName(FrameworkElement element, string value)
        {
            element.SetValue(FocusNameProperty, value);
        }

        #endregion FocusName
    }
}
