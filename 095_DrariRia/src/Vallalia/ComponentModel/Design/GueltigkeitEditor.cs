using System;
using System.ComponentModel;
using System.Drawing.Design;
using System.Windows.Forms;
using System.Windows.Forms.Design;

namespace Vallalia.ComponentModel.Design
{
    /// <summary>
    /// Bearbeitet eine <see cref="Gueltigkeit"/> im Eigenschaftenfenster: klappt ein <see cref="GueltigkeitControl"/>
    /// auf, das an die Gültigkeit gebunden ist; beim Zuklappen werden Von und Bis mit <see cref="IEditableObject.EndEdit"/>
    /// übernommen.
    /// </summary>
    internal class GueltigkeitEditor : UITypeEditor
    {
        public override UITypeEditorEditStyle GetEditStyle(ITypeDescriptorContext context)
        {
            return UITypeEditorEditStyle.DropDown;
        }

        public override object EditValue(ITypeDescriptorContext context, IServiceProvider provider, object value)
        {
            var gueltigkeit = value as Gueltigkeit;
            var service = provider?.GetService(typeof(IWindowsFormsEditorService)) as IWindowsFormsEditorService;
            if (gueltigkeit == null || service == null)
                return value;
            using (var control = new GueltigkeitControl())
            {
                gueltigkeit.BeginEdit();
                control.Gueltigkeit = gueltigkeit;
                service.DropDownControl(control);
                control.Gueltigkeit = null;
                gueltigkeit.EndEdit();
            }
            return value;
        }

        /// <summary>
        /// Fragt die Gültigkeit für <paramref name="objectName"/> in einem Dialog mit dem <see cref="GueltigkeitControl"/> ab:
        /// OK übernimmt Von und Bis (<see cref="IEditableObject.EndEdit"/>) und gibt true zurück, Abbrechen verwirft sie.
        /// </summary>
        internal static bool EditGueltigkeit(IWin32Window owner, Gueltigkeit gueltigkeit, string objectName)
        {
            if (gueltigkeit == null)
                throw new ArgumentNullException(nameof(gueltigkeit));
            using (var form = new Form())
            using (var control = new GueltigkeitControl())
            {
                var okButton = new Button { Text = "OK", DialogResult = DialogResult.OK, Width = 80 };
                var cancelButton = new Button { Text = "Abbrechen", DialogResult = DialogResult.Cancel, Width = 80 };
                var buttons = new FlowLayoutPanel { Dock = DockStyle.Bottom, Height = 36, FlowDirection = FlowDirection.RightToLeft };
                buttons.Controls.Add(cancelButton);
                buttons.Controls.Add(okButton);
                control.Dock = DockStyle.Fill;
                form.Controls.Add(control);
                form.Controls.Add(buttons);
                form.AcceptButton = okButton;
                form.CancelButton = cancelButton;
                form.Text = "Gültigkeit von " + objectName;
                form.FormBorderStyle = FormBorderStyle.FixedDialog;
                form.MinimizeBox = false;
                form.MaximizeBox = false;
                form.StartPosition = FormStartPosition.CenterParent;
                form.ClientSize = new System.Drawing.Size(Math.Max(control.Width, 260), control.Height + buttons.Height);

                gueltigkeit.BeginEdit();
                control.Gueltigkeit = gueltigkeit;
                bool ok = form.ShowDialog(owner) == DialogResult.OK;
                control.Gueltigkeit = null;
                if (ok)
                    gueltigkeit.EndEdit();
                else
                    gueltigkeit.CancelEdit();
                return ok;
            }
        }
    }
}
