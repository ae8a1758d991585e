/*
 * Shows, for every non-deleted partner, which account numbers they use, and flags any account
 * shared by several partners. When the form is first shown, OnShown loads the chart of accounts
 * once and then gathers each partner's account numbers from two sources: semicolon-separated index
 * strings, which may hold single entries or numeric ranges, and linked partner accounts of
 * selected kinds. Each partner's numbers are de-duplicated and added to a global column list and
 * to a per-account counter. DrawGrid then builds one column per account number and marks each
 * partner's cells with a red check if the count exceeds one, and a green check otherwise. The
 * loading order matters: sachkonten must be loaded before any index is resolved, and the sorted
 * kontoList must stay unchanged while column positions are looked up.
 */
#region Using

using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

using Vallalia;
using Vallalia.Common;
using Vallalia.Common.Controls;
using Vallalia.ComponentModel;
using Vallalia.Rechnungswesen;
using DrariRia.Update;
using DrariRia.Update.Helpers;

using C1.Win.C1FlexGrid;
#endregion

namespace DrariRia.Design
{
    /// <summary>
    /// Übersichtsform zur Kontenindexverwaltung der Gesellschafter.
    /// </summary>
    /// <since>11.1.3.3</since>
    /// <datum>22.04.2011</datum>
    internal partial class GesellschafterKontouebersichtForm : Form
    {
        #region Member

        /// <summary>Die zu verwaltenden Gesellschafter</summary>
        private readonly List<Gesellschafter> gesellschafterList;

        /// <summary>
        /// Die Kontoindizes der Gesellschafter gruppiert
        /// </summary>
        private readonly List<GesellschafterKontenIndizes> gesktoList;

        /// <summary>Liste der vorkommenden Konten der Gesellschafter</summary>
        private readonly List<String> kontoList;

        /// <summary>Die Liste der Sachkonten, auf die diese Gesellschaft zugreift</summary>
        private Sachkonten sachkonten;

        /// <summary>Das Laufwerk</summary>
        private readonly string laufwerk;

        /// <summary>Die Mandanten Id des aktuellen Mandanten, falls es einen Ziehmandanten gibt, die Id des Mandanten</summary>
        private readonly long mdId;

        /// <summary>Die Kontenplannummmer der Mandantenkonten</summary>
        private readonly long kontenplanNummer;

        /// <summary>Suchset zum Erkennen doppelter Konten</summary>
        private readonly Dictionary<String, int> sumDictionary;

        #endregion

        #region Konstruktoren

        /// <summary>
        /// Deleted partners are dropped here and never shown. A kontenplanNummer or mdId below 1
        /// raises ArgumentException, but only after the designer controls have been built.
        /// </summary>
        public GesellschafterKontouebersichtForm(string laufwerk, long mdId, IEnumerable<Gesellschafter> gesList, long kontenplanNummer)
            : base()
        {
            // wichtig
            this.InitializeComponent();

            this.BackColor = VallaliaColorTable.StammBackColor;
            this.Font = SystemFonts.MessageBoxFont;

            this.gesellschafterList = new List<Gesellschafter>();
            foreach (Gesellschafter g in gesList)
            {
                if (!g.Geloescht)
                    this.gesellschafterList.Add(g);
            }

            this.kontoList = new List<string>();
            this.gesktoList = new List<GesellschafterKontenIndizes>();

            this.laufwerk = laufwerk;

            if (kontenplanNummer < 1)
            {
                throw new ArgumentException("Ungültige Kontenplannummer");
            }

            this.kontenplanNummer = kontenplanNummer;

            if (mdId < 1)
            {
                throw new ArgumentException("MandantenId ist ungültig");
            }

            this.mdId = mdId;

            this.sumDictionary = new Dictionary<string, int>();
        }

        #endregion

        #region Overridables

        protected override void OnShown(EventArgs e)
        {
            base.OnShown(e);

            // Forces the form to paint at once, so the window is not blank while the blocking
            // database load below runs on the UI thread.
            this.Refresh();

            Cursor.Current = Cursors.WaitCursor;
            // The pool is disposed after loading, but the loaded accounts and partner data stay in
            // the form's fields and are used by DrawGrid.
            using (var pool = new ManagerPool(laufwerk))
            {
                this.LoadSachkonten(pool);
                this.GetAllKontenIndizes(pool);
            }
            Cursor.Current = Cursors.Default;

            DrawGrid();
        }

        #endregion

        #region Methods

        /// <summary>
        ///Holt alle Kontenindizes und speichert diese in der Member-Variablen ab.
        /// </summary>
        /// <since>11.1.3.3</since>
        /// <datum>22.04.2011</datum>
        private void GetAllKontenIndizes(ManagerPool pool)
        {
            // Loads the partners' account data in one batch before the loop reads their index
            // strings and Konten. The call is skipped when no partner remains after filtering.
            if (this.gesellschafterList.Count > 0)
                pool.GetManager<GesellschafterManager>().LoadGesellschafterKonten(this.gesellschafterList, false);

            foreach (Gesellschafter g in this.gesellschafterList)
            {
                // Collects this partner's account numbers without duplicates. Because of that,
                // AddToSumDictionary below counts each partner at most once per account.
                List<String> singleGesKontoList = new List<string>();
                this.AddKontenIndizesToKontenList(g.KontenIndizesBeteiligung, singleGesKontoList);
                this.AddKontenIndizesToKontenList(g.KontenIndizesEinlagen, singleGesKontoList);
                this.AddKontenIndizesToKontenList(g.KontenIndizesEntnahmen, singleGesKontoList);
                this.AddKontenIndizesToKontenList(g.KontenIndizesFestkapital, singleGesKontoList);
                this.AddKontenIndizesToKontenList(g.KontenIndizesGesellschafterDarlehen, singleGesKontoList);
                this.AddKontenIndizesToKontenList(g.KontenIndizesSonderbetriebsausgaben, singleGesKontoList);
                this.AddKontenIndizesToKontenList(g.KontenIndizesSonderbetriebseinnahmen, singleGesKontoList);
                this.AddKontenIndizesToKontenList(g.KontenIndizesVariablesKapital, singleGesKontoList);
                this.AddKontenIndizesToKontenList(g.KontenIndizesVerrechnungForderung, singleGesKontoList);
                this.AddKontenIndizesToKontenList(g.KontenIndizesVerrechnungVerbindlichkeiten, singleGesKontoList);
                
                foreach(GesellschafterKonto g2 in g.Konten)
                {
                    if (!g2.Geloescht && g2.Sachkonto != null)
                    {
                        GesellschafterKontoart ka = g2.Kontoart;
                        // Only these seven account kinds take part. Linked accounts of any other
                        // kind are ignored.
                        if ((ka == GesellschafterKontoart.Bankkonto) || (ka == GesellschafterKontoart.GesellschafterDarlehen) || (ka == GesellschafterKontoart.Sonderbetriebeinnahmen)
                            || (ka == GesellschafterKontoart.Sonderbetriebsausgaben) || (ka == GesellschafterKontoart.KontoSondervergütung) || (ka == GesellschafterKontoart.KontoSondersteuerposten) || (ka == GesellschafterKontoart.KontoVermögen))
                        {
                            string kontoNummer = this.sachkonten.FindKontoByIdxNr(g2.Sachkonto.Nummer).GetKontonummer(this.kontenplanNummer);
                            if (!string.IsNullOrEmpty(kontoNummer))
                            {
                                if (!this.kontoList.Contains(kontoNummer))
                                    this.kontoList.Add(kontoNummer);

                                if (!singleGesKontoList.Contains(kontoNummer))
                                    singleGesKontoList.Add(kontoNummer);
                            }
                        }
                    }
                }

                // After this loop, a count of 2 for an account such as "1800" means two different
                // partners use it, and DrawGrid marks it red.
                foreach(string s in singleGesKontoList)
                {
                    this.AddToSumDictionary(s);
                }

                this.gesktoList.Add(new GesellschafterKontenIndizes(g, singleGesKontoList));
            }
        }

        /// <summary>
        /// Resolves one index string into account numbers and adds them both to the partner's list
        /// and to the shared kontoList. Example: "4;10-12" adds the account for index 4 and every
        /// account whose index parses to 10, 11 or 12. Blank parts and unknown indices are skipped.
        /// </summary>
        private void AddKontenIndizesToKontenList(string ktoIdxs, List<String> list)
        {
            if (ktoIdxs == null)
                return;

            string[] kontoArray = ktoIdxs.Split(';');
            foreach (string s in kontoArray)
            {
                if (s.Contains("-"))
                {
                    string[] bereichsKonto = s.Split('-');
                    // A part with more than one dash, such as "1-2-3", splits into three pieces
                    // and is ignored.
                    if (bereichsKonto.Length == 2)
                    {
                        Int64 min = 0;
                        // If a bound does not parse, TryParse leaves it at 0. So "x-5" is treated
                        // as the range 0 to 5.
                        Int64.TryParse(bereichsKonto[0].Trim(), out min);
                        Int64 max = 0;
                        Int64.TryParse(bereichsKonto[1].Trim(), out max);
                        // A reversed range such as "200-100" adds nothing.
                        if (max >= min)
                            this.GetBereichsKontoIndezies(min, max, list);
                    }
                }
                else
                {
                    string einKonto = s.Trim();
                    if (!string.IsNullOrEmpty(einKonto))
                    {
                        // The null-conditional call means an index with no matching account yields
                        // null, and that index is skipped.
                        string kontoNummer = this.sachkonten.FindKontoByIdxNr(einKonto)?.GetKontonummer(this.kontenplanNummer);
                        if (!string.IsNullOrEmpty(kontoNummer))
                        {
                            if (!this.kontoList.Contains(kontoNummer))
                                this.kontoList.Add(kontoNummer);

                            if (!list.Contains(kontoNummer))
                                list.Add(kontoNummer);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Scans all accounts and keeps those whose Nummer parses as an integer within min..max
        /// inclusive. Non-numeric numbers never match. Each match is resolved to its number in the
        /// current chart of accounts and added to both lists, without duplicates.
        /// </summary>
        private void GetBereichsKontoIndezies(Int64 min, Int64 max, List<string> list)
        {
            var sachkontenForRange = this.sachkonten.FindAll(sk =>
            {
                Int64 temp;
                if (Int64.TryParse(sk.Nummer, out temp))
                {
                    if ((temp >= min) && (temp <= max))
                        return true;
                }

                return false;
            });
            
            foreach (Sachkonto s in sachkontenForRange)
            {
                string kontoNummer = this.sachkonten.FindKontoByIdxNr(s.Nummer).GetKontonummer(this.kontenplanNummer);
                if (!string.IsNullOrEmpty(kontoNummer))
                {
                    if (!list.Contains(kontoNummer))
                        list.Add(kontoNummer);
                    if (!this.kontoList.Contains(kontoNummer))
                        this.kontoList.Add(kontoNummer);
                }
            }
        }

        /// <summary>
        /// Counts how many partners reference each account number. A first sighting starts the
        /// count at 1.
        /// </summary>
        private void AddToSumDictionary(String kto)
        {
            if (this.sumDictionary.ContainsKey(kto))
            {
                this.sumDictionary[kto]++;
            }
            else
            {
                this.sumDictionary.Add(kto, 1);
            }
        }

        #endregion

        #region LaufzeitlogikHelfer

        /// <summary>
        /// Lädt die notwendigen Sachkonten
        /// </summary>
        /// <since>2.8.3.3</since>
        private void LoadSachkonten(ManagerPool pool)
        {
            // Loads only once per form. If the client has no accounts yet they are imported first;
            // otherwise a re-import runs when the manager reports one is possible. Either way, the
            // accounts and their assignments are then loaded.
            if (this.sachkonten == null)
            {
                var skMgr = pool.GetManager<SachkontenManager>();
                if (!skMgr.ExistsSachkontenMandant(this.mdId))
                {
                    skMgr.ImportSachkontenMandant(mdId);
                }
                else
                {
                    var reImportOpt = skMgr.ReImportSachkontenPossible(this.mdId);
                    if (reImportOpt != SachkontenManager.ReImportPossibleTypes.None)
                    {
                        skMgr.ReImportSachkonten(this.mdId, reImportOpt);
                    }
                }

                this.sachkonten = skMgr.LoadSachkontenMandant(this.mdId);
                skMgr.LoadKontenzuordnungen(this.sachkonten);
            }
        }

        #endregion

        #region ControlGridHandling

        /// <summary>
        /// Zeichnet das Ausgabegrib
        /// </summary>
        /// <since>11.1.3.3</since>
        /// <datum>22.04.2011</datum>
        private void DrawGrid()
        {
            // Turns off repainting during the bulk changes to columns, rows and images. It is
            // turned back on at the end.
            kontoGrid.Redraw = false;

            int rowNumber = 0;

            // Titel für die Ausgabe einfügen
            kontoGrid.SetData(rowNumber, 0, "Person");

            // Nun die Header des (dynamischen Grids) eintragen
            kontoList.Sort((x, y) => x.CompareTo(y));
            
            // Column 0 holds the person. The account at index i of kontoList therefore lands in
            // column i + 1.
            int colNumber = 1;

            foreach (string s in kontoList)
            {
                kontoGrid.Cols.Add();
                kontoGrid.SetData(rowNumber, colNumber, s);
                colNumber++;
            }

            // Adds one trailing column with no caption after the account columns.
            kontoGrid.Cols.Add();

            // Row 0 is the header row; partner rows start at 1.
            rowNumber++;

            foreach (GesellschafterKontenIndizes item in this.gesktoList)
            {
                // Erste Spalte = Person
                kontoGrid.Rows.Add();
                kontoGrid.SetData(rowNumber, 0, item.Gesellschafter.Person);
                
                // Nun die Konten durchgehen und zwar in allen Spalten
                foreach (string kto in item.KontoIndizes)
                {
                    // A result of 0 means the account is not in kontoList. The cell is then left
                    // empty, because column 0 holds the person.
                    int colVal = GetKontoCol(kto);
                    if (colVal > 0)
                    {
                        int anzKto = 0;
                        // Every number in a partner's list was counted, so the lookup finds it. A
                        // count above 1 means the account is shared between partners.
                        if (this.sumDictionary.TryGetValue(kto, out anzKto))
                        {
                            if (anzKto > 1)
                            {
                                kontoGrid.SetCellImage(rowNumber, colVal, Vallalia.Properties.Resources.CheckedRed);
                            }
                            else
                            {
                                kontoGrid.SetCellImage(rowNumber, colVal, Vallalia.Properties.Resources.CheckedGreen);
                            }
                        }
                    }
                }
                rowNumber++;
            }
            this.kontoGrid.AutoSizeCols(10);
            this.kontoGrid.AutoSizeRows();
            // Column 0 stays left-aligned for names. Every other column centres its check image
            // and header text.
            foreach (Column c in kontoGrid.Cols)
            {
                if (c.Index == 0)
                {
                    // 1. Spalte links
                    c.StyleDisplay.TextAlign = TextAlignEnum.LeftCenter;
                }
                else
                {
                    c.StyleDisplay.ImageAlign = ImageAlignEnum.CenterCenter; // Zentriert setzen
                    c.StyleDisplay.TextAlign = TextAlignEnum.CenterCenter;
                }
            }

            kontoGrid.Redraw = true;
        }

        /// <summary>
        /// Liefert den Spaltenindex für die Spalte mit diesem Konto.
        /// Kann aber auch 0 für nicht vorhandenes Konto liefern
        /// </summary>
        /// <since>11.1.3.3</since>
        /// <datum>22.04.2011</datum>
        private int GetKontoCol(string konto)
        {
            // Starts at 1 to skip the person column, which matches the layout built in DrawGrid.
            // This is a linear search, so each lookup costs one pass over kontoList.
            int ctr = 1;
            foreach (string s in kontoList)
            {
                if (konto == s)
                    return ctr;

                ctr++;
            }

            return 0;
        }

        #endregion

        #region Hilfsklasse

        /// <summary>
        /// Pairs a partner with that partner's de-duplicated account numbers. These drive one grid
        /// row.
        /// </summary>
        private class GesellschafterKontenIndizes
        {
            #region Member

            private readonly Gesellschafter gesellschafter;

            private readonly List<String> ktoIdxs;

            #endregion

            #region Vars

            /// <summary>Der Gesellschafter</summary>
            public Gesellschafter Gesellschafter
            {
                get
                {
                    return this.gesellschafter;
                }
            }

            /// <summary>Die Kontenindizes des Gesellschafters</summary>
            public List<string> KontoIndizes
            {
                get
                {
                    return this.ktoIdxs;
                }
            }

            #endregion

            #region Konstruktoren

            public GesellschafterKontenIndizes(Gesellschafter ges, List<String> ktos)
            {
                this.gesellschafter = ges;
                // A null list becomes an empty one, so DrawGrid can loop over KontoIndizes without
                // a null check. A non-null list is stored as the same instance that was passed in,
                // not as a copy.
                if (ktos == null)
                {
                    this.ktoIdxs = new List<string>();
                }
                else
                {
                    this.ktoIdxs = ktos;
                }
            }

            #endregion
        }

        #endregion
    }
}
