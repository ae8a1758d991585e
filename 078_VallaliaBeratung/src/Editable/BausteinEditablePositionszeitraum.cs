/*
 * Lets the user edit the period settings held in ParaText1 through a modal dialog opened from the
 * property grid. The nested editor seeds a PositionszeitraumForm with the current string. It takes
 * the form's Aufbau as the new value only when the dialog returns OK; otherwise the old string is
 * kept.
 */
using System;
using System.ComponentModel;
using System.Drawing.Design;
using System.Windows.Forms.Design;

using Vallalia.Beratung.Design;

namespace Vallalia.Beratung.Editable
{
  internal class BausteinEditablePositionszeitraum : BausteinEditableBase
  {
    public BausteinEditablePositionszeitraum(Bausteintext kuerzel, string vallaliaLw)
      : base(kuerzel, vallaliaLw)
    { }

    [DisplayName("Einstellungen")]
    [Editor(typeof(PositionszeitraumEditor), typeof(UITypeEditor))]
    [RefreshProperties(RefreshProperties.All)]
    public override string ParaText1 { get { return base.ParaText1; } set { base.ParaText1 = value; } }

    private sealed class PositionszeitraumEditor : UITypeEditor
    {
      public override object EditValue(ITypeDescriptorContext context, IServiceProvider provider, object value)
      {
        // For a non-string value or a different component instance, no dialog opens and the value
        // passes through unchanged.
        if (value is string && context.Instance is BausteinEditablePositionszeitraum)
        {
          IWindowsFormsEditorService es = (IWindowsFormsEditorService)provider.GetService(typeof(IWindowsFormsEditorService));
          using (PositionszeitraumForm f = new PositionszeitraumForm((string)value))
          {
            if (es.ShowDialog(f) == System.Windows.Forms.DialogResult.OK)
              value = f.Aufbau;
          }
        }
        // The base UITypeEditor returns the value it is given, so this yields either the edited
        // Aufbau or the original string.
        return base.EditValue(context, provider, value);
      }
      public override UITypeEditorEditStyle GetEditStyle(ITypeDescriptorContext context)
      {
        // Modal style makes the grid show a button that opens the dialog instead of a drop-down.
        return UITypeEditorEditStyle.Modal;
      }
      public override bool IsDropDownResizable { get { return true; } }
    }
  }
}
