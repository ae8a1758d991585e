/*
 * A Panel that draws its own FixedSingle border, one pixel wide on the chosen sides, in the
 * visual-style text control border color, while Fixed3D is left to the base Panel. The BorderStyle
 * setter keeps the base border off for FixedSingle. DisplayRectangle and GetPreferredSize reserve
 * one pixel for each selected side, and OnPaint draws the lines into that space. Both property
 * setters call PerformLayout and Invalidate so child layout and painting follow each change, and
 * OnResize repaints because the lines are placed from Width and Height.
 */
using System;
using System.ComponentModel;
using System.Diagnostics;
using System.Drawing;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using System.Windows.Forms.VisualStyles;

namespace Vallalia.Common.Controls
{
	/// <summary>
	/// Ein Panel, das im aktuellen VisualStyle gezeichnet wird.
	/// </summary>
	[Description("Ein Panel, dessen Rand mit Visual Styles gezeichnet wird.")]
	[ToolboxBitmap(typeof(VisualStylePanel), "VisualStylePanel.png")]
	public class VisualStylePanel : Panel
	{
		/// <summary>
		/// The style callers set, which can differ from base.BorderStyle: FixedSingle is stored
		/// here while the base is set to None.
		/// </summary>
		private BorderStyle borderStyle;
		private ToolStripStatusLabelBorderSides borderSides;

		/// <summary>
		/// Initialisiert eine Instanz dieser Klasse.
		/// </summary>
		public VisualStylePanel()
		{
			// Double buffering reduces flicker, because the FixedSingle border causes the whole
			// control to be invalidated on every resize.
			DoubleBuffered = true;
			// All matches the DefaultValue attribute on BorderSides, so the designer treats the
			// initial state as the default.
			borderSides = ToolStripStatusLabelBorderSides.All;
		}

		/// <summary>
		/// Gibt an, ob und wie ein Rand gezeichnet werden soll.
		/// </summary>
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
		[DefaultValue(BorderStyle.None)]
		[Category("Appearance")]
		[Description("Gibt an, ob und wie ein Rand gezeichnet werden soll.")]
		[DispId(-504)]
		[DebuggerNonUserCode]
		public new virtual BorderStyle BorderStyle
		{
			get { return borderStyle; }
			set
			{
				// None and FixedSingle both turn the base border off, and only Fixed3D reaches the
				// base Panel. A value outside these three leaves the base unchanged but is still
				// stored.
				switch (value)
				{
					case BorderStyle.None:
					case BorderStyle.FixedSingle:
						base.BorderStyle = BorderStyle.None;
						break;
					case BorderStyle.Fixed3D:
						base.BorderStyle = value;
						break;
				}
				borderStyle = value;
				// Layout is needed because DisplayRectangle depends on the stored style, so docked
				// and anchored children must be placed again.
				PerformLayout();
				Invalidate();
			}
		}

		/// <summary>
		/// Gets or sets a value that indicates which sides of the VisualStylePanel show borders.
		/// </summary>
		[Category("Appearance")]
		[Description("Gets or sets a value that indicates which sides of the VisualStylePanel show borders.")]
		[DefaultValue(ToolStripStatusLabelBorderSides.All)]
		public virtual ToolStripStatusLabelBorderSides BorderSides
		{
			get { return this.borderSides; }

			set
			{
				if (value != this.borderSides)
				{
					this.borderSides = value;
				}
				// Layout and repaint run even when the value did not change.
				this.PerformLayout();
				this.Invalidate();
			}
		}

		/// <summary>
		/// Ruft die Positions- und Größeninformationen des Anzeigebereichs eines Steuerelements ab.
		/// </summary>
		[DebuggerNonUserCode]
		public override Rectangle DisplayRectangle
		{
			[DebuggerStepThrough]
			get
			{
				Rectangle displayRectangle = base.DisplayRectangle;
				// Removes one pixel for each selected side; for example, Left|Top on a 100x50 base
				// rectangle at 0,0 gives x 1, y 1, width 99, height 49.
				if (borderStyle == BorderStyle.FixedSingle)
				{
					bool left = (this.BorderSides & ToolStripStatusLabelBorderSides.Left) != 0;
					bool top = (this.BorderSides & ToolStripStatusLabelBorderSides.Top) != 0;
					bool right = (this.BorderSides & ToolStripStatusLabelBorderSides.Right) != 0;
					bool bottom = (this.BorderSides & ToolStripStatusLabelBorderSides.Bottom) != 0;
					displayRectangle = new Rectangle(
						displayRectangle.Left + (left ? 1 : 0),
						displayRectangle.Top + (top ? 1 : 0),
						displayRectangle.Width - (left ? 1 : 0) - (right ? 1 : 0),
						displayRectangle.Height - (top ? 1 : 0) - (bottom ? 1 : 0)
						);
				}
				return displayRectangle;
			}
		}

		/// <summary>
		/// Retrieves the size of a rectangular area into which a control can be fitted.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Advanced)]
		public override Size GetPreferredSize(Size proposedSize)
		{
			// Adds one pixel for each selected side, matching DisplayRectangle; for example,
			// Left|Right adds 2 to the width and nothing to the height.
			Size size = base.GetPreferredSize(proposedSize);
			if (this.BorderStyle == BorderStyle.FixedSingle)
			{
				bool left = (this.BorderSides & ToolStripStatusLabelBorderSides.Left) != 0;
				bool top = (this.BorderSides & ToolStripStatusLabelBorderSides.Top) != 0;
				bool right = (this.BorderSides & ToolStripStatusLabelBorderSides.Right) != 0;
				bool bottom = (this.BorderSides & ToolStripStatusLabelBorderSides.Bottom) != 0;

				size.Height += (top ? 1 : 0) + (bottom ? 1 : 0);
				size.Width += (left ? 1 : 0) + (right ? 1 : 0);
			}
			return size;
		}

		/// <summary>
		/// Malt das Steuerelement.
		/// </summary>
		[DebuggerNonUserCode]
		protected override void OnPaint(PaintEventArgs e)
		{
			base.OnPaint(e);
			if (e != null && this.BorderStyle == BorderStyle.FixedSingle)
			{
				using (Pen pen = new Pen(VisualStyleInformation.TextControlBorder))
				{
					Rectangle bounds;
					// For all four sides a single rectangle is drawn at Width-1 by Height-1,
					// because a one-pixel pen also covers the far edge, which keeps the right and
					// bottom lines inside the control; the method then returns.
					if (this.BorderSides == ToolStripStatusLabelBorderSides.All)
					{
						bounds = new Rectangle(0, 0, this.Width - 1, this.Height - 1);
						e.Graphics.DrawRectangle(pen, bounds);
						return;
					}

					bool left = (this.BorderSides & ToolStripStatusLabelBorderSides.Left) != 0;
					bool top = (this.BorderSides & ToolStripStatusLabelBorderSides.Top) != 0;
					bool right = (this.BorderSides & ToolStripStatusLabelBorderSides.Right) != 0;
					bool bottom = (this.BorderSides & ToolStripStatusLabelBorderSides.Bottom) != 0;
					// Each side is drawn as its own line. A line ends one pixel further when the
					// adjoining far side is also drawn; for example, on a 100x50 panel, Left alone
					// runs to y 49, and Left with Bottom runs to y 50.
					if (left)
					{
						e.Graphics.DrawLine(pen, 0, 0, 0, bottom ? Height : Height - 1);
					}
					if (top)
					{
						e.Graphics.DrawLine(pen, 0, 0, right ? Width : Width - 1, 0);
					}
					if (right)
					{
						e.Graphics.DrawLine(pen, Width - 1, 0, Width - 1, bottom ? Height : Height - 1);
					}
					if (bottom)
					{
						e.Graphics.DrawLine(pen, 0, Height - 1, right ? Width : Width - 1, Height - 1);
					}
				}
			}
		}

		/// <summary>
		/// Aktualisiert das Steuerelement bei einer Größenänderung.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Advanced)]
		[DebuggerNonUserCode]
		protected override void OnResize(EventArgs eventargs)
		{
			base.OnResize(eventargs);
			// Only FixedSingle needs a full repaint, because OnPaint places its lines from the
			// current Width and Height; the other styles are drawn by the base control.
			if (this.BorderStyle == BorderStyle.FixedSingle)
			{
				this.Invalidate();
			}
		}
	}
}
