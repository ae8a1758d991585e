/*
 * Turns a CheckedListBox into a drop-down cell editor for C1FlexGrid, so the user can pick several
 * values that are kept in the cell as one "|"-separated string. AddItems fills the choices from
 * such a string, C1EditorInitialize checks the items found in the cell value, and C1EditorGetValue
 * joins the checked items back.
 */
using C1.Win.C1FlexGrid;
using Vallalia.Common;
using System;
using System.Collections;
using System.ComponentModel;
using System.Drawing.Design;
using System.Windows.Forms;

namespace DrariRia.Controls.Edit
{

    [DesignerCategory("code")]

    class MultiChoiceCheckedListControl : CheckedListBox, IC1EmbeddedEditor
    {
        public MultiChoiceCheckedListControl() : base()
        {
            // A single click toggles the check box, with no separate select-then-check step.
            CheckOnClick = true;
            Width = 200;
            Height = 150;
        }

        public void AddItems(string items)
        {
            // StringSplitOptions.None keeps empty segments, so "a||b" adds an empty item and an
            // empty string adds one empty item.
            foreach (string item in items.Split(new string[] { "|" }, StringSplitOptions.None))
            {
                Items.Add(item);
            }
        }

        public void ClearItems()
        {
            Items.Clear();
        }

        /// <summary>
        /// Exact, case-sensitive match that returns the first index or -1; every item must be a
        /// string for the cast.
        /// </summary>
        private int FindItemIdx(string s)
        {
            for (int i = 0; i < Items.Count; i++)
                if ((string)Items[i] == s)
                    return i;
            return -1;
        }
        #region IC1EmbeddedEditor Members

        string IC1EmbeddedEditor.C1EditorFormat(object value, string mask)
        {
            return string.Empty;
        }

        UITypeEditorEditStyle IC1EmbeddedEditor.C1EditorGetStyle()
        {
            return UITypeEditorEditStyle.DropDown;
        }

        object IC1EmbeddedEditor.C1EditorGetValue()
        {
            string values = string.Empty;
            foreach (string item in CheckedItems )
            {
                values = values.AppendText("|") + item;
            }
            return values;
        }

        void IC1EmbeddedEditor.C1EditorInitialize(object value, IDictionary editorAttributes)
        {
            // The editor instance is reused, so the checks from the previous cell are cleared
            // before the new value is applied.
            ClearSelected();
            for (int i = 0; i < Items.Count; i++)
            {
                SetItemChecked(i, false);
            }
            string text = value as string;
            if (string.IsNullOrEmpty(text))
                return;
            foreach (string item in text.Split(new string[] { "|" }, StringSplitOptions.None))
            {
                int idx = FindItemIdx(item);
                // Values that are not in the item list are dropped without notice.
                if (idx > -1)
                    SetItemChecked(idx, true);
            }
        }

        bool IC1EmbeddedEditor.C1EditorKeyDownFinishEdit(KeyEventArgs e)
        {
            return (e.KeyCode == Keys.Return);
        }

        void IC1EmbeddedEditor.C1EditorUpdateBounds(System.Drawing.Rectangle rc)
        {
            System.Drawing.Point ptNew = rc.Location;
            // For example, at width 200 and a cell 120 wide at X 300, the editor moves to X 220 so
            // its right edge lines up with the cell.
            if (Width > rc.Width)
            {
                // Verschiebe X nach links, wenn Editor breiter als rc.
                ptNew.X -= (Width - rc.Width);
            }
            Location = new System.Drawing.Point(ptNew.X, rc.Bottom);
            Width = Math.Max(Width, rc.Width);
        }

        bool IC1EmbeddedEditor.C1EditorValueIsValid()
        {
            return true;
        }
        #endregion

    }
}
