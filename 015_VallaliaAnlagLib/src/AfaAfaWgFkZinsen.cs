/*
 * Adds to a stored loan interest entry the mandant's period it belongs to, resolved on each access
 * from the entry's stored identifiers.
 */
using System;
using System.Data.Common;
using System.Xml.Serialization;
using Vallalia.Rechnungswesen;

namespace Vallalia.Anlag.Lib
{
	[Serializable]
	public class AfaAfaWgFkZinsen : AfaWgFremdkapitalzinsen
	{
		private AfaMandant mand;

		#region constructor

		/// <summary>
		/// The mandant must not be null, since its Id is read immediately.
		/// </summary>
		public AfaAfaWgFkZinsen(AfaMandant mandant)
		{
			mand = mandant;

			MandantId = mandant.Id;
		}

		#endregion constructor

		#region public properties

		public AfaZeitraum AfaZeitraum
		{
			get
			{
				// A positive WirtschaftsjahrId wins over VbZeitraumnummer. With neither positive
				// there is no period, and AfaZeitraumEnde then returns DateTime.MinValue and
				// Zeitraumanzeige an empty string.
				if (WirtschaftsjahrId > 0)
				{
					return mand.ZeitraumCollection.Find(WirtschaftsjahrId);
				}
				else if (VbZeitraumnummer > 0)
				{
					return mand.ZeitraumCollection.Find(VbZeitraumnummer);
				}

				return null;
			}
		}

		public DateTime AfaZeitraumEnde
		{
			get
			{
				if (AfaZeitraum != null)
				{
					return AfaZeitraum.Ende;
				}
				else
				{
					return DateTime.MinValue;
				}
			}
		}

		public string Zeitraumanzeige
		{
			get
			{
				if (this.AfaZeitraum != null)
				{
					return AfaZeitraum.ZeitraumAnzeige;
				}

				return String.Empty;
			}
		}

		#endregion public properties
	}
}
