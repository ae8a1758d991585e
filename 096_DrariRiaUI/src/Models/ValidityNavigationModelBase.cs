/*
 * Base for time-period navigation. Every action and query is a replaceable delegate that defaults
 * to a no-op, false or null, so a view can call it before it is wired. An error counter blocks
 * navigation and raises an event when it changes.
 */
using System;
using Vallalia.Common.Ui.Utils.Notifications;

namespace DrariRia.UI.Models
{
    public abstract class ValidityNavigationModelBase
    {
        public Action<DateTime?> Insert { get; set; } = x => { };

        public Action<DateTime?> Edit { get; set; } = x => { };

        public Func<DateTime?> ValidityDate { get; set; } = () => default;

        public Action Remove { get; set; } = () => { };

        public Action ToPreviousItem { get; set; } = () => { };

        public Action ToNextItem { get; set; } = () => { };

        public Action<DateTime> SetCurrentItem { get; set; } = d => { };

        public Func<bool> HasPrevious { get; set; } = () => false;
        public Func<bool> HasNext { get; set; } = () => false;

        public Func<string> ValidityText { get; set; } = () => null;

        /// <summary>
        /// The view sets this counter. The event fires only on an actual change, with the new
        /// count, so setting the same value twice raises it once.
        /// </summary>
        private int _currentErrors;

        public bool HasCurrentErrors => CurrentErrorsCount > 0;

        public int CurrentErrorsCount
        {
            get => _currentErrors;
            set
            {
                if (_currentErrors != value)
                {
                    _currentErrors = value;
                    CurrentErrorsChanged?.Invoke(value);
                }
            }
        }

        public event Action<int> CurrentErrorsChanged;
    }
}
