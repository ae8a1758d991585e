using System;
using System.Drawing;

using TxText = TXTextControl;

namespace Vallalia.Kanzlei.Text.Tx20
{
	/// <summary>
	/// Represents a printable character in a text document.
	/// </summary>
	class InternalTextChar : ITxTextChar
	{
		/// <summary>
		/// Das intern umhüllte Objekt.
		/// </summary>
		private readonly TxText.TextChar internalChar;

		/// <summary>
		/// Erzeugt eine neue Instanz von InternalTextChar
		/// </summary>
		internal InternalTextChar(TxText.TextChar internalChar)
		{
			// A character wrapper always holds a character; the wrapped object is also exposed
			// internally through InternalChar.
			if (internalChar == null)
				throw new ArgumentNullException("internalChar");
			this.internalChar = internalChar;
		} // ctor

		/// <summary>
		/// Das intern umhülle Zeichen.
		/// </summary>
		internal TxText.TextChar InternalChar
		{ get { return this.internalChar; } }

		/// <summary>
		/// Gets the bounding rectangle including trailing white-spaces between two words.
		/// This property must not be used with non-printable characters (e.g. space, tabulator, ...).
		/// </summary>
		public Rectangle Bounds
		{ get { return this.internalChar.Bounds; } }
	
		/// <summary>
		/// The character.
		/// </summary>
		public Char Char
		{ get { return this.internalChar.Char; } }

		/// <summary>
		/// Gets the page number of printing this text portion.
		/// </summary>
		public int Number
		{ get { return this.internalChar.Number; } }
	} // class InternalTextChar
} // namespace Vallalia.Kanzlei.Text.Tx20
