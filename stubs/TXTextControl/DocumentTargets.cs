// Stands in for TX Text Control .NET for Windows Forms: document targets (named marks in the text), document
// links pointing at them, and page number fields, with their collections.
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;

namespace TXTextControl
{
    /// <summary>A named mark in the text: a field without text of its own.</summary>
    public class DocumentTarget : TextField
    {
        public DocumentTarget(string targetName) { TargetName = targetName; }

        public string TargetName { get; set; }
    }

    public class DocumentTargetCollection : TextFieldCollectionBase, IEnumerable
    {
        private readonly TextControlCore owner;

        internal DocumentTargetCollection(TextControlCore owner) { this.owner = owner; }

        internal List<DocumentTarget> Items { get; } = new List<DocumentTarget>();

        public int Count => Items.Count;
        public bool CanAdd => true;

        /// <summary>Places the target at the input position.</summary>
        public bool Add(DocumentTarget target)
        {
            if (target == null || target.Owner != null) return false;
            target.Owner = owner;
            target.Start = owner.InputStart;
            if (target.ID == 0) target.ID = Items.Count == 0 ? 1 : Items.Max(t => t.ID) + 1;
            Items.Add(target);
            return true;
        }

        public bool Remove(DocumentTarget target)
        {
            if (target == null || !Items.Remove(target)) return false;
            target.Owner = null;
            return true;
        }

        public void Clear() { foreach (var t in Items) t.Owner = null; Items.Clear(); }

        /// <summary>The target at the input position, or null.</summary>
        public DocumentTarget GetItem() => Items.FirstOrDefault(t => t.Start == owner.InputStart);

        public DocumentTarget GetItem(int id) => Items.FirstOrDefault(t => t.ID == id);

        internal override IEnumerable Fields => Items;

        public new IEnumerator GetEnumerator() => Items.ToList().GetEnumerator();
    }

    /// <summary>A stretch of text that links to a document target.</summary>
    public class DocumentLink : TextField
    {
        public DocumentLink(string text, DocumentTarget documentTarget) : base(text) { DocumentTarget = documentTarget; }

        public DocumentTarget DocumentTarget { get; set; }
    }

    public class DocumentLinkCollection : TextFieldCollectionBase, IEnumerable
    {
        private readonly TextControlCore owner;

        internal DocumentLinkCollection(TextControlCore owner) { this.owner = owner; }

        internal List<DocumentLink> Items { get; } = new List<DocumentLink>();

        public int Count => Items.Count;
        public bool CanAdd => owner.TextFields.CanAdd;

        /// <summary>Inserts the link's text at the input position.</summary>
        public bool Add(DocumentLink link)
        {
            if (link == null || !owner.TextFields.Add(link)) return false;
            Items.Add(link);
            return true;
        }

        public bool Remove(DocumentLink link) => Items.Remove(link) && owner.TextFields.Remove(link);

        /// <summary>Removes the link, and its text too when <paramref name="keepText"/> is false.</summary>
        public bool Remove(DocumentLink link, bool keepText) => Items.Remove(link) && owner.TextFields.Remove(link, keepText);

        public void Clear() { foreach (var l in Items.ToList()) Remove(l); }

        public void Clear(bool keepText) { foreach (var l in Items.ToList()) Remove(l, keepText); }

        public DocumentLink GetItem() => owner.TextFields.GetItem() as DocumentLink;

        public DocumentLink GetItem(int id) => Items.FirstOrDefault(l => l.ID == id);

        internal override IEnumerable Fields => Items;

        public new IEnumerator GetEnumerator() => Items.ToList().GetEnumerator();
    }

    /// <summary>A field showing the number of the page it stands on.</summary>
    public class PageNumberField : TextField
    {
        public PageNumberField() : this(1, NumberFormat.ArabicNumbers) { }

        public PageNumberField(int startNumber, NumberFormat numberFormat) : base(startNumber.ToString())
        {
            StartNumber = startNumber;
            NumberFormat = numberFormat;
        }

        public int StartNumber { get; set; }
        public NumberFormat NumberFormat { get; set; }
        public bool ShowNumberOfPages { get; set; }

        /// <summary>The dialog for the field's number format; this stand-in has none and leaves the field as it is.</summary>
        public Selection.DialogResult PageNumberDialog() => Selection.DialogResult.Cancelled;
    }

    public class PageNumberFieldCollection : TextFieldCollectionBase, IEnumerable
    {
        private readonly TextControlCore owner;

        internal PageNumberFieldCollection(TextControlCore owner) { this.owner = owner; }

        internal List<PageNumberField> Items { get; } = new List<PageNumberField>();

        public int Count => Items.Count;
        public bool CanAdd => owner.TextFields.CanAdd;

        public bool Add(PageNumberField field)
        {
            if (field == null || !owner.TextFields.Add(field)) return false;
            Items.Add(field);
            return true;
        }

        public bool Remove(PageNumberField field) => Items.Remove(field) && owner.TextFields.Remove(field);

        public bool Remove(PageNumberField field, bool keepText) => Items.Remove(field) && owner.TextFields.Remove(field, keepText);

        public void Clear() { foreach (var f in Items.ToList()) Remove(f); }

        public void Clear(bool keepText) { foreach (var f in Items.ToList()) Remove(f, keepText); }

        internal override IEnumerable Fields => Items;

        public new IEnumerator GetEnumerator() => Items.ToList().GetEnumerator();
    }
}
