using System;
using System.Drawing;

using TxText = TXTextControl;

namespace Vallalia.Kanzlei.Text.Tx20
{
	/// <summary>
	/// Das Zellenformat in einer Zeile einer Tabelle.
	/// </summary>
	class InternalTableCellFormat : ITxTableCellFormat 
	{
		/// <summary>
		/// Das umhüllte Format.
		/// </summary>
		private readonly TxText.TableCellFormat internalFormat;

		/// <summary>
		/// Erzeugt eine neue Instanz von InternalTableCellFormat
		/// </summary>
		internal InternalTableCellFormat(TxText.TableCellFormat internalFormat)
		{
			// A format wrapper always holds a format; the CellFormat getters return null rather
			// than wrapping null.
			if (internalFormat == null)
				throw new ArgumentNullException("internalFormat");
			this.internalFormat = internalFormat;
		} // ctor

		/// <summary>
		/// Der untere Text-Abstand.
		/// </summary>
		public int BottomTextDistance
		{
			get { return this.internalFormat.BottomTextDistance; }
			// Used with TopTextDistance by InternalTable.GetCellTextHeight as padding added to the
			// measured text height.
			set { this.internalFormat.BottomTextDistance = value; }
		} // prop BottomTextDidstance

		/// <summary>
		/// Der linke Text-Abstand
		/// </summary>
		public int LeftTextDistance
		{
			get { return this.internalFormat.LeftTextDistance; }
			set { this.internalFormat.LeftTextDistance = value; }
		} // prop LeftTextDistance

		/// <summary>
		/// Der rechte Text-Abstand.
		/// </summary>
		public int RightTextDistance
		{
			get { return this.internalFormat.RightTextDistance; }
			set { this.internalFormat.RightTextDistance = value; }
		} // prop RightTextDistance

		/// <summary>
		/// Der obere Text-Abstand
		/// </summary>
		public int TopTextDistance
		{
			get { return this.internalFormat.TopTextDistance; }
			set { this.internalFormat.TopTextDistance = value; }
		} // prop TopTextDistance

		/// <summary>
		/// Die Breite des unteren Zellenrahmens in twips.
		/// </summary>
		public int BottomBorderWidth
		{
			get { return this.internalFormat.BottomBorderWidth; }
			set { this.internalFormat.BottomBorderWidth = value; }
		} // prop BottomBorderWidth

		/// <summary>
		/// Die Breite des rechten Zellenrahmens in twips.
		/// </summary>
		public int RightBorderWidth
		{
			get { return this.internalFormat.RightBorderWidth; }
			set { this.internalFormat.RightBorderWidth = value; }
		} // prop RightBorderWidth

		/// <summary>
		/// Die Breite des linken Zellenrahmens in twips.
		/// </summary>
		public int LeftBorderWidth
		{
			get { return this.internalFormat.LeftBorderWidth; }
			set { this.internalFormat.LeftBorderWidth = value; }
		} // prop LeftBorderWidth

		/// <summary>
		/// Die Breite des oberen Zellenrahmens in twips.
		/// </summary>
		public int TopBorderWidth
		{
			get { return this.internalFormat.TopBorderWidth; }
			set { this.internalFormat.TopBorderWidth = value; }
		} // prop TopBorderWidth


		/// <summary>
		/// Die Farbe der Zellen.
		/// </summary>
		public Color BackColor
		{
			get { return this.internalFormat.BackColor; }
			set { this.internalFormat.BackColor = value; }
		} // prop BackColor

		/// <summary>
		/// Die Farbe des unteren Rahmens.
		/// </summary>
		public Color BottomBorderColor
		{
			get { return this.internalFormat.BottomBorderColor; }
			set { this.internalFormat.BottomBorderColor = value; }
		} // prop BottomBorderColor

		/// <summary>
		/// Die Farbe des linken Rahmens.
		/// </summary>
		public Color LeftBorderColor
		{
			get { return this.internalFormat.LeftBorderColor; }
			set { this.internalFormat.LeftBorderColor = value; }
		} // prop LeftBorderColor

		/// <summary>
		/// Die Farbe des rechten Rahmens.
		/// </summary>
		public Color RightBorderColor
		{
			get { return this.internalFormat.RightBorderColor; }
			set { this.internalFormat.RightBorderColor = value; }
		} // prop RightBorderColor

		/// <summary>
		/// Die Farbe des oberen Rahmens.
		/// </summary>
		public Color TopBorderColor
		{
			get { return this.internalFormat.TopBorderColor; }
			set { this.internalFormat.TopBorderColor = value; }
		} // prop TopBorderColor

		/// <summary>
		/// Die senkrechte Ausrichtung.
		/// </summary>
		public StringAlignment VerticalAlignment
		{ 
			get
			{ 
				// Maps the component's vertical alignment onto StringAlignment: bottom becomes
				// Far, middle becomes Center and top becomes Near.
				switch (this.internalFormat.VerticalAlignment)
				{
					case TXTextControl.VerticalAlignment.alignBottom:
						return StringAlignment.Far;
					case TXTextControl.VerticalAlignment.alignMiddle:
						return StringAlignment.Center;
					case TXTextControl.VerticalAlignment.alignTop:
						return StringAlignment.Near;
					default:
						// Any other value reads as Near, the same as top.
						return StringAlignment.Near;
				} // switch Alignment
			}
			set
			{
				// StringAlignment has exactly these three members, so every defined value is
				// mapped; an undefined cast value leaves the format unchanged.
				switch (value)
				{
					case StringAlignment.Center:
						this.internalFormat.VerticalAlignment = TXTextControl.VerticalAlignment.alignMiddle;
						break;
					case StringAlignment.Far:
						this.internalFormat.VerticalAlignment = TXTextControl.VerticalAlignment.alignBottom;
						break;
					case StringAlignment.Near:
						this.internalFormat.VerticalAlignment = TXTextControl.VerticalAlignment.alignTop;
						break;
				} // swicht value
			} 
		} // prop VerticalAlignment
	} // class InternalTableCellFormat
} // namespace Vallalia.Kanzlei.Text.Tx20
