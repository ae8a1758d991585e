/*
 * Shows and edits the end of the booking period (ZeitraumBis) held by the management object given
 * to Init, keeping it within the business year's begin and end dates. Typed text is checked by
 * CheckParseDate when the field is left or Return is pressed. Bad or out-of-range input is
 * reported and replaced by an accepted date, and SetDate writes both the text and
 * management.ZeitraumBis. Changes made elsewhere arrive through ZeitraumBisChanged and are shown,
 * while the selfChangedBis flag keeps the handler from reacting to this control's own writes. The
 * button opens ZeitraumBisForm to pick a date instead.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using Vallalia.Data;
using Vallalia.SelectInfo;

namespace Vallalia.Rechnungswesen.Maske
{
    public class ZeitraumBisControl : UserControl
    {
        #region Ereignisse
        //------------------------------------------------------------

        /// <summary>
        /// Das Ereignis wird ausgelöst wenn die Enter Taste gedrückt wurden.
        /// </summary>
        [Description("Das Ereignis wird ausgelöst wenn die Enter Taste gedrückt wurden.")]
        public event EventHandler KeyReturnPressed;

        //------------------------------------------------------------
        #endregion Ereignisse
        
        private IBuchungBaseManagement management = null;

        /// <summary>
        /// True while this control writes ZeitraumBis itself, so that management_ZeitraumBisChanged
        /// returns without overwriting the text.
        /// </summary>
        private bool selfChangedBis = false;

        #region Designervariablen

        private IContainer components = null;
        private ExtendedTextBoxControl dateTxt;
        private Button dateBn;
        private TableLayoutPanel tableLayoutPanel1;

        #endregion Designervariablen

        #region Konstruktoren
        //------------------------------------------------------------

        public ZeitraumBisControl()
        {
            InitializeComponent();
        }

        public void Init(IBuchungBaseManagement management)
        {
            if (management == null)
                throw new ArgumentNullException("management");

            this.management = management;
            // This subscription is removed again in Dispose.
            this.management.ZeitraumBisChanged += management_ZeitraumBisChanged;

            // With isInit set, the text is not parsed and no messages are shown.
            CheckParseDate(true);
        }

        //------------------------------------------------------------
        #endregion Konstruktoren


        #region Eventmethoden
        //------------------------------------------------------------

        private void dateTxt_MouseDownFirst(object sender, EventArgs e)
        {
            dateTxt.SelectAll();
        }

        private void dateTxt_Enter(object sender, EventArgs e)
        {
            if (string.IsNullOrEmpty(dateTxt.Text))
                return;

            // A valid date is switched to compact ddMMyyyy for typing; an unparsable text is left
            // unchanged.
            if (DateTime.TryParseExact(dateTxt.Text, new string[] { "ddMMyyyy", "ddMMyy", "dd.MM.yyyy", "dd.MM.yy" },
                                       null, System.Globalization.DateTimeStyles.None, out DateTime dt))
                dateTxt.Text = dt.ToString("ddMMyyyy");
        }

        private void dateTxt_Leave(object sender, EventArgs e)
        {
            CheckParseDate(false);
        }

        private void dateTxt_KeyUp(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Return)
            {
                CheckParseDate(false);
                // Listeners learn of Return only after the period end has been checked and stored.
                e.Handled = true;
                OnKeyReturnPressed(EventArgs.Empty);
            }
        }

        private void CheckParseDate(bool isInit)
        {
            if (management == null)
                return;

            if (management.Wirtschaftsjahr == null)
            {
                // Without a business year there is no valid range. The field is cleared and
                // ZeitraumBis is set to DateTime.MinValue, with the flag raised so that the change
                // handler ignores it.
                selfChangedBis = true;
                dateTxt.Text = string.Empty;
                management.ZeitraumBis = DateTime.MinValue;
                selfChangedBis = false;
                return;
            }
            else if (string.IsNullOrEmpty(dateTxt.Text))
            {
                // An empty field defaults to the last day of the business year.
                SetDate(management.Wirtschaftsjahr.Endedatum);
                return;
            }

            DateTime dat = DateTime.MinValue;
            // Fallback for rejected input: the current ZeitraumBis if it lies inside the business
            // year, otherwise the year's end date.
            DateTime akzeptiertBis = management.ZeitraumBis < management.Wirtschaftsjahr.Beginndatum ||
                                     management.ZeitraumBis > management.Wirtschaftsjahr.Endedatum ?
                                     management.Wirtschaftsjahr.Endedatum :
                                     management.ZeitraumBis;

            // Jetzt mal Zahlenrotze zu einem Datum konvertieren und auf gültigkeit prüfen
            if (!isInit && !DateTime.TryParseExact(dateTxt.Text, new string[] { "ddMMyyyy", "ddMMyy", "dd.MM.yyyy", "dd.MM.yy" },
                                                   null, System.Globalization.DateTimeStyles.None, out dat))
            {
                MessageBox.Show(this, "Ungültiges Datum angegeben !", "Prüfen Eingabedatum", MessageBoxButtons.OK, MessageBoxIcon.Information);
                SetDate(akzeptiertBis);
                return;
            }

            // Prüfen ob das gewählte Datum in das Wirtschaftsjahr fällt
            if (dat < management.Wirtschaftsjahr.Beginndatum || dat > management.Wirtschaftsjahr.Endedatum)
            {
                // During Init no text is parsed, so dat stays DateTime.MinValue and lies below the
                // year's begin date unless that is MinValue too. The field then takes the fallback
                // date without a message.
                if (!isInit)
                    MessageBox.Show(this, "Sie können nur den Zeitraum von " + management.Wirtschaftsjahr.Beginndatum.ToString("dd.MM.yyyy") +
                                          " bis " + management.Wirtschaftsjahr.Endedatum.ToString("dd.MM.yyyy") + " bebuchen !",
                                          "Prüfen Eingabedatum", MessageBoxButtons.OK, MessageBoxIcon.Information);
                SetDate(akzeptiertBis);
                return;
            }

            // Datum anzeigen und setzen
            SetDate(dat);
        }

        private void SetDate(DateTime dt)
        {
            // Text and ZeitraumBis are set together under selfChangedBis, so the resulting change
            // notification does not rewrite the field.
            selfChangedBis = true;
            dateTxt.Text = dt.ToString("dd.MM.yyyy");
            management.ZeitraumBis = dt;
            selfChangedBis = false;
        }

        /// <summary>
        /// Löst das KeyReturnPressed-Ereignis aus.
        /// </summary>
        protected virtual void OnKeyReturnPressed(EventArgs e)
        {
            if (KeyReturnPressed != null)
                KeyReturnPressed(this, e);
        }

        /// <summary>
        /// Wird ausgelöst wenn im manager der Wert des ZeitraumBis geändert wird. Kontrolle und Anzeige werden aktualisiert.
        /// </summary>
        private void management_ZeitraumBisChanged(object sender, EventArgs e)
        {
            if (selfChangedBis)
                return;

            // DateTime.MinValue stands for no date and gives an empty field. If a business year is
            // present, an empty result is replaced by the year's end date through SetDate.
            dateTxt.Text = management.ZeitraumBis == DateTime.MinValue ? string.Empty : management.ZeitraumBis.ToString("dd.MM.yyyy");

            if (string.IsNullOrEmpty(dateTxt.Text) && management != null && management.Wirtschaftsjahr != null)
            {
                SetDate(management.Wirtschaftsjahr.Endedatum);
                return;
            }
        }

        private void dateBn_Click(object sender, EventArgs e)
        {
            using (ZeitraumBisForm inp = new ZeitraumBisForm(management))
            {
                if (inp.ShowDialog(this) == DialogResult.OK)
                {
                    // Written without selfChangedBis, so the change handler is not suppressed and
                    // can show the chosen date.
                    management.ZeitraumBis = inp.SelectedDate;
                    OnKeyReturnPressed(EventArgs.Empty);
                }
            }
        }

        private void mc_DateSelected(object sender, DateRangeEventArgs e)
        {
            MonthCalendar mc = sender as MonthCalendar;

            // The IsDisposed check keeps a calendar that was already closed from setting the date
            // or being disposed twice. The first selected day becomes ZeitraumBis.
            if (mc != null && !mc.IsDisposed)
            {
                management.ZeitraumBis = e.Start;
                OnKeyReturnPressed(EventArgs.Empty);
                mc.Dispose();
            }
        }

        private void mc_Leave(object sender, EventArgs e)
        {
            MonthCalendar mc = sender as MonthCalendar;

            if (mc != null && !mc.IsDisposed)
                mc.Dispose();
        }

        //------------------------------------------------------------
        #endregion Eventmethoden

        protected override void Dispose(bool disposing)
        {
            if (disposing && management != null)
            {
                // Unhooking keeps the management object from calling into this disposed control.
                management.ZeitraumBisChanged -= management_ZeitraumBisChanged;
                management = null;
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
            this.dateTxt = new ExtendedTextBoxControl();
            this.dateBn = new Button();
            this.tableLayoutPanel1 = new TableLayoutPanel();
            this.tableLayoutPanel1.SuspendLayout();
            this.SuspendLayout();
            // 
            // dateTxt
            // 
            this.dateTxt.Dock = DockStyle.Fill;
            this.dateTxt.InfoText = null;
            this.dateTxt.Location = new Point(2, 2);
            this.dateTxt.Margin = new Padding(2);
            this.dateTxt.Name = "dateTxt";
            this.dateTxt.Size = new Size(208, 20);
            this.dateTxt.TabIndex = 0;
            this.dateTxt.MouseDownFirst += new EventHandler(this.dateTxt_MouseDownFirst);
            this.dateTxt.Enter += new EventHandler(this.dateTxt_Enter);
            this.dateTxt.KeyUp += new KeyEventHandler(this.dateTxt_KeyUp);
            this.dateTxt.Leave += new EventHandler(this.dateTxt_Leave);
            // 
            // dateBn
            // 
            this.dateBn.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            this.dateBn.Location = new Point(213, 1);
            this.dateBn.Margin = new Padding(1);
            this.dateBn.Name = "dateBn";
            this.dateBn.Size = new Size(30, 23);
            this.dateBn.TabIndex = 1;
            this.dateBn.Text = "...";
            this.dateBn.UseVisualStyleBackColor = true;
            this.dateBn.Click += new EventHandler(this.dateBn_Click);
            // 
            // tableLayoutPanel1
            // 
            this.tableLayoutPanel1.AutoSize = true;
            this.tableLayoutPanel1.AutoSizeMode = AutoSizeMode.GrowAndShrink;
            this.tableLayoutPanel1.ColumnCount = 3;
            this.tableLayoutPanel1.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 100F));
            this.tableLayoutPanel1.ColumnStyles.Add(new ColumnStyle());
            this.tableLayoutPanel1.ColumnStyles.Add(new ColumnStyle());
            this.tableLayoutPanel1.Controls.Add(this.dateTxt, 0, 0);
            this.tableLayoutPanel1.Controls.Add(this.dateBn, 1, 0);
            this.tableLayoutPanel1.Dock = DockStyle.Top;
            this.tableLayoutPanel1.Location = new Point(0, 0);
            this.tableLayoutPanel1.Name = "tableLayoutPanel1";
            this.tableLayoutPanel1.RowCount = 1;
            this.tableLayoutPanel1.RowStyles.Add(new RowStyle());
            this.tableLayoutPanel1.RowStyles.Add(new RowStyle(SizeType.Absolute, 25F));
            this.tableLayoutPanel1.Size = new Size(244, 25);
            this.tableLayoutPanel1.TabIndex = 3;
            // 
            // ZeitraumBisControl
            // 
            this.AutoScaleDimensions = new SizeF(6F, 13F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.Controls.Add(this.tableLayoutPanel1);
            this.Name = "ZeitraumBisControl";
            this.Size = new Size(244, 34);
            this.tableLayoutPanel1.ResumeLayout(false);
            this.tableLayoutPanel1.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion
    }
}
