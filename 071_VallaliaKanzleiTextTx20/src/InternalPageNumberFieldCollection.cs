/*
 * Wraps the TXTextControl PageNumberFieldCollection behind ITxPageNumberFieldCollection. It
 * forwards Count, CanAdd, Add, Remove and Clear, and wraps each enumerated field in a new
 * InternalPageNumberField. Fields come from Create and must be passed to Add to enter the
 * document.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using TXTextControl;

namespace Vallalia.Kanzlei.Text.Tx20
{
	internal class InternalPageNumberFieldCollection : ITxPageNumberFieldCollection, IEnumerable<ITxPageNumberField>, IEnumerable
	{
		private readonly PageNumberFieldCollection internalCollection;

		internal InternalPageNumberFieldCollection(PageNumberFieldCollection internalCollection)
		{
			if (internalCollection == null)
			{
				throw new ArgumentNullException(nameof(internalCollection));
			}

			this.internalCollection = internalCollection;
		}

		public int Count => this.internalCollection.Count;

		public bool CanAdd => this.internalCollection.CanAdd;

		/// <summary>
		/// A null argument throws here, unlike the other collections, where null simply fails the
		/// type test and returns false. A non-null field of another ITxPageNumberField
		/// implementation still returns false.
		/// </summary>
		public bool Add(ITxPageNumberField pageNumberField)
		{
			if (pageNumberField == null)
			{
				throw new ArgumentNullException(nameof(pageNumberField));
			}

			InternalPageNumberField internalPageNumberField = pageNumberField as InternalPageNumberField;
			if (internalPageNumberField == null)
			{
				return false;
			}

			return this.internalCollection.Add(internalPageNumberField.InternalPageNumber);
		}

		public bool Remove(ITxPageNumberField pageNumberField)
		{
			if (pageNumberField == null)
			{
				throw new ArgumentNullException(nameof(pageNumberField));
			}

			InternalPageNumberField internalPageNumberField = pageNumberField as InternalPageNumberField;
			if (internalPageNumberField == null)
			{
				return false;
			}

			return this.internalCollection.Remove(internalPageNumberField.InternalPageNumber);
		}

		/// <summary>
		/// Uses the parameterless PageNumberField constructor; the field belongs to no collection
		/// until Add.
		/// </summary>
		public ITxPageNumberField Create()
		{
			return new InternalPageNumberField(new PageNumberField());
		}

		public void Clear(bool keepText)
		{
			this.internalCollection.Clear(keepText);
		}

		/// <summary>
		/// Enumeration is lazy, and the library enumerator is disposed when iteration ends or is
		/// abandoned.
		/// </summary>
		public IEnumerator<ITxPageNumberField> GetEnumerator()
		{
			using (TextFieldCollectionBase.TextFieldEnumerator enumerator = ((TextFieldCollectionBase)this.internalCollection).GetEnumerator())
			{
				while (enumerator.MoveNext())
				{
					yield return new InternalPageNumberField((PageNumberField)enumerator.Current);
				}
			}
		}

		IEnumerator IEnumerable.GetEnumerator()
		{
			return this.GetEnumerator();
		}
	}
}
