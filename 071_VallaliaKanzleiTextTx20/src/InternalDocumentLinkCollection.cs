/*
 * Adapts the TXTextControl DocumentLinkCollection to ITxDocumentLinkCollection, so callers only
 * see ITx types. Each lookup and each enumerated item wraps the library object in a new
 * InternalDocumentLink. Two results for the same link are therefore never the same instance.
 * Incoming ITx objects are unwrapped by a type test. Objects from any other implementation make
 * Add and Remove return false without reaching the library.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using TXTextControl;

namespace Vallalia.Kanzlei.Text.Tx20
{
	internal class InternalDocumentLinkCollection : ITxDocumentLinkCollection, IEnumerable<ITxDocumentLink>, IEnumerable
	{
		private readonly DocumentLinkCollection internalCollection;

		internal InternalDocumentLinkCollection(DocumentLinkCollection internalCollection)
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
		/// Builds a link that is not attached to anything; it joins the collection only after Add.
		/// A target that is null or is not an InternalDocumentTarget gives the link a null target.
		/// </summary>
		public ITxDocumentLink Create(string text, ITxDocumentTarget documentTarget)
		{
			InternalDocumentTarget internalDocumentTarget = documentTarget as InternalDocumentTarget;

			return new InternalDocumentLink(new DocumentLink(text, internalDocumentTarget != null ? internalDocumentTarget.InternalTarget : null));
		}

		public bool Add(ITxDocumentLink documentLink)
		{
			InternalDocumentLink internalDocumentLink = documentLink as InternalDocumentLink;
			if (internalDocumentLink == null)
			{
				return false;
			}

			return this.internalCollection.Add(internalDocumentLink.InternalLink);
		}

		/// <summary>
		/// Wraps whatever the library's parameterless GetItem returns, passing a null result
		/// through as null.
		/// </summary>
		public ITxDocumentLink GetItem()
		{
			DocumentLink documentLink = this.internalCollection.GetItem();

			if (documentLink != null)
			{
				return new InternalDocumentLink(documentLink);
			}

			return null;
		}

		public ITxDocumentLink GetItem(int id)
		{
			DocumentLink documentLink = this.internalCollection.GetItem(id);

			if (documentLink != null)
			{
				return new InternalDocumentLink(documentLink);
			}

			return null;
		}

		public bool Remove(ITxDocumentLink documentLink)
		{
			return this.Remove(documentLink, false);
		}

		public bool Remove(ITxDocumentLink documentLink, bool keepText)
		{
			InternalDocumentLink internalDocumentLink = documentLink as InternalDocumentLink;
			if (internalDocumentLink == null)
			{
				return false;
			}

			return this.internalCollection.Remove(internalDocumentLink.InternalLink, keepText);
		}

		public void Clear(bool keepText)
		{
			this.internalCollection.Clear(keepText);
		}

		/// <summary>
		/// Lazy: the library enumerator is created on the first MoveNext and disposed when the loop
		/// ends or the caller disposes the iterator early.
		/// </summary>
		public IEnumerator<ITxDocumentLink> GetEnumerator()
		{
			using (TextFieldCollectionBase.TextFieldEnumerator enumerator = ((TextFieldCollectionBase)this.internalCollection).GetEnumerator())
			{
				while (enumerator.MoveNext())
				{
					yield return new InternalDocumentLink((DocumentLink)enumerator.Current);
				}
			}
		}

		IEnumerator IEnumerable.GetEnumerator()
		{
			return this.GetEnumerator();
		}
	}
}
