/*
 * Shows a small grid of booking results: up to two balance-type rows, each with a sum and a
 * result, plus a difference row, all filled through data binding. Callers pass the types, sums and
 * results to Display, which picks the column titles from the booking kind and the first type.
 * Display then puts a new DisplayErgebnis into the binding source, and its getters supply the
 * label texts, the N2 amounts, visibility and back colours. DisplayLoading puts an empty instance
 * in the same way. CreateBindings must run after InitializeComponent, RemoveBindings runs on
 * disposal, and a click on the second-row sum is passed on as UmbuchungenTyp2Clicked.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;

namespace Vallalia.Rechnungswesen.Maske
{
    public partial class BuchungErgebnisblockControl : System.Windows.Forms.UserControl
    {
        /// <summary>
        /// Raised from the click on the second-row sum label, which has a hand cursor and a
        /// tooltip. The control only reports the click and leaves any reaction to subscribers.
        /// </summary>
        [Description("Das Ereignis wird ausgelöst wenn auf die Umbuchungen für die Werte Zeile 2 geklicked wurde.")]
        public event EventHandler UmbuchungenTyp2Clicked;

        public BuchungErgebnisblockControl()
        {
            // InitializeComponent creates the labels and the binding source, so it has to run
            // before CreateBindings attaches bindings to them.
            InitializeComponent();
            CreateBindings();
        }

        #region Public Properties

        /// <summary>
        /// Until Display or DisplayLoading has run, the binding source still holds the design-time
        /// Type object rather than a DisplayErgebnis. The cast then yields null and Undefiniert is
        /// returned, just as it is for an empty type array.
        /// </summary>
        public BuchungBilanzTypen Typ1
        {
            get {
                var dataSource = this.bindingSource.DataSource as DisplayErgebnis;
                if (dataSource != null && dataSource.Typen.Length > 0)
                    return dataSource.Typen[0];
                return BuchungBilanzTypen.Undefiniert;
            }
        }

        /// <summary>
        /// Second-row counterpart of Typ1. It needs at least two types, so a display of just
        /// {Handelsbilanz} returns Undefiniert here.
        /// </summary>
        public BuchungBilanzTypen Typ2
        {
            get
            {
                var dataSource = this.bindingSource.DataSource as DisplayErgebnis;
                if (dataSource != null && dataSource.Typen.Length > 1)
                    return dataSource.Typen[1];
                return BuchungBilanzTypen.Undefiniert;
            }
        }

        #endregion
        #region Public Methodes

        /// <summary>
        /// Binds an empty DisplayErgebnis after setting the sum title. With no types,
        /// VisibleValue1AndTitle and VisibleValue2AndDiff are both false, so every label bound to
        /// them stays hidden until Display supplies data.
        /// </summary>
        public void DisplayLoading()
        {
            try
            {
                // Layout is suspended while the texts and the data source change, so the table
                // lays out once in the finally block. Refresh then repaints at once instead of
                // waiting for the next paint message.
                this.SuspendLayout();

                this.sumTitleLb.Text = "Lädt...";
                // A null Wirtschaftsjahr is accepted here, and the constructor then uses the plain
                // Handelsbilanz name. The three collections must not be null, because the
                // constructor rejects them.
                this.bindingSource.DataSource = new DisplayErgebnis(null,
                                                                    new BuchungBilanzTypen[0],
                                                                    new Dictionary<BuchungBilanzTypen, decimal>(),
                                                                    new Dictionary<BuchungBilanzTypen, decimal>());
            }
            finally
            {
                this.ResumeLayout();
                this.Refresh();
            }
        }

        /// <summary>
        /// typen decides which rows appear and in what order. summen and ergebnisse are looked up
        /// by type, so a type that is missing from a dictionary shows 0,00. buchungsart, together
        /// with typen[0], only chooses the two column titles.
        /// </summary>
        public void Display(Stammdaten.Wirtschaftsjahr wirtschaftsjahr, BuchungBilanzTypen[] typen,
                            Dictionary<BuchungBilanzTypen, decimal> summen, Dictionary<BuchungBilanzTypen, decimal> ergebnisse,
                            BuchungswertKennzeichen buchungsart)
        {
            try
            {
                this.SuspendLayout();

                // Examples: Soll with {Beleg} gives Erfassungen/Beleg, and Haben with
                // {Steuerbilanz, Handelsbilanz} gives Buchungen/Ergebnis. Soll with an empty array
                // or any other first type gives EB / JVZ. BP gives Umbuchungen BP, and UMB or any
                // other value gives Umbuchungen.
                switch (buchungsart)
                {
                    case BuchungswertKennzeichen.Soll:
                    case BuchungswertKennzeichen.Haben:
                        {
                            if (typen.Length > 0 && typen[0] == BuchungBilanzTypen.Beleg)
                            {
                                this.sumTitleLb.Text = "Erfassungen";
                                this.ergebnisTitleLb.Text = "Beleg";
                            }
                            else
                            {
                                if (typen.Length > 0 && (typen[0] == BuchungBilanzTypen.Handelsbilanz || typen[0] == BuchungBilanzTypen.Steuerbilanz))
                                {
                                    this.sumTitleLb.Text = "Buchungen";
                                    this.ergebnisTitleLb.Text = "Ergebnis";
                                }
                                else
                                {
                                    this.sumTitleLb.Text = "EB / JVZ";
                                    this.ergebnisTitleLb.Text = "Ergebnis";
                                }
                            }
                            break;
                        }
                    case BuchungswertKennzeichen.BP:
                        {
                            this.sumTitleLb.Text = "Umbuchungen BP";
                            this.ergebnisTitleLb.Text = "Ergebnis";
                            break;
                        }
                    case BuchungswertKennzeichen.UMB:
                    default:
                        {
                            this.sumTitleLb.Text = "Umbuchungen";
                            this.ergebnisTitleLb.Text = "Ergebnis";
                            break;
                        }
                }

                // DisplayErgebnis raises no change notifications, so the labels get new values
                // only because a new instance replaces the data source here. This makes the
                // binding source read every bound property again.
                this.bindingSource.DataSource = new DisplayErgebnis(wirtschaftsjahr, typen, summen, ergebnisse);
            }
            finally
            {
                this.ResumeLayout();
                this.Refresh();
            }
        }

        #endregion Public Methodes
        #region Privat Methode

        /// <summary>
        /// Binds each label to a DisplayErgebnis property by a plain string name, so renaming one
        /// of those properties means changing the matching string here.
        /// </summary>
        private void CreateBindings()
        {
            ((ISupportInitialize)this.bindingSource).BeginInit();

            // Type names are bound without formatting. The amount labels have formatting enabled
            // with N2, so a value such as 1234.5 shows two decimals and group separators in the
            // current culture.
            this.artValue1Lb.DataBindings.Add("Text", this.bindingSource, "ArtValue1", false, System.Windows.Forms.DataSourceUpdateMode.OnPropertyChanged);
            this.sumValue1Lb.DataBindings.Add("Text", this.bindingSource, "SumValue1", true, System.Windows.Forms.DataSourceUpdateMode.OnPropertyChanged, null, "N2");
            this.ergebnisValue1Lb.DataBindings.Add("Text", this.bindingSource, "ErgebnisValue1", true, System.Windows.Forms.DataSourceUpdateMode.OnPropertyChanged, null, "N2");

            this.artValue2Lb.DataBindings.Add("Text", this.bindingSource, "ArtValue2", false, System.Windows.Forms.DataSourceUpdateMode.OnPropertyChanged);
            this.sumValue2Lb.DataBindings.Add("Text", this.bindingSource, "SumValue2", true, System.Windows.Forms.DataSourceUpdateMode.OnPropertyChanged, null, "N2");
            this.ergebnisValue2Lb.DataBindings.Add("Text", this.bindingSource, "ErgebnisValue2", true, System.Windows.Forms.DataSourceUpdateMode.OnPropertyChanged, null, "N2");

            this.sumDiffLb.DataBindings.Add("Text", this.bindingSource, "SumDiff", true, System.Windows.Forms.DataSourceUpdateMode.OnPropertyChanged, null, "N2");
            this.ergebnisDiffLb.DataBindings.Add("Text", this.bindingSource, "ErgebnisDiff", true, System.Windows.Forms.DataSourceUpdateMode.OnPropertyChanged, null, "N2");

            // Row 1 and both column titles share one visibility flag, while row 2 and the
            // difference row share the other. As a result, a single type hides the second row and
            // the difference together.
            this.artValue1Lb.DataBindings.Add("Visible", this.bindingSource, "VisibleValue1AndTitle", false, System.Windows.Forms.DataSourceUpdateMode.OnPropertyChanged);
            this.sumValue1Lb.DataBindings.Add("Visible", this.bindingSource, "VisibleValue1AndTitle", false, System.Windows.Forms.DataSourceUpdateMode.OnPropertyChanged);
            this.ergebnisValue1Lb.DataBindings.Add("Visible", this.bindingSource, "VisibleValue1AndTitle", false, System.Windows.Forms.DataSourceUpdateMode.OnPropertyChanged);
            this.sumTitleLb.DataBindings.Add("Visible", this.bindingSource, "VisibleValue1AndTitle", false, System.Windows.Forms.DataSourceUpdateMode.OnPropertyChanged);
            this.ergebnisTitleLb.DataBindings.Add("Visible", this.bindingSource, "VisibleValue1AndTitle", false, System.Windows.Forms.DataSourceUpdateMode.OnPropertyChanged);

            this.artValue2Lb.DataBindings.Add("Visible", this.bindingSource, "VisibleValue2AndDiff", false, System.Windows.Forms.DataSourceUpdateMode.OnPropertyChanged);
            this.sumValue2Lb.DataBindings.Add("Visible", this.bindingSource, "VisibleValue2AndDiff", false, System.Windows.Forms.DataSourceUpdateMode.OnPropertyChanged);
            this.ergebnisValue2Lb.DataBindings.Add("Visible", this.bindingSource, "VisibleValue2AndDiff", false, System.Windows.Forms.DataSourceUpdateMode.OnPropertyChanged);
            this.diffLb.DataBindings.Add("Visible", this.bindingSource, "VisibleValue2AndDiff", false, System.Windows.Forms.DataSourceUpdateMode.OnPropertyChanged);
            this.sumDiffLb.DataBindings.Add("Visible", this.bindingSource, "VisibleValue2AndDiff", false, System.Windows.Forms.DataSourceUpdateMode.OnPropertyChanged);
            this.ergebnisDiffLb.DataBindings.Add("Visible", this.bindingSource, "VisibleValue2AndDiff", false, System.Windows.Forms.DataSourceUpdateMode.OnPropertyChanged);

            // Only the amount labels take the type's back colour; the type-name labels keep the
            // one set in the designer.
            this.sumValue1Lb.DataBindings.Add("BackColor", this.bindingSource, "BackColorValue1", false, System.Windows.Forms.DataSourceUpdateMode.OnPropertyChanged);
            this.ergebnisValue1Lb.DataBindings.Add("BackColor", this.bindingSource, "BackColorValue1", false, System.Windows.Forms.DataSourceUpdateMode.OnPropertyChanged);

            this.sumValue2Lb.DataBindings.Add("BackColor", this.bindingSource, "BackColorValue2", false, System.Windows.Forms.DataSourceUpdateMode.OnPropertyChanged);
            this.ergebnisValue2Lb.DataBindings.Add("BackColor", this.bindingSource, "BackColorValue2", false, System.Windows.Forms.DataSourceUpdateMode.OnPropertyChanged);

            ((ISupportInitialize)this.bindingSource).EndInit();
        }

        /// <summary>
        /// Dispose calls this when disposing is true, which detaches every bound label, the titles
        /// included, before the components are disposed.
        /// </summary>
        private void RemoveBindings()
        {
            this.artValue1Lb.DataBindings.Clear();
            this.sumValue1Lb.DataBindings.Clear();
            this.ergebnisValue1Lb.DataBindings.Clear();

            this.artValue2Lb.DataBindings.Clear();
            this.sumValue2Lb.DataBindings.Clear();
            this.ergebnisValue2Lb.DataBindings.Clear();

            this.sumDiffLb.DataBindings.Clear();
            this.ergebnisDiffLb.DataBindings.Clear();

            this.artValue1Lb.DataBindings.Clear();
            this.sumValue1Lb.DataBindings.Clear();
            this.ergebnisValue1Lb.DataBindings.Clear();
            this.sumTitleLb.DataBindings.Clear();
            this.ergebnisTitleLb.DataBindings.Clear();

            this.artValue2Lb.DataBindings.Clear();
            this.sumValue2Lb.DataBindings.Clear();
            this.ergebnisValue2Lb.DataBindings.Clear();
            this.diffLb.DataBindings.Clear();
            this.sumDiffLb.DataBindings.Clear();
            this.ergebnisDiffLb.DataBindings.Clear();
        }

        #endregion Privat Methode

        /// <summary>
        /// Read-only data object for one display, which stores the caller's array and dictionaries
        /// and works out each bound value from them when it is read. Row 1 reads typen[0] and row 2
        /// reads typen[1]. Every getter checks the array length before indexing, then does a
        /// dictionary lookup and falls back to an empty name, SystemColors.Window or 0.
        /// </summary>
        private sealed class DisplayErgebnis
        {
            private readonly BuchungBilanzTypen[] typen;
            private readonly Dictionary<BuchungBilanzTypen, decimal> summen;
            private readonly Dictionary<BuchungBilanzTypen, decimal> ergebnisse;
            private readonly Dictionary<BuchungBilanzTypen, string> arten;
            private readonly Dictionary<BuchungBilanzTypen, Color> backColors;

            internal DisplayErgebnis(Stammdaten.Wirtschaftsjahr wirtschaftsjahr, BuchungBilanzTypen[] typen,
                                     Dictionary<BuchungBilanzTypen, decimal> summen, Dictionary<BuchungBilanzTypen, decimal> ergebnisse)
            {
                if (typen == null)
                    throw new ArgumentNullException("typen");
                if (summen == null)
                    throw new ArgumentNullException("summen");
                if (ergebnisse == null)
                    throw new ArgumentNullException("ergebnisse");

                this.typen = typen;
                this.summen = summen;
                this.ergebnisse = ergebnisse;
                this.arten = new Dictionary<BuchungBilanzTypen, string>();
                // Only Handelsbilanz and Steuerbilanz get a name and a colour, so another type
                // such as Beleg shows an empty name on the Window background. The Handelsbilanz
                // name becomes 4/3 Rechnung when the fiscal year's Abschlussart is Bwa, and it
                // stays Handelsbilanz when the year is null.
                this.arten.Add(BuchungBilanzTypen.Handelsbilanz,
                               wirtschaftsjahr != null && wirtschaftsjahr.Abschlussart == Abschlussarten.Bwa ? "4/3 Rechnung" : "Handelsbilanz");
                this.arten.Add(BuchungBilanzTypen.Steuerbilanz, "Steuerbilanz");

                this.backColors = new Dictionary<BuchungBilanzTypen, Color>();
                this.backColors.Add(BuchungBilanzTypen.Handelsbilanz, BuchungUtils.GetTypBackColor(BuchungBilanzTypen.Handelsbilanz));
                this.backColors.Add(BuchungBilanzTypen.Steuerbilanz, BuchungUtils.GetTypBackColor(BuchungBilanzTypen.Steuerbilanz));
            }

            /// <summary>
            /// Gives the control's Typ1 and Typ2 getters access to the array; no label binds to it.
            /// </summary>
            internal BuchungBilanzTypen[] Typen
            {
                get { return this.typen; }
            }

            public string ArtValue1
            {
                get
                {
                    string retVal;
                    if (this.typen.Length > 0 && this.arten.TryGetValue(typen[0], out retVal))
                        return retVal;
                    return String.Empty;
                }
            }

            public Color BackColorValue1
            {
                get
                {
                    Color retVal;
                    if (this.typen.Length > 0 && this.backColors.TryGetValue(typen[0], out retVal))
                        return retVal;
                    return SystemColors.Window;
                }
            }

            public decimal SumValue1
            {
                get
                {
                    decimal retVal;
                    if (this.typen.Length > 0 && this.summen.TryGetValue(typen[0], out retVal))
                        return retVal;
                    return default(decimal);
                }
            }

            public decimal ErgebnisValue1
            {
                get
                {
                    decimal retVal;
                    if (this.typen.Length > 0 && this.ergebnisse.TryGetValue(typen[0], out retVal))
                        return retVal;
                    return default(decimal);
                }
            }

            public string ArtValue2
            {
                get
                {
                    string retVal;
                    if (typen.Length > 1 && this.arten.TryGetValue(typen[1], out retVal))
                        return retVal;
                    return String.Empty;
                }
            }

            public Color BackColorValue2
            {
                get
                {
                    Color retVal;
                    if (this.typen.Length > 1 && this.backColors.TryGetValue(typen[1], out retVal))
                        return retVal;
                    return SystemColors.Window;
                }
            }

            public decimal SumValue2
            {
                get
                {
                    decimal retVal;
                    if (this.typen.Length > 1 && this.summen.TryGetValue(typen[1], out retVal))
                        return retVal;
                    return default(decimal);
                }
            }

            public decimal ErgebnisValue2
            {
                get
                {
                    decimal retVal;
                    if (this.typen.Length > 1 && this.ergebnisse.TryGetValue(typen[1], out retVal))
                        return retVal;
                    return default(decimal);
                }
            }

            /// <summary>
            /// Subtracts the Steuerbilanz sum from the Handelsbilanz sum, looked up by key whatever
            /// the order in typen. For example, 1200.50 and 1000.00 give 200.50, and if either key
            /// is missing the result is 0.
            /// </summary>
            public decimal SumDiff
            {
                get
                {
                    decimal retVal1;
                    decimal retVal2;
                    if (this.summen.TryGetValue(BuchungBilanzTypen.Handelsbilanz, out retVal1) &&
                        this.summen.TryGetValue(BuchungBilanzTypen.Steuerbilanz, out retVal2))
                        return retVal1 - retVal2;
                    return default(decimal);
                }
            }

            /// <summary>
            /// Same subtraction over the results; a negative value means the Steuerbilanz result is
            /// the larger one.
            /// </summary>
            public decimal ErgebnisDiff
            {
                get
                {
                    decimal retVal1;
                    decimal retVal2;
                    if (this.ergebnisse.TryGetValue(BuchungBilanzTypen.Handelsbilanz, out retVal1) &&
                        this.ergebnisse.TryGetValue(BuchungBilanzTypen.Steuerbilanz, out retVal2))
                        return retVal1 - retVal2;
                    return default(decimal);
                }
            }

            /// <summary>
            /// True once at least one type is given; it controls the titles and row 1.
            /// </summary>
            public bool VisibleValue1AndTitle
            {
                get { return this.typen.Length > 0; }
            }

            /// <summary>
            /// Needs at least two types; it controls row 2 and the difference row.
            /// </summary>
            public bool VisibleValue2AndDiff
            {
                get { return this.typen.Length > 1; }
            }
        }

        /// <summary>
        /// Wired to the second-row sum label's Click in InitializeComponent. The original sender
        /// and args are replaced by the control itself and EventArgs.Empty.
        /// </summary>
        private void sumValue2Lb_Click(object sender, EventArgs e)
        {
            OnUmbuchungenTyp2Clicked(EventArgs.Empty);
        }

        /// <summary>
        /// Protected virtual, so a derived control can change how the event is raised. The
        /// null-conditional call skips raising it when there are no subscribers.
        /// </summary>
        protected virtual void OnUmbuchungenTyp2Clicked(EventArgs e)
        {
            this.UmbuchungenTyp2Clicked?.Invoke(this, e);
        }
    }
}
