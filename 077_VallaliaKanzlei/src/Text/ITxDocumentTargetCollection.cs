// The project's own interface over the text control; 071 (InternalDocumentTargetCollection) implements it.
using System.Collections.Generic;
using System.Collections;
using System;
using TXTextControl;

namespace Vallalia.Kanzlei.Text
{
	public interface ITxDocumentTargetCollection : IEnumerable<ITxDocumentTarget>, IEnumerable
	{
		int Count { get; }
		bool CanAdd { get; }
		ITxDocumentTarget Create(string targetName);
		bool Add(ITxDocumentTarget documentTarget);
		ITxDocumentTarget GetItem();
		ITxDocumentTarget GetItem(int id);
		bool Remove(ITxDocumentTarget documentTarget);
		void Clear();
	}
}
