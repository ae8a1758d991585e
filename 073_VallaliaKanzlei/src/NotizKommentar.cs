using System;
using Vallalia.ComponentModel;

namespace Vallalia.Kanzlei
{
	/// <summary>
	/// A comment of a note, with its text as RTF and as plain text.
	/// </summary>
	[Serializable]
	public class NotizKommentar : NotizComment, IRtfContentProvider
	{
		public NotizKommentar(NotizBase parent)
		{
			Notiz = parent;
		}

		internal NotizKommentar(long notizId)
		{
			NotizId = notizId;
		}

		/// <summary>
		/// The text shown when no text of its own is stored; null for plain comments.
		/// </summary>
		protected virtual string DefaultKommentar
		{
			get { return null; }
		}

		public override string Kommentar
		{
			get { return string.IsNullOrEmpty(base.Kommentar) ? DefaultKommentar : base.Kommentar; }
			set { base.Kommentar = value; }
		}

		/// <summary>
		/// False while the text is only the default one, which is built again on loading.
		/// </summary>
		public bool ShouldSaveKommentar
		{
			get { return !string.IsNullOrEmpty(base.Kommentar); }
		}

		public void SetText(string rtf, string plainText)
		{
			Kommentar = rtf;
			PlainText = plainText;
		}

		public bool TryGetContent(string name, out string rtfText)
		{
			rtfText = name == "Kommentar" ? Kommentar : null;
			return !string.IsNullOrEmpty(rtfText);
		}

		public bool IsRtfFormat(string columnName)
		{
			return columnName == "Kommentar";
		}
	}
}
