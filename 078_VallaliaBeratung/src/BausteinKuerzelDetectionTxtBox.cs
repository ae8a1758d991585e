/*
 * Runs the shortcut check of BausteinKuerzelDetectionTxtBase on a plain TextBox after every key
 * release and mouse release, which covers caret moves by keyboard and by clicking. The TextBox is
 * held in its own field so these two events can be hooked and unhooked.
 */
namespace Vallalia.Beratung
{
    using System;
    using System.Windows.Forms;

    using Vallalia.Common;

    internal class BausteinKuerzelDetectionTxtBox : BausteinKuerzelDetectionTxtBase
    {
        private TextBox normalTxt;

        internal BausteinKuerzelDetectionTxtBox(string vallaliaLw, TextBox normalTxt, BausteinKuerzelCollection kuerzel)
            : base(vallaliaLw, normalTxt, kuerzel)
        {
            this.normalTxt = normalTxt;
            this.normalTxt.MouseUp += this.normalTxt_MouseUp;
            this.normalTxt.KeyUp += this.normalTxt_KeyUp;
        }

        private void normalTxt_KeyUp(object sender, KeyEventArgs e)
        {
            // Errors are shown to the user rather than thrown out of the event handler.
            try
            {
                this.CheckSelectBaustein();
            }
            catch (Exception ex)
            {
                ExceptionHandler.Show(ex);
            }
        }

        private void normalTxt_MouseUp(object sender, MouseEventArgs e)
        {
            try
            {
                this.CheckSelectBaustein();
            }
            catch (Exception ex)
            {
                ExceptionHandler.Show(ex);
            }
        }

        /// <summary>
        /// The events are unhooked first, then the base drops its own reference.
        /// </summary>
        public override void Dispose()
        {
            if (this.normalTxt != null)
            {
                this.normalTxt.MouseUp -= this.normalTxt_MouseUp;
                this.normalTxt.KeyUp -= this.normalTxt_KeyUp;
                this.normalTxt = null;
            }

            base.Dispose();
        }
    }
}
