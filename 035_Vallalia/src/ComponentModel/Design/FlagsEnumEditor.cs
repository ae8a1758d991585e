/*
 * Property-grid editor that shows a [Flags] enum value as a drop-down checked list, with one item
 * per standard value of the type converter. EditValue prepares a cached EditorUI with BeginEdit
 * and opens it through the Windows Forms editor service. After the drop-down closes, it reads the
 * edited Value and returns it only if EndEdit reports that Escape was not pressed. Checking an
 * item goes through OnItemCheck and SetFlag, which recompute the combined value; the Value setter
 * then resyncs the check marks.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Design;
using System.Windows.Forms;
using System.Windows.Forms.Design;

namespace Vallalia.ComponentModel.Design
{
    /// <summary>
    /// Implements a UITypeEditor for editing enum
    /// fields marked with the [Flags] attribute.
    /// </summary>
    public class FlagsEnumEditor : UITypeEditor
    {
        /// <summary>
        /// Created on the first edit and reused for later edits by this editor instance; BeginEdit
        /// resets its state each time.
        /// </summary>
        private EditorUI editor;

        public FlagsEnumEditor()
            : base()
        { }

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
            if (provider != null)
            {
                IWindowsFormsEditorService svc = (IWindowsFormsEditorService)
                    provider.GetService(typeof(IWindowsFormsEditorService));

                if (svc != null)
                {
                    if (editor == null)
                    {
                        editor = new EditorUI();
                    }

                    TypeConverter converter = null;
                    // Prefers the converter of the edited property; without one, BeginEdit falls
                    // back to the converter of the value itself.
                    if (context != null && context.PropertyDescriptor != null)
                    {
                        converter = context.PropertyDescriptor.Converter;
                    }
                    editor.BeginEdit(converter, (Enum)value);

                    // DropDownControl returns only when the drop-down closes, so the read below
                    // sees the final selection.
                    svc.DropDownControl(editor);

                    object newVal = editor.Value;

                    // After Escape, the incoming value is returned and the edits are discarded.
                    if (editor.EndEdit())
                    {
                        value = newVal;
                    }
                }
            }

            return value;
        }

        private class EditorUI : CheckedListBox
        {
            /// <summary>
            /// Set by ProcessDialogKey on a plain Escape and cleared by BeginEdit; EndEdit returns
            /// its inverse.
            /// </summary>
            private bool escapePressed = false;
            private object enumValue = null;
            private TypeConverter converter = null;

            internal EditorUI()
                : base()
            {
                this.CheckOnClick = true;
                this.BorderStyle = BorderStyle.None;
                this.DisplayMember = "Text";
                this.AutoSize = true;
            }

            public object Value
            {
                get
                {
                    return this.enumValue;
                }
                set
                {
                    // Compares as int, so an equal numeric value skips the resync entirely.
                    if (Convert.ToInt32(this.enumValue) != Convert.ToInt32(value))
                    {
                        this.enumValue = value;

                        int val = Convert.ToInt32(this.enumValue);
                        for (int i = 0; i < this.Items.Count; i++)
                        {
                            int flag = Convert.ToInt32(((EnumItem)this.Items[i]).Value);
                            bool set;
                            // special case for flag value 0
                            if (flag == 0 && val != 0)
                            {
                                // A zero flag would always match, because (val & 0) == 0, so it is
                                // checked only when the whole value is 0.
                                set = false;
                            }
                            else
                            {
                                // Example: val 5 (binary 101) checks flags 1 and 4 but not 2; a
                                // combined flag 3 stays unchecked because 5 & 3 is 1.
                                set = ((val & flag) == flag);
                            }
                            // When an item's state changes, this raises OnItemCheck and SetFlag,
                            // which recompute the same value; the int comparison above then stops
                            // the recursion.
                            this.SetItemChecked(i, set);
                        }
                    }
                }
            }

            internal void BeginEdit(TypeConverter converter, Enum value)
            {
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
                // Drops the previous edit's size; CreateItems sets it again for the new item
                // count.
                this.MinimumSize = Size.Empty;
                this.CreateItems();
            }

            internal bool EndEdit()
            {
                return !escapePressed;
            }


            protected override bool ProcessDialogKey(Keys keyData)
            {
                // Only a bare Escape counts; combinations with Shift, Ctrl or Alt do not. The key
                // is still passed to the base handler.
                if ((keyData & (Keys.Shift | Keys.Control | Keys.Alt)) == 0
                    && (keyData & Keys.KeyCode) == Keys.Escape)
                {
                    this.escapePressed = true;
                }

                return base.ProcessDialogKey(keyData);
            }

            protected override void OnItemCheck(ItemCheckEventArgs ice)
            {
                // NewValue is used because ItemCheck is raised before the check state actually
                // changes.
                bool setFlag = (ice.NewValue == CheckState.Checked);
                EnumItem ei = (EnumItem)this.Items[ice.Index];

                this.SetFlag(ei.Value, setFlag);

                base.OnItemCheck(ice);
            }

            protected override void OnFontChanged(EventArgs e)
            {
                base.OnFontChanged(e);

                this.ResizeMe();
            }

            private void ResizeMe()
            {
                // Height fits every item without scrolling, e.g. 5 items of height 13 give 65
                // pixels; the width is left unconstrained.
                this.MinimumSize = new Size(0, this.ItemHeight * this.Items.Count);
            }

            private void CreateItems()
            {
                ICollection collection = converter.GetStandardValues();

                this.BeginUpdate();
                this.Items.Clear();

                if (collection != null && collection.Count > 0)
                {
                    int val = Convert.ToInt32(this.enumValue);

                    foreach (object value in collection)
                    {
                        EnumItem ei = new EnumItem(converter.ConvertToString(value), value);
                        int flag = Convert.ToInt32(value);
                        bool set;
                        // Same zero-flag rule as the Value setter, so the initial check marks
                        // match later resyncs.
                        if (flag == 0 && val != 0)
                        {
                            set = false;
                        }
                        else
                        {
                            set = ((flag & val) == flag);
                        }

                        this.Items.Add(ei, set);
                    }
                }

                this.EndUpdate();

                this.ResizeMe();
            }

            private void SetFlag(object flag, bool set)
            {
                int i = Convert.ToInt32(flag);
                // Checking a zero flag replaces the whole value with it, which unchecks every
                // other item through the Value setter.
                if ((i == 0) & set)
                {
                    this.Value = flag;
                }
                else
                {
                    // OR then XOR clears the bits. Example: 7 unchecking 2 gives 7|2=7, then
                    // 7^2=5. Clearing 2 from 5 gives 5|2=7, then 7^2=5, so an absent flag leaves
                    // the value unchanged.
                    int newValue = Convert.ToInt32(this.enumValue) | i;

                    if (!set)
                    {
                        newValue ^= i;
                    }

                    // The int is converted back to the enum type before it is stored.
                    this.Value = Enum.ToObject(this.enumValue.GetType(), newValue);
                }
            }
        }

        /// <summary>
        /// Pairs the converter's display text with the raw enum value; the list shows Text and
        /// SetFlag reads Value.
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
