using System;

namespace Vallalia.Kanzlei
{
	/// <summary>
	/// A note comment that links the note to another object (appointment, case, mail book entry, notice).
	/// </summary>
	[Serializable]
	public abstract class LinkKommentar : NotizKommentar
	{
		protected LinkKommentar(NotizLinkTyp typ, NotizBase parent)
			: base(parent)
		{
			Typ = (NotizKommentarTyp)(int)typ;
		}

		protected LinkKommentar(NotizLinkTyp typ, long parentId)
			: base(parentId)
		{
			Typ = (NotizKommentarTyp)(int)typ;
		}
	}
}
