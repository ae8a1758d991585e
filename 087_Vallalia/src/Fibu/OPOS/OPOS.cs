/*
 * Open item that adds a dunning counter, settable only inside the assembly, to the document data
 * it inherits from OPOSBeleg.
 */
using System.Diagnostics;

namespace Vallalia.Fibu.OPOS
{
	[DebuggerDisplay("Kto: {Kontonummer}, Beleg: {Belegnummer}, Belegdatum: {Belegdatum}")]
	public class OPOS : OPOSBeleg
	{
		public OPOS()
		{ }

		private short mahnzaehler;

		#region properties
		public short Mahnzaehler
		{
			get { return mahnzaehler; }
			internal set { this.mahnzaehler = value; }
		}
		#endregion
	}
}
