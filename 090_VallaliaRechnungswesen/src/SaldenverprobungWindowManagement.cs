/*
 * Keeps a single balance check window (Saldenverprobung) for the whole process and shows it on top
 * of the calling WinForms form. ShowSaldenverprobung works out the owning top-level form, closes
 * the open window if its owner differs, and then either builds and hooks up a new window or
 * reloads the existing one. Loading is deferred: the window's Loaded event and its
 * LoadSaldenverprobung requests both go to the subclass's LoadVerprobung. The Closed handler
 * unhooks every handler, clears the shared field and then calls WindowClosed.
 */
using System;
using System.Windows.Forms;
using System.Windows.Forms.Integration;
using System.Windows.Interop;

namespace Vallalia.Rechnungswesen
{
    public abstract class SaldenverprobungWindowManagement : IDisposable
    {
        /// <summary>
        /// Static, so all instances and subclasses share it: at most one window is open at a time,
        /// and any instance can replace or close it.
        /// </summary>
        private static SaldenverprobungWindow staticWindow;

        protected SaldenverprobungWindowManagement(System.Windows.Forms.IWin32Window owner)
        {
            this.Owner = owner;
        }

        protected System.Windows.Forms.IWin32Window Owner { get; private set; }

        protected internal abstract bool CanShowHelp { get; }
        protected abstract void LoadVerprobung(SaldenverprobungWindow window, long mandantId, Stammdaten.Wirtschaftsjahr wirtschaftsjahr, BuchungBilanzTypen buchTyp, DateTime stichtag, bool lautBelegdatum, bool mitKonten, bool mitBuchungenUngleich0);
        protected internal abstract void ShowHelp();

        /// <summary>
        /// Lets a subclass check that a window passed back to it is still the current one and was
        /// not closed or replaced in the meantime.
        /// </summary>
        protected bool IsValidWindow(SaldenverprobungWindow window)
        {
            return staticWindow == window;
        }
        public void ShowSaldenverprobung(Stammdaten.Mandant m, Stammdaten.Wirtschaftsjahr wj, BuchungBilanzTypen buchTyp, DateTime stichtag)
        {
            if (m == null)
                throw new ArgumentNullException("m");
            if (wj == null)
                throw new ArgumentNullException("wj");

            // Walks up from the owner handle to a top-level form: the form holding the handle, or
            // the parent form (or the parent's form) when that form is itself nested in another
            // control.
            Form owner = null;
            if (this.Owner != null)
            {
                owner = Control.FromHandle(this.Owner.Handle)?.FindForm();

                if (owner?.Parent != null)
                {
                    Form parentForm = owner.Parent as Form;
                    if (parentForm != null)
                    {
                        owner = parentForm;
                    }
                    else
                    {
                        owner = owner.Parent.FindForm();
                    }
                }
            }



            // close if no owner or other owner
            if (staticWindow != null)
            {
                // An owned window is closed when no owner is given now, and any window is closed
                // when its owner handle differs from the new owner. Either way the branch below
                // builds a fresh window.
                if (owner == null && new WindowInteropHelper(staticWindow).Owner != IntPtr.Zero)
                {
                    CloseSaldenverprobung();
                }
                else if (owner != null)
                {
                    if (new WindowInteropHelper(staticWindow).Owner != owner.Handle)
                    {
                        CloseSaldenverprobung();
                    }
                }
            }


            if (staticWindow == null)
            {
                // The first load waits for Loaded, so the window exists and its check box states
                // can be read before LoadVerprobung runs.
                System.Windows.RoutedEventHandler loadedHandler = (os, oe) => this.StartLoadVerprobung(m, wj, buchTyp, stichtag);
                // Reloads asked for by the window take their parameters from the event args and
                // the LautBelegdatum, MitKonten and MitBuchungenUngleich0 flags from the sending
                // window, with false if the sender is not a SaldenverprobungWindow.
                EventHandler<SaldenverprobungWindow.LoadSaldenverprobungEventArgs> loadHandler = (os, oe) => this.LoadVerprobung(os as SaldenverprobungWindow, oe.MandantId, oe.Wirtschaftsjahr, oe.Typ, oe.Stichtag, (os as SaldenverprobungWindow)?.LautBelegdatum ?? false, (os as SaldenverprobungWindow)?.MitKonten ?? false, (os as SaldenverprobungWindow)?.MitBuchungenUngleich0 ?? false);
                EventHandler<EventArgs> helpHandler = (os, oe) => this.ShowHelp();
                EventHandler closedHandler = null;
                // Declared first and assigned afterwards so that the lambda can unsubscribe
                // itself.
                closedHandler = (os, oe) =>
                {
                    staticWindow.Loaded -= loadedHandler;
                    staticWindow.LoadSaldenverprobung -= loadHandler;
                    staticWindow.ShowHelpSaldenverprobung -= helpHandler;
                    staticWindow.Closed -= closedHandler;

                    staticWindow = null;
                    this.WindowClosed();
                };

                staticWindow = new SaldenverprobungWindow(this.CanShowHelp);
                staticWindow.Loaded += loadedHandler;
                staticWindow.LoadSaldenverprobung += loadHandler;
                staticWindow.ShowHelpSaldenverprobung += helpHandler;
                staticWindow.Closed += closedHandler;

                // Set Owner window relationship
                if (owner != null)
                {
                    // assign window's handle to owner's handle
                    new WindowInteropHelper(staticWindow).Owner = owner.Handle;
                }

                // Without this, a WPF window shown modelessly from WinForms gets no keyboard input
                // such as text entry.
                ElementHost.EnableModelessKeyboardInterop(staticWindow);
                staticWindow.WindowStartupLocation = System.Windows.WindowStartupLocation.CenterOwner;
                staticWindow.Show();
            }
            else
            {
                // Clears the old result first, so the window shows no stale figures for the
                // previous client while it reloads.
                staticWindow.Verprobung = null;
                this.StartLoadVerprobung(m, wj, buchTyp, stichtag);
                staticWindow.Activate();
            }

        }
        private void StartLoadVerprobung(Stammdaten.Mandant m, Stammdaten.Wirtschaftsjahr wj, BuchungBilanzTypen buchTyp, DateTime stichtag)
        {
            // Undefiniert (another version's BuchungMitUnbebuchten: no balance chosen yet) never goes
            // through LoadVerprobung. The result object is built directly from the client's data, and
            // the window then offers the choice of balance.
            if (buchTyp != BuchungBilanzTypen.Undefiniert)
            {
                // The current window flags are reused, so a new request keeps the user's options.
                this.LoadVerprobung(staticWindow, m.Id, wj, buchTyp, stichtag, staticWindow?.LautBelegdatum ?? false, staticWindow?.MitKonten ?? false, staticWindow?.MitBuchungenUngleich0 ?? false);
            }
            else
            {
                staticWindow.Verprobung = new Saldenverprobung(m.Id, m.Nummer, m.Bezeichnung, wj, BuchungBilanzTypen.Undefiniert, stichtag, staticWindow?.LautBelegdatum ?? false);
            }
        }

        /// <summary>
        /// Calling it again is harmless. Close raises Closed, whose handler already clears the
        /// field, so nulling it here only matters if that handler did not run.
        /// </summary>
        public void CloseSaldenverprobung()
        {
            if (staticWindow != null)
            {
                staticWindow.Close();
                staticWindow = null;
            }
        }
        protected virtual void WindowClosed()
        {
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }
        /// <summary>
        /// Disposing any instance closes the shared window, even if another instance opened it.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (disposing)
                CloseSaldenverprobung();
        }
    }
}
