/*
 * Runs the shortcut check of BausteinKuerzelDetectionTxtBase on a RichTextBox whenever its
 * selection changes, which includes caret moves by key or mouse and selections set by code.
 */
namespace Vallalia.Beratung
{
    using System;
    using System.Windows.Forms;

    using Vallalia.Common;

    internal class BausteinKuerzelDetectionTxtRich : BausteinKuerzelDetectionTxtBase
    {
         private RichTextBox normalTxt;

         internal BausteinKuerzelDetectionTxtRich(string vallaliaLw, RichTextBox normalTxt, BausteinKuerzelCollection kuerzel)
            : base(vallaliaLw, normalTxt, kuerzel)
        {
            this.normalTxt = normalTxt;
            this.normalTxt.SelectionChanged += this.normalTxt_SelectionChanged;
        }

        private void normalTxt_SelectionChanged(object sender, EventArgs e)
        {
            // Errors are shown to the user instead of escaping the event handler.
            try
            {
                this.CheckSelectBaustein();
            }
            catch (Exception ex)
            {
                ExceptionHandler.Show(ex);
            }
        }

        public override void Dispose()
        {
            // Unhooks the event before the base drops its reference.
            if (this.normalTxt != null)
            {
                this.normalTxt.SelectionChanged -= this.normalTxt_SelectionChanged;
                this.normalTxt = null;
            }

            base.Dispose();
        }
    }
}
