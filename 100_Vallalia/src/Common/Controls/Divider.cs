using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace Vallalia.Common.Controls
{
    /// <summary>
    /// Stellt eine Trennlinie dar.
    /// </summary>
    [DesignerCategory("Code")]
    [DefaultProperty("Orientation")]
    [ToolboxBitmapAttribute(typeof(GradientHeader), "Divider.png")]
    [Description("Stellt eine Trennlinie dar.")]
    public class Divider : Control
    {
        /// <summary>
        /// Both fields start at their enum's zero value. The DefaultValue attributes assume these
        /// are Flat and Horizontal.
        /// </summary>
        DividerStyle style;
        DividerOrientation direction;

        /// <summary>
        /// Erstellt und initialisiert ein neues <see cref="Divider"/>-Objekt.
        /// </summary>
        public Divider()
        {
            // The base tab stop is switched off here, because the TabStop property below only
            // hides it and never writes through to it.
            base.TabStop = false;
        }

        /// <summary>
        /// Ruft die Richtung der Trennlinie ab oder legt diese fest.
        /// </summary>
        [DefaultValue(DividerOrientation.Horizontal)]
        [Category("Layout")]
        [RefreshProperties(RefreshProperties.All)]
        [Description("Die Richtung der Trennlinie.")]
        public DividerOrientation Orientation
        {
            get { return direction; }
            set
            {
                if ( direction != value )
                {
                    direction = value;
                    ApplySize();
                }
            }
        }

        /// <summary>
        /// Ruft den Stil der Trennlinie ab oder legt diesen fest.
        /// </summary>
        [DefaultValue(DividerStyle.Flat)]
        [Category("Layout")]
        [RefreshProperties(RefreshProperties.All)]
        [Description("Der Stil der Trennlinie.")]
        public DividerStyle Style
        {
            get { return style; }
            set
            {
                if ( style != value )
                {
                    style = value;
                    ApplySize();
                }
            }
        }

        /// <summary>
        /// Ruft die standardmäßige Größe dieses Steuerelements ab.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        protected override Size DefaultSize
        {
            get
            {
                Size size = base.DefaultSize;
                if ( Orientation == DividerOrientation.Horizontal )
                {
                    // Along the line's length the base default applies, while across it the size
                    // is the style's thickness, for example 1 pixel high for a horizontal Flat
                    // divider.
                    return new Size(size.Width, LineThickness);
                }
                return new Size(LineThickness, size.Height);
            }
        }

        /// <summary>
        /// Ruft die standardmäßige maximale Größe dieses Steuerelements ab.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        protected override Size DefaultMaximumSize
        {
            get
            {
                if ( Orientation == DividerOrientation.Horizontal )
                {
                    // A 0 means no limit on that axis. Because DefaultMinimumSize returns the same
                    // value, the thickness axis is pinned to exactly LineThickness, while the
                    // length stays free.
                    return new Size(0, LineThickness);
                }
                return new Size(LineThickness, 0);
            }
        }

        /// <summary>
        /// Ruft die standardmäßige minimale Größe dieses Steuerelements ab.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        protected override Size DefaultMinimumSize
        {
            get { return DefaultMaximumSize; }
        }

        /// <summary>
        /// Ruft die maximale Größe dieses Steuerelements ab oder legt diese fest.
        /// </summary>
        [Browsable(false)]
        [EditorBrowsable(EditorBrowsableState.Never)]
        [ReadOnly(true)]
        public override Size MaximumSize
        {
            // Minimum and maximum size always follow the current orientation and style. Values
            // assigned to them are ignored, so callers cannot unpin the thickness.
            get { return DefaultMaximumSize; }
            set { }
        }

        /// <summary>
        /// Ruft die minimale Größe dieses Steuerelements ab oder legt diese fest.
        /// </summary>
        [Browsable(false)]
        [EditorBrowsable(EditorBrowsableState.Never)]
        [ReadOnly(true)]
        public override Size MinimumSize
        {
            get { return DefaultMaximumSize; }
            set { }
        }

        /// <summary>
        /// Ruft immer <b>false</b> zurück oder legt diesen Wert fest.
        /// </summary>
        [Browsable(false)]
        [EditorBrowsable(EditorBrowsableState.Never)]
        [DefaultValue(false)]
        public bool TabStop
        {
            // These hide the Control members with new declarations rather than overriding them.
            // Code that goes through a Control reference still reaches the base values.
            get { return false; }
            set { }
        }

        /// <summary>
        /// Ruft immer <b>0</b> zurück oder legt diesen Wert fest.
        /// </summary>
        [Browsable(false)]
        [EditorBrowsable(EditorBrowsableState.Never)]
        [DefaultValue(false)]
        public int TabIndex
        {
            get { return 0; }
            set { }
        }

        /// <summary>
        /// Verarbeitet die Zeichenmeldung.
        /// </summary>
        /// <param name="e">Ein <see cref="PaintEventArgs"/>, das die zum Zeichnen verwendete Grafik und die zu
        /// zeichnenden Ränder enthält.</param>
        [EditorBrowsable(EditorBrowsableState.Never)]
        protected override void OnPaint(PaintEventArgs e)
        {
            if ( Orientation == DividerOrientation.Horizontal )
            {
                DrawHorizontalLine(e.Graphics);
            }
            else
            {
                DrawVerticalLine(e.Graphics);
            }
        }

        /// <summary>
        /// Resizes only the thickness axis to match the style, 1 pixel for Flat and 2 for Raised or
        /// Sunken, then repaints. An undefined style leaves the size unchanged but still
        /// invalidates.
        /// </summary>
        void ApplySize()
        {
            bool vertical = Orientation == DividerOrientation.Vertical;
            DividerStyle style = this.style;
            switch ( style )
            {
            case DividerStyle.Flat:
                if ( vertical )
                {
                    Width = 1;
                }
                else
                {
                    Height = 1;
                }
                break;

            case DividerStyle.Raised:
            case DividerStyle.Sunken:
                if ( vertical )
                {
                    Width = 2;
                }
                else
                {
                    Height = 2;
                }
                break;
            }

            Invalidate();
        }

        void DrawHorizontalLine(Graphics g)
        {
            int w = Width;
            switch ( Style )
            {
            case DividerStyle.Flat:
                // Flat draws a single dark line in row 0, which fills the 1-pixel height set by
                // ApplySize.
                g.DrawLine(SystemPens.ControlDark, 0, 0, w, 0);
                break;

            case DividerStyle.Raised:
                // Raised puts the light line above the dark one, and Sunken reverses that order.
                // Both need the 2-pixel thickness, because the second line is drawn in row 1.
                g.DrawLine(SystemPens.ControlLightLight, 0, 0, w, 0);
                g.DrawLine(SystemPens.ControlDark, 0, 1, w, 1);
                break;

            case DividerStyle.Sunken:
                g.DrawLine(SystemPens.ControlDark, 0, 0, w, 0);
                g.DrawLine(SystemPens.ControlLightLight, 0, 1, w, 1);
                break;
            }
        }

        void DrawVerticalLine(Graphics g)
        {
            int h = Height;
            switch ( Style )
            {
            case DividerStyle.Flat:
                g.DrawLine(SystemPens.ControlDark, 0, 0, 0, h);
                break;

            case DividerStyle.Raised:
                // Mirrors the horizontal case on columns 0 and 1 instead of rows.
                g.DrawLine(SystemPens.ControlLightLight, 0, 0, 0, h);
                g.DrawLine(SystemPens.ControlDark, 1, 0, 1, h);
                break;

            case DividerStyle.Sunken:
                g.DrawLine(SystemPens.ControlDark, 0, 0, 0, h);
                g.DrawLine(SystemPens.ControlLightLight, 1, 0, 1, h);
                break;
            }
        }

        int LineThickness
        {
            get
            {
                DividerStyle style = Style;
                switch ( style )
                {
                case DividerStyle.Flat:
                    return 1;
                case DividerStyle.Raised:
                case DividerStyle.Sunken:
                    return 2;
                }

                // An undefined style gives a thickness of 0, which makes the size bounds collapse
                // the thickness axis.
                return 0;
            }
        }

        #region "Nicht unterstützte Eigenschaften"
        /// <summary>
        /// Ruft den Text ab oder legt ihn fest. Der Text wird nicht angezeigt.
        /// </summary>
        [Browsable(false)]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public override string Text 
        {
            get { return base.Text; }
            set { base.Text = value; }
        }

        /// <summary>
        /// Ruft immer <b>false</b> zurück.
        /// </summary>
        [Browsable(false)]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public override bool Focused
        {
            get { return false; }
        }

        /// <summary>
        /// Ruft den Wert des Basissteuerelements ab oder legt ihn fest.
        /// </summary>
        [Browsable(false)]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public override System.Drawing.Color ForeColor 
        {
            get { return base.ForeColor; }
            set { base.ForeColor = value; }
        }

        /// <summary>
        /// Ruft immer <b>false</b> zurück oder legt einen Wert fest.
        /// </summary>
        [Browsable(false)]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public override bool AllowDrop 
        {
            get { return false; }
            set { }
        }

        /// <summary>
        /// Ruft immer <b>true</b> zurück oder legt einen Wert fest.
        /// </summary>
        [Browsable(false)]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public override bool AutoSize 
        {
            // Always reports true and ignores any assigned value. The actual size is fixed by the
            // minimum and maximum size overrides, not by AutoSize logic.
            get { return true; }
            set { }
        }

        /// <summary>
        /// Ruft den Wert des Basissteuerelements ab oder legt ihn fest.
        /// </summary>
        [Browsable(false)]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public override System.Drawing.Color BackColor 
        {
            get { return base.BackColor; }
            set { base.BackColor = value; }
        }

        /// <summary>
        /// Ruft den Wert des Basissteuerelements ab oder legt ihn fest.
        /// </summary>
        [Browsable(false)]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public override Image BackgroundImage 
        {
            get { return base.BackgroundImage; }
            set { base.BackgroundImage = value; }
        }
        
        /// <summary>
        /// Ruft den Wert des Basissteuerelements ab oder legt ihn fest.
        /// </summary>
        [Browsable(false)]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public override ImageLayout BackgroundImageLayout 
        {
            get { return base.BackgroundImageLayout; }
            set { base.BackgroundImageLayout = value; }
        }

        /// <summary>
        /// Ruft den Wert des Basissteuerelements ab oder legt ihn fest.
        /// </summary>
        [Browsable(false)]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public override BindingContext BindingContext 
        {
            get { return base.BindingContext; }
            set { base.BindingContext = value; }
        }

        /// <summary>
        /// Ruft den Wert des Basissteuerelements ab oder legt ihn fest.
        /// </summary>
        [Browsable(false)]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public override Font Font 
        {
            get { return base.Font; }
            set { base.Font = value; }
        }
        #endregion "Nicht unterstützte Eigenschaften"
    }
}
