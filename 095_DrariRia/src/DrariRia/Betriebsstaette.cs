using System;
using System.ComponentModel;
using System.Globalization;
using Vallalia;

namespace DrariRia
{
	/// <summary>
	/// A permanent establishment as the client editor shows it: the stored <see cref="BetriebsstaetteBase"/>
	/// plus the texts and the municipality that the editor binds to (written from EditMandantControl,
	/// EditBetriebsstaetteControl and PersonSyncManager).
	/// </summary>
	[Serializable]
	public class Betriebsstaette : BetriebsstaetteBase
	{
		/// <summary>The stored record (the establishment itself).</summary>
		[Browsable(false)]
		public BetriebsstaetteBase Base
		{
			get { return this; }
		}

		/// <summary>Name of the company contact, empty when none is set.</summary>
		public string Unternehmensbezeichnung
		{
			get { return Unternehmen != null ? Unternehmen.GetFullName() : string.Empty; }
		}

		/// <summary>The municipality of the company's business address (its rates), null when there is none.</summary>
		public Gemeinde Gemeinde
		{
			get { return Unternehmen?.AnschriftUntern?.Eigenschaft?.Gemeinde; }
			set
			{
				Anschrift anschrift = Unternehmen?.AnschriftUntern?.Eigenschaft;
				if (anschrift != null && !ReferenceEquals(anschrift.Gemeinde, value))
				{
					anschrift.Gemeinde = value;
					Changed = true;
					OnPropertyChanged(new PropertyChangedEventArgs("Gemeinde"));
				}
			}
		}

		/// <summary>Valid-from date as text (dd.MM.yyyy); empty for none.</summary>
		public string GueltigAbAsText
		{
			get { return ToText(GueltigAb); }
			set { GueltigAb = FromText(value, DateTime.MinValue); }
		}

		/// <summary>Valid-until date as text (dd.MM.yyyy); empty for open-ended.</summary>
		public string GueltigBisAsText
		{
			get { return ToText(GueltigBis); }
			set { GueltigBis = FromText(value, DateTime.MinValue); }
		}

		protected override string GetColumnError(string columnName)
		{
			switch (columnName)
			{
				case "GueltigAb":
				case "GueltigAbAsText":
					if (GueltigAb == DateTime.MinValue)
						return "Bitte geben Sie an, ab wann die Betriebsstätte gilt.";
					break;
				case "GueltigBis":
				case "GueltigBisAsText":
					if (GueltigBis != DateTime.MinValue && GueltigBis != DateTime.MaxValue && GueltigBis < GueltigAb)
						return "Das Datum 'Gültig bis' liegt vor 'Gültig ab'.";
					break;
				case "Unternehmen":
				case "Unternehmensbezeichnung":
					if (Unternehmen == null)
						return "Bitte hinterlegen Sie den Unternehmenskontakt der Betriebsstätte.";
					break;
			}
			return base.GetColumnError(columnName);
		}

		private static string ToText(DateTime date)
		{
			return date == DateTime.MinValue || date == DateTime.MaxValue ? string.Empty : date.ToString("dd.MM.yyyy", CultureInfo.GetCultureInfo("de-DE"));
		}

		private static DateTime FromText(string text, DateTime empty)
		{
			if (string.IsNullOrWhiteSpace(text))
				return empty;
			return DateTime.Parse(text, CultureInfo.GetCultureInfo("de-DE")).Date;
		}
	}
}
