/*
 * Exposes a TXTextControl TextCharCollection as a read-only ITxTextCharCollection. Characters can
 * be counted, indexed, hit-tested by point and enumerated, and each result is wrapped in a new
 * InternalTextChar. The class enumerates both as InternalTextChar and, through an explicit
 * implementation, as ITxTextChar.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using TXTextControl;

namespace Vallalia.Kanzlei.Text.Tx20
{
	internal class InternalTextCharCollection : IEnumerable<InternalTextChar>, IEnumerable, ITxTextCharCollection, IEnumerable<ITxTextChar>
	{
		private readonly TextCharCollection internalCollection;

		internal InternalTextCharCollection(TextCharCollection internalCollection)
		{
			if (internalCollection == null)
			{
				throw new ArgumentNullException(nameof(internalCollection));
			}

			this.internalCollection = internalCollection;
		}

		public int Count => this.internalCollection.Count;

		/// <summary>
		/// A null from the library is passed through as null rather than wrapped.
		/// </summary>
		public ITxTextChar this[int number]
		{
			get
			{
				TextChar textChar = this.internalCollection[number];

				if (textChar != null)
				{
					return new InternalTextChar(textChar);
				}

				return null;
			}
		}

		public ITxTextChar GetItem(Point location, bool getNearest)
		{
			TextChar textChar = this.internalCollection.GetItem(location, getNearest);

			if (textChar != null)
			{
				return new InternalTextChar(textChar);
			}

			return null;
		}

		public ITxTextChar GetLastTextChar()
		{
			// Asks for the character nearest a point far below and to the right of any real text, so the nearest match
			// is the last one; returns null when the collection yields none.
			TextChar textChar = this.internalCollection.GetItem(new Point(36000000, 36000000), true);

			if (textChar != null)
			{
				return new InternalTextChar(textChar);
			}

			return null;
		}

		/// <summary>
		/// Each character from the library enumerator is wrapped as it is reached. Nothing is
		/// cached, so enumerating twice creates new wrappers.
		/// </summary>
		public IEnumerator<InternalTextChar> GetEnumerator()
		{
			using (TextCharCollection.TextCharEnumerator enumerator = this.internalCollection.GetEnumerator())
			{
				while (enumerator.MoveNext())
				{
					yield return new InternalTextChar((TextChar)enumerator.Current);
				}
			}
		}

		/// <summary>
		/// Re-yields the InternalTextChar sequence typed as ITxTextChar, sharing its lazy start and
		/// its disposal of the library enumerator.
		/// </summary>
		IEnumerator<ITxTextChar> IEnumerable<ITxTextChar>.GetEnumerator()
		{
			using (IEnumerator<InternalTextChar> enumerator = this.GetEnumerator())
			{
				while (enumerator.MoveNext())
				{
					yield return enumerator.Current;
				}
			}
		}

		IEnumerator IEnumerable.GetEnumerator()
		{
			return this.GetEnumerator();
		}
	}
}
