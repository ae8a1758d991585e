/*
 * Shows three radial gauges (liquidity, result, outstanding items) for figures imported from a
 * BMEXZ file. DisplayTacho loads the settings, imports the table and hands its TachoAufbau to
 * aufbauBinding, whose CurrentChanged handler points the three section binding sources at its
 * sub-objects. Their CurrentItemChanged events, and PropertyChanged events of the matching
 * settings sections, call the Display methods, which recompute the coloured bands and needle of
 * each gauge on a -100 to 100 scale. Because the Display methods read tachoSettings, DisplayTacho
 * must run before values or settings change.
 */
using Vallalia.Beratung.Tacho.Import;
using Infragistics.UltraGauge.Resources;
using System;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;

namespace Vallalia.Beratung.Tacho
{
    /// <summary>
    /// Tacho-Control mit den Anzeigewerten.
    /// </summary>
    public partial class TachoControl : UserControl
    {
        /// <summary>
        /// Loaded once by CheckLoadSettings and null until DisplayTacho first runs.
        /// </summary>
        private TachoSettings tachoSettings;
        /// <summary>
        /// Values currently shown; replaced on each import, and empty when there is no usable
        /// import.
        /// </summary>
        private TachoAufbau tachoAufbau;
        /// <summary>
        /// Result of the last import, or null when none was done or it failed; HasPDF, Lokal and
        /// DisplayAvailable return false in that case.
        /// </summary>
        private ImportedTabelle tabelle;
        /// <summary>
        /// Cached so the setters can skip writes when the value is unchanged.
        /// </summary>
        private decimal saldoAdd, saldoManuell;
        /// <summary>
        /// Stays DateTime.MinValue while no import has succeeded.
        /// </summary>
        private DateTime exportDateTime;

        /// <summary>
        /// Konstruktor
        /// </summary>
        public TachoControl()
        {
            InitializeComponent();
            // An empty value object lets OnVisibleChanged and the bindings work before any import.
            tachoAufbau = new TachoAufbau();
        }

        /// <summary>
        /// Hintergrundfarbe vom Liquiditäts-Panel.
        /// </summary>
        [Description("Hintergrundfarbe vom Liquiditäts-Panel.")]
        public Color LiquiditaetPanelBackgroundColor
        {
            get { return liquiPanel.BackColor; }
            set { liquiPanel.BackColor = value; }
        }

        /// <summary>
        /// Hintergrundfarbe vom Ergebnis-Panel.
        /// </summary>
        [Description("Hintergrundfarbe vom Ergebnis-Panel.")]
        public Color ErgebnisPanelBackgroundColor
        {
            get { return ergPanel.BackColor; }
            set { ergPanel.BackColor = value; }
        }

        /// <summary>
        /// Hintergrundfarbe vom Aussenstände-Panel.
        /// </summary>
        [Description("Hintergrundfarbe vom Aussenstände-Panel.")]
        public Color AussenstaendePanelBackgroundColor
        {
            get { return aussenPanel.BackColor; }
            set { aussenPanel.BackColor = value; }
        }

        /// <summary>
        /// OnLoad Event.
        /// </summary>
        /// <param name="e"></param>
        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);
        }

        /// <summary>
        /// Visibility je nach Settings setzen.
        /// </summary>
        /// <param name="e"></param>
        protected override void OnVisibleChanged(EventArgs e)
        {
            base.OnVisibleChanged(e);

            // Each panel is shown only when the current values mark its section for display; this
            // matches the Visible bindings set up in InitializeComponent.
            liquiPanel.Visible = tachoAufbau.Liquiditaet.DisplayLiquiditaet;
            ergPanel.Visible = tachoAufbau.Ergebnis.DisplayErgebnis;
            aussenPanel.Visible = tachoAufbau.Aussenstaende.DisplayAussenstaende;
        }

        /// <summary>
        /// Einen fixen Betrag hinzuaddieren im Saldo (zb. Nicht-TS-Konto-Beträge).
        /// </summary>
        public decimal SaldoAdd
        {
            get { return saldoAdd; }
            set
            {
                // Only a real change is passed to the liquidity object. The value is not carried
                // over when DisplayTacho replaces tachoAufbau.
                if (saldoAdd != value)
                {
                    saldoAdd = value;
                    tachoAufbau.Liquiditaet.Saldo = value;
                }
            }
        }

        /// <summary>
        /// True wenn es eine PDF beim Import gab.
        /// </summary>
        public bool HasPDF
        {
            get { return tabelle != null ? tabelle.PDF != null : false; }
        }

        internal bool Lokal
        {
            // Imported values flagged as a local export; DisplayTacho adds "[Lokal]" to the info
            // line for them.
            get { return tabelle != null ? tabelle.TachoWerte.LokalExport : false; }
        }

        /// <summary>
        /// True wenn Werte angezeigt werden können.
        /// </summary>
        public bool DisplayAvailable
        {
            get { return tabelle != null ? tabelle.TachoWerte.Available : false; }
        }

        /// <summary>
        /// Einen manuell hinzuaddieren im Saldo (zb. Nicht-TS-Konto-Beträge).
        /// </summary>
        internal decimal SaldoManuell
        {
            get { return saldoManuell; }
            set
            {
                if (saldoManuell != value)
                {
                    saldoManuell = value;
                    tachoAufbau.Liquiditaet.SaldoManuell = value;
                    // A red "Saldo" caption shows that a manual amount is included; a value of 0
                    // restores the normal colour.
                    if (value != 0)
                        liquiSaldoBezLb.ForeColor = Color.Red;
                    else
                        liquiSaldoBezLb.ForeColor = SystemColors.ControlText;
                }
            }
        }

        /// <summary>
        /// Export DateTime.
        /// </summary>
        public DateTime ExportDateTime
        {
            get { return exportDateTime; }
        }

        /// <summary>
        /// Settings laden bei Bedarf.
        /// </summary>
        private void CheckLoadSettings()
        {
            // Loading happens once. On failure the error is shown and default settings are used,
            // so tachoSettings is never null afterwards.
            if (tachoSettings == null)
            {
                try
                {
                    tachoSettings = TachoSettingsManager.LoadSettings();
                }
                catch (Exception e)
                {
                    tachoSettings = new TachoSettings();
                    MessageBox.Show(ParentForm, e.Message, e.GetType().Name, MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                }
                // Subscribed only inside the null check, so each settings section is hooked once;
                // edits such as a new yellow percentage redraw the matching gauge at once.
                tachoSettings.Liquiditaet.PropertyChanged += liquiBinding_CurrentItemChanged;
                tachoSettings.Ergebnis.PropertyChanged += ergebnisBinding_CurrentItemChanged;
                tachoSettings.Aussenstaende.PropertyChanged += aussenBinding_CurrentItemChanged;
            }
        }

        /// <summary>
        /// PopUp öffnen.
        /// </summary>
        public void ShowSettingsForm()
        {
            // The dialog edits the same settings object, so its changes reach the gauges through
            // the handlers hooked in CheckLoadSettings.
            using (var fs = new FormSettings(tachoSettings))
                fs.ShowDialog(ParentForm);
        }

        /// <summary>
        /// PDF anzeigen.
        /// </summary>
        public void ShowPDF()
        {
            // Without a PDF this throws ArgumentException, so callers check HasPDF first. If
            // FormPDF reports no viewer, only a message is shown.
            if (HasPDF)
            {
                using (var fs = new FormPDF(tabelle))
                {
                    if (fs.PDFAvailable)
                    {
                        fs.ShowDialog(ParentForm);
                    }
                    else
                    {
                        MessageBox.Show(ParentForm, "Acrobat Reader ist nicht installiert", "Acrobat Reader ist nicht installiert", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                    }
                }
            }
            else
            {
                throw new ArgumentException("Es wurde keine PDF mitgeliefert!");
            }
        }

        /// <summary>
        /// Liquiditäts-Tacho anzeigen mit der im Objekt Directory gefundenen importierten Excel-Datei um die Zahlen anzuzeigen.
        /// </summary>
        /// <param name="importedFile">BMEXZ-Datei</param>
        public void DisplayTacho(string importedFile)
        {
            DisplayTacho(new BMEXZFile(importedFile));
        }

        /// <summary>
        /// Liquiditäts-Tacho anzeigen mit der im Objekt Directory gefundenen importierten Excel-Datei um die Zahlen anzuzeigen.
        /// </summary>
        /// <param name="importedFile">BMEXZ-Datei</param>
        internal void DisplayTacho(BMEXZFile importedFile)
        {
            // Settings must exist before the data source changes below, since that triggers the
            // Display methods that read them.
            CheckLoadSettings();

            try
            {
                // An import error is shown to the user and the control falls back to empty values
                // instead of throwing.
                tabelle = Importer.StartImport(importedFile.ExportFile);
            }
            catch (Exception e)
            {
                MessageBox.Show(ParentForm, e.Message, e.GetType().Name, MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                tabelle = null;
            }

            if (tabelle != null)
            {
                // The manual saldo typed in the context menu is copied into the new values so it
                // survives a fresh import.
                tachoAufbau = tabelle.TachoWerte;
                tachoAufbau.Liquiditaet.SaldoManuell = SaldoManuell;
            }
            else
            {
                tachoAufbau = new TachoAufbau();
            }
            //Liquiditätsanzeige aktualisieren.
            aufbauBinding.DataSource = tachoAufbau;

            // Assigning aufbauBinding.DataSource above raises CurrentChanged, which rebinds all
            // three sections and redraws the gauges.
            if (tabelle != null)
            {
                exportDateTime = importedFile.ExportDateTime;
                // The export time is shown, followed by the calculation date in dd.MM.yyyy form
                // when present and by "[Lokal]" for local exports.
                infoLb.Text = string.Format("Auswertung vom {0}", importedFile.ExportDateTime);
                if (tachoAufbau.Stichtag.HasValue)
                {
                    infoLb.Text += ", Berechnungsstichtag: " + ((DateTime)tachoAufbau.Stichtag).ToString("dd.MM.yyyy");
                }

                if (Lokal)
                {
                    infoLb.Text += " [Lokal]";
                }
            }
            else
            {
                // Reset so ExportDateTime and the info line do not show data from an earlier
                // import.
                exportDateTime = DateTime.MinValue;
                infoLb.Text = "";
            }
        }

        /// <summary>
        /// Ermittelt eine Bitmap vom Tacho.
        /// </summary>
        /// <returns>Bitmap.</returns>
        public Image GetTachoImage()
        {
            // An empty size means the image uses the control's own size.
            return GetTachoImage(Size.Empty);
        }

        /// <summary>
        /// Ermittelt eine Bitmap vom Tacho in der angegebenen Grösse.
        /// </summary>
        /// <returns>Bitmap.</returns>
        public Image GetTachoImage(Size s)
        {
            if (s.IsEmpty)
                s = Size;

            // Visibility and background are saved so the info line can be left out and the
            // background made white for the image, then restored.
            var d = infoLb.Visible;
            var bc = BackColor;

            infoLb.Visible = false;
            BackColor = Color.White;
            var b = new Bitmap(s.Width, s.Height);
            using (var g = Graphics.FromImage(b))
            {
                g.Clear(Color.White);
                using (var i = new Bitmap(Width, Height))
                {
                    // One factor for both axes keeps the aspect ratio; with the control at 721x166
                    // and a target of 360x166, scale is min(0.499, 1) = 0.499, and the unused area
                    // stays white.
                    var scale = Math.Min((float)s.Width / Width, (float)s.Height / Height);
                    // The control is first drawn at full size, then scaled into the target bitmap.
                    DrawToBitmap(i, new Rectangle(Point.Empty, Size));
                    g.ScaleTransform(scale, scale);
                    g.DrawImage(i, Point.Empty);
                }
                g.Flush();
            }
            infoLb.Visible = d;
            BackColor = bc;
            // The caller owns the returned bitmap and must dispose it.
            return b;
        }

        private void aufbauBinding_CurrentChanged(object sender, EventArgs e)
        {
            // Each new data source raises CurrentItemChanged on that binding source, which redraws
            // its gauge.
            liquiBinding.DataSource = tachoAufbau.Liquiditaet;
            ergebnisBinding.DataSource = tachoAufbau.Ergebnis;
            aussenBinding.DataSource = tachoAufbau.Aussenstaende;
        }

        private void liquiBinding_CurrentItemChanged(object sender, EventArgs e)
        {
            DisplayLiquiditaet();
        }

        private void ergebnisBinding_CurrentItemChanged(object sender, EventArgs e)
        {
            DisplayErgebnis();
        }

        private void aussenBinding_CurrentItemChanged(object sender, EventArgs e)
        {
            DisplayAussenstaende();
        }

        private void DisplayLiquiditaet()
        {
            // Each gauge has one scale whose Ranges 0, 1 and 2 are the red, yellow and green bands
            // and whose Markers[0] is the needle, in the order set in InitializeComponent.
            var scale = ((RadialGauge)liquiGauge.Gauges[0]).Scales[0];

            //Zeiger anzeigen
            var limit = tachoAufbau.Liquiditaet.Limit;
            var saldo = tachoAufbau.Liquiditaet.SaldoDisplay;
            // The larger magnitude of limit and saldo scales the needle to the -100 to 100 axis.
            var max = Math.Max(Math.Abs(limit), Math.Abs(saldo));
            var yellow = (decimal)tachoSettings.Liquiditaet.YellowProz;

            decimal saldoProz;
            // When saldo is above the limit, the red band shrinks to its smallest width, from -100
            // to -100 + yellow.
            if (saldo > limit)
            {
                //SettlementLimit höher als Saldo
                //Grafik darstellen an die Grenzen
                scale.Ranges[0].StartValue = -100;
                scale.Ranges[0].EndValue = -100 + yellow;
            }
            else
            {
                //Salden Limite darstellen
                saldoProz = 100;
                // The red band ends at the limit's share of the saldo: limit -50000, saldo -100000
                // gives 50, so with yellow 10 the bands become red -100..-50, yellow -50..-40,
                // green -40..100. A saldo of 0 keeps 100 before clamping.
                if (saldo != 0)
                    saldoProz = Math.Abs(limit) / (Math.Abs(saldo)) * 100;

                // Clamping to yellow..100-yellow keeps both the red and the green band at least
                // yellow wide.
                if (saldoProz < yellow)
                    saldoProz = yellow;
                else if (saldoProz > 100 - yellow)
                    saldoProz = 100 - yellow;
                scale.Ranges[0].StartValue = -100;
                scale.Ranges[0].EndValue = -saldoProz;
            }


            //Mittleren Bereich anpassen
            scale.Ranges[1].StartValue = scale.Ranges[0].EndValue;
            // The yellow band always spans exactly the yellow percentage after the red band.
            scale.Ranges[1].EndValue = (decimal)scale.Ranges[0].EndValue + yellow;

            //Untere Bereich anpassen
            scale.Ranges[2].StartValue = scale.Ranges[1].EndValue;
            scale.Ranges[2].EndValue = 100;

            // The needle sits at ±100 scaled by saldo against max; in the example above it is
            // 100000/100000 * -100 = -100. A zero max puts it at 0 and avoids a division by zero.
            if (max != 0)
                scale.Markers[0].Value = Math.Abs(saldo) / max * (saldo > 0 ? 100 : -100);
            else
                scale.Markers[0].Value = 0;
        }

        private void DisplayErgebnis()
        {
            // Bands here are fixed and symmetric: red -100..-yellow, yellow -yellow..yellow, green
            // yellow..100.
            var scale = ((RadialGauge)ergebnisGauge.Gauges[0]).Scales[0];
            var jahr = tachoAufbau.Ergebnis.AktJahr;
            var vorjahr = tachoAufbau.Ergebnis.Vorjahr;
            // A manual previous-year value from the settings replaces the imported one; the
            // previous year only sets the scale.
            if (tachoSettings.Ergebnis.UseManualVorjahr) vorjahr = tachoSettings.Ergebnis.Vorjahr;
            var max = Math.Max(Math.Abs(jahr), Math.Abs(vorjahr));
            var yellow = (decimal)tachoSettings.Ergebnis.YellowProz;

            scale.Ranges[0].StartValue = -100;
            scale.Ranges[0].EndValue = -yellow;

            //Mittleren Bereich anpassen
            scale.Ranges[1].StartValue = scale.Ranges[0].EndValue;
            scale.Ranges[1].EndValue = yellow;

            //Untere Bereich anpassen
            scale.Ranges[2].StartValue = scale.Ranges[1].EndValue;
            scale.Ranges[2].EndValue = 100;

            // The current year is shown against the larger magnitude: 30000 this year and 60000
            // last year give 50, and -30000 gives -50.
            if (max != 0)
                scale.Markers[0].Value = Math.Abs(jahr) / max * (jahr > 0 ? 100 : -100);
            else
                scale.Markers[0].Value = 0;
        }

        private void DisplayAussenstaende()
        {
            var scale = ((RadialGauge)aussen3Gauge.Gauges[0]).Scales[0];
            var forderungenAkt = tachoAufbau.Aussenstaende.ForderungenAktJahr;
            var forderungenVor = tachoAufbau.Aussenstaende.ForderungenVorjahr;
            var verbindlichkeitenAkt = tachoAufbau.Aussenstaende.VerbindlichkeitenAktJahr;
            var verbindlichkeitenVor = tachoAufbau.Aussenstaende.VerbindlichkeitenVorjahr;
            var diff = tachoAufbau.Aussenstaende.Differenz;

            // Manual previous-year values from the settings replace both imported ones.
            if (tachoSettings.Aussenstaende.UseManualVorjahr)
            {
                forderungenVor = tachoSettings.Aussenstaende.ForderungenVorjahr;
                verbindlichkeitenVor = tachoSettings.Aussenstaende.VerbindlichkeitenVorjahr;
            }

            var maxF = Math.Max(Math.Abs(forderungenAkt), Math.Abs(forderungenVor));
            var maxV = Math.Max(Math.Abs(verbindlichkeitenAkt), Math.Abs(verbindlichkeitenVor));

            var max = Math.Max(maxF, maxV);
            max = Math.Max(max, Math.Abs(diff));
            // When every amount is zero, the method returns and leaves the previous bands and
            // needle unchanged.
            if (max == 0) return;

            var yellow = (decimal)tachoSettings.Aussenstaende.YellowProz;
            // The red band starts at minus the liabilities' share of max and the green band ends
            // at the receivables' share, each capped at 100.
            var startRange1 = Math.Abs(verbindlichkeitenAkt / max * 100);
            var endRange3 = Math.Abs(forderungenAkt / max * 100);

            if (startRange1 > 100) startRange1 = 100;
            startRange1 = -startRange1;
            if (endRange3 > 100) endRange3 = 100;

            scale.Ranges[0].StartValue = startRange1;
            // The red band ends at -yellow, or is zero-width when its start already lies inside
            // the yellow zone.
            scale.Ranges[0].EndValue = startRange1 > -yellow ? startRange1 : -yellow;

            scale.Ranges[1].StartValue = -yellow;
            scale.Ranges[1].EndValue = yellow;

            scale.Ranges[2].StartValue = scale.Ranges[1].EndValue;
            // The green band never ends before it starts. Example: receivables 80000, liabilities
            // 40000, yellow 10 and max 80000 give red -50..-10, yellow -10..10, green 10..100.
            scale.Ranges[2].EndValue = endRange3 > (decimal)scale.Ranges[2].StartValue ? endRange3 : (decimal)scale.Ranges[2].StartValue;

            // A non-zero difference gives diff / max * 100, within ±100 since max includes |diff|;
            // with diff 40000 and max 80000 the needle shows 50. A zero difference shows 0.
            if (diff > 0 && max > 0)
                scale.Markers[0].Value = diff / max * 100;
            else if (diff < 0 && max > 0)
                scale.Markers[0].Value = diff / max * 100;
            else scale.Markers[0].Value = 0;
        }

        /// <summary>
        /// Vorgenommt Änderungen der im RechtenKlick eingegebenen SaldoAdd-Zahl.
        /// </summary>
        private void saldoStripTxt_TextChanged(object sender, EventArgs e)
        {
            // A leading minus is removed so the check below tests only the number; a lone "-"
            // becomes "-0", which parses, so typing can start with a sign.
            var s = saldoStripTxt.Text;
            //Minus Zeichen für decimal.TryParse entfernen
            if (s.StartsWith("-"))
            {
                if (s.Length > 1)
                    s = s.Substring(1, s.Length - 1);
                else s += "0";
            }
            decimal d;
            // Text that is not a number in the current culture is cleared.
            if (!decimal.TryParse(s, out d)) saldoStripTxt.Text = "";

            // The box text is parsed again with its sign; an empty box gives 0. Typing "-1500"
            // sets SaldoManuell to -1500 and colours the caption red.
            decimal.TryParse(saldoStripTxt.Text, out d);
            SaldoManuell = d;
        }

        private void saldoStripTxt_KeyUp(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Return)
            {
                // Return closes the context menu that holds the text box.
                saldoStripTxt.Owner.Hide();
            }
        }
    }
}
