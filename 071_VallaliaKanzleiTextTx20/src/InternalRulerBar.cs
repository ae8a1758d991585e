using System;
using System.ComponentModel;

using TxRuler = TXTextControl.RulerBar;

namespace Vallalia.Kanzlei.Text.Tx20
{
	/// <summary>
	/// Die RulerBar für das TX
	/// </summary>
	[Description("Die RulerBar für das TextControl")]
	[DesignerCategory("code")]
	[ToolboxItem(false)]
	class InternalRulerBar : TxRuler, ITxRulerBar
	{
		/// <summary>
		/// Ist IsDisposed transparent durchreichen.
		/// </summary>
		bool ITxRulerBar.IsDisposed
		{ get { return base.IsDisposed; } }

		/// <summary>
		/// Speichert/interpretiert die Alignment-Property als Boolean.
		/// </summary>
		[Browsable(false)]
		[EditorBrowsable(EditorBrowsableState.Never)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public bool RulerAlignmentLeft
		{
			// Only alignBottomOrLeft reads as true; every other alignment value reads as false, so
			// a get after a set returns the same boolean but not necessarily the original enum
			// value.
			get { return (Alignment == TXTextControl.RulerBarAlignment.alignBottomOrLeft); }
			set 
			{ 
				// True maps to bottom-or-left and false to top-or-right; no other alignment can be
				// set through this property.
				Alignment = (value == true) ? 
					TXTextControl.RulerBarAlignment.alignBottomOrLeft :
					TXTextControl.RulerBarAlignment.alignTopOrRight;
			}
		} // property RulerAlignmentLeft

		/// <summary>
		/// Erzeugt eine neue Instanz von InternalRulerBar
		/// </summary>
		public InternalRulerBar()
			: base()
		{ } // ctor
	} // class InternalRulerBar
} // namespace Vallalia.Kanzlei.Text.Tx20
