/*
 * Lets a property grid pick a decimal mandant value from a drop-down list of mandanten read from
 * the Org database of the edited Baustein. The list is loaded on the first qualifying edit and
 * kept in a field. Later edits through the same editor instance reuse that list without reading
 * the database again.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms.Design;

namespace Vallalia.Beratung.Design
{
    class MandantEditor : ParameterEditor
    {
        /// <summary>
        /// Null until the first edit with a decimal value on a BausteinEditableBase fills it.
        /// </summary>
        List<MandantControl.MandantAuswahl> mandanten;

        public override object EditValue(System.ComponentModel.ITypeDescriptorContext context, IServiceProvider provider, object value)
        {
            
            // Both checks must pass, because the cast to decimal and the VallaliaLw lookup depend
            // on them.
            if (value is decimal && context.Instance is Editable.BausteinEditableBase)
            {
                IWindowsFormsEditorService edSvc = (IWindowsFormsEditorService)provider.GetService(typeof(IWindowsFormsEditorService));

                if (mandanten == null)
                {
                    string vallaliaLw = ((Editable.BausteinEditableBase)context.Instance).VallaliaLw;

                    // The connection is disposed as soon as the list has been read.
                    using (Data.VallaliaDbConnection dbCon = new Data.VallaliaDbConnection(vallaliaLw, Data.VallaliaDbTypEnum.Org, true))
                    {
                        mandanten = Stamm.MandantenManager.LoadMandanten<MandantControl.MandantAuswahl>(dbCon);
                    }
                }

                using (MandantControl listBox = new MandantControl(mandanten))
                {
                    listBox.Selected = (decimal)value;
                    listBox.WindowsFormsEditorService = edSvc;
                    edSvc.DropDownControl(listBox);
                    value = listBox.Selected;
                }
            }
            return base.EditValue(context, provider, value);
        }
    }
}
