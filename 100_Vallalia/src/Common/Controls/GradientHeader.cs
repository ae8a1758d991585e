/*
 * Draws a label whose background is a horizontal gradient, with an optional one-pixel frame. The
 * gradient runs from BackColor to BackColorEnd and is painted in OnPaintBackground, so the Label's
 * own text drawing goes on top of it. The constructor picks the colours once, based on the colour
 * depth of the screen the control is on. BorderStyle, BackColorEnd and BorderColor each trigger a
 * repaint when set.
 */
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;
using System.Windows.Forms;

namespace Vallalia.Common.Controls
{
    /// <summary>
    /// Stellt ein Label mit Gardient dar
    /// </summary>
    [Description("Stellt ein Label mit Farbverlauf dar")]
    [ToolboxBitmap(typeof(GradientHeader), "GradientHeader.png")]
    [DesignerCategory("Code")]
    public class GradientHeader : Label
    {
        #region Fields

        /// <summary>
        /// True when the screen reports more than 8 bits per pixel; it is set only in InitColors.
        /// </summary>
        private bool hiColor = false;
        /// <summary>
        /// End colour of the gradient, whose start colour is BackColor.
        /// </summary>
        private Color backColorEnd;
        private Color borderColor;

        /// <summary>
        /// Reuses CollapseBox's enum, but only FixedSingle draws a frame here, so HeaderOnly paints
        /// the same as None.
        /// </summary>
        CollapseBox.BoxBorderStyle borderStyle = CollapseBox.BoxBorderStyle.None;


        #endregion

        #region Ctor

        /// <summary>
        /// Konstruktor
        /// </summary>
        public GradientHeader()
        {
            // Colours are chosen only here, so a later change of colour depth or system colours is
            // not picked up by this code.
            InitColors();
        }

        #endregion

        #region Props + Events

        /// <summary>
        /// Gibt an, wie ein Rahmen gezeichnet werden soll
        /// </summary>
        [DefaultValue(CollapseBox.BoxBorderStyle.None)]
        [Category("Appearance"), Description("Gibt an, ob ein Rahmen gezeichnet werden soll.")]
        [System.Diagnostics.DebuggerNonUserCode()]
        public CollapseBox.BoxBorderStyle BorderStyle
        {
            get { return this.borderStyle; }
            set
            {
                // There is no equality check, so every assignment repaints and runs a layout pass,
                // even when the value is unchanged.
                this.borderStyle = value;
                this.Invalidate();
                this.PerformLayout();
            }
        }

        /// <summary>
        /// Zeichnet den Gradienten
        /// </summary>
        /// <param name="pevent"></param>
        [System.Diagnostics.DebuggerNonUserCode()]
        protected override void OnPaintBackground(PaintEventArgs pevent)
        {
            // The base paints the plain BackColor first; the gradient then covers the whole client
            // area on top of it.
            base.OnPaintBackground(pevent);
            if (pevent != null)
            {
                // Horizontal mode puts BackColor at the left edge and backColorEnd at the right;
                // when both are equal, as in the low-colour branch, the fill is solid.
                using (var brush = new LinearGradientBrush(this.ClientRectangle, this.BackColor, this.backColorEnd, LinearGradientMode.Horizontal))
                {
                    pevent.Graphics.FillRectangle(brush, this.ClientRectangle);
                }

                if (this.BorderStyle == CollapseBox.BoxBorderStyle.FixedSingle)
                {
                    using (var pen = new Pen(this.borderColor))
                    {
                        // Width and height are reduced by 1 because a one-pixel pen covers the end
                        // coordinate too; for a 100×20 label the frame runs from (0,0) to (99,19),
                        // inside the control.
                        pevent.Graphics.DrawRectangle(pen, this.ClientRectangle.X, this.ClientRectangle.Y,
                            this.ClientRectangle.Width - 1, this.ClientRectangle.Height - 1);
                    }
                }
            }
        }

        /// <summary>
        /// Standardgröße
        /// </summary>
        [System.Diagnostics.DebuggerNonUserCode()]
        protected override Size DefaultSize
        {
            get
            {
                // Keeps the Label's default width and only fixes the height at 20.
                var defSize = base.DefaultSize;
                defSize.Height = 20;
                return defSize;
            }
        }

        /// <summary>
        /// Initialisiert die Farben abhängig von der Farbtiefe des Bildschirms
        /// </summary>
        private void InitColors()
        {
            // More than 8 bits per pixel selects the highlight-to-control gradient; otherwise flat
            // control colours are used, with the same start and end colour.
            this.hiColor = Screen.FromControl(this).BitsPerPixel > 8;

            // on high color, use highlight defined by renderer
            if (hiColor)
            {
                this.borderColor = SystemColors.ControlDark;
                // These go through the overridden properties to the base Label, so the values set
                // here are the ones the getters report.
                this.BackColor = SystemColors.Highlight;
                this.backColorEnd = SystemColors.Control;
                this.ForeColor = SystemColors.HighlightText;

            }
            else // otherwise use default
            {
                this.borderColor = SystemColors.ControlDarkDark;
                this.BackColor = SystemColors.Control;
                this.backColorEnd = SystemColors.Control;
                this.ForeColor = SystemColors.ControlText;
            }
        }
        
        /// <summary>
        /// Textfarbe
        /// </summary>
        [DefaultValue(typeof(Color), "HighlightText")]
        [Category("Appearance"), Description("Gibt die Textfarbe an.")]
        [System.Diagnostics.DebuggerNonUserCode()]
        public override Color ForeColor
        {
            // Adds only designer attributes; get and set pass straight through to Label.
            get
            {
                return base.ForeColor;
            }
            set
            {
                base.ForeColor = value;
            }
        }

        /// <summary>
        /// Hintergrundfarbe oben
        /// </summary>
        [DefaultValue(typeof(Color), "Highlight")]
        [Category("Appearance"), Description("Gibt die Hintergrundfarbe am Anfang des Headers an.")]
        public override Color BackColor
        {
            get
            {
                return base.BackColor;
            }
            set
            {
                base.BackColor = value;
            }
        }

        /// <summary>
        /// Rückgrundfarbe unten
        /// </summary>
        [DefaultValue(typeof(Color), "Control")]
        [Category("Appearance"), Description("Gibt die Hintergrundfarbe am Ende des Headers an.")]
        public virtual Color BackColorEnd
        {
            get { return this.backColorEnd; }
            set
            {
                // Repaints so the new end colour shows; unlike BorderStyle, no layout pass is run.
                this.backColorEnd = value;
                this.Invalidate();
            }
        }

        /// <summary>
        /// Rahmenfarbe
        /// </summary>
        [DefaultValue(typeof(Color), "ControlDark")]
        [Category("Appearance"), Description("Gibt die Farbe des Rahmens an.")]
        public virtual Color BorderColor
        {
            get { return this.borderColor; }
            set
            {
                this.borderColor = value;
                this.Invalidate();
            }
        }

        /// <summary>
        /// Überladener Dispose
        /// </summary>
        /// <param name="disposing"></param>
        [System.Diagnostics.DebuggerNonUserCode()]
        protected override void Dispose(bool disposing)
        {
            // Nothing extra to release, because the brushes and pens are created and disposed
            // inside OnPaintBackground.
            base.Dispose(disposing);
        }

        #endregion

    }
}
