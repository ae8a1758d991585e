/*
 * Holds one Laufzettel booking as a mutable, serializable record of integer keys. The debugger
 * shows an instance by its ErfNr.
 */
using System;

using Vallalia.BusinessObjects;


namespace Vallalia.Kanzlei.Laufzettel
{
	[Serializable]
	[System.Diagnostics.DebuggerDisplay ( "{ErfNr}" )]


	public class ACLaufzettelbuchung
	{
		#region Felder

		/// <summary>
		/// All fields default to 0 until set.
		/// </summary>
		private int buchungsart;
		private int erfNr;
		private int gegenkonto;
		private int konto;
		private int kostenstelle;
		private int kostentraeger;
		private int laufzettelId;
		private int zeitraum;

		#endregion


		#region Eigensch.

		/// <summary>
		/// Every property is a plain get/set over its backing field, with no validation or change
		/// notification.
		/// </summary>
		public int Buchungsart
		{
			set { this.buchungsart = value; }
			get { return this.buchungsart; }
		}
		public int ErfNr
		{
			set { this.erfNr = value; }
			get { return this.erfNr; }
		}
		public int Gegenkonto
		{
			set { this.gegenkonto = value; }
			get { return this.gegenkonto; }
		}
		public int Konto
		{
			set { this.konto = value; }
			get { return this.konto; }
		}
		public int Kostenstelle
		{
			set { this.kostenstelle = value; }
			get { return this.kostenstelle; }
		}
		public int Kostentraeger
		{
			set { this.kostentraeger = value; }
			get { return this.kostentraeger; }
		}
		public int LaufzettelId
		{
			set { this.laufzettelId = value; }
			get { return this.laufzettelId; }
		}

		public int Zeitraum
		{
			set { this.zeitraum = value; }
			get { return this.zeitraum; }
		}
		#endregion

	}
}
