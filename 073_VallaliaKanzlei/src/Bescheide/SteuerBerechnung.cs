/*
 * Holds the state of one tax return for a client, year and tax case and shows it as a tax event
 * labelled "Erklärung". Status uses the nested ErkStatus enum, whose Description texts reach the
 * event list through the DescriptiveEnumConverter attached to it. Jahr, Datum and SbNummer serve
 * the interface directly.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using Vallalia.KanzleiLib;

namespace Vallalia.Kanzlei.Bescheide
{
	[System.Diagnostics.DebuggerDisplay("{Steuerart} {Jahr} {Status}")]
	public class SteuerBerechnung: ISteuerEreignis
	{
		/// <summary>
		/// Mandant is fixed at construction, while the other fields have setters.
		/// </summary>
		private readonly int mandant;
		private int jahr;
		private ErkStatus status;
		private Stamm.Kanzlei.Steuerfaelle steuerart;
		private int sbNummer;
		private DateTime datum;

		internal SteuerBerechnung(int mandant, int jahr, Stamm.Kanzlei.Steuerfaelle art, ErkStatus status, int sbNummer, DateTime datum)
		{
			this.mandant = mandant;
			this.steuerart = art;
			this.status = status;
			this.sbNummer = sbNummer;
			this.datum = datum;
			this.jahr = jahr;
		}

		/// <summary>
		/// Creates a placeholder with Mandant -1, status None, SbNummer 0 and Datum
		/// DateTime.MinValue.
		/// </summary>
		internal SteuerBerechnung(int jahr, Stamm.Kanzlei.Steuerfaelle art) : this(-1, jahr, art, ErkStatus.None, 0, DateTime.MinValue) { }

		#region Properties

		public int Mandant
		{
			get { return this.mandant; }
		}

		public Stamm.Kanzlei.Steuerfaelle Steuerart
		{
			get { return this.steuerart; }
			set { this.steuerart = value; }
		}

		public ErkStatus Status
		{
			get { return this.status; }
			set { this.status = value; }
		}

		public DateTime Datum
		{
			get { return this.datum; }
			set { this.datum = value; }
		}

		public int SbNummer
		{
			get { return this.sbNummer; }
			set { this.sbNummer = value; }
		}

		public int Jahr
		{
			get { return this.jahr; }
			set { this.jahr = value; }
		}
		#endregion

		string ISteuerEreignis.Beschreibung => "Erklärung";

		string ISteuerEreignis.Status => TypeDescriptor.GetConverter(typeof(ErkStatus)).ConvertToString(this.Status);

		Vallalia.Stamm.Kanzlei.Steuerfaelle ISteuerEreignis.Steuerfall => this.Steuerart;

		Image ISteuerEreignis.Symbol => Resources.Calculator;

		bool ISteuerEreignis.Erledigt
		{
			get
			{
				// Done means printed in final form, transmitted electronically or not planned.
				// Geplant, InArbeit and None remain open.
				var s = this.Status;
				return s == ErkStatus.EndgueltigGedruckt || s == ErkStatus.VersendetElster ||
					s == ErkStatus.NichtGeplant;
			}
		}

		/// <summary>
		/// The converter named here turns each value into its Description text when
		/// ISteuerEreignis.Status is read.
		/// </summary>
		[Serializable]
		[TypeConverter(typeof(Vallalia.ComponentModel.DescriptiveEnumConverter))]
		public enum ErkStatus
		{
			[Description("Keine Daten")]
			None,
			[Description("Geplant")]
			Geplant,
			[Description("In Arbeit")]
			InArbeit,
			[Description("Endgültig gedruckt")]
			EndgueltigGedruckt,
			/// <summary>Erklärung elektronisch vom Berater übertragen</summary>
			[Description("Übertragen")]
			VersendetElster,
			[Description("Nicht geplant")]
			NichtGeplant
		}
	}
}
