using System;

using TxText = TXTextControl;

namespace Vallalia.Kanzlei.Text.Tx20
{
	/// <summary>
	/// Die Spalte einer Tabelle.
	/// </summary>
	class InternalTableColumn : ITxTableColumn
	{
		/// <summary>
		/// Die intern verwendete Spalte.
		/// </summary>
		private readonly TxText.TableColumn internalColumn;

		/// <summary>
		/// Erzeugt eine neue Instanz von InternalTableColumn
		/// </summary>
		internal InternalTableColumn(TxText.TableColumn internalColumn)
		{
			// A column wrapper always holds a column; GetColumn returns null instead of wrapping
			// null.
			if (internalColumn == null)
				throw new ArgumentNullException("internalColumn");

			this.internalColumn = internalColumn;
		} // ctor

		/// <summary>
		/// Die Spalte.
		/// </summary>
		public int Column
		{ get { return this.internalColumn.Column; } }

		/// <summary>
		/// Die Entfernung von linkem Tabellenreand zum rechten Rand der Spalte in twips.
		/// </summary>
		public int Position
		{
			get { return this.internalColumn.Position; }
			set { this.internalColumn.Position = value; }
		} // prop Position

		/// <summary>
		/// Die Breite der Spalte in twips.
		/// </summary>
		public int Width
		{
			get { return this.internalColumn.Width; }
			set { this.internalColumn.Width = value; }
		} // prop Width

		/// <summary>
		/// Das Zellformat von der Spalte.
		/// </summary>
		public ITxTableCellFormat CellFormat
		{
			get
			{
				// Returns null when the column has no format; otherwise a new wrapper over the
				// column's format.
				if (this.internalColumn.CellFormat == null)
					return null;
				else
					return new InternalTableCellFormat(this.internalColumn.CellFormat); 
			}
		} // prop CellFormat

		/// <summary>
		/// Die Spalte markieren.
		/// </summary>
		public void Select()
		{ this.internalColumn.Select(); } // proc Select

	} // class InternalTableColumn
} // namespace Vallalia.Kanzlei.Text.Tx20
