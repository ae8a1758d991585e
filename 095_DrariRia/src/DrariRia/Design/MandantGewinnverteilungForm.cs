/*
 * Lets the user edit, for one Mandant, whether profit is booked automatically and two lists of
 * accounts with percentage shares: one for Jahresueberschusskonten and one for
 * Jahresfehlbetragkonten. The grids are bound directly to the Mandant's own lists, so every edit
 * changes the live object. The constructor saves the flag and Changed, LoadData (run from OnShown)
 * loads the lists if needed and clones their items, and the cancel button writes all of these
 * back. Percent, numerator and denominator are unbound grid columns kept in step through the
 * nested Fraction helper. Accounts are picked in a selection dialog that hides those already used
 * in the same list, and OK is accepted only when each list with active rows sums to between
 * 99.999999 and 100.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using C1.Win.C1FlexGrid;
using Vallalia.Common;
using Vallalia.Common.Controls;
using Vallalia.ComponentModel;
using Vallalia.Rechnungswesen;
using Vallalia.Rechnungswesen.Buchen;
using DrariRia.IO;
using Math = System.Math;

namespace DrariRia.Design
{
    public partial class MandantGewinnverteilungForm : Form
    {
        #region Properties

        /// <summary>
        /// Drive or path string passed to MandantManager and to the account selection dialog; the
        /// constructor rejects null or empty values.
        /// </summary>
        private readonly string laufwerk;
        private readonly Mandant mandant;
        /// <summary>
        /// Changed and AutoGewinnverbuchung as they were when the form was built;
        /// cancelButton_Click writes both back.
        /// </summary>
        private readonly bool changedBackup;
        private readonly bool autoGewinnverbuchungBackup;

        /// <summary>
        /// Clones of the two account lists, taken in LoadData. cancelButton_Click replaces the
        /// contents of the live lists with these objects. They stay null until OnShown has run
        /// LoadData.
        /// </summary>
        private Vallalia.ComponentModel.BindingListView<MandantGewinnverteilungskonto> jahresueberschussKontoListBackup;
        private Vallalia.ComponentModel.BindingListView<MandantGewinnverteilungskonto> jahresfehlbetragKontoListBackup;

        /// <summary>
        /// Data item of the current row in the surplus grid. It is null when no row is current (Row
        /// is -1) or when the row's DataSource is not a MandantGewinnverteilungskonto.
        /// </summary>
        private MandantGewinnverteilungskonto SelectedJahresueberschusskonto
        {
            get
            {
                if (jUeberKontoGrid.Row > -1)
                {
                    return jUeberKontoGrid.Rows[jUeberKontoGrid.Row].DataSource as MandantGewinnverteilungskonto;
                }
                return null;
            }
        }

        /// <summary>
        /// Same lookup for the deficit grid, with the same null cases.
        /// </summary>
        private MandantGewinnverteilungskonto SelectedJahresfehlbetragkonto
        {
            get
            {
                if (jFehlKontoGrid.Row > -1)
                {
                    return jFehlKontoGrid.Rows[jFehlKontoGrid.Row].DataSource as MandantGewinnverteilungskonto;
                }
                return null;
            }
        }

        #region Jahresüberschusskonten

        /// <summary>
        /// Grid column indexes, looked up once by column name in the constructor. The edit and
        /// unbound handlers compare e.Col against them, so a renamed column in the grid's
        /// ColumnInfo resource has to be renamed in the constructor too.
        /// </summary>
        private readonly int coljUeberKontoProzentUnbound;
        private readonly int coljUeberKontoKontoUnbound;
        private readonly int coljUeberKontoKontobezeichnungUnbound;
        private readonly int coljUeberKontoZaehler;
        private readonly int coljUeberKontoNenner;

        #endregion

        #region Jahresfehlbetragkonten

        /// <summary>
        /// Same indexes for the deficit grid, looked up by the same column names.
        /// </summary>
        private readonly int coljFehlKontoProzentUnbound;
        private readonly int coljFehlKontoKontoUnbound;
        private readonly int coljFehlKontoKontobezeichnungUnbound;
        private readonly int coljFehlKontoZaehler;
        private readonly int coljFehlKontoNenner;

        #endregion
        
        /// <summary>
        /// Number of the current fiscal year's chart of accounts, set in LoadData. It stays 0 when
        /// there is no current year or chart, and 0 makes the account column show the plain Nummer
        /// tagged "(Index)".
        /// </summary>
        private long ktoPlanNr;

        #endregion

        #region initialize

        public MandantGewinnverteilungForm(string laufwerk, Mandant mandant)
        {
            InitializeComponent();

            BackColor = VallaliaColorTable.StammBackColor;
            Font = SystemFonts.MessageBoxFont;

            // An unsaved Mandant (Id 0) is rejected with the same exception as null.
            if (mandant == null || mandant.Id == 0)
            {
                throw new ArgumentNullException("mandant");
            }

            if (string.IsNullOrEmpty(laufwerk))
            {
                throw new ArgumentNullException("laufwerk");
            }

            // Captured before anything in the form can modify the Mandant, so cancel returns both
            // values to what they were when the form opened.
            changedBackup = mandant.Changed;
            autoGewinnverbuchungBackup = mandant.AutoGewinnverbuchung;
            this.laufwerk = laufwerk;
            this.mandant = mandant;

            coljUeberKontoProzentUnbound = jUeberKontoGrid.Cols["ProzentUnbound"].Index;
            coljUeberKontoKontoUnbound = jUeberKontoGrid.Cols["KontoUnbound"].Index;
            coljUeberKontoKontobezeichnungUnbound = jUeberKontoGrid.Cols["KontobezeichnungUnbound"].Index;
            coljUeberKontoZaehler = jUeberKontoGrid.Cols["ZaehlerUnbound"].Index;
            coljUeberKontoNenner = jUeberKontoGrid.Cols["NennerUnbound"].Index;

            coljFehlKontoProzentUnbound = jFehlKontoGrid.Cols["ProzentUnbound"].Index;
            coljFehlKontoKontoUnbound = jFehlKontoGrid.Cols["KontoUnbound"].Index;
            coljFehlKontoKontobezeichnungUnbound = jFehlKontoGrid.Cols["KontobezeichnungUnbound"].Index;
            coljFehlKontoZaehler = jFehlKontoGrid.Cols["ZaehlerUnbound"].Index;
            coljFehlKontoNenner = jFehlKontoGrid.Cols["NennerUnbound"].Index;

            CreateBindings();
        }

        private void CreateBindings()
        {
            // Binding to the type first gives the binding source its property list without an
            // instance; OnShown later swaps in the actual Mandant.
            mandantBindingSource.DataSource = typeof(Mandant);
            ((ISupportInitialize)(mandantBindingSource)).BeginInit();

            // OnPropertyChanged writes Checked to AutoGewinnverbuchung on each click rather than
            // when the control is validated.
            autoGewinnverteilungCheckBox.DataBindings.Add("Checked", this.mandantBindingSource, "AutoGewinnverbuchung", false, DataSourceUpdateMode.OnPropertyChanged);

            ((ISupportInitialize)(mandantBindingSource)).EndInit();
        }

        #endregion

        protected override void OnShown(EventArgs e)
        {
            base.OnShown(e);
            // The real Mandant is bound only here, after the form is visible. LoadData follows, so
            // the backups and the grid data sources exist only from this point on.
            this.mandantBindingSource.DataSource = this.mandant;

            // The grids and their toolbars can be used only while automatic booking is on.
            splitContainer.Enabled = mandant.AutoGewinnverbuchung;

            LoadData();
        }

        private void autoGewinnverteilungCheckBox_CheckStateChanged(object sender, EventArgs e)
        {
            // The split container and the Mandant flag both follow the checkbox. The flag is also
            // written through the binding set up in CreateBindings.
            if (autoGewinnverteilungCheckBox.Checked)
            {
                splitContainer.Enabled = true;
                mandant.AutoGewinnverbuchung = true;
            }
            else
            {
                splitContainer.Enabled = false;
                mandant.AutoGewinnverbuchung = false;
            }
        }

        #region Jahresüberschuss

        #region Events

        private void addNewJUeberKontoTsb_Click(object sender, EventArgs e)
        {
            // The new row is not in the list yet; it is added only after an account has been
            // chosen and found unused.
            MandantGewinnverteilungskonto konto = new MandantGewinnverteilungskonto();
            konto.Mandant = this.mandant;
            konto.IsJahresfehlbetragkonto = false;

            // The dialog hides accounts already used in this list. Cancelling, or choosing
            // nothing, leaves KontoId as it was, and only a positive KontoId goes on to the
            // duplicate check.
            SetSachkonto(konto, PrepareForKontoFilter(konto, this.mandant.Jahresueberschusskonten));

            if (konto.KontoId > 0)
            {
                bool bUsed = false;
                // Because the new row is not in the list yet, any match counts as a duplicate,
                // including a match on a row marked Geloescht.
                foreach (MandantGewinnverteilungskonto item in this.mandant.Jahresueberschusskonten)
                {
                    if (item.KontoId == konto.KontoId)
                    {
                        bUsed = true;
                    }
                }

                if (bUsed)
                {
                    MessageBox.Show(this, "Das Konto wird bereits verwendet!", "Konto", MessageBoxButtons.OK, MessageBoxIcon.Information);
                }
                else
                {
                    this.mandant.Jahresueberschusskonten.Add(konto);
                }
            }
        }

        private void removeJUeberKontoTsb_Click(object sender, EventArgs e)
        {
            MandantGewinnverteilungskonto konto = SelectedJahresueberschusskonto;
            if (konto != null)
            {
                // Id 0 means the row has not been stored yet, so it is dropped from the list.
                // Stored rows are only flagged Geloescht; that hides them in the grid (height 0)
                // and leaves them out of the sums and the remainder.
                if (konto.Id == 0)
                {
                    this.mandant.Jahresueberschusskonten.Remove(konto);
                }
                else
                {
                    konto.Geloescht = true;
                }
            }
        }

        private void calcJUeberKontoTsb_Click(object sender, EventArgs e)
        {
            MandantGewinnverteilungskonto konto = SelectedJahresueberschusskonto;
            if (konto != null)
            {
                // The selected row receives the remaining share, rounded to 9 places, and its
                // fraction is derived from it. For example, a remainder of 25 gives 1/4.
                konto.Prozent = this.ProzentRestwert(konto, this.mandant.Jahresueberschusskonten);
                Fraction frac = new Fraction(konto.Prozent / 100);
                konto.Nenner = frac.Denominator;
                konto.Zaehler = frac.Numerator;
            }
        }

        /// <summary>
        /// Acts on the grid's current row rather than on e.Row.
        /// </summary>
        private void jUeberKontoGrid_CellButtonClick(object sender, RowColEventArgs e)
        {
            MandantGewinnverteilungskonto konto = SelectedJahresueberschusskonto;

            if (konto != null)
            {
                // Kept so the previous account can be restored if the new choice turns out to be a
                // duplicate.
                Sachkonto oldKonto = konto.Konto;

                this.SetSachkonto(konto, PrepareForKontoFilter(konto, this.mandant.Jahresueberschusskonten));

                // The edited row is itself in the list, so one match is expected. A count above 1
                // means another row, deleted or not, already uses the account.
                int i = 0;
                foreach (MandantGewinnverteilungskonto item in this.mandant.Jahresueberschusskonten)
                {
                    if (item.KontoId == konto.KontoId)
                    {
                        i++;
                    }
                }

                if (i > 1)
                {
                    MessageBox.Show(this, "Das Jahresüberschusskonto wird bereits verwendet!", "Konto", MessageBoxButtons.OK, MessageBoxIcon.Information);
                    konto.Konto = oldKonto;
                }
            }
        }

        private void jUeberKontoGrid_StartEdit(object sender, RowColEventArgs e)
        {
            // The account column cannot be typed into; it changes only through the cell button and
            // the selection dialog.
            if (e.Col == coljUeberKontoKontoUnbound)
            {
                e.Cancel = true;
            }
        }

        private void jUeberKontoGrid_AfterDataRefresh(object sender, ListChangedEventArgs e)
        {
            // Only item changes and full resets restyle rows; the loop then walks every grid row
            // and skips rows that carry no konto, such as the header.
            if (e.ListChangedType == ListChangedType.ItemChanged || e.ListChangedType == ListChangedType.Reset)
            {
                foreach (Row row in jUeberKontoGrid.Rows)
                {
                    if (row.DataSource is MandantGewinnverteilungskonto)
                    {
                        MandantGewinnverteilungskonto konto = row.DataSource as MandantGewinnverteilungskonto;

                        if (konto != null && konto.Geloescht)
                        {
                            // A zero-height row stays in the bound list but cannot be seen;
                            // continue skips the strikeout step for it.
                            row.Height = 0;
                            continue;
                        }

                        // Rows whose underlying account is flagged Geloescht get a struck-through
                        // font. The Strikeout test keeps a new Font from being created on every
                        // refresh for a row that is already struck through.
                        if (konto != null && konto.Konto != null && konto.Konto.Geloescht && !row.StyleNew.Font.Strikeout)
                        {
                            row.StyleNew.Font = new Font(row.StyleNew.Font, FontStyle.Strikeout);
                        }
                    }
                }
            }
        }

        private void jUeberKontoGrid_SetupEditor(object sender, RowColEventArgs e)
        {
            // Limits typed input in the percent column to 5 characters, for example "33,33" or
            // "100"; the other columns keep the editor's default length.
            if (e.Col == coljUeberKontoProzentUnbound)
            {
                TextBox editor = jUeberKontoGrid.Editor as TextBox;
                if (editor != null)
                {
                    editor.MaxLength = 5;
                }
            }
        }
        #endregion

        #region Unbound

        private void jUeberKontoGrid_GetUnboundValue(object sender, UnboundValueEventArgs e)
        {
            // Negative rows are skipped. Each branch leaves e.Value unchanged when the row has no
            // konto or no account.
            if (e.Row > -1)
            {
                if (e.Col == coljUeberKontoKontoUnbound)
                {
                    MandantGewinnverteilungskonto konto = jUeberKontoGrid.Rows[e.Row].DataSource as MandantGewinnverteilungskonto;
                    if (konto != null && konto.Konto != null)
                    {
                        // Without a chart number the raw Nummer is shown with "(Index)" added;
                        // with one, GetKontonummer returns the number within that chart.
                        if (ktoPlanNr == 0)
                        {
                            e.Value = string.Format("{0} (Index)", konto.Konto.Nummer);
                        }
                        else
                        {
                            e.Value = konto.Konto.GetKontonummer(ktoPlanNr);
                        }
                    }
                }
                else if (e.Col == coljUeberKontoKontobezeichnungUnbound)
                {
                    MandantGewinnverteilungskonto konto = jUeberKontoGrid.Rows[e.Row].DataSource as MandantGewinnverteilungskonto;
                    if (konto != null && konto.Konto != null)
                    {
                        e.Value = konto.Konto.GetKontoBezeichnungFibu(ktoPlanNr, false);
                    }
                }
                else if (e.Col == coljUeberKontoProzentUnbound)
                {
                    MandantGewinnverteilungskonto konto = jUeberKontoGrid.Rows[e.Row].DataSource as MandantGewinnverteilungskonto;
                    if (konto != null)
                    {
                        // N9 formats with 9 decimals and the current culture's separators,
                        // matching the 9-place rounding applied when values are stored; under a
                        // German culture 12.5 shows as "12,500000000".
                        e.Value = konto.Prozent.ToString("N9");
                    }
                }
                else if (e.Col == coljUeberKontoZaehler)
                {
                    MandantGewinnverteilungskonto konto = jUeberKontoGrid.Rows[e.Row].DataSource as MandantGewinnverteilungskonto;
                    if (konto != null)
                    {
                        e.Value = konto.Zaehler;
                    }
                }
                else if (e.Col == coljUeberKontoNenner)
                {
                    MandantGewinnverteilungskonto konto = jUeberKontoGrid.Rows[e.Row].DataSource as MandantGewinnverteilungskonto;
                    if (konto != null)
                    {
                        e.Value = konto.Nenner;
                    }
                }
            }
        }

        [SuppressMessage("Microsoft.Maintainability", "CA1502")]
        private void jUeberKontoGrid_SetUnboundValue(object sender, UnboundValueEventArgs e)
        {
            // Each column updates the others: a percent sets numerator and denominator, and a new
            // denominator or numerator recomputes the percent.
            if (e.Col == coljUeberKontoProzentUnbound)
            {
                MandantGewinnverteilungskonto konto = jUeberKontoGrid.Rows[e.Row].DataSource as MandantGewinnverteilungskonto;
                if (konto != null)
                {
                    decimal prozent;
                    // A failed parse leaves prozent at 0, so unparseable input clears the share.
                    decimal.TryParse(e.Value.ToString(), out prozent);

                    // Negative input is made positive and anything above 100 is cut to 100, so -20
                    // becomes 20 and 150 becomes 100.
                    prozent = Math.Abs(prozent);

                    if (prozent > 100)
                    {
                        prozent = 100;
                    }

                    prozent = Math.Round(prozent, 9, MidpointRounding.ToEven);

                    konto.Prozent = prozent;
                    e.Value = prozent;

                    // Fraction expects a ratio, so the percent is divided by 100 first: 12.5
                    // becomes 0.125, which reduces to 1/8.
                    Fraction frac = new Fraction(prozent / 100);
                    konto.Zaehler = frac.Numerator;
                    konto.Nenner = frac.Denominator;
                }
            }
            else if (e.Col == coljUeberKontoNenner)
            {
                MandantGewinnverteilungskonto konto = jUeberKontoGrid.Rows[e.Row].DataSource as MandantGewinnverteilungskonto;
                if (konto != null)
                {
                    long nenner = 0;
                    // A failed parse leaves 0. Only a positive denominator is accepted, so 0,
                    // negatives and text leave Nenner and Prozent unchanged.
                    long.TryParse(e.Value.ToString(), out nenner);

                    if (nenner > 0)
                    {
                        // Pairs the stored numerator with the new denominator; ToDecimal already
                        // returns a percent. With Zaehler 1 and nenner 3 it yields 33.33333333333,
                        // which is stored as 33.333333333.
                        Fraction frac = new Fraction(konto.Zaehler, nenner);
                        // Wert runden, sonst Fehler durch float-Genauigkeit
                        konto.Prozent = Math.Round(frac.ToDecimal(), 9, MidpointRounding.ToEven);

                        konto.Nenner = nenner;
                    }
                }
            }
            else if (e.Col == coljUeberKontoZaehler)
            {
                MandantGewinnverteilungskonto konto = jUeberKontoGrid.Rows[e.Row].DataSource as MandantGewinnverteilungskonto;
                if (konto != null)
                {
                    long zaehler = 0;
                    // A failed parse stores 0 as the numerator.
                    long.TryParse(e.Value.ToString(), out zaehler);

                    // The percent is recomputed only while a positive denominator is set; with
                    // Nenner 0 only the numerator is stored.
                    if (konto.Nenner > 0)
                    {
                        Fraction frac = new Fraction(zaehler, konto.Nenner);
                        konto.Prozent = Math.Round(frac.ToDecimal(), 9, MidpointRounding.ToEven);
                    }

                    konto.Zaehler = zaehler;
                }
            }
        }

        #endregion

        #endregion

        #region Jahresfehlbetrag

        #region Events

        /// <summary>
        /// Mirrors addNewJUeberKontoTsb_Click for the deficit list, with IsJahresfehlbetragkonto
        /// set to true and duplicates checked against Jahresfehlbetragkonten only.
        /// </summary>
        private void addNewJFehlKontoTsb_Click(object sender, EventArgs e)
        {
            MandantGewinnverteilungskonto konto = new MandantGewinnverteilungskonto();
            konto.Mandant = this.mandant;
            konto.IsJahresfehlbetragkonto = true;

            SetSachkonto(konto, PrepareForKontoFilter(konto, this.mandant.Jahresfehlbetragkonten));

            if (konto.KontoId > 0)
            {
                bool bUsed = false;
                foreach (MandantGewinnverteilungskonto item in this.mandant.Jahresfehlbetragkonten)
                {
                    if (item.KontoId == konto.KontoId)
                    {
                        bUsed = true;
                    }
                }

                if (bUsed)
                {
                    MessageBox.Show(this, "Das Konto wird bereits verwendet!", "Konto", MessageBoxButtons.OK, MessageBoxIcon.Information);
                }
                else
                {
                    this.mandant.Jahresfehlbetragkonten.Add(konto);
                }
            }
        }

        /// <summary>
        /// Same rule as the surplus list: unsaved rows are removed, stored rows are flagged
        /// Geloescht.
        /// </summary>
        private void removeJFehlKontoTsb_Click(object sender, EventArgs e)
        {
            MandantGewinnverteilungskonto konto = SelectedJahresfehlbetragkonto;
            if (konto != null)
            {
                if (konto.Id == 0)
                {
                    this.mandant.Jahresfehlbetragkonten.Remove(konto);
                }
                else
                {
                    konto.Geloescht = true;
                }
            }
        }

        /// <summary>
        /// Same remainder calculation as calcJUeberKontoTsb_Click, taken over the deficit list
        /// only.
        /// </summary>
        private void calcJFehlKontoTsb_Click(object sender, EventArgs e)
        {
            MandantGewinnverteilungskonto konto = SelectedJahresfehlbetragkonto;
            if (konto != null)
            {
                konto.Prozent = this.ProzentRestwert(konto, this.mandant.Jahresfehlbetragkonten);
                Fraction frac = new Fraction(konto.Prozent / 100);
                konto.Nenner = frac.Denominator;
                konto.Zaehler = frac.Numerator;
            }
        }

        /// <summary>
        /// Same check as the surplus grid: the edited row matches itself once, so a count above 1
        /// restores the remembered account.
        /// </summary>
        private void jFehlKontoGrid_CellButtonClick(object sender, RowColEventArgs e)
        {
            MandantGewinnverteilungskonto konto = SelectedJahresfehlbetragkonto;

            if (konto != null)
            {
                Sachkonto oldKonto = konto.Konto;

                this.SetSachkonto(konto, PrepareForKontoFilter(konto, this.mandant.Jahresfehlbetragkonten));

                int i = 0;
                foreach (MandantGewinnverteilungskonto item in this.mandant.Jahresfehlbetragkonten)
                {
                    if (item.KontoId == konto.KontoId)
                    {
                        i++;
                    }
                }

                if (i > 1)
                {
                    MessageBox.Show(this, "Das Jahresfehlbetragkonto wird bereits verwendet!", "Konto", MessageBoxButtons.OK, MessageBoxIcon.Information);
                    konto.Konto = oldKonto;
                }
            }
        }

        private void jFehlKontoGrid_StartEdit(object sender, RowColEventArgs e)
        {
            // Keeps the deficit account column read-only for typing, as in the surplus grid.
            if (e.Col == coljFehlKontoKontoUnbound)
            {
                e.Cancel = true;
            }
        }

        /// <summary>
        /// Same hiding of Geloescht rows and strikeout of deleted accounts as the surplus grid.
        /// </summary>
        private void jFehlKontoGrid_AfterDataRefresh(object sender, ListChangedEventArgs e)
        {
            if (e.ListChangedType == ListChangedType.ItemChanged || e.ListChangedType == ListChangedType.Reset)
            {
                foreach (Row row in jFehlKontoGrid.Rows)
                {
                    if (row.DataSource is MandantGewinnverteilungskonto)
                    {
                        MandantGewinnverteilungskonto konto = row.DataSource as MandantGewinnverteilungskonto;

                        if (konto != null && konto.Geloescht)
                        {
                            row.Height = 0;
                            continue;
                        }

                        if (konto != null && konto.Konto != null && konto.Konto.Geloescht && !row.StyleNew.Font.Strikeout)
                        {
                            row.StyleNew.Font = new Font(row.StyleNew.Font, FontStyle.Strikeout);
                        }
                    }
                }
            }
        }

        private void jFehlKontoGrid_SetupEditor(object sender, RowColEventArgs e)
        {
            if (e.Col == coljFehlKontoProzentUnbound)
            {
                TextBox editor = jFehlKontoGrid.Editor as TextBox;
                if (editor != null)
                {
                    editor.MaxLength = 5;
                }
            }
        }
        #endregion

        #region Unbound

        /// <summary>
        /// Same display rules as the surplus grid, including the "(Index)" form when ktoPlanNr is
        /// 0.
        /// </summary>
        private void jFehlKontoGrid_GetUnboundValue(object sender, UnboundValueEventArgs e)
        {
            if (e.Row > -1)
            {
                if (e.Col == coljFehlKontoKontoUnbound)
                {
                    MandantGewinnverteilungskonto konto = jFehlKontoGrid.Rows[e.Row].DataSource as MandantGewinnverteilungskonto;
                    if (konto != null && konto.Konto != null)
                    {
                        if (ktoPlanNr == 0)
                        {
                            e.Value = string.Format("{0} (Index)", konto.Konto.Nummer);
                        }
                        else
                        {
                            e.Value = konto.Konto.GetKontonummer(ktoPlanNr);
                        }
                    }
                }
                else if (e.Col == coljFehlKontoKontobezeichnungUnbound)
                {
                    MandantGewinnverteilungskonto konto = jFehlKontoGrid.Rows[e.Row].DataSource as MandantGewinnverteilungskonto;
                    if (konto != null && konto.Konto != null)
                    {
                        e.Value = konto.Konto.GetKontoBezeichnungFibu(ktoPlanNr, false);
                    }
                }
                else if (e.Col == coljFehlKontoProzentUnbound)
                {
                    MandantGewinnverteilungskonto konto = jFehlKontoGrid.Rows[e.Row].DataSource as MandantGewinnverteilungskonto;
                    if (konto != null)
                    {
                        e.Value = konto.Prozent.ToString("N9");
                    }
                }
                else if (e.Col == coljFehlKontoZaehler)
                {
                    MandantGewinnverteilungskonto konto = jFehlKontoGrid.Rows[e.Row].DataSource as MandantGewinnverteilungskonto;
                    if (konto != null)
                    {
                        e.Value = konto.Zaehler;
                    }
                }
                else if (e.Col == coljFehlKontoNenner)
                {
                    MandantGewinnverteilungskonto konto = jFehlKontoGrid.Rows[e.Row].DataSource as MandantGewinnverteilungskonto;
                    if (konto != null)
                    {
                        e.Value = konto.Nenner;
                    }
                }
            }
        }

        /// <summary>
        /// Same conversion rules as the surplus grid: the percent is made positive, capped at 100
        /// and rounded to 9 places; a denominator is taken only when positive; a numerator is
        /// always stored.
        /// </summary>
        [SuppressMessage("Microsoft.Maintainability", "CA1502")]
        private void jFehlKontoGrid_SetUnboundValue(object sender, UnboundValueEventArgs e)
        {
            if (e.Col == coljFehlKontoProzentUnbound)
            {
                MandantGewinnverteilungskonto konto = jFehlKontoGrid.Rows[e.Row].DataSource as MandantGewinnverteilungskonto;
                if (konto != null)
                {
                    decimal prozent;
                    decimal.TryParse(e.Value.ToString(), out prozent);

                    prozent = Math.Abs(prozent);

                    if (prozent > 100)
                    {
                        prozent = 100;
                    }

                    prozent = Math.Round(prozent, 9, MidpointRounding.ToEven);

                    konto.Prozent = prozent;
                    e.Value = prozent;

                    Fraction frac = new Fraction(prozent / 100);
                    konto.Zaehler = frac.Numerator;
                    konto.Nenner = frac.Denominator;
                }
            }
            else if (e.Col == coljFehlKontoNenner)
            {
                MandantGewinnverteilungskonto konto = jFehlKontoGrid.Rows[e.Row].DataSource as MandantGewinnverteilungskonto;
                if (konto != null)
                {
                    long nenner = 0;
                    long.TryParse(e.Value.ToString(), out nenner);

                    if (nenner > 0)
                    {
                        Fraction frac = new Fraction(konto.Zaehler, nenner);
                        // Wert runden, sonst Fehler durch float-Genauigkeit
                        konto.Prozent = Math.Round(frac.ToDecimal(), 9, MidpointRounding.ToEven);

                        konto.Nenner = nenner;
                    }
                }
            }
            else if (e.Col == coljFehlKontoZaehler)
            {
                MandantGewinnverteilungskonto konto = jFehlKontoGrid.Rows[e.Row].DataSource as MandantGewinnverteilungskonto;
                if (konto != null)
                {
                    long zaehler = 0;
                    long.TryParse(e.Value.ToString(), out zaehler);

                    if (konto.Nenner > 0)
                    {
                        Fraction frac = new Fraction(zaehler, konto.Nenner);
                        konto.Prozent = Math.Round(frac.ToDecimal(), 9, MidpointRounding.ToEven);
                    }

                    konto.Zaehler = zaehler;
                }
            }
        }
        #endregion

        #endregion

        #region Buttons

        private void okButton_Click(object sender, EventArgs e)
        {
            // ValidateData checks both lists. Setting DialogResult on a modal form closes it,
            // while the failure path leaves the form open with its edits.
            if (ValidateData())
            {
                DialogResult = DialogResult.OK;
            }
            else
            {
                MessageBox.Show(this, "Die Prozentangaben wurden nicht vollständig aufgeteilt. Bitte überprüfen Sie die Prozentangaben.", "Prozentangaben wurden nicht aufgeteilt", MessageBoxButtons.OK, MessageBoxIcon.Information);
            }
        }

        /// <summary>
        /// The button's DialogResult is Cancel, so the form closes after this handler; the handler
        /// only undoes the edits on the Mandant.
        /// </summary>
        [SuppressMessage("Microsoft.Maintainability", "CA1502")]
        private void cancelButton_Click(object sender, EventArgs e)
        {
            // Changed is restored after the flag, so any change the flag's setter makes to Changed
            // is overwritten.
            this.mandant.AutoGewinnverbuchung = this.autoGewinnverbuchungBackup;
            this.mandant.Changed = this.changedBackup;

            // List-change events are turned off while the lists are emptied and refilled, so the
            // bound grids do not react to each step. The previous setting of each list is
            // remembered here.
            bool jUebschc = mandant.Jahresueberschusskonten.RaiseListChangedEvents;
            mandant.Jahresueberschusskonten.RaiseListChangedEvents = false;

            bool jFehlc = mandant.Jahresfehlbetragkonten.RaiseListChangedEvents;
            mandant.Jahresfehlbetragkonten.RaiseListChangedEvents = false;

            try
            {
                mandant.Jahresueberschusskonten.Clear();
                // From here on the lists hold the backup clones, not the objects that were shown
                // before cancel.
                this.mandant.Jahresueberschusskonten.AddRange(this.jahresueberschussKontoListBackup);

                this.mandant.Jahresfehlbetragkonten.Clear();
                this.mandant.Jahresfehlbetragkonten.AddRange(this.jahresfehlbetragKontoListBackup);
            }
            finally
            {
                // finally restores event raising even if refilling throws. ResetBindings then
                // sends a single reset so the grids reload, but only for lists that raised events
                // before.
                mandant.Jahresueberschusskonten.RaiseListChangedEvents = jUebschc;
                if (jUebschc)
                {
                    mandant.Jahresueberschusskonten.ResetBindings();
                }

                mandant.Jahresfehlbetragkonten.RaiseListChangedEvents = jFehlc;
                if (jFehlc)
                {
                    mandant.Jahresfehlbetragkonten.ResetBindings();
                }
            }
        }

        #endregion

        #region Methods

        private void LoadData()
        {
            // Each collection is loaded only while its Loaded flag is false, so lists already held
            // in memory are used as they are and not reloaded.
            using (MandantManager manager = new MandantManager(this.laufwerk))
            {
                if (!this.mandant.WirtschaftsjahreLoaded)
                {
                    manager.LoadWirtschaftsjahre(this.mandant);
                }

                if (!this.mandant.JahresueberschusskontenLoaded)
                {
                    manager.LoadJahresueberschusskonten(this.mandant);
                }

                if (!this.mandant.JahresfehlbetragkontenLoaded)
                {
                    manager.LoadJahresfehlbetragkonten(this.mandant);
                }
            }

            // ktoPlanNr keeps its current value when there is no current fiscal year or no chart.
            if (mandant.AktuellesWirtschaftsjahr != null && mandant.AktuellesWirtschaftsjahr.Kontenplan != null)
            {
                ktoPlanNr = mandant.AktuellesWirtschaftsjahr.Kontenplan.Nummer;
            }

            #region Backups

            // Backups are taken after loading and before binding, so they match the lists as the
            // user first sees them; each item is copied through Clone.
            jahresueberschussKontoListBackup = new Vallalia.ComponentModel.BindingListView<MandantGewinnverteilungskonto>();
            foreach (MandantGewinnverteilungskonto item in this.mandant.Jahresueberschusskonten)
            {
                jahresueberschussKontoListBackup.Add((MandantGewinnverteilungskonto)item.Clone());
            }

            jahresfehlbetragKontoListBackup = new Vallalia.ComponentModel.BindingListView<MandantGewinnverteilungskonto>();
            foreach (MandantGewinnverteilungskonto item in this.mandant.Jahresfehlbetragkonten)
            {
                jahresfehlbetragKontoListBackup.Add((MandantGewinnverteilungskonto)item.Clone());
            }

            #endregion

            // Binding the live lists means grid edits go straight into the Mandant's collections.
            this.jUeberschussKontoBindingSource.DataSource = this.mandant.Jahresueberschusskonten;
            this.jFehlbetragKontoBindingSource.DataSource = this.mandant.Jahresfehlbetragkonten;
        }

        #region Konten

        private void SetSachkonto(MandantGewinnverteilungskonto konto, IEnumerable<long> hideKtoIds)
        {
            // Without a MandantId the dialog is not shown and the konto stays unchanged.
            if (konto.MandantId == 0)
            {
                return;
            }

            using (SachkontenAuswahlEx sachkontenAuswahl = new SachkontenAuswahlEx(laufwerk, konto.MandantId, 0, null, false, true, 0, konto.KontoId != 0 ? new[] { konto.KontoId } : Array.Empty<long>(), null))
            {
                // Only accounts with the Privatkonto function are offered, minus the ids in
                // hideKtoIds.
                sachkontenAuswahl.Filter.OnlyIncludeFunktionen.Add(Vallalia.Kontenfunktionen.Privatkonto);

                if (hideKtoIds != null)
                {
                    sachkontenAuswahl.Filter.ExcludeKontenIds.AddRange(hideKtoIds);
                }

                if (sachkontenAuswahl.ShowDialog(this) == DialogResult.OK)
                {
                    if (konto.KontoId == 0 && sachkontenAuswahl.SelectedSachkonten.Count == 0)
                    {
                        //Es wurde nichts ausgewählt. Also nix zuweisen, wenn keines vorhanden war.
                        return;
                    }
                    if (konto.KontoId != 0 && sachkontenAuswahl.SelectedSachkonten.Count > 0 && konto.KontoId == sachkontenAuswahl.SelectedSachkonten[0].Id)
                    {
                        //Es wurde das selbe SK über F2 ausgewählt. Also nix zuweisen.
                        return;
                    }

                    // With an account already set and an empty selection, Konto becomes null.
                    // Otherwise the first selected account is used and any further ones are
                    // ignored.
                    konto.Konto = sachkontenAuswahl.SelectedSachkonten.Count > 0 ? sachkontenAuswahl.SelectedSachkonten[0] : null;
                }
            }
        }

        private List<long> PrepareForKontoFilter(MandantGewinnverteilungskonto konto, Vallalia.ComponentModel.BindingListView<MandantGewinnverteilungskonto> list)
        {
            // Callers pass the collected ids to the dialog as ExcludeKontenIds. Each id appears
            // once, and rows marked Geloescht are included.
            List<long> permitKtoIds = new List<long>();

            foreach (MandantGewinnverteilungskonto item in list)
            {
                if (item.Konto != null && !permitKtoIds.Contains(item.Konto.Id))
                {
                    permitKtoIds.Add(item.Konto.Id);
                }
            }

            // The row's own account is taken out so it stays selectable when that row's account is
            // being changed.
            if (konto.Konto != null && permitKtoIds.Contains(konto.Konto.Id))
            {
                permitKtoIds.Remove(konto.Konto.Id);
            }

            return permitKtoIds;
        }

        #endregion

        private bool CheckProzentualeAufteilung(IEnumerable<MandantGewinnverteilungskonto> list)
        {
            decimal gesamt = 0;
            var konten = 0;

            foreach (MandantGewinnverteilungskonto item in list)
            {
                // Rows marked Geloescht count neither toward the total nor toward the number of
                // active rows.
                if(item.Geloescht) continue;

                konten++;
                gesamt += item.Prozent;
            }

            // The decimal constructor gives 99999999 scaled by 6 places, that is 99.999999, so
            // small rounding losses pass. Three rows of 33.333333333 sum to 99.999999999 and are
            // accepted, while 50 and 49.9 fail.
            if (gesamt >= new Decimal(99999999, 0, 0, false, 6) && gesamt <= 100.0M)
            {
                return true;
            }
            else if (konten == 0)
            {
                // A list with no active rows is valid as well, whether it is empty or holds only
                // deleted rows.
                return true;
            }
            return false;
        }

        /// <summary>
        /// Gives the share still missing to reach 100% for the given row. Other rows are matched by
        /// KontoId, not by reference. Rows marked Geloescht are skipped. The result is
        /// rounded to 9 places: if the others sum to 33.333333333, the result is 66.666666667.
        /// </summary>
        private decimal ProzentRestwert(MandantGewinnverteilungskonto konto, IEnumerable<MandantGewinnverteilungskonto> konten)
        {
            decimal gesamt = 0;

            foreach (MandantGewinnverteilungskonto item in konten)
            {
                if (item.KontoId != konto.KontoId && !item.Geloescht)
                {
                    gesamt += item.Prozent;
                }
            }

            // The result falls below 0 when the other rows already add up to more than 100.
            return Math.Round(100 - gesamt, 9, MidpointRounding.ToEven);
        }

        private bool ValidateData()
        {
            // Both lists are checked on every call and both must pass; AutoGewinnverbuchung is not
            // consulted.
            bool jUeb = CheckProzentualeAufteilung(mandant.Jahresueberschusskonten);
            bool jFehl = CheckProzentualeAufteilung(mandant.Jahresfehlbetragkonten);

            return jUeb && jFehl;
        }

        #region Helper

        /// <summary>
        /// Holds a numerator and a denominator as longs. The decimal constructor derives a reduced
        /// fraction from a ratio, while the long constructor stores its values unreduced.
        /// </summary>
        [SuppressMessage("Microsoft.Performance", "CA1812")]
        private class Fraction
        {
            public Fraction(long zaehler, long nenner)
            {
                Numerator = zaehler;
                Denominator = nenner;
            }

            public Fraction(decimal d)
            {
                // Rounding to 11 places limits the loop in ConvertDecimalToFraction to 11 steps
                // and the denominator to 10^11.
                ConvertDecimalToFraction(Math.Round(d, 11));
            }

            public long Numerator { get; set; }
            public long Denominator { get; set; }

            public decimal ToDecimal()
            {
                // Returns a percent, not the ratio: 1/8 gives 12.5. A zero denominator would
                // throw, and callers call this only after checking that the denominator is
                // positive.
                return Math.Round((Convert.ToDecimal(Numerator) / Convert.ToDecimal(Denominator)) * 100, 11);
            }

            private void ConvertDecimalToFraction(decimal d)
            {
                decimal dezimal = d;
                int factor = 0;

                // Multiplies by 10 until no fractional part is left: 0.125 becomes 125 after 3
                // steps.
                while (dezimal % 1 != 0)
                {
                    dezimal *= 10;
                    factor++;
                }

                // In that example this gives 125/1000, and dividing by the common divisor 125
                // reduces it to 1/8. An input of 0 gives 0/1, since the loop never runs.
                Numerator = (long)dezimal;
                Denominator = (long)Math.Pow(10, factor);

                var divider = GreatestCommonDivider();

                Numerator /= divider;
                Denominator /= divider;
            }

            /// <summary>
            /// Works on absolute values so that negative numerators reduce as well. Euclid's
            /// algorithm by repeated remainders: 125 and 1000 end at 125.
            /// </summary>
            private long GreatestCommonDivider()
            {
                long a = Math.Abs(Numerator);
                long b = Math.Abs(Denominator);

                if (a == 0)
                    return b;

                while (b != 0)
                {
                    long t = a % b;
                    a = b;
                    b = t;
                }

                return a;
            }
        }
        #endregion

        #endregion
    }
}
