using System;

using TxText = TXTextControl;

namespace Vallalia.Kanzlei.Text.Tx20
{
	/// <summary>
	/// Die Reihe einer Tabelle.
	/// </summary>
	class InternalTableRow : ITxTableRow
	{
		/// <summary>
		/// Die intern verwendete Zeile.
		/// </summary>
		private readonly TxText.TableRow internalRow;

		/// <summary>
		/// Erzeugt eine neue Instanz von InternalTableRow
		/// </summary>
		internal InternalTableRow(TxText.TableRow internalRow)
		{
			// A row wrapper always holds a row; callers get null from GetRow instead of a wrapper
			// around null.
			if (internalRow == null)
				throw new ArgumentNullException("internalRow");

			this.internalRow = internalRow;
		} // ctor

		/// <summary>
		/// Kann die Tabelle umgebrochen werden?
		/// </summary>
		public bool AllowPageBreak
		{
			get { return this.internalRow.AllowPageBreak; }
			set { this.internalRow.AllowPageBreak = value; }
		} // prop AllowPageBreak

		/// <summary>
		/// Ist die Zeile eine Kopfzeile oder nicht.
		/// </summary>
		public bool IsHeader
		{
			get { return this.internalRow.IsHeader; }
			set { this.internalRow.IsHeader = value; }
		} // prop IsHeader

		/// <summary>
		/// Die miniale Höhe der Zeile.
		/// </summary>
		public int MinimumHeight
		{
			get { return this.internalRow.MinimumHeight; }
			set { this.internalRow.MinimumHeight = value; }
		} // prop MinimumHeight

		/// <summary>
		/// Die Nummer der Zeile.
		/// </summary>
		public int Row
		{ get { return this.internalRow.Row; } }

		/// <summary>
		/// Das Zellenformat von der Zeile.
		/// </summary>
		public ITxTableCellFormat CellFormat
		{
			get
			{
				// A fresh format wrapper is created on each read, but changes made through it go
				// to the row's format in the component.
				if (this.internalRow.CellFormat == null)
					return null;
				else
					return new InternalTableCellFormat(this.internalRow.CellFormat); 
			}
		} // prop CellFormat

		/// <summary>
		/// Die Zeile markieren.
		/// </summary>
		public void Select()
		{ this.internalRow.Select(); } // proc Select
	} // class InternalTableRow
} // namespace Vallalia.Kanzlei.Text.Tx20
