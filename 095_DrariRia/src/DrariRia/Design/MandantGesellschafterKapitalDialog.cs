/*
 * Shows in a read-only grid how a Mandant's capital, or one Gesellschafter's capital, changed over
 * time. The constructor fixes the view: passing a Gesellschafter gives a single-member view with
 * the number and name columns hidden, and passing none gives a company view whose member list
 * OnShown fills with non-deleted members. Display refreshes everything: it shows the Stammkapital
 * figure, builds rows through GetGesellschafterKapitalChronologisch and GetDifferenzbetraege, and
 * hands them to DrawGrid. Choosing a period with the button reruns Display for that range, which
 * also adds a summary row for the day before the period starts.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using C1.Win.C1FlexGrid;
using Vallalia;
using Vallalia.Common;
using Vallalia.Common.Controls;
using Vallalia.ComponentModel;

namespace DrariRia.Design
{
    internal class MandantGesellschafterKapitalDialog : PositionedForm
    {
        /// <summary>
        /// The Mandant whose members the company view lists and whose Stammkapital it shows; also
        /// passed to the period selection form.
        /// </summary>
        private readonly DrariRia.Mandant mandant;
        /// <summary>
        /// Members whose capital is evaluated: exactly the given member in the single-member view,
        /// otherwise filled in OnShown.
        /// </summary>
        private readonly List<DrariRia.Gesellschafter> gesellschafterList;
        private readonly View view;
        /// <summary>
        /// Period last chosen in the selection form; only zeitraumButton_Click assigns these.
        /// </summary>
        private DateTime von;
        private DateTime bis;
        /// <summary>
        /// Grid column indices are looked up once by column name in the constructor, so these names
        /// must match the column layout that InitializeComponent loads from resources.
        /// </summary>
        private readonly int colStichtag;
        private readonly int colZugang;
        private readonly int colAbgang;
        private readonly int colKapitalEinbezahlt;
        private readonly int colKapitalOffen;
        private readonly int colGesellschafternummer;
        private readonly int colName;
        /// <summary>
        /// Rows currently shown; Display clears and refills this list on every call.
        /// </summary>
        private readonly Vallalia.ComponentModel.BindingListView<GesellschafterStichtag> gesellschafterStichtagList;

        /// <summary>
        /// Decides which totals the rows show: company-wide (KapitalBasis.Mandant) or the member's
        /// own (KapitalBasis.Gesellschafter).
        /// </summary>
        private enum View
        {
            Gesellschaft,
            Gesellschafter
        }

        private IContainer components;
        private Panel contentPanel;
        private Panel stichtagPanel;
        private ProfessionalFlexGrid gesKapitalGrid;
        private Panel kapitalPanel;
        private Label kapitalLabel;
        private Panel kumEntryPanel;
        private Label stichtagTextLb;
        private Button stichtagButton;
        private Label zeitraumLb;
        private Label kapitalValueLabel;

        /// <summary>
        /// The view is set here and stays fixed for the dialog's lifetime; with no Gesellschafter
        /// the member list stays empty until OnShown fills it.
        /// </summary>
        public MandantGesellschafterKapitalDialog(Mandant mandant, Gesellschafter gesellschafter)
        {
            InitializeComponent();

            this.BackColor = VallaliaColorTable.StammBackColor;
            this.Font = SystemFonts.MessageBoxFont;
            this.SetStyleStamm();
            // The column lookups need the grid that InitializeComponent builds, so they must come
            // after that call.
            colStichtag = gesKapitalGrid.Cols["Stichtag"].Index;
            colZugang = gesKapitalGrid.Cols["Zugang"].Index;
            colAbgang = gesKapitalGrid.Cols["Abgang"].Index;
            colKapitalEinbezahlt = gesKapitalGrid.Cols["KapitalEinbezahlt"].Index;
            colKapitalOffen = gesKapitalGrid.Cols["KapitalOffen"].Index;
            colGesellschafternummer = gesKapitalGrid.Cols["Gesellschafternummer"].Index;
            colName = gesKapitalGrid.Cols["Name"].Index;
            this.mandant = mandant;
            this.gesellschafterList = new List<DrariRia.Gesellschafter>();
            if (gesellschafter != null)
            {
                if (gesellschafter.Person == null)
                {
                    this.Text = string.Format("Gesellschafter Kapitalentwicklung - {0} !Person noch nicht zugewiesen!", gesellschafter.Nummer); 
                }
                else
                {
                    this.Text = string.Format("Gesellschafter Kapitalentwicklung - {0} {1}", gesellschafter.Nummer, gesellschafter.Person);
                }
                // Width 0 hides the number and name columns because every row belongs to the same
                // member; this also hides the "bis zum" text of the summary row.
                gesKapitalGrid.Cols[this.colGesellschafternummer].Width = 0;
                gesKapitalGrid.Cols[this.colName].Width = 0;
                gesellschafterList.Add(gesellschafter);
                this.view = View.Gesellschafter;
            }
            else
            {
                this.Text = "Gesellschaft Kapitalentwicklung";
                this.view = View.Gesellschaft;
            }
            this.gesellschafterStichtagList = new Vallalia.ComponentModel.BindingListView<GesellschafterStichtag>();
        }

        protected override void OnShown(EventArgs e)
        {
            base.OnShown(e);
            try
            {
                // Only the company view reaches this with an empty list, and deleted members are
                // left out.
                if (this.gesellschafterList.Count < 1)
                {
                    foreach (StichtagZuordnung<GesellschafterBase> szGesellschafter in mandant.Gesellschafter)
                    {
                        Gesellschafter g = (Gesellschafter)szGesellschafter.Eigenschaft;
                        if (!g.Geloescht)
                        {
                            gesellschafterList.Add(g);
                        }
                    }
                }
                // Display treats the pair MinValue and today's date as "no period chosen", so it
                // draws no summary row.
                Display(DateTime.MinValue, DateTime.Now.Date);
            }
            catch (Exception ex)
            {
                // Errors while loading are shown to the user instead of escaping OnShown.
                ExceptionHandler.Show(this, ex);
            }
        }

        /// <summary>
        /// Sums paid-in and open capital at stichtag over the members still in the company after
        /// that day; a member whose Austrittsdatum is on or before stichtag contributes nothing.
        /// Display calls this with the day before the period start to build the summary row.
        /// </summary>
        private KapitalStichtag GetKapitalStichtag(DateTime stichtag, IEnumerable<Gesellschafter> selGesellschafterList)
        {
            decimal einbezahltesKapital = 0;
            decimal offenesKapital = 0;
            foreach (Gesellschafter g in selGesellschafterList)
            {
                if (g.Austrittsdatum > stichtag)
                {
                    einbezahltesKapital += g.GetEingezahltesKapitalBetrag(stichtag);
                    offenesKapital += g.GetOffenesKapital(stichtag);
                }
            }
            return new KapitalStichtag(stichtag, einbezahltesKapital, offenesKapital);
        }

        /// <summary>
        /// Builds one row for each non-deleted capital entry whose GueltigAb date lies within
        /// von..bis inclusive. It adds one exit row for each member whose Austrittsdatum falls in
        /// that range, and returns the rows newest first.
        /// </summary>
        private Vallalia.ComponentModel.BindingListView<GesellschafterStichtag> GetGesellschafterKapitalChronologisch(DateTime von, DateTime bis, IEnumerable<Gesellschafter> selGesellschafterList)
        {
            Vallalia.ComponentModel.BindingListView<GesellschafterStichtag> gesKapitalList = new Vallalia.ComponentModel.BindingListView<GesellschafterStichtag>();

            foreach (Gesellschafter g in selGesellschafterList)
            {
                // Maps each capital entry Id to its change in paid-in capital; this must run
                // before the loop because it also sorts g.Kapital in place.
                Dictionary<long, decimal> differenzbetraege = this.GetDifferenzbetraege(g.Kapital);
                
                foreach (StichtagZuordnung<GesellschafterKapital> gesKap in g.Kapital)
                {
                    if (gesKap.Geloescht == false)
                    {
                        if (gesKap.GueltigAb.Date >= von.Date)
                        {
                            if (gesKap.GueltigAb.Date <= bis.Date)
                            {
                                decimal kapital;
                                // An Id missing from the map leaves kapital at 0, which the else
                                // branch records as an Abgang of 0.
                                differenzbetraege.TryGetValue(gesKap.Id, out kapital);
                                // A positive change is a Zugang; zero or negative becomes an
                                // Abgang with the sign flipped, so a change of -300 is an Abgang
                                // of 300.
                                if (kapital > 0)
                                {
                                    // DateTime.MinValue as the deviating date marks an ordinary
                                    // capital row, not an exit row.
                                    gesKapitalList.Add(new GesellschafterStichtag(g, gesKap, kapital, Zahlung.Zugang, DateTime.MinValue, view == View.Gesellschaft ? KapitalBasis.Mandant : KapitalBasis.Gesellschafter));
                                }
                                else
                                {
                                    gesKapitalList.Add(new GesellschafterStichtag(g, gesKap, kapital * -1, Zahlung.Abgang, DateTime.MinValue, view == View.Gesellschaft ? KapitalBasis.Mandant : KapitalBasis.Gesellschafter));
                                }
                            }
                        }
                    }
                }
                //Abgang
                if (g.Austrittsdatum.Date >= von.Date)                
                {
                    if (g.Austrittsdatum.Date <= bis.Date)
                    {
                        // The exit row takes the capital entry valid at bis and reports its whole
                        // paid-in capital as the Abgang, dated at the exit day.
                        StichtagZuordnung<GesellschafterKapital> gesKap = g.GetGesellschafterKapital(bis.Date);
                        if (gesKap != null)
                        {
                            gesKapitalList.Add(new GesellschafterStichtag(g, gesKap, gesKap.Eigenschaft.EingezahltesKapital, Zahlung.Abgang, g.Austrittsdatum.Date, this.view == View.Gesellschaft ? KapitalBasis.Mandant : KapitalBasis.Gesellschafter));
                        }
                    }
                }
            }
            // Negating CompareTo sorts descending by Stichtag, so the newest change comes first.
            gesKapitalList.Sort((GesellschafterStichtag x, GesellschafterStichtag y) => { return -1 * x.Stichtag.CompareTo(y.Stichtag); } );
            return gesKapitalList;
        }

        /// <summary>
        /// For each capital entry Id, works out the difference in EingezahltesKapital from the
        /// previous non-deleted entry in GueltigAb order. For example, entries of 1000, 1500 and
        /// 1200 give 1000, 500 and -300. As a side effect it sorts the passed collection in place.
        /// </summary>
        private Dictionary<long, decimal> GetDifferenzbetraege(StichtagZuordnungCollection<GesellschafterKapital> stichtagZuordnungCollection)
        {
            Dictionary<long, decimal> resList = new Dictionary<long, decimal>();
            stichtagZuordnungCollection.Sort(delegate(StichtagZuordnung<GesellschafterKapital> x, StichtagZuordnung<GesellschafterKapital> y) { return x.GueltigAb.CompareTo(y.GueltigAb); });

            decimal betragPrev = 0;
            for (int i = 0; i < stichtagZuordnungCollection.Count; ++i)
            {
                // Deleted entries are skipped without updating betragPrev, so the next entry is
                // compared with the last non-deleted one.
                if (stichtagZuordnungCollection[i].Geloescht)
                {
                    continue;
                }
                decimal betragNext = 0;
                // An entry without Eigenschaft counts as 0 paid-in capital.
                if (stichtagZuordnungCollection[i].Eigenschaft != null)
                {
                    betragNext = stichtagZuordnungCollection[i].Eigenschaft.EingezahltesKapital; 
                }
                // The first entry gets its full amount, and since betragPrev starts at 0, a first
                // non-deleted entry at a later index also gets its full amount. An Id seen before
                // keeps its first difference, which avoids the exception Dictionary.Add throws on
                // a duplicate key, while betragPrev still moves on.
                if (i == 0)
                {
                    resList.Add(stichtagZuordnungCollection[i].Id, betragNext);
                }
                else if (resList.ContainsKey(stichtagZuordnungCollection[i].Id) == false)
                {
                    resList.Add(stichtagZuordnungCollection[i].Id, betragNext - betragPrev);
                }
                betragPrev = betragNext;
            }
            return resList;
        }

        /// <summary>
        /// Refreshes the label, the rows and the period text for von..bis. With the pair MinValue
        /// and today's date, rows keep their newest-first order and no summary row is added. Any
        /// other pair sorts the rows oldest first, by name on ties, and appends a summary row for
        /// the day before von.
        /// </summary>
        private void Display(DateTime von, DateTime bis)
        {
            this.gesellschafterStichtagList.Clear();
            if (view == View.Gesellschafter)
            {
                // The single-member view shows that member's Stammkapital at bis; the company view
                // shows the Mandant's.
                kapitalValueLabel.Text = gesellschafterList[0].GetStammkapitalBetrag(bis).ToString("N2");
            }
            else
            {
                kapitalValueLabel.Text = mandant.GetStammkapital(bis).ToString("N2");
            }
            this.gesellschafterStichtagList.AddRange(GetGesellschafterKapitalChronologisch(von, bis, gesellschafterList));
            
            // bis is compared with today's date, so this matches only a call made with
            // DateTime.Now.Date on the same day.
            if (von == System.DateTime.MinValue && bis == System.DateTime.Now.Date)
            {
                stichtagTextLb.Text = "Aktuell ist kein Zeitraum definiert";
                DrawGrid(this.gesellschafterStichtagList, null);
                return;
            }
            stichtagTextLb.Text = string.Format("Von {0}     Bis {1}", von.ToString("dd.MM.yyyy"), bis.ToString("dd.MM.yyyy"));
            gesellschafterStichtagList.Sort(CompareGesellschafterDatumName);
            // A summary row at von minus one day gives the capital standing just before the
            // period's first row.
            DrawGrid(this.gesellschafterStichtagList, GetKapitalStichtag(von.AddDays(-1), gesellschafterList));
        }

        /// <summary>
        /// Redraws the grid from scratch. A null list leaves the grid untouched, and a null
        /// kapitalStichtag adds no summary row.
        /// </summary>
        private void DrawGrid(IEnumerable<GesellschafterStichtag> gsAuflistung, KapitalStichtag kapitalStichtag)
        {
            if (gsAuflistung == null)
            {
                return;
            }

            // Cutting Rows.Count back to the fixed header rows removes every row of the previous
            // display.
            this.gesKapitalGrid.Rows.Count = this.gesKapitalGrid.Rows.Fixed;
            foreach (GesellschafterStichtag gs in gsAuflistung)
            {
                Row row = this.gesKapitalGrid.AddItem(string.Empty);
                row[this.colStichtag] = gs.Stichtag;
                row[this.colZugang] = gs.Zugang.ToString("N2");
                row[this.colAbgang] = gs.Abgang.ToString("N2");
                row[this.colKapitalEinbezahlt] = gs.EingezahltesKapital.ToString("N2");
                row[this.colKapitalOffen] = gs.OffenesKapital.ToString("N2");
                row[this.colGesellschafternummer] = gs.Gesellschafternummer;
                row[this.colName] = gs.Name;
            }
            if (kapitalStichtag != null)
            {
                // The summary row leaves Zugang, Abgang and the number empty and puts its date
                // text in the name column.
                Row row = this.gesKapitalGrid.AddItem(string.Empty);
                row[this.colStichtag] = kapitalStichtag.Stichtag;
                row[this.colKapitalEinbezahlt] = kapitalStichtag.EinbezahltesKapital.ToString("N2");
                row[this.colKapitalOffen] = kapitalStichtag.OffenesKapital.ToString("N2");
                row[this.colName] = string.Format("bis zum {0}", kapitalStichtag.Stichtag.ToString("dd.MM.yyyy"));
            }
        }
 
        /// <summary>
        /// Colours the grid's SubTotal0 and SubTotal1 styles from the Stamm colour table.
        /// </summary>
        public void SetStyleStamm()
        {
            this.gesKapitalGrid.Styles["SubTotal0"].BackColor = VallaliaColorTable.StammHeadlineBackColor;
            this.gesKapitalGrid.Styles["SubTotal0"].ForeColor = VallaliaColorTable.StammHeadlineForeColor;
            this.gesKapitalGrid.Styles["SubTotal1"].BackColor = VallaliaColorTable.StammBackColor;
            this.gesKapitalGrid.Styles["SubTotal1"].ForeColor = VallaliaColorTable.StammForeColor;
        }

        /// <summary>
        /// One grid row, either a capital change or an exit of one member; its amounts and totals
        /// are fixed when it is constructed.
        /// </summary>
        internal class GesellschafterStichtag
        {
            private readonly Gesellschafter gesellschafter;
            private readonly StichtagZuordnung<GesellschafterKapital> gesellschafterKapital;
            private readonly decimal zugang;
            private readonly decimal abgang;
            private readonly decimal eingezahltesKapital;
            private readonly decimal offenesKapital;
            private readonly Zahlung zahlung;
            private readonly DateTime abweichenderStichtag;

            /// <summary>
            /// betrag fills either abgang or zugang, and the other stays 0. Totals come from the
            /// member alone for KapitalBasis.Gesellschafter, or from BeteiligtAn for
            /// KapitalBasis.Mandant. Exit rows (an Abgang with a deviating date after MinValue)
            /// evaluate totals at the exit day; other rows use the entry's GueltigAb.
            /// </summary>
            internal GesellschafterStichtag(Gesellschafter gesellschafter, StichtagZuordnung<GesellschafterKapital> gesellschafterKapital, decimal betrag, Zahlung zahlung, DateTime abweichenderStichtag, KapitalBasis basis)
            {
                this.gesellschafter = gesellschafter;
                this.gesellschafterKapital = gesellschafterKapital;
                this.abweichenderStichtag = abweichenderStichtag;
                if (zahlung == Zahlung.Abgang)
                {
                    this.abgang = betrag;
                }
                else
                {
                    this.zugang = betrag;
                }
                this.zahlung = zahlung;
                if (basis == KapitalBasis.Gesellschafter)
                {
                    if (zahlung == Zahlung.Abgang && abweichenderStichtag > DateTime.MinValue)
                    {
                        this.eingezahltesKapital = gesellschafter.GetEingezahltesKapitalBetrag(abweichenderStichtag);
                        this.offenesKapital = gesellschafter.GetOffenesKapital(abweichenderStichtag);
                    }
                    else
                    {
                        this.eingezahltesKapital = gesellschafter.GetEingezahltesKapitalBetrag(gesellschafterKapital.GueltigAb);
                        this.offenesKapital = gesellschafter.GetOffenesKapital(gesellschafterKapital.GueltigAb);
                    }
                }
                else
                {
                    if (zahlung == Zahlung.Abgang && abweichenderStichtag > DateTime.MinValue)
                    {
                        this.eingezahltesKapital = gesellschafter.BeteiligtAn.GetEingezahltesKapital(abweichenderStichtag);
                        this.offenesKapital = gesellschafter.BeteiligtAn.GetOffenesKapital(abweichenderStichtag);
                    }
                    else 
                    {
                        // For company totals, an entry whose GueltigAb is MinValue is taken as
                        // valid from the member's Eintrittsdatum.
                        if (gesellschafterKapital.GueltigAb == DateTime.MinValue)
                        {
                            this.eingezahltesKapital = gesellschafter.BeteiligtAn.GetEingezahltesKapital(gesellschafter.Eintrittsdatum);
                            this.offenesKapital = gesellschafter.BeteiligtAn.GetOffenesKapital(gesellschafter.Eintrittsdatum);
                        }
                        else
                        {
                            this.eingezahltesKapital = gesellschafter.BeteiligtAn.GetEingezahltesKapital(gesellschafterKapital.GueltigAb);
                            this.offenesKapital = gesellschafter.BeteiligtAn.GetOffenesKapital(gesellschafterKapital.GueltigAb);
                        }
                    }
                }
            }

            /// <summary>
            /// Chooses the date the same way the constructor does: the exit day for exit rows,
            /// Eintrittsdatum for entries valid from MinValue, otherwise GueltigAb.
            /// </summary>
            public DateTime Stichtag
            {
                get
                {
                    if (zahlung == Zahlung.Abgang && abweichenderStichtag > DateTime.MinValue)
                    {
                        return gesellschafter.Austrittsdatum;
                    }
                    if (gesellschafterKapital.GueltigAb == DateTime.MinValue)
                    {
                        return gesellschafter.Eintrittsdatum;
                    }
                    return gesellschafterKapital.GueltigAb;
                }
            }
            public int Gesellschafternummer { get { return gesellschafter.Nummer; } }
            public string Name
            {
                get
                {
                    // Placeholder text, matching the dialog title, when no person is assigned.
                    if (gesellschafter.Person == null)
                    {
                        return "!Person noch nicht zugewiesen!";
                    }
                    return gesellschafter.Person.ToString();
                }
            }
            public decimal Kapitalanteil { get { return gesellschafterKapital.Eigenschaft.KapitalAnteil; } }
            public decimal Abgang { get { return this.abgang; } }
            public decimal Zugang { get { return this.zugang; } }
            public decimal EingezahltesKapital { get { return this.eingezahltesKapital; } }
            public decimal OffenesKapital { get { return this.offenesKapital; } }
            public override string ToString()
            {
                return string.Format("{0} - {1}", this.Name, this.Stichtag); 
            }
        }

        internal enum Zahlung
        {
            Zugang,
            Abgang
        }

        internal enum KapitalBasis
        {
            Mandant,
            Gesellschafter
        }

        /// <summary>
        /// Immutable snapshot of summed paid-in and open capital on one day, used for the summary
        /// row.
        /// </summary>
        internal class KapitalStichtag
        {
            private readonly decimal einbezahltesKapital;
            private readonly decimal offenesKapital;
            private readonly DateTime stichtag;
            internal KapitalStichtag(DateTime stichtag, decimal einbezahltesKapital, decimal offenesKapital)
            {
                this.stichtag = stichtag;
                this.einbezahltesKapital = einbezahltesKapital;
                this.offenesKapital = offenesKapital;
            }
            public DateTime Stichtag { get { return this.stichtag; } }
            public decimal EinbezahltesKapital { get { return this.einbezahltesKapital; } }
            public decimal OffenesKapital { get { return this.offenesKapital; } }
        }

        /// <summary>
        /// Orders ascending by Stichtag, then by Name using culture-sensitive string.Compare.
        /// </summary>
        private static int CompareGesellschafterDatumName(GesellschafterStichtag x, GesellschafterStichtag y)
        {
            int res = x.Stichtag.CompareTo(y.Stichtag);
            if (res != 0) return res;
            res = string.Compare(x.Name, y.Name);
            return res;
        }

        private void gesKapitalGrid_AfterResizeColumn(object sender, RowColEventArgs e)
        {

        }

        /// <summary>
        /// Opens the period selection form: OK shows the chosen range, No returns to the no-period
        /// display, and any other result changes nothing.
        /// </summary>
        private void zeitraumButton_Click(object sender, EventArgs e)
        {
            using (GesellschaftZeitraumAuswahlForm form = new GesellschaftZeitraumAuswahlForm(this.mandant))
            {
                DialogResult res = form.ShowDialog(this);
                if (res == DialogResult.OK)
                {
                    this.von = form.ZeitraumVon;
                    this.bis = form.ZeitraumBis;
                    this.Display(this.von, this.bis); 
                }
                else if (res == DialogResult.No)
                {
                    this.Display(DateTime.MinValue, DateTime.Now.Date);
                }
            }
        }

        /// <summary>
        /// When disposing explicitly, disposes the designer components, then the base form.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Builds the layout: a period panel docked on top, and a content panel holding the
        /// Stammkapital label and a read-only, unsortable grid that fills the rest; the grid's
        /// columns come from a resource string.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(MandantGesellschafterKapitalDialog));
            this.contentPanel = new System.Windows.Forms.Panel();
            this.gesKapitalGrid = new Vallalia.Common.Controls.ProfessionalFlexGrid();
            this.kapitalPanel = new System.Windows.Forms.Panel();
            this.kapitalValueLabel = new System.Windows.Forms.Label();
            this.kapitalLabel = new System.Windows.Forms.Label();
            this.stichtagPanel = new System.Windows.Forms.Panel();
            this.stichtagTextLb = new System.Windows.Forms.Label();
            this.stichtagButton = new System.Windows.Forms.Button();
            this.zeitraumLb = new System.Windows.Forms.Label();
            this.kumEntryPanel = new System.Windows.Forms.Panel();
            this.contentPanel.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.gesKapitalGrid)).BeginInit();
            this.kapitalPanel.SuspendLayout();
            this.stichtagPanel.SuspendLayout();
            this.SuspendLayout();
            // 
            // contentPanel
            // 
            this.contentPanel.Controls.Add(this.gesKapitalGrid);
            this.contentPanel.Controls.Add(this.kapitalPanel);
            this.contentPanel.Dock = System.Windows.Forms.DockStyle.Fill;
            this.contentPanel.Location = new System.Drawing.Point(0, 30);
            this.contentPanel.Name = "contentPanel";
            this.contentPanel.Padding = new System.Windows.Forms.Padding(10, 0, 10, 10);
            this.contentPanel.Size = new System.Drawing.Size(989, 468);
            this.contentPanel.TabIndex = 2;
            // 
            // gesKapitalGrid
            // 
            this.gesKapitalGrid.AllowDragging = C1.Win.C1FlexGrid.AllowDraggingEnum.None;
            this.gesKapitalGrid.AllowEditing = false;
            this.gesKapitalGrid.AllowMerging = C1.Win.C1FlexGrid.AllowMergingEnum.Nodes;
            this.gesKapitalGrid.AllowSorting = C1.Win.C1FlexGrid.AllowSortingEnum.None;
            this.gesKapitalGrid.AutoGenerateColumns = false;
            this.gesKapitalGrid.AutoResize = false;
            this.gesKapitalGrid.ColumnInfo = resources.GetString("gesKapitalGrid.ColumnInfo");
            this.gesKapitalGrid.Dock = System.Windows.Forms.DockStyle.Fill;
            this.gesKapitalGrid.DrawMode = C1.Win.C1FlexGrid.DrawModeEnum.OwnerDraw;
            this.gesKapitalGrid.ExtendLastCol = true;
            this.gesKapitalGrid.Location = new System.Drawing.Point(10, 28);
            this.gesKapitalGrid.Name = "gesKapitalGrid";
            this.gesKapitalGrid.Rows.Count = 1;
            this.gesKapitalGrid.Rows.DefaultSize = 17;
            this.gesKapitalGrid.SelectionMode = C1.Win.C1FlexGrid.SelectionModeEnum.Row;
            this.gesKapitalGrid.Size = new System.Drawing.Size(969, 430);
            this.gesKapitalGrid.StyleInfo = resources.GetString("gesKapitalGrid.StyleInfo");
            this.gesKapitalGrid.TabIndex = 5;
            this.gesKapitalGrid.Tree.Column = 0;
            this.gesKapitalGrid.Tree.Style = C1.Win.C1FlexGrid.TreeStyleFlags.Lines | C1.Win.C1FlexGrid.TreeStyleFlags.Symbols | C1.Win.C1FlexGrid.TreeStyleFlags.ButtonBar | C1.Win.C1FlexGrid.TreeStyleFlags.Leaf;
            this.gesKapitalGrid.AfterResizeColumn += new C1.Win.C1FlexGrid.RowColEventHandler(this.gesKapitalGrid_AfterResizeColumn);
            // 
            // kapitalPanel
            // 
            this.kapitalPanel.Controls.Add(this.kapitalValueLabel);
            this.kapitalPanel.Controls.Add(this.kapitalLabel);
            this.kapitalPanel.Dock = System.Windows.Forms.DockStyle.Top;
            this.kapitalPanel.Location = new System.Drawing.Point(10, 0);
            this.kapitalPanel.Name = "kapitalPanel";
            this.kapitalPanel.Size = new System.Drawing.Size(969, 28);
            this.kapitalPanel.TabIndex = 8;
            // 
            // kapitalValueLabel
            // 
            this.kapitalValueLabel.AutoSize = true;
            this.kapitalValueLabel.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.kapitalValueLabel.Location = new System.Drawing.Point(42, 7);
            this.kapitalValueLabel.Name = "kapitalValueLabel";
            this.kapitalValueLabel.Size = new System.Drawing.Size(32, 13);
            this.kapitalValueLabel.TabIndex = 9;
            this.kapitalValueLabel.Text = "0,00";
            // 
            // kapitalLabel
            // 
            this.kapitalLabel.AutoSize = true;
            this.kapitalLabel.Location = new System.Drawing.Point(-3, 7);
            this.kapitalLabel.Name = "kapitalLabel";
            this.kapitalLabel.Size = new System.Drawing.Size(39, 13);
            this.kapitalLabel.TabIndex = 0;
            this.kapitalLabel.Text = "Kapital";
            // 
            // stichtagPanel
            // 
            this.stichtagPanel.Controls.Add(this.stichtagTextLb);
            this.stichtagPanel.Controls.Add(this.stichtagButton);
            this.stichtagPanel.Controls.Add(this.zeitraumLb);
            this.stichtagPanel.Dock = System.Windows.Forms.DockStyle.Top;
            this.stichtagPanel.Location = new System.Drawing.Point(0, 0);
            this.stichtagPanel.Name = "stichtagPanel";
            this.stichtagPanel.Size = new System.Drawing.Size(989, 30);
            this.stichtagPanel.TabIndex = 3;
            // 
            // stichtagTextLb
            // 
            this.stichtagTextLb.AutoSize = true;
            this.stichtagTextLb.Location = new System.Drawing.Point(91, 9);
            this.stichtagTextLb.Name = "stichtagTextLb";
            this.stichtagTextLb.Size = new System.Drawing.Size(159, 13);
            this.stichtagTextLb.TabIndex = 2;
            this.stichtagTextLb.Text = "Aktuell ist kein Zeitraum definiert";
            // 
            // stichtagButton
            // 
            this.stichtagButton.Location = new System.Drawing.Point(59, 4);
            this.stichtagButton.Name = "stichtagButton";
            this.stichtagButton.Size = new System.Drawing.Size(26, 23);
            this.stichtagButton.TabIndex = 1;
            this.stichtagButton.Text = "...";
            this.stichtagButton.UseVisualStyleBackColor = true;
            this.stichtagButton.Click += new System.EventHandler(this.zeitraumButton_Click);
            // 
            // zeitraumLb
            // 
            this.zeitraumLb.AutoSize = true;
            this.zeitraumLb.Location = new System.Drawing.Point(7, 9);
            this.zeitraumLb.Name = "zeitraumLb";
            this.zeitraumLb.Size = new System.Drawing.Size(48, 13);
            this.zeitraumLb.TabIndex = 0;
            this.zeitraumLb.Text = "Zeitraum";
            // 
            // kumEntryPanel
            // 
            this.kumEntryPanel.Dock = System.Windows.Forms.DockStyle.Top;
            this.kumEntryPanel.Location = new System.Drawing.Point(0, 0);
            this.kumEntryPanel.Name = "kumEntryPanel";
            this.kumEntryPanel.Size = new System.Drawing.Size(989, 41);
            this.kumEntryPanel.TabIndex = 3;
            // 
            // MandantGesellschafterKapitalDialog
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(989, 498);
            this.Controls.Add(this.contentPanel);
            this.Controls.Add(this.stichtagPanel);
            this.MinimumSize = new System.Drawing.Size(492, 372);
            this.Name = "MandantGesellschafterKapitalDialog";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Kapital des Mandanten";
            this.contentPanel.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.gesKapitalGrid)).EndInit();
            this.kapitalPanel.ResumeLayout(false);
            this.kapitalPanel.PerformLayout();
            this.stichtagPanel.ResumeLayout(false);
            this.stichtagPanel.PerformLayout();
            this.ResumeLayout(false);

        }
    }
}
