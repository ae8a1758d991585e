/*
 * Two sealed toolbar item kinds, a button and a menu item, each with constructor overloads that
 * fill in the omitted arguments and pass everything to the ToolbarItem base. A missing tool tip or
 * icon becomes an empty string, a missing command becomes null, and nested items are passed
 * through as given. The menu item adds bindable checked, checkable, stays-open and separator flags
 * whose setters go through SetProperty.
 */
using System.Windows.Input;
using Vallalia.Core.UI.ViewModels;

namespace Vallalia.Core.UI.Entities
{
    public sealed class ToolbarItemButton : ToolbarItem
    {
        public ToolbarItemButton(string header, ICommand command, string toolTip, string icon, params ToolbarItem[] items) : base(header, command, toolTip, icon, items)
        {
        }

        public ToolbarItemButton(string header, ICommand command, params ToolbarItem[] items) : this(header, command, string.Empty, string.Empty, items)
        {
        }

        /// <summary>
        /// The icon argument goes to the fourth base slot, and the tool tip stays empty.
        /// </summary>
        public ToolbarItemButton(string header, ICommand command, string icon, params ToolbarItem[] items) : this(header, command, string.Empty, icon, items)
        {
        }

        /// <summary>
        /// Header-and-icon form with no command, usable for an item that only holds nested items.
        /// </summary>
        public ToolbarItemButton(string header, string icon, params ToolbarItem[] items) : this(header, null, string.Empty, icon, items)
        {
        }

        public ToolbarItemButton(string header, params ToolbarItem[] items) : this(header, null, string.Empty, string.Empty, items)
        {
        }

        /// <summary>
        /// Produces an item with an empty header, tool tip and icon, no command and an empty item
        /// array.
        /// </summary>
        public ToolbarItemButton(bool isSeparator = true) : this(string.Empty, null, string.Empty, string.Empty, new ToolbarItem[] { })
        {
        }
    }

    public sealed class ToolbarItemMenuItem : ToolbarItem
    {
        private bool _isChecked;

        private bool _isCheckable;

        private bool _staysOpenOnClick;

        private bool _isSeperator;

        /// <summary>
        /// Set by the bool-only constructor below; the other constructors leave it false.
        /// </summary>
        public bool IsSeperator
        {
            get => _isSeperator;
            set => SetProperty(ref _isSeperator, value);
        }

        public bool StaysOpenOnClick
        {
            get => _staysOpenOnClick;
            set => SetProperty(ref _staysOpenOnClick, value);
        }

        public bool IsChecked
        {
            get => _isChecked;
            set => SetProperty(ref _isChecked, value);
        }

        public bool IsCheckable
        {
            get => _isCheckable;
            set => SetProperty(ref _isCheckable, value);
        }

        public ToolbarItemMenuItem(string header, ICommand command, string toolTip, string icon, params ToolbarItem[] items) : base(header, command, toolTip, icon, items)
        {
        }

        /// <summary>
        /// Same defaults as the button overloads: an empty tool tip and icon, with the command and
        /// nested items kept.
        /// </summary>
        public ToolbarItemMenuItem(string header, ICommand command, params ToolbarItem[] items) : this(header, command, string.Empty, string.Empty, items)
        {
        }

        public ToolbarItemMenuItem(string header, ICommand command, string icon, params ToolbarItem[] items) : this(header, command, string.Empty, icon, items)
        {
        }

        public ToolbarItemMenuItem(string header, string icon, params ToolbarItem[] items) : this(header, null, string.Empty, icon, items)
        {
        }

        public ToolbarItemMenuItem(string header, params ToolbarItem[] items) : this(header, null, string.Empty, string.Empty, items)
        {
        }

        /// <summary>
        /// Builds an empty item like the button's bool-only constructor, then records the flag.
        /// </summary>
        public ToolbarItemMenuItem(bool isSeparator = true) : this(string.Empty, null, string.Empty, string.Empty, new ToolbarItem[] { })
        {
            // ToolbarItemMenuItem() marks a separator through the default true, while
            // ToolbarItemMenuItem(false) gives a plain empty item.
            IsSeperator = isSeparator;
        }
    }
}
