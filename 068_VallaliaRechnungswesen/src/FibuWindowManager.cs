/*
 * Keeps one booking, evaluation and cash-book window per Mandant id. Each Show method either
 * brings the stored, still-undisposed window to the front or builds a new one, records it in the
 * dictionary for its kind and shows it. Kontoblatt, Kontoauszugsmanager and Zahlungsverkehr
 * windows are passed on to their own window managers, but only after a per-Mandant privilege
 * check. The constructor stores the three services and publishes itself through the static
 * Instance. CloseAllForms closes the tracked forms and the delegated windows, and Dispose calls it
 * before dropping the service references.
 */
using System;
using System.Collections.Generic;
using DrariRia;
using Vallalia.BusinessObjects;
using Vallalia.Data.Online.WebDocument;
using Vallalia.Rechnungswesen.Kassenbuch;
using Vallalia.Rechnungswesen.Kontoauszugsmanager;
using Vallalia.Rechnungswesen.Kontoblatt;
using Vallalia.Rechnungswesen.Zahlungsverkehr;

namespace Vallalia.Rechnungswesen
{
    internal sealed class FibuWindowManager : IDisposable
    {
        // ---------------------------------------------------------------------
        // Forms.
        // ---------------------------------------------------------------------

        FibuClientService fibuService;
        OposClientService oposService;
        DocumentClient documentService;

        /// <summary>
        /// Keyed by Mandant.Id. Entries are not removed when the user closes a form, so a value can
        /// be a disposed form. Every Show method tests IsDisposed before reusing an entry.
        /// </summary>
        readonly Dictionary<long, BuchungForm> buchungForms;
        readonly Dictionary<long, AuswertungenForm> auswertungenForms;
        readonly Dictionary<long, KassenHauptForm> kassenbuchForms;

        // ---------------------------------------------------------------------
        // Singleton
        // ---------------------------------------------------------------------

        public FibuWindowManager( FibuClientService fibuService, DocumentClient documentService, OposClientService oposService )
        {
            if (fibuService == null) throw new ArgumentNullException("fibuService");
            if (oposService == null) throw new ArgumentNullException("oposService");
            if (documentService == null) throw new ArgumentNullException("documentService");

            this.fibuService = fibuService;
            this.oposService = oposService;
            this.documentService = documentService;

            buchungForms = new Dictionary<long, BuchungForm>();
            auswertungenForms = new Dictionary<long, AuswertungenForm>();
            kassenbuchForms = new Dictionary<long, KassenHauptForm>();

            // Each construction overwrites Instance, so the most recently built manager is the one
            // returned. Dispose does not reset it.
            Instance = this;
        }

        public static FibuWindowManager Instance
        {
            get;
            private set;
        }

        // ---------------------------------------------------------------------
        // Methods.
        // ---------------------------------------------------------------------

        public void ShowFibu( Mandant mandant, long startWjId )
        {
            if (mandant == null) throw new ArgumentNullException("mandant");

            BuchungForm form;

            // A new window is built when no entry exists or when the stored form is disposed.
            // Otherwise the existing window is only activated, and startWjId is ignored for it.
            if (!this.buchungForms.TryGetValue(mandant.Id, out form) || form.IsDisposed)
            {
                form = new BuchungForm(this.fibuService, this.oposService, this.documentService, this, mandant, startWjId);

                // The key is already present when the stored form was disposed. In that case the
                // old form is replaced under the same Mandant id.
                if (this.buchungForms.ContainsKey(mandant.Id))
                    this.buchungForms[mandant.Id] = form;
                else
                    this.buchungForms.Add(mandant.Id, form);

                form.Show();
            }
            else
            {
                form.Activate();
            }   
        }

        public void ShowFibu( Mandant mandant, DateTime stichtag, BuchungBilanzTypen bilanzTyp, long erfassungsId, bool korrektur )
        {
            if (mandant == null) throw new ArgumentNullException("mandant");

            BuchungForm form;

            // A new window opens at stichtag. It loads its year as it is shown, so moving to
            // erfassungsId and opening it for correction follow afterwards as in an open window.
            if (!this.buchungForms.TryGetValue(mandant.Id, out form) || form.IsDisposed)
            {
                form = new BuchungForm(this.fibuService, this.oposService, this.documentService, this, mandant, stichtag);

                if (this.buchungForms.ContainsKey(mandant.Id))
                    this.buchungForms[mandant.Id] = form;
                else
                    this.buchungForms.Add(mandant.Id, form);

                form.Show();

                // The posted call runs once the message loop handles it. By then the form is
                // stored, so ShowFibu takes the existing-window branch: it sets the year end and
                // navigates to the booking. An erfassungsId of zero or less skips this. The inner
                // IsDisposed check covers a window closed before the posted call runs.
                if (erfassungsId > 0 && !form.IsDisposed)
                    form.BeginInvoke(new System.Windows.Forms.MethodInvoker(() => { if (!form.IsDisposed) ShowFibu(mandant, stichtag, bilanzTyp, erfassungsId, korrektur); }));
            }
            else
            {
                form.Activate();

                // DateTime.MinValue means no date was given, so the window keeps its current year
                // end.
                if (stichtag != DateTime.MinValue)
                    form.WirtschaftsjahrEnde = stichtag;

                if (erfassungsId > 0)
                {
                    BuchungBilanz buchungBilanz;

                    // Any exception while loading is treated like a missing booking: the window
                    // stays activated without navigating.
                    try
                    {
                        buchungBilanz = this.fibuService.LoadBuchung(erfassungsId);
                    }
                    catch
                    {
                        buchungBilanz = null;
                    }

                    if (buchungBilanz != null)
                    {
                        // Navigation uses the Id of the loaded record, and the edit view opens
                        // only when korrektur is true.
                        form.GoToBuchung(buchungBilanz.Id);

                        if (korrektur)
                            form.DisplayEditBuchung(buchungBilanz);
                    }
                }
            }     
        }

        public void ShowAuswertungen( Mandant mandant, long startWjId )
        {
            if (mandant == null) throw new ArgumentNullException("mandant");

            AuswertungenForm form;

            if (!this.auswertungenForms.TryGetValue(mandant.Id, out form) || form.IsDisposed)
            {
                // Only the Mandant id and the start year are passed here, none of the other
                // services.
                form = new AuswertungenForm(this.fibuService, mandant.Id, startWjId);

                if (this.auswertungenForms.ContainsKey(mandant.Id))
                    this.auswertungenForms[mandant.Id] = form;
                else
                    this.auswertungenForms.Add(mandant.Id, form);

                form.Show();
            }
            else
            {
                form.Activate();
            }
        }

        public void ShowKassenbuch( Mandant mandant, int? datevberater, int? datevmandant )
        {
            if (mandant == null) throw new ArgumentNullException("mandant");

            KassenHauptForm form;

            if (!this.kassenbuchForms.TryGetValue(mandant.Id, out form) || form.IsDisposed)
            {
                List<Wirtschaftsjahr> wirtschaftsjahre;
                // The out parameter replaces the caller's Mandant with the freshly loaded one, and
                // that object's Id keys the dictionary below. If loading fails, a message is shown
                // and no window is created or stored.
                if (!fibuService.LoadMandantAndWirtschaftsjahre(mandant.Id, out mandant, out wirtschaftsjahre))
                {
                    System.Windows.Forms.MessageBox.Show(null, "Mandant konnte nicht geladen werden.", "Konnte nicht geladen werden", System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Asterisk);
                    return;
                }
                // Deleted years are dropped before the emptiness test. For example, two loaded
                // years that are both marked Geloescht leave a count of 0, so the message appears
                // and nothing opens.
                wirtschaftsjahre.RemoveAll(i => i.Geloescht);
                if (wirtschaftsjahre.Count == 0)
                {
                    System.Windows.Forms.MessageBox.Show(null, "Beim angegebenem Mandanten sind keine Wirtschaftsjahre vorhanden.", "Keine Wirtschaftsjahre vorhanden", System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Asterisk);
                    return;
                }

                var mgmt = new KasseManagement(this.fibuService, this.documentService, mandant, wirtschaftsjahre, datevberater, datevmandant);
                // The Sachkonten are loaded into the management object before the form is
                // constructed on top of it.
                mgmt.ReloadSachkonten();
                form = new KassenHauptForm(mgmt);

                if (this.kassenbuchForms.ContainsKey(mandant.Id))
                    this.kassenbuchForms[mandant.Id] = form;
                else
                    this.kassenbuchForms.Add(mandant.Id, form);

                form.Show();
            }
            else
            {
                form.Activate();
            }
        }

        public void ShowKontoblatt( Mandant mandant, BuchungBilanzTypen typ = BuchungBilanzTypen.Finanzbuchhaltung, long wirtschaftsjahrId = 0, long kontoId = 0, long buchungId = 0 )
        {
            if (mandant == null) throw new ArgumentNullException("mandant");

            // Without the Kontoblatt privilege the call returns silently, with no message to the
            // user.
            var privileges = fibuService.LoadMandantPrivileges(mandant.Id);
            if (!privileges.StartKontoblatt)
                return;

            KontoblattWindowManager.Show(this.fibuService, this.oposService, mandant, typ, wirtschaftsjahrId, kontoId, buchungId);
        }

        public void ShowKontoauszugmanager( IntPtr parent, Mandant mandant, Wirtschaftsjahr wirtschaftsjahr, DateTime stichtag, long kontoId = 0 )
        {
            // One of mandant or wirtschaftsjahr must be non-null. When both are null, the
            // exception names wirtschaftsjahr.
            if (mandant == null && wirtschaftsjahr == null)
                throw new ArgumentNullException("wirtschaftsjahr");

            // The year's MandantId takes precedence over mandant. For example, a null mandant with
            // a year whose MandantId is 7 checks the privileges of Mandant 7. The gate is the same
            // StartKontoblatt flag used for Kontoblatt.
            var privileges = fibuService.LoadMandantPrivileges(wirtschaftsjahr != null ? wirtschaftsjahr.MandantId : mandant.Id);
            if (!privileges.StartKontoblatt)
                return;

            // The value 0 and the ALLElse mode are always passed fixed, whatever the caller
            // supplies.
            KontoauszugsmanagerWindowManager.Show(this.fibuService, parent, mandant, wirtschaftsjahr, stichtag, kontoId, 0, KontoAuszugManager.Lib.Interfaces.KamBetriebsModi.ALLElse);
        }

        public void ShowZahlungsverkehr( IntPtr ownerHandle, Mandant mandant )
        {
            if (mandant == null) throw new ArgumentNullException("mandant");

            var privileges = fibuService.LoadMandantPrivileges(mandant.Id);
            // A missing Zahlungsverkehr privilege ends the call silently, just as in the other
            // delegated Show methods.
            if (!privileges.StartZahlungsverkehr)
                return;

            ZahlungsverkehrWindowManager.Show( ownerHandle, mandant );
        }

        public void CloseAllForms()
        {
            // Forms.
            foreach (var key in new List<long>(buchungForms.Keys))
            {
                var form = buchungForms[key];

                if (form.IsDisposed)
                    buchungForms.Remove(key);
                else
                {
                    form.Close();
                    if (form.IsDisposed)
                        buchungForms.Remove(key);
                }
            }

            foreach (var key in new List<long>(auswertungenForms.Keys))
            {
                var form = auswertungenForms[key];

                if (form.IsDisposed)
                    auswertungenForms.Remove(key);
                else
                {
                    form.Close();
                    if (form.IsDisposed)
                        auswertungenForms.Remove(key);
                }
            }

            foreach (var key in new List<long>(kassenbuchForms.Keys))
            {
                var form = kassenbuchForms[key];

                if (form.IsDisposed)
                    kassenbuchForms.Remove(key);
                else
                {
                    form.Close();
                    if (form.IsDisposed)
                        kassenbuchForms.Remove(key);
                }
            }

            // Windows.
            try
            {
                // Exceptions from either delegated manager are swallowed, so a failure in one
                // still lets the next close run.
                Vallalia.Rechnungswesen.Kontoblatt.KontoblattWindowManager.CloseAllWindows();
            }
            catch { }

            try
            {
                Vallalia.Rechnungswesen.Kontoauszugsmanager.KontoauszugsmanagerWindowManager.CloseAllWindows();
            }
            catch { }
        }

        /// <summary>
        /// Disposes once through the shared pattern and tells the GC that no finalization is
        /// needed.
        /// </summary>
        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// The class declares no finalizer, so this is reached only from Dispose with true. The
        /// false branch does nothing.
        /// </summary>
        void Dispose( bool disposing )
        {
            if (disposing)
            {
                // Forms are closed before the services are nulled, while the open windows still
                // hold valid service references.
                this.CloseAllForms();

                fibuService = null;
                oposService = null;
                documentService = null;
            }
        }
    }
}
