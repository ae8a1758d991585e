using System;
using System.Drawing;
using System.Windows.Forms;
using C1.Win.C1FlexGrid;
using Vallalia.Common;

namespace Vallalia.Rechnungswesen.Kassenbuch
{
    /// <summary>
    /// Main half of the cash book entry form (fields, start and navigation), written from its other
    /// parts and from KassenHauptForm: the steps cash book, count record, transfer mark and export
    /// each show one page of the tab control without tabs.
    /// </summary>
    internal partial class ErfassenKassenbuchForm
    {
        // Grid columns in the order ListErfassung fills them (the layout is grid.ColumnInfo in the resx);
        // column 0 is the fixed column.
        private const int datumColIdx = 1;
        private const int belegColIdx = 2;
        private const int korrColIdx = 3;
        private const int einnahmeColIdx = 4;
        private const int ausgabeColIdx = 5;
        private const int stschlColIdx = 6;
        private const int kontoColIdx = 7;
        private const int oposColIdx = 8;
        private const int solmerexColIdx = 9;
        private const int ktrColIdx = 10;
        private const int dokColIdx = 11;
        private const int textColIdx = 12;

        public event EventHandler KassenkontoAuswahlClick;
        public event EventHandler KassenkontoEinstellungenClick;

        private KasseBaseManagement management;

        /// <summary>The entry being edited (a clone of the booking while correcting).</summary>
        private KassenBuchung buchung;

        /// <summary>The stored booking under correction; null while a new entry is made.</summary>
        private KassenBuchung korrektur;

        /// <summary>The count record being edited on the count record page.</summary>
        private KassenBericht zaehlprotokoll;

        private KassenbuchungDokumenteForm dokumenteForm;

        private bool init;
        private bool erfassenErlaubt;
        private bool pickerDropDown;
        private bool key_Shift;
        private bool key_Strg;
        private bool datumOk;
        private bool feldok;
        private bool tagDontActivate;

        private Label activeStep;
        private bool navigationCollapsed;

        public ErfassenKassenbuchForm(KasseBaseManagement management)
        {
            if (management == null) throw new ArgumentNullException(nameof(management));
            this.management = management;
            init = true;
            InitializeComponent();
            InitGrid();
            init = false;
        }

        /// <summary>Row styles of ListRowData: taken into the bookkeeping, printed as final.</summary>
        private void InitGrid()
        {
            grid.Styles.Add("InFibu").BackColor = Color.LightGray;
            grid.Styles.Add("Endgueltig").BackColor = Color.LightYellow;
        }

        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);
            init = true;
            kasseTextBox.Text = management.Kassenkonto.DisplayNummer + " " + management.Kassenkonto.BezeichnungFibu;
            wjComboBox.DisplayMember = "Text";
            wjComboBox.ValueMember = "Value";
            var jahre = new System.Collections.Generic.List<object>();
            foreach (var wj in management.Wirtschaftsjahre)
                jahre.Add(new { Text = wj.Beginndatum.ToString("dd.MM.yyyy") + " - " + wj.Endedatum.ToString("dd.MM.yyyy"), Value = wj.Id });
            wjComboBox.DataSource = jahre;
            BelegenDatum();
            init = false;

            uebernahmeControl.Initialize(management);
            management.AnfangsbestaendeChanged += Management_AnfangsbestaendeChanged;
            management.BuchungenChanged += Management_BuchungenChanged;

            BelegenForm();
            management.BelegenBuchungsgrundlagenZuDatum();
            BelegenSummen();
            UpdateDatumEndgueltigBis();
            ListErfassungen();
            BelegenNeueErfassung();
            ActiveStep = navKassenbuchLabel;
        }

        protected override void OnFormClosed(FormClosedEventArgs e)
        {
            if (management != null)
            {
                management.AnfangsbestaendeChanged -= Management_AnfangsbestaendeChanged;
                management.BuchungenChanged -= Management_BuchungenChanged;
            }
            base.OnFormClosed(e);
        }

        /// <summary>The chosen navigation step; setting it shows the step's page.</summary>
        private Label ActiveStep
        {
            get { return activeStep; }
            set
            {
                Label alt = activeStep;
                activeStep = value;
                if (alt != null)
                    RefreshStepStyle(alt, false);
                RefreshStepStyle(value, false);

                if (value == navKassenbuchLabel)
                {
                    mainTabControl.SelectedTab = kassenbuchTabPage;
                    ListErfassungen();
                }
                else if (value == navZaehlprotokollLabel)
                {
                    mainTabControl.SelectedTab = zaehlprotokollTabPage;
                    InitZaehlprotokoll(DateTime.MinValue);
                }
                else if (value == navUebernahmeLabel)
                {
                    mainTabControl.SelectedTab = uebernahmeTabPage;
                    uebernahmeControl.DisplayBuchungen();
                }
                else if (value == navExportLabel)
                {
                    mainTabControl.SelectedTab = exportTabPage;
                }
            }
        }

        /// <summary>The active step is shown bold; the step under the mouse underlined.</summary>
        private void RefreshStepStyle(Label step, bool hover)
        {
            FontStyle style = step == activeStep ? FontStyle.Bold : FontStyle.Regular;
            if (hover)
                style |= FontStyle.Underline;
            step.Font = new Font(step.Font, style);
            step.Cursor = hover ? Cursors.Hand : Cursors.Default;
        }

        /// <summary>Collapsed, only the strip with the step pictures stays visible.</summary>
        private bool NavigationCollapsed
        {
            get { return navigationCollapsed; }
            set
            {
                navigationCollapsed = value;
                navPanel.Visible = !value;
                navCollapsedButton.Image = value ? Images.DataContainer_MoveNextHS : Images.DataContainer_MovePreviousHS;
            }
        }

        /// <summary>
        /// A tab control whose tab strip is hidden; the navigation switches its pages in code.
        /// </summary>
        private sealed class TabControlWithoutTabs : TabControl
        {
            public TabControlWithoutTabs()
            {
                Multiline = false;
            }

            public override Rectangle DisplayRectangle
            {
                get { return DesignMode ? base.DisplayRectangle : new Rectangle(0, 0, Width, Height); }
            }

            protected override bool ProcessDialogKey(Keys keyData)
            {
                // Ctrl+Tab would switch to the hidden pages.
                if ((keyData & (Keys.Tab | Keys.Control)) == (Keys.Tab | Keys.Control))
                    return true;
                return base.ProcessDialogKey(keyData);
            }
        }
    }
}
