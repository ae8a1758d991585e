/*
 * Design-time editor that edits a flags enum through a drop-down checked list, with one entry per
 * standard value of the property's converter. EditValue hands the current value to a reusable
 * EditorUI, opens it through the editor service and waits until the drop-down closes. Checking or
 * unchecking an entry updates the combined value, and the new value is returned unless Escape was
 * pressed. Values are handled as Int32 bit masks.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Design;
using System.Windows.Forms;

namespace Vallalia.ComponentModel.Design
{
    using Design = System.Windows.Forms.Design;

    public class FlagsEnumEditor : UITypeEditor
    {
        /// <summary>
        /// Created on first use and reused for later edits by this editor instance.
        /// </summary>
        private EditorUI editor;

        public FlagsEnumEditor()
        {
        }

        public override UITypeEditorEditStyle GetEditStyle(ITypeDescriptorContext context)
        {
            return UITypeEditorEditStyle.DropDown;
        }

        public override bool IsDropDownResizable
        {
            get { return false; }
        }

        public override object EditValue(ITypeDescriptorContext context, IServiceProvider provider, object value)
        {
            // Without a provider or an editor service the value is returned unchanged.
            if (provider != null)
            {
                Design.IWindowsFormsEditorService editorService = (Design.IWindowsFormsEditorService)provider.GetService(typeof(Design.IWindowsFormsEditorService));
                if (editorService == null)
                {
                    return value;
                }

                if (editor == null)
                {
                    editor = new EditorUI();
                }

                TypeConverter converter = null;
                if (context != null && context.PropertyDescriptor != null)
                {
                    converter = context.PropertyDescriptor.Converter;
                }

                // DropDownControl blocks until the drop-down closes; EndEdit then reports whether
                // the edit is kept.
                editor.BeginEdit(editorService, converter, (Enum)value);
                editorService.DropDownControl(editor);
                object val = editor.Value;
                if (editor.EndEdit())
                {
                    value = val;
                }
            }

            return value;
        }

        /// <summary>
        /// Checked list tied to one edit session: BeginEdit must run before it is shown and EndEdit
        /// after it closes.
        /// </summary>
        private class EditorUI : CheckedListBox
        {
            public EditorUI()
            {
                this.CheckOnClick = true;
                this.BorderStyle = BorderStyle.None;
                this.DisplayMember = "Text";
                this.AutoSize = true;
            }

            private bool escapePressed;
            private object enumValue;
            private Design.IWindowsFormsEditorService editorService;
            private TypeConverter converter;
            private Type enumType;

            /// <summary>
            /// Setting a new value re-checks every item from its bits. The equality check at the
            /// start ends the recursion, since SetItemChecked raises OnItemCheck, which sets Value
            /// again with the same number.
            /// </summary>
            public object Value
            {
                get { return enumValue; }
                set
                {
                    if (Convert.ToInt32(enumValue) == Convert.ToInt32(value))
                    {
                        return;
                    }

                    enumValue = value;

                    int flags = Convert.ToInt32(enumValue);

                    for (int i = 0; i < this.Items.Count; i++)
                    {
                        int flag = Convert.ToInt32(((EnumItem)this.Items[i]).Value);
                        bool check;
                        // A zero entry is checked only when the whole value is zero; any other
                        // entry needs all its bits set. Example: value 3 checks entries 1, 2 and a
                        // combined entry 3, and unchecks 0 and 4.
                        if (flag == 0 && flags != 0)
                        {
                            check = false;
                        }
                        else
                        {
                            check = ((flags & flag) == flag);
                        }

                        this.SetItemChecked(i, check);
                    }
                }
            }

            /// <summary>
            /// Uses the property's converter when one is given, otherwise the enum type's, and
            /// rebuilds the items from its standard values.
            /// </summary>
            internal void BeginEdit(Design.IWindowsFormsEditorService editorService, TypeConverter converter, Enum value)
            {
                this.editorService = editorService;
                if (converter == null)
                {
                    this.converter = TypeDescriptor.GetConverter(value);
                }
                else
                {
                    this.converter = converter;
                }

                this.escapePressed = false;
                this.enumValue = value;
                this.enumType = value.GetType();

                // Reset so that ResizeMe computes the size for the new items.
                this.MinimumSize = Size.Empty;

                this.CreateItems();
            }
            /// <summary>
            /// Drops the editor service and returns false when Escape ended the session, so the
            /// caller keeps the old value.
            /// </summary>
            internal bool EndEdit()
            {
                editorService = null;
                return !escapePressed;
            }

            protected override bool ProcessDialogKey(Keys keyData)
            {
                // Only a plain Escape, without Shift, Ctrl or Alt, counts as a cancel; the key is
                // still passed on to the base.
                if (((keyData & (Keys.Shift | Keys.Control | Keys.Alt)) == 0) && ((keyData & Keys.KeyCode) == Keys.Escape))
                {
                    escapePressed = true;
                }

                return base.ProcessDialogKey(keyData);
            }

            /// <summary>
            /// Runs before the check state changes, so the flag is applied from ice.NewValue, not
            /// from the current state.
            /// </summary>
            protected override void OnItemCheck(ItemCheckEventArgs ice)
            {
                bool set = ice.NewValue == CheckState.Checked;
                EnumItem ei = (EnumItem)this.Items[ice.Index];
                SetFlag(ei.Value, set);
                base.OnItemCheck(ice);
            }

            protected override void OnFontChanged(EventArgs e)
            {
                base.OnFontChanged(e);

                ResizeMe();
            }

            /// <summary>
            /// The minimum height is one item height per entry.
            /// </summary>
            private void ResizeMe()
            {
                this.MinimumSize = new Size(0, this.ItemHeight * this.Items.Count);
            }

            private void CreateItems()
            {
                ICollection values = converter.GetStandardValues();

                this.BeginUpdate();
                this.Items.Clear();
                if (values != null && values.Count > 0)
                {
                    int flags = Convert.ToInt32(enumValue);
                    foreach (var v in values)
                    {
                        EnumItem item = new EnumItem(converter.ConvertToString(v), v);
                        int itemFlag = (int)v;

                        bool check;
                        // Initial check states follow the same zero-entry rule as the Value
                        // setter.
                        if (itemFlag == 0 && flags != 0)
                        {
                            check = false;
                        }
                        else
                        {
                            check = ((itemFlag & flags) == itemFlag);
                        }
                        this.Items.Add(item, check);
                    }
                }

                this.EndUpdate();

                ResizeMe();
            }

            /// <summary>
            /// Checking the zero entry sets the value to zero, which unchecks all the others.
            /// Otherwise the bits are ORed in and, when unchecking, XORed out again. Example: value
            /// 7 with entry 3 unchecked gives 7|3 = 7, then 7^3 = 4.
            /// </summary>
            private void SetFlag(object flag, bool set)
            {
                int flg = Convert.ToInt32(flag);
                if ((flg == 0) && set)
                {
                    Value = flag;
                    return;
                }

                int val = Convert.ToInt32(enumValue) | flg;
                if (!set)
                {
                    val ^= flg;
                }

                Value = Enum.ToObject(this.enumType, val);
            }
        }

        /// <summary>
        /// List entry pairing display text with the enum value; ToString returns the text.
        /// </summary>
        private struct EnumItem
        {
            public string Text;
            public object Value;

            internal EnumItem(string text, object value)
            {
                this.Text = text;
                this.Value = value;
            }

            public override string ToString()
            {
                return this.Text;
            }
        }
    }

}
