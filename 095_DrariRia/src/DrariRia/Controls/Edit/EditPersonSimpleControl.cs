/*
 * Edits one Person in a Windows Forms user control. It combines a personal-data child editor, an
 * optional address child editor, extra fields for natural persons and up to four contact text
 * boxes, all fed through BindingSources. SetPerson is the single entry point: it stores the person
 * and its natural or juristic cast, loads missing parts through a ManagerPool, rebinds every
 * source and builds one DisplayKontakt per contact slot while changingBinding keeps the change
 * handlers quiet. User edits then set Changed through CurrentItemChanged and the children's
 * ChangedChanged events. ValidSettings checks bindings, children and tax id, and Save stores the
 * person, updates its address and reloads it through SetPerson.
 */
using Vallalia;
using Vallalia.ComponentModel;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace DrariRia.Controls.Edit
{
    /// <summary>
    /// Steuerelement für die eifnache Eingabe einer Person in die Stammdaten
    /// </summary>
    [System.ComponentModel.DesignerCategory("UserControl")]
    [Description("Steuerelement für die eifnache Eingabe einer Person in die Stammdaten")]
    public class EditPersonSimpleControl : EditBaseControl
    {
        /// <summary>
        /// Anschriftstypen für den Editor
        /// </summary>
        public enum Anschriftstypen
        {
            /// <summary>
            /// Wohn-/Unternehmensanschrift
            /// </summary>
            WohnUnter,
            /// <summary>
            /// Lieferanschrift
            /// </summary>
            Lieferanschrift,
            /// <summary>
            /// keine Anschrift editierbar
            /// </summary>
            Keine = 100
        }

        /// <summary>
        /// die anzeigbaren und editierbaren Kommunikationsverbindungen
        /// </summary>
        [Flags]
        public enum EditKontakte : int
        {
            /// <summary>
            /// None hides every contact panel, because EditKontaktFields tests each flag on its
            /// own.
            /// </summary>
            None = 0,
            /// <summary>
            /// Telefon
            /// </summary>
            Telefon = 1 << 0,
            /// <summary>
            /// Zweites Telefon
            /// </summary>
            Telefon2 = 1 << 1,
            /// <summary>
            /// Fax
            /// </summary>
            Fax = 1 << 2,
            /// <summary>
            /// Mail
            /// </summary>
            EMail = 1 << 3,
            /// <summary>
            /// Default is Telefon, Fax and EMail (1 | 4 | 8 = 13), so the second telephone panel
            /// stays hidden unless Telefon2 is added.
            /// </summary>
            Default = Telefon | Fax | EMail,
            /// <summary>
            /// All sets all four bits (1 | 2 | 4 | 8 = 15) and shows every contact panel.
            /// </summary>
            All = Telefon | Telefon2 | EMail | Fax
        }

        /// <summary>
        /// Erweiterung der bestehenden Kontaktarten um einige nicht editierbare
        /// </summary>
        private enum KontaktartenExtended
        {
            /// <summary>
            /// Undefiniert = 0 has a Description for display text, in the same way as the EMail and
            /// HomePage members below.
            /// </summary>
            [Description("<Bitte auswählen>")]
            Undefiniert = 0,
            /// <summary>
            /// Telefon, Fax and EMail take their values from Kontaktarten, so SetKontakte can group
            /// contacts of those kinds under these members.
            /// </summary>
            Telefon = Kontaktarten.Telefon,
            /// <summary>
            /// Mobil, HomePage and Telefon2 have fixed numbers instead of Kontaktarten values, and
            /// SetKontakte does not place Mobil or HomePage in any group.
            /// </summary>
            Mobil = 2,
            Fax = Kontaktarten.Fax,
            [Description("E-Mail")]
            EMail = Kontaktarten.EMail,
            [Description("Web-Adresse")]
            HomePage = 5,
            /// <summary>
            /// Telefon2 serves only as a second display slot in the telephone group of SetKontakte;
            /// contacts created for it get Kontaktarten.Telefon as their Art.
            /// </summary>
            Telefon2 = 6
        }

        /// <summary>
        /// Custom-Klasse für das binding von Kommunikationsverbindung
        /// </summary>
        private sealed class DisplayKontakt : INotifyPropertyChanged
        {
            /// <summary>
            /// Kontakt
            /// </summary>
            private readonly Kontakt kontakt;

            /// <summary>
            /// Init
            /// </summary>
            /// <param name="kontakt"></param>
            internal DisplayKontakt(Kontakt kontakt)
            {
                // The wrapped contact must exist because every property reads from it directly.
                if (kontakt == null)
                    throw new ArgumentNullException(nameof(kontakt));

                this.kontakt = kontakt;
                // A contact whose number is null or empty is marked deleted from the start, so an
                // empty slot shown for input counts as deleted until the user types a number.
                this.kontakt.Geloescht = string.IsNullOrEmpty(this.kontakt.Nummer);
                // Changed is reset after the Geloescht assignment, so wrapping a contact for
                // display does not leave it flagged.
                this.kontakt.Changed = false;
            }

            /// <summary>
            /// Kontakt
            /// </summary>
            public Kontakt Kontakt { get { return this.kontakt; } }

            /// <summary>
            /// Telefonnummer serialisierbar und änderbar machen
            /// </summary>
            /// <value>
            /// Telefonnummer
            /// </value>
            public string Nummer
            {
                // Nummer is bound to the text boxes with OnPropertyChanged, so this setter runs on
                // each keystroke.
                get { return this.kontakt.Nummer; }
                set
                {
                    // Only a different value changes state and raises the event, so the binding
                    // writing back an equal value does nothing.
                    if (this.kontakt.Nummer != value)
                    {
                        this.kontakt.Nummer = value;
                        // Clearing the text marks the contact deleted, and typing again undeletes
                        // it: "0711" becomes "" and sets Geloescht to true, then "0" sets it to
                        // false.
                        this.kontakt.Geloescht = string.IsNullOrEmpty(value);
                        // A contact with Id 0 that is emptied has Changed cleared again, so a slot
                        // that was only typed into and then emptied is not flagged.
                        if (this.kontakt.Geloescht && this.kontakt.Id == 0)
                            this.kontakt.Changed = false;
                        this.OnPropertyChanged(nameof(Nummer));
                    }
                }
            }

            /// <summary>
            /// Ereignis welches ausgelöst wird, wenn eine Eigenschaft geändert wurde
            /// </summary>
            public event PropertyChangedEventHandler PropertyChanged;

            /// <summary>
            /// Löst das Ereignis <see cref="PropertyChanged"/> aus
            /// </summary>
            /// <param name="propertyName">Name der geänderten Eigenschaft</param>
            private void OnPropertyChanged(string propertyName)
            {
                // The BindingSource holding this object listens for this event and raises
                // CurrentItemChanged, which bindingSources_CurrentItemChanged turns into Changed =
                // true.
                this.PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
            }
        }

        /// <summary>
        /// Person
        /// </summary>
        private Person person = null;

        /// <summary>
        /// natürliche Person
        /// </summary>
        private NatuerlichePerson personNatuerlich = null;

        /// <summary>
        /// juristische Person
        /// </summary>
        private JuristischePerson personJuristisch = null;

        /// <summary>
        /// anzuzeigende Anschrift
        /// </summary>
        private Anschriftstypen anschriftstyp = Anschriftstypen.WohnUnter;

        /// <summary>
        /// wird Binding vorbereitet
        /// </summary>
        private bool changingBinding = false;

        /// <summary>
        /// Sichtbarkeit der erweiterten Personendaten
        /// </summary>
        private bool visibleErweitertePersonendaten = false;

        /// <summary>
        /// Sichtbarkeit der Steuer-Id
        /// </summary>
        private bool visibleSteuerId = true;

        /// <summary>
        /// Sichtbarkeit der Kundennummer
        /// </summary>
        private bool visibleKdNr = false;

        /// <summary>
        /// sichtbarkeit der Anschrift
        /// </summary>
        private bool visibleAnschrift = false;

        /// <summary>
        /// sichtbarkeit der Applikations-Kommunikationsverbindungen
        /// </summary>
        private bool visibleKontakte = true;

        /// <summary>
        /// angezeigte Kontaktarten
        /// </summary>
        private EditKontakte editKontaktFields = EditKontakte.Default;

        /// <summary>
        /// des Designers Liebling
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Child controls created in InitializeComponent; the editors for personal data and address
        /// are themselves EditBaseControl types whose ChangedChanged events feed this control's
        /// Changed.
        /// </summary>
        private EditPersonendatenControl editPersonendatenControl;
        private EditAnschriftControl editAnschriftControl;
        private System.Windows.Forms.ErrorProvider errorProvider;
        /// <summary>
        /// Container for the four contact panels; VisibleKontakte shows or hides it as a whole.
        /// </summary>
        private EditBaseControl editKontaktControl;
        private System.Windows.Forms.Label mailLb;
        private System.Windows.Forms.TextBox mailTxt;
        private System.Windows.Forms.Label faxLb;
        private System.Windows.Forms.TextBox faxTxt;
        private System.Windows.Forms.Label telefonLb;
        private System.Windows.Forms.TextBox telefonTxt;
        /// <summary>
        /// Each contact BindingSource holds one DisplayKontakt chosen by SetKontakte, or the
        /// DisplayKontakt type while no person is set.
        /// </summary>
        private System.Windows.Forms.BindingSource telefonBindingSource;
        private System.Windows.Forms.BindingSource faxBindingSource;
        private System.Windows.Forms.BindingSource mailBindingSource;
        private System.Windows.Forms.Panel personPanel;
        /// <summary>
        /// Bound to the person itself for Kundennummer, Zusatztext and both Briefanrede fields.
        /// </summary>
        private System.Windows.Forms.BindingSource personBindingSource;
        private EditBaseControl editBaseControl2;
        private System.Windows.Forms.TextBox zusatztextTxt;
        private System.Windows.Forms.Panel natPanel;
        private System.Windows.Forms.Label natSteuerIdLb;
        private System.Windows.Forms.TextBox natSteuerIdTxt;
        /// <summary>
        /// Bound to the person only when it is a NatuerlichePerson; otherwise it holds the type,
        /// and CheckStrAnschrift then treats the address as missing.
        /// </summary>
        private System.Windows.Forms.BindingSource natPersonBindingSource;
        private EditBaseControl natPerErweitertControl;
        private System.Windows.Forms.TextBox natTodestagTxt;
        private System.Windows.Forms.Label natTodestagLb;
        private System.Windows.Forms.TextBox natGeburtsnameTxt;
        private System.Windows.Forms.Label natGeburtsnameLb;
        private System.Windows.Forms.TextBox natGeburtsdatumTxt;
        private System.Windows.Forms.Label natGeburtsdatumLb;
        private System.Windows.Forms.TextBox natGeburtsortTxt;
        private System.Windows.Forms.Label natGeburtsortLb;
        private System.Windows.Forms.Panel kdnrPanel;
        private System.Windows.Forms.Label kdnrLb;
        private System.Windows.Forms.TextBox kdnrTxt;
        /// <summary>
        /// Label of the second telephone field.
        /// </summary>
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.TextBox telefon2Txt;
        private System.Windows.Forms.Panel telefon2Panel;
        private System.Windows.Forms.Panel telefonPanel;
        private System.Windows.Forms.Panel eMailPanel;
        private System.Windows.Forms.Panel faxPanel;
        private System.Windows.Forms.BindingSource telefon2BindingSource;
        private System.Windows.Forms.Panel briefanredePanel;
        /// <summary>
        /// Both combo boxes are bound to Text, so free input and list entries are written to
        /// Briefanrede and Briefanrede2 alike.
        /// </summary>
        private System.Windows.Forms.ComboBox briefanrede2Cb;
        private System.Windows.Forms.ComboBox briefanredeCb;
        private System.Windows.Forms.Label briefanrede2Lb;
        private System.Windows.Forms.Label briefanredeLb;

        /// <summary>
        /// Ereignis wird ausgelöst wenn Änderungen an den personendaten vorgenommen wurden
        /// </summary>
        [Description("Ereignis wird ausgelöst wenn Änderungen an den personendaten vorgenommen wurden")]
        public event EventHandler PersonendatenChanged;

        /// <summary>
        /// Das Ereignis wird ausgelöst wenn an der Anschrift Änderungen vorgenommen wurden
        /// </summary>
        [Description("Das Ereignis wird ausgelöst wenn an der Anschrift Änderungen vorgenommen wurden")]
        public event EventHandler AnschriftChanged;

        /// <summary>
        /// der Konstruktor
        /// </summary>
        public EditPersonSimpleControl()
        {
            // Bindings need the controls and binding sources that InitializeComponent creates, and
            // the property setters below touch those controls too, so this order is required.
            InitializeComponent();
            CreateBindings();
            // The setters run even though the fields already hold these defaults, because the
            // designer values of the controls may differ: VisibleErweitertePersonendaten clears
            // NatKonfession and VisibleTitle clears NatTitel in the child's EditFields.
            VisibleErweitertePersonendaten = false;
            VisibleTitle = false;
            VisibleKdNr = false;
            VisibleKontakte = true;
            VisibleSteuerId = true;
            VisibleGueltigkeiten = false;
            // Keeps the bottom panel of the personal-data control, which hosts the Briefanrede
            // panel, enabled.
            this.editPersonendatenControl.VisibleBottomPanel = true;
            // Applies the flags to the four contact panels so they match the default value.
            EditKontaktFields = EditKontakte.Default;
        }

        /// <summary>
        /// ob Stichtagsbezogene Eingabe der Personendaten möglich ist
        /// </summary>
        [Description("ob Stichtagsbezogene Eingabe der Personendaten möglich ist")]
        [DefaultValue(false)]
        public bool VisibleGueltigkeiten
        {
            // Passes straight through to the personal-data control; no state is kept here.
            get { return this.editPersonendatenControl.VisibleGueltigkeiten; }
            set { this.editPersonendatenControl.VisibleGueltigkeiten = value; }
        }

        /// <summary>
        /// Die bind-bare Eigenschaft für die Überschrift
        /// </summary>
        /// <value>
        /// der Text im Überschriftlabel
        /// </value>
        [Browsable(false), EditorBrowsable(EditorBrowsableState.Never), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public override string Text
        {
            // The caption follows the current person, so
            // editPersonendatenControl_PersonendatenChanged invalidates the control to redraw it.
            get { return this.person == null ? "Keine Person zum Bearbeiten gesetzt" : this.person.ToString(); }
            // Assignments are discarded, including the one in InitializeComponent, so the caption
            // cannot be set from outside.
            set { }
        }

        /// <summary>
        /// Die hier editierte Person bzw. null - wird per SetPerson gesetzt.
        /// </summary>
        [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public Person Person { get { return this.person; } }

        /// <summary>
        /// ob Kommunikationsverbindungen angezeigt werden sollen
        /// </summary>
        [Category("Behavior"), DefaultValue(true), Description("Ob Kommunikationsverbindungen angezeigt werden sollen")]
        public bool VisibleKontakte
        {
            get { return this.visibleKontakte; }
            // Hides the whole contact group; SetPerson also skips SetKontakte while this is false,
            // leaving the contact sources unfilled.
            set { this.visibleKontakte = value; this.editKontaktControl.Visible = value; }
        }

        /// <summary>
        /// ob Anschrift angezeigt werden sollen
        /// </summary>
        /// <remarks>
        /// per default ausgeblendet - synchronisation der ersten Anschrift macht im Regelfall Probleme (leere).
        /// Sinnvoll in Verbindung mit Unternehmensanschrift für wenig gehoben formulierte fachliche Anforderungen
        /// </remarks>
        [Category("Behavior"), DefaultValue(false), Description("Ob Anschrift angezeigt werden sollen")]
        public bool VisibleAnschrift
        {
            get { return this.visibleAnschrift; }
            // Besides visibility, this decides whether SetPerson calls SetAnschrift; the
            // Anschriftstyp setter writes the same Visible property, so whichever setter runs last
            // wins.
            set { this.visibleAnschrift = value; this.editAnschriftControl.Visible = value; }
        }

        /// <summary>
        /// ob erweiterte Personendaten (Geburtsdatum und -ort, Todestag, ...) angezeigt werden sollen
        /// </summary>
        [Category("Behavior"), DefaultValue(false), Description("Ob Todestag, Geburtsdatum, Geburtsort, ... angezeigt werden soll")]
        public bool VisibleErweitertePersonendaten
        {
            get {
                return this.visibleErweitertePersonendaten;
            }
            set {
                // SetPerson overrides the panel's visibility again: it stays hidden for any person
                // that is not a NatuerlichePerson.
                this.visibleErweitertePersonendaten = value;
                this.natPerErweitertControl.Visible = value;
                // The Konfession input of the personal-data control is switched together with the
                // extended panel by setting or clearing the NatKonfession flag.
                if (value)
                    this.editPersonendatenControl.EditFields |= EditPersonendatenControl.InputField.NatKonfession;
                else
                    if (!value)
                    this.editPersonendatenControl.EditFields &= ~EditPersonendatenControl.InputField.NatKonfession;
            }
        }

        /// <summary>
        /// ob Titel angezeigt werden soll
        /// </summary>
        [Category("Behavior"), DefaultValue(false), Description("Ob Titel angezeigt werden sollen")]
        public bool VisibleTitle
        {
            // True only when the NatTitel bit is set in the child's EditFields; the value is
            // stored there and not in a field of this control.
            get { return (this.editPersonendatenControl.EditFields & EditPersonendatenControl.InputField.NatTitel) == EditPersonendatenControl.InputField.NatTitel; }
            set
            {
                // Setting adds the bit with |= and clearing removes it with &= ~, leaving the
                // other input fields untouched.
                if (value)
                    this.editPersonendatenControl.EditFields |= EditPersonendatenControl.InputField.NatTitel;
                else
                    if (!value)
                    this.editPersonendatenControl.EditFields &= ~EditPersonendatenControl.InputField.NatTitel;
            }
        }

        /// <summary>
        /// ob SteuerId angezeigt werden soll
        /// </summary>
        [Category("Behavior"), DefaultValue(true), Description("Ob SteuerId angezeigt werden soll")]
        public bool VisibleSteuerId
        {
            get { return this.visibleSteuerId; }
            // SetPerson shows natPanel only for natural persons and only when this flag is true.
            set { this.visibleSteuerId = value; this.natPanel.Visible = value; }
        }

        /// <summary>
        /// Welche Kontaktarten angezeigt werden sollen (Default: Telefon, Fax, EMail)
        /// </summary>
        [Category("Behavior"), DefaultValue(EditKontakte.Default), Description("Welche Kontaktarten angezeigt werden sollen")]
        public EditKontakte EditKontaktFields
        {
            get { return this.editKontaktFields; }
            set
            {
                this.editKontaktFields = value;
                // Each panel tests its own bit, so any combination works: Telefon | EMail (9)
                // shows the telephone and mail panels and hides Telefon2 and Fax.
                this.telefonPanel.Visible = (value & EditKontakte.Telefon) == EditKontakte.Telefon;
                this.telefon2Panel.Visible = (value & EditKontakte.Telefon2) == EditKontakte.Telefon2;
                this.faxPanel.Visible = (value & EditKontakte.Fax) == EditKontakte.Fax;
                this.eMailPanel.Visible = (value & EditKontakte.EMail) == EditKontakte.EMail;
            }
        }

        internal Vallalia.ComponentModel.BindingListView<EditablePerson.EditableDaten> DisplayDatenList
        {
            // Both properties pass through to the personal-data control for code inside this
            // assembly.
            get { return this.editPersonendatenControl.DisplayDatenList; }
        }

        internal EditablePerson.EditableDaten CurrentDisplayDaten
        {
            get
            {
                return this.editPersonendatenControl.CurrentDisplayDaten;
            }
            set
            {
                this.editPersonendatenControl.CurrentDisplayDaten = value;
            }
        }
        /// <summary>
        /// ob Kundennummer angezeigt werden soll
        /// </summary>
        [Category("Behavior"), DefaultValue(false), Description("Ob Kundenummer angezeigt werden soll")]
        public bool VisibleKdNr
        {
            get
            {
                return this.visibleKdNr;
            }
            set
            {
                this.visibleKdNr = value;
                // kdnrTxt is disabled in InitializeComponent, so the customer number is shown but
                // cannot be typed.
                this.kdnrPanel.Visible = value;
            }
        }

        /// <summary>
        /// Anschrift zum Editieren
        /// </summary>
        [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public Anschrift Anschrift
        {
            // Returns whatever address the address control currently holds; it is set only when
            // SetAnschrift runs.
            get { return this.editAnschriftControl.Anschrift; }
        }

        [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        internal EditPersonendatenControl PersonendatenControl
        {
            // Gives code in this assembly direct access to the personal-data child editor.
            get { return this.editPersonendatenControl; }
        }
        /// <summary>
        /// Wird von externen Steuerelementen benutzt um eine Telefonnummerneingabe zu erzwingen.
        /// Dies ist intern nicht mehr notwendig da diese bei RZInstall/MandantenassitentControl nicht mehr verwendet wird.
        /// </summary>
        /// <returns>wurde die Eingabeüberprüfung erfolgreich durchgeführt</returns>
        public bool CheckTelefonNr()
        {
            // Clearing first removes a mark left by an earlier check before the new result is
            // shown.
            this.ClearErrors();

            bool valid = false;

            // The source holds a DisplayKontakt only after SetKontakte has run for a person;
            // otherwise it holds the type, the cast yields null and the check fails.
            DisplayKontakt dkon = this.telefonBindingSource.DataSource as DisplayKontakt;

            if (dkon != null)
            {
                // A telephone number counts as given when it is non-empty; its content is not
                // checked.
                if (dkon.Nummer != null && !string.IsNullOrEmpty(dkon.Nummer))
                    valid = true;
            }
            else
                valid = false;

            // The error icon is placed next to the first telephone box, and ClearErrors removes it
            // again.
            if (!valid)
                this.errorProvider.SetError(this.telefonTxt, "Angaben fehlen.");

            return valid;
        }
        /// <summary>
        /// Prüft, ob die Eingaben im Anschriftenpanel plausibel sind (= ist etwas überhaupt eingegeben worden)
        /// </summary>
        /// <returns></returns>
        public bool CheckStrAnschrift()
        {
            // Clears existing marks, then judges the address only by whether a street is entered.
            this.ClearErrors();
            bool valid = false;

            //mit der NP natuerlich computen
            NatuerlichePerson kon = this.natPersonBindingSource.DataSource as NatuerlichePerson;
            // Only a natural person bound to natPersonBindingSource can pass; for a juristic
            // person the source holds the type, kon is null and the check fails.
            if (kon == null || string.IsNullOrEmpty(kon.AnschriftWohnort.Eigenschaft.Strasse))
            {
                // The error is set on the whole address control rather than on a single field.
                this.errorProvider.SetError(this.editAnschriftControl, "Angaben fehlen.");
            }
            else //ok
            {
                valid = true;
            }

            return valid;
        }

        #region Properties
        /// <summary>
        /// Ist die editierte person rein natürlich oder existiert überhaupt eine Person
        /// </summary>
        [Browsable(false)]
        bool IsNatuerlich { get { return this.personNatuerlich != null; } }

        /// <summary>
        /// Ist die editierte person rein juristisch oder existiert überhaupt eine Person
        /// </summary>
        [Browsable(false)]
        bool IsJuristisch { get { return this.personJuristisch != null; } }

        /// <summary>
        /// Die zu bearbeitende Instanz der Anschrift
        /// </summary>
        [Category("Data"), Description("Typ der Anschrift welche zur Bearbeitung / Anzeige hergenommen werden soll")]
        public Anschriftstypen Anschriftstyp
        {
            // Selects which address of the person LoadPersonenDaten loads and SetAnschrift edits.
            get { return this.anschriftstyp; }
            set
            {
                if (this.anschriftstyp != value)
                {
                    // Only the visibility changes here; the new address type takes effect at the
                    // next SetPerson call.
                    this.anschriftstyp = value;

                    // Keine hides the address editor; the other types show it, regardless of
                    // VisibleAnschrift.
                    this.editAnschriftControl.Visible = (value != Anschriftstypen.Keine);
                }
            }
        }

        /// <summary>
        /// Ändernde Synchronisation zwischen den Einzelnen, untergeordneten Eingabefeldern.
        /// Die anderen sind immer 1:1-Verknüpft - wobei sich Personen (juridisch, natürlich und Personendaten)
        /// und Adresse beim Synchronisieren nicht aktiv ändern dürfen.
        /// </summary>
        [Browsable(false)]
        public override bool Changed
        {
            get
            {
                // Without a person there is nothing to save.
                if (this.person == null)
                    return false;

                // A person with Id 0 counts as changed whatever has been edited, so a new person
                // can always be saved.
                if (this.person.Id == 0)
                    return true;

                if (base.Changed)
                    return true;

                // Otherwise any change in the personal-data or address child editor counts.
                return this.editPersonendatenControl.Changed || this.editAnschriftControl.Changed;
            }
            set
            {
                // The flag is passed to the base first.
                base.Changed = value;
                // Only false is pushed down to the children: after SetPerson or Save both child
                // editors start clean, while true stays on this control alone.
                if (!value)
                {
                    this.editPersonendatenControl.Changed = false;
                    this.editAnschriftControl.Changed = false;
                }
            }
        }
        #endregion

        #region Bindings
        /// <summary>
        /// Die Verbindung zu den DataBindings erstellen - nur EINMAL beim Erzeugen des Steuerelements
        /// </summary>
        private void CreateBindings()
        {
            // Collects the two date bindings so the same Format and Parse handlers can be attached
            // to both.
            List<System.Windows.Forms.Binding> dateBindings = new List<Binding>();

            // A Type as DataSource gives each BindingSource the property list of that type, so the
            // bindings below can be created before any instance exists.
            this.personBindingSource.DataSource = typeof(Person); //typeof zum Vorladen der Bindings!, 
            this.natPersonBindingSource.DataSource = typeof(NatuerlichePerson); //typeof zum Vorladen der Bindings!, 
            this.telefonBindingSource.DataSource = typeof(DisplayKontakt); //typeof zum Vorladen der Bindings!, 
            this.telefon2BindingSource.DataSource = typeof(DisplayKontakt); //typeof zum Vorladen der Bindings!, 
            this.faxBindingSource.DataSource = typeof(DisplayKontakt); //typeof zum Vorladen der Bindings!, 
            this.mailBindingSource.DataSource = typeof(DisplayKontakt); //typeof zum Vorladen der Bindings!, 

            // BeginInit and EndInit bracket all binding setup so that the sources finish
            // initialising once at the end.
            this.personBindingSource.BeginInit();
            this.natPersonBindingSource.BeginInit();
            this.telefonBindingSource.BeginInit();
            this.telefon2BindingSource.BeginInit();
            this.faxBindingSource.BeginInit();
            this.mailBindingSource.BeginInit();

            // OnPropertyChanged writes each keystroke to the model at once, which triggers
            // CurrentItemChanged and the Changed flag.
            this.natSteuerIdTxt.DataBindings.Add("Text", this.natPersonBindingSource, nameof(NatuerlichePerson.SteuerIDNr), false, DataSourceUpdateMode.OnPropertyChanged);

            this.natGeburtsortTxt.DataBindings.Add("Text", this.natPersonBindingSource, nameof(NatuerlichePerson.Geburtsort), false, DataSourceUpdateMode.OnPropertyChanged);

            // Formatting is enabled with an empty null value and the format "dd.MM.yyyy", so a
            // date is shown as, for example, 03.07.1950.
            dateBindings.Add(this.natGeburtsdatumTxt.DataBindings.Add("Text", this.natPersonBindingSource, nameof(NatuerlichePerson.Geburtsdatum), true, DataSourceUpdateMode.OnPropertyChanged, string.Empty, "dd.MM.yyyy"));

            this.natGeburtsnameTxt.DataBindings.Add("Text", this.natPersonBindingSource, nameof(NatuerlichePerson.Geburtsname), false, DataSourceUpdateMode.OnPropertyChanged);

            dateBindings.Add(this.natTodestagTxt.DataBindings.Add("Text", this.natPersonBindingSource, nameof(NatuerlichePerson.Todestag), true, DataSourceUpdateMode.OnPropertyChanged, string.Empty, "dd.MM.yyyy"));

            // Customer number uses OnValidation instead of OnPropertyChanged; its text box is
            // disabled in the designer anyway.
            this.kdnrTxt.DataBindings.Add("Text", this.personBindingSource, nameof(Person.Kundennummer), true, DataSourceUpdateMode.OnValidation);

            this.zusatztextTxt.DataBindings.Add("Text", this.personBindingSource, nameof(Person.Zusatztext), false, DataSourceUpdateMode.OnPropertyChanged);

            this.briefanredeCb.DataBindings.Add("Text", this.personBindingSource, nameof(Person.Briefanrede), false, DataSourceUpdateMode.OnPropertyChanged);
            this.briefanrede2Cb.DataBindings.Add("Text", this.personBindingSource, nameof(Person.Briefanrede2), false, DataSourceUpdateMode.OnPropertyChanged);

            //Das Binding zu den Telefondaten
            this.telefonTxt.DataBindings.Add("Text", this.telefonBindingSource, nameof(DisplayKontakt.Nummer), false, DataSourceUpdateMode.OnPropertyChanged);
            // All four contact boxes bind to the same Nummer property on different sources, so
            // SetKontakte decides which contact each box edits.
            this.telefon2Txt.DataBindings.Add("Text", this.telefon2BindingSource, nameof(DisplayKontakt.Nummer), false, DataSourceUpdateMode.OnPropertyChanged);
            this.faxTxt.DataBindings.Add("Text", this.faxBindingSource, nameof(DisplayKontakt.Nummer), false, DataSourceUpdateMode.OnPropertyChanged);
            this.mailTxt.DataBindings.Add("Text", this.mailBindingSource, nameof(DisplayKontakt.Nummer), false, DataSourceUpdateMode.OnPropertyChanged);


            //Leere Datumswerte beim Databinden behandeln
            foreach (System.Windows.Forms.Binding binding in dateBindings)
            {
                // Format turns DateTime.MinValue into an empty text box, and Parse turns an empty
                // box back into MinValue, so MinValue stands for "no date".
                binding.Format += new ConvertEventHandler(this.bindingDates_Format);
                binding.Parse += new ConvertEventHandler(this.bindingDates_Parse);
            }

            // Ending initialisation last makes the sources pick up the completed binding setup.
            this.personBindingSource.EndInit();
            this.natPersonBindingSource.EndInit();
            this.telefonBindingSource.EndInit();
            this.telefon2BindingSource.EndInit();
            this.faxBindingSource.EndInit();
            this.mailBindingSource.EndInit();
        }
        #endregion

        /// <summary>
        /// Initialisiert alle Unterkompnenten mit Datenbankverbindungsdaten + Stichtag.
        /// Vor dem ersten Laden sollten grundsätzlcih alle Datenbankverbindungsdaten gesetzt sein.
        /// </summary>
        /// <param name="laufwerk">Pfad zum Zentrallaufwerk</param>
        /// <param name="stichtag">gültiger Stichtag für alle</param>
        /// <param name="connection">Datenbankverbindung auf der bisher alle Anfragen abgewickelt werden sollen</param>
        public override void Init(string laufwerk, DateTime? stichtag, Vallalia.Data.VallaliaDbConnection connection)
        {
            // The same drive path, key date and connection are handed to both child editors, which
            // load their own data.
            base.Init(laufwerk, stichtag, connection);
            this.editAnschriftControl.Init(laufwerk, stichtag, connection);
            this.editPersonendatenControl.Init(laufwerk, stichtag, connection);
        }

        /// <summary>
        /// Setzt die Person im Editorelement
        /// </summary>
        /// <param name="pers">Die Person zum Bearbeiten null setzt alles zurück</param>
        /// <param name="connection">Datenbankverbindung auf der bisher alle Anfragen abgewickelt werden.</param>
        public void SetPerson(Person pers, Vallalia.Data.VallaliaDbConnection connection)
        {
            // Reassigning the same instance does nothing, so Save passes null first to force a
            // full reload.
            if (this.person != pers)
            {
                // Errors are cleared while the old person is still set, so its binding errors are
                // removed.
                this.ClearErrors();

                this.person = pers;
                // Both casts are stored: exactly one of them is non-null for a natural or juristic
                // person, and both are null for other persons or null.
                this.personNatuerlich = this.person as NatuerlichePerson;
                this.personJuristisch = this.person as JuristischePerson;

                // Raised so that bindingSources_CurrentItemChanged and editControls_ChangedChanged
                // ignore the change events caused by rebinding.
                this.changingBinding = true;

                // Resetting to the types first unbinds the previous person, so a null or different
                // person leaves no stale values in the fields.
                this.personBindingSource.DataSource = typeof(Person); //typeof zum Vorladen der Bindings!, 
                this.natPersonBindingSource.DataSource = typeof(NatuerlichePerson); //typeof zum Vorladen der Bindings!, 

                // Natural-person panels start hidden and are shown below only for a
                // NatuerlichePerson, subject to their Visible flags.
                this.natPanel.Visible = false;

                this.natPerErweitertControl.Visible = false;

                // One ManagerPool, opened on the given connection, serves loading, personal data
                // and address, and is disposed before the contacts are set.
                using (Vallalia.ManagerPool pool = new ManagerPool(this.Laufwerk, connection))
                {
                    if (this.person != null)
                    {
                        this.personBindingSource.DataSource = this.person;

                        if (this.person is NatuerlichePerson)
                        {
                            this.natPanel.Visible = this.VisibleSteuerId;
                            this.natPerErweitertControl.Visible = this.VisibleErweitertePersonendaten;
                            this.natPersonBindingSource.DataSource = (NatuerlichePerson)this.person;
                        }

                    }

                    // Loading must come before handing the data on, because SetPersonendaten and
                    // SetAnschrift read the loaded parts.
                    this.LoadPersonenDaten(pool);
                    this.SetPersonendaten(pool.Connection);

                    // The address is handed to the address editor only while it is shown;
                    // otherwise its address is left as it was.
                    if (this.VisibleAnschrift)
                        this.SetAnschrift(pool.Connection);
                }

                // SetKontakte needs no database access because LoadPersonenDaten has already
                // loaded the contacts.
                if (this.VisibleKontakte)
                    this.SetKontakte();

                this.changingBinding = false;

                // Resets this control and both child editors, so the freshly loaded person starts
                // unchanged; a person with Id 0 still reports Changed through the getter.
                this.Changed = false;
                // Redraws the control, whose caption comes from the person.
                this.Invalidate();
            }
        }

        internal void Display()
        {
            // Delegates display to the personal-data control.
            this.editPersonendatenControl.Display();
        }

        /// <summary>
        /// Lädt die [Person] samt Personendaten, Kontakten, ... je nach Verwendungszweck.
        /// </summary>
        private void LoadPersonenDaten(ManagerPool pool)
        {
            // A person with Id 0 has nothing to load, so new persons skip every manager call.
            if (this.person == null || this.person.Id == 0)
                return;

            // Only the address matching Anschriftstyp is loaded; for Keine no address is loaded.
            switch (this.Anschriftstyp)
            {
                // For a natural person the residential address is loaded, for a juristic one the
                // company address, each only if not yet loaded.
                case Anschriftstypen.WohnUnter:
                    if (this.IsNatuerlich && !this.personNatuerlich.AnschriftWohnortLoaded)
                        pool.GetManager<NatuerlichePersonManager>().LoadAnschriftWohnort(this.personNatuerlich, true);
                    else if (this.IsJuristisch && !this.personJuristisch.AnschriftUnternLoaded)
                        pool.GetManager<JuristischePersonManager>().LoadAnschriftUntern(this.personJuristisch, true);
                    break;
                // The delivery address belongs to the Person base type, so it is loaded for any
                // kind of person.
                case Anschriftstypen.Lieferanschrift:
                    if (!this.person.AnschriftLieferungLoaded)
                        pool.GetManager<PersonManager>().LoadAnschriftLieferung(this.person, true);
                    break;
            }

            // Contacts are loaded for every saved person, even when VisibleKontakte is false.
            if (!this.person.KontakteLoaded)
                pool.GetManager<PersonManager>().LoadKontakte(this.person, true);
        }

        /// <summary>
        /// Übergibt die Person und deren Personendaten an das Personendaten-Steuerelement.
        /// </summary>
        private void SetPersonendaten(Vallalia.Data.VallaliaDbConnection connection)
        {
            // A null person clears the personal-data editor.
            if (this.person == null)
            {
                this.editPersonendatenControl.SetPersonendaten(null, null, null);
                return;
            }
            // The person and its Daten property value are passed together; a person that is
            // neither natural nor juristic gets no call at all.
            if (this.IsNatuerlich)
            {
                this.editPersonendatenControl.SetPersonendaten(this.person, //die Person
                                                                this.personNatuerlich.Daten.Eigenschaft,//dessen Personendaten
                                                                connection);
            }
            else if (this.IsJuristisch)
            {
                this.editPersonendatenControl.SetPersonendaten(this.person, //die Person
                                                                this.personJuristisch.Daten.Eigenschaft,//dessen Personendaten
                                                                connection);
            }
        }

       

        /// <summary>
        /// Übergibt die Anschrift an das Anschrift-Steuerelement und erzeugt wenn nötig eine neue.
        /// </summary>
        private void SetAnschrift(Vallalia.Data.VallaliaDbConnection connection)
        {
            // A null person clears the address editor.
            if (this.person == null)
            {
                this.editAnschriftControl.SetAnschrift((Anschrift)null, null);
                return;
            }

            // For Keine no case matches and the address editor is left untouched.
            switch (this.Anschriftstyp)
            {
                case Anschriftstypen.WohnUnter:
                    if (this.IsNatuerlich)
                    {
                        // When the person has neither a stored address id nor an address object,
                        // an empty StrassenAnschrift valid from DateTime.MinValue to
                        // DateTime.MaxValue is attached, so the editor always gets an object to
                        // fill.
                        if (this.personNatuerlich.AnschriftWohnort.EigenschaftId == 0 && this.personNatuerlich.AnschriftWohnort.Eigenschaft == null)
                            this.personNatuerlich.SetAnschriftWohnort(new StrassenAnschrift(), DateTime.MinValue, DateTime.MaxValue);

                        // Natural persons may enter only a street address.
                        this.editAnschriftControl.AllowedAnschriften = EditAnschriftControl.Anschriftsarten.Strassenanschrift;
                        this.editAnschriftControl.SetAnschrift(this.personNatuerlich.AnschriftWohnort.Eigenschaft, connection);
                    }
                    else if (this.IsJuristisch)
                    {
                        if (this.personJuristisch.AnschriftUntern.EigenschaftId == 0 && this.personJuristisch.AnschriftUntern.Eigenschaft == null)
                            this.personJuristisch.SetAnschriftUntern(new StrassenAnschrift(), DateTime.MinValue, DateTime.MaxValue);

                        // Juristic persons get Anschriftsarten.Unbekannt as the allowed kind, and
                        // their Id is passed to the editor as well.
                        this.editAnschriftControl.AllowedAnschriften = EditAnschriftControl.Anschriftsarten.Unbekannt;
                        this.editAnschriftControl.SetAnschrift(this.personJuristisch.AnschriftUntern.Eigenschaft, connection, personJuristisch.Id);
                    }
                    break;
                case Anschriftstypen.Lieferanschrift:
                    // The delivery address uses the same creation rule, a street address valid for
                    // all dates, and passes the person's Id.
                    if (this.person.AnschriftLieferung.EigenschaftId == 0 && this.person.AnschriftLieferung.Eigenschaft == null)
                        this.person.SetAnschriftLieferung(new StrassenAnschrift(), DateTime.MinValue, DateTime.MaxValue);
                    this.editAnschriftControl.AllowedAnschriften = EditAnschriftControl.Anschriftsarten.Strassenanschrift;
                    this.editAnschriftControl.SetAnschrift(this.person.AnschriftLieferung.Eigenschaft, connection, person.Id);
                    break;
            }
        }

        /// <summary>
        /// Kopiert die Kommunikationsdem nach [text|fax|mail] aus dem Modell 
        /// und erzeugt diese bei bedarf neu - zum hinzufügen 
        /// </summary>
        private void SetKontakte()
        {
            // The four sources are reset to the type first, so a null person leaves every contact
            // box unbound.
            this.telefonBindingSource.DataSource = typeof(DisplayKontakt);
            this.telefon2BindingSource.DataSource = typeof(DisplayKontakt);
            this.faxBindingSource.DataSource = typeof(DisplayKontakt);
            this.mailBindingSource.DataSource = typeof(DisplayKontakt);

            if (this.person == null)
                return;

            // Groups map a stored contact kind to the display slots it may fill: two telephone
            // slots, one fax slot and one mail slot.
            Dictionary<Vallalia.Kontaktarten, List<KontaktartenExtended>> gruppen = new Dictionary<Vallalia.Kontaktarten, List<KontaktartenExtended>>();
            gruppen.Add(Kontaktarten.Telefon, new List<KontaktartenExtended>(new KontaktartenExtended[] { KontaktartenExtended.Telefon, KontaktartenExtended.Telefon2 }));
            gruppen.Add(Kontaktarten.Fax, new List<KontaktartenExtended>(new KontaktartenExtended[] { KontaktartenExtended.Fax }));
            gruppen.Add(Kontaktarten.EMail, new List<KontaktartenExtended>(new KontaktartenExtended[] { KontaktartenExtended.EMail }));

            // zuordnung holds the DisplayKontakt chosen for each slot; ungenutze remembers, per
            // slot, whether a non-standard contact was seen (Key) and which one is still a
            // candidate (Value).
            Dictionary<KontaktartenExtended, DisplayKontakt> zuordnung = new Dictionary<KontaktartenExtended, DisplayKontakt>();
            Dictionary<KontaktartenExtended, KeyValuePair<bool, Kontakt>> ungenutze = new Dictionary<KontaktartenExtended, KeyValuePair<bool, Kontakt>>();

            //1. initialisieren -> Kontaktarten mit null
            foreach (List<KontaktartenExtended> liste in gruppen.Values)
                foreach (KontaktartenExtended k in liste)
                {
                    // Every slot starts empty, so the lookups by slot below cannot miss.
                    zuordnung.Add(k, null);
                    ungenutze.Add(k, new KeyValuePair<bool, Kontakt>(false, null));
                }

            //2. Aussortieren der gelieferten Kontakte
            foreach (StichtagZuordnung<Kontakt> sz in this.person.Kontakte)
            {
                // Contacts whose assignment or contact is marked deleted are skipped; kinds
                // outside the three groups are ignored by the TryGetValue below.
                if (sz.Geloescht || sz.Eigenschaft.Geloescht)
                    continue;

                List<KontaktartenExtended> liste;
                if (gruppen.TryGetValue(sz.Eigenschaft.Art, out liste))
                {
                    //Kontaktart zuordnen.

                    KontaktartenExtended ext = liste[0];
                    foreach (KontaktartenExtended k in liste)
                    {
                        if (zuordnung[ext] == null)
                        {
                            //noch nicht gefüllt
                            KeyValuePair<bool, Kontakt> zw = ungenutze[k];
                            if (!zw.Key)
                            {
                                ext = k;
                                break;
                            }

                        }
                    }//zuordnung bestimmt (die Erste mit passender Kontaktart)

                    // A standard contact takes the chosen slot outright, replacing any earlier
                    // standard contact in that slot.
                    if (sz.Eigenschaft.Standard)
                        zuordnung[ext] = new DisplayKontakt(sz.Eigenschaft);
                    else if (zuordnung[ext] == null)
                    {
                        //ist die ungenutze noch frei
                        KeyValuePair<bool, Kontakt> zw;
                        // A non-standard contact becomes the slot's candidate if none was
                        // recorded; if a candidate already exists, the slot keeps no candidate.
                        if (ungenutze.TryGetValue(ext, out zw))
                        {
                            if (!zw.Key) //noch nicht zugewiesen?
                            {
                                // Example with two non-standard phones A and B: A claims Telefon,
                                // B finds Telefon claimed and claims Telefon2, so step 3 shows A
                                // and B.
                                zw = new KeyValuePair<bool, Kontakt>(true, sz.Eigenschaft);
                                ungenutze[ext] = zw;
                            }
                            else if (zw.Value != null)
                            {
                                // A third non-standard phone C finds both slots claimed, falls
                                // back to Telefon and clears A as candidate, so step 3 gives
                                // Telefon a new empty contact.
                                zw = new KeyValuePair<bool, Kontakt>(true, null);
                                ungenutze[ext] = zw;
                            }
                        }
                    }
                }

            }

            //3. Einpflegen
            foreach (Kontaktarten ka in gruppen.Keys)
                foreach (KontaktartenExtended k in gruppen[ka])
                {
                    KeyValuePair<bool, Kontakt> zw;
                    // A slot without a standard contact shows its remaining candidate.
                    if (zuordnung[k] == null && ungenutze.TryGetValue(k, out zw) && zw.Value != null)
                        zuordnung[k] = new DisplayKontakt(zw.Value);
                    else if (zuordnung[k] == null)
                    {
                        // Any slot left empty gets a new contact of the group's kind, added to the
                        // person for the whole date range, so the user can type a number there.
                        Kontakt kon = new Kontakt();
                        kon.Art = ka;
                        // Wrapping marks the new contact as deleted because its number is empty,
                        // until the user enters one.
                        zuordnung[k] = new DisplayKontakt(kon);
                        this.person.AddKontakte(kon, System.DateTime.MinValue, System.DateTime.MaxValue);
                    }
                }

            //4. Zurückbinden
            this.telefonBindingSource.DataSource = zuordnung[KontaktartenExtended.Telefon];
            this.telefon2BindingSource.DataSource = zuordnung[KontaktartenExtended.Telefon2];
            this.faxBindingSource.DataSource = zuordnung[KontaktartenExtended.Fax];
            this.mailBindingSource.DataSource = zuordnung[KontaktartenExtended.EMail];

        }

        /// <summary>
        /// Wählt das Steuerelement aus, das an die angegebene Eigenschaft der Instanz gebunden ist.
        /// Wird es hier nicht gefunden, wird in den Personendaten der Person gesucht.
        /// </summary>
        /// <param name="instance">Instanz, deren gebundenes Steuerelement gesucht wird</param>
        /// <param name="propertyName">Name der gesuchten Eigenschaft</param>
        /// <returns>true wenn das Steuerelement gefunden wurde (und ausgewählt), ansonsten false.</returns>
        public override bool SelectBindingField(object instance, string propertyName)
        {
            // Controls bound directly in this control are searched first.
            if (base.SelectBindingField(instance, propertyName))
                return true;

            // Otherwise the search goes on in the personal-data editor, using the Daten property
            // value of the natural or juristic person as the instance it edits.
            if (this.IsNatuerlich) //diese eigenschaft wird bereits im editPersonendatenControl benutzt.
                return this.editPersonendatenControl.SelectBindingField(this.personNatuerlich.Daten.Eigenschaft, propertyName);
            else if (this.IsJuristisch)
                return this.editPersonendatenControl.SelectBindingField(this.personJuristisch.Daten.Eigenschaft, propertyName);

            // No person, or a person of another kind, yields false.
            return false; //einfahc nix zu finden

        }

        /// <summary>
        /// Setzt die angezeigten Fehler der Bindings und der Telefonnummer zurück.
        /// </summary>
        internal void ClearErrors()
        {
            // Binding errors are cleared only for a set person; the telephone mark from
            // CheckTelefonNr is cleared separately because it is not tied to a binding.
            if (this.person != null)
                ClearInvalidBindingErrorsEx(this.errorProvider, this.person);
            // An empty string removes the error icon from the telephone box.
            errorProvider.SetError(telefonTxt, string.Empty);
        }
        /// <summary>
        /// Prüft die Fehlerklasse und Unterelemente auf fehlerhafte Daten.
        /// Man sollte dies vor dem Speichern prüfen und betriebsunkritische und
        /// das fachliche Konzept verhindernde Fehler anzeigen und ausgeschaltete
        /// Eingabekorrektur während der Eingabe durch Nutzer bearbeiten lassen.
        /// </summary>
        /// <returns>gibt true zurück wenn alles gültig ist, ansonsten false</returns>
        public bool ValidSettings()
        {
            // Without a person the settings are invalid, and no error is shown.
            if (this.person == null)
                return false;

            this.ClearErrors();
            // The non-short-circuit &= runs the child check even after a failed binding, so every
            // error icon is shown in one pass.
            bool valid = !InvalidBindingFieldsEx(this.errorProvider, this.person); //Ist eine Binding ungültig?
            valid &= this.editPersonendatenControl.ValidSettings();
            bool nvalid = true;

            // The address editor is checked for every address type except Keine, even while it is
            // hidden.
            if (this.Anschriftstyp != Anschriftstypen.Keine)
                nvalid = this.editAnschriftControl.ValidSettings();

            bool persok = true;
            //Steuer Idd bearbetien
            
            NatuerlichePerson nper = this.person as NatuerlichePerson;
            // An empty tax id is accepted; a filled one must pass the converter.
            if (nper != null && !string.IsNullOrEmpty(nper.SteuerIDNr))
            {
                try
                {
                    SteuerIdNummerConverter converter = new SteuerIdNummerConverter();
                    // A valid tax id is written back in the converter's form, so this check can
                    // change the person.
                    nper.SteuerIDNr = (string)converter.ConvertFrom(nper.SteuerIDNr);
                }
                catch (FormatException ex)
                {
                    // The FormatException message is shown next to the tax id box and marks the
                    // person invalid.
                    this.errorProvider.SetError(this.natSteuerIdTxt, ex.Message);
                    persok = false;
                }
            }

            // Single & combines the three results, so all checks above have already run.
            return valid & nvalid & persok;

        }

        /// <summary>
        /// Synchronisation (personengetragene Kommiunikationsverbindungen, ...) + Abspeicherung durch und bei Person
        /// </summary>
        /// <returns>true bei erfolgreicher Speicherung wenn daten ungültig oder dürfen nicht abgespeichert werden weg false</returns>
        /// <seealso cref="ValidSettings"/>
        public bool Save()
        {
            // Saves on a new connection; ManagerPool receives null as connection.
            return this.Save(null);
        }

        /// <summary>
        /// Synchronisation (personengetragene Kommiunikationsverbindungen, ...) + Abspeicherung durch und bei Person
        /// </summary>
        /// <returns>true bei erfolgreicher Speicherung wenn daten ungültig oder dürfen nicht abgespeichert werden weg false</returns>
        /// <seealso cref="ValidSettings"/>
        /// <remarks>
        /// Ohne Zentrallaufwerk, ohne gesetzte Person oder im Lesemodus wird eine Exception ausgelöst.
        /// </remarks>
        public bool Save(Vallalia.Data.VallaliaDbConnection connection)
        {
            // The drive path, a person and writable mode are preconditions; breaking one throws
            // instead of returning false.
            if (string.IsNullOrEmpty(this.Laufwerk))
                throw new InvalidOperationException("Zentrallaufwerk unbekannt.");
            
            if (this.person == null)
                throw new InvalidOperationException("Keine Person angegeben.");
            if (this.ReadOnly)
                throw new InvalidOperationException("Im Lesemodus darf nicht gespeichert werden.");

            // Invalid data returns false without touching the database, with the error icons
            // already set by ValidSettings.
            if (!ValidSettings())
                return false;

            // Pool and EditManager share one connection for saving and address sync, and both are
            // disposed at the end.
            using (Vallalia.ManagerPool pool = new Vallalia.ManagerPool(this.Laufwerk, connection))
            using (EditManager manager = new EditManager(pool))
            {
                // The person is stored first, so the sync below works on saved data.
                manager.SavePersonSimple(this.person);

                using (DrariRia.PersonSyncManager psm = new DrariRia.PersonSyncManager(pool))
                {
                    Vallalia.Stamm.Adresse euadr;
                    // The address of the saved person is updated through the sync manager; the
                    // Adresse it returns is not used further here.
                    psm.UpdateAdresse(this.person, false, out euadr);
                }

                //Reload!
                Person gespeichert = this.person;
                // Passing null first makes the second call rebind, because SetPerson ignores the
                // instance already set.
                SetPerson(null, pool.Connection);
                SetPerson(gespeichert, pool.Connection);
                // Marks the reloaded person as unchanged again after the reload.
                this.Changed = false;
            }

            // True only after storing, sync and reload have finished without exception.
            return true;
        }

        /// <summary>
        /// Setzt den Fokus auf das erste Eingabefeld der Personendaten.
        /// </summary>
        internal void FocusFirstField()
        {
            // Focus goes to the personal-data editor, the first section of the layout.
            this.editPersonendatenControl.FocusFirstField();
        }

        #region Eventhandler
        /// <summary>
        /// Ein leerer Text wird beim Zurückschreiben als DateTime.MinValue übernommen.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void bindingDates_Parse(object sender, ConvertEventArgs e)
        {
            // Empty text becomes DateTime.MinValue; other text is left for the binding's own
            // conversion.
            if (e.Value is string && string.IsNullOrEmpty((string)e.Value))
                e.Value = System.DateTime.MinValue;
        }
        /// <summary>
        /// Wird der Wert DateTime.MinValue zur Anzeige konvertiert wird dieser auf string.Empty gesetzt.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void bindingDates_Format(object sender, ConvertEventArgs e)
        {
            // Only an exact DateTime.MinValue is shown as empty; other dates keep the "dd.MM.yyyy"
            // format.
            if (e.Value is DateTime && (DateTime)e.Value == DateTime.MinValue)
                e.Value = string.Empty;
            
        }

        /// <summary>
        /// Um die Erweiterbarkeit zu gewährleisten bzw. falls zukünftig im Binding weitere Objekteabwandlungen u.ä. vorgenommen werden
        /// sollte auch auf die Datenänderungen innerhalb der BindingSource geprüft werden
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void bindingSources_CurrentItemChanged(object sender, System.EventArgs e)
        {
            // Any change of a bound item marks the control changed, except while SetPerson rebinds
            // or when no person is set.
            if (this.person != null && !changingBinding)
                this.Changed = true;
        }

        /// <summary>
        /// The container disposes the binding sources and the ErrorProvider, which
        /// InitializeComponent created with it.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            // The base class disposes child controls and its own resources.
            base.Dispose(disposing);
        }

        #endregion

        #region Steuerelementereignisse
        /// <summary>
        /// Die Anschrift wurde neu gesetzt
        /// </summary>
        /// <param name="sender"></param>
        private void editAnschriftControl_AnschriftCreated(object sender, System.EventArgs e)
        {
            // Both a newly created and a changed address raise the same AnschriftChanged event to
            // subscribers.
            this.OnAnschriftChanged(EventArgs.Empty);
        }

        /// <summary>
        /// Anschrift wurde nur geändert
        /// </summary>
        /// <param name="sender"></param>
        private void editAnschriftControl_AnschriftChanged(object sender, System.EventArgs e)
        {
            this.OnAnschriftChanged(EventArgs.Empty);
        }

        /// <summary>
        /// Subklassensteuerelement hat Änderung signalisiert
        /// </summary>
        private void editControls_ChangedChanged(object sender, System.EventArgs e)
        {
            // Only a child that now reports Changed = true sets this control's flag; a child
            // resetting to false does not clear it.
            EditBaseControl edc = sender as EditBaseControl;
            if (this.person != null && !this.changingBinding && edc.Changed)
                this.Changed = true;
        }

        /// <summary>
        /// Subklassensteuerelement hat Änderung signalisiert
        /// </summary>
        /// <param name="sender"></param>
        private void editPersonendatenControl_PersonendatenChanged(object sender, System.EventArgs e)
        {
            // Invalidate redraws the person-derived caption before subscribers are told about the
            // change.
            this.Invalidate();
            this.OnPersonendatenChanged(EventArgs.Empty);
        }
        #endregion

        #region Ereignisse, die durch die Klasse ausgelöst werden
        /// <summary>
        /// Das Ereignis wird ausgelöst, wenn Personenstammdaten (Namen, Titel, ...) geändert wurden.
        /// </summary>
        /// <param name="e"></param>
        protected virtual void OnPersonendatenChanged(EventArgs e)
        {
            // Raised by the personal-data child's event, after this control has invalidated
            // itself.
            if (this.PersonendatenChanged != null)
                this.PersonendatenChanged(this, e);
        }

        /// <summary>
        /// Das Ereignis wird ausgelöst, wenn die Anschrift geändert wurde.
        /// </summary>
        /// <param name="e"></param>
        protected virtual void OnAnschriftChanged(EventArgs e)
        {
            // Raised for every created or changed address forwarded from the address editor.
            if (this.AnschriftChanged != null)
                this.AnschriftChanged(this, e);
        }
        #endregion

        #region Vom Komponenten-Designer generierter Code
        /// <summary>
        /// Creates the layout and wires the event handlers: the CurrentItemChanged events of all
        /// six binding sources, the address events and the ChangedChanged events of both child
        /// editors drive this control's Changed flag and its own events.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.telefonBindingSource = new System.Windows.Forms.BindingSource(this.components);
            this.faxBindingSource = new System.Windows.Forms.BindingSource(this.components);
            this.mailBindingSource = new System.Windows.Forms.BindingSource(this.components);
            this.personBindingSource = new System.Windows.Forms.BindingSource(this.components);
            this.natPersonBindingSource = new System.Windows.Forms.BindingSource(this.components);
            this.telefon2BindingSource = new System.Windows.Forms.BindingSource(this.components);
            this.personPanel = new System.Windows.Forms.Panel();
            this.editBaseControl2 = new EditBaseControl();
            this.zusatztextTxt = new System.Windows.Forms.TextBox();
            this.editKontaktControl = new EditBaseControl();
            this.eMailPanel = new System.Windows.Forms.Panel();
            this.mailLb = new System.Windows.Forms.Label();
            this.mailTxt = new System.Windows.Forms.TextBox();
            this.faxPanel = new System.Windows.Forms.Panel();
            this.faxTxt = new System.Windows.Forms.TextBox();
            this.faxLb = new System.Windows.Forms.Label();
            this.telefon2Panel = new System.Windows.Forms.Panel();
            this.label1 = new System.Windows.Forms.Label();
            this.telefon2Txt = new System.Windows.Forms.TextBox();
            this.telefonPanel = new System.Windows.Forms.Panel();
            this.telefonLb = new System.Windows.Forms.Label();
            this.telefonTxt = new System.Windows.Forms.TextBox();
            this.editAnschriftControl = new EditAnschriftControl();
            this.natPerErweitertControl = new EditBaseControl();
            this.natTodestagTxt = new System.Windows.Forms.TextBox();
            this.natTodestagLb = new System.Windows.Forms.Label();
            this.natGeburtsnameTxt = new System.Windows.Forms.TextBox();
            this.natGeburtsnameLb = new System.Windows.Forms.Label();
            this.natGeburtsdatumTxt = new System.Windows.Forms.TextBox();
            this.natGeburtsdatumLb = new System.Windows.Forms.Label();
            this.natGeburtsortTxt = new System.Windows.Forms.TextBox();
            this.natGeburtsortLb = new System.Windows.Forms.Label();
            this.editPersonendatenControl = new EditPersonendatenControl();
            this.natPanel = new System.Windows.Forms.Panel();
            this.natSteuerIdLb = new System.Windows.Forms.Label();
            this.natSteuerIdTxt = new System.Windows.Forms.TextBox();
            this.kdnrPanel = new System.Windows.Forms.Panel();
            this.kdnrLb = new System.Windows.Forms.Label();
            this.kdnrTxt = new System.Windows.Forms.TextBox();
            this.briefanredePanel = new System.Windows.Forms.Panel();
            this.briefanrede2Cb = new System.Windows.Forms.ComboBox();
            this.briefanredeCb = new System.Windows.Forms.ComboBox();
            this.briefanrede2Lb = new System.Windows.Forms.Label();
            this.briefanredeLb = new System.Windows.Forms.Label();
            this.errorProvider = new System.Windows.Forms.ErrorProvider(this.components);
            ((System.ComponentModel.ISupportInitialize)(this.telefonBindingSource)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.faxBindingSource)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.mailBindingSource)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.personBindingSource)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.natPersonBindingSource)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.telefon2BindingSource)).BeginInit();
            this.personPanel.SuspendLayout();
            this.editBaseControl2.SuspendLayout();
            this.editKontaktControl.SuspendLayout();
            this.eMailPanel.SuspendLayout();
            this.faxPanel.SuspendLayout();
            this.telefon2Panel.SuspendLayout();
            this.telefonPanel.SuspendLayout();
            this.natPerErweitertControl.SuspendLayout();
            this.editPersonendatenControl.PanelBottom.SuspendLayout();
            this.editPersonendatenControl.SuspendLayout();
            this.natPanel.SuspendLayout();
            this.kdnrPanel.SuspendLayout();
            this.briefanredePanel.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.errorProvider)).BeginInit();
            this.SuspendLayout();
            // 
            // BindingSources
            // 
            this.telefonBindingSource.CurrentItemChanged += new System.EventHandler(this.bindingSources_CurrentItemChanged);
            this.faxBindingSource.CurrentItemChanged += new System.EventHandler(this.bindingSources_CurrentItemChanged);
            this.mailBindingSource.CurrentItemChanged += new System.EventHandler(this.bindingSources_CurrentItemChanged);
            this.personBindingSource.CurrentItemChanged += new System.EventHandler(this.bindingSources_CurrentItemChanged);
            this.natPersonBindingSource.CurrentItemChanged += new System.EventHandler(this.bindingSources_CurrentItemChanged);
            this.telefon2BindingSource.CurrentItemChanged += new System.EventHandler(this.bindingSources_CurrentItemChanged);
            // 
            // personPanel
            // 
            this.personPanel.AutoSize = true;
            this.personPanel.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.personPanel.Controls.Add(this.editBaseControl2);
            this.personPanel.Controls.Add(this.editKontaktControl);
            this.personPanel.Controls.Add(this.editAnschriftControl);
            this.personPanel.Controls.Add(this.natPerErweitertControl);
            this.personPanel.Controls.Add(this.editPersonendatenControl);
            this.personPanel.Dock = System.Windows.Forms.DockStyle.Top;
            this.personPanel.Location = new System.Drawing.Point(0, 19);
            this.personPanel.Name = "personPanel";
            this.personPanel.Size = new System.Drawing.Size(315, 922);
            this.personPanel.TabIndex = 3;
            // 
            // editBaseControl2
            // 
            this.editBaseControl2.Controls.Add(this.zusatztextTxt);
            this.editBaseControl2.Dock = System.Windows.Forms.DockStyle.Top;
            this.editBaseControl2.Location = new System.Drawing.Point(0, 836);
            this.editBaseControl2.Name = "editBaseControl2";
            this.editBaseControl2.Size = new System.Drawing.Size(315, 86);
            this.editBaseControl2.TabIndex = 7;
            this.editBaseControl2.Text = "Zusatzinformationen";
            // 
            // zusatztextTxt
            // 
            this.zusatztextTxt.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
            | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.zusatztextTxt.Location = new System.Drawing.Point(3, 22);
            this.zusatztextTxt.Multiline = true;
            this.zusatztextTxt.Name = "zusatztextTxt";
            this.zusatztextTxt.ScrollBars = System.Windows.Forms.ScrollBars.Both;
            this.zusatztextTxt.Size = new System.Drawing.Size(309, 61);
            this.zusatztextTxt.TabIndex = 0;
            // 
            // editKontaktControl
            // 
            this.editKontaktControl.AutoSize = true;
            this.editKontaktControl.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.editKontaktControl.Controls.Add(this.eMailPanel);
            this.editKontaktControl.Controls.Add(this.faxPanel);
            this.editKontaktControl.Controls.Add(this.telefon2Panel);
            this.editKontaktControl.Controls.Add(this.telefonPanel);
            this.editKontaktControl.Dock = System.Windows.Forms.DockStyle.Top;
            this.editKontaktControl.Location = new System.Drawing.Point(0, 718);
            this.editKontaktControl.Name = "editKontaktControl";
            this.editKontaktControl.Size = new System.Drawing.Size(315, 118);
            this.editKontaktControl.TabIndex = 6;
            this.editKontaktControl.Text = "Kommunikationsverbindungen";
            // 
            // eMailPanel
            // 
            this.eMailPanel.Controls.Add(this.mailLb);
            this.eMailPanel.Controls.Add(this.mailTxt);
            this.eMailPanel.Dock = System.Windows.Forms.DockStyle.Top;
            this.eMailPanel.Location = new System.Drawing.Point(0, 95);
            this.eMailPanel.Name = "eMailPanel";
            this.eMailPanel.Size = new System.Drawing.Size(315, 23);
            this.eMailPanel.TabIndex = 4;
            // 
            // mailLb
            // 
            this.mailLb.AutoSize = true;
            this.mailLb.Location = new System.Drawing.Point(3, 5);
            this.mailLb.Name = "mailLb";
            this.mailLb.Size = new System.Drawing.Size(36, 13);
            this.mailLb.TabIndex = 4;
            this.mailLb.Text = "E-Mail";
            // 
            // mailTxt
            // 
            this.mailTxt.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.errorProvider.SetIconAlignment(this.mailTxt, System.Windows.Forms.ErrorIconAlignment.MiddleLeft);
            this.mailTxt.Location = new System.Drawing.Point(200, 2);
            this.mailTxt.MaxLength = 255;
            this.mailTxt.Name = "mailTxt";
            this.mailTxt.Size = new System.Drawing.Size(112, 20);
            this.mailTxt.TabIndex = 5;
            // 
            // faxPanel
            // 
            this.faxPanel.Controls.Add(this.faxTxt);
            this.faxPanel.Controls.Add(this.faxLb);
            this.faxPanel.Dock = System.Windows.Forms.DockStyle.Top;
            this.faxPanel.Location = new System.Drawing.Point(0, 70);
            this.faxPanel.Name = "faxPanel";
            this.faxPanel.Size = new System.Drawing.Size(315, 25);
            this.faxPanel.TabIndex = 3;
            // 
            // faxTxt
            // 
            this.faxTxt.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.errorProvider.SetIconAlignment(this.faxTxt, System.Windows.Forms.ErrorIconAlignment.MiddleLeft);
            this.faxTxt.Location = new System.Drawing.Point(200, 3);
            this.faxTxt.MaxLength = 255;
            this.faxTxt.Name = "faxTxt";
            this.faxTxt.Size = new System.Drawing.Size(112, 20);
            this.faxTxt.TabIndex = 3;
            // 
            // faxLb
            // 
            this.faxLb.AutoSize = true;
            this.faxLb.Location = new System.Drawing.Point(3, 6);
            this.faxLb.Name = "faxLb";
            this.faxLb.Size = new System.Drawing.Size(24, 13);
            this.faxLb.TabIndex = 2;
            this.faxLb.Text = "Fax";
            // 
            // telefon2Panel
            // 
            this.telefon2Panel.Controls.Add(this.label1);
            this.telefon2Panel.Controls.Add(this.telefon2Txt);
            this.telefon2Panel.Dock = System.Windows.Forms.DockStyle.Top;
            this.telefon2Panel.Location = new System.Drawing.Point(0, 45);
            this.telefon2Panel.Name = "telefon2Panel";
            this.telefon2Panel.Size = new System.Drawing.Size(315, 25);
            this.telefon2Panel.TabIndex = 2;
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(3, 6);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(52, 13);
            this.label1.TabIndex = 6;
            this.label1.Text = "Telefon 2";
            // 
            // telefon2Txt
            // 
            this.telefon2Txt.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.errorProvider.SetIconAlignment(this.telefon2Txt, System.Windows.Forms.ErrorIconAlignment.MiddleLeft);
            this.telefon2Txt.Location = new System.Drawing.Point(200, 3);
            this.telefon2Txt.MaxLength = 255;
            this.telefon2Txt.Name = "telefon2Txt";
            this.telefon2Txt.Size = new System.Drawing.Size(112, 20);
            this.telefon2Txt.TabIndex = 7;
            // 
            // telefonPanel
            // 
            this.telefonPanel.Controls.Add(this.telefonLb);
            this.telefonPanel.Controls.Add(this.telefonTxt);
            this.telefonPanel.Dock = System.Windows.Forms.DockStyle.Top;
            this.telefonPanel.Location = new System.Drawing.Point(0, 19);
            this.telefonPanel.Name = "telefonPanel";
            this.telefonPanel.Size = new System.Drawing.Size(315, 26);
            this.telefonPanel.TabIndex = 1;
            // 
            // telefonLb
            // 
            this.telefonLb.AutoSize = true;
            this.telefonLb.Location = new System.Drawing.Point(3, 6);
            this.telefonLb.Name = "telefonLb";
            this.telefonLb.Size = new System.Drawing.Size(43, 13);
            this.telefonLb.TabIndex = 0;
            this.telefonLb.Text = "Telefon";
            // 
            // telefonTxt
            // 
            this.telefonTxt.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.errorProvider.SetIconAlignment(this.telefonTxt, System.Windows.Forms.ErrorIconAlignment.MiddleLeft);
            this.telefonTxt.Location = new System.Drawing.Point(200, 3);
            this.telefonTxt.MaxLength = 255;
            this.telefonTxt.Name = "telefonTxt";
            this.telefonTxt.Size = new System.Drawing.Size(112, 20);
            this.telefonTxt.TabIndex = 1;
            // 
            // editAnschriftControl
            // 
            this.editAnschriftControl.AutoSize = true;
            this.editAnschriftControl.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.editAnschriftControl.Dock = System.Windows.Forms.DockStyle.Top;
            this.editAnschriftControl.Location = new System.Drawing.Point(0, 369);
            this.editAnschriftControl.MinimumSize = new System.Drawing.Size(254, 0);
            this.editAnschriftControl.Name = "editAnschriftControl";
            this.editAnschriftControl.Size = new System.Drawing.Size(315, 349);
            this.editAnschriftControl.TabIndex = 5;
            this.editAnschriftControl.Text = "Anschrift";
            this.editAnschriftControl.Visible = false;
            this.editAnschriftControl.VisibleLand = false;
            this.editAnschriftControl.AnschriftCreated += new System.EventHandler(this.editAnschriftControl_AnschriftCreated);
            this.editAnschriftControl.AnschriftChanged += new System.EventHandler(this.editAnschriftControl_AnschriftChanged);
            this.editAnschriftControl.ChangedChanged += new System.EventHandler(this.editControls_ChangedChanged);
            // 
            // natPerErweitertControl
            // 
            this.natPerErweitertControl.Controls.Add(this.natTodestagTxt);
            this.natPerErweitertControl.Controls.Add(this.natTodestagLb);
            this.natPerErweitertControl.Controls.Add(this.natGeburtsnameTxt);
            this.natPerErweitertControl.Controls.Add(this.natGeburtsnameLb);
            this.natPerErweitertControl.Controls.Add(this.natGeburtsdatumTxt);
            this.natPerErweitertControl.Controls.Add(this.natGeburtsdatumLb);
            this.natPerErweitertControl.Controls.Add(this.natGeburtsortTxt);
            this.natPerErweitertControl.Controls.Add(this.natGeburtsortLb);
            this.natPerErweitertControl.Dock = System.Windows.Forms.DockStyle.Top;
            this.natPerErweitertControl.Location = new System.Drawing.Point(0, 240);
            this.natPerErweitertControl.Name = "natPerErweitertControl";
            this.natPerErweitertControl.Size = new System.Drawing.Size(315, 129);
            this.natPerErweitertControl.TabIndex = 4;
            this.natPerErweitertControl.Text = "erweiterte Kontakt-/Personenangaben";
            // 
            // natTodestagTxt
            // 
            this.natTodestagTxt.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.errorProvider.SetIconAlignment(this.natTodestagTxt, System.Windows.Forms.ErrorIconAlignment.MiddleLeft);
            this.natTodestagTxt.Location = new System.Drawing.Point(200, 101);
            this.natTodestagTxt.MaxLength = 50;
            this.natTodestagTxt.Name = "natTodestagTxt";
            this.natTodestagTxt.Size = new System.Drawing.Size(112, 20);
            this.natTodestagTxt.TabIndex = 7;
            // 
            // natTodestagLb
            // 
            this.natTodestagLb.AutoSize = true;
            this.natTodestagLb.Location = new System.Drawing.Point(3, 104);
            this.natTodestagLb.Name = "natTodestagLb";
            this.natTodestagLb.Size = new System.Drawing.Size(52, 13);
            this.natTodestagLb.TabIndex = 6;
            this.natTodestagLb.Text = "Todestag";
            // 
            // natGeburtsnameTxt
            // 
            this.natGeburtsnameTxt.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.errorProvider.SetIconAlignment(this.natGeburtsnameTxt, System.Windows.Forms.ErrorIconAlignment.MiddleLeft);
            this.natGeburtsnameTxt.Location = new System.Drawing.Point(200, 75);
            this.natGeburtsnameTxt.MaxLength = 50;
            this.natGeburtsnameTxt.Name = "natGeburtsnameTxt";
            this.natGeburtsnameTxt.Size = new System.Drawing.Size(112, 20);
            this.natGeburtsnameTxt.TabIndex = 5;
            // 
            // natGeburtsnameLb
            // 
            this.natGeburtsnameLb.AutoSize = true;
            this.natGeburtsnameLb.Location = new System.Drawing.Point(3, 78);
            this.natGeburtsnameLb.Name = "natGeburtsnameLb";
            this.natGeburtsnameLb.Size = new System.Drawing.Size(70, 13);
            this.natGeburtsnameLb.TabIndex = 4;
            this.natGeburtsnameLb.Text = "Geburtsname";
            // 
            // natGeburtsdatumTxt
            // 
            this.natGeburtsdatumTxt.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.errorProvider.SetIconAlignment(this.natGeburtsdatumTxt, System.Windows.Forms.ErrorIconAlignment.MiddleLeft);
            this.natGeburtsdatumTxt.Location = new System.Drawing.Point(200, 49);
            this.natGeburtsdatumTxt.Name = "natGeburtsdatumTxt";
            this.natGeburtsdatumTxt.Size = new System.Drawing.Size(112, 20);
            this.natGeburtsdatumTxt.TabIndex = 3;
            // 
            // natGeburtsdatumLb
            // 
            this.natGeburtsdatumLb.AutoSize = true;
            this.natGeburtsdatumLb.Location = new System.Drawing.Point(3, 52);
            this.natGeburtsdatumLb.Name = "natGeburtsdatumLb";
            this.natGeburtsdatumLb.Size = new System.Drawing.Size(73, 13);
            this.natGeburtsdatumLb.TabIndex = 2;
            this.natGeburtsdatumLb.Text = "Geburtsdatum";
            // 
            // natGeburtsortTxt
            // 
            this.natGeburtsortTxt.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.errorProvider.SetIconAlignment(this.natGeburtsortTxt, System.Windows.Forms.ErrorIconAlignment.MiddleLeft);
            this.natGeburtsortTxt.Location = new System.Drawing.Point(200, 23);
            this.natGeburtsortTxt.MaxLength = 255;
            this.natGeburtsortTxt.Name = "natGeburtsortTxt";
            this.natGeburtsortTxt.Size = new System.Drawing.Size(112, 20);
            this.natGeburtsortTxt.TabIndex = 1;
            // 
            // natGeburtsortLb
            // 
            this.natGeburtsortLb.AutoSize = true;
            this.natGeburtsortLb.Location = new System.Drawing.Point(3, 26);
            this.natGeburtsortLb.Name = "natGeburtsortLb";
            this.natGeburtsortLb.Size = new System.Drawing.Size(56, 13);
            this.natGeburtsortLb.TabIndex = 0;
            this.natGeburtsortLb.Text = "Geburtsort";
            // 
            // editPersonendatenControl
            // 
            this.editPersonendatenControl.AutoScroll = true;
            this.editPersonendatenControl.AutoSize = true;
            this.editPersonendatenControl.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.editPersonendatenControl.Controls.Add(this.natPanel);
            this.editPersonendatenControl.Controls.Add(this.kdnrPanel);
            this.editPersonendatenControl.Dock = System.Windows.Forms.DockStyle.Top;
            this.editPersonendatenControl.EditFields = EditPersonendatenControl.InputField.NatAnrede | EditPersonendatenControl.InputField.Name1 | EditPersonendatenControl.InputField.Name2 | EditPersonendatenControl.InputField.NatVorname1 | EditPersonendatenControl.InputField.NatVorname2;
            this.editPersonendatenControl.Headline = false;
            this.editPersonendatenControl.Location = new System.Drawing.Point(0, 0);
            this.editPersonendatenControl.MinimumSize = new System.Drawing.Size(254, 0);
            this.editPersonendatenControl.Name = "editPersonendatenControl";
            // 
            // editPersonendatenControl.PanelBottom
            // 
            this.editPersonendatenControl.PanelBottom.AutoSize = true;
            this.editPersonendatenControl.PanelBottom.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.editPersonendatenControl.PanelBottom.Controls.Add(this.briefanredePanel);
            this.editPersonendatenControl.PanelBottom.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.editPersonendatenControl.PanelBottom.Location = new System.Drawing.Point(0, 131);
            this.editPersonendatenControl.PanelBottom.MinimumSize = new System.Drawing.Size(0, 30);
            this.editPersonendatenControl.PanelBottom.Name = "PanelBottom";
            this.editPersonendatenControl.PanelBottom.Size = new System.Drawing.Size(315, 52);
            this.editPersonendatenControl.PanelBottom.TabIndex = 15;
            this.editPersonendatenControl.PanelBottom.Visible = false;
            this.editPersonendatenControl.SimpleEdit = true;
            this.editPersonendatenControl.Size = new System.Drawing.Size(315, 240);
            this.editPersonendatenControl.TabIndex = 1;
            this.editPersonendatenControl.Text = "editPersonendatenControl1";
            this.editPersonendatenControl.VisibleBottomPanel = true;
            this.editPersonendatenControl.PersonendatenChanged += new System.EventHandler(this.editPersonendatenControl_PersonendatenChanged);
            this.editPersonendatenControl.ChangedChanged += new System.EventHandler(this.editControls_ChangedChanged);
            // 
            // natPanel
            // 
            this.natPanel.Controls.Add(this.natSteuerIdLb);
            this.natPanel.Controls.Add(this.natSteuerIdTxt);
            this.natPanel.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.natPanel.Location = new System.Drawing.Point(0, 213);
            this.natPanel.Name = "natPanel";
            this.natPanel.Size = new System.Drawing.Size(315, 27);
            this.natPanel.TabIndex = 3;
            // 
            // natSteuerIdLb
            // 
            this.natSteuerIdLb.AutoSize = true;
            this.natSteuerIdLb.Location = new System.Drawing.Point(3, 6);
            this.natSteuerIdLb.Name = "natSteuerIdLb";
            this.natSteuerIdLb.Size = new System.Drawing.Size(143, 13);
            this.natSteuerIdLb.TabIndex = 0;
            this.natSteuerIdLb.Text = "Steuer-Identifikationsnummer";
            // 
            // natSteuerIdTxt
            // 
            this.natSteuerIdTxt.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.errorProvider.SetIconAlignment(this.natSteuerIdTxt, System.Windows.Forms.ErrorIconAlignment.MiddleLeft);
            this.natSteuerIdTxt.Location = new System.Drawing.Point(200, 3);
            this.natSteuerIdTxt.MaxLength = 11;
            this.natSteuerIdTxt.Name = "natSteuerIdTxt";
            this.natSteuerIdTxt.Size = new System.Drawing.Size(112, 20);
            this.natSteuerIdTxt.TabIndex = 1;
            // 
            // kdnrPanel
            // 
            this.kdnrPanel.Controls.Add(this.kdnrLb);
            this.kdnrPanel.Controls.Add(this.kdnrTxt);
            this.kdnrPanel.Dock = System.Windows.Forms.DockStyle.Top;
            this.kdnrPanel.Location = new System.Drawing.Point(0, 0);
            this.kdnrPanel.Name = "kdnrPanel";
            this.kdnrPanel.Size = new System.Drawing.Size(315, 30);
            this.kdnrPanel.TabIndex = 0;
            // 
            // kdnrLb
            // 
            this.kdnrLb.AutoSize = true;
            this.kdnrLb.Location = new System.Drawing.Point(3, 9);
            this.kdnrLb.Name = "kdnrLb";
            this.kdnrLb.Size = new System.Drawing.Size(81, 13);
            this.kdnrLb.TabIndex = 0;
            this.kdnrLb.Text = "Kundennummer";
            // 
            // kdnrTxt
            // 
            this.kdnrTxt.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.kdnrTxt.Enabled = false;
            this.errorProvider.SetIconAlignment(this.kdnrTxt, System.Windows.Forms.ErrorIconAlignment.MiddleLeft);
            this.kdnrTxt.Location = new System.Drawing.Point(200, 6);
            this.kdnrTxt.Name = "kdnrTxt";
            this.kdnrTxt.Size = new System.Drawing.Size(112, 20);
            this.kdnrTxt.TabIndex = 1;
            // 
            // briefanredePanel
            // 
            this.briefanredePanel.Controls.Add(this.briefanrede2Cb);
            this.briefanredePanel.Controls.Add(this.briefanredeCb);
            this.briefanredePanel.Controls.Add(this.briefanrede2Lb);
            this.briefanredePanel.Controls.Add(this.briefanredeLb);
            this.briefanredePanel.Dock = System.Windows.Forms.DockStyle.Top;
            this.briefanredePanel.Location = new System.Drawing.Point(0, 0);
            this.briefanredePanel.Name = "briefanredePanel";
            this.briefanredePanel.Size = new System.Drawing.Size(315, 52);
            this.briefanredePanel.TabIndex = 2;
            // 
            // briefanrede2Cb
            // 
            this.briefanrede2Cb.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.briefanrede2Cb.AutoCompleteMode = System.Windows.Forms.AutoCompleteMode.SuggestAppend;
            this.briefanrede2Cb.AutoCompleteSource = System.Windows.Forms.AutoCompleteSource.ListItems;
            this.briefanrede2Cb.FormattingEnabled = true;
            this.briefanrede2Cb.Items.AddRange(new object[] {
            "",
            "r Herr *,",
            " Frau *,",
            " Damen und Herren,",
            " Familie,"});
            this.briefanrede2Cb.Location = new System.Drawing.Point(200, 28);
            this.briefanrede2Cb.MaxLength = 50;
            this.briefanrede2Cb.Name = "briefanrede2Cb";
            this.briefanrede2Cb.Size = new System.Drawing.Size(112, 21);
            this.briefanrede2Cb.TabIndex = 5;
            // 
            // briefanredeCb
            // 
            this.briefanredeCb.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.briefanredeCb.AutoCompleteMode = System.Windows.Forms.AutoCompleteMode.SuggestAppend;
            this.briefanredeCb.AutoCompleteSource = System.Windows.Forms.AutoCompleteSource.ListItems;
            this.briefanredeCb.FormattingEnabled = true;
            this.briefanredeCb.Items.AddRange(new object[] {
            "",
            "r Herr *,",
            " Frau *,",
            " Damen und Herren,",
            " Familie,"});
            this.briefanredeCb.Location = new System.Drawing.Point(200, 3);
            this.briefanredeCb.MaxLength = 50;
            this.briefanredeCb.Name = "briefanredeCb";
            this.briefanredeCb.Size = new System.Drawing.Size(112, 21);
            this.briefanredeCb.TabIndex = 4;
            // 
            // briefanrede2Lb
            // 
            this.briefanrede2Lb.AutoSize = true;
            this.briefanrede2Lb.Location = new System.Drawing.Point(3, 32);
            this.briefanrede2Lb.Name = "briefanrede2Lb";
            this.briefanrede2Lb.Size = new System.Drawing.Size(70, 13);
            this.briefanrede2Lb.TabIndex = 2;
            this.briefanrede2Lb.Text = "Briefanrede 2";
            // 
            // briefanredeLb
            // 
            this.briefanredeLb.AutoSize = true;
            this.briefanredeLb.Location = new System.Drawing.Point(3, 6);
            this.briefanredeLb.Name = "briefanredeLb";
            this.briefanredeLb.Size = new System.Drawing.Size(61, 13);
            this.briefanredeLb.TabIndex = 0;
            this.briefanredeLb.Text = "Briefanrede";
            // 
            // errorProvider
            // 
            this.errorProvider.ContainerControl = this;
            // 
            // EditPersonSimpleControl
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.personPanel);
            this.errorProvider.SetIconAlignment(this, System.Windows.Forms.ErrorIconAlignment.MiddleLeft);
            this.MinimumSize = new System.Drawing.Size(284, 325);
            this.Name = "EditPersonSimpleControl";
            this.Size = new System.Drawing.Size(315, 771);
            this.Text = "Kontakt/Person bearbeiten";
            ((System.ComponentModel.ISupportInitialize)(this.telefonBindingSource)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.faxBindingSource)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.mailBindingSource)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.personBindingSource)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.natPersonBindingSource)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.telefon2BindingSource)).EndInit();
            this.personPanel.ResumeLayout(false);
            this.personPanel.PerformLayout();
            this.editBaseControl2.ResumeLayout(false);
            this.editBaseControl2.PerformLayout();
            this.editKontaktControl.ResumeLayout(false);
            this.eMailPanel.ResumeLayout(false);
            this.eMailPanel.PerformLayout();
            this.faxPanel.ResumeLayout(false);
            this.faxPanel.PerformLayout();
            this.telefon2Panel.ResumeLayout(false);
            this.telefon2Panel.PerformLayout();
            this.telefonPanel.ResumeLayout(false);
            this.telefonPanel.PerformLayout();
            this.natPerErweitertControl.ResumeLayout(false);
            this.natPerErweitertControl.PerformLayout();
            this.editPersonendatenControl.PanelBottom.ResumeLayout(false);
            this.editPersonendatenControl.ResumeLayout(false);
            this.editPersonendatenControl.PerformLayout();
            this.natPanel.ResumeLayout(false);
            this.natPanel.PerformLayout();
            this.kdnrPanel.ResumeLayout(false);
            this.kdnrPanel.PerformLayout();
            this.briefanredePanel.ResumeLayout(false);
            this.briefanredePanel.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.errorProvider)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }
        #endregion

    }
}
