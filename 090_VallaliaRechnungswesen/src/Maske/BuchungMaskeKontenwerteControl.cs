/*
 * Shows, inside a booking mask, two rows of figures for an account (Konto) and its counter-account
 * (GKonto): number, description, type, movement, balance, open-item balance and the difference
 * between those two balances, plus an optional row for cost centre and cost unit. Callers call
 * Init with a management object first, then assign Konto, GKonto, Buchung and the
 * OposKonto/OposGKonto values. Most labels are filled by data bindings whose Format handlers look
 * up display text through that management object. Setting any of these properties or a CanShow
 * flag recomputes the hand cursors, and clicks on enabled labels raise ShowKontoStamm,
 * ShowKontoBlatt or ShowKontoOpos with the clicked account's id. A timer delays the "Wird
 * ermittelt ..." panel so that short loads do not flash it.
 */
using Vallalia.BusinessObjects;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace Vallalia.Rechnungswesen.Maske
{
    [Description("Steuerelement für die Anzeige der akt. Salden der gesetzten Konten in der Buchungsmaske")]
    public partial class BuchungMaskeKontenwerteControl : UserControl
    {
        #region Events

        /// <summary>
        /// Raised from kontenNrBezsTxts_Click for a click on a number or description label;
        /// handlers receive the id of the clicked side's account.
        /// </summary>
        [Description("Das Ereignis wird ausgelöst wenn auf ein Konto geklickt wird und CanShowKontenstamm true ist")]
        public event EventHandler<ShowKontoEventArgs> ShowKontoStamm;

        /// <summary>
        /// Raised from kontoBewegungLbs_Click when the movement label of a side that has an account
        /// is clicked.
        /// </summary>
        [Description("Das Ereignis wird ausgelöst wenn auf ein Konto geklickt wird und CanShowKontenblatt true ist")]
        public event EventHandler<ShowKontoEventArgs> ShowKontoBlatt;

        /// <summary>
        /// Raised from kontoSaldoOposLbs_Click, and only when IsOposEnabled holds for the clicked
        /// side.
        /// </summary>
        [Description("Das Ereignis wird ausgelöst wenn auf ein Konto geklickt wird und CanShowOpos true ist")]
        public event EventHandler<ShowKontoEventArgs> ShowKontoOpos;

        #endregion Events

        #region Fields
        /// <summary>
        /// Set by Init and used by the Format handlers for account and cost-centre text whenever an
        /// id is nonzero; cleared again in Dispose.
        /// </summary>
        IBuchungBaseManagement management;
        bool canShowKontenstamm;
        bool canShowKontenblatt;
        bool canShowOpos;
        /// <summary>
        /// Last values given to OposKonto and OposGKonto, kept exactly as passed, including null.
        /// </summary>
        decimal? oposKonto;
        decimal? oposGKonto;        
        /// <summary>
        /// Backing flag for LoadingView; the timer tick reads it to decide whether the loading
        /// panel is shown.
        /// </summary>
        bool loadingView;
		#endregion Fields
		#region Constructors

		public BuchungMaskeKontenwerteControl()
		{
			// Must run before CreateBinding, which attaches bindings to the labels created here.
			this.InitializeComponent();
			this.CreateBinding();
            // The cost-centre and cost-unit row is hidden until a caller turns it on.
            this.VisibleKostenstelleTraeger = false;
            // Going through the property stops the timer and hides the loading panel, which would
            // otherwise be visible after InitializeComponent.
            this.LoadingView = false;
		}

		#endregion Constructors

		#region Protected Methods

		protected override void OnLoad(EventArgs e)
		{
			base.OnLoad(e);

			// Skipped in design mode; at run time both account sources are reset so their Format
			// handlers run again with whatever Init and the setters have supplied by load time.
			if (!this.DesignMode)
			{
				this.kontoBindingSource.ResetBindings(false);
				this.gkontoBindingSource.ResetBindings(false);
			}
		}

        #region Konto

        /// <summary>
        /// Setting true restarts the timer, so the panel appears only after one full interval (400
        /// ms) and only if the flag is still true at the tick. Setting false stops the timer and
        /// hides the panel at once. Example: true, then false 150 ms later, and the panel is never
        /// shown.
        /// </summary>
        [Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public bool LoadingView
        {
			get
			{
				return this.loadingView;
			}
			set
			{
				this.loadingView = value;
                if (value)
                {
                    // Stopping first makes each true assignment begin a fresh interval.
                    this.loadingViewTimer.Stop();
                    this.loadingViewTimer.Start();
                }
                else
                {
                    this.loadingViewTimer.Stop();
                    this.loadingPanel.Visible = value;
                }
            }
		}


		/// <summary>
		/// Returns null while the source holds only the Kontowert type.
		/// </summary>
		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public Kontowert Konto
		{
			get
			{
				return this.kontoBindingSource.DataSource as Kontowert;
			}
			set
			{
				if (value == null)
				{
					// A null account is replaced by the type itself, so the bindings keep working
					// and their Format handlers find no Kontowert and show empty text.
					this.kontoBindingSource.DataSource = typeof(Kontowert);
				}
				else
				{
					this.kontoBindingSource.DataSource = value;
				}
				
				// Reset to black on every assignment so that red from a previous account does not
				// stay.
				this.kontoSaldoTxt.ForeColor = Color.Black;
				Konto konto;
				// Red only when all of these hold: management set, value present, Saldo below
				// zero, the account found by CheckLoadKonten, and that account a Sachkonto with
				// Funktion Aktiv. Example: Saldo -250 on such an active Sachkonto turns red; the
				// same Saldo on an account that is not a Sachkonto stays black.
				if (this.management != null &&
					value != null &&								// Wert
					value.Saldo < 0 &&								// Saldo negativ
					this.management.CheckLoadKonten(new long[] { value.KontoId }, false).TryGetValue(value.KontoId, out konto) &&	// Konten ermitteln
					konto as Sachkonto != null && (konto as Sachkonto).Funktion == Kontenfunktionen.Aktiv)											// Sachkonto  !!AKTIVKONTO!!
				{
					this.kontoSaldoTxt.ForeColor = Color.Red;
				}

				// The cursors depend on whether Konto is set, so they are recomputed after every
				// change.
				this.SetCursors();
			}
		}

		/// <summary>
		/// Same rules as Konto for the counter-account side, driving gkontoSaldoTxt's colour and
		/// the gkonto cursors.
		/// </summary>
		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public Kontowert GKonto
		{
			get
			{
				return this.gkontoBindingSource.DataSource as Kontowert;
			}
			set
			{
				if (value == null)
				{
					this.gkontoBindingSource.DataSource = typeof(Kontowert);
				}
				else
				{
					this.gkontoBindingSource.DataSource = value;
				}

				this.gkontoSaldoTxt.ForeColor = Color.Black;
				Konto konto;
				if (this.management != null &&
					value != null &&								// Wert vorhanden
					value.Saldo < 0 &&								// Saldo negativ
					this.management.CheckLoadKonten(new long[] { value.KontoId }, false).TryGetValue(value.KontoId, out konto) &&		// Konten ermitteln
					konto as Sachkonto != null && (konto as Sachkonto).Funktion == Kontenfunktionen.Aktiv)												// Gegenkonto  Sachkonto !!AKTIVKONTO!!
				{
					this.gkontoSaldoTxt.ForeColor = Color.Red;
				}

                this.SetCursors();
			}
		}
        #endregion Konto
        #region OPOS
        /// <summary>
        /// Stores the open-item balance and writes the OPOS and Differenz labels of the Konto side
        /// directly, without bindings. Assign it after Konto, because the account lookup and the
        /// difference both use the current Konto.
        /// </summary>
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public decimal? OposKonto
        {
            get
            {
                return this.oposKonto;
            }
            set
            {
                // Konto
                Konto konto = null;
                // The account is looked up only for its AnzeigeOpos flag and Typ; if Konto or
                // management is missing, konto stays null.
                if (this.Konto != null && this.management != null)
                {
                    this.management.CheckLoadKonten(new long[] { this.Konto.KontoId }, false).TryGetValue(this.Konto.KontoId, out konto);
                }

                this.oposKonto = value;

                // A value is shown with two decimals; null shows 0.00 when the account is marked
                // AnzeigeOpos, and empty text otherwise.
                this.kontoSaldoOposLb.Text = value.HasValue ? value.Value.ToString("N2") : konto != null && konto.AnzeigeOpos ? 0.ToString("N2") : string.Empty;

                // Example: OPOS 100 and Saldo 80 on a Kreditor give 20.00. A Debitor adds instead,
                // so OPOS 100 with Saldo -80 gives 20.00. Any other or unknown type subtracts like
                // the Kreditor branch. The label is empty when value or Konto is null.
                if (konto != null && konto.Typ == KontenTypen.Kreditor)
                {
                    this.kontoDifferenzLb.Text = value.HasValue && this.Konto != null ? (value.Value - this.Konto.Saldo).ToString("N2") : string.Empty;
                }
                else if (konto != null && konto.Typ == KontenTypen.Debitor)
                {
                    this.kontoDifferenzLb.Text = value.HasValue && this.Konto != null ? (value.Value + this.Konto.Saldo).ToString("N2") : string.Empty;
                }
                else
                {
                    this.kontoDifferenzLb.Text = value.HasValue && this.Konto != null ? (value.Value - this.Konto.Saldo).ToString("N2") : string.Empty;
                }

                this.SetCursors();
            }
        }

        /// <summary>
        /// Mirror of OposKonto for the counter-account, writing gkontoSaldoOposLb and
        /// gkontoDifferenzLb; assign it after GKonto.
        /// </summary>
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public decimal? OposGKonto
        {
            get
            {
                return this.oposGKonto;
            }
            set
            {
                // Konto
                Konto gkonto = null;
                if (this.GKonto != null && this.management != null)
                {
                    this.management.CheckLoadKonten(new long[] { this.GKonto.KontoId }, false).TryGetValue(this.GKonto.KontoId, out gkonto);
                }

                this.oposGKonto = value;

                this.gkontoSaldoOposLb.Text = value.HasValue ? value.Value.ToString("N2") : gkonto != null && gkonto.AnzeigeOpos ? 0.ToString("N2") : string.Empty;

                if (gkonto != null && gkonto.Typ == KontenTypen.Kreditor)
                {
                    this.gkontoDifferenzLb.Text = value.HasValue && this.GKonto != null ? (value.Value - this.GKonto.Saldo).ToString("N2") : string.Empty;
                }
                else if (gkonto != null && gkonto.Typ == KontenTypen.Debitor)
                {
                    this.gkontoDifferenzLb.Text = value.HasValue && this.GKonto != null ? (value.Value + this.GKonto.Saldo).ToString("N2") : string.Empty;
                }
                else
                {
                    this.gkontoDifferenzLb.Text = value.HasValue && this.GKonto != null ? (value.Value - this.GKonto.Saldo).ToString("N2") : string.Empty;
                }

                this.SetCursors();
            }
        }
        #endregion OPOS
        /// <summary>
        /// Holds the booking whose Betrag, cost centre and cost unit feed the bound labels; the
        /// getter returns null while only the type is set.
        /// </summary>
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public BuchungBilanz Buchung
        {
            get
            {
                return this.buchungBindingSource.DataSource as BuchungBilanz;
            }
            set
            {
                // The handler is detached from the outgoing booking first; otherwise that
                // booking's changes would keep resetting this control's bindings, and the
                // subscription would keep the control referenced.
                if (this.Buchung != null)
                {
                    this.Buchung.PropertyChanged -= this.buchung_PropertyChanged;
                }

                if (value == null)
                {
                    this.buchungBindingSource.DataSource = typeof(BuchungBilanz);
                }
                else
                {
                    this.buchungBindingSource.DataSource = value;
                }

                if (this.Buchung != null)
                {
                    // Any property change on the booking resets buchungBindingSource, so all
                    // movement and cost labels are reformatted, not only the changed one.
                    this.Buchung.PropertyChanged += this.buchung_PropertyChanged;
                }
            }
        }

        /// <summary>
        /// Enables clicks on the number and description labels; SetCursors makes the hand cursor
        /// follow at once.
        /// </summary>
        [Description("Legt fest ob die Kontenstamdmaten aufgerufen werden können")]
        [DefaultValue(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
        public bool CanShowKontenstamm
        {
            get
            {
                return this.canShowKontenstamm;
            }
            set
            {
                this.canShowKontenstamm = value;
                this.SetCursors();
            }
        }

        /// <summary>
        /// Gates ShowKontoBlatt clicks on the two movement labels.
        /// </summary>
        [Description("Legt fest ob die Kontenstammdaten aufgerufen werden können")]
        [DefaultValue(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
        public bool CanShowKontenblatt
        {
            get
            {
                return this.canShowKontenblatt;
            }
            set
            {
                this.canShowKontenblatt = value;
                this.SetCursors();
            }
        }
        /// <summary>
        /// Only one of several conditions checked by IsOposEnabled; on its own it does not enable
        /// OPOS clicks.
        /// </summary>
        [Description("Legt fest ob die OPOSe aufgerufen werden können")]
        [DefaultValue(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
        public bool CanShowOpos
        {
            get
            {
                return this.canShowOpos;
            }
            set
            {
                this.canShowOpos = value;
                this.SetCursors();
            }
        }

        /// <summary>
        /// Stored only as the visibility of solmerexKtrPanel, so there is no separate field.
        /// </summary>
        [Description("Ob Kostenstellen-/träger ebenfalls angezeigt werden sollen")]
        [DefaultValue(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
        public bool VisibleKostenstelleTraeger
        {
            get { return this.solmerexKtrPanel.Visible; }
            set { this.solmerexKtrPanel.Visible = value; }
        }

        #endregion Protected Methods

        #region Private Methods

        /// <summary>
        /// The sources start with type data sources so bindings can be added before any real object
        /// exists; BeginInit and EndInit bracket the additions.
        /// </summary>
        private void CreateBinding()
		{
			this.kontoBindingSource.DataSource = typeof(Kontowert);
			this.gkontoBindingSource.DataSource = typeof(Kontowert);
			this.buchungBindingSource.DataSource = typeof(BuchungBilanz);

			((ISupportInitialize)this.kontoBindingSource).BeginInit();
			((ISupportInitialize)this.gkontoBindingSource).BeginInit();
			((ISupportInitialize)this.buchungBindingSource).BeginInit();

			this.kontoNrTxt.DataBindings.Add("Text", this.kontoBindingSource, "KontoId", true).Format += this.kontoNrBinding_Format;
			this.gkontoNrTxt.DataBindings.Add("Text", this.gkontoBindingSource, "KontoId", true).Format += this.kontoNrBinding_Format;
			this.kontoBezTxt.DataBindings.Add("Text", this.kontoBindingSource, "KontoId", true).Format += this.kontoBezBinding_Format;
			this.gkontoBezTxt.DataBindings.Add("Text", this.gkontoBindingSource, "KontoId", true).Format += this.kontoBezBinding_Format;
			// The type and balance labels bind KontoId only so they are refreshed together with
			// the source; their handlers read the whole Kontowert from the binding's source
			// instead of the bound value.
			this.kontoTypLb.DataBindings.Add("Text", this.kontoBindingSource, "KontoId", true).Format += this.typBinding_Format;
			this.gkontoTypLb.DataBindings.Add("Text", this.gkontoBindingSource, "KontoId", true).Format += this.typBinding_Format;

			// Both movement labels bind the same Betrag; the two handlers differ in which side of
			// the booking they total.
			this.kontoBewegungLb.DataBindings.Add("Text", this.buchungBindingSource, "Betrag", true).Format += this.bewegungKontoBinding_Format;
			this.gkontoBewegungLb.DataBindings.Add("Text", this.buchungBindingSource, "Betrag", true).Format += this.bewegungGKontoBinding_Format;
			this.kontoSaldoTxt.DataBindings.Add("Text", this.kontoBindingSource, "KontoId", true).Format += this.saldoBinding_Format;
			this.gkontoSaldoTxt.DataBindings.Add("Text", this.gkontoBindingSource, "KontoId", true).Format += this.saldoBinding_Format;

            // The number and description labels for cost centre and cost unit share one pair of
            // handlers, one passing false and the other true to GetDisplayKostenstelleTraeger.
            this.solmerexNrTxt.DataBindings.Add("Text", this.buchungBindingSource, "KostenstelleId", true).Format += this.solmerexKtrNrBinding_Format;
            this.ktrNrTxt.DataBindings.Add("Text", this.buchungBindingSource, "KostentraegerId", true).Format += this.solmerexKtrNrBinding_Format;
            this.solmerexBezTxt.DataBindings.Add("Text", this.buchungBindingSource, "KostenstelleId", true).Format += this.solmerexKtrBezBinding_Format;
            this.ktrBezTxt.DataBindings.Add("Text", this.buchungBindingSource, "KostentraegerId", true).Format += this.solmerexKtrBezBinding_Format;

            ((ISupportInitialize)this.kontoBindingSource).EndInit();
			((ISupportInitialize)this.gkontoBindingSource).EndInit();
			((ISupportInitialize)this.buchungBindingSource).EndInit();
		}

		/// <summary>
		/// Counterpart to CreateBinding, called from Dispose; both lists must name the same
		/// fourteen labels so that no binding is left behind.
		/// </summary>
		private void RemoveBindings()
		{
			this.kontoNrTxt.DataBindings.Clear();
			this.gkontoNrTxt.DataBindings.Clear();
			this.kontoBezTxt.DataBindings.Clear();
			this.gkontoBezTxt.DataBindings.Clear();
			this.kontoTypLb.DataBindings.Clear();
			this.gkontoTypLb.DataBindings.Clear();

			this.kontoBewegungLb.DataBindings.Clear();
			this.gkontoBewegungLb.DataBindings.Clear();
			this.kontoSaldoTxt.DataBindings.Clear();
			this.gkontoSaldoTxt.DataBindings.Clear();

            this.solmerexNrTxt.DataBindings.Clear();
            this.ktrNrTxt.DataBindings.Clear();
            this.solmerexBezTxt.DataBindings.Clear();
            this.ktrBezTxt.DataBindings.Clear();
        }

        /// <summary>
        /// Initialisiert das Steuerelement.
        /// </summary>
        /// <param name="management">Das Management</param>
        /// <param name="buchungstyp">Der Buchungstyp</param>
        /// <param name="showSaldoBewegungOpos">true wenn die Saldo / Bewegung / Opos Maske angezeigt wird</param>
        public void Init(IBuchungBaseManagement management, BuchungBilanzTypen buchungstyp, bool? showSaldoBewegungOpos)
		{
			// A null management is rejected here because the Format handlers call into it whenever
			// an id is nonzero.
			if (management == null)
			{
				throw new ArgumentNullException("management");
			}

			this.management = management;

			// Ausrichtung Konto von Links nach Rechts / Rechts nach Links (bei Kontenplan)
			if (this.management.Wirtschaftsjahr.Kontenplan == null ||								// Kontenrahmen oder
				this.management.Wirtschaftsjahr.Kontenplan.Typ == KontenplanTypen.Kontenrahmen)		// Kontenrahmen
			{
				this.kontoNrLb.TextAlign = ContentAlignment.MiddleLeft;
				this.kontoNrTxt.TextAlign = ContentAlignment.MiddleLeft;
				this.gkontoNrTxt.TextAlign = ContentAlignment.MiddleLeft;

                this.solmerexNrLb.TextAlign = ContentAlignment.MiddleLeft;
                this.solmerexNrTxt.TextAlign = ContentAlignment.MiddleLeft;
                this.ktrNrLb.TextAlign = ContentAlignment.MiddleLeft;
                this.ktrNrTxt.TextAlign = ContentAlignment.MiddleLeft;
            }
			else
			{
				// Every other Kontenplan type right-aligns the header and value labels of all four
				// number columns.
				this.kontoNrLb.TextAlign = ContentAlignment.MiddleRight;
				this.kontoNrTxt.TextAlign = ContentAlignment.MiddleRight;
				this.gkontoNrTxt.TextAlign = ContentAlignment.MiddleRight;

                this.solmerexNrLb.TextAlign = ContentAlignment.MiddleRight;
                this.solmerexNrTxt.TextAlign = ContentAlignment.MiddleRight;
                this.ktrNrLb.TextAlign = ContentAlignment.MiddleRight;
                this.ktrNrTxt.TextAlign = ContentAlignment.MiddleRight;
            }

			// Null shows the Saldo and Bewegung panels and lets IsFibuMaskeAktiv decide on OPOS
			// and Differenz; true or false sets all four panels alike. Example: null with the Fibu
			// mask inactive shows Saldo and Bewegung and hides OPOS and Differenz.
			this.saldoPanel.Visible = this.bewegungPanel.Visible = showSaldoBewegungOpos?? true;
			this.saldoOposPanel.Visible = this.differenzPanel.Visible = showSaldoBewegungOpos?? this.management.IsFibuMaskeAktiv;

			// The value labels take the background colour that BuchungUtils assigns to the booking
			// type.
			this.SetKontoBackColors(BuchungUtils.GetTypBackColor(buchungstyp));

			this.Refresh();
		}

		/// <summary>
		/// The hand cursor mirrors the conditions the click handlers check, so a label looks
		/// clickable only when a click would raise an event.
		/// </summary>
		private void SetCursors()
		{
			this.kontoNrTxt.Cursor = !this.CanShowKontenstamm || this.Konto == null ? Cursors.Default : Cursors.Hand;
			this.kontoBezTxt.Cursor = !this.CanShowKontenstamm || this.Konto == null ? Cursors.Default : Cursors.Hand;
			this.kontoBewegungLb.Cursor = !this.CanShowKontenblatt || this.Konto == null ? Cursors.Default : Cursors.Hand;
			this.kontoSaldoOposLb.Cursor = !IsOposEnabled(this.Konto) ? Cursors.Default : Cursors.Hand;

			this.gkontoNrTxt.Cursor = !this.CanShowKontenstamm || this.GKonto == null ? Cursors.Default : Cursors.Hand;
			this.gkontoBezTxt.Cursor = !this.CanShowKontenstamm || this.GKonto == null ? Cursors.Default : Cursors.Hand;
			this.gkontoBewegungLb.Cursor = !this.CanShowKontenblatt || this.GKonto == null ? Cursors.Default : Cursors.Hand;
			this.gkontoSaldoOposLb.Cursor = !IsOposEnabled(this.GKonto) ? Cursors.Default : Cursors.Hand;
		}

		/// <summary>
		/// True only with CanShowOpos set, a nonzero account id, a management object whose
		/// IsFibuMaskeAktiv is set, and an account found by CheckLoadKonten with AnzeigeOpos. Used
		/// both for the cursors and for the clicks.
		/// </summary>
		private bool IsOposEnabled(Kontowert wert)
		{
			if (!this.CanShowOpos || wert == null || wert.KontoId == 0 ||
				this.management == null || !this.management.IsFibuMaskeAktiv)
			{
				return false;
			}

			// Konto
			Konto konto = null;
			var isValid = this.management.CheckLoadKonten(new long[] { wert.KontoId }, false).TryGetValue(wert.KontoId, out konto);
			// konto is read only when the lookup succeeded, because && short-circuits.
			return isValid && konto.AnzeigeOpos;
		}

		/// <summary>
		/// Resets all three sources so every Format handler runs again with current data; call it
		/// after values inside the assigned objects change.
		/// </summary>
		public void RefreshView()
		{
			this.kontoBindingSource.ResetBindings(false);
			this.gkontoBindingSource.ResetBindings(false);
            this.buchungBindingSource.ResetBindings(false);
		}
		#region Events

		/// <summary>
		/// Formatiert die Anzeige der KontoId in der Textbox für das Konto
		/// </summary>
		private void kontoNrBinding_Format(object sender, ConvertEventArgs e)
		{
			// Only long values are replaced; any other value passes through unchanged.
			if (e.Value is long)
			{
				var kontoId = (long)e.Value;

				// Id 0 means no account and shows empty text; kontoNrBinding_Format passes false
				// and kontoBezBinding_Format passes true to GetDisplayKonto for the same id.
				e.Value = kontoId == 0 ? string.Empty : this.management.GetDisplayKonto(kontoId, false);
			}
		}

		/// <summary>
		/// Formatiert die Anzeige der KontoId in der Textbox für die Bezeichnung
		/// </summary>
		private void kontoBezBinding_Format(object sender, ConvertEventArgs e)
		{
			if (e.Value is long)
			{
				var kontoId = (long)e.Value;

				e.Value = kontoId == 0 ? string.Empty : this.management.GetDisplayKonto(kontoId, true);
			}
		}

		/// <summary>
		/// Formatiert die Anzeige des Typs in der Textbox für den Typ
		/// </summary>
		private void typBinding_Format(object sender, ConvertEventArgs e)
		{
			// The bound value is ignored. The Kontowert comes from the BindingSource behind the
			// binding, so a source holding only the type yields empty text.
			var kontoWert = ((sender as Binding).DataSource as BindingSource).DataSource as Kontowert;
			if (kontoWert != null)
			{
				// The type text also depends on the current Buchung, which is passed along.
				e.Value = BuchungUtils.GetKontoTypText(this.management, this.Buchung, kontoWert.KontoId, false);
			}
			else
			{
				e.Value = string.Empty;
			}
		}

		/// <summary>
		/// Formatiert die Anzeige der Bewegung
		/// </summary>
		private void bewegungKontoBinding_Format(object sender, ConvertEventArgs e)
		{
			var buch = ((sender as Binding).DataSource as BindingSource).DataSource as BuchungBilanz;
			// A KontoId of 0 or below shows empty text, as does a source holding only the type.
			if (buch != null && buch.KontoId > 0)
			{
				e.Value = this.GetBewegung(buch, true).ToString("N2");
			}
			else
			{
				e.Value = string.Empty;
			}
		}

		private void bewegungGKontoBinding_Format(object sender, ConvertEventArgs e)
		{
			var buch = ((sender as Binding).DataSource as BindingSource).DataSource as BuchungBilanz;
			if (buch != null && buch.GKontoId > 0)
			{
				e.Value = this.GetBewegung(buch, false).ToString("N2");
			}
			else
			{
				e.Value = string.Empty;
			}
		}

		/// <summary>
		/// Splits the booking into separate postings with CreateBuchungenSeparat, drops those
		/// without an account, builds T-accounts, and sums Soll minus Haben over every T-account
		/// that matches the booking's KontoId or GKontoId. Example: Soll 150 and Haben 50 on the
		/// matched account give 100; a missing side counts as 0.
		/// </summary>
		private decimal GetBewegung(BuchungBilanz buch, bool forKonto)
		{
			var seperate = this.management.CreateBuchungenSeparat(buch, false);

			// Postings with KontoId 0 are removed before the T-accounts are built from them.
			seperate.RemoveAll(x => x.KontoId == 0);

			// Empty name and empty dictionaries are passed because only the movement totals of the
			// T-accounts are read here.
			var konten = new BuchungTKonten(0, string.Empty, buch, seperate, new Dictionary<long, KeyValuePair<string, string>>(), new Dictionary<long, Kontowert>());

			decimal bewegung = 0;

			// Several T-accounts may carry the same id, hence += over the whole list.
			foreach (var tKonto in konten.TKonten)
			{
				if (forKonto)
				{
					if (tKonto.KontoId == buch.KontoId)
					{
						bewegung += tKonto.BewegungSoll.GetValueOrDefault(0) - tKonto.BewegungHaben.GetValueOrDefault(0);
					}
				}
				else
				{
					if (tKonto.KontoId == buch.GKontoId)
					{
						bewegung += tKonto.BewegungSoll.GetValueOrDefault(0) - tKonto.BewegungHaben.GetValueOrDefault(0);
					}
				}
			}

			return bewegung;
		}

		/// <summary>
		/// Formatiert die Anzeige des Saldos
		/// </summary>
		private void saldoBinding_Format(object sender, ConvertEventArgs e)
		{
			// Saldo is read from the source object; a source holding only the type gives empty
			// text.
			var kontoWert = ((sender as Binding).DataSource as BindingSource).DataSource as Kontowert;
			if (kontoWert != null)
			{
				e.Value = kontoWert.Saldo.ToString("N2");
			}
			else
			{
				e.Value = string.Empty;
			}
		}
        /// <summary>
        /// Formatiert die Anzeige der KostenstelleId in der Textbox für Kostenstelle und Kostenträger
        /// </summary>
        private void solmerexKtrNrBinding_Format(object sender, ConvertEventArgs e)
        {
            // Id 0 shows empty text; otherwise the Nr handler passes false and the Bez handler
            // true to the lookup.
            if (e.Value is long)
            {
                var solmerexKtrNrId = (long)e.Value;

                if (solmerexKtrNrId != 0)
                    e.Value = this.management.GetDisplayKostenstelleTraeger(solmerexKtrNrId, false);
                else
                    e.Value = string.Empty;
            }
        }
        /// <summary>
        /// Formatiert die Anzeige der KostenstelleId in der Textbox für Kostenstelle und Kostenträger
        /// </summary>
        private void solmerexKtrBezBinding_Format(object sender, ConvertEventArgs e)
        {
            if (e.Value is long)
            {
                var solmerexKtrNrId = (long)e.Value;

                if (solmerexKtrNrId != 0)
                    e.Value = this.management.GetDisplayKostenstelleTraeger(solmerexKtrNrId, true);
                else
                    e.Value = string.Empty;
            }
        }

        private void buchung_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // Only the booking source is reset; the Konto and GKonto labels are left as they are.
            this.buchungBindingSource.ResetBindings(false);
        }

		/// <summary>
		/// Colours every value label of both account rows and of the cost row; the bold header
		/// labels keep their colour.
		/// </summary>
		public void SetKontoBackColors(Color backColor)
		{
			try
			{
				// Layout stays suspended for the eighteen assignments, and the finally block
				// resumes it and repaints even if an assignment throws.
				this.SuspendLayout();

				this.kontoNrTxt.BackColor = backColor;
				this.kontoBezTxt.BackColor = backColor;
				this.kontoTypLb.BackColor = backColor;
				this.kontoBewegungLb.BackColor = backColor;
                this.kontoDifferenzLb.BackColor = backColor;
                this.kontoSaldoOposLb.BackColor = backColor;
				this.kontoSaldoTxt.BackColor = backColor;
				
				this.gkontoNrTxt.BackColor = backColor;
				this.gkontoBezTxt.BackColor = backColor;
				this.gkontoTypLb.BackColor = backColor;
				this.gkontoBewegungLb.BackColor = backColor;
                this.gkontoDifferenzLb.BackColor = backColor;
                this.gkontoSaldoOposLb.BackColor = backColor;
				this.gkontoSaldoTxt.BackColor = backColor;

                this.solmerexNrTxt.BackColor = backColor;
                this.solmerexBezTxt.BackColor = backColor;
                this.ktrNrTxt.BackColor = backColor;
                this.ktrBezTxt.BackColor = backColor;
            }
            finally
			{
				this.ResumeLayout();
				this.Refresh();
			}
		}

		/// <summary>
		/// Shared by the four number and description labels: the sender decides which account id is
		/// sent, and a side without an account raises nothing.
		/// </summary>
		private void kontenNrBezsTxts_Click(object sender, EventArgs e)
		{
			if (!this.CanShowKontenstamm)
			{
				return;
			}

			if (this.Konto != null && (sender == this.kontoNrTxt || sender == this.kontoBezTxt))
			{
				this.OnShowKontoStamm(new ShowKontoEventArgs(this.Konto.KontoId));
			}
			else if (this.GKonto != null && (sender == this.gkontoNrTxt || sender == this.gkontoBezTxt))
			{
				this.OnShowKontoStamm(new ShowKontoEventArgs(this.GKonto.KontoId));
			}
		}

		/// <summary>
		/// Shared by both movement labels; the sender selects the side, and a side without an
		/// account raises nothing.
		/// </summary>
		private void kontoBewegungLbs_Click(object sender, EventArgs e)
		{
			if (!this.CanShowKontenblatt)
			{
				return;
			}

			if (this.Konto != null && sender == this.kontoBewegungLb)
			{
				this.OnShowKontoBlatt(new ShowKontoEventArgs(this.Konto.KontoId));
			}
			else if (this.GKonto != null && sender == this.gkontoBewegungLb)
			{
				this.OnShowKontoBlatt(new ShowKontoEventArgs(this.GKonto.KontoId));
			}
		}

		/// <summary>
		/// There is no single flag check up front; IsOposEnabled is evaluated for each side.
		/// </summary>
		private void kontoSaldoOposLbs_Click(object sender, EventArgs e)
		{
			if (this.IsOposEnabled(this.Konto) && sender == this.kontoSaldoOposLb)
			{
				this.OnShowKontoOpos(new ShowKontoEventArgs(this.Konto.KontoId));
			}
			else if (this.IsOposEnabled(this.GKonto) && sender == this.gkontoSaldoOposLb)
			{
				this.OnShowKontoOpos(new ShowKontoEventArgs(this.GKonto.KontoId));
			}
		}

        private void loadingViewTimer_Tick(object sender, EventArgs e)
        {
            // After disposal no control is touched.
            if (this.IsDisposed)
            {
                return;
            }
            // The panel is shown only if loading is still flagged at the first tick; stopping
            // makes the timer fire once per restart.
            this.loadingPanel.Visible = this.LoadingView;
            this.loadingViewTimer.Stop();

        }


        /// <summary>
        /// Protected and virtual so derived controls can intercept it; the event is raised only
        /// when it has subscribers.
        /// </summary>
        protected virtual void OnShowKontoStamm(ShowKontoEventArgs e)
		{
			if (this.ShowKontoStamm != null)
			{
				this.ShowKontoStamm(this, e);
			}
		}

		protected virtual void OnShowKontoBlatt(ShowKontoEventArgs e)
		{
			if (this.ShowKontoBlatt != null)
			{
				this.ShowKontoBlatt(this, e);
			}
		}

		protected virtual void OnShowKontoOpos(ShowKontoEventArgs e)
		{
			if (this.ShowKontoOpos != null)
			{
				this.ShowKontoOpos(this, e);
			}
		}


		#endregion Events
		#endregion Private Methods

		#region Embedded Classes inkl. EventArgs

		/// <summary>
		/// Carries the id of the clicked account, fixed when the object is constructed.
		/// </summary>
		public class ShowKontoEventArgs : EventArgs
		{
			#region Fields

			private readonly long kontoId;

			#endregion Fields

			#region Constructors

			public ShowKontoEventArgs(long kontoId)
			{
				this.kontoId = kontoId;
			}
			#endregion Constructors

			#region Properties

			public long KontoId
			{
				get { return this.kontoId; }
			}

			#endregion Properties

		}

		#endregion Embedded Classes inkl. EventArgs

		#region Dispose

		protected override void Dispose(bool disposing)
		{
			if (disposing)
			{
				// Management is cleared first. The property setters are used instead of the
				// fields, so the booking's PropertyChanged handler is detached and the sources
				// fall back to types. The bindings are removed after that.
				this.management = null;
				this.Konto = null;
				this.GKonto = null;
				this.Buchung = null;
                this.RemoveBindings();
            }

			if (disposing && (this.components != null))
			{
				this.components.Dispose();
			}
			base.Dispose(disposing);
		}
		#endregion Dispose
	}
}
