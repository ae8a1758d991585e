/*
 * Links a note to a notice. The notice number lives in the inherited Id1 slot, and the default
 * comment is built from it as RTF text the first time it is read.
 */
using System;
using System.Data.Common;
using Vallalia.Data;

namespace Vallalia.Kanzlei
{
	/// <summary>
	/// Stellt eine Verbindung zwischen einer Notiz und einem Bescheid dar.
	/// </summary>
	[Serializable]
	public class BescheidLink : LinkKommentar
	{
		public BescheidLink(NotizBase parent)
			: base(NotizLinkTyp.BescheidLink, parent)
		{
		}
		
		internal BescheidLink(long parentId)
			: base(NotizLinkTyp.BescheidLink, parentId)
		{
		}


		public int BescheidId
		{
			get { return Id1; }
			set 
			{ 
				Id1 = value;
				// Clearing the cached text makes the next read of DefaultKommentar rebuild it with
				// the new number.
				defaultKommentar = null;
			}
		}


		private string defaultKommentar;

		protected override string DefaultKommentar
		{
			get
			{
				if (defaultKommentar == null)
					defaultKommentar = Vallalia.Text.Rtf.AddRtfHeader(@"Siehe {\b Bescheid Nr. " + BescheidId + "}");

				return defaultKommentar;
			}
		}

	}
}
