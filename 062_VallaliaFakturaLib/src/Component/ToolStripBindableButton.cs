using System.ComponentModel;
using System.Windows.Forms;

namespace Vallalia.FakturaLib.Component
{
    /// <summary>Tool strip button whose properties can be bound (DataBindings), as controls' can.</summary>
    public class ToolStripBindableButton : ToolStripButton, IBindableComponent
    {
        private ControlBindingsCollection _dataBindings;
        private BindingContext _bindingContext;

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public ControlBindingsCollection DataBindings => _dataBindings ?? (_dataBindings = new ControlBindingsCollection(this));

        [Browsable(false)]
        public BindingContext BindingContext
        {
            get => _bindingContext ?? (_bindingContext = new BindingContext());
            set => _bindingContext = value;
        }
    }
}
