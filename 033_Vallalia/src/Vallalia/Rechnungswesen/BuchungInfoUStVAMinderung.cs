/*
 * Holds the read-only details of a booking's UStVA reduction: a Kennziffer, the account group it
 * reduces, the reversal booking number and two reversal flags. All values are fixed by the
 * constructor because every setter is private, and the two flags share one byte field through a
 * bit-flag enum.
 */
using System;
using DrariRia;
using Vallalia.Interfaces;

namespace Vallalia.Rechnungswesen
{
	[Serializable]
	public sealed class BuchungInfoUStVAMinderung
	{
		[Flags]
		[Serializable]
		private enum InfoUStVAMindBooleanProperties : byte
		{
			/// <summary>
			/// Es ist kein boolescher Wert gesetzt.
			/// </summary>
			None = 0,
			/// <summary>
			/// Dieses Objekt wurde als Stornobuchung identifiziert.
			/// </summary>
			IsStornobuchung = 1,
			/// <summary>
			/// Dieses Objekt wurde als storniert identifiziert.
			/// </summary>
			IsStorniert = 2
		}

		/// <summary>
		/// Bit field behind IsStornobuchung and IsStorniert. Each property reads and writes only
		/// its own bit, so both can be true at once.
		/// </summary>
		private InfoUStVAMindBooleanProperties booleanProperty;

		public BuchungInfoUStVAMinderung(int kennziffer, UStVAMinderungKonten minderungFuer, bool isStornobuchung, bool isStorniert, long nummerStornoBuchung)
		{
			Kennziffer = kennziffer;
			MinderungFuer = minderungFuer;
			IsStornobuchung = isStornobuchung;
			IsStorniert = isStorniert;
			NummerStornoBuchung = nummerStornoBuchung;
		}

		public int Kennziffer { get; private set; }

		public UStVAMinderungKonten MinderungFuer { get; private set; }

		public bool IsStornobuchung
		{
			get { return (this.booleanProperty & InfoUStVAMindBooleanProperties.IsStornobuchung) != 0; }
			private set
			{
				// Compares first so the bit is only touched on a real change. Setting true ORs the
				// bit in, and setting false masks it out.
				if (this.IsStornobuchung != value)
				{
					if (value)
						this.booleanProperty |= InfoUStVAMindBooleanProperties.IsStornobuchung;
					else
						this.booleanProperty &= ~InfoUStVAMindBooleanProperties.IsStornobuchung;
				}
			}
		}

		public bool IsStorniert
		{
			get { return (this.booleanProperty & InfoUStVAMindBooleanProperties.IsStorniert) != 0; }
			private set
			{
				if (this.IsStorniert != value)
				{
					if (value)
						this.booleanProperty |= InfoUStVAMindBooleanProperties.IsStorniert;
					else
						this.booleanProperty &= ~InfoUStVAMindBooleanProperties.IsStorniert;
				}
			}
		}

		public long NummerStornoBuchung { get; private set; }
	}
}
