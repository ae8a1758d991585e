/*
 * Edits a chart definition that is stored as a string in a modal dialog. The string is parsed into
 * a Diagramm2, and a blank chart is used when parsing gives null. While the dialog is open, each
 * request to edit a series opens a second dialog that sets that series' UserData. The chart is
 * turned back into a string only when the outer dialog ends with OK.
 */
namespace Vallalia.Beratung.Design
{
    using Vallalia.Beratung.Chart2;
    using System;
    using System.ComponentModel;
    using System.Drawing.Design;
    using System.Windows.Forms;
    using System.Windows.Forms.Design;

    public class DiagrammEditor : ParameterEditor
    {
        public override object EditValue(ITypeDescriptorContext context, IServiceProvider provider, object value)
        {
            if (value is string && (context.Instance is Editable.BausteinEditableBase))
            {
                Editable.BausteinEditableBase base2 = (Editable.BausteinEditableBase) context.Instance;
                Diagramm2 diagrammIn = BausteinKuerzelSonstiges.ConvertToDiagramm((string) value);
                if (diagrammIn == null)
                {
                    diagrammIn = new Diagramm2();
                }
                IWindowsFormsEditorService service = (IWindowsFormsEditorService) provider.GetService(typeof(IWindowsFormsEditorService));
                using (FormDiaEinst2 edit = new FormDiaEinst2(diagrammIn))
                {
                    // The handler uses the block's VallaliaLw and the collection of its Kuerzel
                    // object, so each series' data can be chosen from them. Cancelling the inner
                    // dialog leaves the series' UserData as it was.
                    edit.EditChartSerie += delegate (object sender, EditChartSerieEventArgs e) {
                        using (DiagrammForm form = new DiagrammForm(base2.VallaliaLw, base2.Kuerzel.Objekt.Collection, e.SerieValue.UserData))
                        {
                            if (form.ShowDialog() == DialogResult.OK)
                            {
                                e.SerieValue.UserData = form.UserData;
                            }
                        }
                    };
                    // On any result other than OK, value keeps the original string, even if series
                    // were changed inside the dialog.
                    if (service.ShowDialog(edit) == DialogResult.OK)
                    {
                        value = BausteinKuerzelSonstiges.ConvertFromDiagramm(edit.Diagramm);
                    }
                }
            }
            return base.EditValue(context, provider, value);
        }
    }
}
