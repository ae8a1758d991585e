using System;
using System.ComponentModel;

namespace DrariRia
{
	/// <summary>
	/// The powers to receive tax notices (Empfangsvollmachten) of a client (Mandant).
	/// </summary>
	[Serializable]
	public class Empfangsvollmachten : BindingList<Empfangsvollmacht>
	{
		public Empfangsvollmachten(Mandant mandant)
		{
			Mandant = mandant ?? throw new ArgumentNullException(nameof(mandant));
		}

		/// <summary>The client the powers belong to.</summary>
		public Mandant Mandant { get; }
	}
}
