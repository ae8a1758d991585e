/*
 * Hosts a list control that is created at runtime from the UI assembly returned by
 * ReportManager.GetAssemblyUi, docks it to fill this control and reaches its members only through
 * reflection. The constructor creates the inner control, forwards its DoubleClick event to this
 * control's own DoubleClick and caches the SelectedReportId property. If any loading step fails, a
 * bordered label with an error text is added in its place. Init and LoadAndDisplay look up and
 * invoke the inner methods of the same name, SelectedReport wraps the inner selection in
 * ReportBaseEx, and Dispose detaches the forwarded handler before disposing the inner control.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Reflection;
using System.Windows.Forms;
using Vallalia.Rechnungswesen;

namespace Vallalia.Beratung.Wrapper.Auswertungen
{
    /// <summary>
    /// Steuerelement zur Anzeige der verfügbaren Auswertungen.
    /// </summary>
    [DesignerCategory("code")]
    public sealed class ReportListControl : Control
    {
        public ReportListControl()
        {
            // Stays false on each early return below, so the finally block shows the label with
            // the default message when the assembly, the type or the instance is missing.
            bool canLoad = false; // Prüfung, ob die (sichtbare) Steuerelementkapsel initialisiert werden konnte
            string errorMessage = "ReportListControl konnte nicht geladen werden."; // Fehlermeldung
            try
            {
                Assembly assemblyUi = ReportManager.GetAssemblyUi();
                if (assemblyUi == null) return;
                refObjectType = assemblyUi.GetType("Vallalia.Rechnungswesen.ReportListControl");
                if (refObjectType == null) return;
                // CreateInstance needs a public parameterless constructor; the as-cast yields
                // null, and with it the error label, if the created object is not a Control.
                refObject = Activator.CreateInstance(refObjectType) as Control;
                if (refObject == null) return;
                Controls.Add(refObject);
                refObject.Dock = DockStyle.Fill;

                // Gliedereigenschaften abrufen
                EventInfo eiDoubleClick = refObjectType.GetEvent("DoubleClick", BindingFlags.Instance|BindingFlags.Public);
                // The handler is this class's private refObject_DoubleClick; CreateDelegate binds
                // it to this instance with the inner event's own delegate type, which is only
                // known at runtime.
                MethodInfo miDoubleClick = GetType().GetMethod("refObject_DoubleClick", BindingFlags.Instance|BindingFlags.NonPublic);

                refrefObjectDoubleClickHandler = Delegate.CreateDelegate(eiDoubleClick.EventHandlerType, this, miDoubleClick);

                eiDoubleClick.AddEventHandler(refObject, refrefObjectDoubleClickHandler);

                // Looked up once here and reused by both accessors of SelectedReportId.
                refPropSelectedReportId = refObjectType.GetProperty("SelectedReportId", BindingFlags.Instance|BindingFlags.Public);

                canLoad = true;
            }
            catch (Exception ex)
            {
                // Any exception thrown while loading is caught here, and its type name and message
                // replace the default text, e.g. a NullReferenceException when the DoubleClick
                // event is not found and eiDoubleClick is null.
                errorMessage = "ReportListControl konnte nicht geladen werden.\r\n" + ex.GetType().Name + ":\r\n" + ex.Message;
            }
            finally
            {
                // Runs whether the try block finished, returned early or threw; the label is added
                // only when loading did not reach its last step.
                if (!canLoad)
                {
                    Label lblErrorMessage_ = new Label(); // Maske nicht geladen
                    lblErrorMessage_.BorderStyle = BorderStyle.FixedSingle;
                    lblErrorMessage_.Text = errorMessage;
                    lblErrorMessage_.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
                    lblErrorMessage_.Dock = DockStyle.Fill;
                    Controls.Add(lblErrorMessage_);
                }
            }
            return;
        }

        /// <summary>
        /// Die ausgewählte Auswertung.
        /// </summary>
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public ReportBaseEx SelectedReport
        {
            get
            {
                // Read by name on each call rather than through a cached PropertyInfo; a null
                // selection gives null instead of an empty wrapper.
                object objSelectedReport = refObjectType.InvokeMember("SelectedReport", BindingFlags.Public|BindingFlags.Instance|BindingFlags.GetProperty, null, refObject, null);
                if (objSelectedReport == null) return null;
                return new ReportBaseEx(objSelectedReport);
            }
        }

        /// <summary>
        /// Die ID der ausgewählten Auswertung.
        /// </summary>
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public long SelectedReportId
        {
            get
            {
                // The boxed inner value is unboxed straight to long, so the inner property must be
                // of exactly that type.
                return (long)refPropSelectedReportId.GetValue(refObject, null);
            }
            set
            {
                refPropSelectedReportId.SetValue(refObject, value, null);
            }
        }

        /// <summary>
        /// Nimmt Initialisierungswerte entgegen.
        /// </summary>
        /// <param name="laufwerk">Laufwerk, auf dem Anwendungsdateien des Mandanten gespeichert werden.</param>
        public void Init(string laufwerk, ReportArgumentsAfaESt estArgs)
        {
            // Only the drive string is checked; the Init overload is then chosen by the exact
            // parameter types string and the inner type held by estArgs, and both values are
            // passed on unchanged.
            if (String.IsNullOrEmpty(laufwerk)) throw new ArgumentException("Kein Zentrallaufwerk angegeben.", "laufwerk");

            // Gliedermethoden abrufen
            MethodInfo miInit = refObjectType.GetMethod("Init", new Type[]{typeof(string), estArgs.RefObjectType});

            // Init aufrufen
            miInit.Invoke(refObject, new object[]{laufwerk, estArgs.RefObject});
        }

        /// <summary>
        /// Nimmt Daten entgegen, listet diese auf und zeigt die Auswertung an.
        /// </summary>
        /// <param name="managerPool">Der Manager-Pool.</param>
        /// <param name="archive">WJ und Zeitintervall.</param>
        /// <param name="types">Auswertungstypen.</param>
        public void LoadAndDisplay( ManagerPool managerPool, IEnumerable<ArchivKennzeichnen> archive, IEnumerable<ReportTypes> types)
        {
            // All three arguments are checked before reflection is used, so a null argument fails
            // here with ArgumentNullException rather than inside the invoked method.
            if (managerPool == null) throw new ArgumentNullException("managerPool");
            if (archive == null) throw new ArgumentNullException("archive");
            if (types == null) throw new ArgumentNullException("types");

            // Gliedermethoden abrufen
            MethodInfo miLoadAndDisplay = refObjectType.GetMethod("LoadAndDisplay", new Type[]{typeof(ManagerPool), typeof(IEnumerable<ArchivKennzeichnen>), typeof(IEnumerable<ReportTypes>)});

            // LoadAndDisplay aufrufen
            miLoadAndDisplay.Invoke(refObject, new object[]{managerPool, archive, types});
        }

        #region Statischer Verweis

        // Verweise auf interne Elemente
        private Control refObject; // ReportListControl
        private Type refObjectType;

        #endregion
        #region Delegat

        private Delegate refrefObjectDoubleClickHandler;
        private void refObject_DoubleClick(object sender, EventArgs e)
        {
            // Raises this control's DoubleClick with empty arguments, so subscribers see neither
            // the inner sender nor its event data.
            this.OnDoubleClick(EventArgs.Empty);
        }

        #endregion
        #region Properties

        // Gliedereigenschaften
        private readonly PropertyInfo refPropSelectedReportId;

        #endregion
        #region Destruktor

        /// <summary>
        /// Führt anwendungsspezifische Aufgaben durch, die mit der 
        /// Freigabe, Zurückgabe oder Zurücksetzung von nicht verwalteten Ressourcen zusammenhängen.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            // refObject stays null when loading stopped before the instance was created, and it is
            // cleared below, so a second Dispose skips this block.
            if (disposing && refObject != null)
            {
                // Event-Verweis entfernen
                if (refrefObjectDoubleClickHandler != null)
                {
                    // The event is looked up again because only the delegate was kept; the handler
                    // is removed before the inner control is disposed.
                    EventInfo eiDoubleClick = refObjectType.GetEvent("DoubleClick", BindingFlags.Instance|BindingFlags.Public);
                    eiDoubleClick.RemoveEventHandler(refObject, refrefObjectDoubleClickHandler);
                    refrefObjectDoubleClickHandler = null;
                }

                if (!refObject.IsDisposed) refObject.Dispose();
                refObject = null;
                refObjectType = null;
            }
            base.Dispose(disposing);
        }

        #endregion
    }
}
