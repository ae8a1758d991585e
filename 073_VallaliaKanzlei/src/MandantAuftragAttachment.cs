using System;
using Vallalia.Stamm.Kanzlei;

namespace Vallalia.Kanzlei
{
	/// <summary>
	/// Ein Anhang, der mit einem Mandantenauftrag in Verbindung steht.
	/// </summary>
	[Serializable]
	public class MandantAuftragAttachment : FullVorgangAttachment, IBereichAuftrag, IMandantenAuftrag
	{
		/// <summary>
		/// Ctor.
		/// </summary>
		public MandantAuftragAttachment()
		{
		}

		#region IMandantenAuftrag Members

		/// <summary>
		/// Der Adresscode.
		/// </summary>
		public string Adresscode { get; set; }

		/// <summary>
		/// Der Auftragscode.
		/// </summary>
		public string Auftragscode { get; set; }

		/// <summary>
		/// Der Auftragsvorgangszeitraum.
		/// </summary>
		public MonatJahr VZR { get; set; }

		/// <summary>
		/// Explicit and read-only: through IBereichAuftrag the value is the inherited BereichNr and
		/// cannot be set.
		/// </summary>
		int IBereichAuftrag.BereichNr
		{
			get
			{
				return base.BereichNr;
			}
		}

		#endregion
	}
}
