namespace Vallalia.Stamm {
    using System;
    using System.Drawing;
    using System.Windows.Forms;
    using System.ComponentModel;

    /// <summary>
    ///     Enthält ein Suchfeld und mehrere Schaltflächen, um nach einer Adresse zu suchen.
    /// </summary>
    [Description("Enthält ein Suchfeld und mehrere Schaltflächen, um nach einer Adresse zu suchen.")]
    [DefaultProperty("TicketsVisible")]
    [DefaultEvent("PhoneClick")]
    [ToolboxBitmap(typeof(SearchAdrControl), "SearchAdrControl.png")]
    public partial class SearchAdrControl : UserControl {
        /// <summary>
        ///     Wird ausgelöst, wenn die Schaltfläche Telefonnummer betätigt wird.
        /// </summary>
        [Description("Wird ausgelöst, wenn die Schaltfläche Telefonnummer betätigt wird.")]
        public event EventHandler PhoneClick {
            // Handlers attach directly to the button's Click. They fire for mouse clicks, F-keys
            // and PerformSearch alike, and the sender is the button, not this control.
            add { this.searchByPhoneButton.Click += value; }
            remove { this.searchByPhoneButton.Click -= value; }
        }

        /// <summary>
        ///     Wird ausgelöst, wenn die Schaltfläche Kundennummer betätigt wird.
        /// </summary>
        [Description("Wird ausgelöst, wenn die Schaltfläche Kundennummer betätigt wird.")]
        public event EventHandler KdNrClick {
            add { this.searchByKdNrButton.Click += value; }
            remove { this.searchByKdNrButton.Click -= value; }
        }

        /// <summary>
        ///     Wird ausgelöst, wenn die Schaltfläche Name/Adresscode betätigt wird.
        /// </summary>
        [Description("Wird ausgelöst, wenn die Schaltfläche Name/Adresscode betätigt wird.")]
        public event EventHandler NameClick {
            add { this.searchByNameButton.Click += value; }
            remove { this.searchByNameButton.Click -= value; }
        }

        /// <summary>
        ///     Wird ausgelöst, wenn die Schaltfläche Ticketnummer betätigt wird.
        /// </summary>
        [Description("Wird ausgelöst, wenn die Schaltfläche Ticketnummer betätigt wird.")]
        public event EventHandler TicketClick {
            add { this.searchByTicketNrButton.Click += value; }
            remove { this.searchByTicketNrButton.Click -= value; }
        }

        private bool ticketsVisible;

        /// <summary>
        ///     Gibt an, ob die Suche nach Ticketnummer möglich ist.
        /// </summary>
        [Description("Gibt an, ob die Suche nach Ticketnummer möglich ist.")]
        [DefaultValue(true)]
        [Category("Behavior")]
        public bool TicketsVisible {
            get { return ticketsVisible; }
            set {
                if (ticketsVisible != value) {
                    ticketsVisible = value;
                    searchByTicketNrButton.Visible = value;
                    ResizeTextBox ();
                    Invalidate ();
                }
            }
        }

        /// <summary>
        ///     Der im Eingabefeld eingegebene Text.
        /// </summary>
        [Browsable (false)]
        [DesignerSerializationVisibility (DesignerSerializationVisibility.Hidden)]
        public string SearchText {
            get { return searchTextBox.Text; }
            set {
                searchTextBox.Text = value;
                // The caret goes to the end so further typing appends.
                searchTextBox.SelectionStart = searchTextBox.TextLength;
            }
        }

        /// <summary>
        ///     Alles im Steuerelement markieren.
        /// </summary>
        public void SelectAll() => searchTextBox.SelectAll();

        public SearchAdrControl () {
            this.InitializeComponent ();
            // This matches DefaultValue(true) and the designer's visible ticket button. The field
            // alone would default to false.
            ticketsVisible = true;
            // This clears the designer's sample text. ParentForm is still null here, so
            // TextChanged leaves the form's accept button alone.
            SearchText = string.Empty;
        }

        /// <summary>
        ///     Die Schaltfläche anhand des eingegebenen Textes ermitteln.
        /// </summary>
        /// <returns>
        ///     Die der Eingabe entsprechende Schaltfläche, oder NULL.
        /// </returns>
        private Button GetSearchButtonFromText () {
            var searchText = this.SearchText;
            if ( string.IsNullOrEmpty(searchText) )
                return null;
            switch ( searchText[0] ) {
                case '0':
                case '+':
                    return this.searchByPhoneButton;
                case '#':
                    // With the ticket button hidden, '#' falls back to the name search, so Enter
                    // never targets a hidden button.
                    return this.ticketsVisible ? this.searchByTicketNrButton : this.searchByNameButton;
            }
            // Digits 1–9 select the customer-number search, because a leading '0' was already
            // taken as a phone number. Letters and every other character select the name search:
            // "4711" searches by customer number, "Meier" by name.
            return searchText[0] >= '0' && searchText[0] <= '9' ? this.searchByKdNrButton : this.searchByNameButton;
        }

        /// <summary>
        ///     Führt die Suche so aus, als wäre die entsprechende Schaltfläche,
        ///     abhängig vom eingegebenen Text, betätigt worden.
        /// </summary>
        /// <returns>
        ///     TRUE, wenn die entsprechende Schaltfläche gefunden wurde.
        /// </returns>
        public bool PerformSearch () {
            var button = this.GetSearchButtonFromText();
            if ( button != null ) {
                button.PerformClick();
            }
            return (button != null);
        }

        /// <summary>
        ///     Passt die Textbox an, sobald sich die Schriftart ändert.
        /// </summary>
        /// <param name="e"></param>
        [EditorBrowsable(EditorBrowsableState.Advanced)]
        protected override void OnFontChanged (EventArgs e) {
            base.OnFontChanged(e);
            // A font change resizes the auto-sized buttons, which moves the gap the text box must
            // fill.
            this.ResizeTextBox ();
        }

        /// <summary>
        ///     Erzwingt die Höhe des Steuerelementes.
        /// </summary>
        /// <param name="e"></param>
        [EditorBrowsable(EditorBrowsableState.Advanced)]
        protected override void OnResize (EventArgs e) {
            // Setting Height raises OnResize again. Base handling and the Resize event run only
            // once the height equals the phone button's preferred height, so the control keeps
            // that single height.
            var height = this.searchByPhoneButton.PreferredSize.Height;
            if ( Height != height ) {
                Height = height;
            }
            else {
                base.OnResize(e);
            }
        }

        /// <summary>
        ///     Teilt dem Layoutsystem mit, wie groß das Control sein möchte.
        /// </summary>
        /// <param name="proposedSize"></param>
        /// <returns></returns>
        public override Size GetPreferredSize (Size proposedSize) {
            var size = base.GetPreferredSize(proposedSize);
            return new Size(size.Width, this.searchByPhoneButton.PreferredSize.Height);
        }

        /// <summary>
        ///     Passt den Textbereich so an, dass er den Freiraum maximal ausfüllt.
        /// </summary>
        private void ResizeTextBox () {
            // The phone button is the leftmost of the right-docked buttons, so the text box fills
            // the gap up to it. With the designer layout and the default margin of 3: 197 − 77 − 3
            // = 117.
            searchTextBox.Width = (searchByPhoneButton.Left - searchTextBox.Left - searchTextBox.Margin.Right);
        }

        /// <summary>
        ///     Umgang mit speziellen Funktionstasten.
        /// </summary>
        private void searchTextBox_KeyUp (object sender, KeyEventArgs e) {
            switch ( e.KeyCode ) {
                case Keys.F2:
                    this.searchByPhoneButton.PerformClick();
                    e.Handled = true;
                    break;
                case Keys.F3:
                    this.searchByKdNrButton.PerformClick ();
                    e.Handled = true;
                    break;
                case Keys.F4:
                    this.searchByNameButton.PerformClick ();
                    e.Handled = true;
                    break;
                case Keys.F5:
                    this.searchByTicketNrButton.PerformClick ();
                    e.Handled = true;
                    break;
                case Keys.Down:
                    e.Handled = true;
                    // Down moves focus forward to the next control after this one, without
                    // wrapping.
                    this.FindForm().SelectNextControl(this, true, true, false, false);
                    break;
            }
        }

        private IButtonControl acceptButton;

        /// <summary>
        ///     Erstellt eine Kopie der AcceptButton-Eigenschaft, um diese im
        ///     Bedarfsfall selbst zu manipulieren. Auf diese Weise kann z. B.
        ///     das Betätigen von ENTER die angezeigte Schaltfläche betätigen,
        ///     auch wenn sie nicht mehr mit Focus versehen ist.
        /// </summary>
        private void searchTextBox_Enter (object sender, EventArgs e) {
            // The form's own accept button is saved here so Leave can restore it after TextChanged
            // has replaced it.
            // A button of this control was already set by TextChanged and is not the form's own.
            var current = this.ParentForm.AcceptButton as Control;
            if ( current == null || !this.Contains(current) ) {
                this.acceptButton = this.ParentForm.AcceptButton;
            }
        }

        /// <summary>
        ///     ENTER wird von keiner Schaltfläche verwendet, wird aber hier abgefangen,
        ///     sodass die entsprechende Suche gestartet wird.
        /// </summary>
        private void searchTextBox_KeyPress (object sender, KeyPressEventArgs e) {
            // Enter is consumed only when a search ran. With empty text the key passes on
            // unchanged.
            if ( e.KeyChar == (char)13 && this.PerformSearch() ) {
                e.Handled = true;
            }
        }

        /// <summary>
        ///     Zeigt im Formular die Button an, für die mit ENTER-Taste auch die
        ///     Funktion ausgelöst wird.
        /// </summary>
        private void searchTextBox_TextChanged (object sender, EventArgs e) {
            if ( this.ParentForm == null )
                return;
            // This captures the form's button when the text changes before the box ever received
            // focus.
            if ( this.acceptButton == null ) {
                this.acceptButton = this.ParentForm.AcceptButton;
            }
            var searchButton = this.GetSearchButtonFromText();
            if ( searchButton != this.ParentForm.AcceptButton ) {
                // Empty text yields null, which leaves the form without an accept button while
                // nothing is typed.
                this.ParentForm.AcceptButton = searchButton;
            }
        }

        /// <summary>
        ///     Stellt den vorher angezeigten Button wieder ein.
        /// </summary>
        private void searchTextBox_Leave (object sender, EventArgs e) {
            // This restores the button the form had before the search box took it over on focus.
            this.ParentForm.AcceptButton = this.acceptButton;
        }
    }
}
