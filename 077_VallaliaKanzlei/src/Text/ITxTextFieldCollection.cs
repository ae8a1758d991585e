// The project's own interface over the text control; 071 (InternalTextFieldCollection) implements it.
using System.Collections.Generic;
using System.Collections;
using System;
using TXTextControl;

namespace Vallalia.Kanzlei.Text
{
	public interface ITxTextFieldCollection : IEnumerable, IEnumerable<ITxTextField>
	{
		int Count { get; }
		bool CanAdd { get; }
		ITxTextField GetItem();
		ITxTextField GetItem(int id);
		bool Remove(ITxTextField textField);
		bool Remove(ITxTextField textField, bool keepText);
		void Clear(bool keepText);
	}
}
