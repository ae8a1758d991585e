/*
 * Holds the bindable state of one toolbar entry: header, command and parameter, icon, tooltip,
 * gesture text, visibility and enablement. It also holds an ordered list of child entries. Values
 * are stored through the base class's SetProperty. All constructor overloads chain to the
 * five-argument one, which sets the fields, maps an empty tooltip to null, marks the entry visible
 * and enabled, and appends the children in order. Unlike the sealed menu entity, this class can be
 * derived from and has no separator or check state.
 */
using System;
using System.Collections.Generic;
using System.Windows.Input;

namespace Vallalia.Core.UI.Entities
{
    /// <seealso cref="Vallalia.Core.UI.ViewModels.Bindable" />
    public class ToolbarItem : Vallalia.Core.UI.ViewModels.Bindable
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

        public bool IsEnabled
        {
            get { return _isEnabled; }
            set { this.SetProperty(ref _isEnabled, value); }
        }
        

        /// <summary>
        /// The list is created with the field and the setter is private, so children are added to
        /// this same list, as the constructor does.
        /// </summary>
        public IList<ToolbarItem> Items
        {
            get { return _items; }
            private set { this.SetProperty(ref _items, value); }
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

        private IList<ToolbarItem> _items = new List<ToolbarItem>();
        private string _header;
        private string _toolTip;
        private ICommand _command;
        private object _commandParameter;
        private String _icon;
        private string _inputGestureText;
        private bool _isEnabled;
        private bool _isVisible;
        
        
        /// <summary>
        /// A null or empty items array leaves Items empty; otherwise the children keep their
        /// argument order.
        /// </summary>
        public ToolbarItem(string header, ICommand command, string toolTip, string icon, params ToolbarItem[] items)
        {
            Header = header;
            Command = command;
            // The overloads pass String.Empty for the tooltip, so they all end with a null
            // ToolTip, while Icon stays an empty string when it is not given.
            ToolTip = String.IsNullOrEmpty(toolTip) ? null : toolTip;
            Icon = icon;
            IsVisible = true;

            if (items != null && items.Length > 0)
            {
                foreach (ToolbarItem item in items)
                    Items.Add(item);
            }
            IsEnabled = true;
        }

        public ToolbarItem(string header, ICommand command, params ToolbarItem[] items)
            : this(header, command, String.Empty, String.Empty, items)
        {
        }

        public ToolbarItem(string header, ICommand command, string icon, params ToolbarItem[] items)
            : this(header, command, String.Empty, icon, items)
        {
        }

        public ToolbarItem(string header, string icon, params ToolbarItem[] items)
            : this(header, null, String.Empty, icon, items)
        {
        }

        public ToolbarItem(string header, params ToolbarItem[] items)
            : this(header, null, String.Empty, String.Empty, items)
        {
        }
    }
}
