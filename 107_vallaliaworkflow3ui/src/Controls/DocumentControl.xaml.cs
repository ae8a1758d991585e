/*
 * Keeps five expanders and the integer ExpandedItem property in step in both directions. Opening
 * an expander writes its index to ExpandedItem, and an outside write to ExpandedItem opens the
 * expander at that index. The _ceaseFire flag stops the first direction from feeding back into the
 * second. PageUp and PageDown move the open section one step, wrapping at both ends. Other
 * key-downs are offered to a WorkflowItemModel data context.
 */
using Vallalia.Common.Ui;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using vallalia.workflow3.ui.Models;

namespace vallalia.workflow3.ui.Controls
{
    /// <summary>
    /// Interaction logic for DocumentControl.xaml
    /// </summary>
    internal sealed partial class DocumentControl : UserControl
    {
        #region Public Static Fields

        /// <summary>
        /// The default -1 means no section is chosen, and ExpandedItemChanged ignores any value
        /// outside the list's index range.
        /// </summary>
        public static readonly DependencyProperty ExpandedItemProperty = DependencyProperty.Register("ExpandedItem",
                                                                                                      typeof (int),
                                                                                                      typeof (DocumentControl),
                                                                                                      new
                                                                                                      PropertyMetadata(-1, ExpandedItemChanged));
        #endregion

        #region Fields

        /// <summary>
        /// True only while ExpanderEx_Expanded writes ExpandedItem itself, so the change callback
        /// does not act again on a section the user has just opened.
        /// </summary>
        private bool _ceaseFire;

        private readonly List<Vallalia.Common.Ui.Controls.ExpanderEx> _expanders = new List<Vallalia.Common.Ui.Controls.ExpanderEx>();

        #endregion
        #region Ctor

        public DocumentControl()
        {
            InitializeComponent();
            // List order, not the names, fixes each index: Expander3 is 0, Expander2 is 1, and
            // Expander4 to Expander6 are 2 to 4.
            _expanders.Add(Expander3);
            _expanders.Add(Expander2);
            _expanders.Add(Expander4);
            _expanders.Add(Expander5);
            _expanders.Add(Expander6);
            foreach (var exp in _expanders)
            {
                exp.Expanded += ExpanderEx_Expanded;
            }
        }

        #endregion

        #region Public Properties

        public int ExpandedItem
        {
            // The getter is private, so outside code can only write this value or bind to it.
            private get { return (int)GetValue(ExpandedItemProperty); }
            set { SetValue(ExpandedItemProperty, value); }
        }

        #endregion

        #region Private Static Methods

        private static void ExpandedItemChanged(DependencyObject dependencyObject,
                                                DependencyPropertyChangedEventArgs dependencyPropertyChangedEventArgs)
        {
            var dc = dependencyObject as DocumentControl;
            if (dc == null)
            {
                return;
            }
            if (dc._ceaseFire)
            {
                return;
            }
            // Out-of-range values, including the default -1, are dropped without opening or
            // closing anything.
            if (dc.ExpandedItem < 0 || dc.ExpandedItem > dc._expanders.Count - 1)
            {
                return;
            }
            dc._expanders[dc.ExpandedItem].IsExpanded = true;
        }

        #endregion

        #region Private Methods

        private void ExpanderEx_Expanded(object sender, RoutedEventArgs e)
        {
            // Reports the lowest-index open expander, not necessarily the sender: with items 1 and
            // 3 both open, ExpandedItem becomes 1.
            for (var i = 0; i < _expanders.Count; i++)
            {
                if (!_expanders[i].IsExpanded)
                {
                    continue;
                }
                _ceaseFire = true;
                ExpandedItem = i;
                _ceaseFire = false;
                return;
            }
            // Reached only when none is open; -1 fails the range check in the callback, so it
            // needs no _ceaseFire guard.
            ExpandedItem = -1;
        }

        private void Expander_OnExpanded(object sender, RoutedEventArgs e)
        {
        }

        protected override void OnPreviewKeyUp(KeyEventArgs e)
        {
            // Key.Prior and Key.Next are the PageUp and PageDown keys.
            if (e.Key == Key.Prior || e.Key == Key.Next)
            {
                // find current selected
                var current = _expanders.FirstOrDefault(ex => ex.IsExpanded)
                              ?? (e.Key == Key.Next ? _expanders.Last() : _expanders.First());

                // what is the next 
                var index = _expanders.IndexOf(current) + (e.Key == Key.Next ? 1 : -1);
                // Wrap-around with five expanders and none open: PageDown starts from the last
                // (index 4), gets 5 and wraps to 0; PageUp starts from the first, gets -1 and
                // wraps to 4.
                if (index == -1)
                {
                    index = _expanders.Count - 1;
                }
                else if (index == _expanders.Count)
                {
                    index = 0;
                }

                _expanders[index].IsExpanded = true;

                // Marked handled so the base class does not act on these keys as well.
                e.Handled = true;
                return;
            }
            base.OnPreviewKeyUp(e);
        }

        private void OnPreviewKeyDown(object sender, KeyEventArgs e)
        {
            // Any other data context leaves the key untouched, and HandleKey decides whether the
            // model consumed it.
            var model = DataContext as WorkflowItemModel;
            if (model == null)
            {
                return;
            }
            if (model.HandleKey(e))
            {
                e.Handled = true;
            }
        }

        #endregion
    }
}
