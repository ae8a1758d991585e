using System;

using TxText = TXTextControl;

namespace Vallalia.Kanzlei.Text.Tx20
{
	/// <summary>
	/// Die Zelle ein einer TXTextControl-Tabelle.
	/// </summary>
	class InternalTableCell : ITxTableCell
	{
		/// <summary>
		/// Die intern umhüllte Zelle.
		/// </summary>
		private readonly TxText.TableCell internalCell;

		/// <summary>
		/// Erzeugt eine neue Instanz von InternalTableCell
		/// </summary>
		internal InternalTableCell(TxText.TableCell internalCell)
		{
			// A cell wrapper always holds a cell; GetCell returns null instead of wrapping null.
			if (internalCell == null)
				throw new ArgumentNullException("internalCell");

			this.internalCell = internalCell;
		} // ctor

		/// <summary>
		/// Die Spalte der Zelle.
		/// </summary>
		public int Column
		{ get { return this.internalCell.Column; } }

		/// <summary>
		/// Die Länge der Zelle im Text.
		/// </summary>
		public int Length
		{ get { return this.internalCell.Length; } }

		/// <summary>
		/// Der Name der Zelle.
		/// </summary>
		public String Name
		{
			get { return this.internalCell.Name; }
			set { this.internalCell.Name = value; }
		} // prop Name

		/// <summary>
		/// Die Position der rechten unteren Ecke der Zelle in twips.
		/// </summary>
		public int Position
		{
			get { return this.internalCell.Position; }
			set { this.internalCell.Position = value; } 
		} // pro Position

		/// <summary>
		/// Die Zeile der (ersten) Spalte.
		/// </summary>
		public int Row
		{ get { return this.internalCell.Row; } }

		/// <summary>
		/// Die erste Position im Text, die zur Zelle gehört.
		/// </summary>
		public int Start
		{ get { return this.internalCell.Start; } }

		/// <summary>
		/// Der Text einer Zelle.
		/// </summary>
		public String Text
		{
			// The setter replaces the cell's text in the document directly.
			get { return this.internalCell.Text; }
			set { this.internalCell.Text = value; }
		} // prop Text

		/// <summary>
		/// Die breite der Spalte in Twips.
		/// </summary>
		public int Width
		{
			// The setter changes the width in the document; the unit is twips.
			get { return this.internalCell.Width; }
			set { this.internalCell.Width = value; }
		} // prop Width

		/// <summary>
		/// Das Zellenformat von der Zelle.
		/// </summary>
		public ITxTableCellFormat CellFormat
		{
			get
			{
				// Returns null when the cell has no format; each read creates a new wrapper whose
				// setters change the cell's format in the document.
				if (this.internalCell.CellFormat == null)
					return null;
				else
					return new InternalTableCellFormat(this.internalCell.CellFormat); 
			}
		} // prop CellFormat

		/// <summary>
		/// Die Zelle markieren.
		/// </summary>
		public void Select()
		{ this.internalCell.Select(); } // proc Select
	} // class InternalTableCell
} // namespace Vallalia.Kanzlei.Text.Tx20
