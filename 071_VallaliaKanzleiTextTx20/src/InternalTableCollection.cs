using System;
using System.Collections;
using System.Collections.Generic;

using TxText = TXTextControl;

namespace Vallalia.Kanzlei.Text.Tx20
{
	/// <summary>
	/// Wraps the component's table collection; each returned table receives the formatted text that
	/// InternalTable needs for measuring cell heights.
	/// </summary>
	class InternalTableCollection : ITxTableCollection, IEnumerable
	{
		/// <summary>
		/// Die intern verwaltete Collection
		/// </summary>
		private readonly TxText.TableCollection internalCollection;

		/// <summary>
		/// Der formatierte Text, zu dem die Tabellen gehören.
		/// </summary>
		private readonly TxText.IFormattedText formattedText;

		/// <summary>
		/// Erzeugt eine neue Instanz von InternalTableCollection
		/// </summary>
		internal InternalTableCollection(TxText.TableCollection internalCollection, TxText.IFormattedText formattedText)
		{
			// Both are required; the formatted text is passed on to every InternalTable returned
			// by this collection.
			if (internalCollection == null)
				throw new ArgumentNullException("internalCollection");
			if (formattedText == null)
				throw new ArgumentNullException("formattedText");

			this.internalCollection = internalCollection;
			this.formattedText = formattedText;
		} // ctor

		/// <summary>
		/// Number of tables.
		/// </summary>
		public int Count
		{ get { return this.internalCollection.Count; } }

		/// <summary>
		/// Can add a table.
		/// </summary>
		public bool CanAdd
		{ get { return this.internalCollection.CanAdd; } }

		/// <summary>
		/// Are gridlines within a table visible.
		/// </summary>
		public bool GridLines
		{
			get { return this.internalCollection.GridLines; }
			set { this.internalCollection.GridLines = value; }
		} // prop GridLines

		/// <summary>
		/// Adds a table to the collection.
		/// </summary>
		public bool Add()
		{ return this.internalCollection.Add(); }

		/// <summary>
		/// Adds a table to the collection.
		/// </summary>
		/// <param name="rows">Rows in the table</param>
		/// <param name="columns">Columns in the table</param>
		public bool Add(int rows, int columns)
		{ return this.internalCollection.Add(rows, columns); }

		/// <summary>
		/// Adds a table to the collection.
		/// </summary>
		/// <param name="rows">Rows in the table</param>
		/// <param name="columns">Columns in the table</param>
		/// <param name="id">The id of the table</param>
		public bool Add(int rows, int columns, int id)
		{ return this.internalCollection.Add(rows, columns, id); }

		/// <summary>
		/// Returns the current table.
		/// </summary>
		public ITxTable GetItem()
		{
			// The parameterless overload returns the table at the current input position, or null
			// when the component reports none.
			TxText.Table t = this.internalCollection.GetItem();
			if (t != null)
				return new InternalTable(t, this.formattedText);
			else
				return null;
		} // func GetItem

		/// <summary>
		/// Returns the table by id.
		/// </summary>
		/// <param name="id">Id of the table.</param>
		public ITxTable GetItem(int id)
		{
			// Looks the table up by ID; returns null when the component finds no table with that
			// ID.
			TxText.Table t = this.internalCollection.GetItem(id);
			if (t != null)
				return new InternalTable(t, this.formattedText);
			else
				return null;
		} // func GetItem

		/// <summary>
		/// removes the current table.
		/// </summary>
		public bool Remove()
		{ return this.internalCollection.Remove(); }

		/// <summary>
		/// removes the table by id.
		/// </summary>
		public bool Remove(int id)
		{ return this.internalCollection.Remove(id); }

		/// <summary>
		/// clears the collection.
		/// </summary>
		public void Clear()
		{ this.internalCollection.Clear(); }

		/// <summary>
		/// Gets all tables
		/// </summary>
		public IEnumerator GetEnumerator()
		{
			// Only the non-generic IEnumerable is implemented, so foreach yields object items that
			// are ITxTable wrappers.
			foreach (TxText.Table t in this.internalCollection)
				yield return new InternalTable(t, this.formattedText);
		} // func GetEnumerator
	} // class InternalTableCollection
} // namespace Vallalia.Kanzlei.Text.Tx20
