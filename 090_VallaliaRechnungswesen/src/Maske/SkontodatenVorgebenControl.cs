/*
 * Lets the user enter cash-discount (Skonto) terms for a booking in four linked fields: days,
 * deadline date, percentage and amount. Setting Konto and Buchung fills the fields from the
 * account's Skonto data for the booking's Belegdatum. After that, leaving a field recalculates its
 * partner from the booking: days with date, and percentage with amount. The control listens to the
 * booking's PropertyChanged to keep amount and date current. Init must supply key bindings before
 * the jump keys work, and Skontoziel and SkontoProzenz read the entered values back.
 */
using Vallalia;
using System;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using C1.Win.C1FlexGrid.Extended;
using Vallalia.DbUtils.LocalFileInfo;
using Vallalia.Data;
using Vallalia.SelectInfo;

namespace Vallalia.Rechnungswesen.Maske
{
    public class SkontodatenVorgebenControl : UserControl, BuchungMaskeControlsManagement.IOutsideUserControl
    {
        #region Ereignisse
        //------------------------------------------------------------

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

        //------------------------------------------------------------
        #endregion Ereignisse


        #region Membervariablen
        //------------------------------------------------------------

        private BuchungBilanz buchung = null;

        private Personenkonto konto = null;

        /// <summary>
        /// Key bindings set by Init; while null, txts_KeyDown ignores every key.
        /// </summary>
        private BuchungMaskeKeys keys = null;

        #region Designervariablen

        private IContainer components = null;
        private Label tageLb;
        private Label datumLb;
        private Label prozLb;
        private Label betragLb;
        private ExtendedTextBoxControl betragTxt;
        private ExtendedTextBoxControl tageTxt;
        private ExtendedTextBoxControl datumTxt;
        private ExtendedTextBoxControl prozTxt;

        #endregion Designervariablen
        
        //------------------------------------------------------------
        #endregion Membervariablen

        #region Konstruktoren
        //------------------------------------------------------------

        public SkontodatenVorgebenControl()
        {
            InitializeComponent();
        }

        //------------------------------------------------------------
        #endregion Konstruktoren


        #region Properties
        //------------------------------------------------------------

        /// <summary>
        /// Das Kontoobjekt
        /// </summary>
        public Personenkonto Konto
        {
            get { return konto; }
            set
            {
                if (konto != value)
                {
                    // The fields are refilled only when the account Id changes, with a null
                    // account counting as Id 0. A different object with the same Id is stored
                    // without touching the fields.
                    bool setTxts = (konto?.Id ?? 0) != (value?.Id ?? 0);
                    konto = value;

                    if (setTxts)
                        SetTxts();
                }
            }
        }

        /// <summary>
        /// Das Buchungsobjekt
        /// </summary>
        public BuchungBilanz Buchung
        {
            get { return buchung; }
            set
            {
                if (buchung != value)
                {
                    // A booking is judged by its TemporaryGuid, with null counting as Guid.Empty,
                    // so the fields are refilled only for a different booking. The PropertyChanged
                    // subscription still moves to the new object in every case.
                    bool setTxts = (buchung?.TemporaryGuid ?? Guid.Empty) != (value?.TemporaryGuid ?? Guid.Empty);

                    // Unhooking the old booking keeps it from recalculating this control's fields
                    // after it has been replaced.
                    if (buchung != null)
                        buchung.PropertyChanged -= buchung_PropertyChanged;

                    buchung = value;

                    if (buchung != null)
                        buchung.PropertyChanged += buchung_PropertyChanged;

                    if (setTxts)
                        SetTxts();
                }
            }
        }

        public DateTime? Skontoziel
        {
            get
            {
                // Without both a booking and an account there are no Skonto terms to report, so
                // null is returned.
                if (Buchung == null || Konto == null)
                    return null;

                // Parses the date field in any of the four accepted layouts. On failure the out
                // value stays DateTime.MinValue and that is returned, not null.
                DateTime.TryParseExact(datumTxt.Text, new string[] { "ddMMyy", "ddMMyyyy", "dd.MM.yy", "dd.MM.yyyy" },
                                       null, System.Globalization.DateTimeStyles.None, out DateTime ret);
                return ret;
            }
        }

        public decimal? SkontoProzenz
        {
            get
            {
                if (Buchung == null || Konto == null)
                    return null;

                // An unparsable percentage text yields 0.
                decimal.TryParse(prozTxt.Text, out decimal ret);
                return ret;
            }
        }

        /// <summary>
        /// Das erste Feld des UC, gibt auch die Reihensfolge innerhalb der Tabulator Kette im UC vor bzw. welche Control zuert angesprungen wird
        /// </summary>
        public Control FirstField
        {
            get { return tageTxt; }
        }

        /// <summary>
        /// Das letzte Feld des UC, gibt auch die Reihensfolge innerhalb der Tabulator Kette im UC vor bzw. welche Control zuletzt angesprungen wird
        /// </summary>
        public Control LastField
        {
            get { return betragTxt; }
        }

        /// <summary>
        /// Gibt an ob das UC angesprungen werden kann, damit man weiss ob das letzte Field angesprungen werden soll oder nicht
        /// </summary>
        public bool CanJumpIn
        {
            // Requires both objects and visibility, because the fields are meaningless or
            // unreachable otherwise.
            get { return Buchung != null && Konto != null && Visible; }
        }

        //------------------------------------------------------------
        #endregion Properties


        #region Eventmethoden
        //------------------------------------------------------------

        public void Init(IBuchungMaskeBaseManagement management, BuchungBilanzTypen buchungstyp)
        {
            if (management == null)
                throw new ArgumentNullException("management");

            // Only the key bindings are taken from the management object.
            Init(management.Keys, buchungstyp);
            
        }

        public void Init(BuchungMaskeKeys keys, BuchungBilanzTypen buchungstyp)
        {
            this.keys = keys;

            // Colors are reset on every Init so that the fields take the background tied to the
            // booking type.
            prozTxt.ForeColor = betragTxt.ForeColor = datumTxt.ForeColor = tageTxt.ForeColor = Color.Black;
            prozTxt.BackColor = betragTxt.BackColor = datumTxt.BackColor = tageTxt.BackColor = BuchungUtils.GetTypBackColor(buchungstyp);
        }

        private void SetTxts()
        {
            // Clearing first means that a missing booking or account leaves all four fields empty.
            tageTxt.Text = datumTxt.Text = prozTxt.Text = betragTxt.Text = string.Empty;

            if (Buchung == null || Konto == null)
                return;

            // The account supplies the deadline in days and the percentage valid at the receipt
            // date. These must be written before the two Calculate calls, which read them back
            // from the text boxes.
            Konto.GetSkontodaten(Buchung.Belegdatum, out int skontoFrist, out decimal skontoProz);
            tageTxt.Text = skontoFrist.ToString();
            prozTxt.Text = skontoProz.ToString("N2");

            CalculateProzBetr(true);
            CalculateTageDatum(true);
        }

        private void CalculateTageDatum(bool vonTageAusDatumErrechnen)
        {
            if (vonTageAusDatumErrechnen)
            {
                // Unparsable days count as 0, so the date equals the receipt date. For example, 14
                // days gives the receipt date plus 14. Without a booking the date field is
                // emptied.
                int.TryParse(tageTxt.Text, out int tage);
                datumTxt.Text = Buchung?.Belegdatum.AddDays(tage).ToString("dd.MM.yyyy") ?? string.Empty;
            }
            else
            {
                DateTime.TryParseExact(datumTxt.Text, new string[] { "ddMMyy", "ddMMyyyy", "dd.MM.yy", "dd.MM.yyyy" },
                                       null, System.Globalization.DateTimeStyles.None, out DateTime dat);

                // DateTime.MinValue marks a failed parse and clears the days. Otherwise days =
                // date minus receipt date, which can be negative. Without a booking the difference
                // is taken against the date itself and gives 0.
                if (dat > DateTime.MinValue)
                    tageTxt.Text = (dat - (Buchung?.Belegdatum ?? dat)).Days.ToString();
                else
                    tageTxt.Text = string.Empty;
            }
        }

        private void CalculateProzBetr(bool vonProzentAusBetrErrechnen)
        {
            if (vonProzentAusBetrErrechnen)
            {
                decimal.TryParse(prozTxt.Text, out decimal proz);
                // Amount = |booking amount × percent / 100|, so a booking of -1000 at 2 % gives
                // 20.00. The absolute value keeps the discount positive for either sign of the
                // booking.
                betragTxt.Text = Math.Abs((Buchung?.Betrag ?? 0m) * (proz / 100)).ToString("N2");
            }
            else
            {
                decimal belBetr = Buchung?.Betrag ?? 0;
                decimal.TryParse(betragTxt.Text, out decimal betr);
                // Percent = |amount / booking amount × 100|, so 30 of 1000 gives 3.00. A zero
                // booking amount gives 0 instead of dividing by zero.
                prozTxt.Text = Math.Abs((belBetr == 0m ? 0m : betr / belBetr) * 100).ToString("N2");
            }
        }

        /// <summary>
        /// Wird ausgelöst wenn in dem Buchungsobject eine Eigenschaft geändert wurde
        /// </summary>
        private void buchung_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // Only Betrag and Belegdatum feed the derived fields. Percentage and days stay as
            // entered, and amount and date follow them.
            if (e.PropertyName == "Betrag")
            {
                CalculateProzBetr(true);
            }
            else if (e.PropertyName == "Belegdatum")
            {
                CalculateTageDatum(true);
            }
        }

        private void txts_KeyUp(object sender, KeyEventArgs e)
        {
        }

        private void txts_KeyDown(object sender, KeyEventArgs e)
        {
            // Before Init no key bindings exist, and every key is left to default handling.
            if (keys == null) return;

            // Return and the forward-jump key move to the next tab stop; on the last field they
            // hand focus back to the surrounding mask through JumpForward. The backward keys
            // mirror this with FirstField and JumpBackward.
            if (e.KeyCode == Keys.Return || e.KeyCode == keys.SprungVor)
            {
                if (sender == LastField)
                    OnJumpForward(EventArgs.Empty);
                else
                    ProcessTabKey(true);
            }
            else if (e.KeyCode == keys.SprungZurueck || e.KeyCode == keys.SprungZurueck2)
            {
                if (sender == FirstField)
                    OnJumpBackward(EventArgs.Empty);
                else
                    ProcessTabKey(false);
            }
        }

        private void txts_Enter(object sender, EventArgs e)
        {
            TextBox senderTb = sender as TextBox;

            // For editing, percentage and amount are shown as whole hundredths without a
            // separator, so 2.50 becomes 250. txts_Leave reverses this.
            if (senderTb == prozTxt || senderTb == betragTxt)
            {
                decimal.TryParse(senderTb.Text, out decimal val);
                senderTb.Text = (val * 100).ToString("0");
            }
            else if (senderTb == datumTxt)
            {
                DateTime.TryParseExact(senderTb.Text, new string[] { "ddMMyy", "ddMMyyyy", "dd.MM.yy", "dd.MM.yyyy" },
                                         null, System.Globalization.DateTimeStyles.None, out DateTime val);
                // The date is shown as compact ddMMyyyy while editing; an unparsable text becomes
                // empty.
                senderTb.Text = val == DateTime.MinValue ? string.Empty : val.ToString("ddMMyyyy");
            }
        }

        private void txts_Leave(object sender, EventArgs e)
        {
            TextBox senderTb = sender as TextBox;

            if (senderTb == prozTxt || senderTb == betragTxt)
            {
                decimal.TryParse(senderTb.Text, out decimal val);
                
                // A text with a comma is taken as the value itself, while a text without one is
                // read as hundredths, so 250 becomes 2.50. The edited field then drives the other:
                // leaving prozTxt recomputes the amount, and leaving betragTxt recomputes the
                // percentage.
                senderTb.Text = (senderTb.Text.Contains(",") ? val : val / 100).ToString("N2");
                CalculateProzBetr(senderTb == prozTxt);
            }
            
            else if (senderTb == datumTxt || senderTb == tageTxt)
            {
                if (senderTb == datumTxt)
                {
                    DateTime.TryParseExact(senderTb.Text, new string[] { "ddMMyy", "ddMMyyyy", "dd.MM.yy", "dd.MM.yyyy" },
                                             null, System.Globalization.DateTimeStyles.None, out DateTime val);
                    // The date is normalised back to dd.MM.yyyy, or emptied if it does not parse,
                    // before the days are computed from it.
                    senderTb.Text = val == DateTime.MinValue ? string.Empty : val.ToString("dd.MM.yyyy");
                }

                // Leaving the days field recomputes the date; leaving the date field recomputes
                // the days.
                CalculateTageDatum(senderTb == tageTxt);
            }
        }

        private void txts_MouseDownFirst(object sender, EventArgs e)
        {
            ((TextBox)sender).SelectAll();
        }

        /// <summary>
        /// Löst das JumpForward-Ereignis aus
        /// </summary>
        public virtual void OnJumpForward(EventArgs e)
        {
            JumpForward?.Invoke(this, e);
        }

        /// <summary>
        /// Löst das JumpBackward-Ereignis aus
        /// </summary>
        public virtual void OnJumpBackward(EventArgs e)
        {
            JumpBackward?.Invoke(this, e);
        }

        //------------------------------------------------------------
        #endregion Eventmethoden

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                // Assigning null through the properties detaches the PropertyChanged handler from
                // the booking.
                Konto = null;
                Buchung = null;
                keys = null;
            }

            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Vom Komponenten-Designer generierter Code

        private void InitializeComponent()
        {
            this.tageTxt = new ExtendedTextBoxControl();
            this.tageLb = new Label();
            this.datumLb = new Label();
            this.datumTxt = new ExtendedTextBoxControl();
            this.prozLb = new Label();
            this.prozTxt = new ExtendedTextBoxControl();
            this.betragLb = new Label();
            this.betragTxt = new ExtendedTextBoxControl();
            this.SuspendLayout();
            // 
            // tageTxt
            // 
            this.tageTxt.InfoText = null;
            this.tageTxt.Location = new Point(3, 16);
            this.tageTxt.Name = "tageTxt";
            this.tageTxt.Size = new Size(54, 20);
            this.tageTxt.TabIndex = 1;
            this.tageTxt.MouseDownFirst += new EventHandler(this.txts_MouseDownFirst);
            this.tageTxt.Enter += new EventHandler(this.txts_Enter);
            this.tageTxt.KeyDown += new KeyEventHandler(this.txts_KeyDown);
            this.tageTxt.KeyUp += new KeyEventHandler(this.txts_KeyUp);
            this.tageTxt.Leave += new EventHandler(this.txts_Leave);
            // 
            // tageLb
            // 
            this.tageLb.AutoSize = true;
            this.tageLb.Font = new Font("Microsoft Sans Serif", 8.25F, FontStyle.Bold, GraphicsUnit.Point, ((byte)(0)));
            this.tageLb.Location = new Point(3, 0);
            this.tageLb.Name = "tageLb";
            this.tageLb.Size = new Size(36, 13);
            this.tageLb.TabIndex = 0;
            this.tageLb.Text = "Tage";
            // 
            // datumLb
            // 
            this.datumLb.AutoSize = true;
            this.datumLb.Font = new Font("Microsoft Sans Serif", 8.25F, FontStyle.Bold, GraphicsUnit.Point, ((byte)(0)));
            this.datumLb.Location = new Point(63, 0);
            this.datumLb.Name = "datumLb";
            this.datumLb.Size = new Size(102, 13);
            this.datumLb.TabIndex = 2;
            this.datumLb.Text = "Skontierfähig bis";
            // 
            // datumTxt
            // 
            this.datumTxt.InfoText = null;
            this.datumTxt.Location = new Point(63, 16);
            this.datumTxt.Name = "datumTxt";
            this.datumTxt.Size = new Size(102, 20);
            this.datumTxt.TabIndex = 3;
            this.datumTxt.MouseDownFirst += new EventHandler(this.txts_MouseDownFirst);
            this.datumTxt.Enter += new EventHandler(this.txts_Enter);
            this.datumTxt.KeyDown += new KeyEventHandler(this.txts_KeyDown);
            this.datumTxt.KeyUp += new KeyEventHandler(this.txts_KeyUp);
            this.datumTxt.Leave += new EventHandler(this.txts_Leave);
            // 
            // prozLb
            // 
            this.prozLb.AutoSize = true;
            this.prozLb.Font = new Font("Microsoft Sans Serif", 8.25F, FontStyle.Bold, GraphicsUnit.Point, ((byte)(0)));
            this.prozLb.Location = new Point(171, 0);
            this.prozLb.Name = "prozLb";
            this.prozLb.Size = new Size(45, 13);
            this.prozLb.TabIndex = 4;
            this.prozLb.Text = "%-Satz";
            // 
            // prozTxt
            // 
            this.prozTxt.InfoText = null;
            this.prozTxt.Location = new Point(171, 16);
            this.prozTxt.Name = "prozTxt";
            this.prozTxt.Size = new Size(54, 20);
            this.prozTxt.TabIndex = 5;
            this.prozTxt.MouseDownFirst += new EventHandler(this.txts_MouseDownFirst);
            this.prozTxt.Enter += new EventHandler(this.txts_Enter);
            this.prozTxt.KeyDown += new KeyEventHandler(this.txts_KeyDown);
            this.prozTxt.KeyUp += new KeyEventHandler(this.txts_KeyUp);
            this.prozTxt.Leave += new EventHandler(this.txts_Leave);
            // 
            // betragLb
            // 
            this.betragLb.AutoSize = true;
            this.betragLb.Font = new Font("Microsoft Sans Serif", 8.25F, FontStyle.Bold, GraphicsUnit.Point, ((byte)(0)));
            this.betragLb.Location = new Point(231, 0);
            this.betragLb.Name = "betragLb";
            this.betragLb.Size = new Size(83, 13);
            this.betragLb.TabIndex = 6;
            this.betragLb.Text = "Skontobetrag";
            // 
            // betragTxt
            // 
            this.betragTxt.InfoText = null;
            this.betragTxt.Location = new Point(231, 16);
            this.betragTxt.Name = "betragTxt";
            this.betragTxt.Size = new Size(83, 20);
            this.betragTxt.TabIndex = 7;
            this.betragTxt.MouseDownFirst += new EventHandler(this.txts_MouseDownFirst);
            this.betragTxt.Enter += new EventHandler(this.txts_Enter);
            this.betragTxt.KeyDown += new KeyEventHandler(this.txts_KeyDown);
            this.betragTxt.KeyUp += new KeyEventHandler(this.txts_KeyUp);
            this.betragTxt.Leave += new EventHandler(this.txts_Leave);
            // 
            // SkontodatenVorgebenControl
            // 
            this.AutoScaleDimensions = new SizeF(6F, 13F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.Controls.Add(this.betragLb);
            this.Controls.Add(this.betragTxt);
            this.Controls.Add(this.prozLb);
            this.Controls.Add(this.prozTxt);
            this.Controls.Add(this.datumLb);
            this.Controls.Add(this.datumTxt);
            this.Controls.Add(this.tageLb);
            this.Controls.Add(this.tageTxt);
            this.Name = "SkontodatenVorgebenControl";
            this.Size = new Size(374, 61);
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion
    }
}
