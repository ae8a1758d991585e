// Stands in for TX Text Control .NET for Windows Forms: TXTextControl.TextFieldCollection, the text fields of a
// document part. A field added is inserted at the current input position.
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace TXTextControl
{
    public class TextFieldCollection : TextFieldCollectionBase, IEnumerable
    {
        private readonly TextControlCore owner;
        private readonly List<TextField> fields = new List<TextField>();

        internal TextFieldCollection(TextControlCore owner) { this.owner = owner; }

        internal List<TextField> Items => fields;

        public int Count => fields.Count;

        /// <summary>A field can be added unless the input position lies inside another field.</summary>
        public bool CanAdd => GetItem() == null;

        /// <summary>Inserts the field's text at the input position and adds the field.</summary>
        public bool Add(TextField textField)
        {
            if (textField == null || textField.Owner != null || !CanAdd) return false;
            int at = owner.InputStart;
            owner.ReplaceRange(at, owner.Box.SelectionLength, textField.Text);
            foreach (var f in fields.Where(f => f.Start >= at)) f.Start += textField.Length;
            textField.Start = at;
            textField.Owner = owner;
            if (textField.ID == 0) textField.ID = fields.Count == 0 ? 1 : fields.Max(f => f.ID) + 1;
            fields.Add(textField);
            return true;
        }

        /// <summary>Removes the field; its text stays in the document.</summary>
        public bool Remove(TextField textField)
        {
            if (!fields.Remove(textField)) return false;
            textField.Owner = null;
            return true;
        }

        /// <summary>Removes the field, and its text too when <paramref name="keepText"/> is false.</summary>
        public bool Remove(TextField textField, bool keepText)
        {
            if (!fields.Contains(textField)) return false;
            if (!keepText)
            {
                owner.Shift(textField, -textField.Length);
                owner.ReplaceRange(textField.Start, textField.Length, string.Empty);
            }
            return Remove(textField);
        }

        /// <summary>Removes all fields; their text stays.</summary>
        public void Clear()
        {
            foreach (var f in fields) f.Owner = null;
            fields.Clear();
        }

        /// <summary>Removes all fields, and their text too when <paramref name="keepText"/> is false.</summary>
        public void Clear(bool keepText)
        {
            foreach (var f in fields.ToList()) Remove(f, keepText);
        }

        /// <summary>The field at the current input position, or null.</summary>
        public TextField GetItem() => fields.FirstOrDefault(f => owner.InputStart >= f.Start && owner.InputStart < f.Start + f.Length);

        public TextField GetItem(int id) => fields.FirstOrDefault(f => f.ID == id);

        internal override IEnumerable Fields => fields;

        public new IEnumerator GetEnumerator() => fields.ToList().GetEnumerator();
    }

    /// <summary>The common base of the field collections; its enumerator goes over a copy of the fields.</summary>
    public abstract class TextFieldCollectionBase : IEnumerable
    {
        internal abstract IEnumerable Fields { get; }

        public TextFieldEnumerator GetEnumerator() => new TextFieldEnumerator(Fields.Cast<object>().ToList().GetEnumerator());

        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();

        public sealed class TextFieldEnumerator : IEnumerator, System.IDisposable
        {
            private readonly IEnumerator inner;
            internal TextFieldEnumerator(IEnumerator inner) { this.inner = inner; }
            public object Current => inner.Current;
            public bool MoveNext() => inner.MoveNext();
            public void Reset() => inner.Reset();
            public void Dispose() { }
        }
    }
}
