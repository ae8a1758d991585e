/*
 * Tab control that shows only its tab strip. The constructor fixes tabs at 120×20 pixels, and
 * read-only shadows of SizeMode and ItemSize keep these values from being set through this type.
 * Each resize clips the control's Region to the strip height, hiding the page area below it.
 */
using System;
using System.Windows.Forms;
using System.Drawing;
using System.ComponentModel;

namespace Vallalia.Kanzlei
{
	/// <summary>
	/// TabControl mit festhenden Reitermaßen.
	/// </summary>
	[DesignerCategory("code")]
	internal sealed class TabReiterControl : TabControl
	{
		#region Konsruktor
		public TabReiterControl()
		{
			base.SizeMode = TabSizeMode.Fixed;
			base.ItemSize = new Size(120, 20);
			CheckRegion();
		}
		#endregion

		#region Eigenschaften
		[EditorBrowsable(EditorBrowsableState.Never)]
		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public new TabSizeMode SizeMode
		{
			get
			{
				return base.SizeMode;
			}
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public new Size ItemSize
		{
			get
			{
				return base.ItemSize;
			}
		}
		#endregion

		#region Private Methoden
		/// <summary>
		/// Tritt auf, nach der Anpassung der Größe des Steuerelements.
		/// </summary>
		/// <param name="e">Enthält Ereignisdaten.</param>
		protected override void OnResize(EventArgs e)
		{
			base.OnResize(e);

			CheckRegion();
		}

		private void CheckRegion()
		{
			// For example, Width 300 gives a 300×22 region (tab height 20 plus SpacingPixel 2).
			Region = new Region(new Rectangle(0, 0, Width, ItemSize.Height + SpacingPixel));
		}
		#endregion

		private const int SpacingPixel = 2;
	}
}
