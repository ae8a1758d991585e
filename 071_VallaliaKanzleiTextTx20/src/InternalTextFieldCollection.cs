/*
 * Wraps the TXTextControl TextFieldCollection as ITxTextFieldCollection, forwarding Count, CanAdd,
 * lookups, removal and clearing. Each library field is wrapped in a new InternalTextField. Unlike
 * the other field wrappers it has no Create or Add. It offers both InternalTextField and
 * ITxTextField enumerations, the second re-yielding the first.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using TXTextControl;

namespace Vallalia.Kanzlei.Text.Tx20
{
	internal class InternalTextFieldCollection : IEnumerable<InternalTextField>, IEnumerable, ITxTextFieldCollection, IEnumerable<ITxTextField>
	{
		private readonly TextFieldCollection internalCollection;

		internal InternalTextFieldCollection(TextFieldCollection internalCollection)
		{
			if (internalCollection == null)
			{
				throw new ArgumentNullException(nameof(internalCollection));
			}

			this.internalCollection = internalCollection;
		}

		public int Count => this.internalCollection.Count;

		public bool CanAdd => this.internalCollection.CanAdd;

		public ITxTextField GetItem()
		{
			TextField textField = this.internalCollection.GetItem();

			if (textField != null)
			{
				return new InternalTextField(textField);
			}

			return null;
		}

		public ITxTextField GetItem(int id)
		{
			TextField textField = this.internalCollection.GetItem(id);

			if (textField != null)
			{
				return new InternalTextField(textField);
			}

			return null;
		}

		public bool Remove(ITxTextField textField)
		{
			return this.Remove(textField, false);
		}

		/// <summary>
		/// Returns false without calling the library when the field is null or not an
		/// InternalTextField, so foreign implementations cannot be removed through here.
		/// </summary>
		public bool Remove(ITxTextField textField, bool keepText)
		{
			InternalTextField internalTextField = textField as InternalTextField;
			if (internalTextField == null)
			{
				return false;
			}

			return this.internalCollection.Remove(internalTextField.InternalField, keepText);
		}

		public void Clear(bool keepText)
		{
			this.internalCollection.Clear(keepText);
		}

		/// <summary>
		/// Reads the collection through the TextFieldCollectionBase enumerator and casts each item
		/// to TextField before wrapping it.
		/// </summary>
		public IEnumerator<InternalTextField> GetEnumerator()
		{
			using (TextFieldCollectionBase.TextFieldEnumerator enumerator = ((TextFieldCollectionBase)this.internalCollection).GetEnumerator())
			{
				while (enumerator.MoveNext())
				{
					yield return new InternalTextField((TextField)enumerator.Current);
				}
			}
		}

		/// <summary>
		/// Adapts the typed sequence to ITxTextField; the items are the same wrapper instances the
		/// typed enumerator creates.
		/// </summary>
		IEnumerator<ITxTextField> IEnumerable<ITxTextField>.GetEnumerator()
		{
			using (IEnumerator<InternalTextField> enumerator = this.GetEnumerator())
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
