// The project's own interface over the text control; 071 (InternalPageNumberFieldCollection) implements it.
using System.Collections.Generic;
using System.Collections;
using System;
using TXTextControl;

namespace Vallalia.Kanzlei.Text
{
	public interface ITxPageNumberFieldCollection : IEnumerable<ITxPageNumberField>, IEnumerable
	{
		int Count { get; }
		bool CanAdd { get; }
		bool Add(ITxPageNumberField pageNumberField);
		bool Remove(ITxPageNumberField pageNumberField);
		ITxPageNumberField Create();
		void Clear(bool keepText);
	}
}
