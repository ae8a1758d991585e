// Stand-in for ComponentOne C1FlexGrid (C1.Win.C1FlexGrid): the drop-down editor of cells whose style or column has a DataMap or a ComboList of items.
using System;
using System.Collections;
using System.Globalization;
using System.Windows.Forms;

namespace C1.Win.C1FlexGrid
{
    public partial class C1FlexGridBase
    {
        /// <summary>An item of the drop-down: the value stored and the text shown.</summary>
        sealed class ListItem
        {
            public ListItem(object key, string text) { Key = key; Text = text; }
            public object Key { get; }
            public string Text { get; }
            public override string ToString() => Text;
        }

        /// <summary>
        /// The drop-down a cell is edited with: the entries of its DataMap (the key is stored), else the items of its ComboList
        /// ("a|b|c"; a leading "|" leaves the text editable). Null for a cell with neither, and for the button lists "..." and
        /// "|...", which the text editor takes.
        /// </summary>
        ComboBox ListEditor(int row, int col)
        {
            var style = GetCellStyleDisplay(row, col);
            var map = style.DataMap ?? Cols[col].DataMap;
            var list = style.ComboList ?? Cols[col].ComboList;
            if (map == null && (string.IsNullOrEmpty(list) || list == "..." || list == "|...")) return null;
            bool editable = map == null && list.StartsWith("|", StringComparison.Ordinal);
            var box = new ComboBox { DropDownStyle = editable ? ComboBoxStyle.DropDown : ComboBoxStyle.DropDownList };
            if (map != null)
                foreach (DictionaryEntry entry in map) box.Items.Add(new ListItem(entry.Key, Convert.ToString(entry.Value, CultureInfo.CurrentCulture)));
            else
                foreach (var item in (editable ? list.Substring(1) : list).Split('|')) box.Items.Add(new ListItem(item, item));
            // the item of the cell's value (or, failing that, of its shown text) is the chosen one
            object value = GetData(row, col);
            string text = GetDataDisplay(row, col);
            int index = -1;
            for (int i = 0; i < box.Items.Count && index < 0; i++) if (Equals(((ListItem)box.Items[i]).Key, value)) index = i;
            for (int i = 0; i < box.Items.Count && index < 0; i++) if (((ListItem)box.Items[i]).Text == text) index = i;
            box.SelectedIndex = index;
            if (editable && index < 0) box.Text = text;
            return box;
        }

        /// <summary>What a drop-down commits: the chosen item's key, the typed text of an editable list, else the cell's value as it was.</summary>
        object ListValue(ComboBox box, int row, int col)
        {
            if (box.SelectedItem is ListItem item && (box.DropDownStyle == ComboBoxStyle.DropDownList || box.Text == item.Text)) return item.Key;
            return box.DropDownStyle == ComboBoxStyle.DropDownList ? GetData(row, col) : box.Text;
        }
    }
}
