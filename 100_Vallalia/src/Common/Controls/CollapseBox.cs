using System;
using System.ComponentModel;
using System.Drawing.Drawing2D;
using System.Windows.Forms;
using System.Drawing;

using Vallalia.Properties;

namespace Vallalia.Common.Controls
{
    /// <summary>
    /// CollapseBox Control
    /// </summary>
    [Description("Ein zusammanklappbarer Container")]
    [ToolboxBitmapAttribute(typeof(CollapseBox), "CollapseBox.bmp")]
    [DesignerCategory("Code")]
    [DefaultEvent("CollapsedChanged")]
    public class CollapseBox : ContainerControl
    {
        #region Field

        /// <summary>
        /// Art des Rahmens
        /// </summary>
        public enum BoxBorderStyle
        {
            None,
            FixedSingle,
            HeaderOnly
        }

        private CollapseBox.BoxBorderStyle borderStyle;
        private volatile bool collapsed;
        private bool hovered;
        private Color gradientBegin;
        private Color gradientEnd;
        private Color textColor;
        private Color borderColor;
        private readonly Size buttonSize = new Size(16, 16);
        private Rectangle buttonRectangle;
        private Rectangle headerRect;
        private int fullHeight;
        private bool controlBox;
        private Font headerFont;
        private bool hiColor;
        private bool autoSize;

        /// <summary>
        /// Position der Schaltfläche zum Auf- und Zuklappen
        /// </summary>
        public enum ControlBoxPositions
        {
            Left,
            Right
        }
        private CollapseBox.ControlBoxPositions controlBoxPosition;

        #endregion

        #region Ctor

        /// <summary>
        /// Initializes a new instance of the <see cref="CollapseBox"/> class.
        /// </summary>
        public CollapseBox()
        {
            this.controlBox = true;
            this.borderStyle = CollapseBox.BoxBorderStyle.HeaderOnly;
            base.DoubleBuffered = true;


            // ResizeRedraw repaints the whole box on every resize, because the gradient and the
            // right-aligned button depend on the width.
            this.SetStyle(ControlStyles.ResizeRedraw | ControlStyles.Selectable | ControlStyles.SupportsTransparentBackColor, true);

            // The colours and then the header are set up after the border style, because
            // CalcHeader reads the border style to place the button.
            InitColors();
            CalcHeader();
            // The subscription lasts as long as the control and is removed again in Dispose.
            ToolStripManager.RendererChanged += OnToolStripManagerRendererChanged;
        }

        #endregion

        #region event

        /// <summary>
        /// Gibt den Schlüssel des Collapsed Events zurück
        /// </summary>
        private static readonly object collapsedEventKey = new object();

        /// <summary>
        /// Tritt auf, wenn das Collapsed Property geändert wird.
        /// </summary>
        [Description("Occurs when the Collapsed property changes.")]
        [Category("Property Changed")]
        [EditorBrowsable(EditorBrowsableState.Always), Browsable(true)]
        public event EventHandler CollapsedChanged
        {
            add
            {
                this.Events.AddHandler(collapsedEventKey, value);
            }
            remove
            {
                this.Events.RemoveHandler(collapsedEventKey, value);
            }
        }

        /// <summary>
        /// Tritt auf, wenn das AutoSize Property geändert wird.
        /// </summary>
        [Description("Occurs when the AutoSize property changes.")]
        [Category("Property Changed")]
        [EditorBrowsable(EditorBrowsableState.Always), Browsable(true)]
        public new event EventHandler AutoSizeChanged
        {
            add
            {
                // Handlers are forwarded to the base event, so they fire whenever
                // base.OnAutoSizeChanged runs.
                base.AutoSizeChanged += value;
            }
            remove
            {
                base.AutoSizeChanged -= value;
            }
        }

        /// <summary>
        /// Löst das CollapsedChanged-Ereignis aus.
        /// </summary>
        protected virtual void OnCollapsedChanged(EventArgs e)
        {
            // Handlers are stored in the control's Events list under a static key. If nobody is
            // subscribed, nothing is raised.
            var handler = (EventHandler)this.Events[collapsedEventKey];
            if (handler != null) { handler(this, e); }
        }

        #endregion

        #region Props

        #region Appearance

        /// <summary>
        /// Gibt an, ob und wie ein Rahmen gezeichnet werden soll.
        /// </summary>
        [Description("Gibt an, ob und wie ein Rahmen gezeichnet werden soll.")]
        [Category("Appearance"), Localizable(true)]
        [DefaultValue(BoxBorderStyle.HeaderOnly)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
        public CollapseBox.BoxBorderStyle BorderStyle
        {
            get { return this.borderStyle; }
            set
            {
                if (this.borderStyle != value)
                {
                    this.borderStyle = value;
                    this.CalcHeader();
                    this.PerformLayout();
                }
            }
        }

        /// <summary>
        /// Gibt an, ob die Box zu- oder aufgeklappt ist.
        /// </summary>
        [DefaultValue(false)]
        [Category("Layout"), Localizable(true)]
        [Description("Gibt an, ob die Box zu- oder aufgeklappt ist.")]
        public bool Collapsed
        {
            get { return collapsed; }
            set
            {
                if (value != collapsed)
                {
                    // Base auto-sizing is switched off before the height changes, so it cannot
                    // grow a collapsed box back. It comes back on when the box expands, but only
                    // if AutoSize was requested.
                    base.AutoSize = autoSize && !value;
                    this.collapsed = value;
                    if (value)
                    {
                        // The current height is saved before the box shrinks, so expanding can
                        // restore it. Setting Collapsed to its current value does nothing, so the
                        // saved height is never overwritten by the header height.
                        fullHeight = this.Height;
                        this.Height = headerRect.Height;
                        this.Height = headerRect.Height; // seems to be necessary that it works with DocSingle
                    }
                    else this.Height = fullHeight;

                    CalcHeader();
                    OnCollapsedChanged(EventArgs.Empty);
                }
            }
        }

        /// <summary>
        /// Schriftart für den Header
        /// </summary>
        [Category("Appearance"), Localizable(true)]
        [Description("Schriftart für den Header.")]
        public Font HeaderFont
        {
            get
            {
                if (headerFont == null)
                {
                    return Font;
                }
                return headerFont;
            }
            set
            {
                if (headerFont != value)
                {
                    if (value == Font)
                    {
                        headerFont = null;
                    }
                    else
                    {
                        headerFont = value;
                    }

                    CalcHeader();
                    this.PerformLayout();
                }
            }
        }

        /// <summary>
        /// Ermöglicht setzen der Font vom Header
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public void ResetHeaderFont()
        {
            // This clears the stored header font, so the header uses the control font again.
            HeaderFont = null;
            Invalidate();
        }

        /// <summary>
        /// Ermöglicht prüfen, ob Header-Font serialisiert werden muss
        /// </summary>
        /// <returns></returns>
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal virtual bool ShouldSerializeHeaderFont()
        {
            // The designer writes HeaderFont only when a separate header font is stored. Otherwise
            // the getter falls back to Font.
            return (headerFont != null);
        }

        /// <summary>
        /// Schriftart des Controls
        /// </summary>
        [RefreshProperties(RefreshProperties.Repaint)]
        public override Font Font
        {
            get
            {
                return base.Font;
            }
            set
            {
                base.Font = value;
                if (headerFont == null)
                {
                    // While no separate header font is stored, this runs through the HeaderFont
                    // setter so the header height is recalculated for the new font.
                    HeaderFont = value;
                }
                PerformLayout();
                Invalidate();
            }

        }

        /// <summary>
        /// Ermöglicht Standardschrift zurückzusetzen
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public override void ResetFont()
        {
            base.ResetFont();
            ResetHeaderFont();
            // Raised so that layout picks up the header height for the reset font.
            OnClientSizeChanged(EventArgs.Empty);
            Invalidate();
        }

        /// <summary>
        /// Gibt an, ob ein Zuklapp-Button angezeigt werden soll
        /// </summary>
        [DefaultValue(true)]
        [Category("Appearance"), Description("Gibt an, ob die Schaltfläche zum auf und zuklappen angezeigt werden soll.")]
        public bool ControlBox
        {
            get { return controlBox; }
            set
            {
                if (value != controlBox)
                {
                    controlBox = value;
                }
                // The header is repainted even when the value did not change.
                Invalidate(headerRect);
            }
        }

        /// <summary>
        /// Gibt die Position des Zuklapp-Button an, sofern Button sichtbar ist
        /// </summary>
        [Description("Gibt die Position der Schaltfläche zum auf- und zuklappen an, falls sichtbar.")]
        [Category("Appearance")]
        [Localizable(true)]
        [DefaultValue(ControlBoxPositions.Left)]
        public ControlBoxPositions ControlBoxPosition
        {
            get
            {
                return controlBoxPosition;
            }

            set
            {
                // Casts of undefined numbers, such as (ControlBoxPositions)5, are rejected before
                // they can reach CalcHeader.
                if (!Enum.IsDefined(typeof(ControlBoxPositions), value))
                {
                    throw new InvalidEnumArgumentException("value", (int)value, typeof(ControlBoxPositions));
                }

                if (value != controlBoxPosition)
                {
                    controlBoxPosition = value;
                    CalcHeader();
                }
            }
        }



        #endregion

        #region Layout

        /// <summary>
        /// Gibt die aufgeklappte Höhe wieder
        /// </summary>
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public int ExpandedHeight
        {
            // This is the height saved at the last collapse. It stays 0 until the box has been
            // collapsed once.
            get { return fullHeight; }
        }

        /// <summary>
        /// Gibt die zugeklappte Höhe wieder
        /// </summary>
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public int CollapsedHeight
        {
            // This is also the height the box takes while collapsed.
            get { return this.headerRect.Height; } // headerRect_Height is cheaper...
        }

        /// <summary>
        /// Gibt die Anzeigefläche wieder
        /// </summary>
        public override Rectangle DisplayRectangle
        {
            get
            {
                Size size = this.ClientSize;
                Padding padding = this.Padding;
                var caption = this.headerRect.Height;
                var border = this.borderStyle == BoxBorderStyle.FixedSingle ? 1 : 0;
                // A collapsed box has no content area. When expanded, the header row already
                // covers the top border line, so only the bottom border is subtracted. For
                // example, a 100 by 40 client area with a 20 pixel header, FixedSingle and no
                // padding gives the rectangle 1, 20, 98, 19.
                var contentHeight = collapsed ? 0 :
                        Math.Max(size.Height - caption - border - padding.Vertical, 0);

                return new Rectangle                // avoid negative values for width...
                (
                    padding.Left + border,
                    caption + padding.Top,
                    Math.Max(size.Width - padding.Horizontal - 2 * border, 0),
                    contentHeight
                );
            }
        }

        /// <summary>
        /// Gibt die Preferierte Grösse zurück
        /// </summary>
        /// <param name="proposedSize"></param>
        public override Size GetPreferredSize(Size proposedSize)
        {
            var border = borderStyle == BoxBorderStyle.FixedSingle ? 1 : 0;
            // The header height (less the border) and the padding are taken away before the base
            // measures the children and added back afterwards. For example, a 20 pixel header,
            // FixedSingle and a padding of 3 on every side gives an extra 6 by 22.
            var captionPlus = new Size(0, this.headerRect.Height - border) + this.Padding.Size;
            return
              base.GetPreferredSize(proposedSize - captionPlus) // clippings is no problem because of the padding
              + captionPlus;
        }

        #endregion

        #region Data

        /// <summary>
        /// Gibt den Text wieder
        /// </summary>
        [Bindable(true), Browsable(true)]
        public override string Text
        {
            get
            {
                return base.Text;
            }
            set
            {
                base.Text = value;
                // The header is repainted with the new text. Its height does not depend on the
                // text.
                CalcHeader();
            }
        }

        #endregion

        #endregion

        #region Method

        #region preferences

        /// <summary>
        /// Standardmindestgröße
        /// </summary>
        protected override Size DefaultMinimumSize
        {
            get { return new Size(50, 20); }
        }

        /// <summary>
        /// Standardgröße
        /// </summary>
        protected override Size DefaultSize
        {
            get { return new Size(100, 40); }
        }

        #endregion

        #region Event-Handling

        /// <summary>
        /// Annahme von Grafik-Ereignissen, um die Grafik durch den Benutzer zu
        /// zeichnen.
        /// </summary>
        /// <param name="e"></param>
        protected override void OnPaint(PaintEventArgs e)
        {
            DrawBox(e.Graphics);
        }

        /// <summary>
        /// Annahme des MouseLeave-Ereignisses, um den Button in den Ausgangszustand
        /// zu setzen.
        /// </summary>
        /// <param name="e"></param>
        protected override void OnMouseLeave(EventArgs e)
        {
            base.OnMouseLeave(e);
            this.Hovered = false;
        }

        /// <summary>
        /// Annahme des MouseMove-Ereignisses, um den Button abhängig von seiner Position
        /// hervorzuheben.
        /// </summary>
        /// <param name="e"></param>
        protected override void OnMouseMove(MouseEventArgs e)
        {
            base.OnMouseMove(e);

            if (this.controlBox && e != null)
            {
                // Hover is true only while the pointer is inside the button rectangle, not
                // anywhere in the header.
                this.Hovered = this.buttonRectangle.Contains(e.X, e.Y);
            }
        }

        /// <see cref="Control.OnMouseUp"/>
        protected override void OnMouseUp(MouseEventArgs e)
        {
            base.OnMouseUp(e);

            if (e != null && this.controlBox)
            {
                // The box toggles only when the mouse button is released over the collapse button.
                // Where it was pressed does not matter.
                if (this.buttonRectangle.Contains(e.Location))
                {
                    this.Collapsed = !this.collapsed;
                }
            }
        }

        /// <summary>
        /// Annahme des Größen-Ereignisses, um den Button neu zu positionieren
        /// </summary>
        /// <param name="e"></param>
        protected override void OnSizeChanged(EventArgs e)
        {
            base.OnSizeChanged(e);
            this.CalcHeader();
        }

        /// <summary>
        /// Gibt an, wie sich die Größe automatisch anpasst
        /// </summary>
        [Browsable(true)]
        [Category("Layout")]
        [DefaultValue(AutoSizeMode.GrowOnly)]
        [Localizable(true)]
        public AutoSizeMode AutoSizeMode
        {
            get
            {
                return this.GetAutoSizeMode();
            }
            set
            {
                if (!Enum.IsDefined(typeof(AutoSizeMode), value))
                {
                    throw new InvalidEnumArgumentException("value", (int)value, typeof(AutoSizeMode));
                }

                if (this.GetAutoSizeMode() != value)
                {
                    this.SetAutoSizeMode(value);
                }
            }
        }

        /// <summary>
        /// Überladener AutoSize, wirkt nur, sofern Box nicht zugeklappt ist
        /// </summary>
        [Browsable(true)]
        [DefaultValue(false)]
        [RefreshProperties(RefreshProperties.All)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
        [Localizable(true)]
        public bool AutoSize
        {
            get
            {
                return autoSize;
            }
            set
            {
                if (autoSize != value)
                {
                    autoSize = value;
                    // The requested value is kept separately in autoSize. The base class
                    // auto-sizes only while the box is expanded.
                    base.AutoSize = value && !collapsed;
                    // While collapsed the base value does not change, so the base event, which is
                    // what handlers added through AutoSizeChanged are attached to, is raised here.
                    if (collapsed) { base.OnAutoSizeChanged(EventArgs.Empty); }
                }
            }
        }

        /// <summary>
        /// Anpassungen beim Disposing
        /// </summary>
        /// <param name="disposing"></param>
        protected override void Dispose(bool disposing)
        {

            if (disposing)
            {
                // ToolStripManager.RendererChanged is a static event and keeps a reference to
                // every subscriber. It must be detached here, or a disposed box stays reachable
                // and still recolours itself.
                ToolStripManager.RendererChanged -= this.OnToolStripManagerRendererChanged;
            }

            base.Dispose(disposing);
        }

        #endregion

        #region Drawing

        /// <summary>
        /// Zeichnen von Rechteck & Text
        /// </summary>
        /// <param name="g"></param>
        private void DrawBox(Graphics g)
        {

            using (var brush = new LinearGradientBrush(this.headerRect, gradientBegin, gradientEnd, LinearGradientMode.Horizontal))
            {
                g.FillRectangle(brush, this.headerRect);
            }

            if (this.BorderStyle != BoxBorderStyle.None)
            {
                using (var pen = new Pen(borderColor))
                {
                    // The header outline is drawn for both FixedSingle and HeaderOnly. One is
                    // taken off the width and height so the right and bottom lines fall inside the
                    // header.
                    g.DrawRectangle(pen, headerRect.X, headerRect.Y, headerRect.Width - 1, headerRect.Height - 1);

                    // The frame around the whole box is drawn only while the box is expanded. When
                    // collapsed, the header outline already covers the full height.
                    if (this.borderStyle == BoxBorderStyle.FixedSingle && !collapsed)
                    {
                        g.DrawRectangle(pen, this.ClientRectangle.Left, this.ClientRectangle.Top,
                            this.ClientRectangle.Width - 1, this.ClientRectangle.Height - 1);
                    }
                }
            }

            var textOffset = this.headerRect.Left + 1;
            if (this.controlBoxPosition == ControlBoxPositions.Left && this.controlBox)
            {
                // With the button on the left, the text starts after the button. With no border
                // that is 1 + 18 = 19, because the button spans x 2 to 18.
                textOffset += this.buttonRectangle.Right;
            }

            using (var textBrush = new SolidBrush(this.textColor))
            {
                g.DrawString(this.Text, this.HeaderFont, textBrush,
                    textOffset, (this.headerRect.Height - this.HeaderFont.Height) / 2 + 1);
            }

            // Zeichnen des Kästchens für den Zuklappknopf
            DrawButton(g);
        }

        /// <summary>
        /// Zeichnen des Button
        /// </summary>
        /// <param name="g"></param>
        private void DrawButton(Graphics g)
        {
            if (this.controlBox)
            {
                if (collapsed)
                {
                    if (hovered)
                    {
                        g.DrawImage(Resources.expand_hover, buttonRectangle);
                    }
                    else
                    {
                        g.DrawImage(Resources.expand, buttonRectangle);
                    }
                }
                else
                {
                    if (hovered)
                    {
                        g.DrawImage(Resources.collapse_hover, buttonRectangle);
                    }
                    else
                    {
                        g.DrawImage(Resources.collapse, buttonRectangle);
                    }
                }
            }
        }

        #endregion

        #region Private Helper Metodes

        /// <summary>
        /// Colorschema wird initialisiert
        /// </summary>
        private void InitColors()
        {
            ProfessionalColorTable ct = null;
            var renderer = ToolStripManager.Renderer as VallaliaToolStripRenderer;
            if (renderer != null)
            {
                ct = renderer.ColorTable;
            }
            else
            {
                var professionalRenderer = ToolStripManager.Renderer as ToolStripProfessionalRenderer;
                if (professionalRenderer != null)
                {
                    ct = professionalRenderer.ColorTable;
                }
            }


            this.hiColor = Screen.FromControl(this).BitsPerPixel > 8;

            // on high color, use highlight defined by renderer
            if (ct != null && hiColor)
            {
                gradientBegin = SystemColors.Highlight;
                gradientEnd = SystemColors.Control;
                textColor = SystemColors.HighlightText;
                borderColor = SystemColors.ControlDark;
            }
            else // otherwise use default
            {
                gradientBegin = SystemColors.ControlDark;
                gradientEnd = gradientBegin;
                textColor = SystemColors.HighlightText;
                borderColor = SystemColors.ControlDark;
            }
        }

        /// <summary>
        /// Berechnung des Headers
        /// </summary>
        private void CalcHeader()
        {

            Rectangle newHeader = new Rectangle(this.ClientRectangle.Left, this.ClientRectangle.Top,
                this.ClientRectangle.Width, Math.Max(this.HeaderFont.Height, this.buttonSize.Height + 4));

            if (headerRect != newHeader)
            {
                this.headerRect = newHeader;
                // A change in header height moves DisplayRectangle, so a client size change is
                // raised to make the layout run again with the new content area.
                this.OnClientSizeChanged(EventArgs.Empty);
            }

            if (this.controlBoxPosition == ControlBoxPositions.Left)
            {
                this.buttonRectangle = new Rectangle(
                    new Point((borderStyle == BoxBorderStyle.FixedSingle ? 1 : 0) + 2, (headerRect.Height - buttonSize.Height) / 2),
                    buttonSize);
            }
            else
            {
                this.buttonRectangle = new Rectangle(
                    new Point(headerRect.Right - buttonSize.Width - (this.BorderStyle == BoxBorderStyle.FixedSingle ? 1 : 0) - 2,
                        (headerRect.Height - buttonSize.Height) / 2),
                    buttonSize);
            }
            this.Invalidate(headerRect);
        }

        /// <summary>
        /// Gibt an, ob die Maus über dem Button steht
        /// </summary>
        private bool Hovered
        {
            get
            {
                return this.hovered;
            }
            set
            {
                // Hover state is only tracked while the button is shown. Only the button area is
                // repainted, and only when the state actually changes.
                if (this.controlBox && value != this.hovered)
                {
                    this.hovered = value;
                    this.Invalidate(this.buttonRectangle);
                }
            }
        }

        /// <summary>
        /// ColorTable der Toolstrip soll auch automatisch die ColorTable der Box ändert
        /// </summary>
        private void OnToolStripManagerRendererChanged(object sender, EventArgs e)
        {
            // Runs again whenever the toolbar renderer is replaced, so the box follows the current
            // renderer. The colour fields are changed and the box is repainted.
            this.InitColors();
            this.Invalidate();
        }
        #endregion

        #endregion

    }
}
