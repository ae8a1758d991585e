using System;
using System.ComponentModel;
using System.Windows.Forms;

namespace Vallalia.Common.Controls
{
    /// <summary>
    /// NumericUpDown in a ToolStrip (written from its callers in 062 and 077): Value, Minimum,
    /// Maximum and ValueChanged of the hosted box; bindable (DataBindings) like a control.
    /// </summary>
    public class ToolStripNumericUpDown : ToolStripControlHost, ISupportInitialize, IBindableComponent
    {
        private ControlBindingsCollection _dataBindings;
        private BindingContext _bindingContext;

        public ToolStripNumericUpDown()
            : base(new NumericUpDown())
        {
            NumericUpDown.ValueChanged += (s, e) => OnValueChanged(e);
        }

        [Browsable(false)]
        public NumericUpDown NumericUpDown => (NumericUpDown)Control;

        public decimal Value
        {
            get => NumericUpDown.Value;
            set => NumericUpDown.Value = value;
        }

        public decimal Minimum
        {
            get => NumericUpDown.Minimum;
            set => NumericUpDown.Minimum = value;
        }

        public decimal Maximum
        {
            get => NumericUpDown.Maximum;
            set => NumericUpDown.Maximum = value;
        }

        public event EventHandler ValueChanged;

        protected virtual void OnValueChanged(EventArgs e)
        {
            ValueChanged?.Invoke(this, e);
        }

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public ControlBindingsCollection DataBindings => _dataBindings ?? (_dataBindings = new ControlBindingsCollection(this));

        [Browsable(false)]
        public BindingContext BindingContext
        {
            get => _bindingContext ?? (_bindingContext = new BindingContext());
            set => _bindingContext = value;
        }

        public void BeginInit()
        {
            ((ISupportInitialize)NumericUpDown).BeginInit();
        }

        public void EndInit()
        {
            ((ISupportInitialize)NumericUpDown).EndInit();
        }
    }
}
