/*
 * Implements the Windows Forms IUIService for property editing, sending each dialog and message
 * box it shows to the owner window given at construction. ShowDialog intercepts the property
 * grid's own error dialog and shows its details text in a plain warning box instead.
 * AskChangeOrNew shows a ChangeOrNewDialog for a period and remembers only a No answer per
 * assignment, so later calls for that assignment return Ignore without asking. Component editors
 * and tool windows are not offered.
 */
using System;
using System.Drawing;
using System.Collections;
using System.Windows.Forms;
using System.Windows.Forms.Design;
using System.Reflection;

namespace Vallalia.ComponentModel
{
    /// <summary>
    /// Repräsentiert die Bedienoberfläche zwischen einer Umgebung und mehreren
    /// Komponentenentwicklern.
    /// </summary>
    internal class BaseObjectUIService : IUIService
    {
        private readonly IWin32Window parent;
        /// <summary>
        /// Returned through IUIService.Styles, holding the DialogFont and HighlightColor keys from
        /// system settings.
        /// </summary>
        private readonly Hashtable styles;

        /// <summary>
        /// Created on the first AskChangeOrNew call; its keys are the assignments whose dialog was
        /// answered with No.
        /// </summary>
        private Hashtable changedZuordnungen;

        /// <summary>
        /// Type name of the property grid's error form and name of its non-public details TextBox
        /// field, both matched by reflection in ShowPropertyGridError.
        /// </summary>
        private const string propertyGridErrorDialogTypeName = "GridErrorDlg";
        private const string detailsTextBoxName = "details";

        internal BaseObjectUIService(IWin32Window parent)
        {
            this.parent = parent;

            this.styles = new Hashtable();
            this.styles["DialogFont"] = SystemFonts.MessageBoxFont;
            this.styles["HighlightColor"] = SystemColors.Highlight;
        }

        public void ShowError(Exception ex)
        {
            Common.ExceptionHandler.Show(parent, ex);
        }

        /// <summary>
        /// Returns false, with result None, unless the form's type is named GridErrorDlg and has a
        /// non-public TextBox field named details. In that case the text is shown in a warning box
        /// captioned "Ungültige Eingabe" and that box's result is returned.
        /// </summary>
        private bool ShowPropertyGridError(Form form, out DialogResult result)
        {
            result = DialogResult.None;

            if (form == null)
                return false;

            Type formType = form.GetType();
            if (!String.Equals(formType.Name, propertyGridErrorDialogTypeName))
                return false;

            System.Reflection.FieldInfo fieldInfo = formType.GetField(detailsTextBoxName, BindingFlags.NonPublic | BindingFlags.Instance);
            if (fieldInfo == null)
                return false;

            TextBox txtBox = fieldInfo.GetValue(form) as TextBox;
            if (txtBox == null)
                return false;

            result = MessageBox.Show(this.parent, txtBox.Text, "Ungültige Eingabe", MessageBoxButtons.OK, MessageBoxIcon.Warning);
            return true;
        }

        internal DialogResult AskChangeOrNew(Vallalia.IStichtagZuordnung zuordnung, Vallalia.ZeitraumAngabe zeitraum)
        {
            object entry = null;
            if (changedZuordnungen == null)
            {
                changedZuordnungen = new Hashtable();
            }
            else
            {
                entry = changedZuordnungen[zuordnung];
            }

            // A Yes answer is returned unrecorded, so the dialog appears again for the same
            // assignment. A No is recorded and returned, and any other answer returns Cancel.
            if (entry == null)
            {
                DialogResult result;
                using (Design.ChangeOrNewDialog dlg = new Design.ChangeOrNewDialog(zeitraum))
                {
                    result = dlg.ShowDialog(parent);
                }

                if (result == DialogResult.Yes)
                {
                    // nichts machen
                }
                else if (result == DialogResult.No)
                {
                    changedZuordnungen[zuordnung] = false;
                }
                else
                {
                    return DialogResult.Cancel;
                }

                return result;
            }
            else
            {
                // An assignment already recorded with No returns Ignore without showing the
                // dialog.
                return DialogResult.Ignore;
            }
        }

        #region IUIService-Member

        /// <summary>
        /// These interface members offer no component editors, tool windows or dirty tracking and
        /// only return false or do nothing.
        /// </summary>
        bool IUIService.CanShowComponentEditor(object component)
        {
            return false;
        }

        IWin32Window IUIService.GetDialogOwnerWindow()
        {
            return parent;
        }

        void IUIService.SetUIDirty()
        {
        }

        bool IUIService.ShowComponentEditor(object component, IWin32Window parent)
        {
            return false;
        }

        /// <summary>
        /// Zeigt das angegebene Formular und legt dessen Besitzer fest.
        /// </summary>
        /// <param name="form">
        /// <see cref="System.Windows.Forms.Form"/>, der angezeigt werden soll.
        /// </param>
        /// <returns>
        /// <see cref="System.Windows.Forms.DialogResult"/>, auf den das Dialogfeld zurückgesetzt wird, wenn es geschlossen wird.
        /// </returns>
        public DialogResult ShowDialog(Form form)
        {
            DialogResult result;
            // The grid-error check runs first; for a null form it returns false, so the
            // ArgumentNullException below is still thrown.
            if (this.ShowPropertyGridError(form, out result))
                return result;

            if (form == null)
                throw new ArgumentNullException("form");

            return form.ShowDialog(this.parent);
        }

        void IUIService.ShowError(Exception ex, string message)
        {
            Vallalia.Common.ExceptionHandler.Show(this.parent, ex, message, MessageBoxButtons.OK, MessageBoxIcon.Error, MessageBoxDefaultButton.Button1);
        }

        void IUIService.ShowError(string message)
        {
            // The application's product name serves as the caption.
            MessageBox.Show(this.parent, message, Application.ProductName, MessageBoxButtons.OK, MessageBoxIcon.Error);
        }

        DialogResult IUIService.ShowMessage(string message, string caption, MessageBoxButtons buttons)
        {
            return MessageBox.Show(this.parent, message, caption, buttons, MessageBoxIcon.Information);
        }

        void IUIService.ShowMessage(string message, string caption)
        {
            MessageBox.Show(this.parent, message, caption, MessageBoxButtons.OK, MessageBoxIcon.Information);
        }

        void IUIService.ShowMessage(string message)
        {
            MessageBox.Show(this.parent, message, String.Empty, MessageBoxButtons.OK, MessageBoxIcon.Information);
        }

        bool IUIService.ShowToolWindow(Guid toolWindow)
        {
            return false;
        }

        IDictionary IUIService.Styles
        {
            get { return this.styles; }
        }

        #endregion

    }
}
