/*
 * Shows a capital account development for one client in two tabbed views, equity and debt capital,
 * and manages two floating windows around them: one for account assignment and one for
 * distribution by quota. Display stores the client and fills both views, while Clear closes both
 * windows and empties the views, so every Display starts from a blank state. Selection changes in
 * a view update a window only if it is already open; the shared context menu opens a window or
 * brings it to the front. Edits from the views or windows refresh the views and the quota window
 * and then raise KKEChanged. Requests to add or remove accounts and to fetch the profit
 * distribution are passed on to the host as events.
 */
using System;
using System.Windows.Forms;
using System.ComponentModel;

using Vallalia.Rechnungswesen.Gew;

namespace Vallalia.Rechnungswesen.KKE
{
    /// <summary>
    /// Steuerelement für die Kapitalkontenentwicklung der Gesellschafter
    /// </summary>
    [Description("Steuerelement für die Kapitalkontenentwicklung der Gesellschafter")]
    public partial class KKEControl : UserControl
    {
        /// <summary>
        /// Das Ereignis wird ausgelöst wenn der Button zum hinzufügen neuer Konten geklickt wurde
        /// </summary>
        [Description("Das Ereignis wird ausgelöst wenn der Button zum hinzufügen neuer Konten geklickt wurde")]
        public event EventHandler<AddKontenEventArgs> AddKonten;

        /// <summary>
        /// Das Ereignis wird ausgelöst wenn der Button zum entfernen von Konten geklickt wurde
        /// </summary>
        [Description("Das Ereignis wird ausgelöst wenn der Button zum entfernen von Konten geklickt wurde")]
        public event EventHandler<RemoveKontenEventArgs> RemoveKonten;

        /// <summary>
        /// Das Ereignis wird ausgelöst wenn ein Nutzer eine Betragseingabe tätigte oder die Zuordnugnen der Konten geändert wurde
        /// </summary>
        [Description("Das Ereignis wird ausgelöst wenn ein Nutzer eine Betragseingabe tätigte oder die Zuordnugnen der Konten geändert wurde")]
        public event EventHandler KKEChanged;

        /// <summary>
        /// Das Ereignis wird ausgelöst wenn die Gewinnverteilung/Ergebnisverteilung der Gesellschafter angefordert wird
        /// </summary>
        [Description("Das Ereignis wird ausgelöst wenn die Gewinnverteilung/Ergebnisverteilung der Gesellschafter angefordert wird")]
        public event EventHandler<GetGewMandantEventArgs> GetGewMandant;
        /// <summary>
        /// The client currently shown; null after Clear or before the first Display. Every handler
        /// that opens or refreshes a window checks it and returns early while it is null.
        /// </summary>
        KKEMandant mandant;

        /// <summary>
        /// At most one account window exists at a time; null or disposed both mean "not open", and
        /// CloseFormKonten resets it to null.
        /// </summary>
        KKEKontenForm kontenForm;
        /// <summary>
        /// Same rule as the account window: null or disposed means not open, and
        /// CloseFormVerteilungQuote resets it.
        /// </summary>
        KKEVerteilungQuoteForm verteilungQuoteForm;

        /// <summary>
        /// Konstruktor
        /// </summary>
        public KKEControl()
        {
            InitializeComponent();
        }


        /// <summary>
        /// Gibt den aktuell angezeigten Mandanten zurück. Die Zuordnung von den Steuerelementen zum Mandanten
        /// kann über diese Eigenschaft bezogen werden.
        /// </summary>
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public KKEMandant Mandant
        {
            get { return mandant; }
        }


        /// <summary>
        /// Entfernt alle Einträge vom Steuerelement.
        /// </summary>
        public void Clear()
        {
            // Both windows were built with the client that was current when they opened, so they
            // are closed rather than kept across a client change.
            CloseFormKonten();
            CloseFormVerteilungQuote();

            kkeEigenkapitalControl.Clear();
            kkeFremdkapitalControl.Clear();

            mandant = null;
        }

        /// <summary>
        /// Ruft die gegebenen Einträge entsprechend den Konten/Containerbeziehungen ab und zeigt diese im Steuerelement an.
        /// </summary>
        /// <param name="mandant">Die Eingaben für die Kapitalkontenentwicklung.</param>
        public void Display(KKEMandant mandant)
        {
            // The guard runs before Clear, so a null argument leaves the current display and open
            // windows untouched.
            if (mandant == null)
                throw new ArgumentNullException("mandant");

            Clear();

            // Set before the views are filled; the selection handlers return early while this
            // field is null.
            this.mandant = mandant;

            kkeEigenkapitalControl.Display(mandant);
            kkeFremdkapitalControl.Display(mandant);
        }


        /// <summary>
        /// Gibt an ob die Sicht des Eigenkapitals eingestellt ist.
        /// </summary>
        public bool IsEigenkapitalSelected
        {
            get { return tabControl.SelectedTab == eigenkapitalPage; }
        }

        /// <summary>
        /// Gibt an ob die Sicht des Fremdkapitals eingestellt ist.
        /// </summary>
        public bool IsFremdkapitalSelected
        {
            get { return tabControl.SelectedTab == fremdkapitalPage; }
        }

        void tabControl_Selected(object sender, TabControlEventArgs e)
        {
            // Switching tabs closes both windows, since they show an entry of the other view. The
            // next selection in the new tab does not reopen them, because the selection handlers
            // pass onlyIfVisible = true; only the context menu opens them again.
            CloseFormKonten();
            CloseFormVerteilungQuote();
        }


        /// <summary>
        /// Das Eigenkapitl hat sich verändert, daher die angezeigten Forms ggf. aktualisieren
        /// </summary>
        void kkeEigenkapitalControl_SelectionChanged(object sender, EventArgs e)
        {
            if (mandant == null)
                return;

            // Passing true for onlyIfVisible makes both windows follow the selection only when
            // they are already open; a closed window stays closed.
            var entw = kkeEigenkapitalControl.CurrentEigenkapital;
            if (entw != null)
            {
                ShowFormKonten(entw, true);
                ShowFormVerteilungQuote(entw.Kontenart, false, true);
            }
        }

        void kkeEigenkapitalControl_UserEdit(object sender, EventArgs e)
        {
            // An amount edit changes the totals the quota window shows, so it is redisplayed for
            // the account type it already has before the host is notified.
            RefreshFormVerteilungQuote();

            OnKKEChanged(EventArgs.Empty);
        }


        /// <summary>
        /// Das Fremdkapitl hat sich verändert, daher die angezeigten Forms ggf. aktualisieren
        /// </summary>
        void kkeFremdkapitalControl_SelectionChanged(object sender, EventArgs e)
        {
            if (mandant == null)
                return;

            var entw = kkeFremdkapitalControl.CurrentFremdkapital;
            if (entw != null)
            {
                ShowFormKonten(entw, true);
                ShowFormVerteilungQuote(entw.Kontenart, false, true);
            }
        }

        void kkeFremdkapitalControl_UserEdit(object sender, EventArgs e)
        {
            RefreshFormVerteilungQuote();

            OnKKEChanged(EventArgs.Empty);
        }


        void contextMenuStrip_Opening(object sender, CancelEventArgs e)
        {
            // Every item is reset first, so a menu opened over no entry, an invalid entry or
            // another control shows everything disabled, and no entry from an earlier opening is
            // left in a Tag. The Tags carry the clicked entry to the click handlers.
            kontenStripMenu.Tag = null;
            kontenStripMenu.Enabled = false;
            verteilungQuoteStripMenu.Tag = null;
            verteilungQuoteStripMenu.Enabled = false;
            importStammdatenStripMenu.Enabled = false;
            ergebnisverwendungStripMenu.Enabled = false;
            // SourceControl tells which of the two views the shared menu was opened over.
            if (contextMenuStrip.SourceControl == kkeEigenkapitalControl) {
                KKEWertEigenkapital entw = kkeEigenkapitalControl.CurrentEigenkapital;
                if (entw != null && entw.Container != null) {
                    if (entw.Kontenart.IsValid) {
                        kontenStripMenu.Tag = entw;
                        kontenStripMenu.Enabled = true;
                        verteilungQuoteStripMenu.Tag = entw;
                        verteilungQuoteStripMenu.Enabled = true;
                        // Import from master data needs all of these at once: a shareholder
                        // container, an editable entry, an account type of Festkapital or
                        // Kommanditkapital, and the EinlagenErhoehung column selected. Each check
                        // only clears the flag, so any single failing check disables the item.
                        bool isImportAllowed = true;
                        if (!(entw.Container is KKEWertContainerGesellschafter && entw.IsEditable && entw.Kontenart.IsValid)) {
                            isImportAllowed = false;
                        }
                        if (!(entw.Kontenart.Equals(KKEKontenarten.Festkapital)
                            || entw.Kontenart.Equals(KKEKontenarten.Kommanditkapital))) {
                            isImportAllowed = false;
                        }
                        if (kkeEigenkapitalControl.SelectedColumn != KKEEntwicklungsarten.EinlagenErhoehung) {
                            isImportAllowed = false;
                        }
                        // The two import items are set only inside the valid-entry branch. Without
                        // a valid entry they stay disabled from the reset above.
                        importStammdatenStripMenu.Enabled = isImportAllowed;
                        // This item depends only on the selected column being Ergebnisanteil; for
                        // entries outside a shareholder container ImportErgebnisverwendung returns
                        // without changing anything.
                        ergebnisverwendungStripMenu.Enabled = kkeEigenkapitalControl.SelectedColumn == KKEEntwicklungsarten.Ergebnisanteil;
                    }
                }
            } else if (contextMenuStrip.SourceControl == kkeFremdkapitalControl) {
                // Same rules as the equity branch, applied to the debt capital view and its
                // selected column.
                KKEWertFremdkapital entw = kkeFremdkapitalControl.CurrentFremdkapital;
                if (entw != null && entw.Container != null) {
                    if (entw.Kontenart.IsValid) {
                        kontenStripMenu.Tag = entw;
                        kontenStripMenu.Enabled = true;
                        verteilungQuoteStripMenu.Tag = entw;
                        verteilungQuoteStripMenu.Enabled = true;
                        bool isImportAllowed = true;
                        if (!(entw.Container is KKEWertContainerGesellschafter && entw.IsEditable && entw.Kontenart.IsValid)) {
                            isImportAllowed = false;
                        }
                        if (!(entw.Kontenart.Equals(KKEKontenarten.Festkapital)
                                || entw.Kontenart.Equals(KKEKontenarten.Kommanditkapital))) {
                            isImportAllowed = false;
                        }
                        if (kkeFremdkapitalControl.SelectedColumn != KKEEntwicklungsarten.EinlagenErhoehung) {
                            isImportAllowed = false;
                        }
                        importStammdatenStripMenu.Enabled = isImportAllowed;
                        ergebnisverwendungStripMenu.Enabled = kkeFremdkapitalControl.SelectedColumn == KKEEntwicklungsarten.Ergebnisanteil;
                    }
                }
            }
        }

        void kontenStripMenu_Click(object sender, EventArgs e)
        {
            // The Tag is tried as an equity entry first and then as a debt entry, so the overload
            // with the matching title prefix is called; onlyIfVisible = false opens the window if
            // it is closed.
            var entw = kontenStripMenu.Tag as KKEWertEigenkapital;
            if (entw != null)
            {
                ShowFormKonten(entw, false);
                return;
            }

            var entw2 = kontenStripMenu.Tag as KKEWertFremdkapital;
            if (entw2 != null)
            {
                ShowFormKonten(entw2, false);
                return;
            }
        }

        void verteilungQuoteStripMenu_Click(object sender, EventArgs e)
        {
            // The base type is enough here because only the account type is passed on;
            // changeAlways = true and onlyIfVisible = false are the reverse of what a selection
            // change passes.
            var entw = verteilungQuoteStripMenu.Tag as KKEWertKapitalBase;
            if (entw != null)
                ShowFormVerteilungQuote(entw.Kontenart, true, false);
        }


        void importStammdatenStripMenu_Click(object sender, EventArgs e)
        {
            ImportStammdatenwert();
        }

        void ergebnisverwendungStripMenu_Click(object sender, EventArgs e)
        {
            ImportErgebnisverwendung();
        }

        /// <summary>
        /// Both import handlers read the entry from kontenStripMenu.Tag, which the menu's Opening
        /// handler set to the same entry as the quota item. With no entry, nothing is set, but the
        /// views are still refreshed and KKEChanged is still raised.
        /// </summary>
        private void ImportStammdatenwert()
        {
            (kontenStripMenu.Tag as KKEWertKapitalBase)?.SetStammdatenwert();

            RefreshAndRaiseKKEChanged();
        }

        private void ImportErgebnisverwendung()
        {
            KKEWertKapitalBase entw = (kontenStripMenu.Tag as KKEWertKapitalBase);
            if (entw == null) {
                return;
            }
            KKEWertContainerGesellschafter container = entw.Container as KKEWertContainerGesellschafter;
            if (container == null) {
                return;
            }

            // The request is built from the entry's container client: its id, its Typ as the
            // balance sheet type, and its Stichtag. The host is expected to put the result into
            // GewMandant.
            var eventArgs = new GetGewMandantEventArgs(entw.Container.Mandant.Mandant.Id,
                entw.Container.Mandant.Typ,
                entw.Container.Mandant.Stichtag);

            OnGetGewMandant(eventArgs);
            // With no subscriber, or a subscriber that leaves GewMandant null, the method returns
            // without refreshing and without raising KKEChanged.
            if (eventArgs.GewMandant == null) {
                return;
            }
            // Only the first distribution row whose GesellschafterId equals the container's
            // shareholder id is used. If no row matches, no value is written, but the refresh and
            // KKEChanged below still happen.
            foreach (GewVerteilung item in eventArgs.GewMandant.Gesellschafter) {
                if (item.GesellschafterId == container.Gesellschafter.Id) {
                    // The shareholder's total result share becomes the entry's value in the
                    // Ergebnisanteil column.
                    entw.SetValue(KKEEntwicklungsarten.Ergebnisanteil, item.ErgebnisanteilGesamt);
                    break;
                }
            }

            RefreshAndRaiseKKEChanged();

            return;
        }


        #region Formular Konten bearbeiten

        /// <summary>
        /// Blendet das Konten-Bearbeiten-Fenster logisch aus.
        /// </summary>
        public void CloseFormKonten()
        {
            // A window the user closed is already disposed, so Close is only called on one that is
            // still alive; the field is cleared in both cases.
            if (kontenForm != null && !kontenForm.IsDisposed)
                kontenForm.Close();
            kontenForm = null;
        }

        void ShowFormKonten(KKEWertEigenkapital entw, bool onlyIfVisible)
        {
            // An entry without a container is ignored silently, because the title below is built
            // from the container.
            if (entw == null)
                throw new ArgumentNullException("entw");
            if (entw.Container == null)
                return;

            if (ShowFormKonten(onlyIfVisible))
            {
                // Title example: an unassigned container gives "Eigenkapital: Unverteilt ("
                // followed by the account type label and ")". A shareholder with a person gives
                // its number, " - " and the full name; without a person only the number. Any other
                // container type gives just the prefix and the account type.
                string text = "Eigenkapital: ";

                var cont = entw.Container as KKEWertContainerGesellschafter;
                if (cont != null)
                {
                    var gesellschafter = cont.Gesellschafter;
                    text += gesellschafter.Person != null ?
                        gesellschafter.Nummer + " - " + gesellschafter.Person.GetFullName() :
                        string.Concat(gesellschafter.Nummer);
                }
                else if (entw.Container is KKEWertContainerUnverteilt)
                    text += "Unverteilt";

                text += " (" + entw.Kontenart.Bezeichnung + ")";
                kontenForm.Display(text, entw);
            }
        }

        /// <summary>
        /// Same as the equity overload, except for the "Fremdkapital: " prefix in the title.
        /// </summary>
        void ShowFormKonten(KKEWertFremdkapital entw, bool onlyIfVisible)
        {
            if (entw == null)
                throw new ArgumentNullException("entw");
            if (entw.Container == null)
                return;

            if (ShowFormKonten(onlyIfVisible))
            {
                string text = "Fremdkapital: ";

                var cont = entw.Container as KKEWertContainerGesellschafter;
                if (cont != null)
                {
                    var gesellschafter = cont.Gesellschafter;
                    text += gesellschafter.Person != null ?
                        gesellschafter.Nummer + " - " + gesellschafter.Person.GetFullName() :
                        string.Concat(gesellschafter.Nummer);
                }
                else if (entw.Container is KKEWertContainerUnverteilt)
                    text += "Unverteilt";

                text += " (" + entw.Kontenart.Bezeichnung + ")";
                kontenForm.Display(text, entw);
            }
        }

        /// <summary>
        /// Returns whether the window exists afterwards. No client gives false. A closed window
        /// with onlyIfVisible gives false. A closed window otherwise is created, wired and shown.
        /// An open window is brought to the front unless onlyIfVisible, and gives true either way.
        /// </summary>
        bool ShowFormKonten(bool onlyIfVisible)
        {
            if (mandant == null)
                return false;

            if (kontenForm == null || kontenForm.IsDisposed)
            {
                if (onlyIfVisible)
                    return false;

                // Events are subscribed only when the window is created, so each window instance
                // is wired exactly once.
                kontenForm = new KKEKontenForm(mandant);
                kontenForm.KontenChanged += kontenForm_KontenChanged;
                kontenForm.AddKonten += kontenForm_AddKonten;
                kontenForm.RemoveKonten += kontenForm_RemoveKonten;
                // Shown modeless with this control as owner, so the user can keep working in the
                // views while it is open.
                kontenForm.Show(this);
            }
            else if (!onlyIfVisible)
            {
                kontenForm.BringToFront();
            }
            return true;
        }

        void kontenForm_RemoveKonten(object sender, RemoveKontenEventArgs e)
        {
            // The same argument object is passed on, so whatever the host sets on it, such as
            // Added, is visible to the window that raised it.
            OnRemoveKonten(e);
        }

        void kontenForm_AddKonten(object sender, AddKontenEventArgs e)
        {
            OnAddKonten(e);
        }

        void kontenForm_KontenChanged(object sender, EventArgs e)
        {
            RefreshAndRaiseKKEChanged();
        }

        /// <summary>
        /// Shared by the account window and both imports: both views are refreshed, then the quota
        /// window, and only then is the host notified, so listeners see updated displays.
        /// </summary>
        private void RefreshAndRaiseKKEChanged()
        {
            // Eine Anpassung der Zuordnung hat alle Beträge auf 0 gesetzt.
            // daher aktualisiere die Anzeige noch einmal.
            kkeEigenkapitalControl.Refresh();
            kkeFremdkapitalControl.Refresh();
            RefreshFormVerteilungQuote();

            OnKKEChanged(EventArgs.Empty);
        }

        #endregion


        #region Formular Verteilung nach Quoten bearbeiten

        /// <summary>
        /// Blendet das Verteilung-nach-Quoten-bearbeiten-Fenster logisch aus.
        /// </summary>
        public void CloseFormVerteilungQuote()
        {
            if (verteilungQuoteForm != null && !verteilungQuoteForm.IsDisposed)
                verteilungQuoteForm.Close();
            verteilungQuoteForm = null;
        }

        void ShowFormVerteilungQuote(KKEKontenarten kontenArt, bool changeAlways, bool onlyIfVisible)
        {
            // Unlike the account window, Display runs on every path that gets this far, including
            // right after the window was created.
            if (mandant == null)
                return;

            if (verteilungQuoteForm == null || verteilungQuoteForm.IsDisposed)
            {
                if (onlyIfVisible)
                    return;

                verteilungQuoteForm = new KKEVerteilungQuoteForm(mandant);
                verteilungQuoteForm.VerteilungChanged += verteilungQuoteForm_VerteilungChanged;
                verteilungQuoteForm.Show(this);
            }
            else if (!onlyIfVisible)
            {
                verteilungQuoteForm.BringToFront();
            }

            // changeAlways is true when opened from the menu and false when following a selection
            // or a refresh; it is passed to the window unchanged.
            verteilungQuoteForm.Display(kontenArt, changeAlways);
        }

        void verteilungQuoteForm_VerteilungChanged(object sender, EventArgs e)
        {
            // Eine Anpassung der Zuordnung hat alle Beträge auf 0 gesetzt.
            // daher aktualisiere die Anzeige noch einmal.
            kkeEigenkapitalControl.Refresh();
            kkeFremdkapitalControl.Refresh();

            OnKKEChanged(EventArgs.Empty);
        }

        void RefreshFormVerteilungQuote()
        {
            if (mandant == null)
                return;

            if (verteilungQuoteForm == null || verteilungQuoteForm.IsDisposed)
                return;

            // The window keeps its own account type; this only redisplays it with changeAlways =
            // false after amounts changed elsewhere.
            verteilungQuoteForm.Display(verteilungQuoteForm.KontenArt, false);
        }
        #endregion


        /// <summary>
        /// Löst das <see cref="AddKonten"/>-Event aus.
        /// </summary>
        protected virtual void OnAddKonten(AddKontenEventArgs e)
        {
            if (AddKonten != null)
                AddKonten(this, e);
        }

        /// <summary>
        /// Löst das <see cref="RemoveKonten"/>-Event aus.
        /// </summary>
        protected virtual void OnRemoveKonten(RemoveKontenEventArgs e)
        {
            if (RemoveKonten != null)
                RemoveKonten(this, e);
        }

        /// <summary>
        /// Löst das <see cref="KKEChanged"/>-Event aus.
        /// </summary>
        /// <param name="e"></param>
        protected virtual void OnKKEChanged(EventArgs e)
        {
            if (KKEChanged != null)
                KKEChanged(this, e);
        }

        /// <summary>
        /// Löst das <see cref="GetGewMandant"/>-Event aus.
        /// </summary>
        /// <param name="e"></param>
        protected virtual void OnGetGewMandant(GetGewMandantEventArgs e)
        {
            // With no subscriber the argument's GewMandant stays null, which
            // ImportErgebnisverwendung treats as "nothing to import".
            if (GetGewMandant != null)
                GetGewMandant(this, e);
        }


        protected override void Dispose(bool disposing)
        {
            if (disposing)
                Clear();
            if (disposing && (components != null))
                components.Dispose();
            base.Dispose(disposing);
        }
    }
}
