/*
 * Hosts a viewer control loaded by reflection from TabellenManager.GetAssembly and forwards table
 * operations to it by method name. It also relays the inner control's CalcTabelle event as this
 * control's own CalcTabelle event. When the inner control could not be created, an error label
 * fills the control, the public methods do nothing, and GetTabellenAll returns an empty list. The
 * delegate subscribed in the constructor is kept so that Dispose can unsubscribe that same
 * instance before removing tables and disposing the inner control.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.ComponentModel;
using System.Reflection;

namespace Vallalia.Beratung.Wrapper
{
    /// <summary>
    /// Wrapper TabellenViewerControl
    /// </summary>
    [DesignerCategory("code")]
    internal sealed class TabellenViewerControl : Control
    {
        #region Fields (3)

        private Control internalControl;
        private Type internalType;
        /// <summary>
        /// Handler added to the inner CalcTabelle event. RemoveEventHandler needs this exact
        /// delegate, so it is kept for as long as the subscription lasts.
        /// </summary>
        private Delegate refWerteCalcTabelleHandler;

        #endregion Fields
        #region Ereignisse (1)

        /// <summary>
        /// Ereignis wird ausgelöst wenn eine neue Tabelle zur Berechnung angefordert wird.
        /// </summary>
        [Description("Ereignis wird ausgelöst wenn eine neue Tabelle zur Berechnung angefordert wird.")]
        public event EventHandler<CalcTabelleEventArgs> CalcTabelle;

        #endregion Ereignisse
        #region Constructors (1)

        public TabellenViewerControl()
        {
            // The finally block shows the error label unless every step, including the event
            // hookup, succeeded.
            bool initialized = false;
            string initializeError = "TabellenViewerControl konnte nicht geladen werden.";

            try
            {
                Assembly asm = TabellenManager.GetAssembly();
                if (asm == null)
                    return;

                this.internalType = asm.GetType("Vallalia.Beratung.Manager.TabellenViewerControl");
                if (this.internalType == null)
                    return;

                this.internalControl = Activator.CreateInstance(this.internalType) as Control;
                if (this.internalControl == null)
                    return;

                this.Controls.Add(this.internalControl);
                this.internalControl.Dock = DockStyle.Fill;

                EventInfo refWerteCalcTabelleEvent = this.internalType.GetEvent("CalcTabelle", BindingFlags.Public | BindingFlags.Instance);
                // The handler is found by its name as a string, so renaming
                // internalControl_CalcTabelle makes loading fail and shows the error label.
                MethodInfo mi = this.GetType().GetMethod("internalControl_CalcTabelle", BindingFlags.Instance | BindingFlags.NonPublic);
                // The delegate is built with the event's own handler type. The private method's
                // (object, EventArgs) parameters bind to it when the event's argument type derives
                // from EventArgs.
                this.refWerteCalcTabelleHandler = Delegate.CreateDelegate(refWerteCalcTabelleEvent.EventHandlerType, this, mi);
                refWerteCalcTabelleEvent.AddEventHandler(this.internalControl, this.refWerteCalcTabelleHandler);

                initialized = true;
            }
            catch (Exception ex)
            {
                initializeError = "TabellenViewerControl konnte nicht geladen werden.\r\n" +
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
        #region Properties (1)

        internal Control InternalControl { get { return this.internalControl; } }

        #endregion Properties
        #region Methods (8)

        // Public Methods (5) 

        public void Init(string vallaliaLw, BausteinAdresse mandant, bool aspMode)
        {
            // Calls made while no inner control exists are silently ignored.
            if (this.internalControl == null)
                return;

            // A mandant with VbMandant uses the inner Init. Only when VbMandant is null does
            // PgMandant select InitPg, and with neither set nothing is initialised. mandant itself
            // is dereferenced without a null check.
            if (mandant.VbMandant != null)
            {
                MethodInfo mi = this.internalType.GetMethod("Init", new Type[] { typeof(string), typeof(Vallalia.Stamm.Mandant), typeof(bool) });
                mi.Invoke(this.internalControl, new object[] { vallaliaLw, mandant.VbMandant, aspMode });
            }
            else if (mandant.PgMandant != null)
            {
                MethodInfo mi = this.internalType.GetMethod("InitPg", new Type[] { typeof(string), typeof(DrariRia.Mandant), typeof(bool) });
                mi.Invoke(this.internalControl, new object[] { vallaliaLw, mandant.PgMandant, aspMode });
            }
        }

        public void ShowTabelle(Tabelle tabelle)
        {
            if (this.internalControl == null)
                return;
            // The load check comes first, so a control without an inner instance ignores even a
            // null tabelle instead of throwing.
            if (tabelle == null)
                throw new ArgumentNullException("tabelle");

            MethodInfo mi = this.internalType.GetMethod("ShowTabelle", new Type[] { tabelle.RefObjectType });
            mi.Invoke(this.internalControl, new object[] { tabelle.RefObject });
        }

        public void ShowTabelleAndCalc(Tabelle tabelle, CalcTabelleSettings calcSettings)
        {
            if (this.internalControl == null)
                return;
            if (tabelle == null)
                throw new ArgumentNullException("tabelle");
            if (calcSettings == null)
                throw new ArgumentNullException("calcSettings");

            // Both parameter types come from the wrapped objects, so the overload that matches
            // depends on the types behind tabelle and calcSettings.
            MethodInfo mi = this.internalType.GetMethod("ShowTabelleAndCalc", new Type[] { tabelle.RefObjectType, calcSettings.RefObjectType });
            mi.Invoke(this.internalControl, new object[] { tabelle.RefObject, calcSettings.RefObject });
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public List<Tabelle> GetTabellenAll()
        {
            // A new list is built on every call. It is empty when the inner control is missing;
            // otherwise it holds one new Tabelle wrapper per element the inner method returns.
            List<Tabelle> result = new List<Tabelle>();
            if (this.internalControl == null)
                return result;

            MethodInfo mi = this.internalType.GetMethod("GetTabellenAll", new Type[] { });
            foreach (object tabelle in (System.Collections.IEnumerable)mi.Invoke(this.internalControl, null))
                result.Add(new Tabelle(tabelle));
            return result;
        }

        public void RemoveTabellen()
        {
            if (this.internalControl == null)
                return;
            MethodInfo mi = this.internalType.GetMethod("RemoveTabellen", new Type[] { });
            mi.Invoke(this.internalControl, null);
        }

        // Private Methods (2) 

        private void internalControl_CalcTabelle(object sender, EventArgs e) 
        {
            // The inner event arguments are wrapped, and OnCalcTabelle passes this control as
            // sender instead of the inner control.
            this.OnCalcTabelle(new CalcTabelleEventArgs(e)); 
        }

        private void OnCalcTabelle(CalcTabelleEventArgs e)
        {
            // With no subscribers the event is dropped.
            if (this.CalcTabelle != null)
                this.CalcTabelle(this, e);
        }

        /// <summary>
        /// Releases the unmanaged resources used by the <see cref="T:System.Windows.Forms.Control" />, and optionally releases the managed resources.
        /// </summary>
        /// <param name="disposing">true to release both managed and unmanaged resources; false to release only unmanaged resources.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (this.internalControl != null && !this.internalControl.IsDisposed)
                {
                    // Unsubscribing first stops the inner control from raising CalcTabelle into a
                    // wrapper that is being disposed.
                    EventInfo refWerteCalcTabelleEvent = this.internalType.GetEvent("CalcTabelle", BindingFlags.Public | BindingFlags.Instance);
                    refWerteCalcTabelleEvent.RemoveEventHandler(this.internalControl, this.refWerteCalcTabelleHandler);
                    // RemoveTabellen must run while internalControl is still set, because it
                    // returns immediately once the field is null.
                    this.RemoveTabellen();
                    this.internalControl.Dispose();
                }
                // Both fields are cleared even when the inner control was already disposed, so
                // later calls to the public methods do nothing.
                this.internalControl = null;
                this.internalType = null;
            }
            base.Dispose(disposing);
        }

        #endregion Methods
    }
}
