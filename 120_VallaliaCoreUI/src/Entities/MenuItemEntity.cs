/*
 * Holds the bindable state of one menu entry: header, command and parameter, icon, tooltip,
 * gesture text, and flags for visibility, enablement, checking, separator and staying open. It
 * also holds an ordered list of child entries, so entries form a menu tree. Each property stores
 * its value through the base class's SetProperty. Every constructor chains into the five-argument
 * one, which sets the header, command, tooltip and icon, turns an empty tooltip into null, marks
 * the entry visible and enabled, and appends the given children in order. The constructor taking
 * an optional bool builds a separator with an empty header and no command.
 */
using System;
using System.Collections.Generic;
using System.Windows.Input;

namespace Vallalia.Core.UI.Entities
{
    /// <seealso cref="Vallalia.Core.UI.ViewModels.Bindable" />
    public sealed class MenuItemEntity : Vallalia.Core.UI.ViewModels.Bindable
    {
        public string InputGestureText
        {
            get { return _inputGestureText; }
            set { this.SetProperty(ref _inputGestureText, value); }
        }

        public bool IsVisible
        {
            get { return _isVisible; }
            set { this.SetProperty(ref _isVisible, value); }
        }

        /// <summary>
        /// Gets a value indicating whether this instance is seperator.
        /// </summary>
        /// <value>
        /// <c>true</c> if this instance is seperator; otherwise, <c>false</c>.
        /// </value>
        public bool IsSeperator
        {
            get { return _isSeperator; }
            set { this.SetProperty(ref _isSeperator, value); }
        }

        public bool IsEnabled
        {
            get { return _isEnabled; }
            set { this.SetProperty(ref _isEnabled, value); }
        }
        

        /// <summary>
        /// Gets or sets a value indicating whether [stays open on click].
        /// </summary>
        /// <value>
        ///   <c>true</c> if [stays open on click]; otherwise, <c>false</c>.
        /// </value>
        public bool StaysOpenOnClick
        {
            get { return _staysOpenOnClick; }
            set { this.SetProperty(ref _staysOpenOnClick, value); }
        }

        public bool IsChecked
        {
            get { return _isChecked; }
            set { this.SetProperty(ref _isChecked, value); }
        }

        public bool IsCheckable
        {
            get { return _isCheckable; }
            set { this.SetProperty(ref _isCheckable, value); }
        }

        /// <summary>
        /// The list is created with the field, and the setter is private, so children go into this
        /// same list through Add, as the constructor does.
        /// </summary>
        public IList<MenuItemEntity> MenuItems
        {
            get { return _menuItems; }
            private set { this.SetProperty(ref _menuItems, value); }
        }

        public String Header
        {
            get { return _header; }
            set { this.SetProperty(ref _header, value); }
        }

        public ICommand Command
        {
            get { return _command; }
            set { this.SetProperty(ref _command, value); }
        }

        public object CommandParameter
        {
            get { return _commandParameter; }
            set { this.SetProperty(ref _commandParameter, value); }
        }

        public String Icon
        {
            get { return _icon; }
            set { this.SetProperty(ref _icon, value); }
        }

        public String ToolTip
        {
            get { return _toolTip; }
            set { this.SetProperty(ref _toolTip, value); }
        }

        private IList<MenuItemEntity> _menuItems = new List<MenuItemEntity>();
        private string _header;
        private string _toolTip;
        private ICommand _command;
        private object _commandParameter;
        private String _icon;
        private string _inputGestureText;
        private bool _isChecked;
        private bool _isCheckable;
        private bool _staysOpenOnClick;
        private bool _isEnabled;
        private bool _isVisible;
        private bool _isSeperator;

        /// <summary>
        /// All other constructors chain to this one. A null or empty menues array leaves MenuItems
        /// empty; otherwise the children keep their argument order. IsChecked, IsCheckable,
        /// StaysOpenOnClick and IsSeperator are not set here and stay false.
        /// </summary>
        public MenuItemEntity(string header, ICommand command, string toolTip, string icon, params MenuItemEntity[] menues)
        {

            Header = header;
            Command = command;
            // Empty tooltips become null, so every overload that passes String.Empty ends up with
            // no tooltip. Icon gets no such mapping and stays an empty string in those overloads.
            ToolTip = String.IsNullOrEmpty(toolTip) ? null : toolTip;
            Icon = icon;
            IsVisible = true;

            if (menues != null && menues.Length > 0)
            {
                foreach (MenuItemEntity item in menues)
                    MenuItems.Add(item);
            }
            IsEnabled = true;
        }

        public MenuItemEntity(string header, ICommand command, params MenuItemEntity[] menues)
            : this(header, command, String.Empty, String.Empty, menues)
        {
        }

        public MenuItemEntity(string header, ICommand command, string icon, params MenuItemEntity[] menues)
            : this(header, command, String.Empty, icon, menues)
        {
        }

        public MenuItemEntity(string header, string icon, params MenuItemEntity[] menues)
            : this(header, null, String.Empty, icon, menues)
        {
        }

        public MenuItemEntity(string header, params MenuItemEntity[] menues)
            : this(header, null, String.Empty, String.Empty, menues)
        {
        }

        /// <summary>
        /// Called with no arguments, this builds a separator with an empty header, null command,
        /// null tooltip, empty icon and no children. Passing false gives a blank ordinary entry
        /// instead.
        /// </summary>
        public MenuItemEntity(bool isSeparator = true)
            : this(String.Empty, null, String.Empty, String.Empty)
        {
            IsSeperator = isSeparator;
        }
    }
}
