/*
 * Shows and edits the standing-booking fields of the booking mask: the interval, the execution
 * day, a manual day and month, and the group. DisplayBuchung takes the mask's management object,
 * fills the group list, copies the values of its DauerbuchungBilanz into the combo boxes and then
 * calls CheckAusfuehrungstagManuell. That same method runs again whenever a combo selection is
 * committed, a day or month box is left, or AusfuehrungstagManuell is read, so reading that
 * property also rewrites the text boxes. Keyboard navigation depends on currentMaskeManagement for
 * its key settings, so it does nothing until DisplayBuchung has run. At the edges of the control
 * it raises JumpForward or JumpBackward so the parent mask can take over.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using Vallalia.Rechnungswesen.Maske;
using Vallalia.ComponentModel;
using Vallalia.Common;
using System.Collections.Generic;

namespace Vallalia.Rechnungswesen.Dauerbuchungen
{
	/// <summary>
	/// Erzeugt ein Steuerungselement, das den zusätzlichen Bereich in der Maske 
	/// für Dauerbuchungen darstellt.
	/// </summary>
	public class DauerbuchungDetailControl : UserControl, BuchungMaskeControlsManagement.IOutsideUserControl
	{
		/// <summary>
		/// Stays null until DisplayBuchung succeeds and is reset in Dispose. While it is null,
		/// controls_KeyDown ignores every key.
		/// </summary>
		private BuchungMaskeBaseManagement currentMaskeManagement = null;
        private IContainer components;
        private ComboBox intervallComboBox;
        private Label intervallLabel;
        private Label ausfuehrungLabel;
        private ComboBox ausfuehrungComboBox;
        private Label gruppeLabel;
        private ExtendedTextBoxControl tagTextBox;
        private ExtendedTextBoxControl monatTextBox;
        private Label label1;
        private Label label2;
        private ToolTip infoToolTip;
        private ComboBox gruppeComboBox;

        #region Event // Outside Visible
        /// <summary>
		/// Das Ereignis wirklich ausgelöst wenn Sprung Vorwärts Taste beim letzten Feld gedrückt wurde (zurück zur Maske und mit nächstem Feld weiter springen)
		/// </summary>
		[Description("Das Ereignis wirklich ausgelöst wenn Sprung Vorwärts Taste beim letzten Feld gedrückt wurde (zurück zur Maske und mit nächstem Feld weiter springen)")]
        public event EventHandler JumpForward;

		/// <summary>
		/// Das Ereignis wirklich ausgelöst wenn Sprung Zurück Taste beim ersten Feld gedrückt wurde (zurück zur Maske zum letzten Feld)
		/// </summary>
		[Description("Das Ereignis wirklich ausgelöst wenn Sprung Zurück Taste beim ersten Feld gedrückt wurde (zurück zur Maske zum letzten Feld)")]
        public event EventHandler JumpBackward;
        #endregion

        #region Constructor // used by designer
        /// <summary>
        /// Initialisiert eine neue Instanz der <see cref="DauerbuchungDetailControl"/> Klasse.
        /// </summary>
        public DauerbuchungDetailControl()
        {
            // This must run first, because the combo and text boxes used below are created inside
            // it.
            InitializeComponent();

			// Each interval value is paired with its display text from the converter. With
			// ValueMember "Key", the Intervall property can then set and read the enum value
			// itself while the list shows the text.
			var intervallValues = new List<KeyValuePair<DauerbuchungIntervall, string>>();
			DescriptiveEnumConverter converter = new DescriptiveEnumConverter(typeof(DauerbuchungIntervall));
			foreach (DauerbuchungIntervall value in Enum.GetValues(typeof(DauerbuchungIntervall)))
			{
				intervallValues.Add(new KeyValuePair<DauerbuchungIntervall, string>(value, converter.ConvertToString(value)));
			}
			intervallComboBox.DataSource = intervallValues;
			intervallComboBox.ValueMember = "Key";
			intervallComboBox.DisplayMember = "Value";

			// This box is bound straight to the enum array, so its items are the enum values
			// themselves. That is why Ausfuehrungstag uses SelectedItem rather than SelectedValue.
			ausfuehrungComboBox.DataSource = Enum.GetValues(typeof(DauerbuchungAusfuehrungstag));
			// Both manual-day boxes get the background colour used for the Dauerbuchung booking
			// type.
			tagTextBox.BackColor = monatTextBox.BackColor = BuchungUtils.GetTypBackColor(BuchungBilanzTypen.Dauerbuchung);
		}
        #endregion						

        #region Public Methods

        /// <summary>
		/// Übergibt die benötigten Komponenten, um die Buchung anzuzeigen, zu bearbeiten und zu 
		/// löschen.
		/// </summary>
        /// <param name="gruppen">
		/// Die verfügbaren Gruppen.
		/// </param>
        /// <param name="maskeManagement">
		/// Die Verweis auf die übergeordnete Maske.
		/// </param>
        public void DisplayBuchung(IEnumerable<string> gruppen, BuchungMaskeBaseManagement maskeManagement)
		{
			if (maskeManagement == null)
            {
                throw new ArgumentNullException("maskeManagement");
            }

			// A management object that holds another kind of booking is rejected here, before
			// currentMaskeManagement or any control is changed.
			var buchung = maskeManagement.Buchung as DauerbuchungBilanz;
			if (buchung == null)
			{
				throw new ArgumentException("Es wurde keine Dauerbuchung im Verwaltungsobjekt angegeben.", "maskeManagement");
			}

			currentMaskeManagement = maskeManagement;
            if (gruppen != null)
            {
                // The groups are copied into a new list and sorted with string.CompareTo, which
                // compares by culture. The caller's sequence is left untouched.
                List<string> list = new List<string>(gruppen);
                list.Sort((i1, i2) => i1.CompareTo(i2));
                gruppeComboBox.DataSource = list;
            }
            else
            {
                // An empty list is bound so that groups from an earlier call are not left in the
                // box.
                gruppeComboBox.DataSource = new List<string>();
            }
            // Intervall and Ausfuehrungstag must be set before CheckAusfuehrungstagManuell,
            // because that method reads both to decide whether the manual boxes are enabled and
            // how the month is clamped.
            Intervall = buchung.Intervall;
			Ausfuehrungstag = buchung.Ausfuehrungstag;
			Gruppe = buchung.Gruppe;
            CheckAusfuehrungstagManuell(buchung.AusfuehrungstagManuell);
		}
        #endregion

        #region Properties
        /// <summary>
		/// Ruft die Dauerbuchungsintervall der aktuellen Dauerbuchung ab oder legt diese fest.
		/// </summary>
		public DauerbuchungIntervall Intervall
		{
			// SelectedValue is the Key of the bound pair, which is the enum value.
			get => (DauerbuchungIntervall) intervallComboBox.SelectedValue;
            private set => intervallComboBox.SelectedValue = value;
        }

		/// <summary>
		/// Ruft den Dauerbuchungsausfuehrungstag der aktuellen Dauerbuchung ab oder legt diese fest.
		/// </summary>
		public DauerbuchungAusfuehrungstag Ausfuehrungstag
		{
			get => (DauerbuchungAusfuehrungstag) ausfuehrungComboBox.SelectedItem;
            private set => ausfuehrungComboBox.SelectedItem = value;
        }

        /// <summary>
        /// Ruft den Dauerbuchungsausfuehrungstag manuell 
        /// Wert der aktuellen Dauerbuchung ab.
        /// </summary>
        public Decimal? AusfuehrungstagManuell => CheckAusfuehrungstagManuell(null);

        /// <summary>
		/// Legt die Bezeichnung der Gruppe der aktuellen Dauerbuchung fest.
		/// </summary>
		public string Gruppe
		{
			// The group is read and written through Text, not the selection, so a name that is not
			// in the list can still be shown or typed.
			get { return gruppeComboBox.Text; }
			private set { gruppeComboBox.Text = value; }
		}
        #endregion

        #region Private Methods
        /// <summary>
        /// Returns the joined manual day and month, or null when the execution day is not Manuell,
        /// and writes the clamped values back to the boxes. A value passed in wins over the boxes.
        /// If setValue does not parse, the typed text is used instead. A failed TryParse gives 0,
        /// which is then clamped like any other out-of-range value.
        /// </summary>
        private Decimal? CheckAusfuehrungstagManuell(Decimal? setValue)
        {
            if (Ausfuehrungstag == DauerbuchungAusfuehrungstag.Manuell)
            {
                int day;
                int month;
                if (!DauerbuchungBilanz.ParseAusfuehrungstagManuell(setValue, out day, out month))
                {
                    // no value given: take the values from the text boxes
                    Int32.TryParse(tagTextBox.Text, out day);
                    Int32.TryParse(monatTextBox.Text, out month);
                }

                // A day outside 1..31 becomes 31. For example, typed "0" or "abc" both end up as
                // 31.
                if (day < 1 || day > 31)
                {
                    day = 31;
                }

                // The allowed month range depends on the interval: quarterly 1..3, half-yearly
                // 1..6, yearly 1..12, and any month outside the range becomes the upper limit. For
                // example, a quarterly booking with month 5 becomes 3. For an interval not listed
                // here, the parsed month is kept.
                if (Intervall == DauerbuchungIntervall.Vierteljaehrlich)
                {
                    if (month < 1 || month > 3)
                    {
                        month = 3;
                    }
                }
                if (Intervall == DauerbuchungIntervall.Halbjaehrlich)
                {
                    if (month < 1 || month > 6)
                    {
                        month = 6;
                    }
                }
                if (Intervall == DauerbuchungIntervall.Jaehrlich)
                {
                    if (month < 1 || month > 12)
                    {
                        month = 12;
                    }
                }
                // A monthly booking has no month, so month 0 disables and empties the month box
                // below.
                if (Intervall == DauerbuchungIntervall.Monatlich)
                {
                    month = 0;
                }

                tagTextBox.Enabled = true;
                tagTextBox.Text = day.ToString();
                // The month box is enabled only while the month is greater than 0.
                monatTextBox.Enabled = month > 0;
                monatTextBox.Text = month > 0 ? month.ToString() : string.Empty;

                return DauerbuchungBilanz.JoinAusfuehrungstagManuell(day, month);
            }

            // When the execution day is not manual, both boxes are disabled and emptied, and no
            // manual value is returned.
            tagTextBox.Enabled = monatTextBox.Enabled = false;
            tagTextBox.Text = monatTextBox.Text = string.Empty;
            return null;
        }

        /// <summary>
        /// Tätigt die für das KeyDown notwendigen Schritte, um die Sprung Vorwärts / Zurück Taste nutzen zu können.
        /// </summary>
        private void controls_KeyDown(object sender, KeyEventArgs e)
		{
			if (currentMaskeManagement == null)
            {
                return;
            }

			// Return and the configured forward key act like Tab. On the last field (the group
			// box) they instead hand control back to the mask through JumpForward.
			// SuppressKeyPress keeps the key from also reaching the focused control.
			if (e.KeyCode == Keys.Return || e.KeyCode == currentMaskeManagement.Keys.SprungVor)
			{
                // handle last control differently
                if (sender == gruppeComboBox)
                {
                    OnJumpForward(EventArgs.Empty);
                }
                else
                {
                    ProcessTabKey(true);
                }
                e.Handled = true;
                e.SuppressKeyPress = true;
				return;
			}

			// Either configured backward key steps back in tab order. On the first field (the
			// interval box) it raises JumpBackward so the mask can move to its own last field.
			if (e.KeyCode == currentMaskeManagement.Keys.SprungZurueck || e.KeyCode == currentMaskeManagement.Keys.SprungZurueck2)
			{
                // handle first control differently
                if (sender == intervallComboBox)
                {
                    OnJumpBackward(EventArgs.Empty);
                }
                else
                {
                   ProcessTabKey(false);
                }
                e.Handled = true;
				e.SuppressKeyPress = true;
			}
		}

		/// <summary>
		/// Markiert Inhalt beim erstklicken des Textfeld.
		/// </summary>
		private void controls_MouseDownFirst(object sender, EventArgs e)
		{
			// Senders that are not a TextBox are ignored.
			TextBox box = sender as TextBox;
			if (box != null)
			{
				box.SelectAll();
			}
        }

        /// <summary>
        /// Anpassen der manuelle Auswahl-Options mit den Werten aus Intervall
        /// </summary>
        private void controls_SelectionChangeCommitted(object sender, EventArgs e)
        {
            // Committing a new interval or execution day normalises the manual fields again. For
            // example, switching from yearly with month 9 to quarterly turns the month into 3, and
            // switching to monthly empties and disables the month box.
            CheckAusfuehrungstagManuell(null);
        }

        /// <summary>
        /// Anpassen der manuelle Auswahl-Options mit den Werten aus Intervall
        /// </summary>
        private void manuellTextBox_Leave(object sender, EventArgs e)
        {
            // Leaving the day or month box clamps what was typed and writes it back.
            CheckAusfuehrungstagManuell(null);
        }
        #endregion

        #region OutsideUserControl Members
        /// <summary>
        /// The parent mask uses these two fields as the entry and exit points of this control for
        /// its own navigation.
        /// </summary>
        Control BuchungMaskeControlsManagement.IOutsideUserControl.FirstField => intervallComboBox;

        Control BuchungMaskeControlsManagement.IOutsideUserControl.LastField => gruppeComboBox;

        /// <summary>
        /// The mask may only move focus into this control while it is visible.
        /// </summary>
        bool BuchungMaskeControlsManagement.IOutsideUserControl.CanJumpIn => Visible;
		#endregion

		#region Outside Visible 
		/// <summary>
		/// Löst das Ereignis <see cref="JumpForward"/> aus.
		/// </summary>
		public virtual void OnJumpForward(EventArgs e)
        {
            // If nothing is subscribed, raising the event does nothing.
            JumpForward?.Invoke(this, e);
        }

        /// <summary>
		/// Löst das Ereignis <see cref="JumpBackward"/> aus.
		/// </summary>
		public virtual void OnJumpBackward(EventArgs e)
        {
            JumpBackward?.Invoke(this, e);
        }
        #endregion

        #region Dispose
        /// <summary>
        /// Gibt die vom Steuerungselement verwendeten Ressourcen unter Berücksichtigung von Schutzfunktionen nach Bedarf frei.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
			if (disposing)
			{
				// Dropping the reference also makes any later key event return early.
				currentMaskeManagement = null;
			}

            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
        #endregion

        #region InitializeComponent
        /// <summary>
        /// Erforderliche Methode für die Designerunterstützung. 
        /// Der Inhalt der Methode darf nicht mit dem Code-Editor geändert werden.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.intervallComboBox = new System.Windows.Forms.ComboBox();
            this.intervallLabel = new System.Windows.Forms.Label();
            this.ausfuehrungLabel = new System.Windows.Forms.Label();
            this.ausfuehrungComboBox = new System.Windows.Forms.ComboBox();
            this.gruppeLabel = new System.Windows.Forms.Label();
            this.tagTextBox = new Vallalia.Rechnungswesen.ExtendedTextBoxControl();
            this.monatTextBox = new Vallalia.Rechnungswesen.ExtendedTextBoxControl();
            this.label1 = new System.Windows.Forms.Label();
            this.label2 = new System.Windows.Forms.Label();
            this.infoToolTip = new System.Windows.Forms.ToolTip(this.components);
            this.gruppeComboBox = new System.Windows.Forms.ComboBox();
            this.SuspendLayout();
            // 
            // intervallComboBox
            // 
            this.intervallComboBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.intervallComboBox.FlatStyle = System.Windows.Forms.FlatStyle.Popup;
            this.intervallComboBox.Location = new System.Drawing.Point(3, 19);
            this.intervallComboBox.Name = "intervallComboBox";
            this.intervallComboBox.Size = new System.Drawing.Size(100, 21);
            this.intervallComboBox.TabIndex = 1;
            this.intervallComboBox.SelectionChangeCommitted += new System.EventHandler(this.controls_SelectionChangeCommitted);
            this.intervallComboBox.KeyDown += new System.Windows.Forms.KeyEventHandler(this.controls_KeyDown);
            // 
            // intervallLabel
            // 
            this.intervallLabel.AutoSize = true;
            this.intervallLabel.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.intervallLabel.Location = new System.Drawing.Point(0, 3);
            this.intervallLabel.Margin = new System.Windows.Forms.Padding(3, 3, 3, 0);
            this.intervallLabel.Name = "intervallLabel";
            this.intervallLabel.Size = new System.Drawing.Size(53, 13);
            this.intervallLabel.TabIndex = 0;
            this.intervallLabel.Text = "Intervall";
            // 
            // ausfuehrungLabel
            // 
            this.ausfuehrungLabel.AutoSize = true;
            this.ausfuehrungLabel.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.ausfuehrungLabel.Location = new System.Drawing.Point(106, 3);
            this.ausfuehrungLabel.Margin = new System.Windows.Forms.Padding(3, 3, 3, 0);
            this.ausfuehrungLabel.Name = "ausfuehrungLabel";
            this.ausfuehrungLabel.Size = new System.Drawing.Size(95, 13);
            this.ausfuehrungLabel.TabIndex = 2;
            this.ausfuehrungLabel.Text = "Ausführungstag";
            // 
            // ausfuehrungComboBox
            // 
            this.ausfuehrungComboBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.ausfuehrungComboBox.FlatStyle = System.Windows.Forms.FlatStyle.Popup;
            this.ausfuehrungComboBox.Location = new System.Drawing.Point(109, 19);
            this.ausfuehrungComboBox.Name = "ausfuehrungComboBox";
            this.ausfuehrungComboBox.Size = new System.Drawing.Size(100, 21);
            this.ausfuehrungComboBox.TabIndex = 3;
            this.ausfuehrungComboBox.SelectionChangeCommitted += new System.EventHandler(this.controls_SelectionChangeCommitted);
            this.ausfuehrungComboBox.KeyDown += new System.Windows.Forms.KeyEventHandler(this.controls_KeyDown);
            // 
            // gruppeLabel
            // 
            this.gruppeLabel.AutoSize = true;
            this.gruppeLabel.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.gruppeLabel.Location = new System.Drawing.Point(264, 3);
            this.gruppeLabel.Margin = new System.Windows.Forms.Padding(3, 3, 3, 0);
            this.gruppeLabel.Name = "gruppeLabel";
            this.gruppeLabel.Size = new System.Drawing.Size(48, 13);
            this.gruppeLabel.TabIndex = 8;
            this.gruppeLabel.Text = "Gruppe";
            // 
            // tagTextBox
            // 
            this.tagTextBox.InfoText = null;
            this.tagTextBox.Location = new System.Drawing.Point(215, 19);
            this.tagTextBox.Name = "tagTextBox";
            this.tagTextBox.Size = new System.Drawing.Size(20, 20);
            this.tagTextBox.TabIndex = 5;
            this.tagTextBox.MouseDownFirst += new System.EventHandler(this.controls_MouseDownFirst);
            this.tagTextBox.KeyDown += new System.Windows.Forms.KeyEventHandler(this.controls_KeyDown);
            this.tagTextBox.Leave += new System.EventHandler(this.manuellTextBox_Leave);
            // 
            // monatTextBox
            // 
            this.monatTextBox.InfoText = null;
            this.monatTextBox.Location = new System.Drawing.Point(241, 19);
            this.monatTextBox.Name = "monatTextBox";
            this.monatTextBox.Size = new System.Drawing.Size(20, 20);
            this.monatTextBox.TabIndex = 7;
            this.monatTextBox.MouseDownFirst += new System.EventHandler(this.controls_MouseDownFirst);
            this.monatTextBox.KeyDown += new System.Windows.Forms.KeyEventHandler(this.controls_KeyDown);
            this.monatTextBox.Leave += new System.EventHandler(this.manuellTextBox_Leave);
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label1.Location = new System.Drawing.Point(212, 3);
            this.label1.Margin = new System.Windows.Forms.Padding(3, 3, 3, 0);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(15, 13);
            this.label1.TabIndex = 4;
            this.label1.Text = "T";
            this.infoToolTip.SetToolTip(this.label1, "Laufende Tagesnummer innerhalb des Ausführungsmonats");
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label2.Location = new System.Drawing.Point(238, 3);
            this.label2.Margin = new System.Windows.Forms.Padding(3, 3, 3, 0);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(17, 13);
            this.label2.TabIndex = 6;
            this.label2.Text = "M";
            this.infoToolTip.SetToolTip(this.label2, "Laufende Monatsnummer innerhalb des Ausführungsjahrs");
            // 
            // infoToolTip
            // 
            this.infoToolTip.AutomaticDelay = 300;
            // 
            // gruppeComboBox
            // 
            this.gruppeComboBox.FlatStyle = System.Windows.Forms.FlatStyle.Popup;
            this.gruppeComboBox.Location = new System.Drawing.Point(267, 19);
            this.gruppeComboBox.Name = "gruppeComboBox";
            this.gruppeComboBox.Size = new System.Drawing.Size(120, 21);
            this.gruppeComboBox.TabIndex = 9;
            this.gruppeComboBox.KeyDown += new System.Windows.Forms.KeyEventHandler(this.controls_KeyDown);
            // 
            // DauerbuchungDetailControl
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.gruppeComboBox);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.monatTextBox);
            this.Controls.Add(this.tagTextBox);
            this.Controls.Add(this.gruppeLabel);
            this.Controls.Add(this.ausfuehrungComboBox);
            this.Controls.Add(this.ausfuehrungLabel);
            this.Controls.Add(this.intervallLabel);
            this.Controls.Add(this.intervallComboBox);
            this.Name = "DauerbuchungDetailControl";
            this.Size = new System.Drawing.Size(390, 43);
            this.ResumeLayout(false);
            this.PerformLayout();

        }
        #endregion
    }
}
