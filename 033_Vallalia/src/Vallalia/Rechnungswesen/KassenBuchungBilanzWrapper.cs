/*
 * Adapts either a KassenBuchung or a KassenBerichtBewegung to the BuchungBilanzBase shape, so both
 * can be read as one kind of booking. Each public constructor stores one source together with
 * accounts and cost centers through the private constructor. Getters read from the KassenBuchung
 * when one is present and otherwise from the Bewegung. Only TextbausteinId can be set; every other
 * setter throws NotImplementedException.
 */
namespace Vallalia.Rechnungswesen
{
	using DrariRia;
	using Interfaces;
	using System;

	[Serializable]
	public class KassenBuchungBilanzWrapper : BuchungBilanzBase
	{
		private readonly KassenBuchung buchung;
		private readonly KassenBerichtBewegung bewegung;
		private readonly DateTime berichtDatum;

		/// <summary>
		/// Shared by the public constructors; only wirtschaftsjahr is checked, and accounts and
		/// cost centers may stay null, as the two-argument constructor passes them.
		/// </summary>
		private KassenBuchungBilanzWrapper(
			Wirtschaftsjahr wirtschaftsjahr,
			Konto kto,
			Konto gKto,
			Kostenstelle solmerex,
			Kostenstelle ktr)
		{
			if (wirtschaftsjahr == null) throw new ArgumentNullException(nameof(wirtschaftsjahr));
			Wirtschaftsjahr = wirtschaftsjahr;
			Konto = kto;
			GKonto = gKto;
			Kostenstelle = solmerex;
			Kostentraeger = ktr;
		}

		public KassenBuchungBilanzWrapper(
			KassenBuchung buchung,
			Wirtschaftsjahr wirtschaftsjahr)
				: this(buchung, wirtschaftsjahr, null, null, null, null)
		{
		}

		public KassenBuchungBilanzWrapper(
			KassenBuchung buchung,
			Wirtschaftsjahr wirtschaftsjahr,
			Konto kto,
			Konto gKto,
			Kostenstelle solmerex,
			Kostenstelle ktr)
				: this(
					wirtschaftsjahr,
					kto,
					gKto,
					solmerex,
					ktr)
		{
			this.buchung = buchung;
		}

		public KassenBuchungBilanzWrapper(
			KassenBerichtBewegung bewegung,
			DateTime berichtDatum,
			Wirtschaftsjahr wirtschaftsjahr,
			Konto kto,
			Konto gKto,
			Kostenstelle solmerex,
			Kostenstelle ktr)
				: this(
					wirtschaftsjahr,
					kto,
					gKto,
					solmerex,
					ktr)
		{
			this.bewegung = bewegung;
			this.berichtDatum = berichtDatum;
		}

		public override long MandantId
		{
			get
			{
				return this.Wirtschaftsjahr.MandantId;
			}
			set
			{
				throw new NotImplementedException();
			}
		}

		public override SollHabenKennzeichen SollHaben
		{
			get
			{
				// A KassenBuchung gives Soll when Einnahme is true; a Bewegung gives Soll for
				// Bareinlagen or Rechnungen and Haben for any other Art.
				return (buchung != null ? buchung.Einnahme : bewegung.Art == KassenberichtBewegung.Bareinlagen
					|| bewegung.Art == KassenberichtBewegung.Rechnungen) ? SollHabenKennzeichen.Soll : SollHabenKennzeichen.Haben;
			}

			set
			{
				throw new NotImplementedException();
			}
		}

		public override decimal Betrag
		{
			get
			{
				return buchung?.Betrag ?? bewegung.Betrag;
			}

			set
			{
				throw new NotImplementedException();
			}
		}

		public override string Belegnummer
		{
			get
			{
				// For a Bewegung its Zaehler is used as the document number.
				return buchung == null ? this.bewegung.Zaehler.ToString() : buchung.Beleg.ToString();
			}

			set
			{
				throw new NotImplementedException();
			}
		}

		public override DateTime Belegdatum
		{
			get
			{
				// For a Bewegung the report date given to its constructor is returned.
				return buchung?.Datum ?? berichtDatum;
			}

			set
			{
				throw new NotImplementedException();
			}
		}

		public override long TextbausteinId
		{
			get
			{
				return buchung?.TextbausteinId ?? bewegung.TextbausteinId;
			}

			set
			{
				// Writes through to whichever source is wrapped, so the change lands on that
				// KassenBuchung or Bewegung object.
				if (buchung != null) buchung.TextbausteinId = value;
				else bewegung.TextbausteinId = value;
			}
		}
	}
}
