/*
 * Provides drop-down editors for a property grid: one edits a number with a NumericUpDown whose
 * range, step and decimal places come from a NumericUpDownAttribute on the property, the other
 * edits a flags enum through FlagsEnumControl, a checked list with one box per non-zero enum
 * value. Both editors show their control through the IWindowsFormsEditorService drop-down, read
 * the result back when the drop-down closes and convert it to the form the property takes.
 * FlagsEnumControl keeps the combined bits as an int that each check change updates and that the
 * editor reads through wert.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Drawing.Design;
using System.Windows.Forms;
using System.Windows.Forms.Design;

namespace Vallalia.Bilanz.ComponentModel
{
    /// <summary>
    /// Checked list of enum values that keeps the OR-combined bits of the checked entries in
    /// flagsEnum.
    /// </summary>
    internal class FlagsEnumControl : UserControl
    {
        private int flagsEnum;
        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.CheckedListBox cbEnumFlags;
        public FlagsEnumControl(Enum flagsEnum, IEnumerable<Enum> enumsSupported)
        {
            InitializeComponent();
            cbEnumFlags.Items.Clear();
            foreach (Enum v in enumsSupported)
            {
                // A zero value has no bit of its own to set or clear, so it gets no box. An item
                // starts checked when it shares any bit with the start value: with start value 5
                // and values 1, 2 and 4, the boxes for 1 and 4 are checked.
                if (Convert.ToInt32(v) != 0)
                {
                    cbEnumFlags.Items.Add(new EnumDef(Convert.ToInt32(v), v.ToString()), (Convert.ToInt32(flagsEnum) & Convert.ToInt32(v)) != 0);
                }
            }
            // The mask starts as the full start value, including bits that no listed item covers;
            // those bits stay set because the handler only changes the bits of the item being
            // toggled.
            this.flagsEnum = Convert.ToInt32(flagsEnum);
        }

        /// <summary>
        /// Current mask as a plain int, not as the enum type.
        /// </summary>
        public int wert { get { return this.flagsEnum; } }

        private void cbEnumFlags_ItemCheck(object sender, ItemCheckEventArgs e)
        {
            if (e.Index < 0)
            {
                return;
            }
            EnumDef ed = (EnumDef)cbEnumFlags.Items[e.Index];
            // Checking ORs the item's bits in and unchecking clears all of them: with mask 5,
            // unchecking 4 gives 5 & ~4 = 1. For an item that combines several bits, unchecking
            // clears each of those bits even if another checked item also holds one.
            if (e.NewValue == CheckState.Checked)
            {
                this.flagsEnum = ed.EnumValue | flagsEnum;
            }
            else
            {
                this.flagsEnum = this.flagsEnum & ~ed.EnumValue;
            }
        }

        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
        #region Vom Komponenten-Designer generierter Code

        /// <summary> 
        /// Erforderliche Methode für die Designerunterstützung. 
        /// Der Inhalt der Methode darf nicht mit dem Code-Editor geändert werden.
        /// </summary>
        private void InitializeComponent()
        {
            this.cbEnumFlags = new System.Windows.Forms.CheckedListBox();
            this.SuspendLayout();
            // 
            // cbEnumFlags
            // 
            this.cbEnumFlags.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.cbEnumFlags.CheckOnClick = true;
            this.cbEnumFlags.Dock = System.Windows.Forms.DockStyle.Fill;
            this.cbEnumFlags.FormattingEnabled = true;
            this.cbEnumFlags.IntegralHeight = false;
            this.cbEnumFlags.Location = new System.Drawing.Point(0, 0);
            this.cbEnumFlags.Name = "cbEnumFlags";
            this.cbEnumFlags.Size = new System.Drawing.Size(150, 80);
            this.cbEnumFlags.TabIndex = 1;
            this.cbEnumFlags.ItemCheck += new System.Windows.Forms.ItemCheckEventHandler(this.cbEnumFlags_ItemCheck);
            // 
            // FlagsEnumControl
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.cbEnumFlags);
            this.Name = "FlagsEnumControl";
            this.Size = new System.Drawing.Size(150, 80);
            this.ResumeLayout(false);

        }
        /// <summary>
        /// Pairs the int value with its display name; ToString supplies the text shown in the list.
        /// </summary>
        private struct EnumDef
        {
            private readonly int enumValue;
            private readonly string bezeichnung;
            public EnumDef(int enumValue, string bezeichnung)
            {
                this.enumValue = enumValue;
                this.bezeichnung = bezeichnung;
            }

            public int EnumValue { get { return this.enumValue; } }
            public string Bezeichnung { get { return this.bezeichnung; } }
            public override string ToString()
            {
                return bezeichnung;
            }
        }

        #endregion

    }

    /// <summary>
    /// Placed on a property to set the range, step and decimal places that
    /// NumericUpDownUITypeEditor uses. The constructor takes max before min.
    /// </summary>
    public class NumericUpDownAttribute : Attribute
    {
        private readonly decimal max;
        private readonly decimal min;
        private readonly decimal increment;
        private readonly int decimalPlaces;

        public NumericUpDownAttribute(decimal max, decimal min, decimal increment, int decimalPlaces)
        {
            this.max = max;
            this.min = min;
            this.increment = increment;
            this.decimalPlaces = decimalPlaces;
        }

        public decimal Max
        {
            get { return this.max; }
        }

        public decimal Min
        {
            get { return this.min; }
        }

        public decimal Increment
        {
            get { return this.increment; }
        }

        public int DecimalPlaces
        {
            get { return this.decimalPlaces; }
        }
    }

    public class NumericUpDownUITypeEditor : UITypeEditor
    {
        /// <summary>
        /// Shows a NumericUpDown configured from the property's attributes and returns the chosen
        /// number converted to the property's own type.
        /// </summary>
        public override object EditValue(ITypeDescriptorContext context, IServiceProvider provider, object value)
        {
            IWindowsFormsEditorService edSvc = (IWindowsFormsEditorService)provider.GetService(typeof(IWindowsFormsEditorService));
            using (NumericUpDown numericUpDown = new NumericUpDown())
            {
                // Defaults used when the property has no NumericUpDownAttribute: 0 to 100, step 1,
                // whole numbers.
                numericUpDown.Increment = 1;
                numericUpDown.Maximum = 100;
                numericUpDown.Minimum = 0;
                numericUpDown.DecimalPlaces = 0;
                numericUpDown.Dock = DockStyle.Fill;
                // If several NumericUpDownAttribute instances are present, the last one in the
                // collection wins.
                foreach (Attribute attribute in context.PropertyDescriptor.Attributes)
                {
                    if (attribute is NumericUpDownAttribute)
                    {
                        NumericUpDownAttribute numericUpDownAttribute = attribute as NumericUpDownAttribute;
                        numericUpDown.DecimalPlaces = numericUpDownAttribute.DecimalPlaces;
                        numericUpDown.Increment = numericUpDownAttribute.Increment;
                        numericUpDown.Maximum = numericUpDownAttribute.Max;
                        numericUpDown.Minimum = numericUpDownAttribute.Min;
                    }
                }
                // The start value is clamped into the range because NumericUpDown.Value rejects
                // values outside Minimum and Maximum; with the defaults, 150 is shown as 100 and
                // -5 as 0.
                numericUpDown.Value = Math.Min(numericUpDown.Maximum, Math.Max(numericUpDown.Minimum, Convert.ToDecimal(value)));

                // Blocks until the drop-down closes; the control's value is then read back.
                edSvc.DropDownControl(numericUpDown);
                // The decimal from the control is converted back to the property type, for example
                // to int for an int property.
                value = Convert.ChangeType(numericUpDown.Value, context.PropertyDescriptor.PropertyType);
            }
            return base.EditValue(context, provider, value);
        }

        public override UITypeEditorEditStyle GetEditStyle(ITypeDescriptorContext context)
        {
            return UITypeEditorEditStyle.DropDown;
        }

        public override bool IsDropDownResizable
        {
            get { return false; }
        }
    }

    public class FlagsEnumUITypeEditor : UITypeEditor
    {
        /// <summary>
        /// Builds the list of offered values, shows FlagsEnumControl in the drop-down, writes the
        /// resulting mask to the property and returns it.
        /// </summary>
        public override object EditValue(ITypeDescriptorContext context, IServiceProvider provider, object value)
        {
            IWindowsFormsEditorService edSvc = (IWindowsFormsEditorService)provider.GetService(typeof(IWindowsFormsEditorService));

            List<Enum> enumsPossible = new List<Enum>();
            // Subclasses can limit the offered values by overriding the two hooks below; otherwise
            // every value of the current value's enum type is listed, so value must be a non-null
            // enum.
            if (this.GetStandardEnumValuesSupported(context))
            {
                enumsPossible = new List<Enum>(GetStandardEnumValues(context));
            }
            else
            {
                foreach (Enum v in Enum.GetValues(value.GetType()))
                {
                    enumsPossible.Add(v);
                }
            }
            using (FlagsEnumControl fc = new FlagsEnumControl((Enum)value, enumsPossible))
            {
                edSvc.DropDownControl(fc);
                // wert is an int, so from here on value holds the raw mask, not an enum.
                value = fc.wert;
            }
            // The mask is written to the instance through the property descriptor before it is
            // returned.
            context.PropertyDescriptor.SetValue(context.Instance, value);

            return base.EditValue(context, provider, value);
        }
        /// <summary>
        /// Default hooks report no restricted list, which sends EditValue to the full list of enum
        /// values.
        /// </summary>
        protected virtual IEnumerable<Enum> GetStandardEnumValues(ITypeDescriptorContext context)
        {
            return null;
        }
        protected virtual bool GetStandardEnumValuesSupported(ITypeDescriptorContext context)
        {
            return false;
        }

        public override UITypeEditorEditStyle GetEditStyle(ITypeDescriptorContext context)
        {
            return UITypeEditorEditStyle.DropDown;
        }
        public override bool IsDropDownResizable
        {
            get { return true; }
        }
    }
}
