using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;

namespace Vallalia.FakturaLib.Component
{
    /// <summary>Panel painted with a vertical gradient from the start over the middle to the end colour.</summary>
    public class GradientVisualStylesPanel : Panel
    {
        public GradientVisualStylesPanel(System.ComponentModel.IContainer container) : this()
        {
            container?.Add(this);
        }

        public Color PageStartColor { get; set; } = SystemColors.Control;
        public Color PageMiddleColor { get; set; } = SystemColors.Control;
        public Color PageEndColor { get; set; } = SystemColors.Control;

        public GradientVisualStylesPanel()
        {
            SetStyle(ControlStyles.ResizeRedraw | ControlStyles.OptimizedDoubleBuffer, true);
        }

        protected override void OnPaintBackground(PaintEventArgs e)
        {
            if (BackgroundImage != null || Width <= 0 || Height <= 0) { base.OnPaintBackground(e); return; }
            using (var brush = new LinearGradientBrush(ClientRectangle, PageStartColor, PageEndColor, LinearGradientMode.Vertical))
            {
                brush.InterpolationColors = new ColorBlend { Colors = new[] { PageStartColor, PageMiddleColor, PageEndColor }, Positions = new[] { 0f, 0.5f, 1f } };
                e.Graphics.FillRectangle(brush, ClientRectangle);
            }
        }
    }
}
