using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;

namespace Vallalia.Beratung.Chart2 {
    /// <summary>
    /// Draws a <see cref="Diagramm2"/> with GDI+: columns, bars (grouped or stacked), lines, areas
    /// or a pie of the first series, with a value axis, group labels and a legend. The 3D and
    /// cylinder types are drawn flat like their 2D counterparts. <see cref="GetImage"/> gives the
    /// chart as a picture of the control's size.
    /// </summary>
    public class ChartControl2 : Control {

        private static readonly Color[] Farben = {
            Color.RoyalBlue, Color.Firebrick, Color.ForestGreen, Color.DarkOrange, Color.MediumPurple,
            Color.Teal, Color.Goldenrod, Color.SlateGray, Color.HotPink, Color.SaddleBrown };

        private Diagramm2 diagramm;
        private bool werteAnzeigen;

        public ChartControl2() {
            this.SetStyle(ControlStyles.UserPaint | ControlStyles.AllPaintingInWmPaint | ControlStyles.OptimizedDoubleBuffer | ControlStyles.ResizeRedraw, true);
            this.BackColor = Color.White;
        }

        public Diagramm2 Diagramm {
            get { return this.diagramm; }
        }

        /// <summary>
        /// Shows the given chart. With werteAnzeigen each value is written at its column, bar,
        /// point or slice (guess: the meaning of the flag, which the placeholder passes as false).
        /// </summary>
        public void CreateChart(Diagramm2 diagramm, bool werteAnzeigen) {
            this.diagramm = diagramm;
            this.werteAnzeigen = werteAnzeigen;
            this.Invalidate();
        }

        /// <summary>
        /// The chart drawn on a new bitmap of the control's size (at least 1 x 1 pixel).
        /// </summary>
        public Image GetImage() {
            Bitmap bitmap = new Bitmap(Math.Max(1, this.Width), Math.Max(1, this.Height));
            using (Graphics graphics = Graphics.FromImage(bitmap)) {
                this.Draw(graphics, new Rectangle(0, 0, bitmap.Width, bitmap.Height));
            }
            return bitmap;
        }

        protected override void OnPaint(PaintEventArgs e) {
            base.OnPaint(e);
            this.Draw(e.Graphics, this.ClientRectangle);
        }

        private static Color Farbe(int index) {
            return Farben[index % Farben.Length];
        }

        private static bool IsPie(ChartType typ) {
            return typ == ChartType.PieChart || typ == ChartType.PieChart3D;
        }

        private static bool IsLine(ChartType typ) {
            return typ == ChartType.LineChart || typ == ChartType.LineChart3D;
        }

        private static bool IsHorizontal(ChartType typ) {
            return typ == ChartType.BarChart || typ == ChartType.BarChart3D || typ == ChartType.Stack3DBarChart
                || typ == ChartType.CylinderBarChart3D || typ == ChartType.CylinderStackBarChart3D;
        }

        private static bool IsStacked(ChartType typ) {
            return typ == ChartType.Stack3DBarChart || typ == ChartType.Stack3DColumnChart
                || typ == ChartType.CylinderStackBarChart3D || typ == ChartType.CylinderStackColumnChart3D;
        }

        private static double GetValue(ChartSerie serie, ChartGroup group) {
            ChartSerieValue value = serie.FindValue(group.Nummer);
            return value != null ? (double)value.Value : 0d;
        }

        private void Draw(Graphics g, Rectangle bounds) {
            using (Brush back = new SolidBrush(this.BackColor))
                g.FillRectangle(back, bounds);
            if (this.diagramm == null || bounds.Width < 20 || bounds.Height < 20 || this.diagramm.ChartGroups.Count == 0)
                return;

            g.SmoothingMode = SmoothingMode.AntiAlias;
            bool pie = IsPie(this.diagramm.Typ);
            List<string> legende = new List<string>();
            if (pie) {
                foreach (ChartGroup group in this.diagramm.ChartGroups)
                    legende.Add(group.Bezeichnung ?? string.Empty);
            }
            else {
                foreach (ChartSerie serie in this.diagramm.Series)
                    legende.Add(serie.Bezeichnung ?? string.Empty);
            }
            Rectangle plot = this.DrawLegend(g, bounds, legende);
            plot.Inflate(-8, -8);
            if (plot.Width < 10 || plot.Height < 10)
                return;

            if (pie)
                this.DrawPie(g, plot);
            else if (this.diagramm.Series.Count > 0)
                this.DrawAxes(g, plot);
        }

        /// <summary>
        /// Draws the legend on the side the chart names and returns the room left for the plot.
        /// </summary>
        private Rectangle DrawLegend(Graphics g, Rectangle bounds, List<string> texte) {
            if (texte.Count == 0)
                return bounds;

            int zeile = this.Font.Height + 4;
            int quadrat = Math.Max(4, this.Font.Height - 4);
            List<int> breiten = new List<int>();
            int maxBreite = 0;
            foreach (string text in texte) {
                int breite = quadrat + 6 + (int)Math.Ceiling(g.MeasureString(text, this.Font).Width) + 10;
                breiten.Add(breite);
                maxBreite = Math.Max(maxBreite, breite);
            }

            List<Point> orte = new List<Point>();
            Rectangle rest = bounds;
            LegendPosition position = this.diagramm.Legende;
            if (position == LegendPosition.Links || position == LegendPosition.Rechts) {
                int breite = Math.Min(maxBreite + 8, bounds.Width / 3);
                int x = position == LegendPosition.Links ? bounds.Left + 8 : bounds.Right - breite;
                int y = bounds.Top + Math.Max(8, (bounds.Height - texte.Count * zeile) / 2);
                for (int i = 0; i < texte.Count; i++)
                    orte.Add(new Point(x, y + i * zeile));
                rest = new Rectangle(position == LegendPosition.Links ? bounds.Left + breite + 8 : bounds.Left, bounds.Top,
                    bounds.Width - breite - 8, bounds.Height);
            }
            else {
                // Oben/Unten: the entries flow in rows across the width.
                List<int> zeilen = new List<int>();
                int x = 0, reihe = 0;
                for (int i = 0; i < texte.Count; i++) {
                    if (x > 0 && x + breiten[i] > bounds.Width - 16) {
                        x = 0;
                        reihe++;
                    }
                    orte.Add(new Point(x, reihe));
                    x += breiten[i];
                }
                int hoehe = (reihe + 1) * zeile + 8;
                int top = position == LegendPosition.Oben ? bounds.Top + 4 : bounds.Bottom - hoehe + 4;
                for (int i = 0; i < orte.Count; i++)
                    orte[i] = new Point(bounds.Left + 8 + orte[i].X, top + orte[i].Y * zeile);
                rest = new Rectangle(bounds.Left, position == LegendPosition.Oben ? bounds.Top + hoehe : bounds.Top,
                    bounds.Width, bounds.Height - hoehe);
            }

            using (Brush textBrush = new SolidBrush(this.ForeColor)) {
                for (int i = 0; i < texte.Count; i++) {
                    using (Brush brush = new SolidBrush(Farbe(i)))
                        g.FillRectangle(brush, orte[i].X, orte[i].Y + (zeile - quadrat) / 2, quadrat, quadrat);
                    g.DrawString(texte[i], this.Font, textBrush, orte[i].X + quadrat + 6, orte[i].Y + 2);
                }
            }
            return rest;
        }

        private void DrawPie(Graphics g, Rectangle plot) {
            // A pie shows the first series, one slice per group; values of 0 or less get no slice.
            if (this.diagramm.Series.Count == 0)
                return;
            ChartSerie serie = this.diagramm.Series[0];
            double summe = 0;
            foreach (ChartGroup group in this.diagramm.ChartGroups)
                summe += Math.Max(0d, GetValue(serie, group));
            if (summe <= 0)
                return;

            int durchmesser = Math.Min(plot.Width, plot.Height);
            Rectangle kreis = new Rectangle(plot.Left + (plot.Width - durchmesser) / 2, plot.Top + (plot.Height - durchmesser) / 2, durchmesser, durchmesser);
            float start = -90f;
            using (Brush textBrush = new SolidBrush(this.ForeColor)) {
                for (int i = 0; i < this.diagramm.ChartGroups.Count; i++) {
                    double wert = GetValue(serie, this.diagramm.ChartGroups[i]);
                    if (wert <= 0)
                        continue;
                    float winkel = (float)(wert / summe * 360d);
                    using (Brush brush = new SolidBrush(Farbe(i)))
                        g.FillPie(brush, kreis, start, winkel);
                    g.DrawPie(Pens.White, kreis, start, winkel);
                    if (this.werteAnzeigen) {
                        double mitte = (start + winkel / 2f) * Math.PI / 180d;
                        string text = wert.ToString("N2");
                        SizeF groesse = g.MeasureString(text, this.Font);
                        float x = kreis.Left + durchmesser / 2f + (float)(Math.Cos(mitte) * durchmesser * 0.33) - groesse.Width / 2f;
                        float y = kreis.Top + durchmesser / 2f + (float)(Math.Sin(mitte) * durchmesser * 0.33) - groesse.Height / 2f;
                        g.DrawString(text, this.Font, textBrush, x, y);
                    }
                    start += winkel;
                }
            }
        }

        /// <summary>
        /// A "nice" step (1, 2 or 5 times a power of ten) of at least the given size.
        /// </summary>
        private static double NiceStep(double roh) {
            if (roh <= 0)
                return 1d;
            double zehner = Math.Pow(10, Math.Floor(Math.Log10(roh)));
            double faktor = roh / zehner;
            return (faktor <= 1 ? 1 : faktor <= 2 ? 2 : faktor <= 5 ? 5 : 10) * zehner;
        }

        private void DrawAxes(Graphics g, Rectangle plot) {
            ChartType typ = this.diagramm.Typ;
            bool horizontal = IsHorizontal(typ);
            bool stacked = IsStacked(typ);
            List<ChartGroup> groups = this.diagramm.ChartGroups;
            List<ChartSerie> series = this.diagramm.Series;

            // The value range always holds 0; stacked charts add the positive and the negative
            // values of a group separately.
            double min = 0, max = 0;
            foreach (ChartGroup group in groups) {
                double plus = 0, minus = 0;
                foreach (ChartSerie serie in series) {
                    double wert = GetValue(serie, group);
                    if (stacked) {
                        if (wert >= 0) plus += wert; else minus += wert;
                    }
                    else {
                        max = Math.Max(max, wert);
                        min = Math.Min(min, wert);
                    }
                }
                if (stacked) {
                    max = Math.Max(max, plus);
                    min = Math.Min(min, minus);
                }
            }
            if (max <= min)
                max = min + 1;
            double schritt = NiceStep((max - min) / 5d);
            double unten = Math.Floor(min / schritt) * schritt;
            double oben = Math.Ceiling(max / schritt) * schritt;

            List<double> striche = new List<double>();
            for (double t = unten; t <= oben + schritt / 2d; t += schritt)
                striche.Add(t);
            float wertBreite = 0, gruppenBreite = 0;
            foreach (double t in striche)
                wertBreite = Math.Max(wertBreite, g.MeasureString(t.ToString("N0"), this.Font).Width);
            foreach (ChartGroup group in groups)
                gruppenBreite = Math.Max(gruppenBreite, g.MeasureString(group.Bezeichnung ?? string.Empty, this.Font).Width);

            int textHoehe = this.Font.Height;
            Rectangle flaeche;
            if (horizontal) {
                int links = (int)Math.Min(gruppenBreite + 6, plot.Width / 3);
                flaeche = new Rectangle(plot.Left + links, plot.Top, plot.Width - links - (int)(wertBreite / 2), plot.Height - textHoehe - 4);
            }
            else {
                int links = (int)wertBreite + 6;
                flaeche = new Rectangle(plot.Left + links, plot.Top, plot.Width - links, plot.Height - textHoehe - 4);
            }
            if (flaeche.Width < 10 || flaeche.Height < 10)
                return;

            // Position of a value along the value axis (x for bars, y otherwise).
            Func<double, float> pos = v => horizontal
                ? flaeche.Left + (float)((v - unten) / (oben - unten) * flaeche.Width)
                : flaeche.Bottom - (float)((v - unten) / (oben - unten) * flaeche.Height);
            float slot = (horizontal ? flaeche.Height : flaeche.Width) / (float)groups.Count;
            float gruppenStart = horizontal ? flaeche.Top : flaeche.Left;

            using (Brush textBrush = new SolidBrush(this.ForeColor))
            using (Pen gitter = new Pen(Color.Gainsboro))
            using (Pen achse = new Pen(Color.DimGray)) {
                StringFormat mitte = new StringFormat { Alignment = StringAlignment.Center, LineAlignment = StringAlignment.Center };
                StringFormat rechts = new StringFormat { Alignment = StringAlignment.Far, LineAlignment = StringAlignment.Center };
                foreach (double t in striche) {
                    float p = pos(t);
                    string text = t.ToString("N0");
                    if (horizontal) {
                        g.DrawLine(Math.Abs(t) < schritt / 2d ? achse : gitter, p, flaeche.Top, p, flaeche.Bottom);
                        g.DrawString(text, this.Font, textBrush, new RectangleF(p - wertBreite, flaeche.Bottom + 2, wertBreite * 2, textHoehe + 2), mitte);
                    }
                    else {
                        g.DrawLine(Math.Abs(t) < schritt / 2d ? achse : gitter, flaeche.Left, p, flaeche.Right, p);
                        g.DrawString(text, this.Font, textBrush, new RectangleF(plot.Left, p - textHoehe, flaeche.Left - plot.Left - 4, textHoehe * 2), rechts);
                    }
                }
                for (int i = 0; i < groups.Count; i++) {
                    string text = groups[i].Bezeichnung ?? string.Empty;
                    float c = gruppenStart + (i + 0.5f) * slot;
                    if (horizontal)
                        g.DrawString(text, this.Font, textBrush, new RectangleF(plot.Left, c - textHoehe, flaeche.Left - plot.Left - 4, textHoehe * 2), rechts);
                    else
                        g.DrawString(text, this.Font, textBrush, new RectangleF(c - slot / 2f, flaeche.Bottom + 2, slot, textHoehe + 2), mitte);
                }
                g.DrawRectangle(achse, flaeche);

                if (IsLine(typ) || typ == ChartType.AreaChart)
                    this.DrawLines(g, flaeche, groups, series, pos, slot, typ == ChartType.AreaChart, textBrush);
                else
                    this.DrawBars(g, groups, series, pos, slot, gruppenStart, horizontal, stacked, textBrush);
            }
        }

        private void DrawBars(Graphics g, List<ChartGroup> groups, List<ChartSerie> series, Func<double, float> pos, float slot,
                              float gruppenStart, bool horizontal, bool stacked, Brush textBrush) {
            float breite = stacked ? slot * 0.6f : slot * 0.8f / series.Count;
            for (int i = 0; i < groups.Count; i++) {
                double plus = 0, minus = 0;
                for (int s = 0; s < series.Count; s++) {
                    double wert = GetValue(series[s], groups[i]);
                    double von = 0, bis = wert;
                    float quer;
                    if (stacked) {
                        quer = gruppenStart + i * slot + slot * 0.2f;
                        if (wert >= 0) { von = plus; plus += wert; bis = plus; }
                        else { von = minus; minus += wert; bis = minus; }
                    }
                    else
                        quer = gruppenStart + i * slot + slot * 0.1f + s * breite;
                    float p1 = pos(Math.Min(von, bis)), p2 = pos(Math.Max(von, bis));
                    RectangleF balken = horizontal
                        ? new RectangleF(p1, quer, p2 - p1, breite)
                        : new RectangleF(quer, p2, breite, p1 - p2);
                    if (balken.Width <= 0 || balken.Height <= 0)
                        continue;
                    using (Brush brush = new SolidBrush(Farbe(s)))
                        g.FillRectangle(brush, balken);
                    if (this.werteAnzeigen) {
                        string text = wert.ToString("N2");
                        SizeF groesse = g.MeasureString(text, this.Font);
                        PointF ort = horizontal
                            ? new PointF(balken.Right + 2, balken.Top + (balken.Height - groesse.Height) / 2f)
                            : new PointF(balken.Left + (balken.Width - groesse.Width) / 2f, balken.Top - groesse.Height);
                        g.DrawString(text, this.Font, textBrush, ort);
                    }
                }
            }
        }

        private void DrawLines(Graphics g, Rectangle flaeche, List<ChartGroup> groups, List<ChartSerie> series, Func<double, float> pos,
                               float slot, bool flaechen, Brush textBrush) {
            float null0 = Math.Max(flaeche.Top, Math.Min(flaeche.Bottom, pos(0)));
            for (int s = 0; s < series.Count; s++) {
                PointF[] punkte = new PointF[groups.Count];
                for (int i = 0; i < groups.Count; i++)
                    punkte[i] = new PointF(flaeche.Left + (i + 0.5f) * slot, pos(GetValue(series[s], groups[i])));
                if (flaechen) {
                    List<PointF> umriss = new List<PointF>();
                    umriss.Add(new PointF(punkte[0].X, null0));
                    umriss.AddRange(punkte);
                    umriss.Add(new PointF(punkte[punkte.Length - 1].X, null0));
                    using (Brush brush = new SolidBrush(Color.FromArgb(160, Farbe(s))))
                        g.FillPolygon(brush, umriss.ToArray());
                }
                using (Pen pen = new Pen(Farbe(s), 2f)) {
                    if (punkte.Length > 1)
                        g.DrawLines(pen, punkte);
                }
                using (Brush brush = new SolidBrush(Farbe(s))) {
                    for (int i = 0; i < punkte.Length; i++) {
                        g.FillEllipse(brush, punkte[i].X - 3, punkte[i].Y - 3, 6, 6);
                        if (this.werteAnzeigen) {
                            string text = GetValue(series[s], groups[i]).ToString("N2");
                            SizeF groesse = g.MeasureString(text, this.Font);
                            g.DrawString(text, this.Font, textBrush, punkte[i].X - groesse.Width / 2f, punkte[i].Y - groesse.Height - 3);
                        }
                    }
                }
            }
        }
    }
}
