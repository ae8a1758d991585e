/*
 * Provides a context menu that can hold non-interactive header items as group labels. The menu
 * installs VallaliaToolStripRenderer in both constructors and drops item clicks on ToolStripHeader
 * items. The renderer paints headers with a horizontal gradient instead of the normal menu
 * background, and for checked buttons it adds a stronger fill and border when its colour table
 * reports no high colour. ToolStripHeader overrides its state so it never shows as pressed, never
 * opens a submenu and can be selected only in design mode.
 */
using System;

namespace Vallalia.Common.Controls
{
    using System;
    using System.ComponentModel;
    using System.Drawing;
    using System.Windows.Forms;

    /// <summary>
    /// a normal ContextMenuStrip that can show ToolStripHeaders.
    /// </summary>
    [ToolboxBitmap(typeof(ContextMenuStrip), "VallaliaContextMenuStrip.bmp"), DesignerCategory("Code"), Designer("System.Windows.Forms.Design.ToolStripDropDownDesigner, System.Design, Version=2.0.0.0, Culture=neutral, PublicKeyToken=b03f5f7f11d50a3a"), Description("Ein spezielles Kontextmenü, das Headers haben kann.")]
    public class VallaliaContextMenuStrip : ContextMenuStrip
    {
        /// <summary>
        /// Setting Renderer here makes every instance draw headers with the gradient; the container
        /// constructor below does the same.
        /// </summary>
        public VallaliaContextMenuStrip()
        {
            Renderer = new VallaliaToolStripRenderer();
        }
        public VallaliaContextMenuStrip(IContainer container) : base(container)
        {
            Renderer = new VallaliaToolStripRenderer();
        }

        protected override void OnItemClicked(ToolStripItemClickedEventArgs e)
        {
            // A click on a header never reaches the base handler, so ItemClicked subscribers are
            // not raised for it; a null argument still goes to the base.
            if (e == null || !(e.ClickedItem is ToolStripHeader))//ignore Header
            {
                base.OnItemClicked(e);
            }
        }
    }
    /// <summary>
    /// Uses VallaliaColorTable so the renderer can read ButtonCheckedHighlight and IsHiColor.
    /// </summary>
    public class VallaliaToolStripRenderer : ToolStripProfessionalRenderer
    {
        /// <summary>
        /// Passing VallaliaColorTable to the base lets the override below cast ColorTable back to
        /// read IsHiColor and ButtonCheckedHighlight.
        /// </summary>
        public VallaliaToolStripRenderer() : base(new VallaliaColorTable()) { }

        /// <summary>
        /// render highlight for ToolStripHeader
        /// </summary>
        /// <param name="e"></param>
        protected override void OnRenderMenuItemBackground(ToolStripItemRenderEventArgs e)
        {
            if (e != null && e.Item is ToolStripHeader)//item is header
            {
                // The rectangle starts half an image width left of the left padding and widens by
                // that half plus one pixel, so the gradient reaches into the image margin; padding
                // 2 and 2, image width 16 and item width 100 give left -6 and width 100 - 2 - 2 +
                // 8 + 1 = 105.
                Rectangle rect = new Rectangle(e.ToolStrip.Padding.Left - e.ToolStrip.ImageScalingSize.Width / 2,//left
                                              0,//top
                                              e.Item.Bounds.Width - e.ToolStrip.Padding.Right - e.ToolStrip.Padding.Left + e.ToolStrip.ImageScalingSize.Width / 2 + 1, //width
                                              e.Item.Bounds.Height);//height

                // The brush runs horizontally from RaftingContainerGradientBegin to
                // ToolStripGradientEnd and is disposed right after the fill.
                using (System.Drawing.Drawing2D.LinearGradientBrush br = new System.Drawing.Drawing2D.LinearGradientBrush(rect, ColorTable.RaftingContainerGradientBegin, ColorTable.ToolStripGradientEnd, System.Drawing.Drawing2D.LinearGradientMode.Horizontal))
                {
                    e.Graphics.FillRectangle(br, rect);
                }
            }
            else
            {
                base.OnRenderMenuItemBackground(e);
            }
        }

        /// <summary>
        /// realize more contrast
        /// </summary>
        /// <param name="e"></param>
        protected override void OnRenderButtonBackground(ToolStripItemRenderEventArgs e)
        {
            // Base drawing runs first, so the fill below paints over it for checked buttons.
            base.OnRenderButtonBackground(e);

            if (e != null)
            {
                ToolStripButton button = e.Item as ToolStripButton;
                if (button != null)
                {
                    if (button.Checked)
                    {
                        VallaliaColorTable colors = ColorTable as VallaliaColorTable;
                        // The extra highlight applies only when the table is a VallaliaColorTable
                        // and IsHiColor is false.
                        if (colors != null && !colors.IsHiColor)
                        {
                            Rectangle bounds = new Rectangle(Point.Empty, button.Size);
                            using (Brush fill = new SolidBrush(colors.ButtonCheckedHighlight))
                            {
                                e.Graphics.FillRectangle(fill, bounds);
                            }
                            using (Pen border = new Pen(ColorTable.ButtonSelectedBorder))
                            {
                                // Width and height are reduced by one because DrawRectangle covers
                                // one pixel beyond the given size on the right and bottom.
                                e.Graphics.DrawRectangle(border, bounds.X, bounds.Y, bounds.Width - 1, bounds.Height - 1);
                            }
                        }
                    }
                }
            }
        }
    }

    /// <summary>
    /// shaded bar for use as a grouping menu item
    /// </summary>
    [ToolboxBitmap(typeof(ToolStripHeader), "ToolStripHeader.gif"), DesignerCategory("Code"), Description("Repräsentiert einen Menüeintrag mit schattiertem Hintergrund, der als Gruppenbezeichnung verwendet werden kann.")]
    public class ToolStripHeader : ToolStripMenuItem
    {
        public ToolStripHeader()
        {
        }
        public ToolStripHeader(string text) : base(text)
        { }
        public ToolStripHeader(string text, System.Drawing.Image image) : base(text, image)
        { }

        /// <summary> IMPORTANT: nothing selected</summary>
        public override bool Pressed { get { return false; } }
        /// <summary>IMPORTANT: no subleveling </summary>
        public override bool HasDropDownItems { get { return false; } }
        /// <summary> IMPORTANT: not selectable</summary>
        public override bool CanSelect { get { return DesignMode; } }
    }
}
