/*
 * Hosts a control loaded by reflection from the assembly that ReportManager.GetAssemblyUi returns,
 * docks it to fill this control, and forwards Display calls to it by reflection. The constructor
 * either embeds that inner control or, when any loading step yields null or throws, shows a
 * bordered label with error text instead. Display can only work after a successful load, because
 * it relies on the refObjectType and refObject that the constructor sets. Dispose releases the
 * inner control before the base class disposal runs.
 */
using System;
using System.ComponentModel;
using System.Reflection;
using System.Windows.Forms;

namespace Vallalia.Beratung.Wrapper.Auswertungen
{
    /// <summary>
    /// Wrapper AllReportsControl
    /// </summary>
    [DesignerCategory("code")]
    public sealed class AllReportsControl : Control
    {
        #region Fields (2)

        /// <summary>
        /// Inner control created from refObjectType; it is null when loading stopped early.
        /// </summary>
        private Control refObject;
        private Type refObjectType;

        #endregion Fields
        #region Constructors (1)

        public AllReportsControl()
        {
            // Stays false unless every step below succeeds. The finally block reads it to decide
            // whether to show the error label, and that also covers the early returns inside try.
            bool initialized = false;
            // Default text shown when a step returns null without throwing; the catch replaces it
            // with the exception type and message.
            string initializeError = "AllReportsControl konnte nicht geladen werden.";

            try
            {
                Assembly asm = ReportManager.GetAssemblyUi();
                if (asm == null)
                    return;

                this.refObjectType = asm.GetType("Vallalia.Rechnungswesen.View.AllReportsControl");
                if (this.refObjectType == null)
                    return;

                // The as cast turns an instance that is not a Control into null, which is then
                // treated like a missing type.
                this.refObject = Activator.CreateInstance(this.refObjectType) as Control;
                if (this.refObject == null)
                    return;

                this.Controls.Add(this.refObject);
                this.refObject.Dock = DockStyle.Fill;

                initialized = true;
            }
            catch (Exception ex)
            {
                initializeError = "AllReportsControl konnte nicht geladen werden.\r\n" +
                                  ex.GetType().Name + ":\r\n" +
                                  ex.Message;
            }
            finally
            {
                if (!initialized)
                {
                    Label errorLabel = new Label();
                    errorLabel.BorderStyle = BorderStyle.FixedSingle;
                    errorLabel.Text = initializeError;
                    errorLabel.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
                    errorLabel.Dock = DockStyle.Fill;
                    this.Controls.Add(errorLabel);
                }
            }
        }

        #endregion Constructors
        #region Methods (2)

        public void Display(ManagerPool managerPool, ReportBaseEx report, ReportSettingsBase settings, bool visibleBaseSettings, Stammdaten.Mandant mandant, Stammdaten.Wirtschaftsjahr wirtschaftsjahr)
        {
            if (managerPool == null)
                throw new ArgumentNullException("managerPool");
            if (report == null)
                throw new ArgumentNullException("report");
            if (settings == null)
                throw new ArgumentNullException("settings");

            // The overload is picked by exact parameter types, with report and settings supplying
            // the types of the objects they wrap. The inner method is therefore matched against
            // those types rather than the wrapper classes. mandant and wirtschaftsjahr are passed
            // through unchecked, so null reaches the inner method.
            MethodInfo mi = this.refObjectType.GetMethod("Display", new Type[] { 
                typeof(ManagerPool),
                report.RefObjectType,
                settings.RefObjectType,
                typeof(bool),
                typeof(Stammdaten.Mandant),
                typeof(Stammdaten.Wirtschaftsjahr) });
            // Exceptions thrown by the inner Display arrive wrapped in a
            // TargetInvocationException.
            mi.Invoke(this.refObject, new object[] { 
                managerPool,
                report.RefObject,
                settings.RefObject,
                visibleBaseSettings,
                mandant,
                wirtschaftsjahr });
        }

        // Protected Methods (1) 

        /// <summary>
        /// Releases the unmanaged resources used by the <see cref="T:System.Windows.Forms.Control" />, and optionally releases the managed resources.
        /// </summary>
        /// <param name="disposing">true to release both managed and unmanaged resources; false to release only unmanaged resources.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && this.refObject != null)
            {
                // The IsDisposed check skips an inner control that has already been disposed
                // elsewhere; the references are cleared either way.
                if (!this.refObject.IsDisposed)
                    this.refObject.Dispose();
                this.refObject = null;
                this.refObjectType = null;
            }
            base.Dispose(disposing);
        }

        #endregion Methods
    }
}
