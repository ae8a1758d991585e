/*
 * Tab control whose pages fill the whole control at run time, so the tab strip is not shown and
 * pages are switched from code. Ctrl+Tab is swallowed so the keyboard cannot switch pages either.
 */
using System.Windows.Forms;
using System.Drawing;
using System.ComponentModel;

namespace Vallalia.Kanzlei
{
	/// <summary>
	/// TabControl ohne Tabs, welche man nur zum manuellem Umschalten verwenden kann.
	/// </summary>
	[DesignerCategory("code")]
	internal sealed class TabControlWithoutTabs : TabControl
	{

		private const Keys tabChange = Keys.LButton | Keys.Back | Keys.Control;

		public TabControlWithoutTabs()
		{
			Multiline = false;
		}

		public override Rectangle DisplayRectangle
		{
			get
			{
				if (!DesignMode)
				{
					// The pages cover the full control area, hiding the tabs; the designer keeps
					// the base rectangle so tabs stay clickable there.
					return new Rectangle(0, 0, Width, Height);
				}
				return base.DisplayRectangle;
			}
		}

		protected override bool ProcessDialogKey(Keys keyData)
		{
			// Strg+Tab unterdrücken
			if ((keyData & (Keys.LButton | Keys.Back | Keys.Control)) == (Keys.LButton | Keys.Back | Keys.Control))
			{
				// Keys.LButton (1) | Keys.Back (8) gives 9, the Tab key code.
				return true;
			}
			return base.ProcessDialogKey(keyData);
		}
	}
}
