/*
 * Bundles an error counter that raises an event on change with settable delegates for inserting,
 * editing and removing items, stepping between them and selecting one by date. Each delegate
 * starts as a no-op or returns false or null, so calling it before assignment has no effect.
 */
using System;

namespace DrariRia.UI.Models
{
    public class ValidityRangeNavigationModel
    {
        private int _currentErrors = 0;

        /// <summary>
        /// Derived from the counter, so it never needs its own notification.
        /// </summary>
        public bool HasCurrentErrors
        {
            get { return CurrentErrorsCount > 0; }
        }

        public event Action<int> CurrentErrorsChanged;

        /// <summary>
        /// Gets or sets the number of current errors.
        /// </summary>
        /// <value>The current errors count.</value>
        public int CurrentErrorsCount
        {
            get { return _currentErrors; }
            set
            {
                // Assigning the current value again raises no event, so handlers only see real
                // changes.
                if (_currentErrors != value)
                {
                    _currentErrors = value;
                    if (CurrentErrorsChanged != null) this.CurrentErrorsChanged(value);
                }
            }
        }

        public Action<DateTime?> Insert { get; set; } = (date) => { };
        public Action<DateTime?> Edit { get; set; } = (date) => { };
        public Action Remove { get; set; } = () => { };
        public Action ToPreviousItem { get; set; } = () => { };
        public Action ToNextItem { get; set; } = () => { };
        public Action<DateTime> SetCurrentItem { get; set; } = (date) => { };
        /// <summary>
        /// Previous and next navigation report unavailable until these are assigned.
        /// </summary>
        public Func<bool> HasPrevious { get; set; } = () => false;
        public Func<bool> HasNext { get; set; } = () => false;
        public Func<string> ValidityText { get; set; } = () => null;
        public Action NotifyItemChanged { get; set; } = () => { };
    }
}
