using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;

using TxText = TXTextControl;

namespace Vallalia.Kanzlei.Text.Tx20
{
	/// <summary>
	/// Raised before text blocks are deleted; setting Cancel to true lets a handler stop the
	/// deletion, and the start value comes from the caller.
	/// </summary>
	class BeforeDeleteBausteinEventArgs : CancelEventArgs
	{
		/// <summary>
		/// Die Texfelder zu den EIngefügten Bausteinen
		/// </summary>
		private readonly ReadOnlyCollection<TxText.TextField> textFields;

		/// <summary>
		/// Die Targets zu den Bausteinen und Texten.
		/// </summary>
		private readonly ReadOnlyCollection<ParseBaustein.TargetArea> targets;

		/// <summary>
		/// Erzeugt eine neue Instanz von BeforeDeleteBausteinEventArgs
		/// </summary>
		internal BeforeDeleteBausteinEventArgs(bool cancel, IEnumerable<TxText.TextField> textFields, IEnumerable<ParseBaustein.TargetArea> targets)
			: base(cancel)
		{
			// Both sequences are required; an empty sequence is accepted and yields an empty
			// read-only list.
			if (textFields == null)
				throw new ArgumentNullException("textFields");
			if (targets == null)
				throw new ArgumentNullException("targets");

			// The sequences are copied into new lists, so later changes to the caller's source do
			// not show up in the event arguments, and handlers cannot add or remove entries.
			this.textFields = new ReadOnlyCollection<TxText.TextField>(new List<TxText.TextField>(textFields));
			this.targets = new ReadOnlyCollection<ParseBaustein.TargetArea>(new List<ParseBaustein.TargetArea>(targets));
		} // ctor

		/// <summary>
		/// Die Liste mit den Textfeldern.
		/// </summary>
		internal ReadOnlyCollection<TxText.TextField> TextFields
		{ get { return this.textFields; } }

		/// <summary>
		/// Die Liste der Targets.
		/// </summary>
		public ReadOnlyCollection<ParseBaustein.TargetArea> Targets
		{ get { return targets; } }
	} // class BeforeDeleteBausteinEventArgs
} // namespace Vallalia.Kanzlei.Text.Tx20
