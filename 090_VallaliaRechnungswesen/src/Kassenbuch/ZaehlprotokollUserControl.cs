/*
 * Shows a cash count sheet with one count field per banknote and coin denomination, bound to the
 * matching count property of a KassenBericht, plus a read-only amount per row and a bold grand
 * total. SetData must run first: it attaches the report, after which every PropertyChanged from
 * the report recomputes all rows and the total and raises SummeChanged. Bindings update the report
 * on validation, so totals refresh when the user leaves a field. Enter acts like Tab, and the
 * report subscription is removed when the handle is destroyed.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace Vallalia.Rechnungswesen.Kassenbuch
{
    /// <summary>
    /// Zählprotokoll User Control.
    /// </summary>
    public partial class ZaehlprotokollUserControl : UserControl
    {
        /// <summary>
        /// Report set by SetData; BerechnenZeilenSumme dereferences it, so it must not run before
        /// SetData.
        /// </summary>
        KassenBericht kassenbericht;
        /// <summary>
        /// Grand total from the last recalculation, exposed through Summe.
        /// </summary>
        decimal summe;

        /// <summary>
        /// Initialisiert ein Zählprotokoll-User Control.
        /// </summary>
        public ZaehlprotokollUserControl()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Summe der Summen der Zählprotokoll Textfelder.
        /// </summary>
        public decimal Summe { get { return summe; } }

        /// <summary>
        /// Tritt ein, wenn die Summe der Summen sich geändert hat.
        /// </summary>
        public event Action<decimal> SummeChanged;

        /// <summary>
        /// Computes the rows once but does not raise SummeChanged; that only happens on later
        /// property changes. The focus handler is called directly so the first field gets the same
        /// entry treatment as a field the user enters.
        /// </summary>
        public void SetData( KassenBericht kassenbericht )
        {
            this.kassenbericht = kassenbericht;
            this.bindingSource1.DataSource = kassenbericht;
            kassenbericht.PropertyChanged += ZaehlprotokollUserControl_PropertyChanged;
            this.BerechnenZeilenSumme();
            this.ActiveControl = zpTextBox1;
            this.Textbox_Enter(this.ActiveControl, new EventArgs());
        }

        protected override void OnFontChanged( EventArgs e )
        {
            base.OnFontChanged( e );
            // The designer gives these three controls a fixed bold font; rebuilding it from the
            // new Font keeps them bold at the new size.
            summeLabel.Font = summeEuroLabel.Font = summeTextBox.Font
                = new Font(Font, FontStyle.Bold);
        }

        protected override void OnHandleDestroyed( EventArgs e )
        {
            base.OnHandleDestroyed( e );
            // Null when SetData was never called, so there is no subscription to remove.
            if (kassenbericht != null)
            {
                kassenbericht.PropertyChanged -= ZaehlprotokollUserControl_PropertyChanged;
            }
        }

        private void Textbox_OnKeyPress( object sender, KeyPressEventArgs e )
        {
            // Forwards the key to the control's own KeyPress so handlers attached to the
            // UserControl also see keys typed in the inner fields.
            this.OnKeyPress( e );
            if (e.KeyChar == '\r')
            {
                // Enter moves focus to the next field. Handled suppresses the Enter key itself.
                SendKeys.Send( "{TAB}" );
                e.Handled = true;
            }
        }

        private void Textbox_Enter( object sender, EventArgs e )
        {
            KasseBaseManagement.FeldGotFocus( (TextBox) sender, KasseFeldArtEnum.NumerischNurPositiv );
        }

        private void TextBox_Validating( object sender, CancelEventArgs e )
        {
        }

        /// <summary>
        /// Each row is count times denomination. For example, Schein50 = 3 shows 150 formatted with
        /// the current culture's separators. The total accumulates the same products, with decimal
        /// factors for the coin rows. For example, 7 coins of 0.20 add 1.40.
        /// </summary>
        private void BerechnenZeilenSumme()
        {
            summe = 0;
            this.zpsTextBox1.Text = (this.kassenbericht.Schein500 * 500).ToString( "#,###,##0.00" );
            summe += this.kassenbericht.Schein500 * 500;
            this.zpsTextBox2.Text = (this.kassenbericht.Schein200 * 200).ToString( "#,###,##0.00" );
            summe += this.kassenbericht.Schein200 * 200;
            this.zpsTextBox3.Text = (this.kassenbericht.Schein100 * 100).ToString( "#,###,##0.00" );
            summe += this.kassenbericht.Schein100 * 100;
            this.zpsTextBox4.Text = (this.kassenbericht.Schein50 * 50).ToString( "#,###,##0.00" );
            summe += this.kassenbericht.Schein50 * 50;
            this.zpsTextBox5.Text = (this.kassenbericht.Schein20 * 20).ToString( "#,###,##0.00" );
            summe += this.kassenbericht.Schein20 * 20;
            this.zpsTextBox6.Text = (this.kassenbericht.Schein10 * 10).ToString( "#,###,##0.00" );
            summe += this.kassenbericht.Schein10 * 10;
            this.zpsTextBox7.Text = (this.kassenbericht.Schein5 * 5).ToString( "#,###,##0.00" );
            summe += this.kassenbericht.Schein5 * 5;
            this.zpsTextBox8.Text = (this.kassenbericht.Muenze2 * 2).ToString( "#,###,##0.00" );
            summe += this.kassenbericht.Muenze2 * 2;
            this.zpsTextBox9.Text = ((int) this.kassenbericht.Muenze1).ToString( "#,###,##0.00" );
            summe += (int) this.kassenbericht.Muenze1;
            this.zpsTextBox10.Text = (this.kassenbericht.Muenze50 * 0.5).ToString( "#,###,##0.00" );
            summe += this.kassenbericht.Muenze50 * 0.50m;
            this.zpsTextBox11.Text = ((double)(this.kassenbericht.Muenze20 * 0.2)).ToString( "#,###,##0.00" );
            summe += this.kassenbericht.Muenze20 * 0.20m;
            this.zpsTextBox12.Text = (this.kassenbericht.Muenze10 * 0.1).ToString( "#,###,##0.00" );
            summe += this.kassenbericht.Muenze10 * 0.10m;
            this.zpsTextBox13.Text = (this.kassenbericht.Muenze05 * 0.05).ToString( "#,###,##0.00" );
            summe += this.kassenbericht.Muenze05 * 0.05m;
            this.zpsTextBox14.Text = (this.kassenbericht.Muenze02 * 0.02).ToString( "#,###,##0.00" );
            summe += this.kassenbericht.Muenze02 * 0.02m;
            this.zpsTextBox15.Text = ((double)(this.kassenbericht.Muenze01 * 0.01)).ToString( "#,###,##0.00" );
            summe += this.kassenbericht.Muenze01 * 0.01m;

            summeTextBox.Text = summe.ToString( "#,###,##0.00" );
        }

        private void ZaehlprotokollUserControl_PropertyChanged( object sender, PropertyChangedEventArgs e )
        {
            // Any property change recomputes every row, not only the changed one, and then passes
            // the new total to subscribers.
            this.BerechnenZeilenSumme();
            OnSummeChanged( summe );
        }

        private void OnSummeChanged( decimal summe )
        {
            this.SummeChanged?.Invoke( summe );
        }
    }
}
