namespace Vallalia.Beratung.Tacho
{
    partial class TachoControl
    {
        /// <summary>
        /// Erforderliche Designervariable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Verwendete Ressourcen bereinigen.
        /// </summary>
        /// <param name="disposing">True, wenn verwaltete Ressourcen gelöscht werden sollen.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Vom Komponenten-Designer generierter Code

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            Infragistics.UltraGauge.Resources.RadialGauge radialGauge1 = new Infragistics.UltraGauge.Resources.RadialGauge();
            Infragistics.UltraGauge.Resources.BrushElementGroup brushElementGroup1 = new Infragistics.UltraGauge.Resources.BrushElementGroup();
            Infragistics.UltraGauge.Resources.MultiStopRadialGradientBrushElement multiStopRadialGradientBrushElement1 = new Infragistics.UltraGauge.Resources.MultiStopRadialGradientBrushElement();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(TachoControl));
            Infragistics.UltraGauge.Resources.ColorStop colorStop1 = new Infragistics.UltraGauge.Resources.ColorStop();
            Infragistics.UltraGauge.Resources.ColorStop colorStop2 = new Infragistics.UltraGauge.Resources.ColorStop();
            Infragistics.UltraGauge.Resources.ColorStop colorStop3 = new Infragistics.UltraGauge.Resources.ColorStop();
            Infragistics.UltraGauge.Resources.ColorStop colorStop4 = new Infragistics.UltraGauge.Resources.ColorStop();
            Infragistics.UltraGauge.Resources.ColorStop colorStop5 = new Infragistics.UltraGauge.Resources.ColorStop();
            Infragistics.UltraGauge.Resources.ColorStop colorStop6 = new Infragistics.UltraGauge.Resources.ColorStop();
            Infragistics.UltraGauge.Resources.RadialGaugeScale radialGaugeScale1 = new Infragistics.UltraGauge.Resources.RadialGaugeScale();
            Infragistics.UltraGauge.Resources.NumericAxis numericAxis1 = new Infragistics.UltraGauge.Resources.NumericAxis();
            Infragistics.UltraGauge.Resources.SolidFillBrushElement solidFillBrushElement1 = new Infragistics.UltraGauge.Resources.SolidFillBrushElement();
            Infragistics.UltraGauge.Resources.SolidFillBrushElement solidFillBrushElement2 = new Infragistics.UltraGauge.Resources.SolidFillBrushElement();
            Infragistics.UltraGauge.Resources.RadialGaugeNeedle radialGaugeNeedle1 = new Infragistics.UltraGauge.Resources.RadialGaugeNeedle();
            Infragistics.UltraGauge.Resources.SimpleGradientBrushElement simpleGradientBrushElement1 = new Infragistics.UltraGauge.Resources.SimpleGradientBrushElement();
            Infragistics.UltraGauge.Resources.SolidFillBrushElement solidFillBrushElement3 = new Infragistics.UltraGauge.Resources.SolidFillBrushElement();
            Infragistics.UltraGauge.Resources.SolidFillBrushElement solidFillBrushElement4 = new Infragistics.UltraGauge.Resources.SolidFillBrushElement();
            Infragistics.UltraGauge.Resources.SolidFillBrushElement solidFillBrushElement5 = new Infragistics.UltraGauge.Resources.SolidFillBrushElement();
            Infragistics.UltraGauge.Resources.RadialGaugeRange radialGaugeRange1 = new Infragistics.UltraGauge.Resources.RadialGaugeRange();
            Infragistics.UltraGauge.Resources.SolidFillBrushElement solidFillBrushElement6 = new Infragistics.UltraGauge.Resources.SolidFillBrushElement();
            Infragistics.UltraGauge.Resources.RadialGaugeRange radialGaugeRange2 = new Infragistics.UltraGauge.Resources.RadialGaugeRange();
            Infragistics.UltraGauge.Resources.SolidFillBrushElement solidFillBrushElement7 = new Infragistics.UltraGauge.Resources.SolidFillBrushElement();
            Infragistics.UltraGauge.Resources.RadialGaugeRange radialGaugeRange3 = new Infragistics.UltraGauge.Resources.RadialGaugeRange();
            Infragistics.UltraGauge.Resources.SolidFillBrushElement solidFillBrushElement8 = new Infragistics.UltraGauge.Resources.SolidFillBrushElement();
            Infragistics.UltraGauge.Resources.RadialGauge radialGauge2 = new Infragistics.UltraGauge.Resources.RadialGauge();
            Infragistics.UltraGauge.Resources.BrushElementGroup brushElementGroup2 = new Infragistics.UltraGauge.Resources.BrushElementGroup();
            Infragistics.UltraGauge.Resources.MultiStopRadialGradientBrushElement multiStopRadialGradientBrushElement2 = new Infragistics.UltraGauge.Resources.MultiStopRadialGradientBrushElement();
            Infragistics.UltraGauge.Resources.ColorStop colorStop7 = new Infragistics.UltraGauge.Resources.ColorStop();
            Infragistics.UltraGauge.Resources.ColorStop colorStop8 = new Infragistics.UltraGauge.Resources.ColorStop();
            Infragistics.UltraGauge.Resources.ColorStop colorStop9 = new Infragistics.UltraGauge.Resources.ColorStop();
            Infragistics.UltraGauge.Resources.ColorStop colorStop10 = new Infragistics.UltraGauge.Resources.ColorStop();
            Infragistics.UltraGauge.Resources.ColorStop colorStop11 = new Infragistics.UltraGauge.Resources.ColorStop();
            Infragistics.UltraGauge.Resources.ColorStop colorStop12 = new Infragistics.UltraGauge.Resources.ColorStop();
            Infragistics.UltraGauge.Resources.RadialGaugeScale radialGaugeScale2 = new Infragistics.UltraGauge.Resources.RadialGaugeScale();
            Infragistics.UltraGauge.Resources.NumericAxis numericAxis2 = new Infragistics.UltraGauge.Resources.NumericAxis();
            Infragistics.UltraGauge.Resources.SolidFillBrushElement solidFillBrushElement9 = new Infragistics.UltraGauge.Resources.SolidFillBrushElement();
            Infragistics.UltraGauge.Resources.SolidFillBrushElement solidFillBrushElement10 = new Infragistics.UltraGauge.Resources.SolidFillBrushElement();
            Infragistics.UltraGauge.Resources.RadialGaugeNeedle radialGaugeNeedle2 = new Infragistics.UltraGauge.Resources.RadialGaugeNeedle();
            Infragistics.UltraGauge.Resources.SimpleGradientBrushElement simpleGradientBrushElement2 = new Infragistics.UltraGauge.Resources.SimpleGradientBrushElement();
            Infragistics.UltraGauge.Resources.SolidFillBrushElement solidFillBrushElement11 = new Infragistics.UltraGauge.Resources.SolidFillBrushElement();
            Infragistics.UltraGauge.Resources.SolidFillBrushElement solidFillBrushElement12 = new Infragistics.UltraGauge.Resources.SolidFillBrushElement();
            Infragistics.UltraGauge.Resources.SolidFillBrushElement solidFillBrushElement13 = new Infragistics.UltraGauge.Resources.SolidFillBrushElement();
            Infragistics.UltraGauge.Resources.RadialGaugeRange radialGaugeRange4 = new Infragistics.UltraGauge.Resources.RadialGaugeRange();
            Infragistics.UltraGauge.Resources.SolidFillBrushElement solidFillBrushElement14 = new Infragistics.UltraGauge.Resources.SolidFillBrushElement();
            Infragistics.UltraGauge.Resources.RadialGaugeRange radialGaugeRange5 = new Infragistics.UltraGauge.Resources.RadialGaugeRange();
            Infragistics.UltraGauge.Resources.SolidFillBrushElement solidFillBrushElement15 = new Infragistics.UltraGauge.Resources.SolidFillBrushElement();
            Infragistics.UltraGauge.Resources.RadialGaugeRange radialGaugeRange6 = new Infragistics.UltraGauge.Resources.RadialGaugeRange();
            Infragistics.UltraGauge.Resources.SolidFillBrushElement solidFillBrushElement16 = new Infragistics.UltraGauge.Resources.SolidFillBrushElement();
            Infragistics.UltraGauge.Resources.RadialGauge radialGauge3 = new Infragistics.UltraGauge.Resources.RadialGauge();
            Infragistics.UltraGauge.Resources.BrushElementGroup brushElementGroup3 = new Infragistics.UltraGauge.Resources.BrushElementGroup();
            Infragistics.UltraGauge.Resources.MultiStopRadialGradientBrushElement multiStopRadialGradientBrushElement3 = new Infragistics.UltraGauge.Resources.MultiStopRadialGradientBrushElement();
            Infragistics.UltraGauge.Resources.ColorStop colorStop13 = new Infragistics.UltraGauge.Resources.ColorStop();
            Infragistics.UltraGauge.Resources.ColorStop colorStop14 = new Infragistics.UltraGauge.Resources.ColorStop();
            Infragistics.UltraGauge.Resources.ColorStop colorStop15 = new Infragistics.UltraGauge.Resources.ColorStop();
            Infragistics.UltraGauge.Resources.ColorStop colorStop16 = new Infragistics.UltraGauge.Resources.ColorStop();
            Infragistics.UltraGauge.Resources.ColorStop colorStop17 = new Infragistics.UltraGauge.Resources.ColorStop();
            Infragistics.UltraGauge.Resources.ColorStop colorStop18 = new Infragistics.UltraGauge.Resources.ColorStop();
            Infragistics.UltraGauge.Resources.RadialGaugeScale radialGaugeScale3 = new Infragistics.UltraGauge.Resources.RadialGaugeScale();
            Infragistics.UltraGauge.Resources.NumericAxis numericAxis3 = new Infragistics.UltraGauge.Resources.NumericAxis();
            Infragistics.UltraGauge.Resources.SolidFillBrushElement solidFillBrushElement17 = new Infragistics.UltraGauge.Resources.SolidFillBrushElement();
            Infragistics.UltraGauge.Resources.SolidFillBrushElement solidFillBrushElement18 = new Infragistics.UltraGauge.Resources.SolidFillBrushElement();
            Infragistics.UltraGauge.Resources.RadialGaugeNeedle radialGaugeNeedle3 = new Infragistics.UltraGauge.Resources.RadialGaugeNeedle();
            Infragistics.UltraGauge.Resources.SimpleGradientBrushElement simpleGradientBrushElement3 = new Infragistics.UltraGauge.Resources.SimpleGradientBrushElement();
            Infragistics.UltraGauge.Resources.SolidFillBrushElement solidFillBrushElement19 = new Infragistics.UltraGauge.Resources.SolidFillBrushElement();
            Infragistics.UltraGauge.Resources.SolidFillBrushElement solidFillBrushElement20 = new Infragistics.UltraGauge.Resources.SolidFillBrushElement();
            Infragistics.UltraGauge.Resources.SolidFillBrushElement solidFillBrushElement21 = new Infragistics.UltraGauge.Resources.SolidFillBrushElement();
            Infragistics.UltraGauge.Resources.RadialGaugeRange radialGaugeRange7 = new Infragistics.UltraGauge.Resources.RadialGaugeRange();
            Infragistics.UltraGauge.Resources.SolidFillBrushElement solidFillBrushElement22 = new Infragistics.UltraGauge.Resources.SolidFillBrushElement();
            Infragistics.UltraGauge.Resources.RadialGaugeRange radialGaugeRange8 = new Infragistics.UltraGauge.Resources.RadialGaugeRange();
            Infragistics.UltraGauge.Resources.SolidFillBrushElement solidFillBrushElement23 = new Infragistics.UltraGauge.Resources.SolidFillBrushElement();
            Infragistics.UltraGauge.Resources.RadialGaugeRange radialGaugeRange9 = new Infragistics.UltraGauge.Resources.RadialGaugeRange();
            Infragistics.UltraGauge.Resources.SolidFillBrushElement solidFillBrushElement24 = new Infragistics.UltraGauge.Resources.SolidFillBrushElement();
            this.aussenPanel = new System.Windows.Forms.Panel();
            this.aussen3Gauge = new Infragistics.Win.UltraWinGauge.UltraGauge();
            this.label13 = new System.Windows.Forms.Label();
            this.panel3 = new System.Windows.Forms.Panel();
            this.label7 = new System.Windows.Forms.Label();
            this.label6 = new System.Windows.Forms.Label();
            this.aussenBinding = new System.Windows.Forms.BindingSource(this.components);
            this.label5 = new System.Windows.Forms.Label();
            this.label3 = new System.Windows.Forms.Label();
            this.label9 = new System.Windows.Forms.Label();
            this.label8 = new System.Windows.Forms.Label();
            this.label23 = new System.Windows.Forms.Label();
            this.ergPanel = new System.Windows.Forms.Panel();
            this.panel4 = new System.Windows.Forms.Panel();
            this.ergebnisGauge = new Infragistics.Win.UltraWinGauge.UltraGauge();
            this.label2 = new System.Windows.Forms.Label();
            this.label1 = new System.Windows.Forms.Label();
            this.ergebnisBinding = new System.Windows.Forms.BindingSource(this.components);
            this.label10 = new System.Windows.Forms.Label();
            this.label4 = new System.Windows.Forms.Label();
            this.liquiPanel = new System.Windows.Forms.Panel();
            this.liquiGauge = new Infragistics.Win.UltraWinGauge.UltraGauge();
            this.label11 = new System.Windows.Forms.Label();
            this.panel1 = new System.Windows.Forms.Panel();
            this.liquiSaldoBezLb = new System.Windows.Forms.Label();
            this.label20 = new System.Windows.Forms.Label();
            this.saldoContext = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.saldoStripTxt = new System.Windows.Forms.ToolStripTextBox();
            this.liquiBinding = new System.Windows.Forms.BindingSource(this.components);
            this.label18 = new System.Windows.Forms.Label();
            this.label16 = new System.Windows.Forms.Label();
            this.label14 = new System.Windows.Forms.Label();
            this.label12 = new System.Windows.Forms.Label();
            this.label22 = new System.Windows.Forms.Label();
            this.infoLb = new System.Windows.Forms.Label();
            this.panel2 = new System.Windows.Forms.Panel();
            this.aufbauBinding = new System.Windows.Forms.BindingSource(this.components);
            this.aussenPanel.SuspendLayout();
            this.panel3.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.aussenBinding)).BeginInit();
            this.ergPanel.SuspendLayout();
            this.panel4.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.ergebnisBinding)).BeginInit();
            this.liquiPanel.SuspendLayout();
            this.panel1.SuspendLayout();
            this.saldoContext.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.liquiBinding)).BeginInit();
            this.panel2.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.aufbauBinding)).BeginInit();
            this.SuspendLayout();
            // 
            // aussenPanel
            // 
            this.aussenPanel.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.aussenPanel.Controls.Add(this.aussen3Gauge);
            this.aussenPanel.Controls.Add(this.label13);
            this.aussenPanel.Controls.Add(this.panel3);
            this.aussenPanel.Controls.Add(this.label23);
            this.aussenPanel.DataBindings.Add(new System.Windows.Forms.Binding("Visible", this.aussenBinding, "DisplayAussenstaende", true, System.Windows.Forms.DataSourceUpdateMode.OnPropertyChanged));
            this.aussenPanel.Location = new System.Drawing.Point(433, 0);
            this.aussenPanel.Name = "aussenPanel";
            this.aussenPanel.Size = new System.Drawing.Size(285, 145);
            this.aussenPanel.TabIndex = 12;
            // 
            // aussen3Gauge
            // 
            this.aussen3Gauge.Dock = System.Windows.Forms.DockStyle.Top;
            this.aussen3Gauge.Enabled = false;
            this.aussen3Gauge.ForeColor = System.Drawing.SystemColors.ControlLightLight;
            multiStopRadialGradientBrushElement1.CenterPoint = ((System.Drawing.PointF)(resources.GetObject("multiStopRadialGradientBrushElement1.CenterPoint")));
            colorStop1.Color = System.Drawing.Color.Transparent;
            colorStop2.Color = System.Drawing.Color.FromArgb(141, 141, 141);
            colorStop2.Stop = 0.06206897F;
            colorStop3.Color = System.Drawing.Color.FromArgb(82, 82, 82);
            colorStop3.Stop = 0.07586207F;
            colorStop4.Color = System.Drawing.Color.FromArgb(45, 45, 45);
            colorStop4.Stop = 0.1448276F;
            colorStop5.Color = System.Drawing.Color.FromArgb(30, 30, 30);
            colorStop5.Stop = 0.2448276F;
            colorStop6.Color = System.Drawing.Color.FromArgb(60, 60, 60);
            colorStop6.Stop = 1F;
            multiStopRadialGradientBrushElement1.ColorStops.Add(colorStop1);
            multiStopRadialGradientBrushElement1.ColorStops.Add(colorStop2);
            multiStopRadialGradientBrushElement1.ColorStops.Add(colorStop3);
            multiStopRadialGradientBrushElement1.ColorStops.Add(colorStop4);
            multiStopRadialGradientBrushElement1.ColorStops.Add(colorStop5);
            multiStopRadialGradientBrushElement1.ColorStops.Add(colorStop6);
            multiStopRadialGradientBrushElement1.FocusScales = ((System.Drawing.PointF)(resources.GetObject("multiStopRadialGradientBrushElement1.FocusScales")));
            multiStopRadialGradientBrushElement1.RelativeBounds = new System.Drawing.Rectangle(4, 4, 93, 93);
            multiStopRadialGradientBrushElement1.RelativeBoundsMeasure = Infragistics.UltraGauge.Resources.Measure.Percent;
            brushElementGroup1.BrushElements.Add(multiStopRadialGradientBrushElement1);
            radialGauge1.Dial.BrushElements.Add(brushElementGroup1);
            radialGauge1.Dial.StartAngle = 180D;
            radialGauge1.OverDial.StartAngle = 180D;
            numericAxis1.EndValue = 100D;
            numericAxis1.StartValue = -100D;
            radialGaugeScale1.Axes.Add(numericAxis1);
            radialGaugeScale1.EndAngle = 360D;
            solidFillBrushElement1.Color = System.Drawing.Color.FromArgb(48, 48, 48);
            radialGaugeScale1.Labels.BrushElements.Add(solidFillBrushElement1);
            radialGaugeScale1.Labels.Extent = 62D;
            radialGaugeScale1.Labels.Font = new System.Drawing.Font("Arial", 12F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Pixel);
            radialGaugeScale1.Labels.Frequency = 100D;
            radialGaugeScale1.Labels.Orientation = Infragistics.UltraGauge.Resources.RadialLabelOrientation.Horizontal;
            radialGaugeScale1.Labels.SpanMaximum = 1D;
            solidFillBrushElement2.Color = System.Drawing.Color.FromArgb(189, 189, 189);
            radialGaugeScale1.MajorTickmarks.BrushElements.Add(solidFillBrushElement2);
            radialGaugeScale1.MajorTickmarks.EndExtent = 79D;
            radialGaugeScale1.MajorTickmarks.EndWidth = 3;
            radialGaugeScale1.MajorTickmarks.Frequency = 25D;
            radialGaugeScale1.MajorTickmarks.StartExtent = 71D;
            radialGaugeScale1.MajorTickmarks.StartWidth = 3;
            radialGaugeNeedle1.AllowDrag = true;
            simpleGradientBrushElement1.EndColor = System.Drawing.Color.FromArgb(64, 64, 64);
            simpleGradientBrushElement1.GradientStyle = Infragistics.UltraGauge.Resources.Gradient.BackwardDiagonal;
            simpleGradientBrushElement1.StartColor = System.Drawing.Color.Gainsboro;
            radialGaugeNeedle1.Anchor.BrushElements.Add(simpleGradientBrushElement1);
            radialGaugeNeedle1.Anchor.RadiusMeasure = Infragistics.UltraGauge.Resources.Measure.Percent;
            radialGaugeNeedle1.Anchor.StrokeElement.Thickness = 2D;
            solidFillBrushElement3.Color = System.Drawing.Color.FromArgb(0, 104, 209);
            radialGaugeNeedle1.BrushElements.Add(solidFillBrushElement3);
            radialGaugeNeedle1.EndExtent = 65D;
            radialGaugeNeedle1.EndWidth = 1D;
            radialGaugeNeedle1.MidExtent = 0D;
            radialGaugeNeedle1.MidWidth = 2D;
            radialGaugeNeedle1.Precision = 1;
            radialGaugeNeedle1.StartExtent = -20D;
            radialGaugeNeedle1.StartWidth = 2D;
            radialGaugeNeedle1.StrokeElement.Thickness = 0D;
            radialGaugeNeedle1.Value = 95;
            radialGaugeNeedle1.WidthMeasure = Infragistics.UltraGauge.Resources.Measure.Percent;
            radialGaugeScale1.Markers.Add(radialGaugeNeedle1);
            solidFillBrushElement4.Color = System.Drawing.Color.FromArgb(240, 240, 240);
            radialGaugeScale1.MinorTickmarks.BrushElements.Add(solidFillBrushElement4);
            radialGaugeScale1.MinorTickmarks.EndExtent = 78D;
            radialGaugeScale1.MinorTickmarks.EndWidth = 0;
            radialGaugeScale1.MinorTickmarks.Frequency = 5D;
            radialGaugeScale1.MinorTickmarks.StartExtent = 73D;
            radialGaugeScale1.MinorTickmarks.StartWidth = 0;
            solidFillBrushElement5.Color = System.Drawing.Color.FromArgb(135, 135, 135);
            radialGaugeScale1.MinorTickmarks.StrokeElement.BrushElements.Add(solidFillBrushElement5);
            solidFillBrushElement6.Color = System.Drawing.Color.FromArgb(186, 0, 0);
            radialGaugeRange1.BrushElements.Add(solidFillBrushElement6);
            radialGaugeRange1.EndValue = -10;
            radialGaugeRange1.InnerExtentEnd = 70D;
            radialGaugeRange1.InnerExtentStart = 70D;
            radialGaugeRange1.OuterExtent = 78D;
            radialGaugeRange1.StartValue = -100;
            solidFillBrushElement7.Color = System.Drawing.Color.FromArgb(209, 209, 0);
            radialGaugeRange2.BrushElements.Add(solidFillBrushElement7);
            radialGaugeRange2.EndValue = 10;
            radialGaugeRange2.InnerExtentEnd = 70D;
            radialGaugeRange2.InnerExtentStart = 70D;
            radialGaugeRange2.OuterExtent = 78D;
            radialGaugeRange2.StartValue = -10;
            solidFillBrushElement8.Color = System.Drawing.Color.FromArgb(0, 118, 0);
            radialGaugeRange3.BrushElements.Add(solidFillBrushElement8);
            radialGaugeRange3.EndValue = 100;
            radialGaugeRange3.InnerExtentEnd = 70D;
            radialGaugeRange3.InnerExtentStart = 70D;
            radialGaugeRange3.OuterExtent = 78D;
            radialGaugeRange3.StartValue = 10;
            radialGaugeScale1.Ranges.Add(radialGaugeRange1);
            radialGaugeScale1.Ranges.Add(radialGaugeRange2);
            radialGaugeScale1.Ranges.Add(radialGaugeRange3);
            radialGaugeScale1.StartAngle = 180D;
            radialGauge1.Scales.Add(radialGaugeScale1);
            this.aussen3Gauge.Gauges.Add(radialGauge1);
            this.aussen3Gauge.Location = new System.Drawing.Point(0, 26);
            this.aussen3Gauge.Name = "aussen3Gauge";
            this.aussen3Gauge.Size = new System.Drawing.Size(188, 173);
            this.aussen3Gauge.TabIndex = 22;
            // 
            // label13
            // 
            this.label13.Dock = System.Windows.Forms.DockStyle.Top;
            this.label13.Location = new System.Drawing.Point(0, 13);
            this.label13.Name = "label13";
            this.label13.Size = new System.Drawing.Size(188, 13);
            this.label13.TabIndex = 19;
            this.label13.Text = "- 0 +";
            this.label13.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // panel3
            // 
            this.panel3.Controls.Add(this.label7);
            this.panel3.Controls.Add(this.label6);
            this.panel3.Controls.Add(this.label5);
            this.panel3.Controls.Add(this.label3);
            this.panel3.Controls.Add(this.label9);
            this.panel3.Controls.Add(this.label8);
            this.panel3.Dock = System.Windows.Forms.DockStyle.Right;
            this.panel3.Location = new System.Drawing.Point(188, 13);
            this.panel3.Name = "panel3";
            this.panel3.Padding = new System.Windows.Forms.Padding(0, 0, 0, 10);
            this.panel3.Size = new System.Drawing.Size(95, 130);
            this.panel3.TabIndex = 15;
            // 
            // label7
            // 
            this.label7.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.label7.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label7.Location = new System.Drawing.Point(0, 40);
            this.label7.Name = "label7";
            this.label7.Size = new System.Drawing.Size(95, 13);
            this.label7.TabIndex = 12;
            this.label7.Text = "Forderungen";
            this.label7.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // label6
            // 
            this.label6.DataBindings.Add(new System.Windows.Forms.Binding("Text", this.aussenBinding, "ForderungenAktJahr", true, System.Windows.Forms.DataSourceUpdateMode.OnPropertyChanged, null, "N0"));
            this.label6.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.label6.Location = new System.Drawing.Point(0, 53);
            this.label6.Name = "label6";
            this.label6.Size = new System.Drawing.Size(95, 13);
            this.label6.TabIndex = 13;
            this.label6.Text = "0";
            this.label6.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // aussenBinding
            // 
            this.aussenBinding.DataSource = typeof(Vallalia.Beratung.Tacho.Felder.TachoAussen);
            this.aussenBinding.CurrentItemChanged += new System.EventHandler(this.aussenBinding_CurrentItemChanged);
            // 
            // label5
            // 
            this.label5.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.label5.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label5.Location = new System.Drawing.Point(0, 66);
            this.label5.Name = "label5";
            this.label5.Size = new System.Drawing.Size(95, 13);
            this.label5.TabIndex = 14;
            this.label5.Text = "Verbindlichk.";
            this.label5.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // label3
            // 
            this.label3.DataBindings.Add(new System.Windows.Forms.Binding("Text", this.aussenBinding, "VerbindlichkeitenAktJahr", true, System.Windows.Forms.DataSourceUpdateMode.OnPropertyChanged, null, "N0"));
            this.label3.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.label3.Location = new System.Drawing.Point(0, 79);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(95, 14);
            this.label3.TabIndex = 15;
            this.label3.Text = "0";
            this.label3.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // label9
            // 
            this.label9.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.label9.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label9.Location = new System.Drawing.Point(0, 93);
            this.label9.Name = "label9";
            this.label9.Size = new System.Drawing.Size(95, 13);
            this.label9.TabIndex = 11;
            this.label9.Text = "Differenz";
            this.label9.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // label8
            // 
            this.label8.DataBindings.Add(new System.Windows.Forms.Binding("Text", this.aussenBinding, "Differenz", true, System.Windows.Forms.DataSourceUpdateMode.OnPropertyChanged, null, "N0"));
            this.label8.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.label8.Location = new System.Drawing.Point(0, 106);
            this.label8.Name = "label8";
            this.label8.Size = new System.Drawing.Size(95, 14);
            this.label8.TabIndex = 10;
            this.label8.Text = "0";
            this.label8.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // label23
            // 
            this.label23.Dock = System.Windows.Forms.DockStyle.Top;
            this.label23.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label23.Location = new System.Drawing.Point(0, 0);
            this.label23.Name = "label23";
            this.label23.Size = new System.Drawing.Size(283, 13);
            this.label23.TabIndex = 2;
            this.label23.Text = "Aussenstände";
            this.label23.TextAlign = System.Drawing.ContentAlignment.TopCenter;
            // 
            // ergPanel
            // 
            this.ergPanel.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.ergPanel.Controls.Add(this.panel4);
            this.ergPanel.Controls.Add(this.label2);
            this.ergPanel.Controls.Add(this.label1);
            this.ergPanel.Controls.Add(this.label10);
            this.ergPanel.Controls.Add(this.label4);
            this.ergPanel.DataBindings.Add(new System.Windows.Forms.Binding("Visible", this.ergebnisBinding, "DisplayErgebnis", true, System.Windows.Forms.DataSourceUpdateMode.OnPropertyChanged));
            this.ergPanel.Location = new System.Drawing.Point(280, 0);
            this.ergPanel.Name = "ergPanel";
            this.ergPanel.Size = new System.Drawing.Size(147, 145);
            this.ergPanel.TabIndex = 11;
            // 
            // panel4
            // 
            this.panel4.Controls.Add(this.ergebnisGauge);
            this.panel4.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panel4.Location = new System.Drawing.Point(0, 26);
            this.panel4.Name = "panel4";
            this.panel4.Size = new System.Drawing.Size(145, 90);
            this.panel4.TabIndex = 18;
            // 
            // ergebnisGauge
            // 
            this.ergebnisGauge.Dock = System.Windows.Forms.DockStyle.Top;
            this.ergebnisGauge.Enabled = false;
            this.ergebnisGauge.ForeColor = System.Drawing.SystemColors.ControlLightLight;
            multiStopRadialGradientBrushElement2.CenterPoint = ((System.Drawing.PointF)(resources.GetObject("multiStopRadialGradientBrushElement2.CenterPoint")));
            colorStop7.Color = System.Drawing.Color.Transparent;
            colorStop8.Color = System.Drawing.Color.FromArgb(141, 141, 141);
            colorStop8.Stop = 0.06206897F;
            colorStop9.Color = System.Drawing.Color.FromArgb(82, 82, 82);
            colorStop9.Stop = 0.07586207F;
            colorStop10.Color = System.Drawing.Color.FromArgb(45, 45, 45);
            colorStop10.Stop = 0.1448276F;
            colorStop11.Color = System.Drawing.Color.FromArgb(30, 30, 30);
            colorStop11.Stop = 0.2448276F;
            colorStop12.Color = System.Drawing.Color.FromArgb(60, 60, 60);
            colorStop12.Stop = 1F;
            multiStopRadialGradientBrushElement2.ColorStops.Add(colorStop7);
            multiStopRadialGradientBrushElement2.ColorStops.Add(colorStop8);
            multiStopRadialGradientBrushElement2.ColorStops.Add(colorStop9);
            multiStopRadialGradientBrushElement2.ColorStops.Add(colorStop10);
            multiStopRadialGradientBrushElement2.ColorStops.Add(colorStop11);
            multiStopRadialGradientBrushElement2.ColorStops.Add(colorStop12);
            multiStopRadialGradientBrushElement2.FocusScales = ((System.Drawing.PointF)(resources.GetObject("multiStopRadialGradientBrushElement2.FocusScales")));
            multiStopRadialGradientBrushElement2.RelativeBounds = new System.Drawing.Rectangle(4, 4, 93, 93);
            multiStopRadialGradientBrushElement2.RelativeBoundsMeasure = Infragistics.UltraGauge.Resources.Measure.Percent;
            brushElementGroup2.BrushElements.Add(multiStopRadialGradientBrushElement2);
            radialGauge2.Dial.BrushElements.Add(brushElementGroup2);
            radialGauge2.Dial.StartAngle = 180D;
            radialGauge2.OverDial.StartAngle = 180D;
            numericAxis2.EndValue = 100D;
            numericAxis2.StartValue = -100D;
            radialGaugeScale2.Axes.Add(numericAxis2);
            radialGaugeScale2.EndAngle = 360D;
            solidFillBrushElement9.Color = System.Drawing.Color.FromArgb(43, 43, 43);
            radialGaugeScale2.Labels.BrushElements.Add(solidFillBrushElement9);
            radialGaugeScale2.Labels.Extent = 62D;
            radialGaugeScale2.Labels.Font = new System.Drawing.Font("Arial", 12F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Pixel);
            radialGaugeScale2.Labels.Frequency = 100D;
            radialGaugeScale2.Labels.Orientation = Infragistics.UltraGauge.Resources.RadialLabelOrientation.Horizontal;
            radialGaugeScale2.Labels.SpanMaximum = 1D;
            solidFillBrushElement10.Color = System.Drawing.Color.FromArgb(189, 189, 189);
            radialGaugeScale2.MajorTickmarks.BrushElements.Add(solidFillBrushElement10);
            radialGaugeScale2.MajorTickmarks.EndExtent = 79D;
            radialGaugeScale2.MajorTickmarks.EndWidth = 3;
            radialGaugeScale2.MajorTickmarks.Frequency = 25D;
            radialGaugeScale2.MajorTickmarks.StartExtent = 71D;
            radialGaugeScale2.MajorTickmarks.StartWidth = 3;
            radialGaugeNeedle2.AllowDrag = true;
            simpleGradientBrushElement2.EndColor = System.Drawing.Color.FromArgb(64, 64, 64);
            simpleGradientBrushElement2.GradientStyle = Infragistics.UltraGauge.Resources.Gradient.BackwardDiagonal;
            simpleGradientBrushElement2.StartColor = System.Drawing.Color.Gainsboro;
            radialGaugeNeedle2.Anchor.BrushElements.Add(simpleGradientBrushElement2);
            radialGaugeNeedle2.Anchor.RadiusMeasure = Infragistics.UltraGauge.Resources.Measure.Percent;
            radialGaugeNeedle2.Anchor.StrokeElement.Thickness = 2D;
            solidFillBrushElement11.Color = System.Drawing.Color.FromArgb(0, 104, 209);
            radialGaugeNeedle2.BrushElements.Add(solidFillBrushElement11);
            radialGaugeNeedle2.EndExtent = 65D;
            radialGaugeNeedle2.EndWidth = 1D;
            radialGaugeNeedle2.MidExtent = 0D;
            radialGaugeNeedle2.MidWidth = 2D;
            radialGaugeNeedle2.Precision = 1;
            radialGaugeNeedle2.StartExtent = -20D;
            radialGaugeNeedle2.StartWidth = 2D;
            radialGaugeNeedle2.StrokeElement.Thickness = 0D;
            radialGaugeNeedle2.Value = 95;
            radialGaugeNeedle2.WidthMeasure = Infragistics.UltraGauge.Resources.Measure.Percent;
            radialGaugeScale2.Markers.Add(radialGaugeNeedle2);
            solidFillBrushElement12.Color = System.Drawing.Color.FromArgb(240, 240, 240);
            radialGaugeScale2.MinorTickmarks.BrushElements.Add(solidFillBrushElement12);
            radialGaugeScale2.MinorTickmarks.EndExtent = 78D;
            radialGaugeScale2.MinorTickmarks.EndWidth = 0;
            radialGaugeScale2.MinorTickmarks.Frequency = 5D;
            radialGaugeScale2.MinorTickmarks.StartExtent = 73D;
            radialGaugeScale2.MinorTickmarks.StartWidth = 0;
            solidFillBrushElement13.Color = System.Drawing.Color.FromArgb(135, 135, 135);
            radialGaugeScale2.MinorTickmarks.StrokeElement.BrushElements.Add(solidFillBrushElement13);
            solidFillBrushElement14.Color = System.Drawing.Color.FromArgb(186, 0, 0);
            radialGaugeRange4.BrushElements.Add(solidFillBrushElement14);
            radialGaugeRange4.EndValue = -10;
            radialGaugeRange4.InnerExtentEnd = 70D;
            radialGaugeRange4.InnerExtentStart = 70D;
            radialGaugeRange4.OuterExtent = 78D;
            radialGaugeRange4.StartValue = -100;
            solidFillBrushElement15.Color = System.Drawing.Color.FromArgb(209, 209, 0);
            radialGaugeRange5.BrushElements.Add(solidFillBrushElement15);
            radialGaugeRange5.EndValue = 10;
            radialGaugeRange5.InnerExtentEnd = 70D;
            radialGaugeRange5.InnerExtentStart = 70D;
            radialGaugeRange5.OuterExtent = 78D;
            radialGaugeRange5.StartValue = -10;
            solidFillBrushElement16.Color = System.Drawing.Color.FromArgb(0, 118, 0);
            radialGaugeRange6.BrushElements.Add(solidFillBrushElement16);
            radialGaugeRange6.EndValue = 100;
            radialGaugeRange6.InnerExtentEnd = 70D;
            radialGaugeRange6.InnerExtentStart = 70D;
            radialGaugeRange6.OuterExtent = 78D;
            radialGaugeRange6.StartValue = 10;
            radialGaugeScale2.Ranges.Add(radialGaugeRange4);
            radialGaugeScale2.Ranges.Add(radialGaugeRange5);
            radialGaugeScale2.Ranges.Add(radialGaugeRange6);
            radialGaugeScale2.StartAngle = 180D;
            radialGauge2.Scales.Add(radialGaugeScale2);
            this.ergebnisGauge.Gauges.Add(radialGauge2);
            this.ergebnisGauge.Location = new System.Drawing.Point(0, 0);
            this.ergebnisGauge.Name = "ergebnisGauge";
            this.ergebnisGauge.Size = new System.Drawing.Size(145, 141);
            this.ergebnisGauge.TabIndex = 16;
            // 
            // label2
            // 
            this.label2.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.label2.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label2.Location = new System.Drawing.Point(0, 116);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(145, 13);
            this.label2.TabIndex = 7;
            this.label2.Text = "Verlust/Gewinn";
            this.label2.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // label1
            // 
            this.label1.DataBindings.Add(new System.Windows.Forms.Binding("Text", this.ergebnisBinding, "AktJahr", true, System.Windows.Forms.DataSourceUpdateMode.OnPropertyChanged, null, "N0"));
            this.label1.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.label1.Location = new System.Drawing.Point(0, 129);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(145, 14);
            this.label1.TabIndex = 8;
            this.label1.Text = "0";
            this.label1.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // ergebnisBinding
            // 
            this.ergebnisBinding.DataSource = typeof(Vallalia.Beratung.Tacho.Felder.TachoErgebnis);
            this.ergebnisBinding.CurrentItemChanged += new System.EventHandler(this.ergebnisBinding_CurrentItemChanged);
            // 
            // label10
            // 
            this.label10.Dock = System.Windows.Forms.DockStyle.Top;
            this.label10.Location = new System.Drawing.Point(0, 13);
            this.label10.Name = "label10";
            this.label10.Size = new System.Drawing.Size(145, 13);
            this.label10.TabIndex = 17;
            this.label10.Text = "- 0 +";
            this.label10.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // label4
            // 
            this.label4.Dock = System.Windows.Forms.DockStyle.Top;
            this.label4.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label4.Location = new System.Drawing.Point(0, 0);
            this.label4.Name = "label4";
            this.label4.Size = new System.Drawing.Size(145, 13);
            this.label4.TabIndex = 1;
            this.label4.Text = "Ergebnis";
            this.label4.TextAlign = System.Drawing.ContentAlignment.TopCenter;
            // 
            // liquiPanel
            // 
            this.liquiPanel.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.liquiPanel.Controls.Add(this.liquiGauge);
            this.liquiPanel.Controls.Add(this.label11);
            this.liquiPanel.Controls.Add(this.panel1);
            this.liquiPanel.Controls.Add(this.label22);
            this.liquiPanel.DataBindings.Add(new System.Windows.Forms.Binding("Visible", this.liquiBinding, "DisplayLiquiditaet", true, System.Windows.Forms.DataSourceUpdateMode.OnPropertyChanged));
            this.liquiPanel.Location = new System.Drawing.Point(3, 0);
            this.liquiPanel.Margin = new System.Windows.Forms.Padding(0);
            this.liquiPanel.Name = "liquiPanel";
            this.liquiPanel.Size = new System.Drawing.Size(271, 145);
            this.liquiPanel.TabIndex = 13;
            // 
            // liquiGauge
            // 
            this.liquiGauge.Dock = System.Windows.Forms.DockStyle.Top;
            this.liquiGauge.Enabled = false;
            this.liquiGauge.ForeColor = System.Drawing.SystemColors.ControlLightLight;
            multiStopRadialGradientBrushElement3.CenterPoint = ((System.Drawing.PointF)(resources.GetObject("multiStopRadialGradientBrushElement3.CenterPoint")));
            colorStop13.Color = System.Drawing.Color.Transparent;
            colorStop14.Color = System.Drawing.Color.FromArgb(141, 141, 141);
            colorStop14.Stop = 0.06206897F;
            colorStop15.Color = System.Drawing.Color.FromArgb(82, 82, 82);
            colorStop15.Stop = 0.07586207F;
            colorStop16.Color = System.Drawing.Color.FromArgb(45, 45, 45);
            colorStop16.Stop = 0.1448276F;
            colorStop17.Color = System.Drawing.Color.FromArgb(30, 30, 30);
            colorStop17.Stop = 0.2448276F;
            colorStop18.Color = System.Drawing.Color.FromArgb(60, 60, 60);
            colorStop18.Stop = 1F;
            multiStopRadialGradientBrushElement3.ColorStops.Add(colorStop13);
            multiStopRadialGradientBrushElement3.ColorStops.Add(colorStop14);
            multiStopRadialGradientBrushElement3.ColorStops.Add(colorStop15);
            multiStopRadialGradientBrushElement3.ColorStops.Add(colorStop16);
            multiStopRadialGradientBrushElement3.ColorStops.Add(colorStop17);
            multiStopRadialGradientBrushElement3.ColorStops.Add(colorStop18);
            multiStopRadialGradientBrushElement3.FocusScales = ((System.Drawing.PointF)(resources.GetObject("multiStopRadialGradientBrushElement3.FocusScales")));
            multiStopRadialGradientBrushElement3.RelativeBounds = new System.Drawing.Rectangle(4, 4, 93, 93);
            multiStopRadialGradientBrushElement3.RelativeBoundsMeasure = Infragistics.UltraGauge.Resources.Measure.Percent;
            brushElementGroup3.BrushElements.Add(multiStopRadialGradientBrushElement3);
            radialGauge3.Dial.BrushElements.Add(brushElementGroup3);
            radialGauge3.Dial.StartAngle = 180D;
            radialGauge3.OverDial.StartAngle = 180D;
            numericAxis3.EndValue = 100D;
            numericAxis3.StartValue = -100D;
            radialGaugeScale3.Axes.Add(numericAxis3);
            radialGaugeScale3.EndAngle = 360D;
            solidFillBrushElement17.Color = System.Drawing.Color.FromArgb(48, 48, 48);
            radialGaugeScale3.Labels.BrushElements.Add(solidFillBrushElement17);
            radialGaugeScale3.Labels.Extent = 62D;
            radialGaugeScale3.Labels.Font = new System.Drawing.Font("Arial", 12F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Pixel);
            radialGaugeScale3.Labels.Frequency = 100D;
            radialGaugeScale3.Labels.Orientation = Infragistics.UltraGauge.Resources.RadialLabelOrientation.Horizontal;
            radialGaugeScale3.Labels.SpanMaximum = 1D;
            solidFillBrushElement18.Color = System.Drawing.Color.FromArgb(189, 189, 189);
            radialGaugeScale3.MajorTickmarks.BrushElements.Add(solidFillBrushElement18);
            radialGaugeScale3.MajorTickmarks.EndExtent = 79D;
            radialGaugeScale3.MajorTickmarks.EndWidth = 3;
            radialGaugeScale3.MajorTickmarks.Frequency = 25D;
            radialGaugeScale3.MajorTickmarks.StartExtent = 71D;
            radialGaugeScale3.MajorTickmarks.StartWidth = 3;
            radialGaugeNeedle3.AllowDrag = true;
            simpleGradientBrushElement3.EndColor = System.Drawing.Color.FromArgb(64, 64, 64);
            simpleGradientBrushElement3.GradientStyle = Infragistics.UltraGauge.Resources.Gradient.BackwardDiagonal;
            simpleGradientBrushElement3.StartColor = System.Drawing.Color.Gainsboro;
            radialGaugeNeedle3.Anchor.BrushElements.Add(simpleGradientBrushElement3);
            radialGaugeNeedle3.Anchor.RadiusMeasure = Infragistics.UltraGauge.Resources.Measure.Percent;
            radialGaugeNeedle3.Anchor.StrokeElement.Thickness = 2D;
            solidFillBrushElement19.Color = System.Drawing.Color.FromArgb(0, 104, 209);
            radialGaugeNeedle3.BrushElements.Add(solidFillBrushElement19);
            radialGaugeNeedle3.EndExtent = 65D;
            radialGaugeNeedle3.EndWidth = 1D;
            radialGaugeNeedle3.MidExtent = 0D;
            radialGaugeNeedle3.MidWidth = 2D;
            radialGaugeNeedle3.Precision = 1;
            radialGaugeNeedle3.StartExtent = -20D;
            radialGaugeNeedle3.StartWidth = 2D;
            radialGaugeNeedle3.StrokeElement.Thickness = 0D;
            radialGaugeNeedle3.Value = 95;
            radialGaugeNeedle3.WidthMeasure = Infragistics.UltraGauge.Resources.Measure.Percent;
            radialGaugeScale3.Markers.Add(radialGaugeNeedle3);
            solidFillBrushElement20.Color = System.Drawing.Color.FromArgb(240, 240, 240);
            radialGaugeScale3.MinorTickmarks.BrushElements.Add(solidFillBrushElement20);
            radialGaugeScale3.MinorTickmarks.EndExtent = 78D;
            radialGaugeScale3.MinorTickmarks.EndWidth = 0;
            radialGaugeScale3.MinorTickmarks.Frequency = 10D;
            radialGaugeScale3.MinorTickmarks.StartExtent = 73D;
            radialGaugeScale3.MinorTickmarks.StartWidth = 0;
            solidFillBrushElement21.Color = System.Drawing.Color.FromArgb(135, 135, 135);
            radialGaugeScale3.MinorTickmarks.StrokeElement.BrushElements.Add(solidFillBrushElement21);
            solidFillBrushElement22.Color = System.Drawing.Color.FromArgb(186, 0, 0);
            radialGaugeRange7.BrushElements.Add(solidFillBrushElement22);
            radialGaugeRange7.EndValue = -70;
            radialGaugeRange7.InnerExtentEnd = 70D;
            radialGaugeRange7.InnerExtentStart = 70D;
            radialGaugeRange7.OuterExtent = 78D;
            radialGaugeRange7.StartValue = -100;
            solidFillBrushElement23.Color = System.Drawing.Color.FromArgb(209, 209, 0);
            radialGaugeRange8.BrushElements.Add(solidFillBrushElement23);
            radialGaugeRange8.EndValue = -40;
            radialGaugeRange8.InnerExtentEnd = 70D;
            radialGaugeRange8.InnerExtentStart = 70D;
            radialGaugeRange8.OuterExtent = 78D;
            radialGaugeRange8.StartValue = -70;
            solidFillBrushElement24.Color = System.Drawing.Color.FromArgb(0, 118, 0);
            radialGaugeRange9.BrushElements.Add(solidFillBrushElement24);
            radialGaugeRange9.EndValue = 100;
            radialGaugeRange9.InnerExtentEnd = 70D;
            radialGaugeRange9.InnerExtentStart = 70D;
            radialGaugeRange9.OuterExtent = 78D;
            radialGaugeRange9.StartValue = -40;
            radialGaugeScale3.Ranges.Add(radialGaugeRange7);
            radialGaugeScale3.Ranges.Add(radialGaugeRange8);
            radialGaugeScale3.Ranges.Add(radialGaugeRange9);
            radialGaugeScale3.StartAngle = 180D;
            radialGauge3.Scales.Add(radialGaugeScale3);
            this.liquiGauge.Gauges.Add(radialGauge3);
            this.liquiGauge.Location = new System.Drawing.Point(94, 26);
            this.liquiGauge.Name = "liquiGauge";
            this.liquiGauge.Size = new System.Drawing.Size(175, 173);
            this.liquiGauge.TabIndex = 10;
            // 
            // label11
            // 
            this.label11.Dock = System.Windows.Forms.DockStyle.Top;
            this.label11.Location = new System.Drawing.Point(94, 13);
            this.label11.Name = "label11";
            this.label11.Size = new System.Drawing.Size(175, 13);
            this.label11.TabIndex = 18;
            this.label11.Text = "- 0 +";
            this.label11.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // panel1
            // 
            this.panel1.Controls.Add(this.liquiSaldoBezLb);
            this.panel1.Controls.Add(this.label20);
            this.panel1.Controls.Add(this.label18);
            this.panel1.Controls.Add(this.label16);
            this.panel1.Controls.Add(this.label14);
            this.panel1.Controls.Add(this.label12);
            this.panel1.Dock = System.Windows.Forms.DockStyle.Left;
            this.panel1.Location = new System.Drawing.Point(0, 13);
            this.panel1.Name = "panel1";
            this.panel1.Padding = new System.Windows.Forms.Padding(0, 0, 0, 10);
            this.panel1.Size = new System.Drawing.Size(94, 130);
            this.panel1.TabIndex = 23;
            // 
            // liquiSaldoBezLb
            // 
            this.liquiSaldoBezLb.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.liquiSaldoBezLb.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.liquiSaldoBezLb.Location = new System.Drawing.Point(0, 39);
            this.liquiSaldoBezLb.Name = "liquiSaldoBezLb";
            this.liquiSaldoBezLb.Size = new System.Drawing.Size(94, 13);
            this.liquiSaldoBezLb.TabIndex = 5;
            this.liquiSaldoBezLb.Text = "Saldo";
            this.liquiSaldoBezLb.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // label20
            // 
            this.label20.ContextMenuStrip = this.saldoContext;
            this.label20.DataBindings.Add(new System.Windows.Forms.Binding("Text", this.liquiBinding, "SaldoDisplay", true, System.Windows.Forms.DataSourceUpdateMode.OnPropertyChanged, null, "N0"));
            this.label20.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.label20.Location = new System.Drawing.Point(0, 52);
            this.label20.Name = "label20";
            this.label20.Size = new System.Drawing.Size(94, 14);
            this.label20.TabIndex = 5;
            this.label20.Text = "0";
            this.label20.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // saldoContext
            // 
            this.saldoContext.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.saldoStripTxt});
            this.saldoContext.Name = "saldoContext";
            this.saldoContext.Size = new System.Drawing.Size(161, 29);
            // 
            // saldoStripTxt
            // 
            this.saldoStripTxt.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.saldoStripTxt.Name = "saldoStripTxt";
            this.saldoStripTxt.Size = new System.Drawing.Size(100, 23);
            this.saldoStripTxt.ToolTipText = "Manuell hinzu addierender Saldenwert";
            this.saldoStripTxt.KeyUp += new System.Windows.Forms.KeyEventHandler(this.saldoStripTxt_KeyUp);
            this.saldoStripTxt.TextChanged += new System.EventHandler(this.saldoStripTxt_TextChanged);
            // 
            // liquiBinding
            // 
            this.liquiBinding.DataSource = typeof(Vallalia.Beratung.Tacho.Felder.TachoLiqui);
            this.liquiBinding.CurrentItemChanged += new System.EventHandler(this.liquiBinding_CurrentItemChanged);
            // 
            // label18
            // 
            this.label18.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.label18.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label18.Location = new System.Drawing.Point(0, 66);
            this.label18.Name = "label18";
            this.label18.Size = new System.Drawing.Size(94, 13);
            this.label18.TabIndex = 6;
            this.label18.Text = "Limit";
            this.label18.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // label16
            // 
            this.label16.DataBindings.Add(new System.Windows.Forms.Binding("Text", this.liquiBinding, "Limit", true, System.Windows.Forms.DataSourceUpdateMode.OnPropertyChanged, null, "N0"));
            this.label16.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.label16.Location = new System.Drawing.Point(0, 79);
            this.label16.Name = "label16";
            this.label16.Size = new System.Drawing.Size(94, 14);
            this.label16.TabIndex = 7;
            this.label16.Text = "0";
            this.label16.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // label14
            // 
            this.label14.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.label14.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label14.Location = new System.Drawing.Point(0, 93);
            this.label14.Name = "label14";
            this.label14.Size = new System.Drawing.Size(94, 13);
            this.label14.TabIndex = 8;
            this.label14.Text = "Frei";
            this.label14.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // label12
            // 
            this.label12.DataBindings.Add(new System.Windows.Forms.Binding("Text", this.liquiBinding, "Differenz", true, System.Windows.Forms.DataSourceUpdateMode.OnPropertyChanged, null, "N0"));
            this.label12.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.label12.Location = new System.Drawing.Point(0, 106);
            this.label12.Name = "label12";
            this.label12.Size = new System.Drawing.Size(94, 14);
            this.label12.TabIndex = 9;
            this.label12.Text = "0";
            this.label12.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // label22
            // 
            this.label22.Dock = System.Windows.Forms.DockStyle.Top;
            this.label22.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label22.Location = new System.Drawing.Point(0, 0);
            this.label22.Name = "label22";
            this.label22.Size = new System.Drawing.Size(269, 13);
            this.label22.TabIndex = 0;
            this.label22.Text = "Liquidität";
            this.label22.TextAlign = System.Drawing.ContentAlignment.TopCenter;
            // 
            // infoLb
            // 
            this.infoLb.Dock = System.Windows.Forms.DockStyle.Top;
            this.infoLb.Location = new System.Drawing.Point(0, 0);
            this.infoLb.Name = "infoLb";
            this.infoLb.Size = new System.Drawing.Size(721, 18);
            this.infoLb.TabIndex = 14;
            // 
            // panel2
            // 
            this.panel2.Controls.Add(this.liquiPanel);
            this.panel2.Controls.Add(this.ergPanel);
            this.panel2.Controls.Add(this.aussenPanel);
            this.panel2.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panel2.Location = new System.Drawing.Point(0, 18);
            this.panel2.Name = "panel2";
            this.panel2.Size = new System.Drawing.Size(721, 148);
            this.panel2.TabIndex = 15;
            // 
            // aufbauBinding
            // 
            this.aufbauBinding.DataSource = typeof(TachoAufbau);
            this.aufbauBinding.CurrentChanged += new System.EventHandler(this.aufbauBinding_CurrentChanged);
            // 
            // TachoControl
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.panel2);
            this.Controls.Add(this.infoLb);
            this.Name = "TachoControl";
            this.Size = new System.Drawing.Size(721, 166);
            this.aussenPanel.ResumeLayout(false);
            this.panel3.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.aussenBinding)).EndInit();
            this.ergPanel.ResumeLayout(false);
            this.panel4.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.ergebnisBinding)).EndInit();
            this.liquiPanel.ResumeLayout(false);
            this.panel1.ResumeLayout(false);
            this.saldoContext.ResumeLayout(false);
            this.saldoContext.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.liquiBinding)).EndInit();
            this.panel2.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.aufbauBinding)).EndInit();
            this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.Panel aussenPanel;
        private System.Windows.Forms.Label label13;
        private Infragistics.Win.UltraWinGauge.UltraGauge aussen3Gauge;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.Label label5;
        private System.Windows.Forms.Label label23;
        private System.Windows.Forms.Label label6;
        private System.Windows.Forms.Label label9;
        private System.Windows.Forms.Label label7;
        private System.Windows.Forms.Label label8;
        private System.Windows.Forms.Panel ergPanel;
        private System.Windows.Forms.Label label10;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.Label label4;
        private Infragistics.Win.UltraWinGauge.UltraGauge ergebnisGauge;
        private System.Windows.Forms.Panel liquiPanel;
        private System.Windows.Forms.Label label11;
        private Infragistics.Win.UltraWinGauge.UltraGauge liquiGauge;
        private System.Windows.Forms.Label label12;
        private System.Windows.Forms.Label label22;
        private System.Windows.Forms.Label label14;
        private System.Windows.Forms.Label liquiSaldoBezLb;
        private System.Windows.Forms.Label label16;
        private System.Windows.Forms.Label label20;
        private System.Windows.Forms.Label label18;
        private System.Windows.Forms.BindingSource liquiBinding;
        private System.Windows.Forms.BindingSource ergebnisBinding;
        private System.Windows.Forms.BindingSource aussenBinding;
        private System.Windows.Forms.BindingSource aufbauBinding;
        private System.Windows.Forms.ContextMenuStrip saldoContext;
        private System.Windows.Forms.ToolStripTextBox saldoStripTxt;
        private System.Windows.Forms.Label infoLb;
        private System.Windows.Forms.Panel panel1;
        private System.Windows.Forms.Panel panel3;
        private System.Windows.Forms.Panel panel2;
        private System.Windows.Forms.Panel panel4;
    }
}
