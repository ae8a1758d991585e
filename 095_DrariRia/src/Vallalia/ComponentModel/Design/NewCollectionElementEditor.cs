using System;
using System.ComponentModel;
using System.Drawing.Design;
using System.Drawing;
using System.Windows.Forms;
using Vallalia.Framework;
using Vallalia;
using System.ComponentModel.Design;
using Vallalia.ComponentModel.Design;
using Vallalia.BusinessObjects;
using DrariRia.Design;

namespace Vallalia.ComponentModel.Design
{
    /// <summary>
    /// Modal editor that creates a new element of a property's type and adds it to the owner with a
    /// default validity period, without asking for dates.
    /// </summary>
    internal class NewCollectionElementEditor : UITypeEditor
    {
        private readonly BaseObject owner;

        internal NewCollectionElementEditor(BaseObject owner)
        {
            this.owner = owner;
        }

        /// <summary>
        /// Gets the editor style used by the <see cref="M:System.Drawing.Design.UITypeEditor.EditValue(System.IServiceProvider,System.Object)"/> method.
        /// </summary>
        /// <param name="context">An <see cref="T:System.ComponentModel.ITypeDescriptorContext"/> that can be used to gain additional context information.</param>
        /// <returns>
        /// A <see cref="T:System.Drawing.Design.UITypeEditorEditStyle"/> value indicating the style of editor used by the <see cref="M:System.Drawing.Design.UITypeEditor.EditValue(System.IServiceProvider,System.Object)"/> method. If the <see cref="T:System.Drawing.Design.UITypeEditor"/> does not support this method, then <see cref="M:System.Drawing.Design.UITypeEditor.GetEditStyle"/> will return <see langword="None"/>.
        /// </returns>
        public override UITypeEditorEditStyle GetEditStyle(ITypeDescriptorContext context)
        {
            return UITypeEditorEditStyle.Modal;
        }

        public override object EditValue(ITypeDescriptorContext context, IServiceProvider provider, object value)
        {
            // Without a property descriptor or designer host, null is returned instead of the
            // original value.
            if (context == null || context.PropertyDescriptor == null) { return null; }

            BaseObjectDesignerHost host = context.GetService(typeof(BaseObjectDesignerHost)) as BaseObjectDesignerHost;
            if (host == null) { return null; }


            Type newValueType = context.PropertyDescriptor.PropertyType;

            // An abstract property type cannot be created, so the user picks a concrete type
            // first.
            if (newValueType.IsAbstract)
            {
                using (ObjectTypeForm f = new ObjectTypeForm(newValueType, null))
                {
                    if (f.ShowDialog(host.DialogOwner) == DialogResult.OK)
                    {
                        newValueType = f.Selected;
                    }
                }
                // Cancelling the type dialog, or picking another abstract type, ends the edit with
                // null and creates nothing.
                if (newValueType.IsAbstract) { return null; }
            }

            // The chosen type must be a BaseObject with a public parameterless constructor,
            // otherwise this cast or creation throws.
            BaseObject newValue = (BaseObject)Activator.CreateInstance(newValueType);

            // The owner must provide a public Add method named after the property, taking the
            // value, GueltigAb and GueltigBis.
            IStichtagZuordnung szValue = StichtagZuordnungEditor.AddValue(owner, context.PropertyDescriptor.Name, newValue, new ZeitraumAngabe());
            // The new assignment is marked as changed.
            szValue.Changed = true;
            return szValue;
        }

        /// <summary>
        /// Returning false means the property grid does not call PaintValue for this editor.
        /// </summary>
        public override bool GetPaintValueSupported(ITypeDescriptorContext context)
        {
            return false;
        }

        public override void PaintValue(PaintValueEventArgs e)
        {
            if (e != null && e.Graphics != null)
            {
                e.Graphics.DrawImage(Properties.Resources.NewDocument, e.Bounds);
            }
        }
    }
}
