// The project's own interface over the text control; 071 (InternalDocumentLinkCollection) implements it.
using System.Collections.Generic;
using System.Collections;
using System;
using TXTextControl;

namespace Vallalia.Kanzlei.Text
{
	public interface ITxDocumentLinkCollection : IEnumerable<ITxDocumentLink>, IEnumerable
	{
		int Count { get; }
		bool CanAdd { get; }
		ITxDocumentLink Create(string text, ITxDocumentTarget documentTarget);
		bool Add(ITxDocumentLink documentLink);
		ITxDocumentLink GetItem();
		ITxDocumentLink GetItem(int id);
		bool Remove(ITxDocumentLink documentLink);
		bool Remove(ITxDocumentLink documentLink, bool keepText);
		void Clear(bool keepText);
	}
}
