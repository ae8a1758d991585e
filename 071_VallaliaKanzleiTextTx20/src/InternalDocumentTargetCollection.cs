/*
 * Adapts the TXTextControl DocumentTargetCollection to ITxDocumentTargetCollection in the same way
 * as the link wrapper. Calls are forwarded, library targets come back in a new
 * InternalDocumentTarget each time, and foreign ITxDocumentTarget implementations are refused with
 * false. Targets made by Create are the kind the link collection's Create can unwrap when building
 * links.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using TXTextControl;

namespace Vallalia.Kanzlei.Text.Tx20
{
	internal class InternalDocumentTargetCollection : ITxDocumentTargetCollection, IEnumerable<ITxDocumentTarget>, IEnumerable
	{
		private readonly DocumentTargetCollection internalCollection;

		internal InternalDocumentTargetCollection(DocumentTargetCollection internalCollection)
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
		/// Only constructs the target; it is not in the document until it is passed to Add.
		/// </summary>
		public ITxDocumentTarget Create(string targetName)
		{
			return new InternalDocumentTarget(new DocumentTarget(targetName));
		}

		public bool Add(ITxDocumentTarget documentTarget)
		{
			InternalDocumentTarget internalDocumentTarget = documentTarget as InternalDocumentTarget;
			if (internalDocumentTarget == null)
			{
				return false;
			}

			return this.internalCollection.Add(internalDocumentTarget.InternalTarget);
		}

		public ITxDocumentTarget GetItem()
		{
			DocumentTarget documentTarget = this.internalCollection.GetItem();

			if (documentTarget != null)
			{
				return new InternalDocumentTarget(documentTarget);
			}

			return null;
		}

		public ITxDocumentTarget GetItem(int id)
		{
			DocumentTarget documentTarget = this.internalCollection.GetItem(id);

			if (documentTarget != null)
			{
				return new InternalDocumentTarget(documentTarget);
			}

			return null;
		}

		/// <summary>
		/// Unlike the link and field collections, there is no keepText variant; the library call
		/// takes only the target.
		/// </summary>
		public bool Remove(ITxDocumentTarget documentTarget)
		{
			InternalDocumentTarget internalDocumentTarget = documentTarget as InternalDocumentTarget;
			if (internalDocumentTarget == null)
			{
				return false;
			}

			return this.internalCollection.Remove(internalDocumentTarget.InternalTarget);
		}

		public void Clear()
		{
			this.internalCollection.Clear();
		}

		/// <summary>
		/// Each MoveNext yields a new wrapper, so comparing enumerated targets by reference with
		/// earlier ones fails even for the same target.
		/// </summary>
		public IEnumerator<ITxDocumentTarget> GetEnumerator()
		{
			using (TextFieldCollectionBase.TextFieldEnumerator enumerator = ((TextFieldCollectionBase)this.internalCollection).GetEnumerator())
			{
				while (enumerator.MoveNext())
				{
					yield return new InternalDocumentTarget((DocumentTarget)enumerator.Current);
				}
			}
		}

		IEnumerator IEnumerable.GetEnumerator()
		{
			return this.GetEnumerator();
		}
	}
}
