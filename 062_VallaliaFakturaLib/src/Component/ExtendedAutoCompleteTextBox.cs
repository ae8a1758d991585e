using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using Vallalia.FakturaLib.Component.AutoComplete;

namespace Vallalia.FakturaLib.Component
{
    /// <summary>Text box that asks for suggestions (DoSearch) while the user types and shows its Items in a popup
    /// list (Trigger); a chosen entry's value becomes the text.</summary>
    public class ExtendedAutoCompleteTextBox : ExtendedTextBox
    {
        public ExtendedAutoCompleteTextBox(System.ComponentModel.IContainer container) : this()
        {
            container?.Add(this);
        }

        private readonly ToolStripDropDown _popup = new ToolStripDropDown { AutoClose = true, Padding = Padding.Empty };
        private readonly ListBox _list = new ListBox { IntegralHeight = false };

        public ExtendedAutoCompleteTextBox()
        {
            _popup.Items.Add(new ToolStripControlHost(_list) { Margin = Padding.Empty, Padding = Padding.Empty, AutoSize = false });
            _list.Click += (s, e) => Choose();
            _list.KeyDown += (s, e) => { if (e.KeyCode == Keys.Enter) Choose(); };
        }

        public List<AutoCompleteEntry> Items { get; } = new List<AutoCompleteEntry>();

        public int PopupWidth { get; set; } = 200;
        public Point PopupOffset { get; set; }
        public BorderStyle PopupBorderStyle { get => _list.BorderStyle; set => _list.BorderStyle = value; }
        public Color PopupSelectionBackColor { get; set; } = SystemColors.Highlight;
        public Color PopupSelectionForeColor { get; set; } = SystemColors.HighlightText;

        public event EventHandler DoSearch;

        /// <summary>Shows the current Items below the box (nothing when there are none).</summary>
        public void Trigger()
        {
            _popup.Close();
            if (Items.Count == 0) return;
            _list.Items.Clear();
            _list.Items.AddRange(Items.ToArray());
            var host = (ToolStripControlHost)_popup.Items[0];
            host.Size = new Size(PopupWidth, Math.Min(Items.Count, 10) * _list.ItemHeight + 4);
            _popup.Show(this, new Point(PopupOffset.X, Height + PopupOffset.Y));
            // Mono places the hosted list below its host, outside the popup; it belongs at the host's origin
            _list.Location = Point.Empty;
        }

        protected override void OnTextChanged(System.EventArgs e)
        {
            base.OnTextChanged(e);
            if (Focused && !ReadOnly) DoSearch?.Invoke(this, System.EventArgs.Empty);
        }

        protected override void OnKeyDown(KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Down && _popup.Visible) { _list.Focus(); if (_list.SelectedIndex < 0 && _list.Items.Count > 0) _list.SelectedIndex = 0; e.Handled = true; }
            base.OnKeyDown(e);
        }

        private void Choose()
        {
            if (!(_list.SelectedItem is AutoCompleteEntry entry)) return;
            _popup.Close();
            Text = entry.Value;
            Focus();
            SelectAll();
        }
    }
}
