using System;

namespace Vallalia.Common.Controls
{
	/// <summary>
	/// Defines constants used to specify how to check `TreeView` nodes.
	/// </summary>
	[Flags] 
	public enum CheckActions
	{
		/// <summary>
		/// Use no action.
		/// </summary>
		None  = 0,
		/// <summary>
		/// Mark items as checked.
		/// </summary>
		Check = 1,
		/// <summary>
		/// Mark items as unchecked.
		/// </summary>
		Uncheck = 2,
		/// <summary>
		/// Work only on selected nodes.
		/// </summary>
		Selected = 128,
		/// <summary>
		/// Mark selected items as checked.
		/// </summary>
		CheckSelected = Check | Selected,
		/// <summary>
		/// Mark selected items as unchecked.
		/// </summary>
		UncheckSelected = Uncheck | Selected,
	}
}
